namespace qualelia.Modules
{
    /// <summary>
    /// A signal of a device's link as the device pages read it (iocals.Params, iocals.Caps): the configured
    /// signal, its byte address in the device's diagnose answer and its current value, which SetValue takes
    /// from the answer.
    /// </summary>
    public class Signal
    {
        public Signal(iocbao configSignal, int address)
        {
            ConfigSignal = configSignal;
            Address = address;
        }

        public iocbao ConfigSignal { get; }

        public int Address { get; }

        public object CurrentValue
        {
            get { return ConfigSignal.CurrentValue; }
            set { ConfigSignal.CurrentValue = value; }
        }

        public void SetValue(byte[] answer, int address)
        {
            ConfigSignal.SetCurrentValue(answer, address);
        }
    }
}
