using System;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// A trigger that another station of a multi-station setup sends; it shows up as module
    /// ModuleNr. Unsynchronized stations send their triggers without a common time base.
    /// </summary>
    [Serializable]
    public class ExternalTrigger : IComparable<ExternalTrigger>
    {
        public int ModuleNr;
        public string ModuleName;
        public string SlaveName;
        public bool IsUnSynchronized;

        public ExternalTrigger()
        {
            ModuleName = string.Empty;
            SlaveName = string.Empty;
        }

        /// <summary>Ordered by module number.</summary>
        public int CompareTo(ExternalTrigger other)
        {
            return ModuleNr.CompareTo(other.ModuleNr);
        }

        /// <summary>The same station: module number, module and slave name (synchronized or not).</summary>
        public bool IsSame(ExternalTrigger other)
        {
            return other != null && ModuleNr == other.ModuleNr && ModuleName == other.ModuleName && SlaveName == other.SlaveName;
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("ExternalTrigger");
            xmlOut.AddElement("ModuleNr", ModuleNr);
            xmlOut.AddElement("ModuleName", ModuleName);
            xmlOut.AddElement("SlaveName", SlaveName);
            xmlOut.AddElement("UnSynchronized", IsUnSynchronized);
            xmlOut.WriteEndElement();
        }

        public static ExternalTrigger LoadFromXml(XmlNode node)
        {
            ExternalTrigger t = new ExternalTrigger();
            t.ModuleNr = node.LoadElementInt("ModuleNr", 0);
            t.ModuleName = node.LoadElementString("ModuleName", "");
            t.SlaveName = node.LoadElementString("SlaveName", "");
            t.IsUnSynchronized = node.LoadElementBool("UnSynchronized", false);
            return t;
        }

        public override string ToString()
        {
            return ModuleName;
        }
    }
}
