using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The TwinCAT Xplorer interface with the settings its page edits: clearing the server's log, reading
    /// inaccessible properties and constants, checking the address books at start and writing outputs;
    /// kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class TwinCATXplorerProperties : iocarg
    {
        public TwinCATXplorerProperties(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool ClearData { get; set; }
        public bool AllowInaccessibleProperties { get; set; }
        public bool AllowInaccessibleConstants { get; set; }
        public bool CheckAdbAtStart { get; set; }
        public bool EnableOutputs { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("ClearData", ClearData ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleProperties", AllowInaccessibleProperties ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleConstants", AllowInaccessibleConstants ? "1" : "0");
            w.WriteAttributeString("CheckAdbAtStart", CheckAdbAtStart ? "1" : "0");
            w.WriteAttributeString("EnableOutputs", EnableOutputs ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            ClearData = e.GetAttribute("ClearData") == "1";
            AllowInaccessibleProperties = e.GetAttribute("AllowInaccessibleProperties") == "1";
            AllowInaccessibleConstants = e.GetAttribute("AllowInaccessibleConstants") == "1";
            CheckAdbAtStart = e.GetAttribute("CheckAdbAtStart") == "1";
            EnableOutputs = e.GetAttribute("EnableOutputs") == "1";
        }
    }
}
