using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class PlaybackModuleTests
{
    // A playback module (made as CPlaybackChannel) opens the playback module page from its node: it lists the
    // signals that play a file signal (not the empty "dummy" slots); the file module and the signals' file signal
    // ids stay in the saved configuration.
    [Fact]
    public void ThePlaybackModulePageListsTheFileSignalsThatAreKept()
    {
        iocagx applied = ApplyOnPage<PlaybackModuleControl>(PcInterfaceType.Playback, ModuleType.ModuleTypePlayback, "Run1", page =>
        {
            ListView signals = Find<ListView>(page);
            Assert.Equal(new[] { "Speed" }, signals.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            Assert.Equal("3:0", signals.Items[0].SubItems[2].Text);
        }, (itf, module) =>
        {
            CPlaybackChannel playback = Assert.IsType<CPlaybackChannel>(module);
            playback.FileModuleNr = 3;
            playback.NrAnalogSignals = 2;
            playback.Links[0].iocag[1].Name = "Speed";
            playback.Links[0].iocag[1].ctrlKey = "3:0";
        });
        CPlaybackChannel saved = Assert.IsType<CPlaybackChannel>(applied.ioccm.Single(m => m.Name == "Run1"));
        Assert.Equal(3, saved.FileModuleNr);
        Assert.Equal(new[] { "dummy", "3:0" }, saved.Links[0].iocag.Select(s => s.ctrlKey));
    }

    // A camera playback module's analog signals name the video server and camera their pictures come from; both
    // stay in the saved configuration.
    [Fact]
    public void ACameraPlaybackSignalKeepsItsVideoServerAndCamera()
    {
        iocagx applied = ApplyOnPage<PlaybackModuleControl>(PcInterfaceType.Playback, ModuleType.ModuleTypePlaybackCamera, "Cam1", page => { }, (itf, module) =>
        {
            CPlaybackCameraChannel playback = Assert.IsType<CPlaybackCameraChannel>(module);
            playback.NrAnalogSignals = 1;
            CPlaybackCameraAnalogSignalDescr signal = Assert.IsType<CPlaybackCameraAnalogSignalDescr>(playback.Links[0].iocag[0]);
            signal.VideoServer = "capture1";
            signal.CameraNumber = "2";
        });
        CPlaybackCameraAnalogSignalDescr saved = Assert.IsType<CPlaybackCameraAnalogSignalDescr>(applied.ioccm.Single(m => m.Name == "Cam1").Links[0].iocag[0]);
        Assert.Equal("capture1", saved.VideoServer);
        Assert.Equal("2", saved.CameraNumber);
    }
}
