using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;

/// <summary>
/// The EtherCAT telegram browser of the EtherCAT module page: a window (owned by the main window) that shows
/// the telegram view (iomaix) of the page's device. The page passes its diagnose requests and answers on to
/// the view (ioma).
/// </summary>
internal class iomait : Form
{
    readonly qualelia.Client.iomaix view;

    public iomait(iomaiu owner)
    {
        this.view = new qualelia.Client.iomaix(owner);
        this.view.Dock = DockStyle.Fill;
        this.Controls.Add(this.view);
        this.Text = qualelia.Client.IOManagerResources.iompx;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.Size = new System.Drawing.Size(900, 600);
    }

    /// <summary>The view's diagnose requests (its list and the selected telegram's data).</summary>
    public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int refreshRate)
    {
        this.view.ioma(provider, requests, ref refreshRate);
    }

    /// <summary>The answers to the view's requests.</summary>
    public void ioma(object[] results)
    {
        this.view.ioma(results);
    }
}
