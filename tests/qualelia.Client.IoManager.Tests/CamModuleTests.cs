using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;

public class CamModuleTests
{
    // The server page of a CaptureCAM module on a device: the typed address names the module and its
    // server; leaving the page (as the main window does when it closes) stores the port and version.
    [Fact]
    public void ServerEditedInThePageGoesIntoTheModule()
    {
        var module = new qualeliaCaptureCAMModule { Name = "cam", Container = new IoDevice() };
        using (var control = new qualeliaCaptureCAMModuleControl())
        {
            ((iomid)control).iomax(module, null);
            ((TextBox)control.Controls.Find("tbAddress", true).Single()).Text = "camserver";
            ((NumericUpDown)control.Controls.Find("spPortNr", true).Single()).Value = 3100;
            ((ComboBox)control.Controls.Find("cbCaptureVersion", true).Single()).SelectedIndex = 1;
            Assert.Equal("camserver", module.Name);
            Assert.Equal(3000, module.PortNr);
            control.ExitControl();
        }
        Assert.Equal("camserver", module.ServerName);
        Assert.Equal(3100, module.PortNr);
        Assert.Equal(3, module.CamVersion);
    }

    // The pre-trigger picker lists a camera's first channel and its four trigger channels, the post-trigger
    // picker the four trigger channels.
    [Fact]
    public void EachTriggerPickerListsItsOwnChannels()
    {
        var module = new qualeliaCaptureCAMModule { Name = "cam", NrCameras = 1, Container = new IoDevice() };
        using (var control = new qualeliaCaptureCAMModuleControl())
        {
            ((iomid)control).iomax(module, null);
            Assert.Equal(5, ((EasyTriggerPicker)control.Controls.Find("easyTriggerPreTrigger", true).Single()).Channels.Length);
            Assert.Equal(4, ((EasyTriggerPicker)control.Controls.Find("easyTriggerPostTrigger", true).Single()).Channels.Length);
        }
    }
}
