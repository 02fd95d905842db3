using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>
    /// A TCP/IP protocol interface of the server (VIP, S7 or TDC protocol) with the port it listens on, kept as the
    /// Port attribute of the interface's element; a new one has the port its page resets to (VIP 5001, S7 4170, TDC 4171).
    /// </summary>
    public class TcpIpInterfaceInfo : iocarg
    {
        public TcpIpInterfaceInfo(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
        {
            PortNr = id.InterfaceType == PcInterfaceType.VIP ? 5001 : id.InterfaceType == PcInterfaceType.TDC ? 4171 : 4170;
        }

        public int PortNr { get; set; }

        internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("Port", PortNr.ToString());

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            if (int.TryParse(e.GetAttribute("Port"), out int port))
                PortNr = port;
        }
    }
}
