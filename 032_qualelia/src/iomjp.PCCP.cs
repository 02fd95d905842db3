// The main window's members that the S7 PC/CP connection panel (PCCPConfigControl) calls as Common.Ape.
public partial class iomjp
{
    /// <summary>The window has no server connection: it only edits the configuration (no access points to list).</summary>
    public bool ConfigurationMode => aqn == null || aqm == null;

    /// <summary>A diagnose provider of the server (iomhb).</summary>
    public qualelia.IDiagnoseProvider CreateDiagProvider(bool stopIfRunning) => iomhb(stopIfRunning);

    /// <summary>
    /// Whether the PC's PG/PC interface can be configured from the panel (its configure button). The
    /// program that does it is in no file of the tree, so it never can: the button stays disabled.
    /// </summary>
    public bool hasDecrypter() => false;
}
