namespace qualelia.Installer.WDMDrv
{
    /// <summary>
    /// The values OSInfo.GetOS returns for the supported systems (see OSConstants): major*1000+minor,
    /// plus OS_ARCH_X64 on 64-bit.
    /// </summary>
    public enum OsVersion
    {
        W7__32_bit = OSConstants.OS_W7,
        W8__32_bit = OSConstants.OS_W8,
        W8_1_32_bit = OSConstants.OS_W81,
        W10_32_bit = OSConstants.OS_W10,
        W7__64_bit = OSConstants.OS_W7X64,
        W8__64_bit = OSConstants.OS_W8X64,
        W8_1_64_bit = OSConstants.OS_W81X64,
        W10_64_bit = OSConstants.OS_W10X64
    }
}
