using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

// The interface group node of the module tree (qualelia/Controls/LorderelTreeNode.InterfaceGroupNode.cs). No built code
// makes this tree's nodes; the tests make the node for interface groups of the stand-in server's configuration.
public class InterfaceGroupNodeTests
{
    static iocagx LoadConfig() =>
        iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));

    // Opens the I/O manager window on the stand-in server's configuration (its menus hold the shared module items the
    // node's module submenu takes) and restores the server's configuration file afterwards.
    static void WithWindow(System.Action<iomjp> test)
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(LoadConfig(), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                test(window);
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    // For an interface of every type (those of the configuration, one of each other type added), where both the node
    // and the I/O manager window's node of the interface have a page, it is the same page (the output flag of the OPC
    // pages as the window takes it: interface 1).
    [Fact]
    public void NodePageIsTheWindowsPageOfTheInterface()
    {
        WithWindow(window =>
        {
            iocagx config = LoadConfig();
            foreach (PcInterfaceType type in System.Enum.GetValues(typeof(PcInterfaceType)))
                if (config.iocf(new PhysId(type, 0)) == null)
                    config.iocad(new PhysId(type, 0));
            int compared = 0;
            // (the playback page needs the client's graph plug-in, PlaybackTests opens it)
            foreach (iocarg group in config.iocd.Where(g => g.iokf != PcInterfaceType.Playback))
            {
                Control nodePage = new IomtreeNodeInterfaceGroupNode(null, group, group.iocb.InterfaceNr == 1).GetLorderelControl();
                System.Type windowPage = window.iomao(group).iopc().GetType();
                if (nodePage.GetType() == typeof(Control) || windowPage == typeof(Control))
                    continue; // no page of its own for this interface type on one side
                Assert.Equal(windowPage, nodePage.GetType());
                compared++;
            }
            Assert.True(compared >= 60, compared + " pages compared");
        });
    }

    // The menu of an EtherNet/IP group: acquiring the I/O structure and the example configuration while no module is
    // assigned, reading the info and (after a separator) adding a trigger once one is; unmapping only in service mode.
    [Fact]
    public void MenuFollowsTheGroupsModulesAndServiceMode()
    {
        WithWindow(window => MenuFollowsTheGroupsModules());
    }

    static void MenuFollowsTheGroupsModules()
    {
        iocagx config = LoadConfig();
        iocarg group = config.iocad(new PhysId(PcInterfaceType.EthernetIP, 5));
        Assert.IsType<IOModuleConfig>(group);
        var node = new IomtreeNodeInterfaceGroupNode(null, group, false);
        AppContextMenuStrips c = AppContextMenuStrips.Instance;

        var menu = new ContextMenuStrip();
        node.GetLorderelContextMenu(menu);
        Assert.Contains(c.InterfaceGroupAcquireIOStructure, menu.Items.Cast<ToolStripItem>());
        Assert.Contains(c.IOServerDevice_ExampleConfigurationMenu, menu.Items.Cast<ToolStripItem>());
        Assert.DoesNotContain(c.InterfaceGroupReadInfoMenu, menu.Items.Cast<ToolStripItem>());
        Assert.DoesNotContain(c.UnmapInterfaceMenu, menu.Items.Cast<ToolStripItem>());
        Assert.DoesNotContain(c.AddTriggerInterfaceMenu, menu.Items.Cast<ToolStripItem>());

        group.iocac(new iocals { iocc = iocahb.Input, Name = "link" });
        UserActionData.Instance.ServiceMode = true;
        try
        {
            menu = new ContextMenuStrip();
            node.GetLorderelContextMenu(menu);
        }
        finally
        {
            UserActionData.Instance.ServiceMode = false;
        }
        ToolStripItem[] items = menu.Items.Cast<ToolStripItem>().ToArray();
        Assert.Contains(c.InterfaceGroupReadInfoMenu, items);
        Assert.Contains(c.UnmapInterfaceMenu, items);
        Assert.DoesNotContain(c.InterfaceGroupAcquireIOStructure, items);
        Assert.DoesNotContain(c.IOServerDevice_ExampleConfigurationMenu, items);
        Assert.Same(c.AddTriggerInterfaceMenu, items[items.Length - 1]);
        Assert.IsType<ToolStripSeparator>(items[items.Length - 2]);
    }

    // The state image: a group of the configuration is checked against the configuration's licence (which grants no
    // interface: KO); a group its configuration doesn't hold and a dummy device are unknown.
    [Fact]
    public void ImageIsUnknownUnlessTheGroupIsConfigured()
    {
        iocagx config = LoadConfig();
        iocarg configured = config.iocd.First(g => g.iokf != PcInterfaceType.Unmapped);
        var loose = new iocarg(config, new PhysId(PcInterfaceType.GenUdp, 7), 1, 0);
        var dummy = new IocDummyLorderelDevice(config, new PhysId(PcInterfaceType.GenUdp, 8), 1, 0);
        config.iocd.Add(dummy);

        Assert.Equal(LorderelTreeMessage.LorderelInterfaceKO, new IomtreeNodeInterfaceGroupNode(null, configured, false).GetImage());
        Assert.Equal(LorderelTreeMessage.LorderelInterfaceUnknown, new IomtreeNodeInterfaceGroupNode(null, loose, false).GetImage());
        Assert.Equal(LorderelTreeMessage.LorderelInterfaceUnknown, new IomtreeNodeInterfaceGroupNode(null, dummy, false).GetImage());
    }

    // The property grid of a generic TCP group shows its output counterpart (interface 0) and the other way round; a
    // group without its counterpart shows itself.
    [Fact]
    public void GenTcpGroupsShowTheirCounterpartInThePropertyGrid()
    {
        iocagx config = LoadConfig();
        iocarg tcp = config.iocad(new PhysId(PcInterfaceType.GenTcp, 0));
        Assert.Same(tcp, new IomtreeNodeInterfaceGroupNode(null, tcp, false).GetPropertyGridObject());

        iocarg tcpOut = config.iocad(new PhysId(PcInterfaceType.GenTcpOutput, 0));
        Assert.Same(tcpOut, new IomtreeNodeInterfaceGroupNode(null, tcp, false).GetPropertyGridObject());
        Assert.Same(tcp, new IomtreeNodeInterfaceGroupNode(null, tcpOut, true).GetPropertyGridObject());
    }
}
