/*
 * Installs or removes the FOB-D network driver. The constructor extracts the driver files for the
 * detected OS into the temp folder and parses the INF; Run then runs DoWork, on a BackgroundWorker
 * or, without a window, directly. Unless the INF was not parsed, DoWork first removes the matching
 * network devices and, unless told to keep them, the staged OEM packages. For an install it then
 * updates the present devices, stages the INF and sets the adapter's address and connection name.
 * Progress, messages and the result go to the registered MainForm, and DoWork and WorkCompleted
 * share state, bRebootRequired and bWorkIsInstall.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SetupApiWrapper;

namespace qualelia.Installer.FOBDNetwork
{
    /// <summary>
    /// Installs or removes the FOB-D network driver and gives the adapter it creates a fixed IPv4
    /// address and connection name. Logs to the registered form and the Application event log.
    /// With a window the work runs on a background worker, without one on the calling thread.
    /// </summary>
    class Installer : IProgressLogger, IDisposable
    {
        /// <summary>
        /// Cancelled means a step saw CancellationPending after Abort; the work stops there without
        /// undoing earlier steps.
        /// </summary>
        public enum InstallResult
        {
            Success,
            Failed,
            Cancelled
        }

        /// <summary>
        /// The constructor leaves Uninitialized when Initialize fails, else sets Initialized;
        /// DoWork sets Running, Abort sets Aborting and WorkCompleted sets Finished. The unattended
        /// already-installed path in Run reports its result without changing the state.
        /// </summary>
        public enum InstallerState
        {
            Uninitialized = 0,
            Initialized = 1,
            Running = 2,
            Aborting = 3,
            Finished = 4
        }

        [Flags]
        public enum UninstallOptions
        {
            None = 0,
            KeepDriverPackage = 1   // leave the staged package so Windows can install the card again
        }

        /// <summary>
        /// Passed to SetupDiGetClassDevs, so uninstalling only enumerates devices of this class.
        /// </summary>
        public static readonly Guid NetworkClassGUID = new Guid("4d36e972-e325-11ce-bfc1-08002be10318");

        private const string eventLogSrc = "qualeliaFOBDNetworkInst";
        private const string connectionName = "qualelia FOB-D Network";
        private const string defaultIpAddress = "192.168.200.1";
        private const string defaultSubnetMask = "255.255.255.0";
        /// <summary>
        /// Parent key of the per-interface TCP/IP settings; ConfigureNetwork appends the interface
        /// GUID when it writes the address to the registry.
        /// </summary>
        private const string tcpipInterfacesKey = @"System\CurrentControlSet\Services\Tcpip\Parameters\Interfaces";

        private bool bAutorun;
        private bool bNoGUI;
        public bool bUninstall;
        /// <summary>
        /// A flag set; InternalUninstall tests only KeepDriverPackage.
        /// </summary>
        public UninstallOptions UninstOptions = UninstallOptions.None;

        // adapter description to configure: /I: argument, else the device description of the INF
        private string itfName;

        /// <summary>
        /// Filled by Initialize; -1 when detection threw, so OSIsValid fails.
        /// </summary>
        private int osVersion;
        private string osVersionString;
        private DriverPackageFiles driverFiles;
        private string infFilePath, sysFilePath, catFilePath, winSysFilePath;
        /// <summary>
        /// Version of the driver file already in the system drivers folder; null when the file is
        /// missing or its version cannot be parsed.
        /// </summary>
        private Version oldSysVersion;
        private ParsedInf parsedInf;

        private BackgroundWorker backgroundWorker;
        private MainForm guiForm;
        private LogMessage lastMsg;
        private bool bEventLogReady;
        /// <summary>
        /// Set by device updates or removals that ask for a reboot; reset at the start of each
        /// DoWork.
        /// </summary>
        private bool bRebootRequired;
        private bool bWorkIsInstall;
        private InstallerState state;

        public Installer(bool bAutorun, bool bNoGUI, bool bUninstall, string itfName)
        {
            // No window implies unattended, so Run applies the same-version check and
            // WorkCompleted shows no reboot message box.
            this.bAutorun = bAutorun || bNoGUI;
            this.bNoGUI = bNoGUI;
            this.bUninstall = bUninstall;
            this.itfName = itfName;
            state = InstallerState.Uninitialized;

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            // The worker's argument is true for install and false for uninstall, as Run passes it.
            backgroundWorker.DoWork += (s, e) => e.Result = DoWork((bool)e.Argument);
            backgroundWorker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                    Log(ReportLevel.Error, e.Error.GetType().Name + ": " + e.Error.Message);
                // Reading e.Result after the work threw would throw again, so Error is checked
                // first and mapped to Failed.
                WorkCompleted(e.Error != null ? InstallResult.Failed : (InstallResult)e.Result);
            };

            try
            {
                // Creating a source usually needs administrator rights; on any failure
                // bEventLogReady stays false and messages reach only the form.
                if (!EventLog.SourceExists(eventLogSrc))
                    EventLog.CreateEventSource(eventLogSrc, "Application");
                bEventLogReady = true;
            }
            catch (Exception)
            {
                // logging then goes only to the form
            }

            if (Initialize())
                state = InstallerState.Initialized;
        }

        public bool RebootRequired { get { return bRebootRequired; } }
        public InstallerState State { get { return state; } }
        public string OSVersionString { get { return osVersionString; } }
        public bool OSIsValid { get { return osVersion >= 6001; } }
        public LogMessage LastMessage { get { return lastMsg; } }
        public bool CancellationPending { get { return backgroundWorker.CancellationPending; } }

        public string OldSysString
        {
            get { return oldSysVersion != null ? String.Format("v{0}", oldSysVersion) : String.Empty; }
        }

        public string NewDriverString
        {
            get
            {
                // Empty unless the INF gave both a version and a date.
                if (parsedInf == null || parsedInf.DriverVersion == null || parsedInf.DriverDate == DateTime.MinValue)
                    return String.Empty;
                return String.Format("v{0} ({1})", parsedInf.DriverVersion, parsedInf.DriverDate.ToShortDateString());
            }
        }

        public void RegisterForm(MainForm form)
        {
            guiForm = form;
        }

        public void Log(ReportLevel lvl, string msg)
        {
            if (guiForm != null)
                guiForm.Log(lvl, msg, false);
            // Debug and blank messages stay out of the event log, and failures to write there are
            // ignored; lastMsg is still updated on every call.
            if (bEventLogReady && !String.IsNullOrWhiteSpace(msg) && lvl != ReportLevel.Debug)
            {
                try
                {
                    EventLog.WriteEntry(eventLogSrc, msg, lvl == ReportLevel.Error ? EventLogEntryType.Error
                        : lvl == ReportLevel.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information);
                }
                catch (Exception)
                {
                }
            }
            lastMsg = new LogMessage(lvl, msg);
        }

        public void Progress(double pct)
        {
            if (guiForm != null)
                guiForm.Progress(pct);
        }

        /// <summary>
        /// Detects the OS, extracts the driver files of that OS to the temp folder and parses the
        /// INF. False leaves the installer Uninitialized.
        /// </summary>
        private bool Initialize()
        {
            // kernel32 may be missing (Mono): the OS then counts as unsupported.
            try
            {
                osVersion = OSInfo.GetOS(out osVersionString);
            }
            catch (Exception ex)
            {
                osVersion = -1;
                Log(ReportLevel.Error, ex.GetType().Name + ": " + ex.Message);
            }
            // Driver files are looked up by the exact OS version number, so a version that passes
            // OSIsValid but has no entry is also reported as unsupported.
            if (!OSIsValid || !DriverPackageFiles.FobDNetworkDriverFiles.TryGetValue(osVersion, out driverFiles))
            {
                Log(ReportLevel.Error, Properties.Resources.UnsupportedOS);
                return false;
            }

            winSysFilePath = Path.Combine(Environment.SystemDirectory, "drivers", driverFiles.SysDestinationName);
            if (File.Exists(winSysFilePath))
            {
                try
                {
                    // TryParse leaves oldSysVersion null on a missing or malformed file version,
                    // which later makes Run treat the driver as needing an update.
                    Version.TryParse(FileVersionInfo.GetVersionInfo(winSysFilePath).FileVersion, out oldSysVersion);
                }
                catch (Exception)
                {
                }
            }

            try
            {
                string tempPath = Path.GetTempPath();
                infFilePath = Extract(driverFiles.InfResourceName, Path.Combine(tempPath, driverFiles.InfDestinationName));
                sysFilePath = Extract(driverFiles.SysResourceName, Path.Combine(tempPath, driverFiles.SysDestinationName));
                catFilePath = Extract(driverFiles.CatResourceName, Path.Combine(tempPath, driverFiles.CatDestinationName));
                // Extra files are extracted to the temp folder without their paths being kept; any
                // extraction failure throws and ends Initialize with false.
                foreach (Tuple<string, string> other in driverFiles.OtherFiles)
                    Extract(other.Item1, Path.Combine(tempPath, other.Item2));

                using (InfFile inf = new InfFile(infFilePath))
                {
                    parsedInf = new ParsedInf(inf);
                }
            }
            catch (Exception ex)
            {
                Log(ReportLevel.Error, ex.Message);
                return false;
            }

            // Without an /I: argument the first device description of the INF names the adapter;
            // with no devices it stays empty.
            if (String.IsNullOrEmpty(itfName) && parsedInf.Devices.Count > 0)
                itfName = parsedInf.Devices[0].Description;
            return true;
        }

        private static string Extract(string resource, string destPath)
        {
            // Resource names get a Driver. prefix; a false return becomes an exception so that the
            // catch in Initialize logs it.
            if (!Program.ExtractResource("Driver." + resource, destPath))
                throw new Exception(String.Format(Properties.Resources.ResExtractFailed, "Driver." + resource));
            return destPath;
        }

        public void Run()
        {
            if (!bUninstall && bAutorun)
            {
                // unattended: only a different driver version is installed
                if (parsedInf != null && oldSysVersion != null && oldSysVersion == parsedInf.DriverVersion)
                {
                    Log(ReportLevel.Info, Properties.Resources.InfoAlreadyInstalled);
                    Finished(InstallResult.Success);
                    return;
                }
                Log(ReportLevel.Info, Properties.Resources.DriverUpdateRequired);
            }

            if (bNoGUI)
            {
                InstallResult result;
                try
                {
                    // Runs on the calling thread; DoWork's exceptions are caught here because no
                    // BackgroundWorker wraps them.
                    result = DoWork(!bUninstall);
                }
                catch (Exception ex)
                {
                    // e.g. setupapi or newdev missing
                    Log(ReportLevel.Error, ex.GetType().Name + ": " + ex.Message);
                    result = InstallResult.Failed;
                }
                WorkCompleted(result);
            }
            else
                backgroundWorker.RunWorkerAsync(!bUninstall);
        }

        public void Abort()
        {
            state = InstallerState.Aborting;
            // Only requests cancellation; the work checks CancellationPending between steps, so
            // the current device call still finishes.
            backgroundWorker.CancelAsync();
        }

        private InstallResult DoWork(bool install)
        {
            Program.SetThreadCulture();
            bRebootRequired = false;
            bWorkIsInstall = install;
            state = InstallerState.Running;
            // Initialize failed before parsing, so there are no device ids to match against.
            if (parsedInf == null)
            {
                Log(ReportLevel.Error, Properties.Resources.UnsupportedOS);
                return InstallResult.Failed;
            }
            // Installing maps the uninstall onto 0 to 40 % of the bar (factor 0.4), an uninstall
            // alone onto 0 to 100 %.
            InstallResult result = InternalUninstall(0, install ? 0.4 : 1);
            // A failed or cancelled uninstall skips the install and becomes the result.
            if (install && result == InstallResult.Success)
                result = InternalInstall();
            return result;
        }

        private void WorkCompleted(InstallResult result)
        {
            state = InstallerState.Finished;
            if (result == InstallResult.Success)
                Log(ReportLevel.Info, bWorkIsInstall ? Properties.Resources.InstallSuccess : Properties.Resources.UninstallSuccess);
            else if (result == InstallResult.Failed)
                Log(ReportLevel.Error, bWorkIsInstall ? Properties.Resources.InstallUnsuccess : Properties.Resources.UninstallUnsuccess);
            else
                Log(ReportLevel.Warning, bWorkIsInstall ? Properties.Resources.UserAbortInstall : Properties.Resources.UserAbortUninstall);

            if (bRebootRequired)
            {
                Log(ReportLevel.Warning, Properties.Resources.RebootRequired);
                if (!bAutorun)
                    MessageBox.Show(Properties.Resources.RebootRequired, Properties.Resources.RebootCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Reports the result to the form after state is Finished and every message has been
            // logged.
            Finished(result);
        }

        private void Finished(InstallResult result)
        {
            if (guiForm != null)
                guiForm.Finished(result);
        }

        /// <summary>
        /// Installs the driver on every device of the INF that is present, stages the package for
        /// devices plugged in later, then configures the adapter (40 to 100 % of the bar).
        /// </summary>
        private InstallResult InternalInstall()
        {
            double progress = 40;
            // Devices share 40 points evenly: with two devices each adds 20, reaching 60 and then
            // 80; Math.Max avoids a division by zero when there are no devices.
            double step = 40.0 / Math.Max(1, parsedInf.Devices.Count);
            foreach (Device dev in parsedInf.Devices)
            {
                Log(ReportLevel.Info, String.Format(Properties.Resources.LookingForDevice, dev.Description));
                bool bReboot = false;
                uint errorCode = 0;
                // INSTALLFLAG_FORCE installs this INF even when Windows ranks the current driver
                // as a better match.
                if (!SetupAPI.UpdateDriverForPlugAndPlayDevices(IntPtr.Zero, dev.DeviceID, infFilePath, InstallFlags.INSTALLFLAG_FORCE, ref bReboot))
                    errorCode = (uint)Marshal.GetLastWin32Error();

                // Code 0 counts as found; ERROR_NO_MORE_ITEMS only warns, ERROR_NO_SUCH_DEVINST
                // lets an absent device pass without a message, and any other code fails the
                // install.
                if (errorCode == 0)
                {
                    Log(ReportLevel.Info, Properties.Resources.InfoDevFound);
                    bRebootRequired |= bReboot;
                }
                else if (errorCode == Win32Error.ERROR_NO_MORE_ITEMS)
                    Log(ReportLevel.Warning, Properties.Resources.WarningNoMoreItems);
                else if (errorCode != SetupAPIConstants.ERROR_NO_SUCH_DEVINST)
                {
                    Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorUpdatePnP, dev.Description, String.Format("0x{0:x8}", errorCode)));
                    return InstallResult.Failed;
                }
                Progress(progress += step);
                if (CancellationPending)
                    return InstallResult.Cancelled;
            }

            // Stages the INF so that devices connected later find the driver; a failure fails the
            // install even though devices may already be updated.
            if (!SetupAPI.SetupCopyOEMInf(infFilePath, null, OemSourceMediaType.SPOST_PATH, 0, null, 0, IntPtr.Zero, null))
            {
                Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorSetupCopyOEMInf, Marshal.GetLastWin32Error()));
                return InstallResult.Failed;
            }
            // Cancelling here leaves the driver installed but the network unconfigured.
            Progress(85);
            if (CancellationPending)
                return InstallResult.Cancelled;

            // ConfigureNetwork reports problems only by logging them, so the install still ends in
            // Success.
            ConfigureNetwork();
            Progress(100);
            return InstallResult.Success;
        }

        /// <summary>
        /// Keeps a static address the adapter already has; otherwise gives it a default address moved
        /// until its network is unique, by WMI or netsh, or in the registry when the adapter is not
        /// started. Then names the connection. Failures are only logged.
        /// </summary>
        private void ConfigureNetwork()
        {
            string ip;
            if (Network.GetActualIpAddress(itfName, out ip, this))
            {
                Log(ReportLevel.Info, String.Format(Properties.Resources.InfoIpAddressKept, ip));
                return;
            }

            IPAddress newIp = IPAddress.Parse(defaultIpAddress);
            IPAddress mask = IPAddress.Parse(defaultSubnetMask);
            // May move newIp through ref until its network does not clash with another; false
            // leaves the adapter unchanged.
            if (!Network.CheckIpAddressUnique(ref newIp, mask, this))
            {
                Log(ReportLevel.Error, Properties.Resources.ErrorIpAddressNotSet);
                return;
            }

            string connID;
            uint itfIndex;
            bool bSet = false;
            // When a connection is found, the address is set by interface index, and the
            // connection is renamed unless it already has the name, ignoring case; the rename
            // tries the index first, then the old name.
            if (Network.GetConnectionID(itfName, out connID, out itfIndex) == Network.ConnIDResult.OK)
            {
                bSet = Network.SetActualIpAddress(itfIndex, newIp, mask, this);
                if (String.Compare(connID, connectionName, true) != 0
                    && (Network.SetConnectionID(itfIndex, connectionName, this) || Network.SetConnectionID(connID, connectionName, this)))
                    Log(ReportLevel.Info, String.Format(Properties.Resources.InfoConnectionRenamed, connID, connectionName));
            }

            string itfGuid;
            // The registry path is tried only when setting by index failed or no connection was
            // found.
            if (!bSet && Network.GetInterfaceGUID(itfName, out itfGuid, this))
            {
                try
                {
                    // The registry write runs inside a RegistryKeyWithOwnership scope on that
                    // interface's key, which is disposed right after it.
                    using (new RegistryKeyWithOwnership(tcpipInterfacesKey + "\\" + itfGuid))
                    {
                        bSet = Network.SetActualIpAddressInRegistry(itfGuid, newIp, mask, this);
                    }
                }
                catch (Exception ex)
                {
                    Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorRegAccessIPGeneral, ex.Message));
                }
            }

            if (bSet)
                Log(ReportLevel.Info, String.Format(Properties.Resources.InfoIpAddressSet, newIp, mask));
            else
                Log(ReportLevel.Error, Properties.Resources.ErrorIpAddressNotSet);
        }

        /// <summary>
        /// Removes every network-class device (present or not) with a hardware or compatible id of
        /// the INF, then the staged packages with our catalog unless the options keep them.
        /// </summary>
        private InstallResult InternalUninstall(double progressOffset, double progressFactor)
        {
            Progress(progressOffset);
            Log(ReportLevel.Info, Properties.Resources.InfoUninstallDevs);

            Guid classGuid = NetworkClassGUID;
            // Flags 0 also returns devices that are not present, so adapters left from an earlier
            // install are removed too.
            IntPtr diSet = SetupAPI.SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, 0);
            if (diSet == IntPtr.Zero || diSet == SetupAPIConstants.INVALID_HANDLE)
            {
                Log(ReportLevel.Error, Properties.Resources.ErrorDevInfoSet);
                return InstallResult.Failed;
            }

            int removed = 0;
            SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
            // Enumeration ends when SetupDiEnumDeviceInfo returns false past the last index;
            // devInfo is reused for each device.
            for (uint devIndex = 0; SetupAPI.SetupDiEnumDeviceInfo(diSet, devIndex, ref devInfo); devIndex++)
            {
                List<string> ids = new List<string>();
                // A missing property counts as no ids; the hardware and compatible ids are matched
                // against the INF device ids, ignoring case.
                ids.AddRange(SetupAPI.GetDeviceProperty(diSet, ref devInfo, DiDevRegProperty.SPDRP_HARDWAREID) ?? new List<string>());
                ids.AddRange(SetupAPI.GetDeviceProperty(diSet, ref devInfo, DiDevRegProperty.SPDRP_COMPATIBLEIDS) ?? new List<string>());
                Device match = parsedInf.Devices.Find(d => ids.Exists(id => String.Compare(id, d.DeviceID, true) == 0));
                if (match == null)
                    continue;

                bool needReboot = false;
                // A failed removal is logged but does not fail the uninstall; only a device set
                // that cannot be opened does.
                if (SetupAPI.DiUninstallDevice(IntPtr.Zero, diSet, ref devInfo, 0, ref needReboot))
                {
                    removed++;
                    bRebootRequired |= needReboot;
                    Log(ReportLevel.Info, String.Format(Properties.Resources.InfoDevUninstallSuccess, match.DeviceID));
                }
                else
                    Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorDevUninstall, match.DeviceID, Marshal.GetLastWin32Error()));
            }
            // Freed before the cancellation check, so none of the later returns leaves the set
            // open.
            SetupAPI.SetupDiDestroyDeviceInfoList(diSet);
            if (removed == 0)
                Log(ReportLevel.Info, Properties.Resources.InfoNoDevsUninstalled);
            // Device removal takes the first 60 % of this phase: the bar reaches 24 with factor
            // 0.4 and 60 with factor 1.
            Progress(progressOffset + 60 * progressFactor);

            if (CancellationPending)
                return InstallResult.Cancelled;

            if ((UninstOptions & UninstallOptions.KeepDriverPackage) == 0)
                RemoveDriverPackages();
            Progress(progressOffset + 100 * progressFactor);
            return InstallResult.Success;
        }

        private void RemoveDriverPackages()
        {
            try
            {
                string infDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Inf");
                // Staged packages are recognised by the CatalogFile entry in their Version
                // section, compared with our catalog name while ignoring case.
                foreach (string inf in Directory.GetFiles(infDir, "OEM*.INF"))
                {
                    string catalogFile = null;
                    using (InfFile iFile = new InfFile(inf))
                    {
                        InfLine line = iFile.Open() == 0 ? iFile.FindFirstLine("Version") : null;
                        // An INF that cannot be opened or has no CatalogFile is skipped; continue
                        // inside using still disposes the InfFile.
                        if (line == null || line.FindNextMatchLine("CatalogFile") != 0 || line.GetString(1, out catalogFile) != 0)
                            continue;
                    }
                    if (String.Compare(catalogFile, driverFiles.CatDestinationName, true) != 0)
                        continue;

                    string infName = Path.GetFileName(inf);
                    // SUOI_FORCEDELETE removes the package even if devices still use it.
                    if (SetupAPI.SetupUninstallOEMInf(infName, SetupUOInfFlags.SUOI_FORCEDELETE, IntPtr.Zero))
                        Log(ReportLevel.Info, String.Format(Properties.Resources.InfoDeleteOEMInfSuccess, infName));
                    else
                        Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorDeleteOEMInf, infName, Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the scan of the remaining INFs; it is only logged, so the
                // uninstall still returns Success.
                Log(ReportLevel.Error, ex.Message);
            }
        }

        public void Dispose()
        {
            // Only the worker is disposed; the registered form is left alone.
            backgroundWorker.Dispose();
        }
    }
}
