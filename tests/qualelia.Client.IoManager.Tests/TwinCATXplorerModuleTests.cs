using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // A TwinCAT module of a TwinCAT Xplorer interface opens the TwinCAT Xplorer module page: the ADS address typed on
    // its Connection tab is the module's when its symbol picker opens (which then lists that connection's address book),
    // a variable picked there becomes the first free signal of its kind, and Apply keeps both in the configuration.
    public class TwinCATXplorerModuleTests
    {
        static readonly string data = Path.Combine(Path.GetDirectoryName(typeof(TwinCATXplorerModuleTests).Assembly.Location), "Data");

        [Fact]
        public void TheConnectionAndThePickedSymbolsAreSaved()
        {
            TwinCATSymbolProvider.Instance.Folder = data;
            iocagx saved = ApplyOnPage<TwinCATXplorerModuleControl>(PcInterfaceType.TwinCATXplorer, ModuleType.itfTwincat, "Oven", page =>
            {
                Find<ComboBox>(page, "cbAddress").Text = "127.0.0.1.1.1";
                Find<ComboBox>(page, "cbPort").SelectedIndex = 4;
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                TwinCATSymbolPicker picker = page.FindForm().OwnedForms.OfType<TwinCATSymbolPicker>().Single();
                picker.SelectedSignal = "MAIN.aLevel[2]";
                Find<Button>(picker, "btOK").PerformClick();
                picker.SelectedSignal = ".gAlarm";
                Find<Button>(picker, "btOK").PerformClick();
                page.CloseSigPicker();
            }, (itf, module) =>
            {
                iocals link = module.Links[0];
                link.iocag = new[] { new iocbap { SignalNr = 0, Source = "MAIN.nSpeed" }, new iocbap { SignalNr = 1 }, new iocbap { SignalNr = 2 } };
                link.iocah = new[] { new iocbao { SignalNr = 0, Digital = true } };
            });

            iocbih oven = Assert.IsType<iocbih>(saved.ioccm.Single(m => m.Name == "Oven"));
            Assert.Equal("127.0.0.1.1.1", oven.ioce.AdsAddress);
            Assert.Equal(851, oven.ioce.AdsPort);
            Assert.Equal(new[] { "MAIN.nSpeed", "MAIN.aLevel[2]", "" }, oven.Links[0].iocag.Select(s => s.Source ?? ""));
            Assert.Equal(DataType.dtInt16, oven.Links[0].iocag[1].iogt);
            Assert.Equal(".gAlarm", oven.Links[0].iocah[0].Source);
            Assert.True(oven.Links[0].iocah[0].Active);
        }

        // The button of a Symbol cell opens the symbol dialog on the module's connection; the variable taken there is the
        // row's symbol (its signal's source) and stays in the saved configuration.
        [Fact]
        public void TheSymbolCellTakesAVariableFromTheSymbolDialog()
        {
            TwinCATSymbolProvider.Instance.Folder = data;
            iocagx saved = ApplyOnPage<TwinCATXplorerModuleControl>(PcInterfaceType.TwinCATXplorer, ModuleType.itfTwincat, "Oven", page =>
            {
                page.Controls.OfType<Crownwood.DotNetMagic.Controls.TabControl>().First().SelectedIndex = 2; // Analog
                GridView view = All(page).OfType<z>().First(g => g.GridView.DataRowCount == 2).GridView;
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns["Symbol"];
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<TwinCATSymbolSelectionForm>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    dialog.SelectedSignal = "MAIN.fTemp";
                    if (Find<Button>(dialog, "btOK").Enabled)
                        Find<Button>(dialog, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                edit.PerformClick(edit.Properties.Buttons[0]);
                timer.Dispose();
            }, (itf, module) =>
            {
                ((iocbih)module).ioce.AdsAddress = "127.0.0.1.1.1";
                ((iocbih)module).ioce.AdsPort = 851;
                module.Links[0].iocag = new[] { new iocbap { SignalNr = 0 }, new iocbap { SignalNr = 1 } };
            });

            iocbih oven = Assert.IsType<iocbih>(saved.ioccm.Single(m => m.Name == "Oven"));
            Assert.Equal(new[] { "", "MAIN.fTemp" }, oven.Links[0].iocag.Select(s => s.Source ?? ""));
        }
    }
}
