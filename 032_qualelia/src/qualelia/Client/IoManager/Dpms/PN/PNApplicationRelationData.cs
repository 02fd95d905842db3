using System.Runtime.InteropServices;

namespace qualelia.Client.IoManager.Dpms.PN
{
    /// <summary>
    /// One application relation (AR) of a PROFINET device interface as its diagnose answer holds it (eight entries,
    /// AR 0 to 7; see PNBusControl.ShowDiagnostics): its state (0: no AR), the MAC address of its controller and the
    /// cycle times (µs) of its output and input communication relations.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct PNApplicationRelationData
    {
        public const int Count = 8;

        public byte State;
        public byte Reserved;
        public fixed byte ControllerMac[6];
        public uint OutputCycleUs;
        public uint InputCycleUs;
    }
}
