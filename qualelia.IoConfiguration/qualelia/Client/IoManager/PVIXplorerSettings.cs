using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The PVI Xplorer (B&amp;R) interface with the settings its page edits: clearing the connections'
    /// counters, reading inaccessible data and inaccessible symbols; kept as attributes of the
    /// interface's element (iocarg.Save).
    /// </summary>
    public class PVIXplorerSettings : iocarg
    {
        public PVIXplorerSettings(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool ClearData { get; set; }
        public bool AllowInaccessible { get; set; }
        public bool AllowInaccessibleSymbols { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("ClearData", ClearData ? "1" : "0");
            w.WriteAttributeString("AllowInaccessible", AllowInaccessible ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleSymbols", AllowInaccessibleSymbols ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            ClearData = e.GetAttribute("ClearData") == "1";
            AllowInaccessible = e.GetAttribute("AllowInaccessible") == "1";
            AllowInaccessibleSymbols = e.GetAttribute("AllowInaccessibleSymbols") == "1";
        }
    }
}
