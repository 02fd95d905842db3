using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The ScanControl interface (PcInterfaceType.ScanControl) with the settings its page edits:
    /// allowing inaccessible devices and clearing the connections' counters; kept as attributes of the
    /// interface's element (iocarg.Save).
    /// </summary>
    public class ScanControlInterfaceData : iocarg
    {
        public ScanControlInterfaceData(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool AllowInaccessible { get; set; }
        public bool Clear { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("AllowInaccessible", AllowInaccessible ? "1" : "0");
            w.WriteAttributeString("Clear", Clear ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            AllowInaccessible = e.GetAttribute("AllowInaccessible") == "1";
            Clear = e.GetAttribute("Clear") == "1";
        }
    }
}
