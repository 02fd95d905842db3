namespace qualelia.S7AnaProxy
{
    public enum ManagerStatus
    {
        Unloaded,
        Waiting,
        Running,
        Unloading,
        Error
    }
}
