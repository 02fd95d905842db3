using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Page of the remote configuration node (RemoteConfigNodeHandler, item: the iocayh): whether the
/// configuration may be changed by remote clients. iomax shows the setting, iomay stores it back.
/// </summary>
internal class iomlc : UserControl, iomid
{
    readonly CheckBox cbEnabled = new CheckBox();
    iocayh remoteConfig;

    public iomlc()
    {
        cbEnabled.Text = iomf.ioma("RemoteConfigEnabled");
        cbEnabled.AutoSize = true;
        cbEnabled.Location = new Point(12, 12);
        cbEnabled.Enabled = false;
        Controls.Add(cbEnabled);
    }

    public void iomax(object data, object context)
    {
        remoteConfig = data as iocayh;
        // Without a remote configuration item the box stays unticked and locked.
        cbEnabled.Enabled = remoteConfig != null;
        cbEnabled.Checked = remoteConfig != null && remoteConfig.Enabled;
    }

    public void iomay()
    {
        if (remoteConfig != null)
            remoteConfig.Enabled = cbEnabled.Checked;
    }
}
