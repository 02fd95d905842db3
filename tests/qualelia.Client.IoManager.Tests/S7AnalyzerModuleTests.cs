using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.S7Analyzer;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an S7 analyzer module (ModuleType.moduleTypeS7Analyzer .. moduleTypeS7S5Analyzer)
// the S7 analyzer module page, whose Connection tab(s) hold the connection page of the module's S7 connection(s);
// what is edited there is applied to the module's connection settings.
public class S7AnalyzerModuleTests
{
    [Fact]
    public void TheConnectionTabEditsTheModulesConnection()
    {
        iocagx config = ApplyOnPage<S7AnalyzerModuleControl>(PcInterfaceType.S7Analyzer, ModuleType.moduleTypeS7Analyzer, "S7Analyzer1", page =>
        {
            iomady connection = Find<iomady>(page);
            Assert.NotNull(connection.Parent);
            Find<NumericUpDown>(connection, "spTimeout").Value = 7;
        });
        IOConfigurationAnalogYMulti applied = Assert.IsType<IOConfigurationAnalogYMulti>(config.ioccm.Single(m => m.Name == "S7Analyzer1"));
        Assert.Equal(ModuleType.moduleTypeS7Analyzer, applied.ModuleType);
        Assert.Equal(7000, applied.iogs(0).Timeout);
    }

    [Fact]
    public void TheS5AnalyzersTwoConnectionsAreEditedOnTwoNamedTabs()
    {
        iocagx config = ApplyOnPage<S7AnalyzerModuleControl>(PcInterfaceType.S7Analyzer, ModuleType.moduleTypeS7S5Analyzer, "S5Analyzer1", page =>
        {
            var connections = All(page).OfType<qualelia.IoManagement.S7AnaRedundantConnection>().Where(c => c.Parent != null).ToArray();
            Assert.Equal(2, connections.Length);
            Find<TextBox>(connections[1], "tbConnName").Text = "CPU B";
        });
        IOConfigurationAnalogS5 applied = Assert.IsType<IOConfigurationAnalogS5>(config.ioccm.Single(m => m.Name == "S5Analyzer1"));
        Assert.Equal("CPU B", applied.ConnectionName[1]);
    }
}
