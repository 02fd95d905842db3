namespace qualelia.Controls
{
    /// <summary>The licence states the licence panel shows (its colours, icon and tooltip).</summary>
    public enum enum_licensestate
    {
        Licensed,
        Unlicensed,
        Expired,
        LicenseError,
        LicensedButMissingPlugins
    }
}
