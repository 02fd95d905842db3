/*
 * Integer constants for Windows version and processor checks. They cover values reported by the
 * Windows version-info and system-info APIs, plus this program's own OS codes that pack an
 * architecture bit above a version number.
 */
namespace qualelia.Installer.WDMDrv
{
    /// <summary>
    /// Before masking, the version codes rise in release order from 5001 to 10000, so they can be
    /// compared with less-than or greater-than.
    /// </summary>
    public static class OSConstants
    {
        //from http://msdn.microsoft.com/en-us/library/windows/desktop/ms724429(v=vs.85).aspx

        public const int
            PROCESSOR_ARCHITECTURE_INTEL = 0,
            PROCESSOR_ARCHITECTURE_IA64 = 6,
            PROCESSOR_ARCHITECTURE_AMD64 = 9,

            VER_PLATFORM_WIN32_NT = 2,

            VER_NT_WORKSTATION = 1,

            VER_SUITE_BLADE = 0x00000400,
            VER_SUITE_COMPUTE_SERVER = 0x00004000,
            VER_SUITE_DATACENTER = 0x00000080,
            VER_SUITE_ENTERPRISE = 0x00000002,
            VER_SUITE_PERSONAL = 0x00000200,
            VER_SUITE_STORAGE_SERVER = 0x00002000,
            VER_SUITE_WH_SERVER = 0x00008000,

            SM_SERVERR2 = 89;

        //from http://msdn.microsoft.com/en-us/library/windows/desktop/ms724358(v=vs.85).aspx

        public const int
            PRODUCT_ULTIMATE = 1,
            PRODUCT_PROFESSIONAL = 48,
            PRODUCT_HOME_PREMIUM = 3,
            PRODUCT_HOME_BASIC = 2,
            PRODUCT_ENTERPRISE = 4,
            PRODUCT_BUSINESS = 6,
            PRODUCT_STARTER = 11,
            PRODUCT_CLUSTER_SERVER = 18,
            PRODUCT_DATACENTER_SERVER = 8,
            PRODUCT_DATACENTER_SERVER_CORE = 12,
            PRODUCT_ENTERPRISE_SERVER = 10,
            PRODUCT_ENTERPRISE_SERVER_CORE = 14,
            PRODUCT_ENTERPRISE_SERVER_IA64 = 15,
            PRODUCT_SMALLBUSINESS_SERVER = 9,
            PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 25,
            PRODUCT_STANDARD_SERVER = 7,
            PRODUCT_STANDARD_SERVER_CORE = 13,
            PRODUCT_WEB_SERVER = 17;

        /// <summary>
        /// The architecture sits in bits 16 to 19 (mask 0xF0000), with the version below it. For
        /// example, OS_W7X64 = 6001 | 0x10000 = 0x11771. ANDing with OS_ARCH_MASK yields 0x10000,
        /// and clearing those bits recovers 6001. OS_W10 (10000, or 0x2710) still fits below the
        /// mask.
        /// </summary>
        public const int
            OS_ARCH_MASK = 0xF0000,
            OS_ARCH_X86 = 0,
            OS_ARCH_X64 = 0x10000,
            OS_WXP = 5001,
            OS_W2K3 = 5002,
            OS_WLH = 6000,
            OS_W7 = 6001,
            OS_W8 = 6002,
            OS_W81 = 6003,
            OS_W10 = 10000,

            OS_W7X64 = OS_W7 | OS_ARCH_X64,
            OS_W8X64 = OS_W8 | OS_ARCH_X64,
            OS_W81X64 = OS_W81 | OS_ARCH_X64,
            OS_W10X64 = OS_W10 | OS_ARCH_X64;

    }
}
