using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Sigmatek
{
    /// <summary>
    /// The Sigmatek interface with the settings its page edits: clearing the performance counters at
    /// start, reading inaccessible data and symbols; kept as attributes of the interface's element
    /// (iocarg.Save).
    /// </summary>
    public class SigmatekOptions : iocarg
    {
        public SigmatekOptions(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool ClearPerformanceCounters { get; set; }
        public bool AllowInaccessibleData { get; set; }
        public bool AllowInaccessibleSymbols { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("ClearPerformanceCounters", ClearPerformanceCounters ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleData", AllowInaccessibleData ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleSymbols", AllowInaccessibleSymbols ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            ClearPerformanceCounters = e.GetAttribute("ClearPerformanceCounters") == "1";
            AllowInaccessibleData = e.GetAttribute("AllowInaccessibleData") == "1";
            AllowInaccessibleSymbols = e.GetAttribute("AllowInaccessibleSymbols") == "1";
        }
    }
}
