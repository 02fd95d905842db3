namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The power-quality event limits of a PQU unit that PQUEventsSettingsForm edits: the thresholds
    /// of dips, swells and interruptions (drops) with their hysteresis, and of rapid voltage changes
    /// (RVC) with theirs, each in percent of the reference voltage (the nominal voltage when
    /// UseNominalVoltage, else the sliding reference), and the range each may take.
    /// </summary>
    public class CPQUEventSettings
    {
        public const double MinThresholdDip = 50.0;
        public const double MaxThresholdDip = 99.0;
        public const double MinThresholdSwell = 101.0;
        public const double MaxThresholdSwell = 150.0;
        public const double MinThresholdDrop = 1.0;
        public const double MaxThresholdDrop = 10.0;
        public const double MinHysteresis = 0.0;
        public const double MaxHysteresis = 10.0;
        public const double MinRVCThreshold = 1.0;
        public const double MaxRVCThreshold = 6.0;
        public const double MinRVCHysteresis = 0.0;
        public const double MaxRVCHysteresis = 6.0;

        public double ThresholdDip { get; set; } = 90.0;
        public double ThresholdSwell { get; set; } = 110.0;
        public double ThresholdDrop { get; set; } = 5.0;
        public double Hysteresis { get; set; } = 2.0;
        public double RVCThreshold { get; set; } = 6.0;
        public double RVCHysteresis { get; set; } = 3.0;
        public bool UseNominalVoltage { get; set; } = true;
    }
}
