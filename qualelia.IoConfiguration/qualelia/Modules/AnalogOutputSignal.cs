namespace qualelia.Modules
{
    /// <summary>An analog signal a device's link is given (iocals.Caps).</summary>
    public class AnalogOutputSignal : Signal
    {
        public AnalogOutputSignal(iocbap configSignal, int address)
            : base(configSignal, address)
        {
        }
    }
}
