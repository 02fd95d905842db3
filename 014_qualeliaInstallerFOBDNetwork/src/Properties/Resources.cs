/*
 * Gives typed, read-only access to the strings and two bitmaps stored in the assembly's embedded
 * Resources resource, with each property fetching its entry by a fixed key. All lookups go through
 * one lazily created ResourceManager and use the Culture set here, so one static setting decides
 * the language of every text. Nothing is cached beyond the manager: each property read asks the
 * manager again.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.Installer.FOBDNetwork.Properties
{
    /// <summary>
    /// The texts and pictures of Resources.resx, looked up by name.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Holds the manager once it has been built and stays null until the first lookup.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Every lookup in the class passes through this getter, so the manager is built on the
        /// first property read of any kind.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("qualelia.Installer.FOBDNetwork.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, the ResourceManager falls back to the current thread's UI culture; setting it
        /// forces one language for all texts.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        private static string Get(string name)
        {
            // Returns null when no entry has this name in the chosen culture or its fallbacks, so
            // a mistyped key shows up as a null text and not as an exception.
            return ResourceManager.GetString(name, Culture);
        }

        private static Bitmap GetBitmap(string name)
        {
            // The cast throws if the entry exists but is not a Bitmap; a missing entry yields
            // null.
            return (Bitmap)ResourceManager.GetObject(name, Culture);
        }

        /// <summary>
        /// Each key literal must match the entry name in Resources.resx exactly, case included;
        /// only the literal is looked up, and the property name plays no part in it.
        /// </summary>
        internal static string Abort { get { return Get("Abort"); } }
        internal static string DebugFormat { get { return Get("DebugFormat"); } }
        internal static string DriverUpdateRequired { get { return Get("DriverUpdateRequired"); } }
        /// <summary>
        /// Image entries go through GetBitmap and not Get, because GetString throws
        /// InvalidOperationException when the entry is not a string.
        /// </summary>
        internal static Bitmap error { get { return GetBitmap("error"); } }
        internal static string ErrorDeleteOEMInf { get { return Get("ErrorDeleteOEMInf"); } }
        internal static string ErrorDevInfoSet { get { return Get("ErrorDevInfoSet"); } }
        internal static string ErrorDevUninstall { get { return Get("ErrorDevUninstall"); } }
        internal static string ErrorFormat { get { return Get("ErrorFormat"); } }
        internal static string ErrorINFParseManufact { get { return Get("ErrorINFParseManufact"); } }
        internal static string ErrorINFParseVersion { get { return Get("ErrorINFParseVersion"); } }
        internal static string ErrorInfParsingDevices { get { return Get("ErrorInfParsingDevices"); } }
        internal static string ErrorIpAddressNotSet { get { return Get("ErrorIpAddressNotSet"); } }
        internal static string ErrorNoINF { get { return Get("ErrorNoINF"); } }
        internal static string ErrorRegAccessIPGeneral { get { return Get("ErrorRegAccessIPGeneral"); } }
        internal static string ErrorRegAccessIPItfId { get { return Get("ErrorRegAccessIPItfId"); } }
        internal static string ErrorRetrievingIPProps { get { return Get("ErrorRetrievingIPProps"); } }
        internal static string ErrorRetrievingNetwItfs { get { return Get("ErrorRetrievingNetwItfs"); } }
        internal static string ErrorRetrievingUnicastAddr { get { return Get("ErrorRetrievingUnicastAddr"); } }
        internal static string ErrorSettingConnectionIDNetsh { get { return Get("ErrorSettingConnectionIDNetsh"); } }
        internal static string ErrorSettingConnectionIDWMI { get { return Get("ErrorSettingConnectionIDWMI"); } }
        internal static string ErrorSettingNetshIP { get { return Get("ErrorSettingNetshIP"); } }
        internal static string ErrorSettingWMIIP { get { return Get("ErrorSettingWMIIP"); } }
        internal static string ErrorSetupCopyOEMInf { get { return Get("ErrorSetupCopyOEMInf"); } }
        internal static string ErrorUpdatePnP { get { return Get("ErrorUpdatePnP"); } }
        /// <summary>
        /// Info, Warning and Error texts are plain entries like the rest; the class itself attaches
        /// no report level to them.
        /// </summary>
        internal static string InfoAlreadyInstalled { get { return Get("InfoAlreadyInstalled"); } }
        internal static string InfoConnectionRenamed { get { return Get("InfoConnectionRenamed"); } }
        internal static string InfoDeleteOEMInfSuccess { get { return Get("InfoDeleteOEMInfSuccess"); } }
        internal static string InfoDevFound { get { return Get("InfoDevFound"); } }
        internal static string InfoDevUninstallSuccess { get { return Get("InfoDevUninstallSuccess"); } }
        internal static string InfoIpAddressKept { get { return Get("InfoIpAddressKept"); } }
        internal static string InfoIpAddressSet { get { return Get("InfoIpAddressSet"); } }
        internal static string InfoNoDevsUninstalled { get { return Get("InfoNoDevsUninstalled"); } }
        internal static string InfoUninstallDevs { get { return Get("InfoUninstallDevs"); } }
        internal static string Install { get { return Get("Install"); } }
        internal static string InstallSuccess { get { return Get("InstallSuccess"); } }
        internal static string InstallUnsuccess { get { return Get("InstallUnsuccess"); } }
        internal static string InterfaceIDNull { get { return Get("InterfaceIDNull"); } }
        internal static string KeepDriverPackage { get { return Get("KeepDriverPackage"); } }
        internal static string LookingForDevice { get { return Get("LookingForDevice"); } }
        internal static string MutexFailCaption { get { return Get("MutexFailCaption"); } }
        internal static string MutexFailText { get { return Get("MutexFailText"); } }
        /// <summary>
        /// The second of only two image entries; error and ok are the only properties that return a
        /// Bitmap.
        /// </summary>
        internal static Bitmap ok { get { return GetBitmap("ok"); } }
        internal static string Quit { get { return Get("Quit"); } }
        internal static string RebootCaption { get { return Get("RebootCaption"); } }
        internal static string RebootRequired { get { return Get("RebootRequired"); } }
        internal static string ResExtractFailed { get { return Get("ResExtractFailed"); } }
        internal static string StartupInfo { get { return Get("StartupInfo"); } }
        internal static string Uninstall { get { return Get("Uninstall"); } }
        internal static string UninstallOptionsCaption { get { return Get("UninstallOptionsCaption"); } }
        internal static string UninstallSuccess { get { return Get("UninstallSuccess"); } }
        internal static string UninstallUnsuccess { get { return Get("UninstallUnsuccess"); } }
        internal static string UnsupportedOS { get { return Get("UnsupportedOS"); } }
        internal static string UserAbortInstall { get { return Get("UserAbortInstall"); } }
        internal static string UserAbortUninstall { get { return Get("UserAbortUninstall"); } }
        internal static string WarningDescriptionImperfectMatch { get { return Get("WarningDescriptionImperfectMatch"); } }
        internal static string WarningDHCPEnabled { get { return Get("WarningDHCPEnabled"); } }
        internal static string WarningFOBDItfNotFound { get { return Get("WarningFOBDItfNotFound"); } }
        internal static string WarningFormat { get { return Get("WarningFormat"); } }
        internal static string WarningIPAlreadyInUse { get { return Get("WarningIPAlreadyInUse"); } }
        /// <summary>
        /// A new resx entry is reached the same way: a property whose key literal is passed to Get
        /// or GetBitmap.
        /// </summary>
        internal static string WarningNoMoreItems { get { return Get("WarningNoMoreItems"); } }
    }
}
