namespace qualelia.controls
{
    /// <summary>A yes/no setting that is either fixed (UseSignal: no signal is chosen) or taken from a signal (Signal).</summary>
    public class BoolAsSignalSourceValue
    {
        public SignalId Signal { get; set; } = SignalId.Unassigned;

        public bool UseSignal
        {
            get { return Signal == SignalId.Unassigned; }
        }
    }
}
