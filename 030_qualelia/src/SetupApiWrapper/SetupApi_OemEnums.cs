/*
 * Source media types and copy-style values for the Windows SetupCopyOEMInf call. The copy-style
 * values are distinct bits, so they can be ORed together.
 */
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace SetupApiWrapper
{
    public enum OemSourceMediaType : int
    {
        SPOST_NONE = 0,
        SPOST_PATH = 1,
        SPOST_URL = 2,
        SPOST_MAX = 3
    }

    public enum OemCopyStyle : int
    {
        SP_COPY_NEWER = 0x00000004,
        SP_COPY_NEWER_ONLY = 0x00010000,
        SP_COPY_OEMINF_CATALOG_ONLY = 0x00040000
    }
}
