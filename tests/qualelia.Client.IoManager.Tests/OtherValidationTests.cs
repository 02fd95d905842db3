using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class OtherValidationTests
    {
        // Applying the edited configuration goes through the validation window as the main window does it
        // (new iomdf(server manager).SetNewIoConfiguration(ref config)): the window hands the configuration to
        // the server, closes itself when all went well, and the server then runs with the module added.
        [Fact]
        public void AppliedConfigurationReachesTheServer()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            string import = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(import, new[] { "Module\t1\tDrive\tAnalog\t1", "\t" + new SignalId(1, 0, false).IdString + "\tSpeed\tFloat" });
                iocagx edited = new iocagx();
                edited.iocch(import, false);
                var state = new ServerState();
                var manager = new ServerManager(state, null, null);

                IAcqIoConfig config = edited;
                bool applied;
                using (var window = new iomdf(manager))
                    applied = window.SetNewIoConfiguration(ref config);

                Assert.True(applied);
                Assert.Contains(state.IoConfig.Modules, m => m.Name == "Drive");
                Assert.Contains(state.IoConfig.Modules.Single(m => m.Name == "Drive").Analog, s => s.Name == "Speed");
            }
            finally
            {
                File.Delete(import);
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
            }
        }

        // A configuration whose module number is used twice is refused: the window shows the configuration's own
        // message for the module, and the server keeps the configuration it had.
        [Fact]
        public void AConfigurationWithAModuleNumberUsedTwiceIsRefused()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.ReadAllBytes(serverFile);
            try
            {
                iocagx edited = iocagx.iocbu(serverFile);
                // both made before either is added: they get the same number
                iocalv first = edited.CreateModule(ModuleType.Analog), second = edited.CreateModule(ModuleType.Analog);
                edited.AddModule(first);
                edited.AddModule(second);
                IAcqIoConfig config = edited;
                bool applied;
                string[] shown = null;
                using (var window = new iomdf(new ServerManager(new ServerState(), null, null)))
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        if (!Find<Button>(window, "btOK").Enabled)
                            return;
                        timer.Stop();
                        shown = Nodes(Find<TreeControl>(window).Nodes).Select(n => n.Text).ToArray();
                        window.Close();
                    };
                    timer.Start();
                    applied = window.SetNewIoConfiguration(ref config);
                }
                Assert.False(applied);
                Assert.Contains(string.Format("{0}: Analog: The module number {0} is used twice.", first.ModuleNr), shown);
                Assert.Equal(serverFileBefore, File.ReadAllBytes(serverFile));
            }
            finally
            {
                File.WriteAllBytes(serverFile, serverFileBefore);
            }
        }
    }
}
