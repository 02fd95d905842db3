using System;
using System.Linq;

namespace SetupApiWrapper
{
    /// <summary>
    /// Not flags; exactly one of these kinds of driver list is picked per call.
    /// </summary>
    public enum SpDiDriverType : int
    {
        SPDIT_NODRIVER = 0x00000000,
        SPDIT_CLASSDRIVER = 0x00000001,
        SPDIT_COMPATDRIVER = 0x00000002
    };

    /// <summary>
    /// Flags, so OLDNT and WIN4 can be combined to accept both INF styles.
    /// </summary>
    [Flags]
    public enum InfStyle : int
    {
        INF_STYLE_NONE = 0x00000000,
        INF_STYLE_OLDNT = 0x00000001,
        INF_STYLE_WIN4 = 0x00000002
    };

    /// <summary>
    /// These values are passed to SetupAPI as they stand, so they must match the native constants
    /// bit for bit.
    /// </summary>
    public enum DiCreateDeviceFlags : uint
    {
        DICD_GENERATE_ID = 0x00000001,
        DICD_INHERIT_CLASSDRVS = 0x00000002
    };

    /// <summary>
    /// Global removal and config-specific removal are separate bits; they are passed as they stand
    /// to SetupAPI.
    /// </summary>
    public enum DiRemovedeviceFlags : uint
    {
        DI_REMOVEDEVICE_GLOBAL = 0x00000001,
        DI_REMOVEDEVICE_CONFIGSPECIFIC = 0x00000002
    };

    /// <summary>
    /// Flags for the extended flags field of the device install parameters. Read the current value,
    /// OR in or clear single bits, then write it back, so bits set by Setup are kept.
    /// </summary>
    [Flags]
    public enum DiFlagsEx : uint
    {
        // Flags to indicate choices the user has made for the current install
        DI_FLAGSEX_DIDINFOLIST = 0x00000010, // Build class info list
        DI_FLAGSEX_DIDCOMPATINFO = 0x00000020, // enumerate compat drivers of INF
        DI_FLAGSEX_FILTERCLASSES = 0x00000040, // PnP code already handles filtering in most cases
        DI_FLAGSEX_SETFAILEDINSTALL = 0x00000080, // Set if the installation failed
        DI_FLAGSEX_DEVICECHANGE = 0x00000100, // The current install is a device change
        DI_FLAGSEX_ALWAYSWRITEIDS = 0x00000200, // Always write ID's even on non-idF_NODI_DEFAULT_ACTION install
        DI_FLAGSEX_PROPCHANGE_PENDING = 0x00000400, // "Setup" is told that it needs to change a device's properties.
        DI_FLAGSEX_ALLOWEXCLUDEDDRVS = 0x00000800, // Allow old drivers to be seen
        DI_FLAGSEX_NOUIONQUERYREMOVE = 0x00001000, // When SetupDiRemoveDevice is called DIF_REMOVE, don't UI while doing the remove.
        DI_FLAGSEX_USECLASSFORCOMPAT = 0x00002000, // If no compatible driver Nodes are found, use EXCLUDEFROMSELECT list.
        /// <summary>
        /// Reserved bits stay in the enum only so every value matches the native header; leave them
        /// clear.
        /// </summary>
        DI_FLAGSEX_RESERVED4 = 0x00004000, // Free to be used
        DI_FLAGSEX_NO_DRVREG_MODIFY = 0x00008000, // Don't run AddReg and DelReg for device's software (driver) key.
        DI_FLAGSEX_IN_SYSTEM_SETUP = 0x00010000, // Treat as GUI-mode
        DI_FLAGSEX_INET_DRIVER = 0x00020000, // From internet
        /// <summary>
        /// Without this bit, each call to build a driver list replaces the list built before it.
        /// </summary>
        DI_FLAGSEX_APPENDDRIVERLIST = 0x00040000, // Don't blow away driver list when calling SetupDiBuildDriverInfoList

        // These flags are used to allow certain installations that we normally would
        // not allow based on the following - policy, IsAdmin, IsInstalled.
        DI_FLAGSEX_PREINSTALLBACKUP = 0x00080000, // Do the equivalent of the backup in the co-installer prelude
        DI_FLAGSEX_BACKUPONREPLACE = 0x00100000, // Do the equivalent of the backup in the co-installer postlude
        DI_FLAGSEX_DRIVERLIST_FROM_URL = 0x00200000, // Build driver list from INF(s) retrieved from URL specified in 'Url' REG_SZ property (empty by default)
        DI_FLAGSEX_RESERVED1 = 0x00400000, // Reserved - may never be used (under development)
        DI_FLAGSEX_EXCLUDE_OLD_INET_DRIVERS = 0x00800000, // Don't include old Internet drivers when building a driver list. Ignored on non-PnP actions.
        DI_FLAGSEX_POWERPAGE_ADDED = 0x01000000, // class property page added (via DIF_ADDPROPERTYPAGE_ADVANCED, not via DiInstallDevice-appended class wizard page)
        DI_FLAGSEX_FILTERSIMILARDRIVERS = 0x02000000, // only include similar drivers in class list
        DI_FLAGSEX_INSTALLEDDRIVER = 0x04000000, // only include the installed driver in the class list (used with DI_ENUMSINGLEINF)
        DI_FLAGSEX_NO_CLASSLIST_NODE_MERGE = 0x08000000, // don't let identical nodes in a class list get merged (used with DI_ENUMSINGLEINF)
        DI_FLAGSEX_ALTPLATFORM_DRVSEARCH = 0x10000000, // Delay-load a list of possible alternate platform drivers
        DI_FLAGSEX_RESTART_DEVICE_ONLY = 0X20000000       //  only restart the device drivers
    };

    /// <summary>
    /// Zero means a normal uninstall of an OEM INF; SUOI_FORCEDELETE removes the INF even if a
    /// device still uses it.
    /// </summary>
    public enum SetupUOInfFlags : uint
    {
        NONE = 0x000000,
        SUOI_FORCEDELETE = 0x0000001,
    }

    /// <summary>
    /// Flags for the main flags field of the device install parameters. Several are set by Setup
    /// itself, so change single bits and keep the rest as read.
    /// </summary>
    [Flags]
    public enum DiFlags : uint
    {
        // Flags to indicate choices the user can make for the current install */
        DI_SHOWOEM = 0x00000001, // support Other... button
        DI_SHOWCOMPAT = 0x00000002, // show compatibility list
        DI_SHOWCLASS = 0x00000004, // show class list
        /// <summary>
        /// Same as DI_SHOWOEM | DI_SHOWCOMPAT | DI_SHOWCLASS, which is 1 | 2 | 4 = 7; it is a mask,
        /// not one flag.
        /// </summary>
        DI_SHOWALL = 0x00000007, // both class & compat list shown
        DI_NOVCP = 0x00000008, // don't create a new copy queue--use caller-supplied FileQueue
        DI_DIDCOMPAT = 0x00000010, // Searched for compatible devs
        DI_DIDCLASS = 0x00000020, // Searched for class devs
        DI_AUTOASSIGNRES = 0x00000040, // No UI for resources if possible
        // Flags set by Setup */
        DI_NEEDRESTART = 0x00000080, // Reboot required to take effect
        DI_NEEDREBOOT = 0x00000100, // ""
        // Flags for device installation */
        DI_NOBROWSE = 0x00000200, // no Browse... in SelectDevice
        // Flags set by Setup
        DI_MULTMFGS = 0x00000400, // Mult. manufacturers in Class

        DI_DISABLED = 0x00000800, // Is the device disabled?
        DI_GENERALPAGE_ADDED = 0x00001000, // The general page was added already
        DI_RESOURCEPAGE_ADDED = 0x00002000, // The resource page was added already
        // Flags for device installation
        DI_PROPERTIES_CHANGE = 0x00004000, // Call ClassInstall for DI_PROPERTIES_CHANGE
        DI_INF_IS_SORTED = 0x00008000, // Sort the INFs in the install order
        DI_ENUMSINGLEINF = 0x00010000, // Only enumerate the selected driver
        DI_DONOTCALLCONFIGMG = 0x00020000, // Don't call config mgr when install done.
        DI_INSTALLDISABLED = 0x00040000, // The DeviceRegistry call will result
        // in the device being installed but
        // disabled.
        // Flags for device installation
        DI_COMPAT_FROM_CLASS = 0x00080000, // The compatible entry came from the INF
        // class section
        DI_CLASSINSTALLPARAMS = 0x00100000, // The ClassInstallParams is set
        /// <summary>
        /// Bit 0x00400000 is not named here; do not use it.
        /// </summary>
        DI_NODI_DEFAULTACTION = 0x00200000, // Do not perform the DefaultAction

        // Flags to suppress UI for installation and related operations
        DI_QUIETINSTALL = 0x00800000, // don't confuse the user with questions or excess info
        DI_NOFILECOPY = 0x01000000, // No file Copy necessary

        // Flags for device installation */
        DI_FORCECOPY = 0x02000000, // Always do copy, even if same file
        DI_DRIVERPAGE_ADDED = 0x04000000, // The Driver Property Page Added Already

        // Flags for Device/Class Properties
        DI_USECI_SELECTSTRINGS = 0x08000000, // Use ClassInstaller-supplied selection strings and help text for SelectDevice and friends

        // Flags for standard Property Pages
        DI_OVERRIDE_INFFLAGS = 0x10000000, // Override INF flags

        // Flags for Device/Class Properties
        DI_PROPS_NOCHANGEUSAGE = 0x20000000, // No Enable/Disable in General Props

        // Flags for device installation
        DI_NOSELECTICONS = 0x40000000, // No small icons in select device dialogs

        // Flags for Select Device Dialog
        DI_NOWRITE_IDS = 0x80000000 // don't write HW/Compat IDs on install
    }
}
