/*
 * Holds the pen width and arrow size used to draw one graph group (Phasors, Power or Symmetry),
 * either for a PLR host or not. The constructor stores the group and the PLR flag, then reads both
 * values from the profile section that GetRegistrySection derives from those two. SaveToRegistry
 * writes the values back to that same section. SaveToXml and LoadFromXml carry the same two values
 * in an element whose name GetXmlName picks by group, and a missing element leaves the current
 * values untouched. Clone and EqualsNotOverride let a caller work on a copy and then check whether
 * it differs.
 */
using QualeliaAnalyzer;
using qualelia.View.Utility;
using System.Xml;

namespace PhasorDiagram
{
    /// <summary>
    /// Phasor settings like pen width and arrow size of this graphgroup.
    /// </summary>
    class GraphGroupDisplaySettings
    {
        /// <summary>
        /// Pen width limits, plus the fallback used when the profile or the XML has no PenWidth
        /// entry.
        /// </summary>
        static public int MinPenWidth = 1;
        static public int MaxPenWidth = 10;
        static public int DefaultPenWidth = 4;

        static public int MinArrowSize = 10;
        static public int MaxArrowSize = 50;

        /// <summary>
        /// Per-group fallback arrow sizes. GetDefaultArrowSize maps Phasors, Power and Symmetry to
        /// these three in that order, and all three equal 16.
        /// </summary>
        static public int DefaultPhasorArrowSize = 16;
        static public int DefaultPowerArrowSize = 16;
        static public int DefaultUnbalanceArrowSize = 16;

        public int PenWidth;
        public int ArrowSize;
        /// <summary>
        /// Selects the profile section, the XML element name and the default arrow size.
        /// </summary>
        public GraphGroup GraphGroup;
        /// <summary>
        /// When true, "PLR" is appended to the profile section so these settings are stored apart
        /// from the non-PLR ones. It does not change the XML element name.
        /// </summary>
        public bool bPLR;
        
        public GraphGroupDisplaySettings(GraphGroup graphGroup, bool bPLR)
        {
            this.GraphGroup = graphGroup;
            this.bPLR = bPLR;
            // Because the profile is read here, every new instance starts with the stored values,
            // and that includes one made by Clone.
            LoadFromRegistry();
        }

        /// <summary>
        /// Get registry section name for one graphgroup.
        /// </summary>
        /// <param name="graphGroup"></param>
        /// <returns></returns>
        public static string GetRegistrySection(GraphGroup graphGroup, bool bPLR)
        {
            // Starts empty, so a group other than the three listed yields an empty name, or just
            // "PLR" when bPLR is set. Example: Power with bPLR true gives
            // GraphGroupDisplayPowerPLR.
            string section = string.Empty;
            if (graphGroup == GraphGroup.Phasors)
                section = "GraphGroupDisplayPhasors";
            else if (graphGroup == GraphGroup.Power)
                section = "GraphGroupDisplayPower";
            else if (graphGroup == GraphGroup.Symmetry)
                section = "GraphGroupDisplaySymmetry";

            if (bPLR)
                section += "PLR";

            return section;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // The element name depends on the group, e.g. VisualPowerGroupSettings for Power.
            // GridDisplaySettings.LoadFromXml looks for exactly these names before it calls
            // LoadFromXml.
            xmlOut.WriteStartElement(GetXmlName());

            // PenWidth
            XmlHelper.AddElement(xmlOut, "PenWidth", this.PenWidth);

            // ArrowSize
            XmlHelper.AddElement(xmlOut, "ArrowSize", this.ArrowSize);

            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(XmlNode xmlOut)
        {
            // The argument is the parent node (GridDisplaySettings passes its DisplaySettings
            // node), and this group's own child element is looked up by name here.
            XmlNode node = xmlOut[GetXmlName()];
            if (node == null) // if GraphGroup is empty, make sure that the values that are loaded at the moment are not saved back to registry
                return;
            // PenWidth
            PenWidth = XmlHelper.LoadElementInt(node, "PenWidth", DefaultPenWidth);

            // ArrowSize
            ArrowSize = XmlHelper.LoadElementInt(node, "ArrowSize", GetDefaultArrowSize());
        }

        public void LoadFromRegistry()
        {
            // The section is recomputed from the current GraphGroup and bPLR on each call, so
            // changing either field redirects later loads and saves.
            string section = GetRegistrySection(this.GraphGroup, bPLR);

            Profiler profiler = PhasorViewPlugin.Profiler;

            // PenWidth
            PenWidth = profiler.ReadProfileInt(section, "PenWidth", DefaultPenWidth);

            // ArrowSize
            ArrowSize = profiler.ReadProfileInt(section, "ArrowSize", GetDefaultArrowSize());
        }

        public void SaveToRegistry()
        {
            Profiler profiler = PhasorViewPlugin.Profiler;
            string section = GetRegistrySection(this.GraphGroup, bPLR);

            // PenWidth
            profiler.WriteProfileInt(section, "PenWidth", this.PenWidth);

            // ArrowSize
            profiler.WriteProfileInt(section, "ArrowSize", this.ArrowSize);
        }

        public GraphGroupDisplaySettings Clone()
        {
            // The new instance first loads from the profile in its constructor. Its values are
            // then overwritten from this instance, so the copy matches this object and not the
            // stored settings.
            GraphGroupDisplaySettings settings = new GraphGroupDisplaySettings(GraphGroup, bPLR);
            settings.PenWidth = this.PenWidth;
            settings.ArrowSize = this.ArrowSize;
            settings.GraphGroup = this.GraphGroup;
            return settings;
        }

        private string GetXmlName()
        {
            if (this.GraphGroup == GraphGroup.Phasors)
                return "VisualPhasorGroupSettings";
            else if (this.GraphGroup == GraphGroup.Power)
                return "VisualPowerGroupSettings";
            else if (this.GraphGroup == GraphGroup.Symmetry)
                return "VisualUnbalanceGroupSettings";
            return string.Empty;
        }

        private int GetDefaultArrowSize()
        {
            if (this.GraphGroup == GraphGroup.Phasors)
                return DefaultPhasorArrowSize;
            if (this.GraphGroup == GraphGroup.Power)
                return DefaultPowerArrowSize;
            if (this.GraphGroup == GraphGroup.Symmetry)
                return DefaultUnbalanceArrowSize;
            // Any other group gets 0, which then becomes the fallback arrow size.
            return 0;
        }

        public bool EqualsNotOverride(GraphGroupDisplaySettings other)
        {
            // Compares field by field without overriding Equals, and bPLR is not part of the
            // comparison. other must be non-null because its fields are read directly.
            return (other.ArrowSize == this.ArrowSize) &&
                (other.PenWidth == this.PenWidth) &&
                (other.GraphGroup == this.GraphGroup);
        }

    }
}
