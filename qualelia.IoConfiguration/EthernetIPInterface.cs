using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The EtherNet/IP interface (032 qualelia/Client/IoManager/EthernetIPInterfaceControl.cs edits it): the multicast
    /// address its connections use (ip) and the time to live of its multicast telegrams (ttl, 1 to 255); the page
    /// also names its diagnose requests and memory by the address.
    /// </summary>
    public class IOModuleConfig : iocarg
    {
        public IOModuleConfig(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public uint ip;
        public int ttl = 1;

        /// <summary>The address and time to live as attributes of the interface's element (iocarg.Save).</summary>
        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("MulticastAddress", ip.ToString());
            w.WriteAttributeString("MulticastTtl", ttl.ToString());
        }

        /// <summary>Reads what SaveSettings wrote.</summary>
        internal override void LoadSettings(XmlElement e)
        {
            uint.TryParse(e.GetAttribute("MulticastAddress"), out ip);
            if (int.TryParse(e.GetAttribute("MulticastTtl"), out int t))
                ttl = t;
        }
    }
}
