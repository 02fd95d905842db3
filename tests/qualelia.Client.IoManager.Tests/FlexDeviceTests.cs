using System.Linq;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class FlexDeviceTests
{
    // A Fazam_Wago client module with a 750-467 analog terminal, read from the server's configuration: its terminal
    // node opens the Flex page (the FLEX device holding the module is made when the module is read) with the
    // terminal's two channels on the Analog tab; a channel renamed there is applied and read back.
    [Fact]
    public void FlexTerminalNodeOpensTheFlexPageAndItsChangeIsApplied()
    {
        string tab = null;
        int rows = -1;
        iocagx saved = ApplyOnPage<iomtf>(config =>
        {
            var doc = new XmlDocument();
            doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.Fazam_Wago + "' Name='Flex' Enabled='1' Timebase='1000'><Terminal Nr='750-467' />"
                + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.Fazam_Wago + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' /></Link></Module></IoConfiguration>");
            iocalv flex = iocagx.iocbv(doc).ioccm.Single();
            flex.ModuleNr = config.CreateModule(ModuleType.Fazam_Wago).ModuleNr;
            config.iocd.First().iocac(flex.Links[0]);
            config.iocz(flex);
        }, window => Nodes(Find<TreeControl>(window).Nodes).First(n => n.Text.StartsWith("750-467")), page =>
        {
            tab = Find<TabControl>(page).SelectedTab.Title;
            var grid = Find<z>(page, "analogGrid").Grid;
            rows = grid.DataRowCount;
            grid.SetRowCellValue(0, "Name", "Pressure");
        });
        Assert.Equal("Analog", tab);
        Assert.Equal(2, rows);
        iocalv read = saved.ioccm.Single(m => m.Name == "Flex");
        Assert.NotNull(Assert.IsType<iocapb>(read).ioed);
        Assert.Equal(new[] { "Pressure", "AI 2" }, read.Links[0].iocag.Select(s => s.Name));
    }
}
