using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Plugin;
using Xunit;

// The communication variable drop-down of the TwinCAT request connection page: of a controller's address book it
// offers the global variables (under GLOBAL), not the programs' variables, and a chosen one becomes its symbol.
public class TwinCATSymbolDropDownTests
{
    [Fact]
    public void TheDropDownOffersTheGlobalVariablesOfTheAddressBook()
    {
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, "SYMBOL\t.gRequest\tDINT\t0x4040\t0\nSYMBOL\tMAIN.nLocal\tINT\t0x4040\t4\n");
            using (var form = new Form())
            {
                var dummy = new ComboBox();
                form.Controls.Add(dummy);
                CTxSymbolDropDown dropDown = CTxSymbolDropDown.FromControl(dummy);
                form.Show();
                dropDown.SymbolConfiguration = new CSymbolConfiguration(new TwinCATSymbolTable("book", file));
                dropDown.DroppedDown = true;
                var tree = (TreeControl)typeof(qualelia.View.Utility.CustomCombo).GetField("_tree", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dropDown);
                Node global = tree.Nodes.Cast<Node>().Single(n => n.Text == "GLOBAL");
                Assert.Equal(new[] { "gRequest" }, global.Nodes.Cast<Node>().Select(n => n.Text).ToArray());
                Assert.DoesNotContain(tree.Nodes.Cast<Node>(), n => n.Text == "MAIN");

                tree.SelectedNode = global.Nodes[0];
                Assert.Equal(".gRequest", dropDown.Symbol);
            }
        }
        finally
        {
            File.Delete(file);
        }
    }

    // The EtherCAT slot drop-down of the same page: its first mapped variable is the first variable of the master's
    // process data container (the page takes it when the request has no slot yet).
    [Fact]
    public void TheEthercatSlotDropDownsFirstMappedVariableIsTheFirstOfTheProcessDataContainer()
    {
        string folder = Path.Combine(Path.GetTempPath(), "z6ecat");
        Directory.CreateDirectory(folder);
        try
        {
            File.WriteAllText(Path.Combine(folder, "cfg.xml"), "<EtherCAT><Item Name=\"Master\" Image=\"0\"><Item Name=\"Slaves\" Image=\"1\" TypeId=\"1\"><Item Name=\"Slave1\" /></Item>"
                + "<Item Name=\"Image\" Image=\"1\" TypeId=\"464062306\"><Item Name=\"Slot1\" Image=\"2\" /><Item Name=\"Slot2\" Image=\"2\" /></Item></Item></EtherCAT>");
            using (var dropDown = new CtxEthercatSymbolDropDown())
            {
                dropDown.SymbolConfiguration = new iocud(new qualelia.IoConfiguration.CEthercatSymbolSettings { ConfigName = "cfg" }, folder);
                Assert.Equal("Master.Image.Slot1", dropDown.GetFirstMappedVariable().GetFullSymbolName());
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
