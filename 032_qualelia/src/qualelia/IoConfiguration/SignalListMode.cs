namespace qualelia.IoConfiguration
{
    /// <summary>Which signals of a module a diagnose page lists: those of the real-time (measuring) mode or those of the simulation; All (the NC variable browser) every signal.</summary>
    public enum SignalListMode
    {
        ecsalRealTime,
        ecsalSimulation,
        All,
    }
}
