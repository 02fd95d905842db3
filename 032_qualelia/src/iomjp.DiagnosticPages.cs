// The main window as the diagnose pages of qualelia.DiagnosticPages reach it (IOManager.ActiveIOManager): the
// logged-on user's server rights, the diagnose provider, and a card setting the server takes at once (the
// Scramnet swap mode of the card with the interface number, iomhj).
public partial class iomjp
{
    public qualelia.PdaServerRightsFlag UserRights => LoggedOnUser?.ServerRights ?? 0;

    public qualelia.IDiagnoseProvider GetDiagnosticsProvider(bool stopIfRunning) => iomhb(stopIfRunning);

    public void SetAdvancedConfigValue(int interfaceNr, int value) => iomhj(value, interfaceNr);
}
