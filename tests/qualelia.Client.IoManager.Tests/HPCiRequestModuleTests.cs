/*
 * Three tests open the HPCi module page of a module named Boiler through ApplyOnPage, write a
 * small address book into the folder the browser reads, drive the symbol browser or its search
 * dialog, and delete the files again in a finally block. A dialog that runs modally blocks the
 * call that opens it. So a Windows Forms timer, ticking inside that dialog's message loop, finds
 * the open form and clicks its buttons. The first two tests then check the signals of the single
 * module in the configuration the window applied.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an HPCi request module (ModuleType.HPCiRequest) the HPCi module page; its "Select
// symbols" link opens the HPCi symbol browser on the local address book (toc.ini and its signal lists), and the
// signals added there address the free signals of their kind, which the configuration the window applies keeps.
public class HPCiRequestModuleTests
{
    [Fact]
    public void SignalsAddedInTheBrowserAddressTheFreeSignalsOfTheirKind()
    {
        // The last lambda prepares the module before the page is shown: two analog signals, the
        // first already set to 10LAB01CP000, and one digital signal. That leaves one analog and
        // one digital signal free for the browser.
        iocagx config = ApplyOnPage<iomvt>(PcInterfaceType.HPCiRequest, ModuleType.HPCiRequest, "Boiler", page =>
        {
            string folder = WriteAddressbook();
            try
            {
                LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
                // OnClick is protected, so it is invoked by reflection to raise the link's Click.
                // The call returns with the browser visible, so the browser's buttons can be
                // clicked directly afterwards.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
                HPCiSymbolBrowser browser = page.eci();
                Assert.True(browser.Visible);
                // The browser starts on the symbol of the module's first analog signal, set by the
                // module setup below.
                Assert.Equal("10LAB01CP000", browser.Symbol);

                browser.Symbol = "10LAB01CP002";
                // Changing Symbol fills the comment box from the Comment1 column of the matching
                // unit1.tsv row. With ckUseComment checked, that comment is carried into the
                // signal OK adds, as the assertion on Comment1 shows.
                Assert.Equal("Feed pressure 2", Find<TextBox>(browser, "tbComment1").Text);
                Find<CheckBox>(browser, "ckUseComment").Checked = true;
                Find<Button>(browser, "btOK").PerformClick();
                // This is the Bool row; the assertions find it in the module's digital signal, not
                // in an analog one.
                browser.Symbol = "10LAB01AA001";
                Find<Button>(browser, "btOK").PerformClick();
                Find<Button>(browser, "btCancel").PerformClick();
                // Cancel only closes the browser; the two signals already taken with OK stay in
                // the module.
                Assert.False(browser.Visible);
            }
            finally
            {
                DeleteAddressbook(folder);
            }
        }, (itf, module) =>
        {
            ((iocabo)module).NrAnalogSignals = 2;
            ((iocabo)module).NrDigitalSignals = 1;
            ((iocabq)module.Links[0].iocag[0]).HPCiSymbol = "10LAB01CP000";
        });
        // Single fails the test unless the applied configuration holds exactly one module of this
        // kind.
        iocalv saved = config.ioccm.OfType<iocabo>().Single();
        Assert.Equal(new[] { "10LAB01CP000", "10LAB01CP002" }, saved.Links[0].iocag.Cast<iocabq>().Select(s => s.HPCiSymbol));
        Assert.Equal("Feed pressure 2", saved.Links[0].iocag[1].Comment1);
        Assert.Equal("10LAB01AA001", ((iocabs)saved.Links[0].iocah.Single()).HPCiSymbol);
    }

    // The button of a digital signal's Symbol cell opens the browser as a dialog; the signal taken there addresses that signal.
    [Fact]
    public void TheSymbolCellTakesTheSignalPicked()
    {
        iocagx config = ApplyOnPage<iomvt>(PcInterfaceType.HPCiRequest, ModuleType.HPCiRequest, "Boiler", page =>
        {
            string folder = WriteAddressbook();
            try
            {
                Find<Crownwood.DotNetMagic.Controls.TabControl>(page).SelectedIndex = 2; // Digital
                // Row 1 is the second of the two digital signals the setup creates. Row 0 is left
                // unaddressed, which the final assertion reads as an empty string.
                GridView view = page.iomde.iomb;
                view.FocusedRowHandle = 1;
                view.FocusedColumn = view.Columns["HPCiSymbol"];
                // ShowEditor opens the in-place editor of the focused cell; it has to be a
                // ButtonEdit for its button to be clicked below.
                view.ShowEditor();
                var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                bool digitalOnly = false;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // Only a visible modal browser counts, so each tick does nothing until the
                    // dialog opened by the button click is on screen.
                    var browser = Application.OpenForms.OfType<HPCiSymbolBrowser>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (browser == null)
                        return;
                    digitalOnly = browser.DataTypeMode == qualelia.Client.IoManager.DataTypeMode.Digital;
                    browser.Symbol = "10LAB01AA001";
                    Find<Button>(browser, "btOK").PerformClick(); // the timer runs on: its next tick ends the dialog's loop
                };
                timer.Start();
                // This call does not return until the modal browser closes; meanwhile that
                // dialog's message loop dispatches the timer's ticks.
                edit.PerformClick(edit.Properties.Buttons[0]);
                // Disposing the timer stops any further ticks once the dialog has ended.
                timer.Dispose();
                Assert.True(digitalOnly);
            }
            finally
            {
                DeleteAddressbook(folder);
            }
        }, (itf, module) => ((iocabo)module).NrDigitalSignals = 2);
        iocalv saved = config.ioccm.OfType<iocabo>().Single();
        Assert.Equal(new[] { "", "10LAB01AA001" }, saved.Links[0].iocah.Cast<iocabs>().Select(s => s.HPCiSymbol));
    }

    // A search given only a KName pattern (no SName, no symbol) lists the signals of the matching sections, in any case.
    [Fact]
    public void ASearchByKNameAloneFindsTheSectionsSignals()
    {
        // Nothing in the applied configuration is checked here; only the browser's search result
        // is.
        ApplyOnPage<iomvt>(PcInterfaceType.HPCiRequest, ModuleType.HPCiRequest, "Boiler", page =>
        {
            string folder = WriteAddressbook();
            try
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { EventArgs.Empty });
                HPCiSymbolBrowser browser = page.eci();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var search = Application.OpenForms.OfType<HPCiSearchDialog>().FirstOrDefault(f => f.Visible);
                    if (search == null)
                        return;
                    // All three rows of unit1.tsv have KName 10LAB, so the lower-case pattern has
                    // to match regardless of case to give the 3 signals asserted below.
                    Find<TextBox>(search, "tbKName").Text = "10lab*";
                    Find<Button>(search, "btOK").PerformClick();
                };
                timer.Start();
                Find<Crownwood.DotNetMagic.Controls.TabControl>(browser).SelectedIndex = 1; // Search
                // The search button opens the search dialog and blocks until it closes, while the
                // timer fills it in and confirms it. The timer is never stopped, so later ticks
                // find no visible search dialog and return.
                Find<Button>(browser, "btSearch").PerformClick();
                timer.Dispose();
                Assert.Equal("3 signals found", Find<Label>(browser, "lbSignalsFound").Text);
                Find<Button>(browser, "btCancel").PerformClick();
            }
            finally
            {
                DeleteAddressbook(folder);
            }
        });
    }

    // The page checked the address book against the server when it was shown; the local copy is put there now.
    static string WriteAddressbook()
    {
        // Reflection reads the private field iock of the object in iomvk.ioma to get the folder
        // path the address book is written to.
        string folder = (string)typeof(iocaay).GetField("iock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(qualelia.HD.PlugIn.iomvk.ioma);
        Directory.CreateDirectory(folder);
        // toc.ini maps one entry under the [Epchs] section to the signal list unit1.tsv, so the
        // browser has exactly one list.
        File.WriteAllLines(Path.Combine(folder, "toc.ini"), new[] { "[Epchs]", @"Unit1\Boiler\Fast=unit1.tsv" });
        // The list is tab-separated with a header row and three signals. There are two Float rows,
        // which the tests place in analog signals, and one Bool row, which they place in a digital
        // one.
        File.WriteAllLines(Path.Combine(folder, "unit1.tsv"), new[]
        {
            "Name\tType\tComment1\tComment2\tKName\tKKName\tSName\tAddress",
            "10LAB01CP001\tFloat\tFeed pressure\t\t10LAB\t01CP001\tXQ01\t100",
            "10LAB01CP002\tFloat\tFeed pressure 2\t\t10LAB\t01CP002\tXQ01\t101",
            "10LAB01AA001\tBool\tFeed valve open\t\t10LAB\t01AA001\tXB01\t200",
        });
        return folder;
    }

    static void DeleteAddressbook(string folder)
    {
        // Only the two files written are deleted; the folder itself is left in place.
        File.Delete(Path.Combine(folder, "toc.ini"));
        File.Delete(Path.Combine(folder, "unit1.tsv"));
    }
}
