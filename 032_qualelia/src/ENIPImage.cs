using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The identity box of an EtherNet/IP device on its diagnose page: a group box (updateControl) that
/// shows the device set by ionw, its name and IP address; ionx forgets the device when the page is left.
/// </summary>
internal class ENIPImage : IDisposable
{
    readonly Control owner;
    readonly GroupBox box = new GroupBox();
    readonly Label name = new Label { AutoSize = true, Location = new Point(10, 20) };
    readonly Label address = new Label { AutoSize = true, Location = new Point(10, 40) };
    iocem device;

    public ENIPImage(Control owner)
    {
        this.owner = owner;
        box.Text = iomf.ioma("Device");
        box.Controls.Add(name);
        box.Controls.Add(address);
    }

    public GroupBox updateControl()
    {
        name.Text = device == null ? "" : device.Name;
        address.Text = device == null ? "" : device.IpAddress;
        return box;
    }

    public void ionw(iocem device)
    {
        if (ReferenceEquals(this.device, device))
            return;
        this.device = device;
        updateControl();
    }

    public void ionx()
    {
        device = null;
    }

    public void Dispose()
    {
        box.Dispose();
    }
}
