using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Plugin entry point exposing a single view type, "OfflineGraphManager", plus its preference
    /// pages and a scan of saved layouts for referenced channels.
    /// </summary>
    public class OfflineGraphManagerPlugin : qualelia.Client.View.IViewPlugin2
    {
        /// <summary>
        /// info about all provided analysis views
        /// </summary>
        qualelia.Client.View.ViewInfo[] views;
        /// <summary>
        /// default ViewHost
        /// </summary>
        static qualelia.Client.View.IViewHost defaultHost = null;

        readonly qualelia.View.GraphManViewPlugin graphManPlugin;

        /// <summary>
        /// constructor
        /// </summary>
        public OfflineGraphManagerPlugin()
        {
            graphManPlugin = new qualelia.View.GraphManViewPlugin("PLR");
            views = new qualelia.Client.View.ViewInfo[] {
                new qualelia.Client.View.ViewInfo("OfflineGraphManager", Properties.Resources.OfflineTrendDisplayName, Properties.Resources.OfflinetrendSmallImage, Properties.Resources.OfflinetrendImage),
            };
        }

        /// <summary>
        /// Static, so every instance of the plugin shares the host set last by SetHost.
        /// </summary>
        public static qualelia.Client.View.IViewHost DefaultHost { get { return defaultHost; } }

        /// <summary>
        /// sets the current ViewHost of the Plugin
        /// </summary>
        public void SetHost(qualelia.Client.View.IViewHost host)
        {
            defaultHost = host;
        }

        /// <summary>
        /// returns a List of ViewInfo structures that contain metadata for each 
        /// view // that is provided by this plugin
        /// </summary>
        public qualelia.Client.View.ViewInfo[] GetViews()
        {
            return views;
        }

        /// <summary>
        /// returns a view-instance of type viewType
        /// </summary>
        public qualelia.Client.View.IView CreateView(string viewType)
        {
            // Uses the shared default host, so it is null until SetHost has been called.
            return CreateView(viewType, defaultHost);

        }

        /// <summary>
        /// returns a plugin-provided IViewPreferences object containing all defaults
        /// or null if no preferences are provided.
        /// </summary>
        public qualelia.Client.View.IViewPreferences GetPreferences()
        {
            return GetPreferences(defaultHost);
        }

        /// <summary>
        /// Collects the Id of every DataSourceChannel under any OfflineGraphManager node, skipping
        /// empty ids and those marked Invalid="1". Ids are appended without de-duplication, so a
        /// channel used twice is listed twice.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            XmlNodeList analysisViewNodes = parentNode.SelectNodes(@"descendant::OfflineGraphManager");

            foreach (XmlNode analysisViewNode in analysisViewNodes)
            {
                XmlNodeList sourceChannelNodes = analysisViewNode.SelectNodes(@"descendant::DataSourceChannel");

                foreach (XmlElement element in sourceChannelNodes)
                {
                    string sGuid = element.GetAttribute("Id");

                    if (sGuid.Length > 0 && element.GetAttribute("Invalid") != "1")
                    {
                        // store it
                        channels.Add(sGuid);
                    }
                }
            }
        }

        /// <summary>
        /// returns a plugin-provided IViewPreferences object containing all defaults
        /// or null if no preferences are provided.
        /// </summary>
        public qualelia.Client.View.IViewPreferences GetPreferences(qualelia.Client.View.IViewHost host)
        {
            return new OfflineViewPreferencesManager(host);
        }

        public qualelia.Client.View.IView CreateView(string viewType, qualelia.Client.View.IViewHost host)
        {
            // The only accepted type is the one registered in the constructor; any other string
            // throws.
            switch (viewType)
            {
            case "OfflineGraphManager":
                return new OfflineGraphManager(host);

            }
            throw new System.Exception("Unknown viewtype!!");
        }

    }
}
