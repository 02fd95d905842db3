using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Drivers
{
    /// <summary>
    /// The generic UDP interface (032 qualelia/Client/IoManager/GenUdp/GenUdpInterfaceControl.cs edits it): the UDP
    /// ports it receives on (a list such as "5010,5020-5025"), kept as an attribute of the interface's element (iocarg.Save).
    /// </summary>
    public class CGenUdpInterface : iocarg, IConfigEIC
    {
        public CGenUdpInterface(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public PhysId Id => iocb;

        public uint UniqueID => iocb.Value;

        public string GenUdpPorts { get; set; } = "";

        internal override void SaveSettings(XmlWriter w) => w.WriteAttributeString("UdpPorts", GenUdpPorts ?? "");

        internal override void LoadSettings(XmlElement e) => GenUdpPorts = e.GetAttribute("UdpPorts");
    }
}
