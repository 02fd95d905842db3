using System;
using System.Linq;
using cytaRio.Data;
using qualelia;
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

    // The client's main window connected to the stand-in, then the configuration the server reports applied (its
    // IoConfigChanged, which the client takes in cb_IoConfigChanged): the pane shows the new module with its signal
    // (before, the pane kept the configuration it was handed on connect, also after Stop/Start).
    [Fact]
    public void PaneFollowsAnAppliedConfiguration()
    {
        LayoutsWithServerTests.WithServerAndClient(form =>
        {
            ClientInstanceControl client = form.ClientInstance;
            Func<bool> shows(string text) => () => client._clientControl.SignalTree.Tree.EnumerateNodes().Any(n => n.Text.Contains(text));
            Assert.True(LayoutsWithServerTests.WaitFor(shows("Generator")));
            var ram = new CSignal(new SignalId(2, 0, false), "Ram force", "kN", DataType.Float, 1000, true, false, "", "");
            client.cb_IoConfigChanged("", "", new CIoConfig(new[] { new CModule("Press line", 2, 0, 0, new[] { ram }, new CSignal[0]) }, new CGroup[0]));
            Assert.True(shows("Ram force")());
        });
    }
}
