using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Driver
{
    /// <summary>
    /// The AN-X DCSNet interface (032 qualelia/Client/iomxf.cs, AnxInterfaceControl, edits it): the UDP port it
    /// receives on (47920 unless set, as the page's Reset sets it) and its address for the diagnose requests.
    /// </summary>
    public class AnxInterfaceConfig : iocarg
    {
        public AnxInterfaceConfig(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public int PortNr { get; set; } = 47920;
        public PhysId InterfaceId => iocb;

        /// <summary>The port as an attribute of the interface's element (iocarg.Save).</summary>
        internal override void SaveSettings(XmlWriter w) => w.WriteAttributeString("PortNr", PortNr.ToString());

        /// <summary>Reads what SaveSettings wrote.</summary>
        internal override void LoadSettings(XmlElement e)
        {
            if (int.TryParse(e.GetAttribute("PortNr"), out int port))
                PortNr = port;
        }
    }
}
