namespace qualelia.IoConfiguration
{
    /// <summary>The current input the power measurement terminal takes as its reference signal.</summary>
    public enum PMMReferenceSignal
    {
        I1,
        I2,
        I3,
    }
}
