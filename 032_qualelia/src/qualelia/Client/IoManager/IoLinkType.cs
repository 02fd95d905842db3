namespace qualelia.Client.IoManager
{
    /// <summary>Kind of a link of a network module: a plain link, a fibre optic (FOB) link whose mode the device reports, or a link read over SNMP.</summary>
    public enum IoLinkType
    {
        Standard = 0,
        Flex = 1,
        Snmp = 2,
    }
}
