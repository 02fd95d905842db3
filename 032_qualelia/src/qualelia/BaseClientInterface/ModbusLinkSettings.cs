using qualelia.IoConfiguration;

namespace qualelia.BaseClientInterface
{
    /// <summary>Settings of a link read over Modbus: the FOB link mode the device last reported.</summary>
    public class ModbusLinkSettings
    {
        public FobLinkModeEnum FobLinkMode { get; set; }
    }
}
