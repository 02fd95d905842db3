using System.Runtime.InteropServices;

namespace qualelia.Client.IoManager.Dpms.PN
{
    /// <summary>
    /// One slot of a PROFINET device interface as the interface's diagnose answer holds it (after the ARs; see
    /// PNBusControl.ShowDiagnostics): the GSD module id plugged, slot number, flags, the ARs that own the slot (bit n:
    /// AR n) and those in which it is primary, and per direction the data length and the provider (IOPS) or
    /// consumer (IOCS) status (0x80 good).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PNSlotInfoData
    {
        public uint GsdModuleId;
        public byte Slot;
        public byte Flags;
        public byte ARStatus;
        public byte ARStatus2;
        public byte OutputLen;
        public byte OutIops;
        public byte InputLen;
        public byte InIocs;
    }
}
