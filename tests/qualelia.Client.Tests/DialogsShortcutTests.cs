using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Utility;
using Xunit;

// The client's configuration file name and root path are process-wide (static): its tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DialogsShortcutTests
{
    // The desktop shortcut: Create writes the configuration into a folder of its own and switches the client
    // to it, then writes the link through the shell link object (Windows only: under Mono ole32 is missing and
    // an error box says so). A second Create with the same name asks before overwriting; not answering Yes
    // leaves the folder as it was.
    [Fact]
    public void ShortcutWritesItsConfigurationFolder()
    {
        string root = ClientPath.GetAbsolutePath("");
        string dir = Path.Combine(Path.GetTempPath(), "dlg-shortcut-" + Guid.NewGuid().ToString("N"));
        int boxes = 0;
        try
        {
            ClientConfiguration.SetConfigurationFileName(new[] { "/config:" + Path.Combine(dir, "start", "client.cfg") });
            var config = new ClientConfiguration();
            config.ServerInfo.Address = "127.0.0.1";
            using (var form = new CreateShortcutForm(config))
            using (var closer = new Timer { Interval = 200 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        boxes++;
                        box.Close();
                    }
                };
                closer.Start();
                Assert.Equal("cytaRio 127.0.0.1", form.Controls.Find("tbName", true)[0].Text);
                form.Controls.Find("tbName", true)[0].Text = "Line 1";
                form.Controls.Find("tbPath", true)[0].Text = dir;
                ((CheckBox)form.Controls.Find("ckSwitch", true)[0]).Checked = true;
                MethodInfo create = typeof(CreateShortcutForm).GetMethod("btnCreateShortcut_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                create.Invoke(form, new object[] { form, EventArgs.Empty });

                string cfg = Path.Combine(dir, "Line 1", "cytaRioClient.cfg");
                Assert.True(File.Exists(cfg));
                Assert.Equal(cfg, ClientConfiguration.CfgFileName);
                Assert.Equal("127.0.0.1", ClientConfiguration.ReadCfg().ServerInfo.Address);
                bool mono = Type.GetType("Mono.Runtime") != null;
                string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "Line 1.lnk");
                Assert.Equal(!mono, File.Exists(link));
                Assert.Equal(mono ? 1 : 0, boxes);

                DateTime written = File.GetLastWriteTimeUtc(cfg);
                create.Invoke(form, new object[] { form, EventArgs.Empty });
                Assert.Equal(mono ? 2 : 1, boxes);
                Assert.Equal(written, File.GetLastWriteTimeUtc(cfg));
                if (!mono)
                    File.Delete(link);
            }
        }
        finally
        {
            ClientPath.SetRootPath(root);
            ClientConfiguration.SetConfigurationFileName(new string[0]);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
