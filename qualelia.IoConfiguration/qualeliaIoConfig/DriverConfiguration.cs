using System;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.ProcessData;

namespace qualeliaIoConfig
{
    /// <summary>
    /// The DTBox request interface's driver settings, as its page (DTBoxReqInterfaceControl) edits them: the
    /// driver on or off, what it does when a DTBox reports changed resources, whether inaccessible agents and
    /// symbols are allowed, and the agents it connects to (the first agent number and their count); Parent is
    /// the configuration whose address books the page's manage button opens.
    /// </summary>
    public class DriverConfiguration : iocarg
    {
        public DriverConfiguration(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool DTBoxEnabled { get; set; }
        public ExpectedResChangeResponse DTBoxExpectedResChangeResponse { get; set; } = ExpectedResChangeResponse.AlwaysAbort;
        public bool DTBoxAllowInaccessibleAgents { get; set; }
        public bool DTBoxAllowInaccessibleSymbols { get; set; }
        public int DTBoxConnMaxAgentIdx { get; set; }
        public int DTBoxConnCount { get; set; } = 2;

        public iocagx Parent => ioca;

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("DTBoxEnabled", DTBoxEnabled ? "1" : "0");
            w.WriteAttributeString("ResChangeResponse", DTBoxExpectedResChangeResponse.ToString());
            w.WriteAttributeString("AllowInaccessibleAgents", DTBoxAllowInaccessibleAgents ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleSymbols", DTBoxAllowInaccessibleSymbols ? "1" : "0");
            w.WriteAttributeString("FirstAgent", DTBoxConnMaxAgentIdx.ToString());
            w.WriteAttributeString("AgentCount", DTBoxConnCount.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            DTBoxEnabled = e.GetAttribute("DTBoxEnabled") == "1";
            if (Enum.TryParse(e.GetAttribute("ResChangeResponse"), out ExpectedResChangeResponse response))
                DTBoxExpectedResChangeResponse = response;
            DTBoxAllowInaccessibleAgents = e.GetAttribute("AllowInaccessibleAgents") == "1";
            DTBoxAllowInaccessibleSymbols = e.GetAttribute("AllowInaccessibleSymbols") == "1";
            if (int.TryParse(e.GetAttribute("FirstAgent"), out int first))
                DTBoxConnMaxAgentIdx = first;
            if (int.TryParse(e.GetAttribute("AgentCount"), out int count))
                DTBoxConnCount = count;
        }
    }
}
