using qualelia.IoConfiguration;

namespace qualelia.BaseClientInterface
{
    /// <summary>Settings of a link read over SNMP: the FOB link mode the device last reported.</summary>
    public class SnmpLinkSettings
    {
        public FobLinkModeEnum FobLinkMode { get; set; }
    }
}
