namespace qualelia.Modules
{
    /// <summary>An analog signal a device's link delivers.</summary>
    public class AnalogInputSignal : Signal, IInputSignal
    {
        public AnalogInputSignal(iocbap configSignal, int address)
            : base(configSignal, address)
        {
        }
    }
}
