/*
 * Runs parts of the WDM driver installer through reflection, reaching its types by name. T
 * resolves a type and throws if it is missing, Field reads a private instance field and Prop reads
 * a public property. The tests cover the main form and autorun on an unrecognised OS, and a no-GUI
 * run whose failure is tolerated. They also parse the embedded INF and a hand-written one, extract
 * the publisher certificate and check the single-instance mutex message. ParsedInf here takes the
 * InfFile together with a bool.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace qualelia.Installer.WDMDrv.Tests
{
    // The installer's jobs under Mono (run inside xvfb-run): kernel32, setupapi, cfgmgr32 and newdev are missing there.
    public class InstallerJobTests
    {
        static readonly Assembly Part = typeof(OSConstants).Assembly;
        static Type T(string name) => Part.GetType("qualelia.Installer.WDMDrv." + name, true);
        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        static object Prop(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        [Fact]
        public void MainFormShowsTheDetectedOsAndKeepsInstallOffWhenTheOsIsUnknown()
        {
            object installer = Activator.CreateInstance(T("Installer"), false, false, false, "");
            using (var form = (Form)Activator.CreateInstance(T("MainForm"), installer, false, false))
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("Unsupported operating system", ((TextBox)Field(form, "tbDetOS")).Text);
                Assert.False(((Button)Field(form, "btnInstall")).Enabled);
                // The unsupported-OS message also reaches the status box, not only the OS text
                // box.
                Assert.Contains("Unsupported operating system", ((RichTextBox)Field(form, "rtbStatus")).Text);
            }
        }

        [Fact]
        public void NoGuiRemoveRunsTheWorkOnTheCallingThread()
        {
            object installer = Activator.CreateInstance(T("Installer"), false, true, true, "");
            // Run is expected to fail partway. A State that has left "Uninitialized" once the call
            // returns or throws shows that the work ran before control came back to this thread.
            try { T("Installer").GetMethod("Run").Invoke(installer, null); }
            catch (TargetInvocationException) { }   // cfgmgr32 is missing under Mono
            // State is read through its string form, so only the enum member's name matters here.
            Assert.NotEqual("Uninitialized", Prop(installer, "State").ToString());
        }

        [Fact]
        public void DriverInfFromThePayloadIsParsed()
        {
            string path = Path.Combine(Path.GetTempPath(), "WDMDrv.Tests.inf");
            Assert.True((bool)T("Program").GetMethod("ExtractResource").Invoke(null, new object[] { "Driver.qualeliaWDMDrv.inf", path }));
            using (var inf = new SetupApiWrapper.InfFile(path))
            {
                object parsed = Activator.CreateInstance(T("ParsedInf"), BindingFlags.Public | BindingFlags.Instance, null, new object[] { inf, true }, null);
                Assert.Equal("qualelia AG", Prop(parsed, "Provider"));
                Assert.Equal(new Version(1, 0, 0, 0), Prop(parsed, "DriverVersion"));
                Assert.Equal(new Guid("06223186-cc5d-42b8-8577-eef6fee1ed9e"), Prop(parsed, "ClassGUID"));
                var devices = (System.Collections.IList)Prop(parsed, "Devices");
                Assert.Single(devices);
                Assert.Equal(@"PCI\VEN_167F&DEV_0001", Prop(devices[0], "DeviceID"));
                Assert.Equal("qualelia PCI card (placeholder)", Prop(devices[0], "Description"));
            }
        }

        [Fact]
        public void PublisherCertificateShipsUnderTheNameTheInstallReads()
        {
            string path = Path.Combine(Path.GetTempPath(), "WDMDrv.Tests.cer");
            // The certificate is extracted under the resource name given here, then loaded to
            // check its subject.
            Assert.True((bool)T("Program").GetMethod("ExtractResource").Invoke(null, new object[] { "Certificates.DigiCert_qualeliaAG_SHA2.cer", path }));
            Assert.Contains("Placeholder", new System.Security.Cryptography.X509Certificates.X509Certificate2(path).Subject);
        }

        [Fact]
        public void SecondInstanceShowsTheMutexMessageAndExits()
        {
            // Mono's named mutexes are process-local: another thread holds it as a first instance would.
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            // The thread sets held once it owns the mutex and holds it until release is set, so
            // Main meets a taken mutex.
            var owner = new Thread(() => { using (var m = new Mutex(true, "quaneNo")) { held.Set(); release.WaitOne(); m.ReleaseMutex(); } });
            owner.Start();
            // Waits until the mutex is owned, so Main cannot run as a first instance.
            held.WaitOne();
            string shown = null;
            // This timer fires on the UI thread while Main's message box pumps messages. It
            // records the box's caption and closes it so that Main can return.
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
            Assert.Equal("qualelia WDM driver installer", shown);
        }

        [Fact]
        public void AutorunDoesNotInstallWhenInstallIsOff()
        {
            // Under Mono the OS counts as unsupported, so Install is off and autorun must not run the job.
            object installer = Activator.CreateInstance(T("Installer"), true, false, false, "");
            // Both the Installer and MainForm get true as their first flag here, unlike the form
            // test above.
            using (var form = (Form)Activator.CreateInstance(T("MainForm"), installer, true, false))
            {
                form.Show();
                Application.DoEvents();
                // The form staying undisposed after its pending messages have run is how the test
                // tells that autorun stopped before the job.
                Assert.False(form.IsDisposed);
                Assert.Contains("Unsupported operating system", ((RichTextBox)Field(form, "rtbStatus")).Text);
            }
        }

        [Fact]
        public void EmptyManufacturerSuffixUsesTheUndecoratedModels()
        {
            string path = Path.Combine(Path.GetTempPath(), "WDMDrv.Tests.plain.inf");
            // The [Manufacturer] entry ends in a comma with nothing after it. The parser must
            // therefore read models from the undecorated section named after the manufacturer
            // value, and no decorated section exists to fall back on.
            File.WriteAllText(path, "[Version]\nSignature = \"$WINDOWS NT$\"\nClass = qualelia\nClassGuid = {06223186-cc5d-42b8-8577-eef6fee1ed9e}\n" +
                "Provider = qualelia AG\nDriverVer = 01/15/2024,1.0.0.0\n[Manufacturer]\nqualelia AG = qualelia,\n" +
                "[qualelia]\nPCI card = WDMDrv_Install, PCI\\VEN_167F&DEV_0001\n");
            using (var inf = new SetupApiWrapper.InfFile(path))
            {
                object parsed = Activator.CreateInstance(T("ParsedInf"), BindingFlags.Public | BindingFlags.Instance, null, new object[] { inf, true }, null);
                var devices = (System.Collections.IList)Prop(parsed, "Devices");
                // Assert.Single also returns the lone device, whose id comes from that undecorated
                // section.
                Assert.Equal(@"PCI\VEN_167F&DEV_0001", Prop(Assert.Single(devices), "DeviceID"));
            }
        }
    }
}
