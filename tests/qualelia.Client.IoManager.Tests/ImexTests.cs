using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class ImexTests
    {
        static string StandInConfig => Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml");

        // The toolbar's Export (all) and Import of the main window on the server's configuration: the exported text,
        // with a signal renamed and a module added, comes back through the import with the window's own conflict
        // rule (same name and type: replace without asking); the added module sits at the link address it names.
        [Fact]
        public void ExportedConfigurationComesBackEditedThroughTheWindowsImport()
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            string file = Path.GetTempFileName();
            try
            {
                var state = new ServerState();
                state.ApplyIoConfig(iocagx.iocbu(StandInConfig), "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    iocagx config = (iocagx)typeof(iomjp).GetField("ioConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                    config.ioccl(file, iocagu.All, null);
                    uint address = config.ioca(1).Links[0].iocj.Value;
                    File.WriteAllText(file, File.ReadAllText(file).Replace("\tSpeed\t", "\tRotation speed\t")
                        + "Module\t2\tPress\tAnalog\t1\t" + address + "\n\t" + new SignalId(2, 0, false).IdString + "\tPress force\tReal\t\t1\tkN\t\n");

                    config.ModuleImportConflict += (Func<iocalv, iocalv, iocagv>)Delegate.CreateDelegate(typeof(Func<iocalv, iocalv, iocagv>), window, "iomgt");
                    config.GroupImportConflict += names => iocagw.Yes;
                    config.iocch(file, true);

                    Assert.Equal(2, config.ioccm.Count);
                    Assert.Contains(config.ioca(1).Links[0].iocag, s => s.Name == "Rotation speed");
                    Assert.NotNull(config.ioca(2).Links[0].ioch);
                    Assert.Same(config.ioca(1).Links[0].ioch, config.ioca(2).Links[0].ioch);
                }
            }
            finally
            {
                File.Delete(file);
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        // The tree's Export modules with no node selected opens the module picker without a preselected module; its
        // Export of one module then has no module to export and does nothing.
        [Fact]
        public void ExportModulesWithNoNodeSelectedOpensThePicker()
        {
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                window.Show();
                var tree = (Crownwood.DotNetMagic.Controls.TreeControl)typeof(iomjp).GetProperty("apc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                tree.SelectedNode = null;
                Assert.Null(tree.SelectedNode);
                bool pickerShown = false;
                timer.Tick += (s, e) =>
                {
                    iomei picker = System.Windows.Forms.Application.OpenForms.OfType<iomei>().FirstOrDefault(f => f.Visible);
                    if (picker == null)
                        return;
                    pickerShown = true;
                    picker.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                };
                timer.Start();
                typeof(iomjp).GetMethod("iomgz", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
                Assert.True(pickerShown);
                typeof(iomjp).GetMethod("iomgy", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
            }
        }

        // The tree's Export of one module (its signal list) and the Import of the list edited: a mistyped module type
        // is refused and changes nothing; the corrected list replaces the module with its added signals, and the
        // signal group keeps its members of the replaced module.
        [Fact]
        public void ModuleSignalListEditedReplacesTheModuleAndKeepsItsGroupMembers()
        {
            string file = Path.GetTempFileName();
            try
            {
                iocagx config = iocagx.iocbu(StandInConfig);
                config.ioccl(file, iocagu.Modules, new List<iocalv> { config.ioca(1) });
                string list = File.ReadAllText(file)
                    + "\t" + new SignalId(1, 4, false).IdString + "\tTorque\tReal\t\t1\tNm\t\n"
                    + "\t" + new SignalId(1, 2, true).IdString + "\tBrake\tDigital\t\t1\t\t\n";
                config.ModuleImportConflict += (imported, existing) => iocagv.Replace;

                File.WriteAllText(file, list.Replace("\tAnalog\t", "\tAnalogue\t"));
                Assert.Throws<InvalidDataException>(() => config.iocch(file, false));
                Assert.Equal(6, config.ioca(1).Links[0].iocag.Length + config.ioca(1).Links[0].iocah.Length);

                File.WriteAllText(file, list);
                config.iocch(file, false);
                iocalv module = config.ioca(1);
                Assert.Equal(8, module.Links[0].iocag.Length + module.Links[0].iocah.Length);
                Assert.Contains(module.Links[0].iocah, s => s.Name == "Brake");
                iocaaw group = config.iocc.Single(g => g.iocn == "Main");
                Assert.Equal(2, group.iocv.Count);
                Assert.All(group.iocv, s => Assert.Same(module, s.Link.ioca));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
