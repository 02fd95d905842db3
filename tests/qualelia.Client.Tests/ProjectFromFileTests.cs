using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using Xunit;

public class ProjectFromFileTests
{
    // File → Open project from a project file while the server's Projects folder holds no project: Open uploads the
    // file to "%serverpath%Projects" and the server opens it (before, the upload found that folder only through a file
    // already in it: a box "%serverpath%Projects", then "Error uploading project file to server", no project opened).
    [Fact]
    public void ProjectFileOpensThroughAnEmptyProjectsFolder()
    {
        LayoutsWithServerTests.WithServer((port, dir) =>
        {
            var admin = new ibaau(new ServerInfo("127.0.0.1", port));
            Assert.True(admin.Connect(true));
            var files = (IPdaServerFiles2)admin.GetServerSideFileHandler();
            string zip = Path.Combine(dir, "Line" + port + ".zip");
            // the message boxes (none once the upload works) are closed, so a failing upload cannot block the test
            var boxes = new Timer { Interval = 100 };
            boxes.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToList())
                    box.Close();
            };
            try
            {
                admin.SaveProject("Saved" + port, new PdaProjectOptions());
                File.Copy(files.GetFilesInfo("%serverpath%Projects", "Saved" + port + ".zip").Single().LocalFileName, zip);
                files.DeleteFiles("%serverpath%Projects", "*.zip");
                var rights = new UserRight();
                rights.SetPdaRights(admin.GetLoggedOnUser());
                boxes.Start();
                using (var form = new OpenProjectForm(new qualeliaAnalyzerProject(admin, rights)))
                {
                    form.Controls.Find("tbFile", true).Single().Text = zip;
                    ((CheckBox)form.Controls.Find("ckLayout", true).Single()).Checked = false;
                    typeof(OpenProjectForm).GetMethod("btOpen_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                Assert.Equal("Line" + port, admin.GetProjectName());
            }
            finally
            {
                boxes.Dispose();
                files.DeleteFiles("%serverpath%Projects", "*.zip");
                admin.Disconnect();
            }
        });
    }
}
