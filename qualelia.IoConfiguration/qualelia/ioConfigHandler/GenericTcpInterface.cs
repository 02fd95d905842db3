using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.ioConfigHandler
{
    /// <summary>
    /// The generic TCP interface (032 qualelia/IOManager/Controls/GenTcpInterfaceControl.cs edits it): the TCP
    /// ports it listens on (a list such as "5010,5020-5025") and the send buffer size in KByte, kept as
    /// attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class IOCGenericTCPInterfaceModule : iocarg
    {
        public IOCGenericTCPInterfaceModule(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public string TCPPorts { get; set; } = "";

        public int SendBufferSizeInKByte { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("TCPPorts", TCPPorts ?? "");
            w.WriteAttributeString("SendBufferSize", SendBufferSizeInKByte.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            TCPPorts = e.GetAttribute("TCPPorts");
            if (int.TryParse(e.GetAttribute("SendBufferSize"), out int size))
                SendBufferSizeInKByte = size;
        }
    }
}
