using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

// The main window's tree gives a Gocator module (ModuleType.Gocator, made as iocaaq) the Gocator module page: its
// Connection tab (GocatorConnControl) lists the module's sensors; a sensor added there is the module's when the page
// is left, and the sensors stay in the saved configuration.
public class GocatorModuleTests
{
    // The Connection tab draws its profiles with the graph plug-in, which the client's plug-in manager resolves from
    // its Plugins folder; the test resolves it from there too.
    static GocatorModuleTests()
    {
        string plugins = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(GocatorModuleTests).Assembly.Location), "..", "..", "..", "..", "out", "Plugins"));
        AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
        {
            string file = Path.Combine(plugins, new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
    }

    // The views' host the client hands the graph plug-in at start (sample time is system time here).
    class ViewHost : qualelia.Client.View.IViewHost3, qualelia.Client.Data.ITimeSynchronizer2
    {
        public qualelia.Client.Data.ITimeSynchronizer TimeSynchronizer => this;
        public qualelia.Client.Data.IDataProvider DataProvider => null;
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

    [Fact]
    public void ASensorAddedOnTheConnectionTabIsKeptInTheModule()
    {
        Type.GetType("qualelia.View.GraphManViewPlugin, View.GraphMan", true).GetMethod("SetHostStatic").Invoke(null, new object[] { new ViewHost() });
        iocagx config = ApplyOnPage<GocatorModuleControl>(PcInterfaceType.ROHM_Gocator, ModuleType.Gocator, "Profiles", page =>
        {
            TabControl tabs = Assert.IsType<TabControl>(Find<TabControl>(page));
            Assert.IsType<GocatorConnControl>(tabs.TabPages[1].Control);
            tabs.SelectedIndex = 1;
            ToolStrip tools = Assert.IsType<ToolStrip>(Find<ToolStrip>(page, "sensorListToolstrip"));
            Assert.NotNull(tools.Items["tsbAdd"]);
            tools.Items["tsbAdd"].PerformClick();
        }, (gocator, module) => ((iocaaq)module).iocd.Add(new CGocatorSensor("Left") { IPAddress = "10.0.0.20", XOffset = 12.5 }));
        iocaaq saved = Assert.IsType<iocaaq>(config.ioccm.Single(m => m.Name == "Profiles"));
        Assert.Equal(new[] { "Left", "Gocator 1" }, saved.iocd.Select(s => s.Name));
        Assert.Equal("10.0.0.20", saved.iocd[0].IPAddress);
        Assert.Equal(12.5, saved.iocd[0].XOffset);
    }
}
