using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The X-Pact link module "Press1Link" at interface position 0 of the stand-in's X-Pact interface, reached as a user
    // does: on the interface page the project database Data/j5_Press1.XPactProject.xml is named and "Load project"
    // pressed; the server loads the project, whose configuration CFG1 has a board link feeding that position, so the
    // module's node is listed below it. On its page an analog Symbol cell's button opens the symbol form on the book
    // CFG1.adr of the server's X-Pact folder; the symbol chosen there with "Use comment" ticked is the tag's symbol in
    // the server's file after Apply, the row's Resource column shows the symbol's resource RES2, which the file keeps,
    // and the tag is named by the symbol's comment. With selectSymbolsFirst the page's "Select symbols" opens the form
    // first (it lists the book's symbol) and its Close hides it; the cell's button then opens it enabled as its dialog.
    public class XPactLinkTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AProjectLoadedOnTheInterfacePageListsTheLinkModuleWhoseSymbolCellTakesABookSymbol(bool selectSymbolsFirst)
        {
            string data = Path.Combine(Path.GetDirectoryName(typeof(XPactLinkTests).Assembly.Location), "Data");
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%XPact", true), "CFG1.adr");
            File.WriteAllLines(serverBook, new[] { "[RES2]", "Press1.Drive.Speed=LREAL,%MD200,Motor speed" });
            typeof(qualelia.iomtv).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string error = null, shown = null;
            try
            {
                iocagx saved = ApplyOnPage<iomtz>(
                    config =>
                    {
                        var itf = config.iocad(new PhysId(PcInterfaceType.XPact, 0));
                        var module = (iocbkr)config.iocab(ModuleType.XPactLink);
                        module.Name = "Press1Link";
                        itf.ioca(0).iocac(module.Links[0], 0);
                        config.iocz(module);
                    },
                    window =>
                    {
                        TreeControl tree = Find<TreeControl>(window);
                        tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text.StartsWith("XPact"));
                        Application.DoEvents();
                        var page = Find<iomty>(window);
                        Find<TextBox>(page, "tbProject").Text = Path.Combine(data, "Press1.XPactProject.xml");
                        // an error box of the load is noted and closed
                        var timer = new Timer { Interval = 100 };
                        timer.Tick += (sender, e) =>
                        {
                            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && !(f is iomuc));
                            if (box != null)
                            {
                                error = string.Join(" ", All(box).Select(c => c.Text));
                                box.Close();
                            }
                        };
                        timer.Start();
                        Find<Button>(page, "btLoad").PerformClick();
                        timer.Dispose();
                        Application.DoEvents();
                        return Nodes(tree.Nodes).FirstOrDefault(n => n.Text.EndsWith("Press1Link"));
                    },
                    page =>
                    {
                        Assert.Null(error);
                        if (selectSymbolsFirst)
                        {
                            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                            var symbols = Application.OpenForms.OfType<iomud>().Single(f => f.Visible);
                            Assert.Equal(new[] { "Press1.Drive.Speed" }, Find<ListBox>(symbols, "lbSymbols").Items.Cast<object>().Select(i => i.ToString()));
                            Find<Button>(symbols, "btCancel").PerformClick();
                        }
                        GridView view = All(page).OfType<z>().First(grid => grid.ioma).iomb;
                        view.FocusedRowHandle = 1;
                        view.FocusedColumn = view.Columns["Symbol"];
                        view.ShowEditor();
                        var edit = Assert.IsType<ButtonEdit>(view.ActiveEditor);
                        bool picked = false, enabled = false;
                        var timer = new Timer { Interval = 100 };
                        timer.Tick += (sender, e) =>
                        {
                            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal) as iomud;
                            if (picked || form == null)
                                return;
                            picked = true;
                            if (!(enabled = form.Enabled))
                                form.DialogResult = DialogResult.Cancel;
                            Find<TextBox>(form, "tbSymbol").Text = "Press1.Drive.Speed";
                            Find<CheckBox>(form, "ckUseComment").Checked = true;
                            Find<Button>(form, "btOK").PerformClick();
                        };
                        timer.Start();
                        edit.PerformClick(edit.Properties.Buttons[0]);
                        timer.Dispose();
                        Assert.True(picked, "no symbol form");
                        Assert.True(enabled, "the symbol form is disabled");
                        view.CloseEditor();
                        shown = view.GetRowCellDisplayText(1, view.Columns["Resource"]);
                    });
                iocbks tag = saved.ioccm.Single(m => m.Name == "Press1Link").Links[0].iocag.OfType<iocbks>().Single(t => t.Symbol.Length != 0);
                Assert.Equal("Press1.Drive.Speed", tag.Symbol);
                Assert.False(tag.Digital);
                Assert.Equal("RES2", shown);
                Assert.Equal("RES2", tag.Resource?.ToString());
                Assert.Equal("Motor speed", tag.Name);
            }
            finally
            {
                File.Delete(serverBook);
                File.Delete(Path.Combine(qualelia.Utility.ClientPath.GetAbsolutePath("XPact"), "CFG1.adr"));
                qualelia.iomtv.ioma.Reset();
            }
        }
    }
}
