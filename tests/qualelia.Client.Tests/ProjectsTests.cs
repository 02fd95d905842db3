using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using Xunit;

public class ProjectsTests
{
    // File → Save project / Open project on the stand-in server: a name the server cannot take is refused; the
    // saved project is listed by the open-project dialog, and opening it there makes it the server's project again.
    [Fact]
    public void SavedProjectIsListedAndOpensAgain()
    {
        using (Process host = StandInServer.Start(out int port))
        {
            var admin = new ibaau(new ServerInfo("127.0.0.1", port));
            string name = "Line" + port;
            try
            {
                Assert.True(admin.Connect(true));
                Assert.Throws<ArgumentException>(() => admin.SaveProject("Line/1", new PdaProjectOptions()));
                admin.SaveProject(name, new PdaProjectOptions());
                // Clearing the server's project first means the later name check proves the
                // dialog's Open restored it, not the save.
                admin.NewProject(true, true, true);
                Assert.Equal("", admin.GetProjectName());

                var rights = new UserRight();
                rights.SetPdaRights(admin.GetLoggedOnUser());
                using (var form = new OpenProjectForm(new qualeliaAnalyzerProject(admin, rights)))
                {
                    var grid = (DataGridView)form.Controls.Find("grid", true).Single();
                    // Single fails the test if the dialog lists the saved name zero times or more
                    // than once.
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name);
                    // Only the saved row is left selected.
                    grid.ClearSelection();
                    row.Selected = true;
                    ((CheckBox)form.Controls.Find("ckLayout", true).Single()).Checked = false;
                    // btOpen_Click is private, so reflection runs Open.
                    typeof(OpenProjectForm).GetMethod("btOpen_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                Assert.Equal(name, admin.GetProjectName());
            }
            finally
            {
                ((IPdaServerFiles2)admin.GetServerSideFileHandler())?.DeleteFiles(new[] { @"%serverpath%Projects\" + name + ".zip" });
                admin.Disconnect();
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
