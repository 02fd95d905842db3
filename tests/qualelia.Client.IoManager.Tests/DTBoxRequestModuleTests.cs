using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.IoManager.DTBox;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class DTBoxRequestModuleTests
{
    const string Press1 = "<DTBox><Project Name=\"Press\"><Resource Name=\"Box1\"><Task Name=\"Fast\"><Var Name=\"rSpeed\" Type=\"REAL\"/>"
        + "<Program Name=\"Main\"><Var Name=\"rTemp\" Type=\"REAL\" Comment=\"Oil temperature\"/><Var Name=\"bRun\" Type=\"BOOL\"/></Program>"
        + "</Task></Resource></Project></DTBox>";

    // The DTBox request module page on a module reading the server's address book Press1: "Select symbols" opens the
    // symbol browser at the first free analog row, and the symbol typed there and added with OK addresses that row's
    // signal and names it.
    [Fact]
    public void SymbolAddedInTheBrowserAddressesTheFreeRow()
    {
        iocals link = OnPage((window, page, module) =>
        {
            var select = Find<LinkLabel>(page, "linkEditSymbols");
            Assert.True(select.Enabled);
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(select, new object[] { EventArgs.Empty });
            Application.DoEvents();
            DTBoxSymbolBrowser browser = page.egx();
            Assert.True(browser.Visible);
            browser.SymbolText = "Main.rTemp";
            Application.DoEvents();
            Find<Button>(browser, "btOK").PerformClick();
            Application.DoEvents();
        });
        var rows = (iocck[])link.iocag;
        Assert.Equal("rSpeed", rows[0].Symbol);
        Assert.Equal("Main.rTemp", rows[1].Symbol);
        Assert.Equal("Main.rTemp", rows[1].Name);
        Assert.Equal("Oil temperature", rows[1].Comment1);
        Assert.Equal("", rows[2].Symbol);
    }

    // A name typed after a found symbol that the book does not have ("Main.rNone") leaves nothing picked: no type
    // shown, Add off.
    [Fact]
    public void ANameNotInTheBookClearsTheFoundSymbol()
    {
        OnPage((window, page, module) =>
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { EventArgs.Empty });
            DTBoxSymbolBrowser browser = page.egx();
            browser.SymbolText = "Main.rTemp";
            Assert.True(Find<Button>(browser, "btOK").Enabled);
            browser.SymbolText = "Main.rNone";
            Assert.Null(browser.SelectedSymbol);
            Assert.Equal("", Find<TextBox>(browser, "tbDatatype").Text);
            Assert.False(Find<Button>(browser, "btOK").Enabled);
        });
    }

    // A search lists a program's matching symbols also when its task's global variables match nothing: "rTemp" finds
    // Main.rTemp of the task Fast, whose only global is rSpeed.
    [Fact]
    public void SearchListsAProgramsSymbolsWhenTheTaskGlobalsDoNotMatch()
    {
        OnPage((window, page, module) =>
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { EventArgs.Empty });
            DTBoxSymbolBrowser browser = page.egx();
            Find<Crownwood.DotNetMagic.Controls.TabPage>(browser, "tabSearch").Selected = true;
            Find<TextBox>(browser, "tbSearch").Text = "rTemp";
            Find<Button>(browser, "btSearch").PerformClick();
            Assert.NotNull(Find<Crownwood.DotNetMagic.Controls.TreeControl>(browser, "treeSearch").GetNodeFromKey("Main.rTemp"));
        });
    }

    // The page reads the address books from the server when it first shows a module and again only after a
    // configuration was applied in the window (the names may have changed then): a book the server got meanwhile is
    // known after Apply, not before.
    [Fact]
    public void AddressBooksAreReadAgainAfterApply()
    {
        OnPage((window, page, module) =>
        {
            string serverFolder = ServerFiles.Resolve(@"%serverpath%DTBox", true);
            File.WriteAllText(Path.Combine(serverFolder, "Press2.adr"), Press1);
            page.iomax(module.Links[0], module);
            Assert.DoesNotContain("Press2", qualelia.ADM.DTBoxBrand.Instance.Books.Select(b => b.Key));
            Find<Button>(window, "btApply").PerformClick();
            Application.DoEvents();
            page.iomax(module.Links[0], module);
            Assert.Contains("Press2", qualelia.ADM.DTBoxBrand.Instance.Books.Select(b => b.Key));
        });
    }

    // A DTBox module (three analog rows, the first addressed; two digital rows) on Press1, shown on the page as the
    // window's panel shows a module's node in the open window; the window is closed with the page on it.
    static iocals OnPage(Action<iomjp, DTBoxReqModuleControl, ioccj> body)
    {
        string serverFolder = ServerFiles.Resolve(@"%serverpath%DTBox", true);
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        File.WriteAllText(Path.Combine(serverFolder, "Press1.adr"), Press1);
        try
        {
            var link = new iocals { iocc = iocahb.Input };
            link.iocag = new iocck[] { new iocck { Name = "Speed", Symbol = "rSpeed" }, new iocck(), new iocck() };
            link.iocah = new iocck[] { new iocck { Digital = true }, new iocck { Digital = true } };
            var module = new ioccj { Name = "Press", AdbName = "Press1", Links = new[] { link } };
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                var page = new DTBoxReqModuleControl { Dock = DockStyle.Fill };
                window.Controls.Add(page);
                page.BringToFront();
                page.iomax(link, module);
                Application.DoEvents();
                body(window, page, module);
                window.Close();
            }
            return link;
        }
        finally
        {
            Directory.Delete(serverFolder, true);
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
