using System.Linq;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The TCnet symbol tree (nothing opens it yet) for a digital grid shows a structure's BOOL value, not its REAL one
// (by byte width, "4"), and selecting it reports its full name.
public class TCNetSymbolTreeTests
{
    [Fact]
    public void ADigitalTreeShowsTheBoolValueAndReportsIt()
    {
        var config = new CSymbolConfiguration();
        var symbol = new CSymbol("ST1");
        var item = new CSymbolItem(symbol, "B1");
        var top = new CSymbolIOConfigurationTop(null, "Data", "STRUCT", 4);
        top.IOItems.Add(new CSymbolIOConfigurationBit { Parent = top, Name = "Speed", DataType = "REAL", Write = true });
        top.IOItems.Add(new CSymbolIOConfigurationBit { Parent = top, Name = "On", DataType = "BOOL", Write = true });
        item.SubItems.Add(new IoConfigurationSubItem { ByteWidth = 4, IoTop = top });
        symbol.Items.Add(item);
        config.Symbols.Add(symbol);
        using (var tree = new SymbolTreeControl())
        {
            string reported = null;
            tree.SelectSymbol = (o, name, multi) => reported = name;
            tree.Symbols = config;
            tree.DataTypeMode = DataTypeMode.Digital;
            tree.SetSymbolsControl(true, "*");
            Assert.Equal(new[] { "ST1", "B1", "4", "On" }, Nodes(tree.Nodes).Select(n => n.Text));
            tree.SelectedNode = Nodes(tree.Nodes).Last();
            Assert.Equal("Data.On", reported);
        }
    }
}
