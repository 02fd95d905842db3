/*
 * Holds the settings of one peak view and moves them between the application profile, an XML node
 * and copies of itself. The constructor first loads count, decimals, title flag, tolerance, font
 * and colours from the profile, so every new instance, including those made by LoadFromXml and
 * Clone, starts from profile values. LoadFromXml then overrides those from XML elements and also
 * reads the spectrum, guid, custom title, channel id and label entries, which the profile methods
 * never touch; SaveToXml writes the same element names back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Views.Zaldalin
{
    class PeakSettings
    {
        const string section = "PeakView";

        public int count;
        public int decimals;
        public bool showTitle;
        public string customTitle;
        public double deltaTolerance;
        public Font font;
        public Color colorBack;
        public Color colorFore;
        public Color colorText;
        public Guid guid;

        /// <summary>
        /// These ids, the guid, customTitle and the label list are kept only in XML;
        /// LoadFromRegistry and SaveToRegistry skip them.
        /// </summary>
        public string spectrumId;
        public string speedId;
        public List<LabelEntry> labelEntries;
        public PeakSettings()
        {
            spectrumId = "";
            guid = Guid.Empty;
            speedId = "";
            customTitle = ""; 
            labelEntries = new List<LabelEntry>();
            LoadFromRegistry();
        }

        void LoadFromRegistry()
        {
            Profiler prof = ViewPlugin.Profiler;

            this.count = prof.ReadProfileInt(section, "count", 3);
            this.decimals = prof.ReadProfileInt(section, "decimals", 3);
            this.showTitle = prof.ReadProfileBool(section, "showTitle", true);
            this.deltaTolerance = prof.ReadProfileDouble(section, "tolerance", 1.0);
            this.font = prof.ReadProfileFont(section, "font", new Font("Arial", 10.0f));
            this.colorBack = prof.ReadProfileColor(section, "colorBack", Color.Black);
            this.colorFore = prof.ReadProfileColor(section, "colorFore", Color.White);
            this.colorText = prof.ReadProfileColor(section, "colorText", Color.Snow);
        }

        /// <summary>
        /// Writes the same eight keys LoadFromRegistry reads, in the same section, so key names
        /// must stay paired between the two methods.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler prof = ViewPlugin.Profiler;

            prof.WriteProfileInt(section, "count", this.count);
            prof.WriteProfileInt(section, "decimals", this.decimals);
            prof.WriteProfileBool(section, "showTitle", this.showTitle);
            prof.WriteProfileDouble(section, "tolerance", this.deltaTolerance);
            prof.WriteProfileFont(section, "font", this.font);
            prof.WriteProfileColor(section, "colorBack", this.colorBack);
            prof.WriteProfileColor(section, "colorFore", this.colorFore);
            prof.WriteProfileColor(section, "colorText", this.colorText);
        }

        public static PeakSettings LoadFromXml(XmlNode xmlIn)
        {
            // Building through the constructor makes the fallbacks passed below the profile's
            // values rather than fixed ones; only spectrum and channelId fall back to an empty
            // string.
            PeakSettings res = new PeakSettings();

            res.spectrumId = XmlHelper.LoadElementString(xmlIn, "spectrum", "");
            // The fallback given is the current guid as text, so it parses back to the same value;
            // a malformed string from the XML makes the Guid constructor throw FormatException,
            // which is not caught here.
            res.guid = new Guid(XmlHelper.LoadElementString(xmlIn, "guid", res.guid.ToString()));
            res.count = XmlHelper.LoadElementInt(xmlIn, "count", res.count);
            res.decimals = XmlHelper.LoadElementInt(xmlIn, "decimals", res.decimals);
            res.showTitle = XmlHelper.LoadElementBool(xmlIn, "showTitle", res.showTitle);
            res.customTitle = XmlHelper.LoadElementString(xmlIn, "customTitle", res.customTitle);
            res.deltaTolerance = XmlHelper.LoadElementDouble(xmlIn, "tolerance", res.deltaTolerance);
            res.font = XmlHelper.LoadElementFont(xmlIn, "font", res.font);
            res.colorBack = XmlHelper.LoadElementColor(xmlIn, "colorBack", res.colorBack);
            res.colorFore = XmlHelper.LoadElementColor(xmlIn, "colorFore", res.colorFore);
            res.colorText = XmlHelper.LoadElementColor(xmlIn, "colorText", res.colorText);
            // The field speedId is stored under the element name channelId, here and in SaveToXml.
            res.speedId = XmlHelper.LoadElementString(xmlIn, "channelId", "");

            res.labelEntries.Clear();
            // xmlIn is reused for the diameters child; the XmlNode indexer returns null when that
            // element is absent, which leaves the label list empty.
            xmlIn = xmlIn["diameters"];
            if (xmlIn != null)
            {
                // Only direct label children are read, in document order, each one parsed by
                // LabelEntry.LoadFromXml.
                foreach (XmlNode n in xmlIn.SelectNodes("child::label"))
                {
                    res.labelEntries.Add(LabelEntry.LoadFromXml(n));
                }
            }
            return res;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "spectrum", spectrumId);
            XmlHelper.AddElement(xmlOut, "guid", guid.ToString());
            XmlHelper.AddElement(xmlOut, "count", count);
            XmlHelper.AddElement(xmlOut, "decimals", decimals);
            XmlHelper.AddElement(xmlOut, "showTitle", showTitle);
            XmlHelper.AddElement(xmlOut, "customTitle", customTitle);
            XmlHelper.AddElement(xmlOut, "tolerance", deltaTolerance);
            XmlHelper.AddElement(xmlOut, "font", font);
            XmlHelper.AddElement(xmlOut, "colorBack", colorBack);
            XmlHelper.AddElement(xmlOut, "colorFore", colorFore);
            XmlHelper.AddElement(xmlOut, "colorText", colorText);
            XmlHelper.AddElement(xmlOut, "channelId", speedId);

            // Label entries are wrapped in a diameters element, the one LoadFromXml looks for.
            xmlOut.WriteStartElement("diameters");
            foreach (LabelEntry n in labelEntries)
                n.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public PeakSettings Clone()
        {
            // The profile load done by the constructor is fully overwritten below, since every
            // profile-backed field is copied.
            PeakSettings res = new PeakSettings();
            res.guid = this.guid;
            res.spectrumId = this.spectrumId;
            res.count = this.count;
            res.decimals = this.decimals;
            res.showTitle = this.showTitle;
            res.customTitle = this.customTitle;
            res.deltaTolerance = this.deltaTolerance;
            // Font is a reference type, so the copy shares the same Font object with this
            // instance.
            res.font = this.font;
            res.colorBack = this.colorBack;
            res.colorFore = this.colorFore;
            res.colorText = this.colorText;
            res.speedId = this.speedId;
            foreach (LabelEntry n in labelEntries)
            {
                // Each entry goes through LabelEntry.Clone and is added to the new instance's own
                // list.
                res.labelEntries.Add(n.Clone());
            }
            return res;
        }
    }
}
