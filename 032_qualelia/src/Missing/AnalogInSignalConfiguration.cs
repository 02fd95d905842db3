namespace qualelia.IoConfiguration
{
    /// <summary>An analog input of a PADU module's link; IsPeriod: it measures a period (a time unit) instead of a frequency.</summary>
    public class AnalogInSignalConfiguration : GSignalConfiguration
    {
        public AnalogInSignalConfiguration(iocbap signal) : base(signal)
        {
        }

        public bool IsPeriod
        {
            get { return System.Array.IndexOf(XmlUCODescriptor.PeriodUnits, Unit) >= 0; }
        }
    }
}
