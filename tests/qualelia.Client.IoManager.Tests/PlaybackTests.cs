using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class PlaybackTests
{
    // The page previews the file's signals with the graph plug-in, which the client resolves from its Plugins folder
    // and hands the views' host at start; the test does both.
    static PlaybackTests()
    {
        string plugins = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(PlaybackTests).Assembly.Location), "..", "..", "..", "..", "out", "Plugins"));
        AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
        {
            string file = Path.Combine(plugins, new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
    }

    // The views' host (sample time is system time; a digital id has a '.' before its signal number, as SignalId writes it).
    class ViewHost : qualelia.Client.View.IViewHost3, qualelia.Client.Data.ITimeSynchronizer2, qualelia.Client.Data.IDataProvider
    {
        public qualelia.Client.Data.IChannelInfo[] AddReferences(string[] ids) => new qualelia.Client.Data.IChannelInfo[ids.Length];
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => id.Contains('.');
        public qualelia.Client.Data.ITimeSynchronizer TimeSynchronizer => this;
        public qualelia.Client.Data.IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public qualelia.Client.View.IChannelTree CreateChannelTree() => null;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public qualelia.Client.Data.TimeRange SystemToSample(qualelia.Client.Data.TimeRange range) => range;
        public long SystemToSample(long time) => time;
        public qualelia.Client.Data.TimeRange SampleToSystem(qualelia.Client.Data.TimeRange range) => range;
        public long SampleToSystem(long time) => time;
        public qualelia.Client.Data.TimeRange SystemToSample(qualelia.Client.Data.TimeRange range, int baseHandlerId) => range;
        public long SystemToSample(long time, int baseHandlerId) => time;
        public qualelia.Client.Data.TimeRange SampleToSystem(qualelia.Client.Data.TimeRange range, int baseHandlerId) => range;
        public long SampleToSystem(long time, int baseHandlerId) => time;
    }

    // The window opens the playback interface page for the stand-in's playback interface; a file named on the page
    // switches the interface on, and the file, speed and time window (100 ns ticks) reach the server with Apply. A
    // begin set after the end (both explicit) is saved swapped.
    [Fact]
    public void PlaybackFileSpeedAndWindowAreAppliedWithTheInterface()
    {
        Type.GetType("qualelia.View.GraphManViewPlugin, View.GraphMan", true).GetMethod("SetHostStatic").Invoke(null, new object[] { new ViewHost() });
        iocagx applied = ApplyOnPage<PlaybackInterfaceControl>("Playback", page =>
        {
            Find<TextBox>(page, "tbDatFile").Text = @"\\server\data\run1.dat";
            Find<NumericUpDown>(page, "spSpeed").Value = 2.5m;
            Find<NumericUpDown>(page, "spBegin").Value = 5m;
            Find<NumericUpDown>(page, "spEnd").Value = 2m;
        });
        csLORDERELDiagConfigItem playback = applied.iocd.OfType<csLORDERELDiagConfigItem>().Single();
        Assert.Equal(@"\\server\data\run1.dat", playback.FileName);
        Assert.True(playback.Active);
        Assert.Equal(2.5, playback.Speed);
        Assert.Equal(20000000L, playback.BeginTime);
        Assert.Equal(50000000L, playback.EndTime);
    }

    // A begin at the file's begin keeps its stored time (the box shows it at 3 places) through the window's Apply
    // with no edit.
    [Fact]
    public void ApplyWithNoEditKeepsTheBeginAtFileBegin()
    {
        iocagx applied = ApplyOnPlayback(playback => playback.BeginTime = -20005000, page => { });
        Assert.Equal(-20005000L, applied.iocd.OfType<csLORDERELDiagConfigItem>().Single().BeginTime);
    }

    // Typing 1.2345 into the begin (3 places) shows the keys as typed and takes the number at once: the begin is
    // explicit at once and is saved (before the end at 5 s) as 12345000 ticks.
    [Fact]
    public void ATypedBeginShowsAsTypedAndIsTakenAtOnce()
    {
        iocagx applied = ApplyOnPlayback(playback => playback.EndTime = 50000000, page =>
        {
            TextBox begin = Find<TextBox>(Find<NumericUpDown>(page, "spBegin"));
            begin.SelectAll();
            foreach (char key in "1.2345")
                begin.SelectedText = key.ToString();
            Assert.Equal("1.2345", begin.Text);
            Assert.True(Find<RadioButton>(page, "rbBeginAt").Checked);
        });
        Assert.Equal(12345000L, applied.iocd.OfType<csLORDERELDiagConfigItem>().Single().BeginTime);
    }

    // The Playback page (its view host set) applied after `set` changed the stand-in's Playback interface and `edit` the page.
    static iocagx ApplyOnPlayback(Action<csLORDERELDiagConfigItem> set, Action<PlaybackInterfaceControl> edit)
    {
        Type.GetType("qualelia.View.GraphManViewPlugin, View.GraphMan", true).GetMethod("SetHostStatic").Invoke(null, new object[] { new ViewHost() });
        return ApplyOnPage(config => set(config.iocd.OfType<csLORDERELDiagConfigItem>().Single()),
            window => Nodes(Find<Crownwood.DotNetMagic.Controls.TreeControl>(window).Nodes).First(n => n.Text.Split(' ')[0] == "Playback"), edit);
    }

    // A begin at an explicit time and an end at the file's end (its box at zero) stay so through the window's Apply.
    [Fact]
    public void ApplyKeepsAnExplicitBeginBeforeTheFileEnd()
    {
        iocagx applied = ApplyOnPlayback(playback => { playback.BeginTime = 50000000; playback.EndTime = 0; }, page => { });
        csLORDERELDiagConfigItem saved = applied.iocd.OfType<csLORDERELDiagConfigItem>().Single();
        Assert.Equal(50000000L, saved.BeginTime);
        Assert.Equal(0L, saved.EndTime);
    }
}
