/*
 * Prepares one driver package for installation or removal. The constructor extracts the INF, SYS,
 * CAT and extra files from embedded resources into the temp folder, parses the INF into
 * newParsedInf and records the version of any driver already in the system drivers folder.
 * NeedsUpdate compares those two versions, and ContainsDevice matches device ID strings against
 * the INF's device list. Install passes each active INF device ID to SetupAPI and, when no device
 * was updated, stages the package in the install path through AddDriverPackage. Uninstall removes
 * matching devices in two device-list sweeps and then runs CleanupOldStuff, which AddDriverPackage
 * also calls; logging, progress and cancellation all go through the shared Installer.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

using System.Collections.Generic;

using SetupApiWrapper;
using qualelia.Installer.WDMDrv.Properties;

namespace qualelia.Installer.WDMDrv
{
    /// <summary>
    /// Every public operation reads newParsedInf and the file paths fixed by the constructor, so an
    /// instance is usable only after construction has succeeded; a failed step throws instead of
    /// leaving a half-built object.
    /// </summary>
    class DriverPackage
    {
        #region members

        public bool Requested = true;


        /// <summary>
        /// Shared sink for log lines, progress values and the cancellation flag, and the source of
        /// OSVersion and InstallPath.
        /// </summary>
        Installer installer;
        DriverPackageFiles driverFiles = null;

        string infFilePath;
        string sysFilePath;
        string catFilePath;
        /// <summary>
        /// The constructor may replace this with the legacy-named path; AddDriverPackage copies the
        /// new SYS here and CleanupOldStuff deletes whatever is here.
        /// </summary>
        string winSysFilePath; // where the driver is installed, e.g. C:\Windows\System32\Drivers\qualeliaWDMDrv.sys

        /// <summary>
        /// Folder that receives every extracted resource; AddDriverPackage copies the extra files
        /// from here under their Item2 names.
        /// </summary>
        string tempPath;

        string displayName;

        /// <summary>
        /// Stays null when no driver file exists or its file version can't be read or parsed, which
        /// NeedsUpdate treats as a first install.
        /// </summary>
        System.Version oldSysVersion;
        /// <summary>
        /// Built once from the extracted INF; its Devices list carries the Active flags that
        /// Install and Uninstall rewrite on each run.
        /// </summary>
        ParsedInf newParsedInf;

        public bool Active;
        /// <summary>
        /// Substring filter on INF device IDs: when set, only IDs containing it are marked active,
        /// e.g. filter VEN_12 keeps PCI\VEN_12&amp;DEV_3 and skips PCI\VEN_45&amp;DEV_3; null or
        /// empty activates every device.
        /// </summary>
        public string VendorIdFilter;

        #endregion

        #region construction

        /// <summary>
        /// Throws with a resource message when driverFiles is null, when the temp folder can't be
        /// found, when any resource fails to extract or when the INF provider differs from the
        /// expected string.
        /// </summary>
        public DriverPackage(DriverPackageFiles driverFiles, string displayName, Installer installer)
        {
            this.driverFiles = driverFiles;
            this.installer = installer;
            this.displayName = displayName;

            // Must come before the path setup below, which dereferences driverFiles.
            if (driverFiles == null)
            {
                throw new Exception(Resources.UnsupportedOS);
            }

            winSysFilePath = Path.Combine(Environment.SystemDirectory, "drivers", driverFiles.SysDestinationName);


            // If no file is here, the legacy basename is tried, but only for packages whose SYS
            // name starts with the PCI driver prefix; other packages keep this path.
            if (File.Exists(winSysFilePath))
            {
                try
                {
                    // Version.TryParse leaves oldSysVersion null on a missing or unparsable
                    // FileVersion, and the catch turns read errors into the same null, so an
                    // unreadable file looks like no previous driver.
                    Version.TryParse(FileVersionInfo.GetVersionInfo(winSysFilePath).FileVersion, out oldSysVersion);
                }
                catch (Exception)
                { }
            }
            else if (driverFiles.SysDestinationName.StartsWith("qualeliaWDMDrv"))
            {
                // maybe uses legacy driver naming convention (pre Vista) --> check for that filename also

                winSysFilePath = Path.Combine(Environment.SystemDirectory, "drivers", driverFiles.GetLegacyPciDriverBasename(installer.OSVersion) + ".sys");
                // winSysFilePath keeps the legacy path even when this file is also absent, so
                // later copies and deletes target the legacy name in that case.
                if (File.Exists(winSysFilePath))
                {
                    try
                    {
                        Version.TryParse(FileVersionInfo.GetVersionInfo(winSysFilePath).FileVersion, out oldSysVersion);
                    }
                    catch (Exception)
                    { }
                }
            }

            // A thrown error and an empty result both end in the same TempPathFailed exception
            // below, because the catch maps errors to an empty string.
            try
            {
                tempPath = Path.GetTempPath();
            }
            catch (Exception)
            {
                tempPath = "";
            }
            if (String.IsNullOrEmpty(tempPath))
            {
                throw new Exception(Resources.TempPathFailed);
            }

            // Every resource name gets the "Driver." prefix, and each file lands in the temp
            // folder under its destination name; infFilePath is the path Install later passes to
            // SetupAPI.
            infFilePath = Path.Combine(tempPath, driverFiles.InfDestinationName);
            if (!Program.ExtractResource("Driver." + driverFiles.InfResourceName, infFilePath))
            {
                throw new Exception(String.Format(Resources.ResExtractFailed, "Driver." + driverFiles.InfResourceName));
            }
            sysFilePath = Path.Combine(tempPath, driverFiles.SysDestinationName);
            if (!Program.ExtractResource("Driver." + driverFiles.SysResourceName, sysFilePath))
            {
                throw new Exception(String.Format(Resources.ResExtractFailed, "Driver."  + driverFiles.SysResourceName));
            }
            catFilePath = Path.Combine(tempPath, driverFiles.CatDestinationName);
            if (!Program.ExtractResource("Driver." + driverFiles.CatResourceName, catFilePath))
            {
                throw new Exception(String.Format(Resources.ResExtractFailed, "Driver." + driverFiles.CatResourceName));
            }
            // Extra files are extracted in order, and the first one that fails aborts construction
            // with its resource name in the message.
            if (driverFiles.OtherFiles != null)
            {
                foreach (Tuple<string, string> tup in driverFiles.OtherFiles)
                {
                    if (!Program.ExtractResource("Driver." + tup.Item1, Path.Combine(tempPath, tup.Item2)))
                    {
                        throw new Exception(String.Format(Resources.ResExtractFailed, "Driver." + tup.Item1));
                    }
                }
            }
            // The parse happens while the InfFile is open; the using block then disposes it, so
            // all later code works only from newParsedInf. The bool passes whether the OS is
            // 64-bit.
            using (InfFile inf = new InfFile(infFilePath))
            {
                newParsedInf = new ParsedInf(inf, Environment.Is64BitOperatingSystem);
            }

            // Exact, case-sensitive match of the INF Provider against a fixed name; any other INF,
            // including one with no Provider, stops construction.
            if (newParsedInf.Provider != "qualelia AG")
            {
                throw new Exception(Resources.ErrorInfNoQualeliaManufacturer);
            }
        }

        #endregion

        #region properties

        public string DisplayName
        {
            get { return displayName; }
        }

        public string OldSysString
        {
            get
            {
                if (oldSysVersion != null)
                {
                    return String.Format("v{0}", oldSysVersion);
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public string NewDriverString
        {
            get
            {
                if (newParsedInf != null && newParsedInf.DriverVersion != null && newParsedInf.DriverDate != DateTime.MinValue)
                {
                    return String.Format("v{0} ({1})", newParsedInf.DriverVersion, newParsedInf.DriverDate.ToShortDateString());
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        #endregion

        #region helpers

        #region version check

        /// <summary>
        /// Returns true for a first install or any version difference, including a new driver that
        /// is older, and false when the INF lacks a version or date or when the versions are equal;
        /// each outcome is logged.
        /// </summary>
        public bool NeedsUpdate()
        {
            installer.Log(ReportLevel.Info, Resources.CheckingVersions);
            // An INF without a usable version or date blocks the update rather than forcing it.
            if (newParsedInf.DriverVersion == null || newParsedInf.DriverDate == DateTime.MinValue)
            {
                installer.Log(ReportLevel.Error, Resources.ErrorDetermineDriverVersion);
                return false;
            }

            if (oldSysVersion == null)
            {
                installer.Log(ReportLevel.Info, Resources.NoPreviousVersion);
                return true;
            }
            else if (oldSysVersion != newParsedInf.DriverVersion)
            {
                installer.Log(ReportLevel.Info, Resources.DiffVersionInstalled);
                return true;
            }
            else
            {
                installer.Log(ReportLevel.Info, Resources.SameVersionInstalled);
                return false;
            }
        }

        #endregion

        #region does driver package contain device?

        /// <summary>
        /// True as soon as one input string contains any INF device ID as a substring, e.g.
        /// PCI\VEN_12&amp;DEV_3&amp;SUBSYS_9 matches INF ID PCI\VEN_12&amp;DEV_3; an empty list
        /// gives false. The comparison is case-sensitive and ignores the Active flags.
        /// </summary>
        public bool ContainsDevice(List<string> devices)
        {
            foreach (string unkDev in devices)
            {
                if (newParsedInf.Devices.Find(el => unkDev.Contains(el.DeviceID)) != null)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region install

        /// <summary>
        /// Returns Failed on the first unexpected SetupAPI error, Cancelled when the installer asks
        /// to stop between steps, and Success otherwise, even if AddDriverPackage only logged
        /// errors. bRebootRequired is only ever set to true here, so a true value from the caller
        /// survives.
        /// </summary>
        public InstallResult Install(double curProgress, double finalProgress, ref bool bRebootRequired)
        {
            installer.Log(ReportLevel.InfoTitle, String.Format(Resources.InstallDriverStart, displayName));
            installer.Log(ReportLevel.Info, Resources.InfoHWInstallStart);

            // run UpdateDriverForPlugAndPlayDevices for every device id: 
            // it will install a new driver if there are devices with that id

            // set the active flags
            if (!String.IsNullOrEmpty(VendorIdFilter))
            {
                // Flags are rewritten on every call, so a filter change between calls takes
                // effect; Uninstall repeats the same step.
                foreach (Device dev in newParsedInf.Devices)
                {
                    dev.Active = dev.DeviceID.Contains(VendorIdFilter);
                }
            }
            else
            {
                foreach (Device dev in newParsedInf.Devices)
                {
                    dev.Active = true;
                }
            }

            // Spreads progress from curProgress to finalProgress - 5 evenly over the active
            // devices, e.g. 20 to 65 with 4 active devices gives (65 - 5 - 20) / 4 = 10 per
            // device, ending at 60. The last 5 points are reserved for the package step.
            double step = (finalProgress - 5 - curProgress) / newParsedInf.ActiveDevices;
            // Stays true until a device update returns without error; only while it is true does
            // the package staging below run.
            bool bDeviceFound = true;
            foreach (Device dev in newParsedInf.Devices)
            {
                if (dev.Active)
                {
                    installer.Log(ReportLevel.Info, String.Format(Resources.LookingForDevice, dev.Description));

                    uint errorCode = 0;
                    bool bForceReboot = false;
                    // INSTALLFLAG_FORCE installs the INF driver even when the device's current
                    // driver looks as good or better; bForceReboot reports back whether this
                    // device needs a restart.
                    if (!SetupAPI.UpdateDriverForPlugAndPlayDevices(
                        IntPtr.Zero,
                        dev.DeviceID,
                        infFilePath,
                        InstallFlags.INSTALLFLAG_FORCE,
                        ref bForceReboot))
                    {
                        // The error is read right after the failed call so no other API call can
                        // overwrite the last error; a successful call leaves errorCode at 0.
                        errorCode = (uint)Marshal.GetLastWin32Error();
                    }

                    if (errorCode == 0)
                    {
                        installer.Log(ReportLevel.Info, Resources.InfoDevFound);
                        // A successful update means at least one device is present, which turns
                        // off the package staging step later.
                        bDeviceFound = false;
                        if (bForceReboot)
                            bRebootRequired = true;
                    }
                    else if (errorCode == Win32Error.ERROR_NO_MORE_ITEMS)
                    {
                        // ERROR_NO_MORE_ITEMS
                        installer.Log(ReportLevel.Warning, Resources.WarningNoMoreItems);
                    }
                    else if (errorCode == 0xE000020B)
                    {
                        // ignored, continue with the next device
                    }
                    else
                    {
                        // Any other code stops the whole install at once, leaving later devices
                        // untried and skipping the package step; the code is logged as eight hex
                        // digits, e.g. 5 gives 0x00000005.
                        installer.Log(ReportLevel.Error, String.Format(Resources.ErrorUpdatePnP, dev.Description, String.Format("0x{0:x8}", errorCode)));
                        return InstallResult.Failed;
                    }

                    // Progress advances only for active devices, including those that ended with
                    // the warning or the ignored result.
                    curProgress += step;
                    installer.Progress(curProgress);

                    // Cancellation is checked after each device, so at most one SetupAPI call runs
                    // after a stop request.
                    if (installer.CancellationPending)
                        return InstallResult.Cancelled;
                }

            }

            // Sets the exact reserved point instead of relying on the summed steps, which can
            // differ by floating-point rounding.
            installer.Progress(finalProgress - 5);

            if (installer.CancellationPending)
                return InstallResult.Cancelled;


            // copy driver in the driver package, even if device not physically present
            if (bDeviceFound && !String.IsNullOrEmpty(installer.InstallPath))
            {
                // Runs only when no device was updated above and an install path is set; its
                // failures are logged but never change the Success result.
                installer.Log(ReportLevel.Info, String.Format(Resources.AddingDriverPackage, installer.InstallPath));
                AddDriverPackage(installer.InstallPath);
            }

            // Final progress step; a cancel request seen after it still returns Cancelled even
            // though all work is done.
            installer.Progress(finalProgress);

            if (installer.CancellationPending)
                return InstallResult.Cancelled;

            installer.Log(ReportLevel.InfoTitle, String.Format(Resources.InstallDriverFinished, displayName));
            installer.Log(ReportLevel.Info, Environment.NewLine);
            return InstallResult.Success;
        }

        /// <summary>
        /// copies the driver files to install path
        /// preinstalls driver in driver package
        /// cleans up old stuff
        /// </summary>
        private void AddDriverPackage(string installPath)
        {
            // The order matters: files are copied to the install path first, then CleanupOldStuff
            // removes earlier copies, then SetupCopyOEMInf stages the INF from the install path,
            // and last the SYS goes to the system drivers folder. Running cleanup after staging
            // could let its catalog scan match and delete the package just staged.
            installer.Log(ReportLevel.Info, Resources.InfoAddDriverPackage);

            // Repeats the check Install makes, so a direct call with an empty path only logs a
            // warning.
            if (String.IsNullOrEmpty(installPath))
            {
                installer.Log(ReportLevel.Warning, Resources.WarningEmptyInstallPath);
                return;
            }

            try
            {
                // A creation failure reuses the empty-path warning and returns before anything is
                // copied or cleaned up.
                Directory.CreateDirectory(installPath);
            }
            catch (Exception)
            {
                installer.Log(ReportLevel.Warning, Resources.WarningEmptyInstallPath);
                return;
            }

            // copy files to driverpath
            try
            {
                // Overwrite is enabled so rerunning the installer replaces files left by an
                // earlier run; the first failed copy skips the remaining copies, the cleanup and
                // the staging.
                File.Copy(infFilePath, Path.Combine(installPath, driverFiles.InfDestinationName), true);
                File.Copy(sysFilePath, Path.Combine(installPath, driverFiles.SysDestinationName), true);
                File.Copy(catFilePath, Path.Combine(installPath, driverFiles.CatDestinationName), true);
                // OtherFiles may be null, in which case there are no other files to copy.
                if (driverFiles.OtherFiles != null)
                {
                    foreach (Tuple<string, string> tup in driverFiles.OtherFiles)
                    {
                        // Extra files are copied under their Item2 name, the same name they were
                        // given when extracted to the temp folder.
                        File.Copy(Path.Combine(tempPath, tup.Item2), Path.Combine(installPath, tup.Item2), true);
                    }
                }
            }
            catch (Exception ex)
            {
                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorCopyingFilesToDriverPackage, ex.Message));
                return;
            }

            // cleanup 
            installer.Log(ReportLevel.Info, Resources.InfoDeletingPreviousDriver);
            // Its result is not checked, so staging goes ahead even when the Windows folder lookup
            // failed.
            CleanupOldStuff();

            // install driver package
            if (!SetupAPI.SetupCopyOEMInf(Path.Combine(installPath, driverFiles.InfDestinationName),
                null, OemSourceMediaType.SPOST_PATH, 0,
                null, 0, IntPtr.Zero, null))
            {
                // SPOST_PATH records the install path as the package source; on failure the SYS is
                // not copied to the system folder either.
                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorSetupCopyOEMInf, Marshal.GetLastWin32Error()));
                return;
            }

            // copy driver to win system dir
            installer.Log(ReportLevel.Info, Resources.InfoCopyingDriverToSystem32);
            try
            {
                // Overwrites any driver at winSysFilePath, which cleanup has just deleted; a
                // failure is logged and the method still returns normally.
                File.Copy(sysFilePath, winSysFilePath, true);
            }
            catch (Exception ex)
            {
                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorCopyingToSystem32, ex.Message));
            }
        }

        #endregion

        #region cleanup

        /// <summary>
        /// remove the driver files from (Windows dir)/Inf, also removed the driver files from (Windows dir)/system/drivers
        /// </summary>
        public bool CleanupOldStuff()
        {
            /* Win7_32,amd64: Path: C:\Windows\inf  filenames: xyz.inf, xyz.pnf 
             * Win8.1_32,amd64: Path: C:\Windows\inf  filenames: xyz.inf */
            string infpath = null;
            // Works in three independent steps, each with its own error handling: delete our INF
            // from the Windows Inf folder, delete the installed SYS, then uninstall every OEM*.INF
            // whose CatalogFile names our catalog. Returns false only when the Windows folder
            // can't be resolved; otherwise true, even if deletions failed.
            try
            {
                infpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Inf");
            }
            catch (Exception)
            {
                return false;
            }

            // This local hides the field of the same name, so the temp copy of the INF is never
            // touched here.
            string infFilePath = Path.Combine(infpath, driverFiles.InfDestinationName);

            // remove the classic copy of the inf file, maybe exists from previous versions
            try
            {
                // Only a file literally named after our INF is removed; packages staged by
                // SetupCopyOEMInf get OEM names and are handled by the scan below.
                if (File.Exists(infFilePath))
                {
                    installer.Log(ReportLevel.Info, String.Format(Resources.InfoGenericRemove, infFilePath));
                    File.Delete(infFilePath);
                }
            }
            catch (Exception ex)
            {
                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorGenericRemove, infFilePath, ex.Message));
            }

            // delete the driver from win system dir
            try
            {
                // Whatever winSysFilePath points to is deleted, which may be the legacy-named file
                // chosen in the constructor.
                if (File.Exists(winSysFilePath))
                {
                    installer.Log(ReportLevel.Info, String.Format(Resources.InfoGenericRemove, winSysFilePath));
                    File.Delete(winSysFilePath);
                }
            }
            catch (Exception ex)
            {
                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorGenericRemove, winSysFilePath, ex.Message));
            }

            // Counts matched packages, including ones whose uninstall later fails, only to log
            // when none were found.
            int found = 0;
            /* remove any old driver packages that reference our driver's cat regardless of them being ours or not
             */
            try
            {
                // An exception anywhere in the scan, e.g. an unreadable folder or a throwing
                // InfFile, ends the whole scan silently and leaves later files unchecked.
                String[] files = Directory.GetFiles(infpath, "OEM*.INF");
                foreach (string inf in files)
                {
                    using (InfFile iFile = new InfFile(inf))
                    {
                        // INF files that fail to open or lack a Version section are skipped
                        // without logging.
                        uint error = iFile.Open();
                        if (error != 0)
                            continue;
                        InfLine line = iFile.FindFirstLine("Version");
                        if (line == null)
                            continue;
                        string catalogFile = "";
                        // optimally, only entry is: CatalogFile = path
                        while (line.FindNextLine() == 0)
                        {
                            // Walks the lines after the one FindFirstLine returned while
                            // FindNextLine returns 0, and stops at the first key starting with
                            // CatalogFile whose value reads; the prefix match also accepts keys
                            // such as CatalogFile.NTamd64.
                            if (line.GetString(0, out string key) == 0 && key.StartsWith("CatalogFile"))
                            {
                                if (line.GetString(1, out catalogFile) == 0)
                                    break;
                            }
                        }
                        // Case-insensitive comparison of the catalog value with our CAT file name,
                        // e.g. x.CAT matches x.cat; an INF with no catalog entry keeps the empty
                        // string and never matches.
                        if (String.Compare(catalogFile, driverFiles.CatDestinationName, true) != 0)
                            continue;

                        installer.Log(ReportLevel.Info, String.Format(Resources.InfoOEMFound, inf));
                        found++;
                        DeleteDriverPackage(inf);
                    }
                }
            }
            catch (Exception)
            { }

            if (found == 0)
            {
                installer.Log(ReportLevel.Info, Resources.InfoPackageNotFound);
            }

            return true;
        }


        #endregion

        #region helpers

        // deletes the specified driver package
        private void DeleteDriverPackage(string infPath)
        {
            // SetupUninstallOEMInf takes only the file name, e.g. C:\Windows\Inf\oem12.inf becomes
            // oem12.inf; if GetFileName throws, the method does nothing.
            string infName = null;

            try
            {
                infName = Path.GetFileName(infPath);
            }
            catch (Exception) { }

            if (infName == null)
                return;

            // uninstall the inf
            if (!SetupAPI.SetupUninstallOEMInf(infName, SetupUOInfFlags.SUOI_FORCEDELETE, IntPtr.Zero))
            {
                uint errorCode = (uint)Marshal.GetLastWin32Error();
                // This result is logged with the in-use message and leaves the INF and its PNF
                // untouched.
                if (errorCode == 0xE000023D)
                {
                    installer.Log(ReportLevel.Error, String.Format(Resources.ErrorDeleteOEMInfInUse, infName));
                    return;
                }
                else if (errorCode == 0xE000023C)
                {
                    // this is not an error, can continue
                    installer.Log(ReportLevel.Warning, String.Format(Resources.WarningDeleteOEMInfNotInstalled, infName));
                    try
                    {
                        // For this result the files are removed by hand, the INF first and then
                        // its PNF, each failure logged separately so one doesn't block the other.
                        File.Delete(infPath);
                    }
                    catch (Exception ex)
                    {
                        installer.Log(ReportLevel.Error, String.Format(Resources.ErrorGenericRemove, infPath, ex.Message));
                    }
                    // ChangeExtension swaps only the extension, e.g. oem12.inf becomes oem12.PNF;
                    // the File.Exists check keeps a missing PNF from being an error.
                    string pnfPath = Path.ChangeExtension(infPath, "PNF");
                    // also check for PnF file and remove it
                    try
                    {
                        if (File.Exists(pnfPath))
                            File.Delete(pnfPath);
                    }
                    catch (Exception ex)
                    {
                        installer.Log(ReportLevel.Error, String.Format(Resources.ErrorGenericRemove, pnfPath, ex.Message));
                    }
                }
                else
                {
                    // Other codes are logged in decimal and leave the files in place.
                    installer.Log(ReportLevel.Error, String.Format(Resources.ErrorDeleteOEMInfGeneral, infName, errorCode));
                    return;
                }
            }
            else
            {
                installer.Log(ReportLevel.Info, String.Format(Resources.InfoDeleteOEMInfSuccess, infName));
            }
        }

        #endregion

        #region uninstall

        /// <summary>
        /// Returns Success unless cancelled at the midpoint check, even when no device was removed
        /// or cleanup failed. osVersion selects which SetupAPI removal call is used for each
        /// matched device.
        /// </summary>
        public InstallResult Uninstall(int osVersion, double curProgress, double finalProgress, ref bool bRebootRequired)
        {
            installer.Log(ReportLevel.InfoTitle, String.Format(Resources.UninstallDriverStart, displayName));


            // remove devices from device manager
            IntPtr diSet;

            // Summed over both sweeps and used only to log when nothing was removed.
            int removed = 0;

            // Two sweeps over different device lists; each list is built, walked and destroyed
            // within one pass, and a failed list build only skips that pass.
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    // First sweep: class-specific. This finds instances of devices that have
                    // already been removed or only modeled in the INF, which is typical when 
                    // drivers are replaced or removed.
                    Guid qualeliaClassGUID = Installer.qualeliaClassGUID;
                   // Flags 0, without DIGCF_PRESENT, ask for every device registered in the class,
                   // not only the ones currently attached.
                   diSet = SetupAPI.SetupDiGetClassDevs(
                      ref qualeliaClassGUID,
                      IntPtr.Zero,
                      IntPtr.Zero,
                      0);
                }
                else if (i == 1)
                {
                    // Second sweep: present and hidden devices according to SetupAPI
                    diSet = SetupAPI.SetupDiGetClassDevs(
                      IntPtr.Zero,
                      IntPtr.Zero,
                      IntPtr.Zero,
                      Digcf.DIGCF_ALLCLASSES);
                }
                else
                    continue; // never happens

                // A null handle only skips this sweep; the other sweep and the cleanup still run.
                if (diSet == IntPtr.Zero)
                {
                    installer.Log(ReportLevel.Error, Resources.ErrorDevInfoSet);
                    continue;
                }

                // prepare device information entry
                SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                devInfo.DevInst = 0;
                devInfo.ClassGuid = Guid.Empty;

                devInfo.Reserved = UIntPtr.Zero;

                // iterate over devices in dev info list
                uint devIndex = 0;

                // Active flags are recomputed in each sweep with the same rule as Install, so only
                // devices passing the filter are removed.
                if (!String.IsNullOrEmpty(VendorIdFilter))
                {
                    foreach (Device dev in newParsedInf.Devices)
                    {
                        dev.Active = dev.DeviceID.Contains(VendorIdFilter);
                    }
                }
                else
                {
                    foreach (Device dev in newParsedInf.Devices)
                    {
                        dev.Active = true;
                    }
                }

                // in case the device has already been removed
                StringBuilder sId = new StringBuilder(200);

                // SetupDiEnumDeviceInfo returns false at the end of the list or on error, which
                // ends the walk; devIndex advances before any other work so every device is
                // visited once.
                while (SetupAPI.SetupDiEnumDeviceInfo(diSet, devIndex, ref devInfo))
                {
                    devIndex++;

                    // get the device ID of the device
                    // for some reason this only retrieves the ID for new PciDrv on Win10
                    // for the old driver on Win10 and all drivers on Vista and lower
                    // the ID is retrieved by SetupDiGetDeviceProperty
                    SetupAPI.CM_Get_Device_ID(devInfo.DevInst, sId, sId.Capacity, 0); // 0 = CM_Get_Device_ID Flags

                    // Hardware IDs come first, then compatible IDs, so a hardware ID match wins
                    // when both would match.
                    List<string> devIDs = new List<string>();

                    List<string> devPropIDs = SetupAPI.GetDeviceProperty(diSet, ref devInfo, DiDevRegProperty.SPDRP_HARDWAREID);
                    if (devPropIDs != null)
                        devIDs.AddRange(devPropIDs);
                    devPropIDs = SetupAPI.GetDeviceProperty(diSet, ref devInfo, DiDevRegProperty.SPDRP_COMPATIBLEIDS);
                    if (devPropIDs != null)
                        devIDs.AddRange(devPropIDs);

                    Device matchedDevice = null;
                    foreach (string hwID in devIDs)
                    {
                        // Exact, case-insensitive comparison against active INF IDs only, unlike
                        // the substring test in ContainsDevice; e.g. pci\ven_12&dev_3 matches
                        // PCI\VEN_12&DEV_3 but PCI\VEN_12&DEV_3&SUBSYS_9 does not.
                        matchedDevice = newParsedInf.Devices.Find(el => el.Active && String.Compare(hwID, el.DeviceID, true) == 0);
                        if (matchedDevice != null)
                            break;
                    }

                    if (matchedDevice != null)
                    {
                        bool needReboot = false;
                        // Numeric comparison on the OsVersion enum values; lower values take the
                        // class installer route with DIF_REMOVE, all others use DiUninstallDevice.
                        if (osVersion < (int)OsVersion.W7__32_bit)
                        {
                            // only on old versions of windows we can use the following method (deprecated since Vista)
                            SP_DEVINSTALL_PARAMS devParams = new SP_DEVINSTALL_PARAMS();
                            SP_REMOVEDEVICE_PARAMS rmDevParams = new SP_REMOVEDEVICE_PARAMS();
                            // The remove parameters must be attached with
                            // SetupDiSetClassInstallParams before SetupDiCallClassInstaller runs
                            // DIF_REMOVE; the || short-circuits, so a failed first call skips the
                            // second and logs its error. Global scope with profile 0 removes the
                            // device from all hardware profiles.
                            rmDevParams.ClassInstallHeader.InstallFunction = DiFunction.DIF_REMOVE;
                            rmDevParams.Scope = DiRemovedeviceFlags.DI_REMOVEDEVICE_GLOBAL;
                            rmDevParams.HwProfile = 0;
                            if (!SetupAPI.SetupDiSetClassInstallParams(
                                diSet,
                                ref devInfo,
                                ref rmDevParams
                                )
                                || !SetupAPI.SetupDiCallClassInstaller(
                                DiFunction.DIF_REMOVE,
                                diSet,
                                ref devInfo)
                                )
                            {
                                // Removal failures are logged per device and the walk continues
                                // with the next one.
                                int errorCode = Marshal.GetLastWin32Error();
                                installer.Log(ReportLevel.Error, String.Format(Resources.ErrorDevUninstall, matchedDevice.DeviceID, errorCode));
                            }
                            else
                            {
                                removed++;
                                installer.Log(ReportLevel.Info, String.Format(Resources.InfoDevUninstallSuccess, matchedDevice.DeviceID));

                                // find out whether a reboot is required
                                if (SetupAPI.SetupDiGetDeviceInstallParams(
                                    diSet,
                                    ref devInfo,
                                    ref devParams)
                                    && (
                                    (devParams.Flags & DiFlags.DI_NEEDRESTART) != 0
                                    || (devParams.Flags & DiFlags.DI_NEEDREBOOT) != 0)
                                    )
                                {
                                    // The restart need is read from the device install params only
                                    // after a successful removal; either flag counts.
                                    needReboot = true;
                                }
                            }
                        }
                        else if (!SetupAPI.DiUninstallDevice(IntPtr.Zero, diSet, ref devInfo, 0, ref needReboot))
                        {
                            // starting with Vista, always use the new function, also on non-Vista
                            int errorCode = Marshal.GetLastWin32Error();
                            installer.Log(ReportLevel.Error, String.Format(Resources.ErrorDevUninstall, matchedDevice.DeviceID, errorCode));
                        }
                        else
                        {
                            removed++;
                            installer.Log(ReportLevel.Info, String.Format(Resources.InfoDevUninstallSuccess, matchedDevice.DeviceID));
                        }

                        // Only raises the caller's flag; a device that needs no reboot never
                        // clears it.
                        if (needReboot)
                            bRebootRequired = true;
                    }
                }
                // Destroyed in each pass; the next sweep builds its own list and does not reuse
                // this handle.
                SetupAPI.SetupDiDestroyDeviceInfoList(diSet);
            }

            if (removed == 0)
            {
                installer.Log(ReportLevel.Info, Resources.InfoNoDevsUninstalled);
            }

            // Removal covers the first half of this driver's progress range, e.g. 40 to 60 reports
            // 50; cleanup progress isn't reported.
            installer.Progress((curProgress + finalProgress) / 2);

            if (installer.CancellationPending)
                return InstallResult.Cancelled;


            // Cleanup comes after device removal; its false result for an unresolvable Windows
            // folder is ignored and Success is still returned.
            installer.Log(ReportLevel.Info, Resources.InfoRemovePackage);
            // cleanup 
            CleanupOldStuff();


            installer.Log(ReportLevel.InfoTitle, String.Format(Resources.UninstallDriverFinished, displayName));
            installer.Log(ReportLevel.Info, Environment.NewLine);

            return InstallResult.Success;
        }

        #endregion

        #endregion
    }
}
