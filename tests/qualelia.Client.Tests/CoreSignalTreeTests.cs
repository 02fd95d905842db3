using System.Linq;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;

public class CoreSignalTreeTests
{
    // The signal pane of the main window shows the I/O configuration the server hands the client on connect:
    // its modules with their signals under them, as the pane joins the tree when the server connects.
    [Fact]
    public void PaneShowsTheModulesAndSignalsOfTheServersConfiguration()
    {
        // the small configuration that ships with the server stand-in, in qualelia.IoConfiguration's file format
        string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(CoreSignalTreeTests).Assembly.Location), "qualelia.Server.IoConfig.xml");
        CIoConfig config = iocagx.iocbu(file).CreateConfiguration();
        var pane = new ibabw(null);
        pane.Config = config;
        pane.Metadata = new CIoMetadata();
        var texts = pane.SignalTree.Tree.EnumerateNodes().Select(n => n.Text).ToList();
        Assert.Contains(texts, t => t.Contains("Generator"));
        Assert.Contains(texts, t => t.Contains("Temperature"));
    }
}
