using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class s3b_FobSDBoardTests
{
    // A FOB-SD interface added to the configuration is a PCI board; its node opens the FOB-SD board page (iomjf),
    // which offers two interrupt modes: the second entry writes the third mode to the board.
    [Fact]
    public void FobSDInterfaceOpensItsBoardPageWithTwoInterruptModes()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] before = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            config.iocad(new PhysId(PcInterfaceType.FobSD, 0));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = All(window).OfType<TreeControl>().First();
                tree.SelectedNode = tree.Nodes.Cast<Node>().Single(n => (n.Tag as iomls)?.iomx is iocarg itf && itf.iokf == PcInterfaceType.FobSD);
                Application.DoEvents();
                var page = All(window).OfType<iomjf>().Single();
                var modes = (ComboBox)page.Controls.Find("cbIntMode", true)[0];
                Assert.Equal(2, modes.Items.Count);
                var board = (iocarl)typeof(iomiy).GetField("board", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                Assert.Equal(PcInterfaceType.FobSD, board.iokf);
                modes.SelectedIndex = 0;
                Assert.Equal(iocaha.ioem, board.ioif);
                modes.SelectedIndex = 1;
                Assert.Equal(iocaha.ioep, board.ioif);
            }
        }
        finally
        {
            if (before != null) File.WriteAllBytes(serverFile, before); else File.Delete(serverFile);
        }
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
