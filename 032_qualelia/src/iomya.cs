using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>
/// The clock control of the cytaRio timestamp page (iomaml): the timestamp module whose clock is used
/// (bjs; its name, or none) and the clock's synchronisation state, which it asks for itself
/// (ioma(requests) adds the time sync diagnosis) and reads from the answers (ioma(results)).
/// </summary>
internal class iomya : UserControl
{
    private readonly TextBox tbModule = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, Name = "tbModule" };
    private readonly TextBox tbStatus = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, Name = "tbStatus" };
    private readonly TextBox tbTimeOffset = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, Name = "tbTimeOffset" };
    private iocack module;
    private int request = -1;

    public iomya()
    {
        TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        string[] labels = { "ClockModule", "Status", "TimeOffset" };
        TextBox[] boxes = { tbModule, tbStatus, tbTimeOffset };
        for (int i = 0; i < boxes.Length; i++)
        {
            table.Controls.Add(new Label { Text = iomf.ioma(labels[i]), AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
            table.Controls.Add(boxes[i], 1, i);
        }
        Controls.Add(table);
    }

    /// <summary>The timestamp module whose clock is shown; null when the configuration has none.</summary>
    public iocack bjs
    {
        get { return module; }
        set
        {
            module = value;
            tbModule.Text = value == null ? cytaRio.Res.TimeSyncNone : value.Name;
        }
    }

    /// <summary>Adds the time sync diagnosis to the requests and remembers its place among the answers.</summary>
    public void ioma(List<DiagnoseRequest> requests)
    {
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.TimeSyncInfo));
        request = requests.Count - 1;
    }

    /// <summary>Shows the clock's state from the answer to its request, while the acquisition syncs to the timestamp module.</summary>
    public void ioma(object[] results)
    {
        CTimeSyncInfo tsi = results != null && request >= 0 && request < results.Length ? results[request] as CTimeSyncInfo : null;
        if (tsi == null || tsi.Mode != TimeSyncMode.CytaRioTimestamp)
        {
            TBHelper.Update(tbStatus, "");
            TBHelper.UpdateBackColor(tbStatus, SystemColors.Control);
            TBHelper.Update(tbTimeOffset, "");
            return;
        }
        TBHelper.Update(tbStatus, tsi.GetStatus());
        TBHelper.UpdateBackColor(tbStatus, !tsi.Active ? SystemColors.Control : tsi.Valid ? Color.Lime : Color.Red);
        TBHelper.Update(tbTimeOffset, tsi.Active && tsi.Valid ? tsi.OffsetFromSource.ToString("f3") + " ms" : "");
    }
}
