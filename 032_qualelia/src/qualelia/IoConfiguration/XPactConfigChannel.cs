using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>A device of an XPact configuration and its channels; ContactMode browsers list only contact configurations.</summary>
    public class XPactConfigDevice
    {
        public string Name { get; set; } = "";
        public bool IsXPactContactConfig { get; set; }
        public List<XPactConfigChannel> Channels { get; } = new List<XPactConfigChannel>();

        public string GetFullSymbolName()
        {
            return Name;
        }

        public override string ToString() { return GetFullSymbolName(); }
    }

    /// <summary>A channel of an XPact device and its signals.</summary>
    public class XPactConfigChannel
    {
        public XPactConfigDevice Device { get; set; }
        public string Name { get; set; } = "";
        public List<XPactConfigSignal> Signals { get; } = new List<XPactConfigSignal>();

        public string GetFullSymbolName()
        {
            return Device == null ? Name : Device.GetFullSymbolName() + "." + Name;
        }

        public override string ToString() { return GetFullSymbolName(); }
    }
}
