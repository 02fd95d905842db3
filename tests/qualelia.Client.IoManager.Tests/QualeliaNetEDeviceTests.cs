using System.Linq;
using System.Net;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;

public class QualeliaNetEDeviceTests
{
    static qualeliaLAND_DeviceInfo Device() => new qualeliaLAND_DeviceInfo
    {
        NetName = "press-1", IpAddress = IPAddress.Parse("127.0.0.2"), Subnet = IPAddress.Parse("255.0.0.0"), Gateway = IPAddress.Parse("127.0.0.1"),
    };

    // The device page opens iomaqs on the listed device: the edited settings come back in a copy, the
    // listed device keeps its own until the server applies them.
    [Fact]
    public void NetworkSettingsDialogReturnsTheEditedCopy()
    {
        var device = Device();
        using (var cfg = new iomaqs())
        {
            cfg.ioma(device, new qualeliaNetE_OwnerStamp { HasOwnerStamp = true, Match = true, DisplayName = "Station A" });
            cfg.Show();
            ((TextBox)cfg.Controls.Find("tbNetName", true).Single()).Text = "press-2";
            ((CheckBox)cfg.Controls.Find("ckDHCP", true).Single()).Checked = true;
            cfg.ckLockArguments.Checked = true;
            ((Button)cfg.Controls.Find("btOK", true).Single()).PerformClick();

            Assert.Equal(DialogResult.OK, cfg.DialogResult);
            Assert.Equal("press-2", cfg.iomaw.NetName);
            Assert.True(cfg.iomaw.UseDHCP);
            Assert.True(cfg.Locked);
        }
        Assert.Equal("press-1", device.NetName);
    }

    // A device locked by another installation can't be edited: OK answers Ignore, so nothing is applied.
    [Fact]
    public void DeviceLockedByAnotherOwnerIsReadOnly()
    {
        using (var cfg = new iomaqs())
        {
            cfg.ioma(Device(), new qualeliaNetE_OwnerStamp { HasOwnerStamp = true, Locked = true, Match = false, DisplayName = "Station B" });
            cfg.Show();
            Assert.False(cfg.Controls.Find("pnlSettings", true).Single().Enabled);
            ((Button)cfg.Controls.Find("btOK", true).Single()).PerformClick();
            Assert.Equal(DialogResult.Ignore, cfg.DialogResult);
        }
    }

    // The NetE drift settings dialog saves a filter coefficient above 127, which its box takes, as the largest the
    // setting holds.
    [Fact]
    public void DriftSettingsSaveACoefficientAbove127AsTheLargest()
    {
        var settings = new iocbnx();
        using (var dlg = new View.jallaNex.qualeliaNetEDebugDriftSettingsForm())
        {
            dlg.LoadSettings(settings);
            ((NumericUpDown)dlg.Controls.Find("nudOffsetFilterCoeff", true).Single()).Value = 200;
            dlg.SaveSettings(settings);
        }
        Assert.Equal(sbyte.MaxValue, settings.ioca);
    }
}
