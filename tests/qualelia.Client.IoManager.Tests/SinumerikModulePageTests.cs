using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The Sinumerik module page (SinumerikModuleControl). Nothing in the window makes it (no module kind makes
// its module, an iocbmv), so the tests make it as a module node would: on a form, showing a module of the
// configuration whose link holds NC variable slots (analog iocnm, digital iocnn).
public class SinumerikModulePageTests
{
    static iocnp Module(out iocnm analog)
    {
        iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
        iocnp module = new iocnp { Name = "NC", iojn = ModuleType.DigSinuMco, ModuleNr = 77 };
        iocals link = new iocals { iocc = iocahb.Input, iocd = ModuleType.DigSinuMco, Name = "NC" };
        typeof(iocals).GetProperty("ioca").SetValue(link, module); // the link's module, as the configuration sets it on loading
        analog = new iocnm { Name = "NC.Speed", TemplateName = "SpeedTemplate", Area = NckArea.Unknown, Active = false };
        link.iocag = new iocnm[] { analog, new iocnm { Name = "NC.Feed", Area = NckArea.Unknown, Row = 7 } };
        link.iocah = new iocnn[] { new iocnn { Name = "NC.Bit", Digital = true } };
        module.Links = new[] { link };
        config.iocz(module);
        return module;
    }

    // Shows the page for the module on a form while the window is open: the page reads the address books
    // through the window (its server) and owns its NC variable browser to it, as when shown there.
    static void OnPage(iocnp module, System.Action<SinumerikModuleControl> use)
    {
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (Form form = new Form())
        {
            window.Show();
            Application.DoEvents();
            SinumerikModuleControl page = new SinumerikModuleControl { Dock = DockStyle.Fill };
            form.Controls.Add(page);
            form.Show();
            Application.DoEvents();
            page.iomax(module, module);
            Application.DoEvents();
            // No column layout of the module kind is in the tree: the grid shows the slot's own properties.
            page.iomdd.iomc(typeof(iocnm));
            use(page);
        }
    }

    [Fact]
    public void EditingTheAreaOfASlotDropsItsTemplateAndSwitchesItOnOrOff()
    {
        iocnm analog;
        iocnp module = Module(out analog);
        OnPage(module, page =>
        {
            var view = page.iomdd.iomb;
            Assert.Same(analog, view.GetRow(0));
            view.SetRowCellValue(0, "Area", NckArea.NetworkRemote);
            Assert.Equal(NckArea.NetworkRemote, analog.Area);
            Assert.Equal("", analog.TemplateName);
            Assert.True(analog.Active);
            view.SetRowCellValue(0, "Area", NckArea.AREA_Undefined);
            Assert.False(analog.Active);
        });
    }

    [Fact]
    public void TheOpenVariableBrowserShowsTheSlotFocusedInTheGrid()
    {
        iocnm analog;
        iocnp module = Module(out analog);
        OnPage(module, page =>
        {
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Find<LinkLabel>(page, "linkEditVariables"), new object[] { System.EventArgs.Empty });
            qualelia.Client.IoManager.NckVariableEditForm browser = page.SymbolBrowser;
            Assert.True(browser.Visible);
            Assert.Null(browser.Signal);
            page.iomdd.iomb.FocusedRowHandle = 1;
            Assert.Equal("Feed", Find<TextBox>(browser, "txtVarName").Text);
            Assert.Equal(7m, Find<NumericUpDown>(browser, "numRow").Value);
            browser.Close();
        });
    }
}
