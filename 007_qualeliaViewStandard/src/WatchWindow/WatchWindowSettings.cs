/*
 * Wraps one UserInteractionSettings object, built with the standard views plugin's profiler, and
 * forwards each registry and XML load or save call to it.
 */
using qualelia.View.Utility;
using System.Xml;

namespace qualelia.View.Standard.WatchWindow
{
    internal class WatchWindowSettings
    {
        public UserInteractionSettings UserInteractionSettings { get; set; }
        public WatchWindowSettings()
        {
            this.UserInteractionSettings = new UserInteractionSettings(StandardViewsPlugin.Profiler);
            // Must follow the assignment above, because LoadFromRegistry calls into that object;
            // callers get registry values without a separate load call.
            this.LoadFromRegistry();
        }

        public void LoadFromRegistry()
        {
            this.UserInteractionSettings.LoadFromRegistry();
        }

        public void SaveToRegistry()
        {
            this.UserInteractionSettings.SaveToRegistry();
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            this.UserInteractionSettings.LoadFromXml(xmlIn);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            this.UserInteractionSettings.SaveToXml(xmlOut);
        }
    }
}
