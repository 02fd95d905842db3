namespace qualelia.Driver
{
    /// <summary>
    /// State of a connection or device of the server as its diagnostics report it: not known (Undefined),
    /// none, switched off (Disabled), switched on (Enabled) or waiting for its start (Armed), being
    /// made (Connecting) or made (Connected), working (Ok) or failed (Error).
    /// </summary>
    public enum ConnectionState
    {
        Undefined,
        None,
        Disabled,
        Enabled,
        Armed,
        Connecting,
        Connected,
        Ok,
        Error
    }
}
