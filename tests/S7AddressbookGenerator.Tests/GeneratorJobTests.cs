/*
 * Tests the address book generator in two ways. S7AdbForm and S7AdbProgressForm are shown modally
 * and driven by timers that click buttons and fill file dialogs, while command lines run the
 * generator exe in a child process whose exit code, output and written files are checked. The
 * static constructor points XDG_DATA_HOME at a fresh temp folder once for the class, so
 * S7adb_cpus.xml lands there for the tests and for the started processes, which inherit the
 * environment. Each test gets its own temp folder from the constructor, and Dispose removes it
 * together with the AGLink registry key the online test writes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using qualelia.S7Adb.Tests;
using Xunit;

namespace qualelia.Client.IoManager.S7Symbol.Tests
{
    /// <summary>The generator's jobs: its forms driven like a user would, its command lines through Main in a process of its own.</summary>
    public class GeneratorJobTests : IDisposable
    {
        // Main keeps the case of the paths handed to it (it lower-cases only the option names and the address)
        readonly string dir = Path.Combine(Path.GetTempPath(), "s7adbgen_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Folder that holds S7adb_cpus.xml for every test of the class, under the XDG data folder
        /// set below.
        /// </summary>
        static readonly string root;

        static GeneratorJobTests()
        {
            // ClientPath keeps the CPU list under LocalApplicationData: one of the tests' own, for the started program as well
            string data = Path.Combine(Path.GetTempPath(), "s7adbgen_data_" + Guid.NewGuid().ToString("N"));
            // Set before any test runs; on Mono, LocalApplicationData follows XDG_DATA_HOME, so
            // the path below is where the CPU list is kept.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            root = Path.Combine(data, "qualelia", "cytaRio");
            Directory.CreateDirectory(root);
        }

        public GeneratorJobTests()
        {
            // Every test starts without a saved CPU list; File.Delete does nothing when the file
            // is absent.
            File.Delete(Path.Combine(root, "S7adb_cpus.xml"));
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The false argument keeps DeleteSubKeyTree from throwing when the key was never
            // created, which is the case for every test but the online one.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\AGLink\\Device5", false);
            Directory.Delete(dir, true);
        }

        /// <summary>Shows the form; every 100 ms a file dialog that is open gets the next name and is accepted,
        /// and while the form is the only one open, step runs until it returns true.</summary>
        static void Drive(Form form, Queue<string> fileNames, Func<bool> step)
        {
            // two timers: a button click blocks the step timer's tick in the dialog it shows
            Timer dialogs = new Timer { Interval = 100 }, steps = new Timer { Interval = 100 };
            // The queue must hold one name for each editable combo box of each dialog shown; the
            // names are taken in the order the dialogs appear.
            dialogs.Tick += (s, e) =>
            {
                // ToArray copies the open forms first, since accepting a dialog closes it and
                // changes OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog") && f.AcceptButton != null)
                    {
                        // Only editable combo boxes take a name; DropDownList boxes are left
                        // alone.
                        foreach (ComboBox cb in f.Controls.OfType<ComboBox>().Where(c => c.DropDownStyle != ComboBoxStyle.DropDownList))
                            cb.Text = fileNames.Dequeue();
                        f.AcceptButton.PerformClick();
                    }
            };
            steps.Tick += (s, e) =>
            {
                // A count of 1 means no other form, such as a file dialog, is open over the tested
                // form, so a step never runs while an earlier click's dialog is still up.
                if (Application.OpenForms.Count == 1 && step())
                {
                    // Stopped before closing, so no further tick calls step on a closing form.
                    steps.Stop();
                    form.Close();
                }
            };
            // The timers start only once the form is shown, so the first step finds its controls
            // created.
            form.Shown += (s, e) => { dialogs.Start(); steps.Start(); };
            // ShowDialog runs the message loop the timers tick in, and returns after a step's true
            // has closed the form; only then are the timers disposed.
            form.ShowDialog();
            dialogs.Dispose();
            steps.Dispose();
        }

        /// <summary>
        /// Looks up a direct child control by Name; the indexer returns null when no direct child
        /// has that name.
        /// </summary>
        static Control Get(Form form, string name) { return form.Controls[name]; }

        static string[] TreeTexts(Form form)
        {
            // Texts of all tree nodes in EnumerateNodes order; the interactive test expects the
            // project file path first, then the project and its CPUs.
            return ((TreeControl)Get(form, "tree")).EnumerateNodes().Select(n => n.Text).ToArray();
        }

        static Process Start(string args)
        {
            // started as 032's S7AdbClientBase starts it: the exe from its folder (Mono runs it)
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(typeof(S7AdbForm).Assembly.Location), "S7AddressbookGenerator.exe"), args)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // The child's environment is copied from this process, so it sees the XDG_DATA_HOME
            // set in the static constructor.
            Process p = Process.Start(psi);
            // Fails the test if the generator runs longer than 60 seconds.
            Assert.True(p.WaitForExit(60000));
            return p;
        }

        [Fact]
        public void Interactive_AddsProjectListsCpusCreatesAndSavesZip()
        {
            // Dialog queue order: the TIA export for the Add button's open dialog, then the zip
            // path for the Create button's save dialog.
            string tia = S7ProjectFiles.MakeTiaExport(dir);
            string zip = Path.Combine(dir, "addressbooks.zip");
            string[] listed = null;
            // stage counts step calls: the first clicks Add, and later ones wait until Create is
            // enabled after the project is added.
            int stage = 0;
            using (S7AdbForm form = new S7AdbForm(true))
                Drive(form, new Queue<string>(new[] { tia, zip }), () =>
                {
                    if (stage++ == 0) ((Button)Get(form, "btAdd")).PerformClick();
                    else if (Get(form, "btCreate").Enabled)
                    {
                        listed = TreeTexts(form);
                        ((Button)Get(form, "btCreate")).PerformClick();
                        return true;
                    }
                    return false;
                });

            // Tree order: the export path, the project file Tia1.ap15, then its two CPUs.
            Assert.Equal(new[] { tia, "Tia1.ap15", "PLC_1", "PLC_2" }, listed);
            using (ZipFile z = new ZipFile(zip))
            {
                // One .adr entry per CPU, compared in sorted order.
                Assert.Equal(new[] { "PLC_1.adr", "PLC_2.adr" }, z.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
                string adr = new StreamReader(z.GetInputStream(z.GetEntry("PLC_1.adr"))).ReadToEnd();
                // Address book rows are tab separated; this is the row for the BOOL input I0.0
                // named Start.
                Assert.Contains("\tStart\tI0.0\tBOOL\tI\tstart\t1033", adr);
            }
            // the CPU list is kept for the next start
            Assert.Contains("<ProjectFile>" + tia + "</ProjectFile>", File.ReadAllText(Path.Combine(root, "S7adb_cpus.xml")));
        }

        [Fact]
        public void HostedImport_CreatesAddressbookInDestinationDir()
        {
            string s7p = S7ProjectFiles.MakeStep7Project(Path.Combine(dir, "P1"));
            using (S7AdbForm form = new S7AdbForm(false))
            {
                // Only one file name is queued, the Step 7 project for Add, so Create writes into
                // DestinationDir here without a save dialog.
                form.DestinationDir = Path.Combine(dir, "adb");
                int stage = 0;
                Drive(form, new Queue<string>(new[] { s7p }), () =>
                {
                    if (stage++ == 0) ((Button)Get(form, "btAdd")).PerformClick();
                    else if (Get(form, "btCreate").Enabled) { ((Button)Get(form, "btCreate")).PerformClick(); return true; }
                    return false;
                });
                // Create ends the dialog with OK in this mode.
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // what Main writes into the result file
                Assert.Equal("Station1 (CPU315)", form.LastCreatedAddressbook);
            }
            // The file takes the address book name Station1 (CPU315) plus .adr; Step 7 addresses
            // keep a space, I 0.0, unlike the TIA export's I0.0.
            Assert.Contains("\tStart\tI 0.0\tBOOL\tI\tstart button", File.ReadAllText(Path.Combine(dir, "adb", "Station1 (CPU315).adr")));
        }

        [Fact]
        public void UpdateAdb_UpdatesCpuListAndExitsWithOne()
        {
            string s7p = S7ProjectFiles.MakeStep7Project(Path.Combine(dir, "P1"));
            S7AdbCpuList list = new S7AdbCpuList();
            // The CPU entry names the project, its program path and the address book name CPU315,
            // which becomes the file CPU315.adr checked below.
            list.Add(new S7AdbCpu(false, s7p, "P1\\Station1\\CPU315\\S7 Program", "CPU315", -1) { HwConfigFile = S7ProjectFiles.MakeHwConfig(dir) });
            // Saved into the test folder, while the command line names it without a folder.
            list.Save(Path.Combine(dir, "adbcpu.txt"));

            // The destination path is quoted so a temp path with spaces stays one argument.
            Process p = Start("/parenthwnd:1 /updateAdb:adbcpu.txt /destpath:\"" + dir + "\"");
            // Exit code 1 is what a finished update run returns here.
            Assert.Equal(1, p.ExitCode);
            // The hardware configuration contributes the module row (4) DI16xDC24V to the address
            // book.
            Assert.Contains("(4) DI16xDC24V\t16\t0", File.ReadAllText(Path.Combine(dir, "CPU315.adr")));
        }

        [Fact]
        public void Online_PrintsAdbPathThroughAgLink()
        {
            // Registers AGLink device 5 with the loopback address under the current user; Dispose
            // deletes the key again.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\AGLink\\Device5"))
                key.SetValue("Address", "127.0.0.1");
            // No quotes here, so this run needs a temp path without spaces.
            Process p = Start("/device:5 /address:127.0.0.1 /destpath:" + dir + " /parameterdir:" + dir);
            // Standard output is read to its end after the process has exited.
            string output = p.StandardOutput.ReadToEnd();
            Assert.Equal(0, p.ExitCode);
            // The address book is named after the /address value: 127.0.0.1.adr.
            string adb = Path.Combine(dir, "127.0.0.1.adr");
            // The generator reports the file it wrote on standard output after the prefix ADBPATH:
            // .
            Assert.Contains("ADBPATH: " + adb, output);
            Assert.Contains("DB1\t64\t0", File.ReadAllText(adb));
        }

        [Fact]
        public void MissingProject_IsReportedInTheTree()
        {
            string missing = Path.Combine(dir, "gone", "P9.s7p");
            S7AdbCpuList list = new S7AdbCpuList();
            list.Add(new S7AdbCpu(false, missing, "P9\\S1\\CPU\\S7 Program", "S1 (CPU)", -1));
            // Saved with a null path; the form started below loads the saved list at start, which
            // is how the missing project reaches the tree.
            list.Save(null);

            string[] listed = null;
            Node problem = null;
            using (S7AdbForm form = new S7AdbForm(true))
                Drive(form, new Queue<string>(), () =>
                {
                    // The step waits until Add is enabled, then reads the tree once and ends.
                    if (!Get(form, "btAdd").Enabled)
                        return false;
                    listed = TreeTexts(form);
                    problem = ((TreeControl)Get(form, "tree")).Nodes[0].Nodes[0];
                    return true;
                });

            // The project node shows the missing path, and its one child shows the default
            // FileNotFoundException message.
            Assert.Equal(new[] { missing, new FileNotFoundException().Message }, listed);
            Assert.Equal(System.Drawing.Color.Red, problem.ForeColor);
            // a project that fails to load leaves no CPU behind
            Assert.DoesNotContain("S7AdbCpu>", File.ReadAllText(Path.Combine(root, "S7adb_cpus.xml")));
        }

        [Fact]
        public void Progress_AbortClickedTwiceReturns()
        {
            string s7p = S7ProjectFiles.MakeStep7Project(Path.Combine(dir, "P1"));
            List<S7AdbCpu> cpus = new List<S7AdbCpu> { new S7AdbCpu(false, s7p, "P1\\Station1\\CPU315\\S7 Program", "CPU315", -1) { HwConfigFile = S7ProjectFiles.MakeHwConfig(dir) } };
            bool hung = false;
            // The progress form gets one CPU and the output folder; only its abort path is
            // exercised.
            using (S7AdbProgressForm form = new S7AdbProgressForm(cpus, dir))
            {
                // The private finishedEvent is fetched before the form runs, so the watchdog timer
                // below can set it.
                System.Threading.AutoResetEvent finishedEvent = (System.Threading.AutoResetEvent)typeof(S7AdbProgressForm).GetField("finishedEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.Shown += (s, e) =>
                {
                    Button abort = (Button)form.Controls["btAbort"];
                    // The first click aborts the run; the second follows at once under a 20 s
                    // one-shot timer that, if it fires, marks the test hung and sets finishedEvent
                    // to release a click waiting on it.
                    abort.PerformClick();
                    // the second click must not wait for a run that has already ended
                    using (new System.Threading.Timer(_ => { hung = true; finishedEvent.Set(); }, null, 20000, System.Threading.Timeout.Infinite))
                        abort.PerformClick();
                };
                form.ShowDialog();
            }
            // hung stays false when the second click returned within 20 seconds.
            Assert.False(hung);
        }
    }
}
