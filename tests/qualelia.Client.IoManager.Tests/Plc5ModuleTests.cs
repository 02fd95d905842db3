using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a PLC-5 module (ModuleType.Plc5) of an Allen-Bradley Ethernet interface the PLC-5
// module page; its "Select operands" link opens the PLC-5 address form at the address after the last one given,
// and the form's OK writes that address into the first free signal, which the configuration the window applies keeps.
public class Plc5ModuleTests
{
    [Fact]
    public void TheOperandFormAddressesTheFirstFreeSignalWithTheNextWord()
    {
        iocagx config = ApplyOnPage<Plc5ModuleControl>(PcInterfaceType.AbEth, ModuleType.Plc5, "Plc1", page =>
        {
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(page).MainView;
            Assert.Equal("Plc5OperandEdit", grid.Columns["Address"].ColumnEdit.Name);

            LinkLabel link = Find<LinkLabel>(page, "linkEditOperands");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
            var form = Application.OpenForms.OfType<Plc5AddressEditForm>().Single();
            Assert.Equal("N7:5", Find<TextBox>(form, "tbAddress").Text);
            Find<Button>(form, "btOk").PerformClick();
            form.Close();
        }, (abEth, module) => module.Links[0].iocag = new[]
        {
            new PLCProvider { SignalNr = 0, Name = "Speed", Active = true, Address = "N7:4" },
            new PLCProvider { SignalNr = 1, Name = "Torque", Active = true },
        });
        var signals = config.ioccm.Single(m => m.iojn == ModuleType.Plc5).Links[0].iocag.Cast<PLCProvider>().ToArray();
        Assert.Equal("N7:4", signals[0].Address);
        Assert.Equal("N7:5", signals[1].Address);
    }
}
