/*
 * Defines a 64-bit layout of the remove-device parameters, filled from an architecture-independent
 * struct, plus constants for SetupAPI calls: an invalid-handle value, a property code, buffer
 * limits and error codes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Policy;

namespace SetupApiWrapper
{
    /// <summary>
    /// Sequential layout with 8-byte packing keeps the fields in declaration order on 8-byte
    /// boundaries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct SP_REMOVEDEVICE_PARAMS_X64
    {
        public SP_CLASSINSTALL_HEADER_X64 ClassInstallHeader;
        public DiRemovedeviceFlags Scope;
        public uint HwProfile;

        /// <summary>
        /// The header is converted through its own 64-bit constructor, and the other two fields are
        /// copied unchanged.
        /// </summary>
        public SP_REMOVEDEVICE_PARAMS_X64(SP_REMOVEDEVICE_PARAMS archIndep)
        {
            ClassInstallHeader = new SP_CLASSINSTALL_HEADER_X64(archIndep.ClassInstallHeader);
            Scope = archIndep.Scope;
            HwProfile = archIndep.HwProfile;
        }


    }

    public class SetupAPIConstants
    {
        public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);
        public const int SPDRP_CLASSGUID = 0x00000008; //  ;Class GUID (R/W)
        public const int ERROR_INVALID_DATA = 0x0000000D;
        public const int MAX_DEVICE_ID_LEN = 200;
        public const uint ERROR_NO_SUCH_DEVINST = 0xE000020B;
        public const uint ERROR_ERROR_NO_MORE_ITEMS = 259;


        // ;---------------------------------------------------------------
        // ; Error code to HRESULT translation

        private const uint APPLICATION_ERROR_MASK = 0x20000000;
        /// <summary>
        /// The severity values differ only in the top two bits (30 and 31).
        /// </summary>
        private const uint ERROR_SEVERITY_SUCCESS = 0x00000000;
        private const uint ERROR_SEVERITY_INFORMATIONAL = 0x40000000;
        private const uint ERROR_SEVERITY_WARNING = 0x80000000;
        private const uint ERROR_SEVERITY_ERROR = 0xC0000000;

        public const int ERROR_INSUFFICIENT_BUFFER = 0x7A;
        /// <summary>
        /// OR-ing the parts gives 0xE000023C, because 0xE0000000 already contains the 0x20000000
        /// bit.
        /// </summary>
        public const uint ERROR_NOT_AN_INSTALLED_OEM_INF = ((0xE0000000) | (0x20000000) | (0x0000023C));
        public const uint ERROR_INF_IN_USE_BY_DEVICES = ((0xE0000000) | (0x20000000) | (0x0000023D));

    }
}
