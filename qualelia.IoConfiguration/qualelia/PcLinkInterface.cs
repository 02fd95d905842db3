using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// A PcLink card (032 qualelia/PcLinkInterfaceControl.cs edits it): its address (CardId), whether it is in
    /// use, the firmware loaded onto it and, when it takes part actively, its drop number and drop depth (both
    /// 0: passive); kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class IoPcLinkManager : iocarg
    {
        public IoPcLinkManager(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public PhysId CardId => iocb;

        public bool InUse
        {
            get { return iogu; }
            set { iogu = value; }
        }

        public string CardFirmware { get; set; } = "";

        public int DropNr { get; set; }

        public int DropDepth { get; set; }

        /// <summary>The card takes part with a drop of its own (a passive card has drop depth 0).</summary>
        public bool IsActive => DropDepth > 0;

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Firmware", CardFirmware ?? "");
            w.WriteAttributeString("DropNr", DropNr.ToString());
            w.WriteAttributeString("DropDepth", DropDepth.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            CardFirmware = e.GetAttribute("Firmware");
            DropNr = int.TryParse(e.GetAttribute("DropNr"), out int nr) ? nr : 0;
            DropDepth = int.TryParse(e.GetAttribute("DropDepth"), out int depth) ? depth : 0;
        }
    }
}
