/*
 * Lists the current user's personal certificates in a modal window: a three-column list is filled
 * from the store, and any error while reading the store becomes a row, so the window still opens.
 * The window is then shown with Owner as its parent.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

/// <summary>
/// The context of the I/O manager window: editable, not locked, dialogs owned by the main window;
/// the certificate manager lists the certificates of the user's personal store.
/// </summary>
public class DefaultContextHandler : iomdi
{
    public override bool IsReadOnly { get { return false; } }

    public override bool IsLocked { get { return false; } }

    public override IWin32Window Owner { get { return iomjp.ape; } }

    public override qualelia.IDiagnoseProvider3 GetDiagnoseProvider()
    {
        // Null when iomjp.ape is null or when its iomhb(false) result is not an
        // IDiagnoseProvider3, because the as-cast yields null rather than throwing.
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
                // Each certificate gives one row of subject, thumbprint and expiry date, in the
                // current culture's short date format.
                foreach (X509Certificate2 certificate in store.Certificates)
                    list.Items.Add(new ListViewItem(new[] { certificate.Subject, certificate.Thumbprint, certificate.NotAfter.ToShortDateString() }));
            }
            catch (Exception ex)
            {
                // A failure leaves the rows read so far and adds the exception message as a row.
                list.Items.Add(new ListViewItem(ex.Message));
            }
            finally
            {
                // Runs whether or not Open succeeded, so the store is released before the modal
                // dialog blocks.
                store.Close();
            }
            form.Controls.Add(list);
            form.ShowDialog(Owner);
        }
    }
}
