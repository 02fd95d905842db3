// The host of a Codesys connection panel (ConfigStandardV2/V3 call it CodesysConfigPanel) is the owner of
// the Codesys connection pages, iomyn: it runs a server command for the panel (StartDiagnostics, iora)
// and copies the connection into the custom settings (CopyToCustom, iomc).
global using CodesysConfigPanel = iomyn;

internal static class CodesysConfigPanelCalls
{
    public static void StartDiagnostics(this iomyn host, qualelia.DiagCommandType command, object argument)
    {
        host.iora(command, argument);
    }

    public static void CopyToCustom(this iomyn host)
    {
        host.iomc();
    }
}
