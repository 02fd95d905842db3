/*
 * Groups every setting of one browser view: the toolbar and address bar flags, plus a
 * BrowserRefreshSettings and a BrowserMonitorSettings that it owns. Clone, EqualsNotOverride, the
 * XML pair and the registry pair each handle the three flags first and then call the same method
 * on both children. The XML is therefore one BrowserSettings element holding the flags,
 * RefreshSettings and MonitorSettings. Section names the registry section that all three classes
 * share.
 */
using System.Xml;
using qualelia.View.Utility;
using qualelia.View.Utility.ExtensionMethods;

namespace qualelia.Views.WebBrowser
{
    public class BrowserSettings
    {
        public const string Section = "WebBrowser";
        private bool bShowToolbar;
        private bool bShowAddressBar;
        private bool bReadOnlyAddressBar;
        private BrowserRefreshSettings refreshSettings;
        private BrowserMonitorSettings monitorSettings;
        
        public bool ShowToolbar
        {
            get { return bShowToolbar; }
            set { bShowToolbar = value; }
        }

        public bool ShowAddressBar
        {
            get { return bShowAddressBar; }
            set { bShowAddressBar = value; }
        }

        public bool ReadOnlyAddressBar
        {
            get { return bReadOnlyAddressBar; }
            set { bReadOnlyAddressBar = value; }
        }

        public BrowserRefreshSettings RefreshSettings
        {
            get { return refreshSettings; }
            set { refreshSettings = value; }
        }

        public BrowserMonitorSettings MonitorSettings
        {
            get { return monitorSettings; }
            set { monitorSettings = value; }
        }

        /// <summary>
        /// Each child reads the registry in its own constructor. LoadFromRegistry then reads the
        /// flags and has both children read theirs again, so a new instance always starts from the
        /// stored values.
        /// </summary>
        public BrowserSettings()
        {
            refreshSettings = new BrowserRefreshSettings();
            monitorSettings = new BrowserMonitorSettings();

            LoadFromRegistry();
        }

        /// <summary>
        /// The nested settings are replaced by their own clones, so the copy and this instance can
        /// be edited independently.
        /// </summary>
        public BrowserSettings Clone()
        {
            BrowserSettings settings = new BrowserSettings();

            settings.ShowToolbar = ShowToolbar;
            settings.ShowAddressBar = ShowAddressBar;
            settings.ReadOnlyAddressBar = ReadOnlyAddressBar;
            settings.RefreshSettings = RefreshSettings.Clone();
            settings.MonitorSettings = MonitorSettings.Clone();

            return settings;
        }

        /// <summary>
        /// Returns true only if the three flags and both nested settings all match. otherSettings
        /// must not be null.
        /// </summary>
        public bool EqualsNotOverride(BrowserSettings otherSettings)
        {
            if (bShowToolbar != otherSettings.ShowToolbar)
                return false;
            if (bShowAddressBar != otherSettings.ShowAddressBar)
                return false;
            if (this.ReadOnlyAddressBar != otherSettings.ReadOnlyAddressBar)
                return false;
            if (!this.RefreshSettings.EqualsNotOverride(otherSettings.RefreshSettings))
                return false;
            if (!this.MonitorSettings.EqualsNotOverride(otherSettings.MonitorSettings))
                return false;

            return true;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("BrowserSettings");

            XmlHelper.AddElement(xmlOut, "ShowToolbar", bShowToolbar);
            XmlHelper.AddElement(xmlOut, "ShowAddressBar", bShowAddressBar);
            XmlHelper.AddElement(xmlOut, "ReadOnlyAddressBar", bReadOnlyAddressBar);

            // Calling refresh before monitor only fixes the element order; loading finds each
            // child by name.
            refreshSettings.SaveToXml(xmlOut);
            monitorSettings.SaveToXml(xmlOut);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// xmlIn is the parent of BrowserSettings. The children receive that element and look up
        /// their own elements inside it. Missing flags fall back to the registry defaults: toolbar
        /// hidden, address bar shown, and not read-only.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn["BrowserSettings"];
            if (node != null)
            {
                bShowToolbar = XmlHelper.LoadElementBool(node, "ShowToolbar", false);
                bShowAddressBar = XmlHelper.LoadElementBool(node, "ShowAddressBar", true);
                bReadOnlyAddressBar = XmlHelper.LoadElementBool(node, "ReadOnlyAddressBar", false);

                refreshSettings.LoadFromXml(node);
                monitorSettings.LoadFromXml(node);
            }
        }

        /// <summary>
        /// Writes the flags, and then the children write their own keys into the same section.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            profiler.WriteProfileBool(Section, "ShowToolbar", bShowToolbar);
            profiler.WriteProfileBool(Section, "ShowAddressBar", bShowAddressBar);
            profiler.WriteProfileBool(Section, "ReadOnlyAddressBar", bReadOnlyAddressBar);

            refreshSettings.SaveToRegistry();
            monitorSettings.SaveToRegistry();
        }

        public void LoadFromRegistry()
        {
            Profiler profiler = BrowserPlugin.Profiler;

            this.ShowToolbar = profiler.ReadProfileBool(Section, "ShowToolbar", false);
            this.ShowAddressBar = profiler.ReadProfileBool(Section, "ShowAddressBar", true);
            this.ReadOnlyAddressBar = profiler.ReadProfileBool(Section, "ReadOnlyAddressBar", false);

            refreshSettings.LoadFromRegistry();
            monitorSettings.LoadFromRegistry();
        }

        
    }
}
