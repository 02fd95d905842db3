/*
 * Holds the switches, band end mode and label patterns for showing bands and events. Defaults come
 * from the property initializers. The constructor then overlays each value read from the profile,
 * passing the current value as the fallback. One reflected list of writable bool properties drives
 * profile reading, profile writing, XML loading and XML saving. A new bool property is therefore
 * persisted under its own name without further code. The enum and the two label strings are
 * handled one by one. Clone gives dialogs a working copy to edit.
 */
using System.Linq;
using System.Reflection;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// How the spectrum slave shows the server bands and their events (alarm/alert limits). The
    /// switches are kept in the main profile of the view mode and in the view's XML under their own
    /// names; labels use the '%' placeholders of the spectrum chart.
    /// </summary>
    public class BandsAndEventsSettings : MainRegistrySettings
    {
        /// <summary>
        /// Used both as the profile section and as the name of the XML element wrapping all values.
        /// </summary>
        const string Section = "BandsAndEvents";

        /// <summary>
        /// Each initializer is the value used when neither the profile nor the XML holds an entry
        /// of that name.
        /// </summary>
        public bool ShowBands { get; set; } = true;
        public bool HideBands { get; set; }
        public bool LineBandMode { get; set; }
        public bool EnableCollapsedBands { get; set; }
        public bool ShowBandShading { get; set; } = true;
        public bool ShowBandLabels { get; set; } = true;
        public bool ShowBandLabelsOnHover { get; set; }
        public bool ShowFeatureLabels { get; set; } = true;
        public bool FeatureLabelIsBandLabel { get; set; }
        public bool ShowPeak { get; set; } = true;
        public bool ShowPeakFreq { get; set; }
        public bool ShowRMS { get; set; } = true;
        public bool ShowAlarmsOrUpper { get; set; } = true;
        public bool ShowAlarmsOrUpperLabels { get; set; }
        public bool ShowAlarmsOrUpperOnHover { get; set; }
        public bool ShowAlertsOrLower { get; set; } = true;
        public bool ShowAlertsOrLowerLabels { get; set; }
        public bool ShowAlertsOrLowerOnHover { get; set; }
        public bool ShowAdditionalPeakAlarmZones { get; set; }
        public bool ShowAdditionalPeakAlertZones { get; set; }
        public bool DisplayLimitCurves { get; set; }
        public bool HighlightBandOnHover { get; set; } = true;
        public bool HighlightEventOnHover { get; set; } = true;
        public bool HighlightFeatureOnHover { get; set; } = true;
        public bool ApplyBandColorToMainWindow { get; set; }
        public bool ApplyBandColorToSpectrum { get; set; } = true;
        public bool BandStartsAtBottom { get; set; } = true;
        /// <summary>
        /// Stored as its int value in both the profile and the XML.
        /// </summary>
        public BandEndsAt BandEndsAt { get; set; } = BandEndsAt.TopOfGraph;
        /// <summary>
        /// Default pattern for band and event labels; the spectrum chart expands its '%'
        /// placeholders.
        /// </summary>
        public string BandLabel { get; set; } = "%n%";
        public string EventLabel { get; set; } = "%n%";

        /// <summary>
        /// GetProperties returns only public properties, so private or read-only bools are not
        /// persisted. Their order is not fixed, but each value is read and written by name, so
        /// order does not matter.
        /// </summary>
        static readonly PropertyInfo[] Switches = typeof(BandsAndEventsSettings).GetProperties()
            .Where(p => p.PropertyType == typeof(bool) && p.CanWrite).ToArray();

        public BandsAndEventsSettings(FFTView.ViewMode mode) : base(mode)
        {
            // The initializer value is the fallback, so a switch missing from the profile keeps
            // its default.
            foreach (PropertyInfo p in Switches)
                p.SetValue(this, Profiler.ReadProfileBool(Section, p.Name, (bool)p.GetValue(this)));
            BandEndsAt = (BandEndsAt)Profiler.ReadProfileInt(Section, nameof(BandEndsAt), (int)BandEndsAt);
            BandLabel = Profiler.ReadProfileString(Section, nameof(BandLabel), BandLabel);
            EventLabel = Profiler.ReadProfileString(Section, nameof(EventLabel), EventLabel);
        }

        /// <summary>
        /// Writes the same keys the constructor reads, so a saved instance reloads to the same
        /// values.
        /// </summary>
        public void SaveToRegistry()
        {
            foreach (PropertyInfo p in Switches)
                Profiler.WriteProfileBool(Section, p.Name, (bool)p.GetValue(this));
            Profiler.WriteProfileInt(Section, nameof(BandEndsAt), (int)BandEndsAt);
            Profiler.WriteProfileString(Section, nameof(BandLabel), BandLabel);
            Profiler.WriteProfileString(Section, nameof(EventLabel), EventLabel);
        }

        /// <summary>A band shown in the main window gets its colour zone in the slave only while bands are coloured there.</summary>
        public bool MustEnableZoneInSlave(bool showBand) => showBand && ShowBands && !HideBands && ApplyBandColorToSpectrum;

        /// <summary>
        /// Copies every field one level deep; the members declared here are bools, an enum and
        /// strings, so editing the copy does not change the original.
        /// </summary>
        public BandsAndEventsSettings Clone() => (BandsAndEventsSettings)MemberwiseClone();

        /// <summary>Reads the BandsAndEvents element below node into s; false when node holds none.</summary>
        public static bool LoadFromXml(BandsAndEventsSettings s, XmlNode node)
        {
            // The XmlNode indexer returns the first child element named Section. A null node or a
            // missing element returns false and leaves s untouched.
            node = node?[Section];
            if (node == null)
                return false;
            foreach (PropertyInfo p in Switches)
                p.SetValue(s, XmlHelper.LoadElementBool(node, p.Name, (bool)p.GetValue(s)));
            s.BandEndsAt = (BandEndsAt)XmlHelper.LoadElementInt(node, nameof(BandEndsAt), (int)s.BandEndsAt);
            s.BandLabel = XmlHelper.LoadElementString(node, nameof(BandLabel), s.BandLabel);
            s.EventLabel = XmlHelper.LoadElementString(node, nameof(EventLabel), s.EventLabel);
            return true;
        }

        /// <summary>
        /// Writes one Section element holding a child per switch, then the enum as an int and the
        /// two labels, matching what LoadFromXml reads.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            foreach (PropertyInfo p in Switches)
                XmlHelper.AddElement(xmlOut, p.Name, (bool)p.GetValue(this));
            XmlHelper.AddElement(xmlOut, nameof(BandEndsAt), (int)BandEndsAt);
            XmlHelper.AddElement(xmlOut, nameof(BandLabel), BandLabel);
            XmlHelper.AddElement(xmlOut, nameof(EventLabel), EventLabel);
            xmlOut.WriteEndElement();
        }
    }
}
