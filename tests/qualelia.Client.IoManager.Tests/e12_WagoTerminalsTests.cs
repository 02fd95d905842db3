using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class e12_WagoTerminalsTests
{
    // A WAGO coupler (a module of type IMAQ) with a 750-467 analog terminal and two analog and two digital
    // channels on its input link, read from the server: its node
    // is built with the terminal below it. With the coupler's node selected, the terminal menu's 750-400 (digital
    // input) appends a digital terminal; selecting its node opens the terminal page on its Digital tab.
    // Applied and read back from the server's file, the coupler holds both terminals in bus order.
    [Fact]
    public void TerminalAddedToACouplerIsAppliedAndReadBack()
    {
        iomjp window = null;
        string tab = null, selected = null;
        int rows = -1;
        iocagx saved = ApplyOnPage<Control>(config =>
        {
            var doc = new XmlDocument();
            doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.IMAQ + "' Name='Coupler' Enabled='1' Timebase='1000'><Terminal Nr='750-467' />"
                + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.IMAQ + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' />"
                + "<Signal Nr='0' Digital='1' Active='1' Name='DI 1' /><Signal Nr='1' Digital='1' Active='1' Name='DI 2' /></Link></Module></IoConfiguration>");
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
            ToolStripMenuItem digitalInput = iomjp.apt.ioman[System.Array.FindIndex(iocbgo.ioch, t => t.iocc == "750-400")];
            digitalInput.PerformClick();
            Application.DoEvents();
            TreeControl tree = Find<TreeControl>(window);
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.StartsWith("750-400"));
            Application.DoEvents();
            selected = tree.SelectedNode.Text;
            WagoModuleControl terminalPage = Find<WagoModuleControl>(window);
            tab = Find<Crownwood.DotNetMagic.Controls.TabControl>(terminalPage).SelectedTab.Title;
            rows = Find<z>(terminalPage, "digitalGrid").Grid.DataRowCount;
        });
        Assert.StartsWith("750-400", selected);
        Assert.Equal("Digital", tab);
        Assert.Equal(2, rows);
        iocbkb read = Assert.IsType<iocbkb>(saved.ioccm.Single(m => m.Name == "Coupler"));
        Assert.Equal(new[] { "750-467", "750-400" }, read.iolu.Select(t => t.iocg.iocc));
    }
}
