namespace qualelia.controls
{
    /// <summary>
    /// A number setting that is either a fixed value or taken from a signal. Reset leaves it unset
    /// (UseNumber: no signal and no number, the default number applies); UseSignal: no signal is
    /// chosen and the fixed Value applies; otherwise Signal gives the value.
    /// </summary>
    public class NumberAsSignalSourceValue
    {
        public SignalId Signal { get; set; } = SignalId.Unassigned;

        public double Value { get; set; } = double.NaN;

        public bool UseNumber
        {
            get { return Signal == SignalId.Unassigned && double.IsNaN(Value); }
        }

        public bool UseSignal
        {
            get { return Signal == SignalId.Unassigned && !double.IsNaN(Value); }
        }

        public void Reset()
        {
            Signal = SignalId.Unassigned;
            Value = double.NaN;
        }
    }
}
