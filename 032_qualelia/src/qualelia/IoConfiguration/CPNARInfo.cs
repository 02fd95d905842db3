using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An application relation (AR) of a PROFINET device as the diagnostics read it (CPNDeviceInfo.ARs):
    /// its key, status byte (0x80 time-out, low nibble the connection state), controller MAC, AR type and
    /// frame data properties bits, creation time (ticks), the input and output communication relations
    /// and the subslots it serves.
    /// </summary>
    [Serializable]
    public class CPNARInfo
    {
        public ulong Key { get; set; }
        public int Status { get; set; }
        public string CtrlMac { get; set; } = "";
        public ushort ArType { get; set; }
        public uint FrameDataProp { get; set; }
        public long CreationTime { get; set; }
        public CPNCRInfo InputCR { get; set; }
        public CPNCRInfo OutputCR { get; set; }
        public List<CPNSubSlotInfo> Slots { get; set; } = new List<CPNSubSlotInfo>();

        /// <summary>The name the AR is listed under: the controller it belongs to.</summary>
        public string GetName()
        {
            return CtrlMac;
        }
    }
}
