namespace qualelia.Controls
{
    /// <summary>The I/O manager's main window as the pages of qualelia.Controls reach it (the open iomjp; the device pages call it ClientControl).</summary>
    internal static class IOManager
    {
        public static iomjp Instance => iomjp.Instance;

        public static iomjp ClientControl => iomjp.Instance;
    }
}

namespace qualelia.Server.Archiver
{
    /// <summary>The I/O manager as the database connection dialog (iomabv) reaches it: the open window (its diagnose provider: IOManagerProvider).</summary>
    internal static class IOManager
    {
        public static iomjp Instance => iomjp.Instance;
    }
}

namespace qualelia
{
    /// <summary>The open window's diagnose provider as the database connection dialog and the DP master's S7 request page ask for it.</summary>
    internal static class IOManagerProvider
    {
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
