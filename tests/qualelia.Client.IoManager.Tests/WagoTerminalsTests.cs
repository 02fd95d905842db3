using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class WagoTerminalsTests
{
    // A WAGO coupler (a module of type IMAQ) with a 750-467 analog terminal and its two channels on the input link,
    // read from the server: its node opens the terminal page with the terminal's channels on the Analog tab. A right
    // click on the coupler node offers the terminals; its 750-400 (2 DI) appends a digital terminal with its two
    // channels, whose node opens the terminal page on its Digital tab. Applied and read back from the server's file,
    // the coupler holds both terminals in bus order and the new terminal's channels.
    [Fact]
    public void TerminalAddedFromTheCouplerMenuIsAppliedAndReadBack()
    {
        iomjp window = null;
        string tab = null, selected = null;
        int analogRows = -1, digitalRows = -1;
        iocagx saved = ApplyOnPage<WagoModuleControl>(config =>
        {
            var doc = new XmlDocument();
            doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.IMAQ + "' Name='Coupler' Enabled='1' Timebase='1000'><Terminal Nr='750-467' />"
                + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.IMAQ + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' /></Link></Module></IoConfiguration>");
            iocalv coupler = iocagx.iocbv(doc).ioccm.Single();
            coupler.ModuleNr = config.CreateModule(ModuleType.IMAQ).ModuleNr;
            config.iocd.First().iocac(coupler.Links[0]);
            config.iocz(coupler);
        }, w =>
        {
            window = w;
            return Nodes(Find<TreeControl>(w).Nodes).First(n => n.Text.EndsWith("Coupler"));
        }, page =>
        {
            analogRows = Find<z>(page, "analogGrid").Grid.DataRowCount;
            TreeControl tree = Find<TreeControl>(window);
            System.Drawing.Rectangle bounds = Nodes(tree.Nodes).First(n => n.Text.EndsWith("Coupler")).Bounds;
            var click = new MouseEventArgs(MouseButtons.Right, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
            Application.DoEvents();
            ToolStripMenuItem digitalInput = Items(window.TreeContextMenu.Items).First(i => i.Text.StartsWith("750-400"));
            window.TreeContextMenu.Close();
            digitalInput.PerformClick();
            Application.DoEvents();
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.StartsWith("750-400"));
            Application.DoEvents();
            selected = tree.SelectedNode.Text;
            WagoModuleControl terminalPage = Find<WagoModuleControl>(window);
            tab = Find<Crownwood.DotNetMagic.Controls.TabControl>(terminalPage).SelectedTab.Title;
            digitalRows = Find<z>(terminalPage, "digitalGrid").Grid.DataRowCount;
        });
        Assert.Equal(2, analogRows);
        Assert.StartsWith("750-400", selected);
        Assert.Equal("Digital", tab);
        Assert.Equal(2, digitalRows);
        iocbkb read = Assert.IsType<iocbkb>(saved.ioccm.Single(m => m.Name == "Coupler"));
        Assert.Equal(new[] { "750-467", "750-400" }, read.iolu.Select(t => t.iocg.iocc));
        Assert.All(read.iocl(iocahb.Digital, true), s => Assert.Equal("750-400", s.WagoModule.iocg.iocc));
    }

    static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
        items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
}
