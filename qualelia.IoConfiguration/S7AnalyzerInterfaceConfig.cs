using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>An interface whose settings page names its in-use state m_enabled.</summary>
    public class InterfaceConfigBase : iocarg
    {
        public InterfaceConfigBase(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool m_enabled { get { return iogu; } set { iogu = value; } }
    }

    /// <summary>
    /// The S7 Xplorer interface (PcInterfaceType.S7Analyzer) with the settings its page edits: clearing
    /// the connections' counters, allowing inaccessible data and operands, enabling outputs; kept as
    /// attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class S7AnalyzerInterfaceConfig : InterfaceConfigBase
    {
        public S7AnalyzerInterfaceConfig(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool m_allowClear;
        public bool m_allowInAccessible;
        public bool m_allowInAccessibleOperands;
        public bool EnableOutputs { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Clear", m_allowClear ? "1" : "0");
            w.WriteAttributeString("AllowInaccessible", m_allowInAccessible ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleOperands", m_allowInAccessibleOperands ? "1" : "0");
            w.WriteAttributeString("EnableOutputs", EnableOutputs ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            m_allowClear = e.GetAttribute("Clear") == "1";
            m_allowInAccessible = e.GetAttribute("AllowInaccessible") == "1";
            m_allowInAccessibleOperands = e.GetAttribute("AllowInaccessibleOperands") == "1";
            EnableOutputs = e.GetAttribute("EnableOutputs") == "1";
        }
    }
}
