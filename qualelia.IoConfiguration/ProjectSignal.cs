using qualelia;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A signal of a lookup table module (ModuleLookup): KeySelector is the project's signal whose value is looked up
    /// in the module's table (SignalId.Unassigned: none; the signal is then inactive).
    /// </summary>
    public class ProjectSignal : iocbap
    {
        public SignalId KeySelector { get; set; } = SignalId.Unassigned;
    }
}
