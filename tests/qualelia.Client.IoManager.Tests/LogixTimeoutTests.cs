/*
 * Checks that showing and applying a Logix module's page keeps its connect time-out of 1000 ms.
 * The test applies a sample configuration to a server state, selects the module's node in the
 * window, presses Apply and reads the server's configuration file back. It saves the server file
 * first and restores or deletes it afterwards, leaving the file as found.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class LogixTimeoutTests
{
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(LogixTimeoutTests).Assembly.Location), "Data");

    // A Logix module whose connect time-out is 1000 ms (the model's default) keeps it when its page is shown and
    // applied untouched: the page's time-out box takes 1000 and gives it back.
    [Fact]
    public void ShowingAndApplyingTheLogixPageKeepsTheTimeout()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "Sym2Modules.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                // The third child of the first root node is the node whose Logix page is checked
                // below.
                tree.SelectedNode = tree.Nodes[0].Nodes[2].Nodes[0];
                // Processing the selection's messages opens the module's page, which must exist
                // before Apply is pressed.
                Application.DoEvents();
                Assert.NotNull(Find<qualelia.iomafi>(window));
                Find<Button>(window, "btApply").PerformClick();
            }
            var saved = (iocaji)iocagx.iocbu(serverFile).ioccm.Single(m => m.Name == "PLC1");
            Assert.Equal(1000, saved.Timeout);
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
