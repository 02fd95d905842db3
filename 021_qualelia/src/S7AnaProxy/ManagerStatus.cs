namespace qualelia.S7AnaProxy
{
    public enum ManagerStatus
    {
        Unloaded,
        Waiting,
        Running,
        Unloading,
        Error,
        // the names 016's tray (StatusContext) and form (StatusForm) give the same states
        Inactive = Unloaded, Starting = Waiting, Stopping = Unloading,
        Stopped = Unloaded, Accepting = Waiting, Active = Running, Shutdown = Unloading
    }
}
