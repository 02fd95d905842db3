using System.IO;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Module.Vdaq;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class PviPageWindowCloseTests
{
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(PviPageWindowCloseTests).Assembly.Location), "Data");

    // The window opened as the client opens it (a dialog, disposed once closed) shows a PVI module's page, and is
    // closed with Cancel: disposing it disposes the page, which leaves the window's ConfigurationLoaded event
    // (OpenClient.Instance) though the window is no longer open.
    [Fact]
    public void TheWindowThatShowedAPviPageClosesAndIsDisposed()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Data, "PviModule.IoConfig.xml")), "test");
            PVIXplorerModuleControl page = null;
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    TreeControl tree = Find<TreeControl>(window);
                    tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                    Application.DoEvents();
                    page = Find<PVIXplorerModuleControl>(window);
                    Find<Button>(window, "btCancel").PerformClick();
                };
                timer.Start();
                window.ShowDialog();
                timer.Dispose();
            }
            Assert.True(page != null && page.IsDisposed);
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
