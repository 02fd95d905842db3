/*
 * Runs talriRix's Program through reflection, with its registry profile pointed at a temporary
 * folder. The constructor saves the upgrade search folder and this serial's "Applied Upgrades"
 * entry, then points the search folder at the temporary folder. Dispose writes both values back
 * and deletes the folder. The tests check which upgrade Main picks for the serial, that an upgrade
 * writing a lot of output still finishes, and that an upgrade log with no success line is refused.
 */
using System;
using System.IO;
using System.Reflection;
using talriRix;
using Xunit;

namespace talriRix.Tests
{
    // Runs the upgrade finder's own Main and log check; its profile is the program's registry key.
    public class UpgradeFinderTests : IDisposable
    {
        private const string Serial = "T4711";
        private const string Applied = "Applied Upgrades";
        private readonly Profiler _profiler = new Profiler(@"Software\qualelia\talriRix");
        /// <summary>
        /// A new GUID for each test instance keeps runs from sharing files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "talriRix.Tests", Guid.NewGuid().ToString("N"));
        private readonly string _savedFolder;
        private readonly string _savedApplied;

        public UpgradeFinderTests()
        {
            Directory.CreateDirectory(_folder);
            // A value that is not set reads as an empty string, and Dispose writes that empty
            // string back.
            _savedFolder = _profiler.ReadProfileString(string.Empty, "UpgradeSearchFolder", string.Empty, false);
            _savedApplied = _profiler.ReadProfileString(Applied, Serial, string.Empty, false);
            _profiler.WriteProfileString(string.Empty, "UpgradeSearchFolder", _folder);
        }

        public void Dispose()
        {
            _profiler.WriteProfileString(string.Empty, "UpgradeSearchFolder", _savedFolder);
            _profiler.WriteProfileString(Applied, Serial, _savedApplied);
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Looks up private static methods by name in the assembly that holds Profiler.
        /// </summary>
        private static MethodInfo ProgramMethod(string name) =>
            typeof(Profiler).Assembly.GetType("talriRix.Program").GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);

        private int Run(string history) =>
            (int)ProgramMethod("Main").Invoke(null, new object[] { new[] { "--serial=" + Serial, "--history=" + history } });

        [Fact]
        public void NewestUpgradeOfTheSerialIsComparedWithTheLastApplied()
        {
            // Two upgrades are for this serial and one is for another serial, which must be left
            // alone.
            foreach (var name in new[] { "T4711_2023", "T4711_2024", "T9999_2099" })
                File.WriteAllText(Path.Combine(_folder, $"qualeliaDongleUpgrade_{name}.exe"), "");
            var history = Path.Combine(_folder, "history.txt");

            // The last applied upgrade, 2025, is newer than the newest found, 2024, so Main only
            // logs this and leaves 2024 in place.
            _profiler.WriteProfileString(Applied, Serial, "qualeliaDongleUpgrade_T4711_2025.exe");
            Assert.Equal(0, Run(history));
            Assert.Contains("is newer than " + Path.Combine(_folder, "qualeliaDongleUpgrade_T4711_2024.exe"), File.ReadAllText(history));
            Assert.True(File.Exists(Path.Combine(_folder, "qualeliaDongleUpgrade_T4711_2024.exe")));

            // The last applied upgrade now equals the newest, so it is reported as already
            // applied. The older 2023 ends up in the Applied subfolder, and the other serial's
            // file stays where it is.
            _profiler.WriteProfileString(Applied, Serial, "qualeliaDongleUpgrade_T4711_2024.exe");
            Assert.Equal(0, Run(history));
            Assert.Contains("Upgrade qualeliaDongleUpgrade_T4711_2024.exe was already applied.", File.ReadAllText(history));
            Assert.True(File.Exists(Path.Combine(_folder, "Applied", "qualeliaDongleUpgrade_T4711_2023.exe")));
            Assert.True(File.Exists(Path.Combine(_folder, "qualeliaDongleUpgrade_T9999_2099.exe")));
        }

        [Fact]
        public void UpgradeThatWritesMuchOutputRunsToItsEnd()
        {
            // The upgrade program writes 200 kB, more than a pipe holds, to its redirected output.
            var upgrade = Path.Combine(_folder, "qualeliaDongleUpgrade_T4711_2024.exe");
            // A shell script that writes 200000 bytes to standard output and "done" to standard
            // error. It needs /bin/sh, head, tr and chmod to run.
            File.WriteAllText(upgrade, "#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' x\necho done >&2\n");
            System.Diagnostics.Process.Start("chmod", "+x " + upgrade).WaitForExit();
            // A background thread lets the test process end even if RunProcess never returns. Join
            // gives false after 20 s.
            var run = new System.Threading.Thread(() => ProgramMethod("RunProcess").Invoke(null, new object[] { upgrade })) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(20000), "the upgrade program still runs after 20 s");
        }

        [Fact]
        public void UpgradeLogWithoutSuccessIsRefused()
        {
            var log = Path.Combine(Path.GetTempPath(), "DongleUpgrade", Serial + ".log");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            // The log has lines, but none of them reports success.
            File.WriteAllLines(log, new[] { "Startup", "No dongle found" });
            try
            {
                Assert.False((bool)ProgramMethod("GetDongleUpgradeSuccess").Invoke(null, new object[] { Serial }));
            }
            finally
            {
                // The log is deleted even when the assertion fails.
                File.Delete(log);
            }
        }
    }
}
