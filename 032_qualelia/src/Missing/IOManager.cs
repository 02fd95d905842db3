namespace qualelia.Controls
{
    /// <summary>The I/O manager's main window as the pages of qualelia.Controls reach it (the open iomjp).</summary>
    internal static class IOManager
    {
        public static iomjp Instance => iomjp.Instance;
    }
}

namespace qualelia.Server.Archiver
{
    /// <summary>The I/O manager as the database connection dialog (iomabv) reaches it: the open window and its diagnose provider.</summary>
    internal static class IOManager
    {
        public static iomjp Instance => iomjp.Instance;

        public static IDiagnoseProvider GetProvider(this iomjp window, bool stopIfRunning) => window?.iomhb(stopIfRunning);
    }
}

namespace qualelia.DiagnosticPages
{
    /// <summary>The I/O manager as the diagnose pages reach it: the open main window (its user's rights, its diagnose provider, its configuration).</summary>
    internal static class IOManager
    {
        public static iomjp ActiveIOManager => iomjp.Instance;

        /// <summary>The text of a key in the I/O manager's string resources (an unknown key as itself).</summary>
        public static string TranslateText(string key) => global::iomf.ioma(key);
    }
}
