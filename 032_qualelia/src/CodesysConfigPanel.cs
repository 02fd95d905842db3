// The host of a Codesys connection panel (CodesysConfigPanel, the owner of the Codesys connection pages) under the
// names ConfigStandardV2/V3 call: it runs a server command for the panel (StartDiagnostics, iora)
// and copies the connection into the custom settings (CopyToCustom, iomc).

internal static class CodesysConfigPanelCalls
{
    public static void StartDiagnostics(this CodesysConfigPanel host, qualelia.DiagCommandType command, object argument)
    {
        host.iora(command, argument);
    }

    public static void CopyToCustom(this CodesysConfigPanel host)
    {
        host.iomc();
    }
}
