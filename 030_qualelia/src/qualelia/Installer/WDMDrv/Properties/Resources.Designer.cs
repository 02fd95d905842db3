using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.Installer.WDMDrv.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("qualelia.Installer.WDMDrv.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string name)
        {
            return ResourceManager.GetString(name, resourceCulture);
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }

        internal static string Abort { get { return Get("Abort"); } }
        internal static string AbortConfirm { get { return Get("AbortConfirm"); } }
        internal static string AddingDriverPackage { get { return Get("AddingDriverPackage"); } }
        internal static string CheckingVersions { get { return Get("CheckingVersions"); } }
        internal static string DebugFormat { get { return Get("DebugFormat"); } }
        internal static string DiffVersionInstalled { get { return Get("DiffVersionInstalled"); } }
        internal static string DriverUpdateRequired { get { return Get("DriverUpdateRequired"); } }
        internal static Bitmap error { get { return GetBitmap("error"); } }
        internal static string ErrorCertificate { get { return Get("ErrorCertificate"); } }
        internal static string ErrorCleaningDeviceMap { get { return Get("ErrorCleaningDeviceMap"); } }
        internal static string ErrorCopyingFilesToDriverPackage { get { return Get("ErrorCopyingFilesToDriverPackage"); } }
        internal static string ErrorCopyingToSystem32 { get { return Get("ErrorCopyingToSystem32"); } }
        internal static string ErrorDeleteOEMInfGeneral { get { return Get("ErrorDeleteOEMInfGeneral"); } }
        internal static string ErrorDeleteOEMInfInUse { get { return Get("ErrorDeleteOEMInfInUse"); } }
        internal static string ErrorDetermineDriverVersion { get { return Get("ErrorDetermineDriverVersion"); } }
        internal static string ErrorDevInfoSet { get { return Get("ErrorDevInfoSet"); } }
        internal static string ErrorDevUninstall { get { return Get("ErrorDevUninstall"); } }
        internal static string ErrorEventLogRegister { get { return Get("ErrorEventLogRegister"); } }
        internal static string ErrorExtractingResources { get { return Get("ErrorExtractingResources"); } }
        internal static string ErrorFormat { get { return Get("ErrorFormat"); } }
        internal static string ErrorGeneric { get { return Get("ErrorGeneric"); } }
        internal static string ErrorGenericRemove { get { return Get("ErrorGenericRemove"); } }
        internal static string ErrorInfNoQualeliaManufacturer { get { return Get("ErrorInfNoQualeliaManufacturer"); } }
        internal static string ErrorINFParseManufact { get { return Get("ErrorINFParseManufact"); } }
        internal static string ErrorINFParseVersion { get { return Get("ErrorINFParseVersion"); } }
        internal static string ErrorInfParsingDevices { get { return Get("ErrorInfParsingDevices"); } }
        internal static string ErrorInfVersionMismatch { get { return Get("ErrorInfVersionMismatch"); } }
        internal static string ErrorNoINF { get { return Get("ErrorNoINF"); } }
        internal static string ErrorOpeningDeviceMap { get { return Get("ErrorOpeningDeviceMap"); } }
        internal static string ErrorScanForChanges { get { return Get("ErrorScanForChanges"); } }
        internal static string ErrorSetupCopyOEMInf { get { return Get("ErrorSetupCopyOEMInf"); } }
        internal static string ErrorUpdatePnP { get { return Get("ErrorUpdatePnP"); } }
        internal static string FobUsbDriver { get { return Get("FobUsbDriver"); } }
        internal static string InfoAddDriverPackage { get { return Get("InfoAddDriverPackage"); } }
        internal static string InfoAlreadyInstalled { get { return Get("InfoAlreadyInstalled"); } }
        internal static string InfoCopyingDriverToSystem32 { get { return Get("InfoCopyingDriverToSystem32"); } }
        internal static string InfoDeleteOEMInfSuccess { get { return Get("InfoDeleteOEMInfSuccess"); } }
        internal static string InfoDeletingDeviceMapKey { get { return Get("InfoDeletingDeviceMapKey"); } }
        internal static string InfoDeletingPreviousDriver { get { return Get("InfoDeletingPreviousDriver"); } }
        internal static string InfoDevFound { get { return Get("InfoDevFound"); } }
        internal static string InfoDevUninstallSuccess { get { return Get("InfoDevUninstallSuccess"); } }
        internal static string InfoGenericRemove { get { return Get("InfoGenericRemove"); } }
        internal static string InfoHWInstallStart { get { return Get("InfoHWInstallStart"); } }
        internal static string InfoInstallingCertificate { get { return Get("InfoInstallingCertificate"); } }
        internal static string InfoNoDevsUninstalled { get { return Get("InfoNoDevsUninstalled"); } }
        internal static string InfoOEMFound { get { return Get("InfoOEMFound"); } }
        internal static string InfoOpeningINF { get { return Get("InfoOpeningINF"); } }
        internal static string InfoPackageNotFound { get { return Get("InfoPackageNotFound"); } }
        internal static string InfoRemovePackage { get { return Get("InfoRemovePackage"); } }
        internal static string InfoScanForChanges { get { return Get("InfoScanForChanges"); } }
        internal static string InfoUninstallDevs { get { return Get("InfoUninstallDevs"); } }
        internal static string Install { get { return Get("Install"); } }
        internal static string InstallDriverFinished { get { return Get("InstallDriverFinished"); } }
        internal static string InstallDriverStart { get { return Get("InstallDriverStart"); } }
        internal static string InstallerFinishedError { get { return Get("InstallerFinishedError"); } }
        internal static string InstallerFinishedOK { get { return Get("InstallerFinishedOK"); } }
        internal static string InstallSuccess { get { return Get("InstallSuccess"); } }
        internal static string InstallUnsuccess { get { return Get("InstallUnsuccess"); } }
        internal static string LookingForDevice { get { return Get("LookingForDevice"); } }
        internal static string MutexFailCaption { get { return Get("MutexFailCaption"); } }
        internal static string MutexFailText { get { return Get("MutexFailText"); } }
        internal static string NoPreviousVersion { get { return Get("NoPreviousVersion"); } }
        internal static Bitmap ok { get { return GetBitmap("ok"); } }
        internal static string OperationNotSupportedBeforeWin7 { get { return Get("OperationNotSupportedBeforeWin7"); } }
        internal static string PciDriver { get { return Get("PciDriver"); } }
        internal static string Quit { get { return Get("Quit"); } }
        internal static string RebootCaption { get { return Get("RebootCaption"); } }
        internal static string RebootRequired { get { return Get("RebootRequired"); } }
        internal static string RebootUninstallRequired { get { return Get("RebootUninstallRequired"); } }
        internal static string ResExtractFailed { get { return Get("ResExtractFailed"); } }
        internal static string SameVersionInstalled { get { return Get("SameVersionInstalled"); } }
        internal static string ServiceRunningCaption { get { return Get("ServiceRunningCaption"); } }
        internal static string ServiceRunningText { get { return Get("ServiceRunningText"); } }
        internal static string StartupInfo { get { return Get("StartupInfo"); } }
        internal static string StoppedService { get { return Get("StoppedService"); } }
        internal static string StoppingService { get { return Get("StoppingService"); } }
        internal static string TempPathFailed { get { return Get("TempPathFailed"); } }
        internal static string Uninstall { get { return Get("Uninstall"); } }
        internal static string UninstallDriverFinished { get { return Get("UninstallDriverFinished"); } }
        internal static string UninstallDriverStart { get { return Get("UninstallDriverStart"); } }
        internal static string UninstallSuccess { get { return Get("UninstallSuccess"); } }
        internal static string UninstallUnsuccess { get { return Get("UninstallUnsuccess"); } }
        internal static string UnsupportedOS { get { return Get("UnsupportedOS"); } }
        internal static string UserAbortInstall { get { return Get("UserAbortInstall"); } }
        internal static string UserAbortUninstall { get { return Get("UserAbortUninstall"); } }
        internal static string WaitingServiceStop { get { return Get("WaitingServiceStop"); } }
        internal static Bitmap warning { get { return GetBitmap("warning"); } }
        internal static string WarningDeleteOEMInfNotInstalled { get { return Get("WarningDeleteOEMInfNotInstalled"); } }
        internal static string WarningEmptyInstallPath { get { return Get("WarningEmptyInstallPath"); } }
        internal static string WarningFormat { get { return Get("WarningFormat"); } }
        internal static string WarningNoMoreItems { get { return Get("WarningNoMoreItems"); } }
        internal static string WarningRegistryExcludeibaHW { get { return Get("WarningRegistryExcludeibaHW"); } }
        internal static string WarningRegistryExcludeibaHWSet { get { return Get("WarningRegistryExcludeibaHWSet"); } }
    }
}
