using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A PROFINET device with its details as the diagnostics read them (GetCPNDeviceInfo): vendor
    /// and device id, the tap direction bits (0x80: tap, 0x01 port A, 0x02 port B), connection
    /// counters and the application relations (ARs) of the device.
    /// </summary>
    [Serializable]
    public class CPNDeviceInfo : CPNDeviceShortInfo
    {
        public ushort VendorId { get; set; }
        public ushort DeviceId { get; set; }
        public string VendorInfo { get; set; } = "";
        public int TAPDirection { get; set; }
        public uint ARConnReadyCnt { get; set; }
        public uint ARConnTriesCnt { get; set; }
        public List<CPNARInfo> ARs { get; set; } = new List<CPNARInfo>();
    }
}
