/*
 * Opens the window on a server state whose configuration has a CP1616 interface, and adds a
 * user-defined module under it through the window's private iomef. It then drives the opened
 * CpnControllerVariablesControl by hand. A LinkDiagnoseProvider records the request the page
 * sends, and a CPNControllerConfig answer is fed back under that request's id. The finally block
 * restores the server's configuration file, or deletes it if there was none before.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class CpnVariablesTests
{
    // A module added at a CP1616 (PROFINET controller) interface opens the controller's variables page: it asks
    // the server for the controller's variables under the module's link and shows each signal's value out of the
    // slot the answer holds at the signal's address.
    [Fact]
    public void ModuleOfCp1616InterfaceShowsTheControllersSlotValues()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.CP1616, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                // The CP1616 interface node is the top-level node whose tag's iomx is an iocarg of
                // that interface type.
                Node cpn = tree.Nodes.Cast<Node>().Single(n => (n.Tag as iomls)?.iomx is iocarg itf && itf.iokf == PcInterfaceType.CP1616);
                typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { ModuleType.UserDefined, cpn.Nodes.Cast<Node>().Last(), "Vars" });
                Application.DoEvents();
                Node moduleNode = tree.SelectedNode;
                var page = All(window).OfType<CpnControllerVariablesControl>().Single();
                iocals link = ((iommg)moduleNode.Tag).iomf.Links[0];

                var provider = new LinkDiagnoseProvider();
                page.ionl(provider);
                DiagnoseRequest request = provider.Requests.Single();
                Assert.Equal(DiagnoseRequestType.ReadCpnVars, request.RequestType);
                // The request names the module's link by its iocj value.
                Assert.Equal((int)link.iocj, request.Id);

                var signal = new iocbay { Name = "Speed", Address = 2, iogt = DataType.dtInt16 };
                link.iocag = new iocbap[] { signal };
                page.iomax(link, link.ioca);
                var answer = new CPNControllerConfig();
                // Worked value: the signal's Address 2 points into this four-byte input slot at
                // logical address 0. Its Int16 takes bytes 2 and 3, 0x34 low and 0x12 high, which
                // gives the 0x1234 asserted below.
                answer.Slots.Add(new CPNCtrlSlot { Input = true, LogicalAddress = 0, Length = 4, Good = true, Value = new byte[] { 0, 0, 0x34, 0x12 } });
                page.iomac("", provider.RequestId, new object[] { answer });
                page.iomak(signal);
                page.Refresh();
                Application.DoEvents();
                Assert.Equal((short)0x1234, signal.CurrentValue);
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }
}
