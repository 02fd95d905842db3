/*
 * Command-line tool that parses --serial and --history, then either lets the user pick an upgrade
 * search folder or looks in that folder for the newest upgrade executable matching the serial. The
 * newest file name is compared, ignoring case, with the name stored in the registry for that
 * serial. Only a newer name is offered to the user, run, and judged by reading its log file. On
 * success the name is recorded and the matching files are moved into an "Applied" subfolder.
 * Messages go through a writer factory that Main sets after parsing. Exit code is 0 when nothing
 * was done, 1 on failure or bad arguments, and 100 when an upgrade was applied.
 */
using Mono.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace talriRix
{
    static class Program
    {
        /// <summary>
        /// Every read and write in this class uses the current-user hive, below this base key.
        /// </summary>
        private static readonly Profiler _profiler = new Profiler(@"Software\qualelia\talriRix");
        /// <summary>
        /// WriteHistoryText calls this factory once per message and disposes the writer it returns
        /// after writing one line.
        /// </summary>
        private static Func<TextWriter> _historyWriterFunc = () => Console.Out;
        private const string _upgradeFolderRegValueName = "UpgradeSearchFolder";
        private const string _appliedUpgradesRegSubKeyName = "Applied Upgrades";
        private const string _appliedFolderName = "Applied";

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string serial = string.Empty;
            string historyFile = string.Empty;
            bool showHelp = false;
            // The plain strings become header lines of the help text. A trailing "=" marks an
            // option that needs a value. The help option's callback receives non-null when the
            // flag is present.
            OptionSet optionSet = new OptionSet() {
                "Usage: " + Application.ProductName + " [OPTIONS]",
                "Search for dongle upgrade file in configured search location",
                "Search pattern for upgrade file: qualeliaDongleUpgrade_SERIAL_*.exe",
                "If no dongle serial is provided, the search location could be configured.",
                "",
                "Options:",
                { "serial=", "the dongle {SERIAL} number to search for", v => serial = v },
                { "history=", "the path to install history {FILE.txt}", v => historyFile = v },
                { "h|?|help",  "show this message and exit", v => showHelp = v != null },
            };
            // A malformed command line is reported in a message box and ends the program with exit
            // code 1.
            try { optionSet.Parse(args); } catch (OptionException oe) {
                var sb = new System.Text.StringBuilder();
                sb.AppendLine($"{Application.ProductName}: {oe.Message}");
                sb.AppendLine($"Try '{Application.ProductName} --help' for more information.");
                MessageBox.Show(sb.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            if (showHelp)
            {
                ShowHelp(optionSet);
                return 0;
            }
            // This is set before any history line is written, so every message goes to the chosen
            // target.
            _historyWriterFunc = GetHistoryTextWriterFunc(historyFile);

            var ret = 0;
            // With no serial given, only the configuration dialog runs; its result is ignored and
            // the exit code stays 0.
            if (string.IsNullOrEmpty(serial))
            {
                //show configuration form
                ConfigureCentralLocation();
            }
            else
            {
                ret = HandleDongleUpgrade(serial);
            }
            return ret;
        }

        private static int HandleDongleUpgrade(string serial)
        {
            // The folder is stored as a value directly under the base key, because the section is
            // empty.
            var folderName = _profiler.ReadProfileString(string.Empty, _upgradeFolderRegValueName, string.Empty, localMachine: false);
            if (string.IsNullOrEmpty(folderName))
            {
                // If the dialog is cancelled, no search is made and the run still ends with exit
                // code 0.
                if (!ConfigureCentralLocation())
                {
                    WriteHistoryText("No search folder is configured.");
                    return 0;
                }
                folderName = _profiler.ReadProfileString(string.Empty, _upgradeFolderRegValueName, string.Empty, localMachine: false);
            }
            var searchFolder = new DirectoryInfo(folderName);
            // Sorting names in descending order puts the highest-named file first:
            // "..._123_002.exe" comes before "..._123_001.exe", so the 002 file is the one
            // offered.
            var updateFiles = searchFolder.GetFiles($@"qualeliaDongleUpgrade_{serial}_*.exe")
                .OrderByDescending(f => f.Name).ToList();
            if (updateFiles.Count == 0)
            {
                WriteHistoryText("No dongle upgrade found for " + serial + ".");
                return 0;
            }

            var upgradeFile = updateFiles.First();

            // The trimmed, escaped serial becomes the registry value name, so "AB 12" is stored as
            // "AB%2012".
            var sanitizedSerial = Uri.EscapeDataString(serial.Trim());
            var lastAppliedUpgradeName = _profiler.ReadProfileString(_appliedUpgradesRegSubKeyName, sanitizedSerial, string.Empty, localMachine: false);
            // When nothing is stored yet, the empty string compares lower than any file name, so
            // cmp is negative and the upgrade goes ahead.
            var cmp = string.Compare(lastAppliedUpgradeName, upgradeFile.Name, StringComparison.OrdinalIgnoreCase);
            if (cmp > 0)
            {
                WriteHistoryText($@"Last applied upgrade {lastAppliedUpgradeName} is newer than {upgradeFile.FullName} -> skipping {upgradeFile.FullName}.");
                return 0;
            }
            else if (cmp == 0)
            {
                WriteHistoryText($@"Upgrade {lastAppliedUpgradeName} was already applied.");
                // The newest file was applied earlier, so all matching files, that one included,
                // are moved out of the search folder.
                MoveToAppliedFolder(updateFiles);
                return 0;
            }

            WriteHistoryText("Found dongle upgrade " + upgradeFile.FullName + ".");

            if (MessageBox.Show($"Found dongle upgrade {upgradeFile.Name}.\r\n\r\nShould this be applied?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    // The call blocks until the process exits, and the exit code is not checked.
                    // Only a failure to start it, or another exception, reaches the catch below.
                    RunProcess(upgradeFile.FullName);
                }
                catch (Exception ex)
                {
                    WriteHistoryText($@"Dongle upgrade failed: {ex.Message}");
                    return 1;
                }
                // Success is decided from the upgrade's log file, not from the process itself.
                if (GetDongleUpgradeSuccess(serial))
                {
                    WriteHistoryText($@"Dongle upgrade '{upgradeFile.Name}' was applied successfully");
                    // The name is recorded only after success, so a later run with the same newest
                    // file takes the cmp == 0 branch.
                    _profiler.WriteProfileString(_appliedUpgradesRegSubKeyName, sanitizedSerial, upgradeFile.Name);
                    MoveToAppliedFolder(updateFiles);
                    return 100;
                }
                else
                {
                    WriteHistoryText($@"Dongle upgrade '{upgradeFile.Name}' was not applied.");
                    WriteHistoryText($@"Check upgrade log file '{GetUpgradeLogFile(serial)}'");
                    return 1;
                }
            }
            else
            {
                WriteHistoryText($@"Applying dongle upgrade '{upgradeFile.Name}' was skipped by user.");
                return 0;
            }
        }

        /// <summary>
        /// The missing-log case counts as success. Otherwise the log is scanned from its last line
        /// upward, and the first marker found decides the result: the success text gives true,
        /// while "Startup" gives false because that run logged no success after it. A line holding
        /// both markers counts as success, since that test comes first.
        /// </summary>
        private static bool GetDongleUpgradeSuccess(string serial)
        {
            var logFile = GetUpgradeLogFile(serial);
            if (!File.Exists(logFile))
            {
                return true;
            }

            foreach (var line in File.ReadLines(logFile).Reverse())
            {
                if (line.Contains("Dongle upgrade finished successfully"))
                {
                    return true;
                }
                if (line.Contains("Startup"))
                {
                    return false;
                }
            }
            return false;
        }

        private static string GetUpgradeLogFile(string serial)
        {
            // This builds, for example, %TEMP%\DongleUpgrade\SERIAL.log from the serial as given,
            // not the escaped one.
            return Path.Combine(Path.Combine(Path.GetTempPath(), "DongleUpgrade"), serial + ".log");

        }
        /// <summary>
        /// All files go into the "Applied" folder next to the first file. Any existing file of the
        /// same name is deleted first, because File.Move fails when the target exists. On any error
        /// the loop stops silently, and files already moved stay moved.
        /// </summary>
        private static void MoveToAppliedFolder(List<FileInfo> upgradeFiles)
        {
            if (upgradeFiles.Count == 0)
                return;
            try
            {
                var folderName = Path.Combine(upgradeFiles[0].DirectoryName, _appliedFolderName);
                if (!EnsurePathExists(folderName))
                {
                    return;
                }
                foreach (var file in upgradeFiles)
                {
                    var path = Path.Combine(folderName, file.Name);
                    File.Delete(path);
                    File.Move(file.FullName, path);
                }
            }
            catch // any error occurred
            {
                //simply ignore it
            }
        }

        private static void RunProcess(string appName)
        {
            // Both output streams are redirected and then read asynchronously. No handlers are
            // attached, so the lines are read and dropped.
            var process = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = appName,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false
                }
            };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();
        }

        /// <summary>
        /// The dialog opens with the stored folder, or the desktop when none is stored. The folder
        /// is saved only on OK, and the return value tells whether it was saved.
        /// </summary>
        private static bool ConfigureCentralLocation()
        {
            var defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            using (var frm = new MainForm())
            {
                frm.UpgradeFolder = _profiler.ReadProfileString(string.Empty, _upgradeFolderRegValueName, defaultFolder, localMachine: false);
                // The form receives the same subfolder name that MoveToAppliedFolder uses.
                frm.AppliedFolderName = _appliedFolderName;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _profiler.WriteProfileString(string.Empty, _upgradeFolderRegValueName, frm.UpgradeFolder);
                    return true;
                }
            }
            return false;
        }

        internal static bool EnsurePathIsWritable(string path)
        {
            // A random name avoids clashing with existing files. DeleteOnClose removes the probe
            // file once the stream is disposed, so only a failure to create or write it returns
            // false.
            var tempPath = Path.Combine(path, Path.GetRandomFileName());
            try
            {
                using (var fs = File.Create(tempPath, 32767, FileOptions.DeleteOnClose))
                {
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write("Test");
                    };
                }
            }
            catch (Exception) // any error occurred
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This returns true when the directory already exists or was just created, and false if
        /// either check or creation throws.
        /// </summary>
        internal static bool EnsurePathExists(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception) // any error occurred
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each message opens and disposes its own writer and is stamped with the local time. Any
        /// failure is swallowed.
        /// </summary>
        private static void WriteHistoryText(string message)
        {
            try
            {
                using (var tw = _historyWriterFunc())
                {
                    tw.WriteLine($@"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")} : [talriRix] {message}");
                }
            }
            catch //history is only best effort
            {
                //ignored
            }
        }

        private static Func<TextWriter> GetHistoryTextWriterFunc(string historyFile)
        {
            // Only an exact lowercase ".txt" extension selects a file, so "log.TXT" falls back to
            // the console.
            if (string.IsNullOrEmpty(historyFile) || Path.GetExtension(historyFile) != ".txt")
            {
                return () => Console.Out;
            }
            // Each call opens the file for appending and creates it if missing, so lines build up
            // across runs.
            return () => File.AppendText(historyFile);
        }

        /// <summary>
        /// The option descriptions are collected into a string and shown in a message box.
        /// </summary>
        private static void ShowHelp(OptionSet p)
        {
            using (var writer = new StringWriter())
            {
                p.WriteOptionDescriptions(writer);
                MessageBox.Show(writer.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
