using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an S7 request module (ModuleType.S7Ana) the request module page, whose
// Connection tab holds the connection page of the module's S7 connection; what is edited there is applied to
// the module's connection settings.
public class S7AnaModuleTests
{
    [Fact]
    public void TheConnectionPageEditsTheModulesConnection()
    {
        iocagx config = ApplyOnPage<iomik>(PcInterfaceType.S7Analyzer, ModuleType.S7Ana, "S7Request1", page =>
        {
            iomady connection = Find<iomady>(page);
            Assert.NotNull(connection.Parent);
            Find<NumericUpDown>(connection, "spTimeout").Value = 7;
            Find<ComboBox>(connection, "cbConnType").SelectedIndex = 1;
        });
        S7AnaModule applied = Assert.IsType<S7AnaModule>(config.ioccm.Single(m => m.Name == "S7Request1"));
        Assert.Equal(7000, applied.iogs(0).Timeout);
        Assert.Equal(1, applied.iogs(0).ConnTyp);

        // An S7-200 CPU's module gets the S7-200 page on that tab instead.
        ApplyOnPage<iomik>(PcInterfaceType.S7Analyzer, ModuleType.S7Ana, "S7Request2",
            page => Assert.NotNull(Find<S7Ana200ConfigControl>(page)?.Parent),
            (itf, module) => ((S7AnaModule)module).CPUType = S7CPUType.S7_200);
    }

    [Fact]
    public void ARedundantModulesTwoConnectionsAreEditedOnTwoTabs()
    {
        iocagx config = ApplyOnPage<iomik>(PcInterfaceType.S7Analyzer, ModuleType.S7Ana, "S7Redundant", page =>
        {
            var connections = All(page).OfType<qualelia.IoManagement.S7AnaRedundantConnection>().Where(c => c.Parent != null).ToArray();
            Assert.Equal(2, connections.Length);
            Find<TextBox>(connections[1], "tbConnName").Text = "CPU B";
            Find<CheckBox>(connections[1], "ckUseSoftRed").Checked = true;
            Find<TextBox>(connections[1], "tbSoftRedOperand").Text = "m10.1";
        }, (itf, module) => ((S7AnaModule)module).IsRedundant = true);
        S7AnaModule applied = Assert.IsType<S7AnaModule>(config.ioccm.Single(m => m.Name == "S7Redundant"));
        Assert.True(applied.IsRedundant);
        Assert.Equal("CPU B", applied.ConnectionNames[1]);
        Assert.True(applied.UseSoftRed[1]);
        Assert.Equal("M10.1", applied.SoftRedOperand[1].Text);
        Assert.False(applied.UseSoftRed[0]);
    }
}
