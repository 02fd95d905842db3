using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// What the DP master's S7 request module page (iomald) takes from its base, the request module page:
/// the CPU whose address book the module's operands and symbols come from (iomu), the panel of the general
/// page shown only while the module's signals are given by symbols (iombm, its iocaze.iogz), and the grid
/// of the binary channels, a request grid (RequestSignalGridControl) as on the readable request page, which its extended
/// variants (iomale, iomalf) mark as symbolic.
/// </summary>
public partial class iomik
{
    Panel symbolPanel;

    /// <summary>Shown while the module's signals are given by symbols; on the general page, hidden until a page shows it.</summary>
    protected Panel iombm
    {
        get
        {
            if (this.symbolPanel == null)
            {
                this.symbolPanel = new Panel();
                this.symbolPanel.Name = "symbolPanel";
                this.symbolPanel.Location = new Point(377, 180);
                this.symbolPanel.Size = new Size(160, 60);
                this.symbolPanel.Visible = false;
                this.iomcw.Controls.Add(this.symbolPanel);
            }
            return this.symbolPanel;
        }
    }

    /// <summary>The CPU name of the module shown (its address book); null for a module without one.</summary>
    public string iomu
    {
        get { return (this.iomcz as iocaze)?.CPUName; }
    }

    /// <summary>The binary channels (true) are the module's requests: a request grid.</summary>
    protected override z ionf(bool requests)
    {
        return requests ? new RequestSignalGridControl() : base.ionf(requests);
    }
}
