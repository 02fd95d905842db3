/*
 * Declares the two kernel32 structures, SYSTEM_INFO and OSVERSIONINFOEX, with sequential layout so
 * that P/Invoke calls can fill them in native field order. Marshalling copies by position, so the
 * order and size of every field must match the native definitions exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace qualelia.Installer.FOBDNetwork
{
    /// <summary>
    /// kernel32 SYSTEM_INFO, filled by GetNativeSystemInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SYSTEM_INFO
    {
        public ushort processorArchitecture;
        public ushort reserved;
        public uint pageSize;
        /// <summary>
        /// These fields are pointer-sized, so the structure's size and offsets follow the bitness
        /// of the process.
        /// </summary>
        public IntPtr minimumApplicationAddress;
        public IntPtr maximumApplicationAddress;
        public UIntPtr activeProcessorMask;
        public uint numberOfProcessors;
        public uint processorType;
        public uint allocationGranularity;
        public ushort processorLevel;
        public ushort processorRevision;
    }

    /// <summary>
    /// kernel32 OSVERSIONINFOEX (ANSI, as GetVersionEx is imported), filled by GetVersionEx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct OSVERSIONINFO
    {
        /// <summary>
        /// GetVersionEx reads this size to tell which structure it was given, so callers set it to
        /// Marshal.SizeOf of this struct before the call.
        /// </summary>
        public uint dwOSVersionInfoSize;
        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        public uint dwPlatformId;
        /// <summary>
        /// A fixed inline buffer of 128 characters; with the default ANSI struct marshalling, each
        /// character takes one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public ushort wServicePackMajor;
        public ushort wServicePackMinor;
        public ushort wSuiteMask;
        public byte wProductType;
        public byte wReserved;
    }
}
