/*
 * Runs pieces of the network-driver installer through reflection, reaching its types by name in
 * the installer assembly. T resolves a type, Field reads a private instance field and Prop reads a
 * public property. One test shows the main form and checks what it displays when the operating
 * system is not recognised. Another extracts the embedded INF and parses it. The last checks that
 * Main shows a message and returns 0 when its single-instance mutex is already held.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace qualelia.Installer.FOBDNetwork.Tests
{
    // The installer's jobs under Mono (run inside xvfb-run): kernel32, setupapi, newdev and WMI are missing there.
    public class InstallerJobTests
    {
        static readonly Assembly Part = typeof(ReportLevel).Assembly;
        /// <summary>
        /// The true argument makes GetType throw instead of returning null, so a renamed type fails
        /// the test at once.
        /// </summary>
        static Type T(string name) => Part.GetType("qualelia.Installer.FOBDNetwork." + name, true);
        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        [Fact]
        public void MainFormShowsTheDetectedOsAndKeepsInstallOffWhenTheOsIsUnknown()
        {
            object installer = Activator.CreateInstance(T("Installer"), false, false, false, "");
            using (var form = (Form)Activator.CreateInstance(T("MainForm"), installer, false, true))
            {
                form.Show();
                // Processes pending messages, so the form's startup work has run before its
                // controls are read.
                Application.DoEvents();
                Assert.Equal("Unsupported operating system", ((TextBox)Field(form, "tbDetOS")).Text);
                Assert.False(((Button)Field(form, "btnInstall")).Enabled);
                Assert.Equal("Uninstall", ((Button)Field(form, "btnInstall")).Text);
            }
        }

        [Fact]
        public void DriverInfFromThePayloadIsParsed()
        {
            string path = Path.Combine(Path.GetTempPath(), "FOBDNetwork.Tests.inf");
            // ExtractResource writes the named embedded resource to path and reports success as a
            // bool.
            Assert.True((bool)T("Program").GetMethod("ExtractResource").Invoke(null, new object[] { "Driver.qualeliaFOBDNetwork.inf", path }));
            using (var inf = new SetupApiWrapper.InfFile(path))
            {
                // ParsedInf is built through a public instance constructor that takes the open
                // InfFile.
                object parsed = Activator.CreateInstance(T("ParsedInf"), BindingFlags.Public | BindingFlags.Instance, null, new object[] { inf }, null);
                Assert.Equal("Net", Prop(parsed, "ClassName"));
                Assert.Equal(new DateTime(2024, 1, 15), Prop(parsed, "DriverDate"));
                var devices = (System.Collections.IList)Prop(parsed, "Devices");
                Assert.Single(devices);
                Assert.Equal(@"PCI\VEN_167F&DEV_0002", Prop(devices[0], "DeviceID"));
                Assert.Equal("qualelia FOB-D Network Adapter (placeholder)", Prop(devices[0], "Description"));
            }
        }

        [Fact]
        public void SecondInstanceShowsTheMutexMessageAndExits()
        {
            // Mono's named mutexes are process-local: another thread holds it as a first instance would.
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            // The thread sets held once it owns the mutex and keeps it until release is set. It
            // then releases the mutex from the same thread that took it.
            var owner = new Thread(() => { using (var m = new Mutex(true, "qualeliaFODNetworkInst")) { held.Set(); release.WaitOne(); m.ReleaseMutex(); } });
            owner.Start();
            // Waits until the mutex is owned, so Main cannot run as a first instance.
            held.WaitOne();
            string shown = null;
            // This timer fires on the UI thread while Main's message box pumps messages. It finds
            // the box by type name, records its caption and closes it so that Main can return.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "MessageBoxForm") { shown = f.Text; f.Close(); timer.Stop(); return; }
            };
            timer.Start();
            try
            {
                int rc = (int)T("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                Assert.Equal(0, rc);
            }
            finally
            {
                timer.Dispose();
                // Releases only after Main has returned, then joins, so the mutex is released
                // before the test ends.
                release.Set();
                owner.Join();
            }
            // the box Program shows when the mutex is taken (MutexFailCaption)
            Assert.Equal("qualeliaFOB-D Network driver installer", shown);
        }
    }
}
