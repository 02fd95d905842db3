namespace qualelia.IoConfiguration
{
    /// <summary>The PADU-S4X SIT diagnose module of 16 channels: its first 12 elements are channels, then 3 frequencies (shown on a Frequency tab when ShowFreqSignals is set).</summary>
    public class PaduS4XSitC81Ch16Diag : UnitConfiguration
    {
        internal PaduS4XSitC81Ch16Diag(iocalv module) : base(module)
        {
        }

        public bool ShowFreqSignals { get; set; }
    }
}
