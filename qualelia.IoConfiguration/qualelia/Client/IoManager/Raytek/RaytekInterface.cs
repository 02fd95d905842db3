using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Raytek
{
    /// <summary>
    /// The Raytek interface with the settings its page edits: clearing the connections' counters and
    /// allowing inaccessible data; kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class RaytekInterface : iocarg
    {
        public RaytekInterface(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool Clear { get; set; }
        public bool AllowInaccessible { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Clear", Clear ? "1" : "0");
            w.WriteAttributeString("AllowInaccessible", AllowInaccessible ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            Clear = e.GetAttribute("Clear") == "1";
            AllowInaccessible = e.GetAttribute("AllowInaccessible") == "1";
        }
    }
}
