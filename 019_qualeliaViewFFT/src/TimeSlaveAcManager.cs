/*
 * Manages the time slave window's value axis and curves, plus five flags that choose which
 * statistics are labelled: average, min, max, RMS and crest. The flags live in the private shown
 * object. CreateSettings copies them into new settings, ApplySettings and the dialog path copy
 * them back through TakeShown, and the XML helpers store each as an element. It also lists the
 * curves sorted by their base range.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>Value axis and curves of the time slave window, and which statistics it labels.</summary>
    public class TimeSlaveAcManager : SlaveAcManager
    {
        /// <summary>
        /// Only the five show flags of this object are used. CreateSettings hands out a fresh copy,
        /// so changing returned settings does not change this state.
        /// </summary>
        private TimeSlaveAcSettings shown = new TimeSlaveAcSettings();

        public TimeSlaveAcManager(SlaveGraphManager slaveManager) : base(slaveManager)
        {
        }

        /// <summary>The curves by the time length of one calculation (their base range), shortest first.</summary>
        public List<SlaveCurve> CurvesOrderedByTimeLengthPerCalculation
        {
            get
            {
                // A copy is sorted so the manager's own curve list keeps its order; a new list is
                // built on every access.
                List<SlaveCurve> list = new List<SlaveCurve>(curves);
                // The sort is ascending by GetMaxBase. List.Sort is not stable, so curves with
                // equal values may come in either order.
                list.Sort((a, b) => a.GetMaxBase().CompareTo(b.GetMaxBase()));
                return list;
            }
        }

        public override SlaveAcSettings CreateSettings()
        {
            // The flags are copied into a new object rather than returning shown itself.
            SlaveAcSettings settings = new TimeSlaveAcSettings
            {
                showAverage = shown.showAverage,
                showMin = shown.showMin,
                showMax = shown.showMax,
                showRMS = shown.showRMS,
                showCrest = shown.showCrest
            };
            CreateSettingsHelp(ref settings);
            return settings;
        }

        public override void ApplySettings(SlaveAcSettings settings, SettingsActions actions)
        {
            base.ApplySettings(settings, actions);
            // Settings of another type turn into null through the as cast, and TakeShown ignores
            // null.
            TakeShown(settings as TimeSlaveAcSettings);
        }

        /// <summary>The properties dialog's part: value axis, curve styles and the labelled statistics.</summary>
        public void ApplyTimeSlaveSettings(TimeSlaveAcSettings settings, SettingsActions actions)
        {
            if (settings == null)
                return;
            AxisValue axis = GetFirstValueAxis();
            if (axis != null && settings.slaveAxisValueSettings != null)
                axis.ApplyTimeSlaveSettings(settings.slaveAxisValueSettings, actions);
            // Curve styles are applied whether or not an axis exists, and then the flags are
            // taken.
            ApplyCurveStyles(settings, actions);
            TakeShown(settings);
        }

        private void TakeShown(TimeSlaveAcSettings s)
        {
            // Only the five flags are copied; the rest of the settings object is ignored.
            if (s == null)
                return;
            shown.showAverage = s.showAverage;
            shown.showMin = s.showMin;
            shown.showMax = s.showMax;
            shown.showRMS = s.showRMS;
            shown.showCrest = s.showCrest;
        }

        public override SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager slaveManager, XmlNode node)
        {
            return TimeSlaveCurve.LoadFromXml(slaveManager as TimeManager, node);
        }

        protected override void LoadFromXmlHelp(XmlNode acManagerNode)
        {
            // Each current value is the default, so a missing element leaves that flag unchanged.
            shown.showAverage = XmlHelper.LoadElementBool(acManagerNode, "showAverage", shown.showAverage);
            shown.showMin = XmlHelper.LoadElementBool(acManagerNode, "showMin", shown.showMin);
            shown.showMax = XmlHelper.LoadElementBool(acManagerNode, "showMax", shown.showMax);
            shown.showRMS = XmlHelper.LoadElementBool(acManagerNode, "showRMS", shown.showRMS);
            shown.showCrest = XmlHelper.LoadElementBool(acManagerNode, "showCrest", shown.showCrest);
        }

        protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            // These element names must match the ones read in LoadFromXmlHelp.
            XmlHelper.AddElement(xmlOut, "showAverage", shown.showAverage);
            XmlHelper.AddElement(xmlOut, "showMin", shown.showMin);
            XmlHelper.AddElement(xmlOut, "showMax", shown.showMax);
            XmlHelper.AddElement(xmlOut, "showRMS", shown.showRMS);
            XmlHelper.AddElement(xmlOut, "showCrest", shown.showCrest);
        }
    }
}
