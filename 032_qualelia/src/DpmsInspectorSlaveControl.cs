using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Info panel of a slave node of the DP inspector (iomakv): the slave's title and, as hex, the data the card
/// answers for it (the combined slave data the inspector asks for while the node is selected, data[1] of an
/// answer); ehj gives the slave shown (its station address and bus), iomb stops showing it.
/// </summary>
internal class DpmsInspectorSlaveControl : UserControl, iomakv
{
    private readonly Label title;
    private readonly HexViewer hexPanel;
    private SlaveAddress slave;

    public DpmsInspectorSlaveControl()
    {
        this.title = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft, Name = "lbSlave" };
        this.hexPanel = new HexViewer { Dock = DockStyle.Fill, Name = "hexSlave" };
        this.hexPanel.SetData(null);
        this.Controls.Add(this.hexPanel);
        this.Controls.Add(this.title);
        this.Name = "DpmsInspectorSlaveControl";
    }

    public void iotk(DpmsInspectorControl owner)
    {
    }

    /// <summary>A node was selected: a slave (its address has a size), or none (the live page reset).</summary>
    public void iotl(string title, int imageIndex, SlaveAddress slaveInfo, string busId, string text)
    {
        this.slave = slaveInfo != null && slaveInfo.Size >= 0 ? slaveInfo : null;
        this.title.Text = title;
        this.hexPanel.SetData(null);
    }

    /// <summary>An answer: the slave's data (data[1]) is shown while a slave is.</summary>
    public void iotm(object[] data)
    {
        byte[] slaveData = data != null && data.Length > 1 ? data[1] as byte[] : null;
        if (this.slave != null && slaveData != null)
            this.hexPanel.SetData(slaveData);
    }

    public SelectedSlave ehj()
    {
        return this.slave == null ? SelectedSlave.Empty : new SelectedSlave(this.slave.Size, this.slave.Offset, default(iocsp), 0, 0, default(qualelia.DataType));
    }

    public void iomb()
    {
        this.slave = null;
        this.hexPanel.SetData(null);
    }
}
