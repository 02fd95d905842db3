using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.BachmannM1;
using qualelia.Client.IoManager.Gui;
using qualelia.Client.IoManager.IEC61850;
using qualelia.Client.IoManager.Sigmatek;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Slice1InterfacePagesTests
    {
        // The M1 Xplorer interface's node opens its page on the stand-in's interface; an option set on the
        // page reaches the server with Apply, apart from the other two, and is read back with the configuration.
        [Fact]
        public void M1XplorerInterfaceOptionIsApplied()
        {
            var itf = (Cm1xplnu)ApplyOnPage<M1XplorerInterfaceControl>("M1Xplorer", "ckAllowInaccessible").iocd.Single(i => i.iokf == PcInterfaceType.M1Xplorer);
            Assert.True(itf.allowSpyAll && !itf.allowClear && !itf.allowInaccessibleOperands);
        }

        // The Sigmatek interface's page likewise (its settings provider is the window's page interface).
        [Fact]
        public void SigmatekInterfaceOptionIsApplied()
        {
            var itf = (SigmatekOptions)ApplyOnPage<SigmatekInterfaceControl>("Sigmatek", "ckAllowInaccessibleSymbols").iocd.Single(i => i.iokf == PcInterfaceType.Sigmatek);
            Assert.True(itf.AllowInaccessibleSymbols && !itf.AllowInaccessibleData && !itf.ClearPerformanceCounters);
        }

        // The IEC 61850 analyzer interface's page edits options of the configuration (its node hands on the configuration).
        [Fact]
        public void Iec61850AnalyzerOptionIsApplied()
        {
            iocagx config = ApplyOnPage<Iec61850InterfaceControl>("iec61850Analyzer", "ckAllowInaccessible");
            Assert.True(config.AllowInaccessibleArrays && !config.AllowInaccessibleSymbols && !config.ClearCountersOnLoaded);
        }

        // Opens the window on the stand-in's configuration, checks the box on the page of the interface node,
        // applies, and gives the configuration the server's file holds; the server's file is put back.
        static iocagx ApplyOnPage<TPage>(string node, string checkBox) where TPage : Control
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => n.Text == node);
                    Application.DoEvents();
                    Find<CheckBox>(Find<TPage>(window), checkBox).Checked = true;
                    Find<Button>(window, "btApply").PerformClick();
                }
                return iocagx.iocbu(ServerState.IoConfigPath);
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        static T Find<T>(Control parent, string name = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found && (name == null || c.Name == name))
                    return found;
                T inner = Find<T>(c, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
