/*
 * Holds the settings of one technostring: its name, whether it is enabled, its module, the
 * interface it comes in on and its ordered list of named sections. SaveToXml and LoadFromXml turn
 * these settings into a "Technostring" XML element and back. LoadFromXml reads neither the name
 * nor the interface type, so the object has to be built with both before it loads. The static
 * helpers split a "Technostring.Section" address at its first dot.
 */
using System;
using System.Collections;
using System.Xml;
using qualelia.Utility;

namespace qualelia.IoConfiguration
{
    /// <summary>The interface a technostring arrives on (its type; the type specific settings, when any).</summary>
    [Serializable]
    public class CTechnostringInterfaceConfig
    {
        public TechnostringInterfaceType ItfType;
        /// <summary>
        /// Stays null unless a caller sets it. While it is null, SaveToXml writes no Interface
        /// element and LoadFromXml skips any Interface element it finds.
        /// </summary>
        public ITechnoItfSettings Settings;

        /// <summary>
        /// Settings is left null here, because the type alone does not create them.
        /// </summary>
        public CTechnostringInterfaceConfig(TechnostringInterfaceType itfType)
        {
            ItfType = itfType;
        }
    }

    /// <summary>
    /// A technostring: a text message that an interface delivers, cut into named sections. A
    /// section is addressed as "Technostring.Section"; the technostring name itself has no '.'.
    /// </summary>
    [Serializable]
    public class CTechnostringConfig : IComparable
    {
        [Serializable]
        public class CTechnostringSection
        {
            public string Name;
            public int Offset;
            public int Length;

            public CTechnostringSection(string name, int offset, int length)
            {
                Name = name;
                Offset = offset;
                Length = length;
            }
        }

        public string Name;
        /// <summary>
        /// Set to true by the constructor. LoadFromXml keeps the current value when the Enabled
        /// element is missing.
        /// </summary>
        public bool Enabled;
        /// <summary>Number of the module the techno string belongs to.</summary>
        public int ModuleNr;
        public CTechnostringInterfaceConfig ItfConfig;
        /// <summary>The sections, CTechnostringSection each, in text order.</summary>
        public ArrayList Sections;

        public CTechnostringConfig(string name, TechnostringInterfaceType itfType)
        {
            Name = name;
            Enabled = true;
            ItfConfig = new CTechnostringInterfaceConfig(itfType);
            Sections = new ArrayList();
        }

        /// <summary>
        /// Exact, case-sensitive name match over every section, in list order.
        /// </summary>
        public bool ContainsSection(string sectionName)
        {
            foreach (CTechnostringSection section in Sections)
                if (section.Name == sectionName)
                    return true;
            return false;
        }

        /// <summary>"Techno.Section" gives "Techno" and "Section"; a name without '.' has no section part.</summary>
        public static void SplitSectionName(string fullName, out string technoName, out string sectionName)
        {
            // Only the first dot counts. "Line1.Head.Code" gives technoName "Line1" and
            // sectionName "Head.Code", and "Line1" gives "Line1" and "".
            int dot = fullName.IndexOf('.');
            if (dot < 0)
            {
                technoName = fullName;
                sectionName = string.Empty;
            }
            else
            {
                technoName = fullName.Substring(0, dot);
                sectionName = fullName.Substring(dot + 1);
            }
        }

        public static string GetTechnostringName(string fullName)
        {
            string techno, section;
            SplitSectionName(fullName, out techno, out section);
            return techno;
        }

        public static string GetTechnostringSectionName(string fullName)
        {
            string techno, section;
            SplitSectionName(fullName, out techno, out section);
            return section;
        }

        /// <summary>Ordered by name.</summary>
        public int CompareTo(object obj)
        {
            CTechnostringConfig other = obj as CTechnostringConfig;
            if (other == null)
                throw new ArgumentException("Can only compare to CTechnostringConfig");
            // An ordinal compare is case-sensitive and goes by character code, so "Zeta" sorts
            // before "alpha".
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        /// <summary>A "Technostring" element with Name and Type attributes, as CGlobalTechnostringConfig reads it.</summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("Technostring");
            e.SetAttribute("Name", Name);
            // The type is stored as its numeric enum value, not its name.
            e.SetAttribute("Type", ((int)ItfConfig.ItfType).ToString());
            e.AddElement("Enabled", Enabled);
            if (ItfConfig.Settings != null)
            {
                XmlNode itf = e.AddElement("Interface", "");
                ItfConfig.Settings.SaveToXml(itf);
            }
            XmlNode sections = e.AddElement("Sections", "");
            foreach (CTechnostringSection section in Sections)
            {
                XmlElement s = doc.CreateElement("Section");
                s.SetAttribute("Name", section.Name);
                s.SetAttribute("Offset", section.Offset.ToString());
                s.SetAttribute("Length", section.Length.ToString());
                sections.AppendChild(s);
            }
            return e;
        }

        /// <summary>
        /// Name and Type are not read here. They must already come from the constructor, and the
        /// element is expected to have the shape SaveToXml writes.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            Enabled = node.LoadElementBool("Enabled", Enabled);
            XmlNode itf = node["Interface"];
            // Settings are loaded only into an object that already has them. Without them the
            // saved Interface element is ignored.
            if (itf != null && ItfConfig.Settings != null)
                ItfConfig.Settings.LoadFromXml(itf);
            // Clearing first makes a load replace the sections rather than add to them. An element
            // with no Sections child leaves the list empty.
            Sections.Clear();
            XmlNode sections = node["Sections"];
            if (sections != null)
            {
                // Every child node becomes one section. A missing attribute gives an empty name or
                // an offset or length of 0.
                foreach (XmlNode s in sections.ChildNodes)
                    Sections.Add(new CTechnostringSection(s.LoadAttributeString("Name", ""),
                        s.LoadAttributeInt("Offset", 0), s.LoadAttributeInt("Length", 0)));
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
