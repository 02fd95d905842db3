using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.qualeliaNetE;

/// <summary>
/// The network settings dialog of a qualeliaNetE/LAND device under the name its device page uses:
/// ioma fills it (SetData), iomaw is the edited copy (DeviceInfo), ckLockArguments its lock box.
/// </summary>
public class iomaqs : qualeliaNetENetwSettingsEditForm
{
    public void ioma(qualeliaLAND_DeviceInfo info, qualeliaNetE_OwnerStamp owner) => SetData(info, owner);

    public qualeliaLAND_DeviceInfo iomaw => DeviceInfo;

    public CheckBox ckLockArguments => (CheckBox)Controls.Find("ckLocked", true)[0];
}
