using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.IoSettings
{
    /// <summary>
    /// The DTBox UDP interface with the setting its page edits: the list of UDP ports it receives on
    /// (numbers, ranges with '-', separated by ',' or spaces); kept as an attribute of the interface's
    /// element (iocarg.Save).
    /// </summary>
    public class DTBoxNode : iocarg
    {
        public DTBoxNode(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public string PortList { get; set; } = "";

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("PortList", PortList ?? "");
        }

        internal override void LoadSettings(XmlElement e)
        {
            PortList = e.GetAttribute("PortList");
        }
    }
}
