using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class CodesysGridEditorTests
{
    static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(CodesysGridEditorTests).Assembly.Location), "Data");

    // The Codesys module's page, opened from the window's tree, gives its grids' Symbol cells the symbol window button
    // (IOPropertyGridGridEditor): pressed on the second analog signal, it opens the window as a dialog, and the symbol
    // chosen there names that signal and makes it active, which Apply sends to the server.
    [Fact]
    public void TheCodesysSymbolCellOpensTheSymbolWindow()
    {
        IoManagerApp.Instance.CodesysFolder = Data;
        iocagx config = ApplyOnPage<qualelia.Client.CodesysAnalyzerModuleControl>(PcInterfaceType.CodesysAnalyzer, ModuleType.CodesysAnalyzer, "Press", page =>
        {
            GridView view = page.iomdd.iomb;
            view.FocusedRowHandle = 1;
            view.FocusedColumn = view.Columns["Symbol"];
            view.ShowEditor();
            var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var window = Application.OpenForms.OfType<CodesysSymbolBrowser>().FirstOrDefault(f => f.Visible && f.Modal);
                if (window == null || window.Symbol == "PLC_PRG.rTemp")
                    return;
                window.Symbol = "PLC_PRG.rTemp";
                Find<Button>(window, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
            };
            timer.Start();
            edit.PerformClick(edit.Properties.Buttons[0]);
            timer.Dispose();
            page.CloseSelectionWindow();
        }, (itf, module) =>
        {
            ((CCodesysModuleConfig)module).CodesysConfig.Address = "127.0.0.1";
            ((CCodesysModuleConfig)module).CodesysConfig.Port = 1200;
            module.Links[0].iocag = new iocbap[] { new iocbah { Active = false }, new iocbah { SignalNr = 1, Active = false } };
        });
        iocalv saved = config.ioccm.OfType<CCodesysModuleConfig>().Single(m => m.Name == "Press");
        Assert.Equal(new[] { "  False", "PLC_PRG.rTemp PLC_PRG.rTemp True" },
            saved.iocj(iocahb.All, true).Select(s => s.Name + " " + s.Source + " " + s.Active));
    }
}
