using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// A Scramnet card (032 qualelia/DiagnosticPages/ScramnetInterfaceControl.cs shows it): its address
    /// (SlotNumber), the PCI bus and device it sits in, and how the words of its shared memory are swapped
    /// (SwapMode: the index of the page's swap choice); kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class PciState : iocarg
    {
        public PciState(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public PhysId SlotNumber => iocb;

        public int BusNr { get; set; }

        public int DeviceNumber { get; set; }

        public int SwapMode { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("BusNr", BusNr.ToString());
            w.WriteAttributeString("DeviceNr", DeviceNumber.ToString());
            w.WriteAttributeString("SwapMode", SwapMode.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            BusNr = int.TryParse(e.GetAttribute("BusNr"), out int bus) ? bus : 0;
            DeviceNumber = int.TryParse(e.GetAttribute("DeviceNr"), out int device) ? device : 0;
            SwapMode = int.TryParse(e.GetAttribute("SwapMode"), out int swap) ? swap : 0;
        }
    }
}
