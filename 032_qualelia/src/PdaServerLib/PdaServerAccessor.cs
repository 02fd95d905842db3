namespace PdaServerLib
{
    /// <summary>The main window's access to the connected server under the name the JAMI page calls: its diagnose provider (iomhb).</summary>
    internal static class PdaServerAccessor
    {
        public static qualelia.IDiagnoseProvider DiagnoseProvider(bool stopIfRunning) => iomjp.ape?.iomhb(stopIfRunning);
    }
}
