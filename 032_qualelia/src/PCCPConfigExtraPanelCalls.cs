using qualelia.IoConfiguration;

/// <summary>The calls of the S7 PC/CP connection panel on its extra panels (PCCPConfigExtraAddressBase, iomadw) under the panel's names.</summary>
internal static class PCCPConfigExtraPanelCalls
{
    public static void LoadSettings(this PCCPConfigExtraAddressBase panel, CS7PCCPConfig config) => panel.iosh(config);

    public static void SaveSettings(this PCCPConfigExtraAddressBase panel, CS7PCCPConfig config) => panel.iosi(config);

    public static void SetReloading(this PCCPConfigExtraAddressBase panel, bool readOnly) => panel.iosj(readOnly);

    /// <summary>Takes over the rack and slot a scan found (the panel hands on its address and the two values).</summary>
    public static void AddExtraParam(this iomadw panel, string address, string rack, string slot) => panel.ioma(address, rack, slot);
}
