/*
 * Holds the offline x-axis settings and copies them to and from two stores: the profile store,
 * under one section, and an XML element named OfflineXAxisConfig. Each loader passes a field's
 * current value as the fallback for its read. So loading into a freshly constructed instance keeps
 * the constructor values for any key the profile store or XML reader does not return. The load and
 * save methods of each store use the same key names, and a name changed on one side must change on
 * the other. The two percentages are held as float but are written and read as double.
 */
using System;
using System.Xml;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    [Serializable]
    internal class OfflineXAxisConfig
    {
        /// <summary>
        /// Shared by LoadFromRegistry and SaveToRegistry, so both address the same profile keys.
        /// </summary>
        private const string Section = @"Preferences\OfflineXAxis";

        public double FixedRange;
        public OfflineXAxisRangeMode RangeMode;
        public float RangePercentage;
        public OfflineXAxisScrollMode ScrollMode;
        public float ScrollPercentage;
        public bool ShowLengthUnit;

        /// <summary>
        /// These values are the fallbacks the loaders hand back when a stored entry is not
        /// supplied.
        /// </summary>
        public OfflineXAxisConfig()
        {
            RangeMode = OfflineXAxisRangeMode.Full;
            RangePercentage = 75;

            FixedRange = 100;

            ScrollMode = OfflineXAxisScrollMode.Scroll;
            ScrollPercentage = 75;

            ShowLengthUnit = false;
        }

        /// <summary>
        /// OfflineXAxisConfigControl edits the result of this call, so the axis keeps its own
        /// configuration until ApplyConfiguration is called.
        /// </summary>
        public OfflineXAxisConfig Clone()
        {
            return (OfflineXAxisConfig) CloneHelper.Clone(this);
        }

        public void LoadFromRegistry()
        {
            Profiler profiler = Util.Profiler;

            RangeMode =
                (OfflineXAxisRangeMode)
                profiler.ReadProfileInt(Section, "RangeMode", (int) RangeMode);
            // The value is read as a double and narrowed back to float, mirroring the double write
            // in SaveToRegistry.
            RangePercentage =
                (float)
                profiler.ReadProfileDouble(Section, "RangePercentage", RangePercentage);
            FixedRange = profiler.ReadProfileDouble(Section, "FixedRange", FixedRange);

            ScrollMode =
                (OfflineXAxisScrollMode)
                profiler.ReadProfileInt(Section, "ScrollMode", (int) ScrollMode);
            ScrollPercentage =
                (float)
                profiler.ReadProfileDouble(Section, "ScrollPercentage", ScrollPercentage);

            ShowLengthUnit = profiler.ReadProfileBool(Section, "ShowLengthUnit", ShowLengthUnit);
        }

        /// <summary>
        /// Expects the parent of the OfflineXAxisConfig element, the same level at which SaveToXml
        /// writes it.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            XmlNode configNode = node["OfflineXAxisConfig"];
            // Without that child element every field keeps its current value.
            if (configNode == null) return;

            RangeMode =
                (OfflineXAxisRangeMode)
                XmlHelper.LoadElementInt(configNode, "RangeMode", (int) RangeMode);
            RangePercentage =
                (float)
                XmlHelper.LoadElementDouble(configNode, "RangePercentage", RangePercentage);
            FixedRange = XmlHelper.LoadElementDouble(configNode, "FixedRange", FixedRange);

            ScrollMode =
                (OfflineXAxisScrollMode)
                XmlHelper.LoadElementInt(configNode, "ScrollMode", (int) ScrollMode);
            ScrollPercentage =
                (float)
                XmlHelper.LoadElementDouble(configNode, "ScrollPercentage", ScrollPercentage);

            ShowLengthUnit = XmlHelper.LoadElementBool(configNode, "ShowLengthUnit", ShowLengthUnit);
        }

        /// <summary>
        /// Writes exactly the keys LoadFromRegistry reads, under the same section.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = Util.Profiler;

            profiler.WriteProfileInt(Section, "RangeMode", (int) RangeMode);
            profiler.WriteProfileDouble(Section, "RangePercentage", RangePercentage);
            profiler.WriteProfileDouble(Section, "FixedRange", FixedRange);

            profiler.WriteProfileInt(Section, "ScrollMode", (int) ScrollMode);
            profiler.WriteProfileDouble(Section, "ScrollPercentage", ScrollPercentage);

            profiler.WriteProfileBool(Section, "ShowLengthUnit", ShowLengthUnit);
        }

        /// <summary>
        /// Writes one self-contained child element at the writer's current position; LoadFromXml
        /// later looks it up by this name.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("OfflineXAxisConfig");

            XmlHelper.AddElement(xmlOut, "RangeMode", (int) RangeMode);
            // The float is widened to double, so LoadElementDouble on the reading side gets a
            // double-formatted value.
            XmlHelper.AddElement(xmlOut, "RangePercentage", (double) RangePercentage);
            XmlHelper.AddElement(xmlOut, "FixedRange", FixedRange);

            XmlHelper.AddElement(xmlOut, "ScrollMode", (int) ScrollMode);
            XmlHelper.AddElement(xmlOut, "ScrollPercentage", (double) ScrollPercentage);

            XmlHelper.AddElement(xmlOut, "ShowLengthUnit", ShowLengthUnit);

            xmlOut.WriteEndElement();
        }
    }
}
