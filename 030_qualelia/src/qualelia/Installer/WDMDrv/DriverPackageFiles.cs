using System;
using System.Collections.Generic;

namespace qualelia.Installer.WDMDrv
{
    /// <summary>
    /// This class holds the information for a driver package.
    /// </summary>
    class DriverPackageFiles
    {
        #region instance variables

        /// <summary>
        /// Resource names are looked up as "Driver." plus this value when the files are extracted.
        /// </summary>
        public string InfResourceName; // e.g. "qualeliaWDMDrv.inf"
        public string InfDestinationName; // name of the driver package inf on Windows e.g. "qualeliaWDMDrv.inf"

        public string SysResourceName; // e.g. "qualeliaWDMDrv_W7.sys"
        public string SysDestinationName; // name of the driver package driver's SYS file on Windows e.g. "qualeliaWDMDrv.sys"

        public string CatResourceName; // e.g. "qualeliaWDMDrv_W7.cat"
        public string CatDestinationName; // name of the driver package driver's CAT file on Windows e.g. "qualeliaWDMDrv.cat"

        /// <summary>
        /// Item1 is the resource name (prefixed with "Driver."), Item2 the file name used both in
        /// the temp folder and in the install path; null means no other files.
        /// </summary>
        public Tuple<string, string>[] OtherFiles; // resource files and destination filenames, other files that are needed for this driver

        #endregion

        #region static

        #region pci card drivers

        /// <summary>
        /// The 32-bit and 64-bit Windows 7 entries share one catalog file and differ only in the
        /// sys file, so a catalog must cover both binaries.
        /// </summary>
        static DriverPackageFiles pci_w7 = new DriverPackageFiles("qualeliaWDMDrv.inf", "qualeliaWDMDrv.inf", "qualeliaWDMDrv_W7.sys", "qualeliaWDMDrv.sys", "qualeliaWDMDrv_W7.cat", "qualeliaWDMDrv.cat");
        /// <summary>
        /// 64-bit packages install the sys file under a "_x64" name, which also changes the path
        /// checked for the previously installed version.
        /// </summary>
        static DriverPackageFiles pci_w7x64 = new DriverPackageFiles("qualeliaWDMDrv.inf", "qualeliaWDMDrv.inf", "qualeliaWDMDrv_W7x64.sys", "qualeliaWDMDrv_x64.sys", "qualeliaWDMDrv_W7.cat", "qualeliaWDMDrv.cat");
        static DriverPackageFiles pci_w10 = new DriverPackageFiles("qualeliaWDMDrv.inf", "qualeliaWDMDrv.inf", "qualeliaWDMDrv_W10.sys", "qualeliaWDMDrv.sys", "qualeliaWDMDrv_W10.cat", "qualeliaWDMDrv.cat");
        static DriverPackageFiles pci_w10x64 = new DriverPackageFiles("qualeliaWDMDrv.inf", "qualeliaWDMDrv.inf", "qualeliaWDMDrv_W10x64.sys", "qualeliaWDMDrv_x64.sys", "qualeliaWDMDrv_W10.cat", "qualeliaWDMDrv.cat");

        // maps a OSVersion value to the correct driver for the PCI card
        public static Dictionary<int, DriverPackageFiles> PciDriverFiles;

        #endregion

        #region fob-usb drivers

        static DriverPackageFiles fobusb_w7 = new DriverPackageFiles("qualeliaFOB-USB.inf", "qualeliaFOB-USB.inf", "qualeliaFOB-USB_W7.sys", "qualeliaFOB-USB.sys", "qualeliaFOB-USB_W7.cat", "qualeliaFOB-USB.cat");
        static DriverPackageFiles fobusb_w7x64 = new DriverPackageFiles("qualeliaFOB-USB.inf", "qualeliaFOB-USB.inf", "qualeliaFOB-USB_W7x64.sys", "qualeliaFOB-USB_x64.sys", "qualeliaFOB-USB_W7.cat", "qualeliaFOB-USB.cat");
        static DriverPackageFiles fobusb_w10 = new DriverPackageFiles("qualeliaFOB-USB.inf", "qualeliaFOB-USB.inf", "qualeliaFOB-USB_W10.sys", "qualeliaFOB-USB.sys", "qualeliaFOB-USB_W10.cat", "qualeliaFOB-USB.cat");
        static DriverPackageFiles fobusb_w10x64 = new DriverPackageFiles("qualeliaFOB-USB.inf", "qualeliaFOB-USB.inf", "qualeliaFOB-USB_W10x64.sys", "qualeliaFOB-USB_x64.sys", "qualeliaFOB-USB_W10.cat", "qualeliaFOB-USB.cat");

        // maps a OSVersion value to the correct driver for the FOB-USB device
        public static Dictionary<int, DriverPackageFiles> FobUsbDriverFiles;
        #endregion

        #region construction

        static DriverPackageFiles()
        {
            // Windows 8 and 8.1 reuse the Windows 7 files; only Windows 10 gets its own sys and
            // catalog.
            PciDriverFiles = new Dictionary<int, DriverPackageFiles>();
            PciDriverFiles[(int)OsVersion.W7__32_bit] = pci_w7;
            PciDriverFiles[(int)OsVersion.W8__32_bit] = pci_w7;
            PciDriverFiles[(int)OsVersion.W8_1_32_bit] = pci_w7;
            PciDriverFiles[(int)OsVersion.W10_32_bit] = pci_w10;
            PciDriverFiles[(int)OsVersion.W7__64_bit] = pci_w7x64;
            PciDriverFiles[(int)OsVersion.W8__64_bit] = pci_w7x64;
            PciDriverFiles[(int)OsVersion.W8_1_64_bit] = pci_w7x64;
            PciDriverFiles[(int)OsVersion.W10_64_bit] = pci_w10x64;

            FobUsbDriverFiles = new Dictionary<int, DriverPackageFiles>();
            FobUsbDriverFiles[(int)OsVersion.W7__32_bit] = fobusb_w7;
            FobUsbDriverFiles[(int)OsVersion.W8__32_bit] = fobusb_w7;
            FobUsbDriverFiles[(int)OsVersion.W8_1_32_bit] = fobusb_w7;
            FobUsbDriverFiles[(int)OsVersion.W10_32_bit] = fobusb_w10;
            FobUsbDriverFiles[(int)OsVersion.W7__64_bit] = fobusb_w7x64;
            FobUsbDriverFiles[(int)OsVersion.W8__64_bit] = fobusb_w7x64;
            FobUsbDriverFiles[(int)OsVersion.W8_1_64_bit] = fobusb_w7x64;
            FobUsbDriverFiles[(int)OsVersion.W10_64_bit] = fobusb_w10x64;
        }
        #endregion

        #endregion

        #region construction

        /// <summary>
        /// Each package keeps its own OtherFiles array from the params argument, so it is empty
        /// rather than null when no extra files are given.
        /// </summary>
        public DriverPackageFiles(string infResName, string infDstName, string sysResName, string sysDstName, string catResName, string catDstName, params Tuple<string, string>[] additionalFiles)
        {
            InfResourceName = infResName;
            InfDestinationName = infDstName;

            SysResourceName = sysResName;
            SysDestinationName = sysDstName;

            CatResourceName = catResName;
            CatDestinationName = catDstName;

            OtherFiles = additionalFiles;
        }

        #endregion

        // Windows driver installer up to Vista add a prefix to the sys filename
        public string GetLegacyPciDriverBasename(int osVersion)
        {
            // Only covers the PCI driver; the FOB-USB package never asks for a legacy name.
            switch ((OsVersion)osVersion)
            {
                case OsVersion.W7__32_bit:
                    return "qualeliaW7Drv";
                case OsVersion.W7__64_bit:
                    return "qualeliaW7DrvX64";
                case OsVersion.W8__32_bit:
                case OsVersion.W8_1_32_bit:
                    return "qualeliaW8Drv";
                case OsVersion.W10_32_bit:
                    return "qualeliaW10Drv";
                case OsVersion.W8__64_bit:
                case OsVersion.W8_1_64_bit:
                    return "qualeliaW8DrvX64";
                case OsVersion.W10_64_bit:
                    return "qualeliaW10DrvX64";


                // Unknown versions give an empty base name, so the caller ends up probing for a
                // file called ".sys".
                default:
                    return "";
            }
        }
    }
}
