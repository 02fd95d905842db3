namespace qualelia.Client
{
    /// <summary>
    /// The I/O manager's main window (iomjp.ape) as the board pages call it statically: its diagnose provider,
    /// stopping a board's acquisition and showing a board's changed state in the tree.
    /// </summary>
    internal static class QualeliaAnalyzer
    {
        public static IDiagnoseProvider GetDiagProviderStatic(bool stopIfRunning) => iomjp.ape?.iomhb(stopIfRunning);

        public static void WscCmdDaqStop(int physId) => iomjp.ape?.iomhc(physId);

        public static void RefreshBoard(iocarl board, bool keepSelection) => iomjp.ape?.iomcj(board, keepSelection);
    }
}
