using System.Collections.Generic;
using System.Xml;
using qualelia.IoConfiguration;

// The TCnet board interface of the configuration as its page (032 qualelia/Client/TCNetInterfaceConfigurationControl.cs)
// edits it, and the settings it keeps.
namespace qualelia.Client
{
    public enum TCNetBoardType { Unknown, TCNet100, TCNet1g, TCNetPCIe }

    /// <summary>Scan cycles and network distances of a TCNet-100/1G board.</summary>
    public class TCNetHWSettings
    {
        public ushort HScanCycle { get; set; } = 10;
        public ushort MScanCycle { get; set; } = 20;
        public ushort LScanCycle { get; set; } = 100;
        public ushort MaxNodeDist { get; set; } = 1;
        public ushort MaxRepeater { get; set; } = 1;
    }

    /// <summary>Scan cycles and network sizes of a TCNet PCIe board.</summary>
    public class TCNetHWSettingsPCIe
    {
        public ushort HScanCycle { get; set; } = 10;
        public ushort MScanCycle { get; set; } = 20;
        public ushort LScanCycle { get; set; } = 100;
        public ushort MaxNodeDist { get; set; } = 10;
        public ushort LoopTotalExt { get; set; } = 10;
        public ushort MaxUtghJtgiDist { get; set; } = 10;
        public ushort NumTg { get; set; }
        public ushort NumUtgh { get; set; }
        public ushort NumJtgi { get; set; }
    }

    /// <summary>The modules' links of a connection of the interface.</summary>
    public class CIOManConnection
    {
        public List<CSignalOffsetList> Connections { get; } = new List<CSignalOffsetList>();

        /// <summary>Adds the link; false when it holds no signals to read.</summary>
        public bool AddConnection(CSignalOffsetList link)
        {
            if (link == null || Connections.Contains(link))
                return false;
            Connections.Add(link);
            return true;
        }
    }

    /// <summary>
    /// A TCNet board interface (PcInterfaceType.TCNet) with the settings its page edits: its board, scan settings, address
    /// book and the connections of its modules; the settings are attributes and elements of the interface's element.
    /// </summary>
    public class CIOManConfigTCNet : iocarg
    {
        public CIOManConfigTCNet(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        private readonly List<CIOManConnection> connections = new List<CIOManConnection> { new CIOManConnection() };

        public TCNetBoardType HardwareType { get; set; }
        public TCNetHWSettings HWSettings { get; } = new TCNetHWSettings();
        public TCNetHWSettingsPCIe HWSettingsPCIe { get; } = new TCNetHWSettingsPCIe();
        public PhysId BoardNr => iocb;
        public string AddrBookFile { get; set; } = "";
        public string StructFilesFolder { get; set; } = "";
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool UseAddrBookComments { get; set; }

        /// <summary>The connection of the index; null: none.</summary>
        public CIOManConnection GetConnection(int index)
        {
            return index >= 0 && index < connections.Count ? connections[index] : null;
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("HardwareType", ((int)HardwareType).ToString());
            w.WriteAttributeString("AddrBookFile", AddrBookFile ?? "");
            w.WriteAttributeString("StructFilesFolder", StructFilesFolder ?? "");
            w.WriteAttributeString("Username", Username ?? "");
            w.WriteAttributeString("Password", Password ?? "");
            w.WriteAttributeString("UseAddrBookComments", UseAddrBookComments ? "1" : "0");
            w.WriteStartElement("HWSettings");
            SettingsXml.Write(w, HWSettings);
            w.WriteEndElement();
            w.WriteStartElement("HWSettingsPCIe");
            SettingsXml.Write(w, HWSettingsPCIe);
            w.WriteEndElement();
        }

        internal override void LoadSettings(XmlElement e)
        {
            HardwareType = (TCNetBoardType)iocagx.Int(e, "HardwareType");
            AddrBookFile = e.GetAttribute("AddrBookFile");
            StructFilesFolder = e.GetAttribute("StructFilesFolder");
            Username = e.GetAttribute("Username");
            Password = e.GetAttribute("Password");
            UseAddrBookComments = e.GetAttribute("UseAddrBookComments") == "1";
            if (e["HWSettings"] != null)
                SettingsXml.Read(e["HWSettings"], HWSettings);
            if (e["HWSettingsPCIe"] != null)
                SettingsXml.Read(e["HWSettingsPCIe"], HWSettingsPCIe);
        }
    }
}
