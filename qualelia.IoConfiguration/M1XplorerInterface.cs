using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The Bachmann M1 Xplorer interface with the settings its page edits: clearing the performance
    /// counters at start, reading all (also inaccessible) data and allowing inaccessible operands;
    /// kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class Cm1xplnu : iocarg
    {
        public Cm1xplnu(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool allowClear;
        public bool allowSpyAll;
        public bool allowInaccessibleOperands;

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("AllowClear", allowClear ? "1" : "0");
            w.WriteAttributeString("AllowSpyAll", allowSpyAll ? "1" : "0");
            w.WriteAttributeString("AllowInaccessibleOperands", allowInaccessibleOperands ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            allowClear = e.GetAttribute("AllowClear") == "1";
            allowSpyAll = e.GetAttribute("AllowSpyAll") == "1";
            allowInaccessibleOperands = e.GetAttribute("AllowInaccessibleOperands") == "1";
        }
    }
}
