/// <summary>The main window as the CAN device page sees it.</summary>
public partial class iomjp
{
    /// <summary>The module whose diagnostics the window shows (the CAN device page sets its unit's module).</summary>
    public qualelia.IOModule DiagnosticsModule { get; private set; }

    public void SetDiagnosticsModule(qualelia.IOModule module)
    {
        DiagnosticsModule = module;
    }
}
