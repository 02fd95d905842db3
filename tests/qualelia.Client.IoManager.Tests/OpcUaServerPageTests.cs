using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class OpcUaServerPageTests
{
    // The configuration's OPC UA server node (below the general node) opens the server's page (iomanr); switching the server on or
    // off there reaches the server with Apply and is read back with the configuration.
    [Fact]
    public void OpcUaServerEnableIsApplied()
    {
        bool enabled = false;
        iocagx config = ApplyOnPage<iomanr>(standIn => enabled = standIn.iocbb.ioca,
            window => Find<TreeControl>(window).Nodes.Cast<Node>().Single(n => n.Key == "General").Nodes.Cast<Node>().Single(n => n.Key == "OpcUaServer"),
            page => Find<CheckBox>(page, "ckEnable").Checked = !enabled);
        Assert.Equal(!enabled, config.iocbb.ioca);
    }
}
