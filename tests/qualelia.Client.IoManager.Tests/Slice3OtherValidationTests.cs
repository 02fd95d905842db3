using System.IO;
using System.Linq;
using qualelia;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Slice3OtherValidationTests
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
    }
}
