/*
 * Holds band metadata and its events for the view, with deep cloning, field-by-field comparison
 * and XML persistence. A ViewBandMetadata owns its list of ViewBandEventMetadata; Clone copies
 * that list item by item, so edits to a clone do not reach the original. EqualsSpecial compares
 * events in list order. SaveToXml writes a SpectrumBandMetadata element with one
 * SpectrumBandEventMetadata child per event, and LoadFromXml reads those children back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using cytaRio.Shared.Inspectra;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// A server band as the view keeps it: the server's name, number and frequencies plus the
    /// view's own colour and visibility. Sorted by band number.
    /// </summary>
    public class ViewBandMetadata : IComparable<ViewBandMetadata>
    {
        public string Name = string.Empty;
        public int BandNumber;
        /// <summary>
        /// Frequencies are kept as text, so comparison and persistence are by string, not by
        /// number.
        /// </summary>
        public string CenterFreq = string.Empty;
        public string DeltaFreq = string.Empty;
        public Color Color = Color.White;
        /// <summary>
        /// A new band is shown and not collapsed. SpectrumSlaveAcManager.GetBands needs both
        /// ShowBand and ShowCollapsed set before it places a triangle.
        /// </summary>
        public bool ShowBand = true;
        public bool ShowCollapsed;
        public List<ViewBandEventMetadata> BandEventMetadata = new List<ViewBandEventMetadata>();

        /// <summary>
        /// A null entry sorts first. For example, bands 3 and 1 sort as 1, 3, and two entries with
        /// equal numbers compare as 0.
        /// </summary>
        public int CompareTo(ViewBandMetadata other) => other == null ? 1 : BandNumber.CompareTo(other.BandNumber);

        public ViewBandMetadata Clone()
        {
            // MemberwiseClone would leave the event list shared, so the list is replaced by clones
            // of its items.
            var c = (ViewBandMetadata)MemberwiseClone();
            c.BandEventMetadata = BandEventMetadata.ConvertAll(e => e.Clone());
            return c;
        }

        /// <summary>Value comparison of every field and event (Equals is not overridden).</summary>
        public bool EqualsSpecial(ViewBandMetadata other)
        {
            // The event counts must match before the element-wise check, and order matters: the
            // same events in a different order are not equal.
            if (other == null || Name != other.Name || BandNumber != other.BandNumber || CenterFreq != other.CenterFreq
                || DeltaFreq != other.DeltaFreq || Color != other.Color || ShowBand != other.ShowBand
                || ShowCollapsed != other.ShowCollapsed || BandEventMetadata.Count != other.BandEventMetadata.Count)
                return false;
            for (int i = 0; i < BandEventMetadata.Count; i++)
                if (!BandEventMetadata[i].EqualsSpecial(other.BandEventMetadata[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Loads into the given object; every missing element keeps that object's current value.
        /// </summary>
        public static ViewBandMetadata LoadFromXml(ViewBandMetadata s, XmlNode node)
        {
            s.Name = XmlHelper.LoadElementString(node, "name", s.Name);
            s.BandNumber = XmlHelper.LoadElementInt(node, "bandNumber", s.BandNumber);
            s.CenterFreq = XmlHelper.LoadElementString(node, "center", s.CenterFreq);
            s.DeltaFreq = XmlHelper.LoadElementString(node, "delta", s.DeltaFreq);
            s.Color = XmlHelper.LoadElementColor(node, "color", s.Color);
            s.ShowBand = XmlHelper.LoadElementBool(node, "showBand", s.ShowBand);
            s.ShowCollapsed = XmlHelper.LoadElementBool(node, "showCollapsed", s.ShowCollapsed);
            // Cleared first so that loading replaces the events instead of adding to them.
            s.BandEventMetadata.Clear();
            // Only direct children with this element name are read, matching what SaveToXml
            // writes.
            foreach (XmlNode n in node.SelectNodes("child::SpectrumBandEventMetadata"))
                s.BandEventMetadata.Add(ViewBandEventMetadata.LoadFromXml(n));
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("SpectrumBandMetadata");
            XmlHelper.AddElement(xmlOut, "name", Name);
            XmlHelper.AddElement(xmlOut, "bandNumber", BandNumber);
            XmlHelper.AddElement(xmlOut, "center", CenterFreq);
            XmlHelper.AddElement(xmlOut, "delta", DeltaFreq);
            XmlHelper.AddElement(xmlOut, "color", Color);
            XmlHelper.AddElement(xmlOut, "showBand", ShowBand);
            XmlHelper.AddElement(xmlOut, "showCollapsed", ShowCollapsed);
            // Each event writes its own child element inside the band's element.
            foreach (ViewBandEventMetadata e in BandEventMetadata)
                e.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }
    }

    /// <summary>A band event (limit) as the server defines it, copied into the view.</summary>
    public class ViewBandEventMetadata
    {
        public int EventNumber;
        public string Name = string.Empty;
        public BandEventType Type;
        public InspectraToMonitor ToMonitor;
        public string Limit = string.Empty;
        public string Time = string.Empty;
        public string DeadBand = string.Empty;

        /// <summary>
        /// Every field is a value type or an immutable string, so a shallow copy is a complete
        /// copy.
        /// </summary>
        public ViewBandEventMetadata Clone() => (ViewBandEventMetadata)MemberwiseClone();

        public bool EqualsSpecial(ViewBandEventMetadata o)
        {
            // Compares every field; two instances with equal fields are equal even when they are
            // different objects.
            return o != null && EventNumber == o.EventNumber && Name == o.Name && Type == o.Type && ToMonitor == o.ToMonitor
                && Limit == o.Limit && Time == o.Time && DeadBand == o.DeadBand;
        }

        public static ViewBandEventMetadata LoadFromXml(XmlNode node)
        {
            var e = new ViewBandEventMetadata();
            // A new object is built, so missing elements fall back to 0 or an empty string rather
            // than to existing values.
            e.EventNumber = XmlHelper.LoadElementInt(node, "eventNumber", 0);
            e.Name = XmlHelper.LoadElementString(node, "name", string.Empty);
            e.Type = (BandEventType)XmlHelper.LoadElementInt(node, "type", 0);
            e.ToMonitor = (InspectraToMonitor)XmlHelper.LoadElementInt(node, "toMonitor", 0);
            e.Limit = XmlHelper.LoadElementString(node, "limit", string.Empty);
            e.Time = XmlHelper.LoadElementString(node, "time", string.Empty);
            e.DeadBand = XmlHelper.LoadElementString(node, "deadBand", string.Empty);
            return e;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("SpectrumBandEventMetadata");
            XmlHelper.AddElement(xmlOut, "eventNumber", EventNumber);
            XmlHelper.AddElement(xmlOut, "name", Name);
            // Enums are written as integers and cast back when loaded.
            XmlHelper.AddElement(xmlOut, "type", (int)Type);
            XmlHelper.AddElement(xmlOut, "toMonitor", (int)ToMonitor);
            XmlHelper.AddElement(xmlOut, "limit", Limit);
            XmlHelper.AddElement(xmlOut, "time", Time);
            XmlHelper.AddElement(xmlOut, "deadBand", DeadBand);
            xmlOut.WriteEndElement();
        }
    }
}
