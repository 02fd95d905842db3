using System;
using System.Windows.Forms;

namespace qualelia
{
    /// <summary>
    /// The I/O manager's main window as the PcLink page reaches it: the owner of its message boxes and the way to
    /// the server's diagnose provider (iomhb: none without a server; stopIfRunning first asks to stop a running server).
    /// </summary>
    internal class Config : IWin32Window
    {
        public static readonly Config Instance = new Config();

        public IntPtr Handle => iomjp.Instance?.Handle ?? IntPtr.Zero;

        public IDiagnoseProvider GetDiagProvider(bool stopIfRunning) => iomjp.Instance?.iomhb(stopIfRunning);
    }
}
