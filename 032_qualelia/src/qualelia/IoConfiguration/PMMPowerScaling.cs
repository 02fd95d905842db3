namespace qualelia.IoConfiguration
{
    /// <summary>Unit of the power values: mW/mvar/mVA, W/var/VA or kW/kvar/kVA.</summary>
    public enum PMMPowerScaling
    {
        mWColonVAr,
        WColonVAr,
        kWColonVAr,
    }
}
