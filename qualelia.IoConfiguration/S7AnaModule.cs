using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using qualelia.IoManagement;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An S7 request module (ModuleType.S7Ana): the S7 device (iocayn) whose operands it requests through the
    /// CPU CPUName of an address book, over the connection settings iogs(index) (0; 1 for the second connection
    /// of a redundant device) that the connection pages (iomaeh) edit. CPUType is the CPU family of its first
    /// connection. A redundant device (IsRedundant) has two connections, each with its name and, for software
    /// redundancy, the operand that tells the active CPU (S7AnaRedundantIo). The settings are kept as attributes
    /// of the module's element and one S7Connection element per connection.
    /// </summary>
    public class S7AnaModule : iocalv, S7AnaRedundantIo
    {
        readonly List<CS7PCCPConfig> connections = new List<CS7PCCPConfig>();

        public string CPUName { get; set; } = "";

        public bool IsRedundant { get; set; }

        // edited on the redundant connection pages
        [Browsable(false)]
        public string[] ConnectionNames { get; } = { "", "" };

        [Browsable(false)]
        public bool[] UseSoftRed { get; } = new bool[2];

        [Browsable(false)]
        public S7Operand[] SoftRedOperand { get; } = { new S7Operand(""), new S7Operand("") };

        public S7CPUType CPUType
        {
            get { return iogs(0).CPUType; }
            set { iogs(0).CPUType = value; }
        }

        /// <summary>The settings of connection `index` (made with the defaults when first asked for).</summary>
        public CS7PCCPConfig iogs(int index)
        {
            while (connections.Count <= index)
                connections.Add(new CS7PCCPConfig(false, S7CPUType.S7_300_400) { Timeout = 5000 });
            return connections[index];
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("CPUName", CPUName ?? "");
            if (IsRedundant)
                w.WriteAttributeString("Redundant", "1");
            for (int i = 0; i < connections.Count; i++)
            {
                CS7PCCPConfig c = connections[i];
                w.WriteStartElement("S7Connection");
                if (i < ConnectionNames.Length)
                {
                    w.WriteAttributeString("Name", ConnectionNames[i] ?? "");
                    w.WriteAttributeString("SoftRed", UseSoftRed[i] ? "1" : "0");
                    w.WriteAttributeString("SoftRedOperand", SoftRedOperand[i].Text ?? "");
                }
                w.WriteAttributeString("CPUType", ((int)c.CPUType).ToString());
                w.WriteAttributeString("ConnMode", ((int)c.ConnMode).ToString());
                w.WriteAttributeString("ConnTyp", c.ConnTyp.ToString());
                w.WriteAttributeString("ProtType", c.ProtType.ToString());
                w.WriteAttributeString("PLCNr", c.PLCNr.ToString());
                w.WriteAttributeString("Dest", c.Dest ?? "");
                w.WriteAttributeString("AccessPoint", c.AccessPoint ?? "");
                w.WriteAttributeString("Rack", c.RackNr.ToString());
                w.WriteAttributeString("Slot", c.SlotNr.ToString());
                w.WriteAttributeString("Drive", c.DriveNr.ToString());
                w.WriteAttributeString("Timeout", c.Timeout.ToString());
                w.WriteAttributeString("Gateway", c.GatewayAddress ?? "");
                w.WriteAttributeString("SubnetId", c.SubnetIdAsString ?? "");
                w.WriteAttributeString("LocalRes", c.LocalRes.ToString());
                w.WriteAttributeString("RemoteRes", c.RemoteRes.ToString());
                w.WriteAttributeString("UseProjected", c.UseProjected ? "1" : "0");
                w.WriteAttributeString("UseProxy", c.UseProxy ? "1" : "0");
                w.WriteEndElement();
            }
        }

        internal override void LoadSettings(XmlElement e)
        {
            CPUName = e.GetAttribute("CPUName");
            IsRedundant = e.GetAttribute("Redundant") == "1";
            connections.Clear();
            foreach (XmlNode n in e.ChildNodes)
            {
                XmlElement c = n as XmlElement;
                if (c == null || c.Name != "S7Connection")
                    continue;
                int i = connections.Count;
                if (i < ConnectionNames.Length)
                {
                    ConnectionNames[i] = c.GetAttribute("Name");
                    UseSoftRed[i] = c.GetAttribute("SoftRed") == "1";
                    SoftRedOperand[i].SetName(c.GetAttribute("SoftRedOperand"));
                }
                connections.Add(new CS7PCCPConfig(c.GetAttribute("UseProxy") == "1", (S7CPUType)iocagx.Int(c, "CPUType"))
                {
                    ConnMode = (S7ConnMode)iocagx.Int(c, "ConnMode"),
                    ConnTyp = iocagx.Int(c, "ConnTyp"),
                    ProtType = iocagx.Int(c, "ProtType"),
                    PLCNr = iocagx.Int(c, "PLCNr"),
                    Dest = c.GetAttribute("Dest"),
                    AccessPoint = c.GetAttribute("AccessPoint"),
                    RackNr = iocagx.Int(c, "Rack"),
                    SlotNr = iocagx.Int(c, "Slot"),
                    DriveNr = (short)iocagx.Int(c, "Drive"),
                    Timeout = iocagx.Int(c, "Timeout"),
                    GatewayAddress = c.GetAttribute("Gateway"),
                    SubnetIdAsString = c.GetAttribute("SubnetId"),
                    LocalRes = (short)iocagx.Int(c, "LocalRes"),
                    RemoteRes = (short)iocagx.Int(c, "RemoteRes"),
                    UseProjected = c.GetAttribute("UseProjected") == "1",
                });
            }
        }
    }
}
