/*
 * Flag values for Configuration Manager device-node lookup and for driver-update install calls.
 * Each set ends with a BITS member that ORs every flag before it, so 0x7 = 0x1 | 0x2 | 0x4 can
 * serve as a validity mask.
 */
namespace SetupApiWrapper
{
    public enum CmLocateDevnodeFlags : uint
    {
        CM_LOCATE_DEVNODE_NORMAL = 0x00000000,
        CM_LOCATE_DEVNODE_PHANTOM = 0x00000001,
        CM_LOCATE_DEVNODE_CANCELREMOVE = 0x00000002,
        CM_LOCATE_DEVNODE_NOVALIDATION = 0x00000004, // ConfigurationManager2+
        CM_LOCATE_DEVNODE_BITS = 0x00000007
    }

    public enum InstallFlags : uint
    {
        INSTALLFLAG_FORCE = 0x00000001,
        INSTALLFLAG_READONLY = 0x00000002,
        INSTALLFLAG_NONINTERACTIVE = 0x00000004,
        INSTALLFLAG_BITS = (INSTALLFLAG_FORCE | INSTALLFLAG_READONLY | INSTALLFLAG_NONINTERACTIVE)
    }
}
