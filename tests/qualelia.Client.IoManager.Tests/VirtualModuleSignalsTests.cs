using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class VirtualModuleSignalsTests
    {
        // A virtual module added in the main window gets its number of signals on its page's General grid (the grid
        // shows the module, not its link); Apply hands the signals to the server and its file keeps them.
        [Fact]
        public void SignalCountSetOnTheGeneralGridReachesTheServer()
        {
            iomjp shown = null;
            iocagx config = ApplyOnPage<Control>(standIn => { }, window =>
            {
                shown = window;
                TreeControl tree = Find<TreeControl>(window);
                typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { ModuleType.CalculationModule, tree.Nodes[0].Nodes.Cast<Node>().Last(), "Calc B" });
                Application.DoEvents();
                return tree.Nodes[0].Nodes[1].Nodes[0];
            }, page =>
            {
                var module = Assert.IsAssignableFrom<IVariableNrSignalsModule>(Find<PropertyGrid>(shown, "propGrid").SelectedObject);
                Assert.Equal(0, module.NrAnalogSignals);
                module.NrAnalogSignals = 3;
                module.NrDigitalSignals = 1;
            });
            iocalv applied = config.ioccm.Single(m => m.Name == "Calc B");
            Assert.Equal(3, ((IVariableNrSignalsModule)applied).NrAnalogSignals);
            Assert.Equal(1, applied.iocl(iocahb.Digital, true).Length);
        }

        // With the main window open, fewer signals set through the module's properties (as its grid sets them) are
        // asked for first: a stored "No" to the reduce confirmation keeps the signals, more signals need no answer.
        [Fact]
        public void FewerSignalsAreRefusedWhenTheWindowSaysNo()
        {
            const string keyPath = @"Software\qualelia\cytaRio\Client\MessageBoxes", valueName = "DoNotShowIoManagerSignalsReduceConfirmation";
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath))
                key.SetValue(valueName, (int)DialogResult.No, Microsoft.Win32.RegistryValueKind.DWord);
            try
            {
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    iocalv module = window.IoConfig.iocab(ModuleType.UserDefined);
                    System.ComponentModel.PropertyDescriptor count = System.ComponentModel.TypeDescriptor.GetProperties(module)["NrAnalogSignals"];
                    count.SetValue(module, 4);
                    count.SetValue(module, 2);
                    Assert.Equal(4, ((IVariableNrSignalsModule)module).NrAnalogSignals);
                    window.Close();
                }
            }
            finally
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath))
                    key.DeleteValue(valueName, false);
            }
        }
    }
}
