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
    }
}
