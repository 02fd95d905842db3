/*
 * Builds a readable Windows product string and a numeric version code from native OS version data.
 * GetOS reads the version with GetVersionEx and the processor architecture with
 * GetNativeSystemInfo. It picks a product name from the major and minor version, the product type
 * and the suite mask. For major version 6 it adds the edition from GetProductInfo, then the
 * service-pack text, the build number and the bitness. The returned code is major * 1000 + minor
 * with a 64-bit flag set on x64 machines, or -1 when the version is unknown or cannot be read.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace qualelia.Installer.FOBDNetwork
{
    class OSInfo
    {
        /// <summary>
        /// Except for is64bitOS, these mirror the Windows SDK constants of the same names and are
        /// tested against the version and system-info structures in GetOS.
        /// </summary>
        private const int VER_NT_WORKSTATION = 1;
        private const int VER_SUITE_ENTERPRISE = 0x0002;
        private const int VER_SUITE_DATACENTER = 0x0080;
        private const int VER_SUITE_PERSONAL = 0x0200;
        private const int VER_SUITE_BLADE = 0x0400;
        private const int VER_SUITE_STORAGE_SERVER = 0x2000;
        private const int VER_SUITE_COMPUTE_SERVER = 0x4000;
        private const int VER_SUITE_WH_SERVER = 0x8000;
        private const int SM_SERVERR2 = 89;
        private const int PROCESSOR_ARCHITECTURE_IA64 = 6;
        private const int PROCESSOR_ARCHITECTURE_AMD64 = 9;
        /// <summary>
        /// Not a Windows constant: a flag ORed into GetOS's return value. Bit 16 is clear in every
        /// code from the switch (up to 10000), so callers can test it separately.
        /// </summary>
        private const int is64bitOS = 0x10000;

        /// <summary>
        /// Product types as returned by GetProductInfo, mapped to edition names in GetOS.
        /// </summary>
        private const int PRODUCT_ULTIMATE = 0x01;
        private const int PRODUCT_HOME_BASIC = 0x02;
        private const int PRODUCT_HOME_PREMIUM = 0x03;
        private const int PRODUCT_ENTERPRISE = 0x04;
        private const int PRODUCT_BUSINESS = 0x06;
        private const int PRODUCT_STANDARD_SERVER = 0x07;
        private const int PRODUCT_DATACENTER_SERVER = 0x08;
        private const int PRODUCT_SMALLBUSINESS_SERVER = 0x09;
        private const int PRODUCT_ENTERPRISE_SERVER = 0x0A;
        private const int PRODUCT_STARTER = 0x0B;
        private const int PRODUCT_DATACENTER_SERVER_CORE = 0x0C;
        private const int PRODUCT_STANDARD_SERVER_CORE = 0x0D;
        private const int PRODUCT_ENTERPRISE_SERVER_CORE = 0x0E;
        private const int PRODUCT_ENTERPRISE_SERVER_IA64 = 0x0F;
        private const int PRODUCT_WEB_SERVER = 0x11;
        private const int PRODUCT_CLUSTER_SERVER = 0x12;
        private const int PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 0x19;
        private const int PRODUCT_PROFESSIONAL = 0x30;

        /// <summary>
        /// GetNativeSystemInfo reports the machine's native architecture even for a 32-bit process
        /// under WOW64, so 64-bit Windows is detected from a 32-bit build too.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFO osvi);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int smIndex);

        [DllImport("kernel32.dll")]
        private static extern bool GetProductInfo(
                int dwOSMajorVersion, int dwOSMinorVersion, int dwSpMajorVersion, int dwSpMinorVersion, out int pdwReturnedProductType);        

        /// <summary>
        /// Returns the version code and sets versionString. versionString starts as the
        /// UnsupportedOS resource, keeps it on every -1 return, and is replaced only at the end of
        /// the normal path.
        /// </summary>
        public static int GetOS(out string versionString)
        {
            StringBuilder sb = new StringBuilder(256);
            SYSTEM_INFO info = new SYSTEM_INFO();
            OSVERSIONINFO version = new OSVERSIONINFO();
            versionString = Properties.Resources.UnsupportedOS;
            // GetVersionEx requires the structure size to be set before the call; the size is that
            // of the marshalled OSVERSIONINFO.
            version.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(OSVERSIONINFO));
            if (!GetVersionEx(ref version))
                return -1;

            // E.g. version 6.1 gives 6001 and 10.0 gives 10000; these codes are the switch cases
            // below.
            int vs = (int)version.dwMajorVersion * 1000 + (int)version.dwMinorVersion;

            GetNativeSystemInfo(ref info);

            // Outside this branch (non-NT, or major below 5) no product name is added, but the
            // build number is still appended and vs returned.
            if (version.dwPlatformId == (uint)PlatformID.Win32NT && version.dwMajorVersion >= 5) //Windows NT
            {
                sb.Append("Microsoft ");
                switch (vs) //operating system
                {
                    case 5001: //Windows XP
                        sb.Append("Windows XP ");
                        if ((version.wSuiteMask & VER_SUITE_PERSONAL) != 0)
                            sb.Append("Home Edition ");
                        else
                            sb.Append("Professional ");
                        break;
                    case 5002: //Windows 2003
                        // The first matching test sets the product name. The edition checks that
                        // follow apply to every non-workstation product type.
                        if (GetSystemMetrics(SM_SERVERR2) != 0)
                            sb.Append("Windows Server 2003 R2, ");
                        else if ((version.wSuiteMask & VER_SUITE_STORAGE_SERVER) != 0)
                            sb.Append("Windows Storage Server 2003 ");
                        else if ((version.wSuiteMask & VER_SUITE_WH_SERVER) != 0)
                            sb.Append("Windows Home Server ");
                        else if (version.wProductType == VER_NT_WORKSTATION &&
                               (info.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64))
                            sb.Append("Windows XP Professional x64 Edition ");
                        else
                            sb.Append("Windows Server 2003 ");

                        if (version.wProductType != VER_NT_WORKSTATION)
                        {
                            if (info.processorArchitecture == PROCESSOR_ARCHITECTURE_IA64)
                            {
                                if ((version.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                    sb.Append("Datacenter Edition for Itanium-based Systems ");
                                else if ((version.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                    sb.Append("Enterprise Edition for Itanium-based Systems ");
                            }
                            else if (info.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64)
                            {
                                if ((version.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                    sb.Append("Datacenter x64 Edition ");
                                else if ((version.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                    sb.Append("Enterprise x64 Edition ");
                                else
                                    sb.Append("Standard x64 Edition ");
                            }
                            else
                            {
                                if ((version.wSuiteMask & VER_SUITE_COMPUTE_SERVER) != 0)
                                    sb.Append("Compute Cluster Edition ");
                                else if ((version.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                    sb.Append("Datacenter Edition ");
                                else if ((version.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                    sb.Append("Enterprise Edition ");
                                else if ((version.wSuiteMask & VER_SUITE_BLADE) != 0)
                                    sb.Append("Web Edition ");
                                else
                                    sb.Append("Standard Edition ");
                            }
                        }
                        break;
                    case 6000: //vista
                        if (version.wProductType == VER_NT_WORKSTATION)
                            sb.Append("Windows Vista ");
                        else
                            sb.Append("Windows Server 2008 ");
                        break;
                    case 6001: //win7
                        if (version.wProductType == VER_NT_WORKSTATION)
                            sb.Append("Windows 7 ");
                        else
                            sb.Append("Windows Server 2008 R2 ");
                        break;
                    case 6002: //win8 
                        if (version.wProductType == VER_NT_WORKSTATION)
                            sb.Append("Windows 8 ");
                        else
                            sb.Append("Windows Server 2012 ");
                        break;
                    case 6003: //win8.1 
                        if (version.wProductType == VER_NT_WORKSTATION)
                            sb.Append("Windows 8.1 ");
                        else
                            sb.Append("Windows Server 2012 R2 ");
                        break;
                    case 10000: //win10 
                        if (version.wProductType == VER_NT_WORKSTATION)
                        {
                            // Both names share major version 10, so the build number separates
                            // them: 22000 and above is named Windows 11.
                            if (version.dwBuildNumber >= 22000)
                                sb.Append("Windows 11 ");
                            else
                                sb.Append("Windows 10 ");
                        }
                        else
                        {
                            try
                            {
                                // Server editions share version 10.0, so the year is read from
                                // ProductName, and a name with neither 2022 nor 2019 is labelled
                                // 2016. A missing key or value throws here, which makes GetOS
                                // return -1.
                                using (var szKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion", false))
                                {
                                    string productName = szKey.GetValue("ProductName") as string;
                                    if (productName.Contains("2022"))
                                        sb.Append("Windows Server 2022 ");
                                    else if (productName.Contains("2019"))
                                        sb.Append("Windows Server 2019 ");
                                    else
                                        sb.Append("Windows Server 2016 ");
                                }
                            }
                            catch
                            {
                                return -1;
                            }
                            
                        }
                        break;
                    default:
                        // Any other major/minor pair is treated as unsupported.
                        return -1;
                }
            }

            // The GetProductInfo edition is added only for major version 6; a product type not
            // listed below adds nothing.
            if (version.dwMajorVersion == 6)
            {
                int ptype = 0;
                GetProductInfo((int)version.dwMajorVersion, (int)version.dwMinorVersion, 0, 0, out ptype);
                switch (ptype)
                {
                    case PRODUCT_ULTIMATE:
                        sb.Append("Ultimate Edition ");
                        break;
                    case PRODUCT_PROFESSIONAL:
                        sb.Append("Professional ");
                        break;
                    case PRODUCT_HOME_PREMIUM:
                        sb.Append("Home Premium Edition ");
                        break;
                    case PRODUCT_HOME_BASIC:
                        sb.Append("Home Basic Edition ");
                        break;
                    case PRODUCT_ENTERPRISE:
                        sb.Append("Enterprise Edition ");
                        break;
                    case PRODUCT_BUSINESS:
                        sb.Append("Business Edition ");
                        break;
                    case PRODUCT_STARTER:
                        sb.Append("Starter Edition ");
                        break;
                    case PRODUCT_CLUSTER_SERVER:
                        sb.Append("Cluster Server Edition ");
                        break;
                    case PRODUCT_DATACENTER_SERVER:
                        sb.Append("Datacenter Edition ");
                        break;
                    case PRODUCT_DATACENTER_SERVER_CORE:
                        sb.Append("Datacenter Edition (core installation) ");
                        break;
                    case PRODUCT_ENTERPRISE_SERVER:
                        sb.Append("Enterprise Edition ");
                        break;
                    case PRODUCT_ENTERPRISE_SERVER_CORE:
                        sb.Append("Enterprise Edition (core installation) ");
                        break;
                    case PRODUCT_ENTERPRISE_SERVER_IA64:
                        sb.Append("Enterprise Edition for Itanium-based Systems ");
                        break;
                    case PRODUCT_SMALLBUSINESS_SERVER:
                        sb.Append("Small Business Server ");
                        break;
                    case PRODUCT_SMALLBUSINESS_SERVER_PREMIUM:
                        sb.Append("Small Business Server Premium Edition ");
                        break;
                    case PRODUCT_STANDARD_SERVER:
                        sb.Append("Standard Edition ");
                        break;
                    case PRODUCT_STANDARD_SERVER_CORE:
                        sb.Append("Standard Edition (core installation) ");
                        break;
                    case PRODUCT_WEB_SERVER:
                        sb.Append("Web Server Edition ");
                        break;
                }
            }

            // szCSDVersion holds the service-pack text; it is appended, with a trailing space,
            // only when non-empty.
            if (!String.IsNullOrEmpty(version.szCSDVersion))
            {
                sb.Append(version.szCSDVersion);
                sb.Append(" ");
            }

            sb.Append(String.Format("(build {0})", version.dwBuildNumber));

            // Bitness is reported only from major version 6 on. Architecture 0 is 32-bit x86;
            // other values such as IA64 add no suffix. On x64, is64bitOS turns e.g. 6001 into
            // 71537 (6001 + 65536).
            if (version.dwMajorVersion >= 6)
            {
                if (info.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64)//x64
                {
                    vs |= is64bitOS;
                    sb.Append(", 64-bit ");
                }
                else if (info.processorArchitecture == 0)
                    sb.Append(", 32-bit ");
            }
            // TrimEnd drops the trailing space left by the last part, e.g. after ", 64-bit ".
            versionString = sb.ToString().TrimEnd();
            return vs;
        }

    }
}
