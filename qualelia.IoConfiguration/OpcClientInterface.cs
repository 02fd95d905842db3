using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An OPC client interface (032 qualelia/Controls/OpcClientInterfaceControl.cs edits it; interface number 1 is
    /// the output one): allowing inaccessible data, the timeout in s (negative: off, the value kept), clearing or
    /// ignoring the data when the acquisition stops, one connection per module; kept as attributes of the
    /// interface's element (iocarg.Save). m_unitId tells the interfaces apart (their number).
    /// </summary>
    public class OpcClientConfiguration : iocarg
    {
        public OpcClientConfiguration(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool m_allowInaccessible;
        public int Timeout { get; set; }
        public bool ClearDataWhenStop { get; set; }
        public bool IgnoreWhenStop { get; set; }
        public bool CreateConnPerModule { get; set; }

        public int m_unitId => iocb.InterfaceNr;

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("AllowInaccessible", m_allowInaccessible ? "1" : "0");
            w.WriteAttributeString("Timeout", Timeout.ToString());
            w.WriteAttributeString("ClearDataWhenStop", ClearDataWhenStop ? "1" : "0");
            w.WriteAttributeString("IgnoreWhenStop", IgnoreWhenStop ? "1" : "0");
            w.WriteAttributeString("CreateConnPerModule", CreateConnPerModule ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            m_allowInaccessible = e.GetAttribute("AllowInaccessible") == "1";
            Timeout = iocagx.Int(e, "Timeout");
            ClearDataWhenStop = e.GetAttribute("ClearDataWhenStop") == "1";
            IgnoreWhenStop = e.GetAttribute("IgnoreWhenStop") == "1";
            CreateConnPerModule = e.GetAttribute("CreateConnPerModule") == "1";
        }
    }
}
