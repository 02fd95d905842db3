/*
 * Installs and removes the PCI and USB driver packages, reporting progress and messages to an
 * optional form and to the Windows event log. The constructor registers the event log source and
 * calls Initialize, which reads the OS version, creates a DriverPackage for each type that has
 * files for that version and takes a snapshot of the ExcludeNonQualeliaHW registry flags. Run
 * marks the requested packages active and, in autorun mode, narrows them with UpdateRequired
 * before it starts the work. The work runs on a BackgroundWorker when there is a GUI and on the
 * calling thread otherwise. OnDoWork dispatches to InternalInstall or InternalUninstall, and
 * OnRunWorkerCompleted logs the outcome and hands it to the form. An install first runs the
 * uninstall over the first 40% of the progress bar, then stops services, adds a certificate,
 * installs the active packages and clears device-map keys.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;



namespace qualelia.Installer.WDMDrv
{
    /// <summary>
    /// Pairs a report level with its text; Installer keeps the most recent pair and exposes it as
    /// LastMessage.
    /// </summary>
    internal struct LogMessage
    {
        public ReportLevel Level;
        public String Message;

        public LogMessage(ReportLevel lvl, String msg)
        {
            Level = lvl;
            Message = msg;
        }
    }

    class Installer : IProgressLogger, IDisposable
    {
        public static readonly Guid qualeliaClassGUID = new Guid("06223186-cc5d-42b8-8577-eef6fee1ed9e");

        public static readonly Guid OtherDevClassGUID = new Guid("4d36e97e-e325-11ce-bfc1-08002be10318");

        public static readonly Guid NoDrvClassGUID = new Guid("4d36e976-e325-11ce-bfc1-08002be10318");

        public static readonly Guid NonPnPClassGUID = new Guid("8ECC055d-047F-11d1-A537-0000F8753ED1");

        public static readonly Guid NetworkClassGUID = new Guid("4d36e972-e325-11ce-bfc1-08002be10318");

        /// <summary>
        /// Work codes passed as the BackgroundWorker argument and switched on in OnDoWork.
        /// </summary>
        private const int DoUninstall = 0;

        private const int DoInstall = 1;

        /// <summary>
        /// Event source created under the Application log by the constructor if it does not exist
        /// yet.
        /// </summary>
        private static readonly String eventLogSrc = "qualeliaDevDrvInst";

        /// <summary>
        /// Used as the PCI package's VendorIdFilter whenever ExclNonQualeliaHW_Current is set.
        /// </summary>
        private static readonly String qualeliaPciVenId = "VEN_167F";

        private static readonly String qualeliaUsbVenId = "VID_1999";

        public enum WorkType
        {
            None,
            Install,
            Uninstall
        }

        /// <summary>
        /// Uninitialized until Initialize succeeds, Running once OnDoWork starts, Aborting after
        /// Abort, and Finished in OnRunWorkerCompleted.
        /// </summary>
        public enum InstallerState
        {
            Uninitialized = 0,
            Initialized = 1,
            Running = 2,
            Aborting = 3,
            Finished = 4
        }

        private LogMessage lastMsg;

        /// <summary>
        /// When true, no message boxes are shown, services are stopped without asking, and Run
        /// installs only if UpdateRequired finds something to do.
        /// </summary>
        private bool bAutorun;

        private bool bNoGUI;

        public bool bUninstall;

        private string installPath;

        private int osVersion;
        private string osVersionString;

        private DriverPackage[] drivers;

        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Loaded from the registry by GetExcludeNonQualeliaHW and public so that it can be changed
        /// before Run. It selects the PCI vendor filter and is written back as the _old value after
        /// a successful install.
        /// </summary>
        public bool ExclNonQualeliaHW_Current;

        /// <summary>
        /// Value of ExcludeNonQualeliaHW_old as it was before GetExcludeNonQualeliaHW overwrote it;
        /// UpdateRequired compares it with the current flag.
        /// </summary>
        private bool bExclNonQualeliaHW_Old;

        private MainForm guiForm;

        private bool bEventLogReady = false;

        private WorkType wType;

        /// <summary>
        /// Reset at the start of each work run and passed by ref to the package Install and
        /// Uninstall calls, which may set it.
        /// </summary>
        private bool bRebootRequired = false;

        InstallerState state;

        /// <summary>
        /// The constructor leaves state at Uninitialized when Initialize fails, so callers can
        /// check State before calling Run.
        /// </summary>
        public Installer(bool bAutorun, bool bNoGUI, bool bUninstall, String installPath)
        {
            this.bAutorun = bAutorun;
            this.bNoGUI = bNoGUI;

            // With no GUI nobody can answer a dialog, so autorun behaviour is forced.
            if (this.bNoGUI)
            {
                this.bAutorun = true;
            }
            this.bUninstall = bUninstall;
            this.installPath = installPath;
            this.state = InstallerState.Uninitialized;

            this.backgroundWorker = new BackgroundWorker();
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.OnDoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.OnProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnRunWorkerCompleted);

            // One slot per DriverPackageType value, indexed by its integer cast. A slot stays null
            // when the OS has no files for that type, which is why every loop over drivers checks
            // for null.
            int _count = Enum.GetNames(typeof(DriverPackageType)).Length;
            drivers = new DriverPackage[_count];

            try
            {
                // If this fails, bEventLogReady stays false and Log writes only to the form and to
                // lastMsg.
                if (!EventLog.SourceExists(eventLogSrc))
                {
                    EventLog.CreateEventSource(eventLogSrc, "Application");
                }
                bEventLogReady = true;
            }
            catch (Exception _ex)
            {
                // No form is registered this early, so this message only ends up in LastMessage.
                this.Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorEventLogRegister, _ex.Message));
            }

            if (this.Initialize())
                state = InstallerState.Initialized;
        }

        public String InstallPath
        {
            get { return this.installPath; }
        }

        public int OSVersion
        {
            get { return osVersion; }
        }

        public DriverPackage[] Drivers
        {
            get { return drivers; }
        }

        public bool RebootRequired { get { return bRebootRequired; } }

        public InstallerState State
        {
            get { return state; }
        }

        public String OSVersionString
        {
            get { return osVersionString; }
        }

        /// <summary>
        /// Initialize sets osVersion to -1 when the OS query throws, which makes this false.
        /// </summary>
        public bool OSIsValid { get { return osVersion >= 6001; } }

        // last log message and type
        public LogMessage LastMessage { get { return lastMsg; } }

        /// <summary>
        /// links the form that will display the logging
        /// </summary>
        /// <param name="form"></param>
        public void RegisterForm(MainForm form)
        {
            this.guiForm = form;
        }

        /// <summary>
        /// Write a log message through the registered log handler
        /// </summary>
        /// <param name="logMsg">Message to log</param>
        private void Log(LogMessage logMsg)
        {
            this.Log(logMsg.Level, logMsg.Message);
        }


        /// <summary>
        /// Write a log message through the registered log handler
        /// </summary>
        /// <param name="lvl">Report level of the message</param>
        /// <param name="msg">Message to log</param>
        public void Log(ReportLevel lvl, String msg)
        {
            Log(lvl, msg, false);
        }

        /// <summary>
        /// Write a log message through the registered log handler
        /// </summary>
        /// <param name="lvl">Report level of the message</param>
        /// <param name="msg">Message to log</param>
        /// <param name="bClear">Clear previous messages</param>
        private void Log(ReportLevel lvl, String msg, bool bClear)
        {
            // The form is served first; the event log copy and lastMsg follow.
            if (this.guiForm != null)
            {
                guiForm.Log(lvl, msg, bClear);
            }

            // Blank messages are not written to the event log. When the log is in use, a level
            // other than the four listed returns from the default case before lastMsg is updated.
            if (bEventLogReady && !String.IsNullOrWhiteSpace(msg))
            {
                EventLogEntryType _type;

                switch (lvl)
                {
                    case ReportLevel.Info:
                    case ReportLevel.InfoTitle:
                        _type = EventLogEntryType.Information;
                        break;
                    case ReportLevel.Warning:
                        _type = EventLogEntryType.Warning;
                        break;
                    case ReportLevel.Error:
                        _type = EventLogEntryType.Error;
                        break;
                    default:
                        return;
                }

                try
                {
                    EventLog.WriteEntry(eventLogSrc, msg, _type);
                }
                catch (Exception)
                {
                    // don't care, continue
                }
            }

            // store last message
            lastMsg = new LogMessage(lvl, msg);
        }

        /// <summary>
        /// Set the progress in percent
        /// </summary>
        /// <param name="pct"></param>
        public void Progress(double pct)
        {
            // Without a registered form, progress is simply dropped.
            if (this.guiForm != null)
            {
                guiForm.Progress(pct);
            }
        }

        private void Finished(InstallResult result)
        {
            if (this.guiForm != null)
            {
                guiForm.Finished(result);
            }
        }

        /// <summary>
        /// Becomes true after Abort calls CancelAsync; the install and uninstall steps poll it
        /// between stages.
        /// </summary>
        public bool CancellationPending
        {
            get { return this.backgroundWorker.CancellationPending; }
        }

        public bool Is64Bit
        {
            // Tests one hex digit of osVersion. For example, 75536 is 0x12710, whose masked digit
            // is 0x10000, so it counts; 10000 is 0x02710, which masks to 0 and does not.
            get { return (osVersion & 0xF0000) == 0x10000; }
        }

        /// <summary>
        /// Returns false, leaving the constructor's state at Uninitialized, when the OS is
        /// unsupported or a DriverPackage cannot be built. A failed registry read only logs a
        /// warning.
        /// </summary>
        public bool Initialize()
        {
            //
            // Get OS info.
            //
            // kernel32 may be missing (Mono): the OS then counts as unsupported.
            try
            {
                osVersion = OSInfo.GetOS(out osVersionString);
            }
            catch (Exception _ex)
            {
                osVersion = -1;
                Log(ReportLevel.Error, _ex.GetType().Name + ": " + _ex.Message);
            }

            if (!OSIsValid)
            {
                Log(ReportLevel.Error, Properties.Resources.UnsupportedOS);
                return false;
            }
            try
            {
                DriverPackageFiles _driver;

                // for PCI devices, we use the Vista driver on Vista and up
                if (DriverPackageFiles.PciDriverFiles.TryGetValue(osVersion, out _driver))
                {
                    drivers[(int)DriverPackageType.PciDriver] = new DriverPackage(_driver, Properties.Resources.PciDriver, this);
                }

                // for FOB USB devices, we use the WDF driver on Vista and up
                if (DriverPackageFiles.FobUsbDriverFiles.TryGetValue(osVersion, out _driver))
                {
                    drivers[(int)DriverPackageType.FobUsbDriver] = new DriverPackage(_driver, Properties.Resources.FobUsbDriver, this);
                }
            }
            catch (Exception _ex)
            {
                Log(ReportLevel.Error, _ex.Message);
                return false;
            }

            // The ExcludeNonQualeliaHW values are optional; failing to read them only gives a
            // warning.
            if (!GetExcludeNonQualeliaHW())
            {
                Log(ReportLevel.Warning, Properties.Resources.WarningRegistryExcludeibaHW);
            }

            return true;
        }


        /// <summary>
        /// Active starts as a copy of Requested. Interactive installs and all uninstalls therefore
        /// process every requested package, while autorun installs let UpdateRequired choose again.
        /// </summary>
        public void Run()
        {
            foreach (DriverPackage _pkg in drivers)
            {
                if (_pkg != null)
                    _pkg.Active = _pkg.Requested;
            }

            if (bUninstall)
            {
                StartWork(DoUninstall);
                return;
            }

            // When nothing is outdated, Finished is reported directly and no work starts, so
            // OnRunWorkerCompleted never runs and state stays Initialized.
            if (bAutorun || bNoGUI)
            {
                if (UpdateRequired())
                {
                    Log(ReportLevel.Info, Properties.Resources.DriverUpdateRequired);
                }
                else
                {
                    Log(ReportLevel.Info, Properties.Resources.InfoAlreadyInstalled);
                    Finished(InstallResult.Success);
                    return;
                }
            }

            StartWork(DoInstall);
        }

        // Without a GUI the work runs on the calling thread, so Run returns when it is done.
        private void StartWork(int work)
        {
            if (!bNoGUI)
            {
                // Returns at once; OnDoWork runs on a pool thread and OnRunWorkerCompleted follows
                // when it ends.
                this.backgroundWorker.RunWorkerAsync(work);
                return;
            }
            // The completion arguments are built by hand so that the same completion handler logs
            // and reports the result. An exception from OnDoWork reaches the caller of Run instead
            // of being captured.
            DoWorkEventArgs _args = new DoWorkEventArgs(work);
            OnDoWork(this.backgroundWorker, _args);
            OnRunWorkerCompleted(this.backgroundWorker, new RunWorkerCompletedEventArgs(_args.Result, null, _args.Cancel));
        }

        /// <summary>
        /// Only requests cancellation; the work stops at its next CancellationPending check, not
        /// during a service wait or a package operation.
        /// </summary>
        public void Abort()
        {
            state = InstallerState.Aborting;
            this.backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// A result of Cancelled is turned into e.Cancel, so that the completion handler takes its
        /// abort branch.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            Program.SetThreadCulture();

            switch ((int)e.Argument)
            {
                case DoUninstall:
                    bRebootRequired = false;
                    wType = WorkType.Uninstall;
                    state = InstallerState.Running;
                    // A plain uninstall uses offset 0 and factor 1, so its 0–100 steps map
                    // directly onto the progress bar.
                    e.Result = InternalUninstall(0, 1);
                    break;

                case DoInstall:
                    bRebootRequired = false;
                    wType = WorkType.Install;
                    state = InstallerState.Running;
                    e.Result = InternalInstall();
                    break;
            }
            if ((InstallResult)e.Result == InstallResult.Cancelled)
                e.Cancel = true;
        }

        private void OnProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // awlays progress in 100% because progress is reported via 'Progress()'
        }

        /// <summary>
        /// Cancelled is checked before Result is read, because RunWorkerCompletedEventArgs.Result
        /// throws when the operation was cancelled.
        /// </summary>
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            state = InstallerState.Finished;
            if (!e.Cancelled)
            {
                if ((InstallResult)e.Result == InstallResult.Success)
                    Log(ReportLevel.Info, wType == WorkType.Install ? Properties.Resources.InstallSuccess : Properties.Resources.UninstallSuccess);
                else
                    Log(ReportLevel.Error, wType == WorkType.Install ? Properties.Resources.InstallUnsuccess : Properties.Resources.UninstallUnsuccess);
                Finished((InstallResult)e.Result);
                return;
            }

            Log(ReportLevel.Warning, wType == WorkType.Install ? Properties.Resources.UserAbortInstall : Properties.Resources.UserAbortUninstall);
            Finished(InstallResult.Cancelled);
        }

        /// <summary>
        /// Opens the PdaDrv service key with query and set rights. A missing key or any exception
        /// returns false, and Initialize turns that into a warning. Missing values count as false.
        /// For example, ExcludeNonQualeliaHW=1 and _old=0 give Current true and Old false, and _old
        /// is then rewritten as -1.
        /// </summary>
        private bool GetExcludeNonQualeliaHW()
        {
            RegistryKey PdaDrvKey = null;
            try
            {
                PdaDrvKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\PdaDrv", RegistryKeyPermissionCheck.ReadWriteSubTree,
                    System.Security.AccessControl.RegistryRights.SetValue | System.Security.AccessControl.RegistryRights.QueryValues);

                if (PdaDrvKey == null)
                    return false;

                Object _val = PdaDrvKey.GetValue("ExcludeNonQualeliaHW", null);
                Object _val_old = PdaDrvKey.GetValue("ExcludeNonQualeliaHW_old", null);

                // A value that is not a DWORD fails the int cast, and the catch returns false.
                bExclNonQualeliaHW_Old = _val_old == null ? false : ((int)_val_old != 0);
                ExclNonQualeliaHW_Current = _val == null ? false : ((int)_val != 0);

                // remember old val
                PdaDrvKey.SetValue("ExcludeNonQualeliaHW_old", ExclNonQualeliaHW_Current ? -1 : 0, RegistryValueKind.DWord);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (PdaDrvKey != null)
                    PdaDrvKey.Close();
            }
        }

        /// <summary>
        /// Runs only after a successful install. It stores the flag as it stands now, which may
        /// have been changed since Initialize, so the next UpdateRequired compares against what was
        /// installed.
        /// </summary>
        private bool SetOldExcludeNonQualeliaHW()
        {
            RegistryKey PdaDrvKey = null;
            try
            {
                PdaDrvKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\PdaDrv", RegistryKeyPermissionCheck.ReadWriteSubTree,
                   System.Security.AccessControl.RegistryRights.SetValue | System.Security.AccessControl.RegistryRights.QueryValues);

                if (PdaDrvKey == null)
                    return false;

                PdaDrvKey.SetValue("ExcludeNonQualeliaHW_old", ExclNonQualeliaHW_Current ? -1 : 0, RegistryValueKind.DWord);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (PdaDrvKey != null)
                    PdaDrvKey.Close();
            }
        }

        /// <summary>
        /// Picks the packages an autorun install must process, marking them Active. First, a
        /// requested package whose NeedsUpdate is true ends the check at once. Next, packages whose
        /// device list matches a present device that is flagged as having no class GUID are
        /// selected. Last, the PCI package is selected when exclusion has gone from set to cleared.
        /// </summary>
        private bool UpdateRequired()
        {
            bool _bOutdatedFound;

            // Clears the Active flags that Run copied from Requested, so that Active reflects only
            // this check.
            foreach (DriverPackage _pkg in drivers)
            {
                if (_pkg != null)
                    _pkg.Active = false;
            }

            // Check the drivers in cases where the devices are not currently installed
            _bOutdatedFound = false;
            foreach (DriverPackage _pkg in drivers)
            {
                if (_pkg != null && _pkg.Requested && !_pkg.Active && _pkg.NeedsUpdate())
                {
                    _pkg.Active = true;
                    _bOutdatedFound = true;
                }
            }
            if (_bOutdatedFound)
                return _bOutdatedFound;

            // Check all plugged in devices
            IntPtr _devs = SetupApiWrapper.SetupAPI.SetupDiGetClassDevs(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, SetupApiWrapper.Digcf.DIGCF_PRESENT | SetupApiWrapper.Digcf.DIGCF_ALLCLASSES);

            SetupApiWrapper.SP_DEVINFO_DATA _devInfo = new SetupApiWrapper.SP_DEVINFO_DATA();
            _devInfo.DevInst = 0;
            _devInfo.ClassGuid = Guid.Empty;
            _devInfo.Reserved = UIntPtr.Zero;

            List<String> _plugDevIds = new List<string>();

            uint _index = 0;
            while (SetupApiWrapper.SetupAPI.SetupDiEnumDeviceInfo(_devs, _index, ref _devInfo))
            {
                ++_index;

                RegistryValueKind _type;
                uint _size;
                // Guid.Empty.ToString() is 36 characters long, so the buffer is 39 bytes.
                byte[] _data = new byte[Guid.Empty.ToString().Length + 2 + 1]; // 2: curly brackets, 1: terminator. To fail when size is larger than expected.

                // GUID property is only set for plugged-in devices. Without this, the device was never plugged-in or already physically removed.
                if (!SetupApiWrapper.SetupAPI.SetupDiGetDeviceRegistryProperty(_devs,
                    ref _devInfo, SetupApiWrapper.DiDevRegProperty.SPDRP_CLASSGUID,
                    out _type, _data, (uint)_data.Length, out _size)
                    && Marshal.GetLastWin32Error() == 13) // ERROR_INVALID_DATA
                {
                    // Device instance IDs of matching devices are collected for comparison with
                    // the packages' device lists.
                    StringBuilder _buffer = new StringBuilder(200);
                    SetupApiWrapper.SetupAPI.CM_Get_Device_ID(_devInfo.DevInst, _buffer, _buffer.Capacity, 0);
                    _plugDevIds.Add(_buffer.ToString());
                }
            }

            SetupApiWrapper.SetupAPI.SetupDiDestroyDeviceInfoList(_devs);

            // Reaching this point means the first phase found nothing, so this returns false
            // without the PCI flag check.
            if (_plugDevIds.Count == 0)
                return _bOutdatedFound;

            for (int i = 0; i < _plugDevIds.Count; i++)
            {
                // Matches the upper-casing that ParsedInf applies to the hardware IDs it reads, so
                // both sides are compared in the same case.
                _plugDevIds[i] = _plugDevIds[i].ToUpperInvariant();
            }

            // check what driver packages will be installed on the plugged in devices
            foreach (DriverPackage _pkg in drivers)
            {
                if (_pkg != null && _pkg.Requested && !_pkg.Active && _pkg.ContainsDevice(_plugDevIds))
                {
                    _pkg.Active = true;
                    _bOutdatedFound = true;
                }
            }

            // check to see if excludeNonQualeliaHW is about to be unset
            DriverPackage _pciPackage = drivers[(int)DriverPackageType.PciDriver];
            // Reinstalls PCI when ExcludeNonQualeliaHW was set at the previous install and is now
            // cleared, even though no device matched.
            if (_pciPackage != null && _pciPackage.Requested && !_pciPackage.Active && bExclNonQualeliaHW_Old && !ExclNonQualeliaHW_Current)
            {
                _pciPackage.Active = true;
                _bOutdatedFound = true;
            }

            return _bOutdatedFound;
        }

        /// <summary>
        /// Maps its own 0–100 steps onto the bar. The uninstall part uses offset 0 and factor 0.4,
        /// so it covers 0–40. The install part uses offset 40 and factor 0.6, so step 5 shows 43,
        /// step 10 shows 46 and step 93 shows 95.8.
        /// </summary>
        private InstallResult InternalInstall()
        {
            double progressOffset = 0;
            double progressFactor = 0.4;
            InstallResult result = InternalUninstall(progressOffset, progressFactor);
            if (result != InstallResult.Success)
                return result;

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            progressOffset = 40;
            progressFactor = 0.6;

            // StopService returns false only when the user declines to stop a running service, and
            // that is reported as a cancellation.
            if (!StopService("qualeliaDAQSService", "qualeliaDAQ-S"))
                return InstallResult.Cancelled;

            if (!StopService("cytaRioService", "cytaRio"))
                return InstallResult.Cancelled;

            // stop the qualeliaLogicPMAC
            if (!StopService("qualeliaLogicPMACService", "qualeliaLogic"))
                return InstallResult.Cancelled;

            if (!StopService("qualeliaLogicV5Pmac", "qualeliaLogic"))
                return InstallResult.Cancelled;

            Progress(progressOffset + 5 * progressFactor);

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            Log(ReportLevel.Info, Properties.Resources.InfoInstallingCertificate);

            // install certificates
            if (!InstallibaCertificate())
                return InstallResult.Failed;

            Progress(progressOffset + 10 * progressFactor);

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            // Each package installs over a start–end range of its own. PCI gets 10–80 when USB
            // follows and 10–93 otherwise; USB then runs from 80, or from 10 when there is no PCI,
            // up to 93.
            double curProtress = 10;
            DriverPackage _pciPackage = drivers[(int)DriverPackageType.PciDriver];
            DriverPackage _usbPackage = drivers[(int)DriverPackageType.FobUsbDriver];

            bool bDoPci = _pciPackage != null && _pciPackage.Active;
            bool bDoUsb = _usbPackage != null && _usbPackage.Active;

            if (bDoPci || bDoUsb)
                Log(ReportLevel.Info, Environment.NewLine);

            if (bDoPci)
            {
                // With exclusion on, the PCI package is limited to VEN_167F hardware; otherwise it
                // is not filtered.
                _pciPackage.VendorIdFilter = ExclNonQualeliaHW_Current ? qualeliaPciVenId : null;
                InstallResult pciRes = _pciPackage.Install(curProtress, (bDoUsb ? 80 : 93), ref bRebootRequired);
                if (pciRes != InstallResult.Success)
                    return pciRes;

                if (bDoUsb)
                    curProtress = 80;
            }

            if (bDoUsb)
            {
                InstallResult usbRes = _usbPackage.Install(curProtress, 93, ref bRebootRequired);
                if (usbRes != InstallResult.Success)
                    return usbRes;
            }

            Progress(progressOffset + 93 * progressFactor);

            // clear driver restrictions
            CleanupRegistry();

            Progress(progressOffset + 95 * progressFactor);

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            // Passed unscaled; this equals 40 + 100 * 0.6 anyway.
            Progress(100);

            // pop up a reboot message for Vista
            if (bRebootRequired)
            {
                Log(ReportLevel.Warning, Properties.Resources.RebootRequired);

                if (!bAutorun)
                {
                    MessageBox.Show(Properties.Resources.RebootRequired, Properties.Resources.RebootCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // The registry snapshot is updated only here, after every step has succeeded.
            if (!SetOldExcludeNonQualeliaHW())
            {
                Log(ReportLevel.Warning, Properties.Resources.WarningRegistryExcludeibaHWSet);
            }

            return InstallResult.Success;
        }

        /// <summary>
        /// Runs in 0–100 steps that are scaled by progressOffset and progressFactor: services take
        /// 0–10, packages share 10–80 and the rescan takes 80–100. Each package receives the same
        /// cut of 70; with two active packages, for example, the ranges are 10–45 and 45–80.
        /// </summary>
        private InstallResult InternalUninstall(double progressOffset, double progressFactor)
        {
            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            Progress(progressOffset + 0 * progressFactor);

            if (!StopService("qualeliaDAQSService", "qualeliaDAQ-S"))
                return InstallResult.Cancelled;

            if (!StopService("cytaRioService", "cytaRio"))
                return InstallResult.Cancelled;

            // stop the qualeliaLogicPMAC
            if (!StopService("qualeliaLogicPMACService", "qualeliaLogic"))
                return InstallResult.Cancelled;

            if (!StopService("qualeliaLogicV5Pmac", "qualeliaLogic"))
                return InstallResult.Cancelled;

            Progress(progressOffset + 10 * progressFactor);

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            Log(ReportLevel.Info, Properties.Resources.InfoUninstallDevs);

            DriverPackage _pciPackage = drivers[(int)DriverPackageType.PciDriver];
            // The vendor filter is set before removal as well, matching what the install applies.
            if (_pciPackage != null)
                _pciPackage.VendorIdFilter = ExclNonQualeliaHW_Current ? qualeliaPciVenId : null;

            // calculate number of active packages and update progress indicator accordingly
            int _activePkgCount = 0;
            foreach (DriverPackage _pkg in drivers)
            {
                if (_pkg != null && _pkg.Active)
                    _activePkgCount++;
            }

            if (_activePkgCount > 0)
            {
                double curProtress = 10;
                double progressIncremental = 70.0 / _activePkgCount;

                Log(ReportLevel.Info, Environment.NewLine);

                foreach (DriverPackage _pkg in drivers)
                {
                    if (_pkg != null && _pkg.Active)
                    {
                        // The first failing package ends the loop and its result is returned; the
                        // packages after it are left alone.
                        InstallResult _result = _pkg.Uninstall(osVersion, curProtress, curProtress + progressIncremental, ref bRebootRequired);
                        if (_result != InstallResult.Success)
                            return _result;

                        curProtress += progressIncremental;
                    }
                }
            }

            CleanupRegistry();

            Progress(progressOffset + 80 * progressFactor);

            if (backgroundWorker.CancellationPending)
                return InstallResult.Cancelled;

            Log(ReportLevel.Info, Properties.Resources.InfoScanForChanges);

            // Re-enumerates the device tree from the root after the drivers are removed; a failure
            // is only logged.
            ScanForHardwareChanges();

            Progress(progressOffset + 100 * progressFactor);

            // pop up a reboot message for Vista
            if (bRebootRequired)
            {
                Log(ReportLevel.Warning, Properties.Resources.RebootUninstallRequired);

                if (!bAutorun)
                {
                    MessageBox.Show(Properties.Resources.RebootUninstallRequired, Properties.Resources.RebootCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return InstallResult.Success;
        }

        /// <summary>
        /// Only the osVersion values listed here get a certificate. Any other value, including ones
        /// that OSIsValid accepts, returns false without logging, and InternalInstall then ends as
        /// Failed.
        /// </summary>
        private bool InstallibaCertificate()
        {
            String certResName;
            switch (osVersion)
            {
                case 6001:
                case 6002:
                case 6003:
                case 10000:
                case 71537:
                case 71538:
                case 71539:
                case 75536:
                    certResName = "Certificates.DigiCert_qualeliaAG_SHA2.cer";
                    break;

                default:
                    return false;
            }

            Byte[] certData = Program.ExtractResourceBytes(certResName);

            try
            {
                // add certificate to TrustedPublisher Store
                X509Store TrustedPublisherStore = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                // Adds the certificate to the machine-wide TrustedPublisher store, which needs
                // write access to LocalMachine stores.
                TrustedPublisherStore.Open(OpenFlags.ReadWrite);
                TrustedPublisherStore.Add(new X509Certificate2(certData));
                TrustedPublisherStore.Close();
            }
            catch (Exception _ex)
            {
                Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorCertificate, _ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when HKLM\Hardware\Devicemap cannot be opened or its subkeys cannot
        /// be listed.
        /// </summary>
        private bool CleanupRegistry()
        {
            RegistryKey _mapKey = null;
            try
            {
                _mapKey = Registry.LocalMachine.OpenSubKey(@"Hardware\Devicemap", RegistryKeyPermissionCheck.ReadWriteSubTree,
                    System.Security.AccessControl.RegistryRights.EnumerateSubKeys
                    | System.Security.AccessControl.RegistryRights.QueryValues
                    | System.Security.AccessControl.RegistryRights.Delete);

                if (_mapKey == null)
                {
                    Log(ReportLevel.Error, Properties.Resources.ErrorOpeningDeviceMap);
                    return false;
                }

                String[] rootSubKeys = _mapKey.GetSubKeyNames();
                if (rootSubKeys == null)
                {
                    Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorCleaningDeviceMap, "Cannot enumerate subkeys"));
                    return false;
                }
                foreach (String s in rootSubKeys)
                {
                    // Removes device map entries named qualelia_W…_Resources; failures are logged
                    // but the method still returns true.
                    if (s.StartsWith("qualelia_W", true, Thread.CurrentThread.CurrentCulture) &&
                        s.EndsWith("_Resources", true, Thread.CurrentThread.CurrentCulture))
                    {
                        // Removes the whole subtree. An exception here ends the loop, so the
                        // matching keys after it are left in place.
                        _mapKey.DeleteSubKeyTree(s);
                        Log(ReportLevel.Info, String.Format(Properties.Resources.InfoDeletingDeviceMapKey, @"HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\" + s));
                    }
                }
            }
            catch (Exception _ex)
            {
                Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorCleaningDeviceMap, _ex.Message));
            }
            finally
            {
                if (_mapKey != null)
                    _mapKey.Close();
            }

            return true;
        }

        /// <summary>
        /// Re-enumerates devices starting at the root devnode, which is located with a null device
        /// ID. Any non-zero configuration manager return code is logged with the name of the
        /// failing call and gives false.
        /// </summary>
        private bool ScanForHardwareChanges()
        {
            uint _devInst = 0;

            // locate the root devnode
            if (SetupApiWrapper.SetupAPI.CM_Locate_DevNode(ref _devInst, IntPtr.Zero, SetupApiWrapper.CmLocateDevnodeFlags.CM_LOCATE_DEVNODE_NORMAL) != 0)
            {
                Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorScanForChanges, "CM_Locate_DevNode"));
                return false;
            }

            if (SetupApiWrapper.SetupAPI.CM_Reenumerate_DevNode(_devInst, 0) != 0)
            {
                Log(ReportLevel.Error, String.Format(Properties.Resources.ErrorScanForChanges, "CM_Reenumerate_DevNode"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the user answers No in interactive mode. Any exception, such as
        /// one for a service that is not installed, falls through to true. WaitForStatus is given
        /// no timeout, so a service that never stops blocks the work.
        /// </summary>
        private bool StopService(String serviceName, String displayName)
        {
            try
            {
                ServiceController receiverService = new ServiceController(serviceName);
                if (receiverService == null)
                    return true;

                // A stop already in progress is awaited without asking the user.
                if (receiverService.Status == ServiceControllerStatus.StopPending)
                {
                    Log(ReportLevel.Info, String.Format(Properties.Resources.WaitingServiceStop, displayName));
                    receiverService.WaitForStatus(ServiceControllerStatus.Stopped);
                    return true;
                }

                if (receiverService.Status != ServiceControllerStatus.Stopped)
                {
                    if (!bAutorun)
                    {
                        switch (MessageBox.Show(String.Format(Properties.Resources.ServiceRunningText, displayName),
                                                String.Format(Properties.Resources.ServiceRunningCaption, displayName),
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Warning))
                        {
                            case DialogResult.Yes:
                                Log(ReportLevel.Info, String.Format(Properties.Resources.StoppingService, displayName));
                                receiverService.Stop();
                                receiverService.WaitForStatus(ServiceControllerStatus.Stopped);
                                Log(ReportLevel.Info, String.Format(Properties.Resources.StoppedService, displayName));
                                return true;

                            default:
                                return false;
                        }
                    }
                    else
                    {
                        Log(ReportLevel.Info, String.Format(Properties.Resources.StoppingService, displayName));
                        receiverService.Stop();
                        receiverService.WaitForStatus(ServiceControllerStatus.Stopped);
                        Log(ReportLevel.Info, String.Format(Properties.Resources.StoppedService, displayName));
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // service not found, so continue installation
            }
            return true;
        }

        // IDisposable
        public void Dispose()
        {
            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
            }
        }
    }
}
