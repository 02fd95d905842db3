using System.Linq;
using cytaRio.Shared.Inspectra;
using Crownwood.DotNetMagic.Controls;
using qualelia.Data;
using qualelia.DBCL;
using qualelia.IoConfiguration;
using Xunit;

// The Inspectra marker tree of an M24 module lists the markers of the other RTP modules of the dEVA configuration;
// a marker checked in the tree is taken by the module, the module's own markers are not offered.
public class M24MarkerTreeTests
{
    [Fact]
    public void AMarkerCheckedInTheTreeIsTakenByTheModule()
    {
        var own = new CM24Rtp { ModuleNr = 1, Name = "own" };
        own.Markers.Add(new CInspectraMarker("self", 0));
        var other = new CM24Rtp { ModuleNr = 2, Name = "other" };
        var marker = new CInspectraMarker("peak", 3);
        other.Markers.Add(marker);
        var config = new CIOConfiguration();
        config.Ring(0).subModules.Add(new CIOSubModule { configData = own });
        config.Ring(0).subModules.Add(new CIOSubModule { configData = other });
        var info = new CModuleTreeInfo();
        info.Configurations[PcInterfaceKey.Create(PcInterfaceType.dEVA, 0)] = config;
        using (var tree = new qualelia.Controls.CSignalTreeEx { Info = info, M24Module = own })
        {
            tree.FillTree();
            Node module = Assert.Single(tree.TreeViewControl.Nodes.Cast<Node>());
            Node markerNode = Assert.Single(module.Nodes.Cast<Node>());
            Assert.False(markerNode.Checked);
            typeof(TreeControl).GetMethod("ToggleCheck", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree.TreeViewControl, new object[] { markerNode }); // the user checks the marker
            Assert.True(module.Checked); // its only marker is checked
        }
        Assert.Same(marker, Assert.Single(Assert.Contains(2, own.MarkerConfigs)));
    }
}
