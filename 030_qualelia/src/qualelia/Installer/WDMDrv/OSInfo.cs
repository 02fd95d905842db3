/*
 * Builds a readable Windows name and a numeric version code from GetVersionEx,
 * GetNativeSystemInfo, GetProductInfo, GetSystemMetrics and, for 10.0 server systems, the
 * registry. GetOS composes the name in a StringBuilder in steps: family, edition, service pack
 * text, build and bitness. It returns major*1000+minor, with a 64-bit flag added on AMD64 for
 * major version 6 and above. A failed GetVersionEx call, a version the switch doesn't list, or a
 * failing registry read returns -1 and leaves the text at the unsupported-OS resource string. The
 * constant tables hold the values that these calls' outputs are compared with.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace qualelia.Installer.WDMDrv
{
    class OSInfo
    {
        #region External calls
        /// <summary>
        /// GetNativeSystemInfo fills the SYSTEM_INFO record whose processor architecture GetOS
        /// compares against the architecture constants below.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// GetVersionEx reads the record's size field, which GetOS sets before the call; a false
        /// result makes GetOS return -1.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFO osvi);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary>
        /// The native BOOL result is marshalled as a four-byte Bool. GetOS ignores it and uses only
        /// the returned product type.
        /// </summary>
        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern Boolean GetProductInfo(
            int dwOSMajorVersion,
            int dwOSMinorVersion,
            int dwSpMajorVersion,
            int dwSpMinorVersion,
            out int pdwReturnedProductType);
        #endregion // External calls

        #region Constants
        /// <summary>
        /// Product types compared with os.wProductType; only the workstation value is tested by
        /// name in GetOS.
        /// </summary>
        const int VER_NT_WORKSTATION = 1;
        const int VER_NT_DOMAIN_CONTROLLER = 2;
        const int VER_NT_SERVER = 3;
        const int VER_NO_SERVICEPACK = 0;
        /// <summary>
        /// Single-bit suite flags tested against os.wSuiteMask with a bitwise AND, so several can
        /// be set at the same time.
        /// </summary>
        const int VER_SUITE_SMALLBUSINESS = 0x00000001;
        const int VER_SUITE_ENTERPRISE = 0x00000002;
        const int VER_SUITE_BACKOFFICE = 0x00000004;
        const int VER_SUITE_TERMINAL = 0x00000010;
        const int VER_SUITE_SMALLBUSINESS_RESTRICTED = 0x00000020;
        const int VER_SUITE_DATACENTER = 0x00000080;
        const int VER_SUITE_SINGLEUSERTS = 0x00000100;
        const int VER_SUITE_PERSONAL = 0x00000200;
        const int VER_SUITE_BLADE = 0x00000400;
        const int VER_SUITE_EMBEDDEDRESTRICTED = 0x00000800;
        const int VER_SUITE_SECURITY_APPLIANCE = 0x00001000;
        const int VER_SUITE_STORAGE_SERVER = 0x00002000;
        const int VER_SUITE_COMPUTE_SERVER = 0x00004000;
        const int VER_SUITE_WH_SERVER = 0x00008000;
        /// <summary>
        /// Product type codes compared with the value GetProductInfo returns; only some of them
        /// have a case in GetOS.
        /// </summary>
        const int PRODUCT_BUSINESS = 0x00000006;
        const int PRODUCT_BUSINESS_N = 0x00000010;
        const int PRODUCT_CLUSTER_SERVER = 0x00000012;
        const int PRODUCT_DATACENTER_SERVER = 0x00000008;
        const int PRODUCT_DATACENTER_SERVER_V = 0x00000025;
        const int PRODUCT_DATACENTER_SERVER_CORE = 0x0000000C;
        const int PRODUCT_DATACENTER_SERVER_CORE_V = 0x00000027;
        const int PRODUCT_ENTERPRISE = 0x00000004;
        const int PRODUCT_ENTERPRISE_E = 0x00000046;
        const int PRODUCT_ENTERPRISE_N = 0x0000001B;
        const int PRODUCT_ENTERPRISE_SERVER = 0x0000000A;
        const int PRODUCT_ENTERPRISE_SERVER_V = 0x00000026;
        const int PRODUCT_ENTERPRISE_SERVER_CORE = 0x0000000E;
        const int PRODUCT_ENTERPRISE_SERVER_CORE_V = 0x00000029;
        const int PRODUCT_ENTERPRISE_SERVER_IA64 = 0x0000000F;
        const int PRODUCT_HOME_BASIC = 0x00000002;
        const int PRODUCT_HOME_BASIC_N = 0x00000005;
        const int PRODUCT_HOME_PREMIUM = 0x00000003;
        const int PRODUCT_HOME_PREMIUM_E = 0x00000044;
        const int PRODUCT_HOME_PREMIUM_N = 0x0000001A;
        const int PRODUCT_HYPERV = 0x0000002A;
        const int PRODUCT_MEDIUMBUSINESS_SERVER_MANAGEMENT = 0x0000001E;
        const int PRODUCT_MEDIUMBUSINESS_SERVER_MESSAGING = 0x00000020;
        const int PRODUCT_MEDIUMBUSINESS_SERVER_SECURITY = 0x0000001F;
        const int PRODUCT_PROFESSIONAL = 0x00000030;
        const int PRODUCT_PROFESSIONAL_E = 0x00000045;
        const int PRODUCT_PROFESSIONAL_N = 0x00000031;
        const int PRODUCT_SERVER_FOR_SMALLBUSINESS = 0x00000018;
        const int PRODUCT_SERVER_FOR_SMALLBUSINESS_V = 0x00000023;
        const int PRODUCT_SERVER_FOUNDATION = 0x00000021;
        const int PRODUCT_SMALLBUSINESS_SERVER = 0x00000009;
        const int PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 0x00000019;
        const int PRODUCT_STANDARD_SERVER = 0x00000007;
        const int PRODUCT_STANDARD_SERVER_V = 0x00000024;
        const int PRODUCT_STANDARD_SERVER_CORE = 0x0000000D;
        const int PRODUCT_STANDARD_SERVER_CORE_V = 0x00000028;
        const int PRODUCT_STARTER = 0x0000000B;
        const int PRODUCT_STARTER_E = 0x00000042;
        const int PRODUCT_STARTER_N = 0x0000002F;
        const int PRODUCT_STORAGE_ENTERPRISE_SERVER = 0x00000017;
        const int PRODUCT_STORAGE_EXPRESS_SERVER = 0x00000014;
        const int PRODUCT_STORAGE_STANDARD_SERVER = 0x00000015;
        const int PRODUCT_STORAGE_WORKGROUP_SERVER = 0x00000016;
        const int PRODUCT_UNDEFINED = 0x00000000;
        const int PRODUCT_ULTIMATE = 0x00000001;
        const int PRODUCT_ULTIMATE_E = 0x00000047;
        const int PRODUCT_ULTIMATE_N = 0x0000001C;
        const int PRODUCT_WEB_SERVER = 0x00000011;
        const int PRODUCT_WEB_SERVER_CORE = 0x0000001D;

        const int MSINT_PRODUCT_CLOUD_N = 0xBB;
        const int MSINT_PRODUCT_MOBILE = 0x8B;
        const int MSINT_PRODUCT_MOBILE_N = 0x90;

        const int MSINT_PRODUCT_SERVER_EVALUATION = 0xA3;

        /// <summary>
        /// Processor architecture codes compared with sysInfo.processorArchitecture. SYSTEM64_FLAG
        /// is a single bit above every version code the switch accepts (at most 10000), so ORing it
        /// in adds exactly 65536.
        /// </summary>
        const int PROCESSOR_ARCHITECTURE_INTEL = 0;
        const int PROCESSOR_ARCHITECTURE_IA64 = 6;
        const int PROCESSOR_ARCHITECTURE_AMD64 = 9;
        const int SYSTEM64_FLAG = 0x10000;
        #endregion

        #region Screen readable names
        #region Operating Systems
        /// <summary>
        /// Returns the version code and sets versionString. Every -1 return happens before
        /// versionString is reassigned, so a caller that gets -1 finds the unsupported-OS text.
        /// </summary>
        public static int GetOS(out string versionString)
        {
            // fill the structure before calling GetVersionEx
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            // SYSTEM_INFO is only filled after GetVersionEx succeeds, so every processor check
            // below runs on that path alone.
            SYSTEM_INFO sysInfo = new SYSTEM_INFO();
            OSVERSIONINFO os = new OSVERSIONINFO();
            versionString = Properties.Resources.UnsupportedOS;
            os.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(OSVERSIONINFO));

            if (GetVersionEx(ref os))
            {
                // For example, version 6.1 gives 6001 and 10.0 gives 10000; these codes are the
                // cases of the switch below.
                int osVersion = (int)os.dwMajorVersion * 1000 + (int)os.dwMinorVersion;
                GetNativeSystemInfo(ref sysInfo);
                // Only this branch adds the family name. When the test fails, GetOS skips naming
                // but still runs the later steps, so the text holds at most edition, service pack,
                // build and bitness parts.
                if (os.dwPlatformId == 2 && os.dwMajorVersion >= 5)
                {
                    sb.Append("Microsoft ");
                    switch (osVersion)
                    {
                        case 5001:
                            sb.Append("Windows XP ");
                            if ((os.wSuiteMask & VER_SUITE_PERSONAL) != 0)
                                sb.Append("Home Edition ");
                            else sb.Append("Professional ");
                            break;
                        case 5002:
                            // The family names are tried in order and the first match wins; a
                            // nonzero GetSystemMetrics(89) selects the R2 name before any suite
                            // flag is checked.
                            if (GetSystemMetrics(89) != 0)
                                sb.Append("Windows Server 2003 R2, ");
                            else if ((os.wSuiteMask & VER_SUITE_STORAGE_SERVER) != 0)
                                sb.Append("Windows Storage Server 2003 ");
                            else if ((os.wSuiteMask & VER_SUITE_WH_SERVER) != 0)
                                sb.Append("Windows Home Server ");
                            else if (os.wProductType == VER_NT_WORKSTATION && sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64)
                                sb.Append("Windows XP Professional x64 Edition ");
                            else sb.Append("Windows Server 2003 ");
                            // Test for the server type.
                            if (os.wProductType != VER_NT_WORKSTATION)
                            {
                                // On IA64, nothing is appended when neither the Datacenter nor the
                                // Enterprise flag is set; on the other architectures an edition is
                                // always added.
                                if (sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_IA64)
                                {
                                    if ((os.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                        sb.Append("Datacenter Edition for Itanium-based Systems ");
                                    else if ((os.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                        sb.Append("Enterprise Edition for Itanium-based Systems ");
                                }
                                else if (sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64)
                                {
                                    if ((os.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                        sb.Append("Datacenter x64 Edition ");
                                    else if ((os.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                        sb.Append("Enterprise x64 Edition ");
                                    else sb.Append("Standard x64 Edition ");
                                }
                                else
                                {
                                    // Compute Cluster is checked first, so a mask with both that
                                    // flag and Datacenter yields Compute Cluster Edition.
                                    if ((os.wSuiteMask & VER_SUITE_COMPUTE_SERVER) != 0)
                                        sb.Append("Compute Cluster Edition ");
                                    else if ((os.wSuiteMask & VER_SUITE_DATACENTER) != 0)
                                        sb.Append("Datacenter Edition ");
                                    else if ((os.wSuiteMask & VER_SUITE_ENTERPRISE) != 0)
                                        sb.Append("Enterprise Edition ");
                                    else if ((os.wSuiteMask & VER_SUITE_BLADE) != 0)
                                        sb.Append("Web Edition ");
                                    else sb.Append("Standard Edition ");
                                }
                            }
                            break;
                        case 6000:
                            // For the 6.x codes, the workstation product type picks the client
                            // name and any other type picks the server name; the edition comes
                            // later from GetProductInfo.
                            if (os.wProductType == VER_NT_WORKSTATION)
                                sb.Append("Windows Vista ");
                            else sb.Append("Windows Server 2008 ");
                            break;
                        case 6001:
                            if (os.wProductType == VER_NT_WORKSTATION)
                                sb.Append("Windows 7 ");
                            else sb.Append("Windows Server 2008 R2 ");
                            break;
                        case 6002:
                            if (os.wProductType == VER_NT_WORKSTATION)
                                sb.Append("Windows 8 ");
                            else sb.Append("Windows Server 2012 ");
                            break;
                        case 6003:
                            if (os.wProductType == VER_NT_WORKSTATION)
                                sb.Append("Windows 8.1 ");
                            else sb.Append("Windows Server 2012 R2 ");
                            break;
                        case 10000:
                            if (os.wProductType == VER_NT_WORKSTATION)
                            {
                                // Client builds 22000 and above are named Windows 11 although the
                                // code stays 10000; build 19045, for example, gives Windows 10.
                                if (os.dwBuildNumber >= 22000)
                                    sb.Append("Windows 11 ");
                                else
                                    sb.Append("Windows 10 ");
                            }
                            else
                            {
                                try
                                {
                                    // Server versions reporting 10.0 are told apart by the
                                    // ProductName registry value. Text containing 2022 is checked
                                    // before 2019, and anything else is named 2016. Any exception
                                    // here, including a missing key or value, makes GetOS return
                                    // -1.
                                    using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion", false))
                                    {
                                        var prodName = subkey.GetValue("ProductName", null) as string;
                                        if (prodName.Contains("2022"))
                                            sb.Append("Windows Server 2022 ");
                                        else if (prodName.Contains("2019"))
                                            sb.Append("Windows Server 2019 ");
                                        else sb.Append("Windows Server 2016 ");
                                    }
                                }
                                catch
                                {
                                    return
                                        -1;
                                }
                            }
                            break;
                        default:
                            // Any other version code inside this platform branch is reported as
                            // unsupported.
                            return (-1);
                    }
                }

                //GetProductInfo is available for Vista, Server 2008, Win7 and Server2008 R2
                if (os.dwMajorVersion == 6)
                {
                    Int32 pType;
                    // Service pack numbers are passed as 0. A product type without a case below
                    // appends nothing.
                    GetProductInfo((int)os.dwMajorVersion, (int)os.dwMinorVersion, 0, 0, out pType);


                    switch (pType)
                    {
                        case PRODUCT_ULTIMATE: sb.Append("Ultimate Edition "); break;
                        case PRODUCT_PROFESSIONAL: sb.Append("Professional "); break;
                        case PRODUCT_HOME_PREMIUM: sb.Append("Home Premium Edition "); break;
                        case PRODUCT_HOME_BASIC: sb.Append("Home Basic Edition "); break;
                        case PRODUCT_ENTERPRISE: sb.Append("Enterprise Edition "); break;
                        case PRODUCT_BUSINESS: sb.Append("Business Edition "); break;
                        case PRODUCT_STARTER: sb.Append("Starter Edition "); break;
                        case PRODUCT_CLUSTER_SERVER: sb.Append("Cluster Server Edition "); break;
                        case PRODUCT_DATACENTER_SERVER: sb.Append("Datacenter Edition "); break;
                        case PRODUCT_DATACENTER_SERVER_CORE: sb.Append("Datacenter Edition (core installation) "); break;
                        case PRODUCT_ENTERPRISE_SERVER: sb.Append("Enterprise Edition "); break;
                        case PRODUCT_ENTERPRISE_SERVER_CORE: sb.Append("Enterprise Edition (core installation) "); break;
                        case PRODUCT_ENTERPRISE_SERVER_IA64: sb.Append("Enterprise Edition for Itanium-based Systems "); break;
                        case PRODUCT_SMALLBUSINESS_SERVER: sb.Append("Small Business Server "); break;
                        case PRODUCT_SMALLBUSINESS_SERVER_PREMIUM: sb.Append("Small Business Server Premium Edition "); break;
                        case PRODUCT_STANDARD_SERVER: sb.Append("Standard Edition "); break;
                        case PRODUCT_STANDARD_SERVER_CORE: sb.Append("Standard Edition (core installation) "); break;
                        case PRODUCT_WEB_SERVER: sb.Append("Web Server Edition "); break;
                    }
                }



                // Service pack text from the version record is added only when it is non-empty.
                if (!String.IsNullOrEmpty(os.szCSDVersion))
                {
                    sb.Append(os.szCSDVersion + " ");
                }

                // The build number is always appended, even when no family name was added.
                sb.Append(string.Format("(build {0})", os.dwBuildNumber));
                // Bitness is reported only for major version 6 and above. An XP or Server 2003
                // system on AMD64 gets no 64-bit text and no SYSTEM64_FLAG, and IA64 gets no
                // suffix at any version.
                if (os.dwMajorVersion >= 6)
                {
                    if (sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64)
                    {
                        // Example: version 6.1 on a workstation with the Ultimate product type,
                        // empty service pack text, build 7601 and AMD64 returns 6001 | 0x10000 =
                        // 71537 and the text "Microsoft Windows 7 Ultimate Edition (build 7601),
                        // 64-bit".
                        osVersion |= SYSTEM64_FLAG;
                        sb.Append(", 64-bit ");
                    }
                    else if (sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_INTEL)
                        sb.Append(", 32-bit ");
                }

                // TrimEnd drops the trailing space that each appended part leaves.
                versionString = sb.ToString().TrimEnd();
                return osVersion;
            }
            else
            {
                // GetVersionEx failed, so versionString keeps the unsupported-OS text.
                return -1;
            }
        }
        #endregion
        #endregion
    }
}
