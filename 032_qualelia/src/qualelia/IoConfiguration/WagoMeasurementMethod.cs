namespace qualelia.IoConfiguration
{
    /// <summary>When the power measurement terminal measures the harmonics: correlated, continuously, or started after a delay.</summary>
    public enum WagoMeasurementMethod
    {
        Correlate,
        Continuous,
        DelayedStart1S,
        DelayedStart2S,
        DelayedStart5S,
    }
}
