// The AN-X page reaches the main window as ClientOp.MainForm, the EGD page as DiagProvider.Instance, the
// firmware dialog as IOManagerClient.Server.
global using ClientOp = Program;
global using DiagProvider = Program;
global using IOManagerClient = Program;
// The OPC client interface page reaches it as ApplicationEngine.ApListener.
global using ApplicationEngine = Program;

/// <summary>
/// The I/O manager as its pages name it: each of these names is the open main window (iomjp.Instance),
/// which hands out the diagnose provider, shows server files and owns the dialogs.
/// </summary>
internal static class Program
{
    public static iomjp MainForm => iomjp.Instance;
    public static iomjp mainForm => iomjp.Instance;
    public static iomjp ConsoleForm => iomjp.Instance;
    public static iomjp theProgram => iomjp.Instance;
    public static iomjp Engine => iomjp.Instance;
    public static iomjp Instance => iomjp.Instance;
    public static iomjp Server => iomjp.Instance;
    public static iomjp ApListener => iomjp.Instance;
}
