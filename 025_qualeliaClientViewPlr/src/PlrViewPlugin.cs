/*
 * PlrViewPlugin registers the "PLR view" type with the host and creates PlrView instances for it.
 * The host given to SetHost is kept in a static field, so the static service helpers and the
 * single-argument CreateView and GetPreferences all use that last host. GetChannels collects
 * channel ids from saved layout XML without building any views.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    internal class PlrViewPlugin : IViewPlugin2
    {
        private ViewInfo[] views;
        /// <summary>
        /// Shared by all plugin instances, so a later SetHost call replaces the host for every
        /// helper.
        /// </summary>
        private static IViewHost host;
        public static IViewHost DefaultHost => host;
        public static Profiler Profiler = new Profiler(@"Software\qualelia\draleTor");

        public PlrViewPlugin()
        {
            this.views = new ViewInfo[]
            {
                new ViewInfo( PlrView.PluginViewType, Resources.PlrDescription,
                    Resources.plr_small, Resources.plr_large)
            };
        }

        public static IChannelIdParser GetChannelIdParser()
        {
            if (host is IViewHost3 host3)
                return host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            return null;
        }

        public static T GetHostService<T>() where T : class
        {
            if (host is IViewHost3 host3)
                return host3.GetService(typeof(T)) as T;
            return null;
        }

        #region IViewPlugin Members
        /// <summary>
        /// Also registers a PlrManager for the host, which PlrView's constructor later retrieves
        /// with PlrManager.GetInstance.
        /// </summary>
        public void SetHost(IViewHost host)
        {
            PlrViewPlugin.host = host;
            PlrManager.RegisterInstance(host as IViewHost3);
        }

        public ViewInfo[] GetViews()
        {
            return this.views;
        }

        public IView CreateView(string viewType)
        {
            return this.CreateView(viewType, host);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            // Only the one type listed in GetViews is accepted; any other name throws.
            if (viewType != PlrView.PluginViewType)
                throw new Exception("Unknown viewtype!!");
            return new PlrView(host);
        }

        /// <summary>
        /// For each PlrView element under the node, every ViewObject below it is asked for channels
        /// via its registered type info; types with no info are skipped. Channels used by the
        /// dynamics are then added by the loader.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            XmlNodeList plrNodes = parentNode.SelectNodes("descendant::PlrView");
            foreach (XmlNode plrNode in plrNodes)
            {
                XmlNodeList viewNodes = plrNode.SelectNodes("descendant::ViewObject");
                foreach (XmlNode viewNode in viewNodes)
                {
                    // A ViewObject node without a Type attribute makes this indexer return null.
                    var info = ViewObjectManager.GetViewObjectInfo(viewNode.Attributes["Type"].Value);
                    info?.GetChannels(viewNode, channels);
                }

                PlrViewLoader.GetChannelsForDynamics(plrNode, channels);
            }
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        /// <summary>
        /// A host that is not an IViewHost3 is passed on as null.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
        {
            return new PlrViewPreferences(host as IViewHost3);
        }
        #endregion
    }
}
