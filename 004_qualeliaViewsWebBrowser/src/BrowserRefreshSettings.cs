/*
 * Describes when the browser view reloads: a refresh type, a signal that can trigger a reload, a
 * period, and a minimum gap between loads. Like the other settings classes it has Clone,
 * EqualsNotOverride and an XML round-trip through a RefreshSettings element. The type, period and
 * gap are also kept in the registry under BrowserSettings.Section. The trigger signal id lives
 * only in the XML.
 */
using qualelia.View.Utility;
using System;
using System.Xml;

namespace qualelia.Views.WebBrowser
{
    public class BrowserRefreshSettings
    {
        public BrowserRefreshType RefreshType;
        public String TriggerSignalId;
        public int PeriodInSeconds;
        public int MinimumSecondsBetweenLoads;
        public const int PeriodInSecondsDefault = 60;
        public const int MinimumSecondsBetweenLoadsDefault = 5;

        /// <summary>
        /// TriggerSignalId and the gap get defaults first. LoadFromRegistry then overwrites the
        /// type, period and gap with the stored values or their defaults.
        /// </summary>
        public BrowserRefreshSettings()
        {
            TriggerSignalId = String.Empty;
            MinimumSecondsBetweenLoads = MinimumSecondsBetweenLoadsDefault;
            LoadFromRegistry();
        }

        /// <summary>
        /// One second is 10,000,000 TimeSpan ticks of 100 ns, so the default 5 s gives 50,000,000.
        /// The long literal makes the product long, so large second counts do not overflow int.
        /// </summary>
        public long MinimumTicksBetweenLoads => MinimumSecondsBetweenLoads * 10000000L;
        public bool TriggerOnEveryNew => RefreshType == BrowserRefreshType.New;

        /// <summary>
        /// The new instance reads the registry in its constructor, and then every field is replaced
        /// from this one.
        /// </summary>
        public BrowserRefreshSettings Clone()
        {
            var settings = new BrowserRefreshSettings();

            settings.RefreshType = this.RefreshType;
            settings.TriggerSignalId = this.TriggerSignalId;
            settings.PeriodInSeconds = this.PeriodInSeconds;
            settings.MinimumSecondsBetweenLoads = this.MinimumSecondsBetweenLoads;

            return settings;
        }

        public bool EqualsNotOverride(BrowserRefreshSettings other)
        {
            if (other.RefreshType != this.RefreshType)
                return false;
            if (other.TriggerSignalId != this.TriggerSignalId)
                return false;
            if (other.PeriodInSeconds != this.PeriodInSeconds)
                return false;
            if (other.MinimumSecondsBetweenLoads != this.MinimumSecondsBetweenLoads)
                return false;

            return true;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("RefreshSettings");
            {
                XmlHelper.AddElement(xmlOut, "RefreshType", (int)RefreshType);
                XmlHelper.AddElement(xmlOut, "TriggerSignalId", TriggerSignalId);
                XmlHelper.AddElement(xmlOut, "PeriodInSeconds", PeriodInSeconds);
                XmlHelper.AddElement(xmlOut, "MinimumSecondsBetweenLoads", MinimumSecondsBetweenLoads);
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// xmlIn is the parent of RefreshSettings, and nothing changes when that element is
        /// missing. Missing children fall back to the constants and to refresh type 0.
        /// TriggerSignalId is the exception and keeps its current value.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn["RefreshSettings"];
            if (node != null)
            {
                RefreshType = (BrowserRefreshType)XmlHelper.LoadElementInt(node, "RefreshType", 0);
                TriggerSignalId = XmlHelper.LoadElementString(node, "TriggerSignalId", TriggerSignalId);
                PeriodInSeconds = XmlHelper.LoadElementInt(node, "PeriodInSeconds", PeriodInSecondsDefault);
                MinimumSecondsBetweenLoads = XmlHelper.LoadElementInt(node, "MinimumSecondsBetweenLoads", MinimumSecondsBetweenLoadsDefault);
            }
        }

        /// <summary>
        /// Writes the three values that the constructor reads back through LoadFromRegistry.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            profiler.WriteProfileInt(BrowserSettings.Section, "RefreshType", (int)RefreshType);
            profiler.WriteProfileInt(BrowserSettings.Section, "PeriodInSeconds", PeriodInSeconds);
            profiler.WriteProfileInt(BrowserSettings.Section, "MinimumSecondsBetweenLoads", MinimumSecondsBetweenLoads);
        }

        public void LoadFromRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            RefreshType = (BrowserRefreshType)profiler.ReadProfileInt(BrowserSettings.Section, "RefreshType", 0);
            PeriodInSeconds = profiler.ReadProfileInt(BrowserSettings.Section, "PeriodInSeconds", PeriodInSecondsDefault);
            MinimumSecondsBetweenLoads = profiler.ReadProfileInt(BrowserSettings.Section, "MinimumSecondsBetweenLoads", MinimumSecondsBetweenLoadsDefault);
        }
    }
}
