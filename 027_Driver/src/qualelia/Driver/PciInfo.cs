using System;

namespace qualelia.Driver
{
    /// <summary>PCI data of a board as the driver reports it.</summary>
    [Serializable]
    public class PciInfo
    {
        public short DeviceId;
        public int BusNr;
        public int SlotNr;
        public string VendorName = "";
        /// <summary>The board's I/O and memory ranges (address and length in bytes).</summary>
        public uint IO_Address;
        public uint IO_Length;
        public uint Mem_Address;
        public uint Mem_Length;
    }
}
