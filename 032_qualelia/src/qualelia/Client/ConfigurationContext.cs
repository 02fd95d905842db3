using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// What an editor of the configuration needs from where it is shown: whether the configuration
    /// may be changed (IsReadOnly, IsLocked), the window that owns its dialogs (Owner) and the
    /// certificate manager (ShowCertificateManager) and the server's diagnose provider. The I/O manager's context is DefaultContextHandler.
    /// </summary>
    public abstract class ConfigurationContext
    {
        public abstract bool IsReadOnly { get; }

        public abstract bool IsLocked { get; }

        public abstract IWin32Window Owner { get; }

        public abstract void ShowCertificateManager();

        /// <summary>The server's diagnose provider, null without a connection.</summary>
        public abstract IDiagnoseProvider3 GetDiagnoseProvider();
    }
}

/// <summary>
/// Context of the I/O manager's editors (a ConfigurationContext) with the shortcut menu its grids
/// fill and show on a right click (iomh).
/// </summary>
public abstract class iomdi : qualelia.Client.ConfigurationContext
{
    private ContextMenuStrip menu;

    public ContextMenuStrip iomh
    {
        get
        {
            if (menu == null || menu.IsDisposed)
                menu = new ContextMenuStrip();
            return menu;
        }
    }
}
