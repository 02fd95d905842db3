namespace qualelia
{
    /// <summary>Where a diagnose page gets the diagnose provider: the local one is the open main window's.</summary>
    public class DiagnoseAccessPoint
    {
        public static DiagnoseAccessPoint LocalDiagAccessPoint { get; } = new DiagnoseAccessPoint();

        /// <summary>Null without an open window or connection; true stops a running acquisition first.</summary>
        public IDiagnoseProvider GetDiagProvider(bool stopIfRunning)
        {
            return iomjp.Instance?.GetDiagnoseProvider(stopIfRunning);
        }
    }
}
