namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>
    /// The service counters of a licence verifier service (INEVERIFIER_SERVICE_STATE.Counters), in
    /// their order; the device diagnostics panel names its counter rows after them. No file gives
    /// what each counts: they are numbered.
    /// </summary>
    public enum INEVERIFIER_SERVICECOUNT
    {
        Counter0, Counter1, Counter2, Counter3, Counter4, Counter5, Counter6,
        Counter7, Counter8, Counter9, Counter10, Counter11, Counter12, Counter13
    }
}
