using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The Modbus master interface with the settings its page edits: the server's log and reading
    /// inaccessible memory; kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class ModbusMasterInterfaceData : iocarg
    {
        public ModbusMasterInterfaceData(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool ModbusMasterLogEnabled { get; set; }
        public bool ModbusMasterAllowInaccessibleMemory { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("LogEnabled", ModbusMasterLogEnabled ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleMemory", ModbusMasterAllowInaccessibleMemory ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            ModbusMasterLogEnabled = e.GetAttribute("LogEnabled") == "1";
            ModbusMasterAllowInaccessibleMemory = e.GetAttribute("AllowInaccessibleMemory") == "1";
        }
    }
}
