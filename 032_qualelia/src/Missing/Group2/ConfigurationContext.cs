using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// What an editor of the configuration needs from where it is shown: whether the configuration
    /// may be changed (IsReadOnly, IsLocked), the window that owns its dialogs (Owner) and the
    /// certificate manager (ShowCertificateManager) and the server's diagnose provider. The I/O manager's context is iomdj.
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

/// <summary>
/// The context of the I/O manager window: editable, not locked, dialogs owned by the main window;
/// the certificate manager lists the certificates of the user's personal store.
/// </summary>
public class iomdj : iomdi
{
    public override bool IsReadOnly { get { return false; } }

    public override bool IsLocked { get { return false; } }

    public override IWin32Window Owner { get { return iomjp.ape; } }

    public override qualelia.IDiagnoseProvider3 GetDiagnoseProvider()
    {
        return iomjp.ape?.iomhb(false) as qualelia.IDiagnoseProvider3;
    }

    public override void ShowCertificateManager()
    {
        using (var form = new Form { Text = iomf.ioma("Certificates"), Size = new System.Drawing.Size(640, 360),
            StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, ShowInTaskbar = false })
        {
            var list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
            list.Columns.Add("Subject", 260);
            list.Columns.Add("Thumbprint", 240);
            list.Columns.Add("Expires", 100);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 certificate in store.Certificates)
                    list.Items.Add(new ListViewItem(new[] { certificate.Subject, certificate.Thumbprint, certificate.NotAfter.ToShortDateString() }));
            }
            catch (Exception ex)
            {
                list.Items.Add(new ListViewItem(ex.Message));
            }
            finally
            {
                store.Close();
            }
            form.Controls.Add(list);
            form.ShowDialog(Owner);
        }
    }
}
