namespace qualelia.IoConfiguration
{
    /// <summary>Which signals of a module a diagnose page lists: those of the real-time (measuring) mode or those of the simulation.</summary>
    public enum SignalListMode
    {
        ecsalRealTime,
        ecsalSimulation,
    }
}
