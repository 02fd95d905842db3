using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an audio module (ModuleType.AudioDevice, made as AudioConfiguration) the audio module
// page (iomamc): its Connection tab (AudioDeviceControl) shows the module's device, kept as an entry of its own when
// the server does not report it, and the channel choice made there is the module's when the page is left and stays
// in the saved configuration. The audio interface's node shows the interface's device diagnostics (iomalz).
public class AudioModuleTests
{
    [Fact]
    public void TheChannelChoiceOfTheConnectionTabIsKeptInTheModule()
    {
        iocagx config = ApplyOnPage<iomamc>(PcInterfaceType.Audio, ModuleType.AudioDevice, "Mic", page =>
        {
            iomjp window = (iomjp)page.FindForm();
            Assert.IsType<iomalz>(window.iomao(window.IoConfig.iocd.Single(i => i.iokf == PcInterfaceType.Audio)).iopc());
            ComboBox devices = Find<ComboBox>(page, "cbAudioDevices");
            ComboBox channels = Find<ComboBox>(page, "cbChannels");
            Assert.Equal("Line In", devices.Text);
            Assert.Equal(2, channels.SelectedIndex);
            channels.SelectedIndex = 0;
        }, (audio, module) =>
        {
            ((AudioConfiguration)module).AudioRecordingDeviceName = "Line In";
            ((AudioConfiguration)module).AudioChannelsUsed = 2;
        });
        AudioConfiguration saved = Assert.IsType<AudioConfiguration>(config.ioccm.Single(m => m.Name == "Mic"));
        Assert.Equal("Line In", saved.AudioRecordingDeviceName);
        Assert.Equal(-1, saved.AudioChannelsUsed);
        Assert.Equal(0, saved.NumberOfChannels);
    }
}
