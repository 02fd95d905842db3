using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an audio module (ModuleType.AudioDevice, made as AudioConfiguration) the audio module
// page (iomamc): its Connection tab (AudioDeviceControl) shows the module's device, kept as an entry of its own when
// the server does not report it, and the channel choice made there is the module's when the page is left and stays
// in the saved configuration. The audio interface's node shows the interface's device diagnostics (iomalz).
public class x8_AudioModuleTests
{
    [Fact]
    public void TheChannelChoiceOfTheConnectionTabIsKeptInTheModule()
    {
        iocagx config = new iocagx();
        AudioConfiguration module = Assert.IsType<AudioConfiguration>(config.iocab(ModuleType.AudioDevice));
        module.AudioRecordingDeviceName = "Line In";
        module.AudioChannelsUsed = 2;
        config.iocz(module);
        iocals link = module.Links[0];
        string copy = Path.GetTempFileName();
        try
        {
            using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                Assert.IsType<iomalz>(window.iomao(config.iocad(new PhysId(PcInterfaceType.Audio, 0))).iopc());
                var page = Assert.IsType<iomamc>(window.iomao(link).iopc());
                window.Controls.Add(page);
                ((iomid)page).iomax(module.ioce(link), module);
                Application.DoEvents();
                ComboBox devices = Find<ComboBox>(page, "cbAudioDevices");
                ComboBox channels = Find<ComboBox>(page, "cbChannels");
                Assert.Equal("Line In", devices.Text);
                Assert.Equal(2, channels.SelectedIndex);
                channels.SelectedIndex = 0;
                ((iomid)page).iomay();
            }
            Assert.Equal(-1, module.AudioChannelsUsed);
            Assert.Equal(0, module.NumberOfChannels);
            config.iocbo(copy, true);
            AudioConfiguration saved = Assert.IsType<AudioConfiguration>(iocagx.iocbu(copy).ioccm.Single());
            Assert.Equal("Line In", saved.AudioRecordingDeviceName);
            Assert.Equal(-1, saved.AudioChannelsUsed);
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
