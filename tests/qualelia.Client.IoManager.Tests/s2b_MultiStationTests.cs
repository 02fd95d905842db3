using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class s2b_MultiStationTests
    {
        // The configuration's multi-station node shows the multi-station page; the station's role, the
        // synchronisation timeout and port and how unsynchronised stations get the data reach the server
        // with Apply and are read back with the configuration file.
        [Fact]
        public void MultiStationPageSetsTheStationsRole()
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
                    tree.SelectedNode = tree.GetNodeFromKey("MS_Multistation");
                    Application.DoEvents();
                    MultiStationControl page = Find<MultiStationControl>(window);
                    Find<ComboBox>(page, "cbMode").SelectedIndex = (int)MultiStationMode.master;
                    Find<NumericUpDown>(page, "spTimeout").Value = 5;
                    Find<NumericUpDown>(page, "spPortNr").Value = 9300;
                    Find<ComboBox>(page, "cbUnSyncedMode").SelectedIndex = (int)UnSyncedStationsMode.unSyncedTcpEManager;
                    Find<NumericUpDown>(page, "spUnicastPortNr").Value = 9400;
                    Find<Button>(window, "btApply").PerformClick();
                }
                iocagx.MultiStation settings = iocagx.iocbu(ServerState.IoConfigPath).iocbe;
                Assert.Equal(MultiStationMode.master, settings.multistationmode);
                Assert.Equal(5, settings.timeout);
                Assert.Equal(9300, settings.portnr);
                Assert.Equal(UnSyncedStationsMode.unSyncedTcpEManager, settings.unsynch_station_mode);
                Assert.Equal(9400, settings.unicastPort);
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
