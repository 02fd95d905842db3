using qualelia;

/// <summary>
/// The diagnose provider the I/O manager's pages ask the server manager for: the one of the
/// server's I/O manager; null when the server has none.
/// </summary>
internal static class PdaServerManagerCalls
{
    public static IDiagnoseProvider CreateDiagnoseProvider(this IPdaServerManager manager)
    {
        IIoManager ioManager = manager == null ? null : manager.GetIoManager();
        return ioManager == null ? null : ioManager.CreateDiagnoseProvider();
    }
}
