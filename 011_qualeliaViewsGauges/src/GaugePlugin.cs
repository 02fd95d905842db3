/*
 * Registers the single gauge view type with the host, creates GaugePanel instances for it, and
 * lists the channel names that a saved gauge layout refers to. The host passed to SetHost is kept
 * in a static field shared by every plugin instance. The CreateView and GetPreferences overloads
 * that take no host use that shared host.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client.View;
using qualelia.Views.Gauges.Properties;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
	class GaugePlugin : IViewPlugin2
	{
		public static Profiler Profiler;
        private string hostName;
        private ViewInfo[] views;
        static IViewHost host;
		/// <summary>
		/// The preferences profiler is created once per process from a fixed key path.
		/// </summary>
		static GaugePlugin()
		{
			Profiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\Gauges");
		}

        public GaugePlugin() : this(null) { }
        public GaugePlugin(string hostName)
        {
            this.hostName = hostName;
            views = new ViewInfo[] {
                                    new ViewInfo (GaugePanel.PluginViewType, Resources.GaugePanel, Resources.gauge_small, Resources.gauge_large)
                                   };
        }


        public void SetHost(IViewHost host)
        {
            GaugePlugin.host = host;
        }
        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            switch (viewType)
            {
                // A host that does not implement IViewHost3 gives a panel whose host is null.
                case GaugePanel.PluginViewType: return new GaugePanel(host as IViewHost3);
                default: throw new NotSupportedException("Unknown view type!");
            }
        }

        /// <summary>
        /// Reads the Name attribute of every InputValue element below the node, as
        /// GaugePanel.SaveToXml writes them, without creating a view. An element without a Name
        /// attribute throws.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
		{
			XmlNodeList names = parentNode.SelectNodes("descendant::InputValue");

			foreach (XmlNode node in names)
				channels.Add(node.Attributes["Name"].InnerText);
		}

		public ViewInfo[] GetViews()
		{
			return views;
		}

		public IViewPreferences GetPreferences()
		{
            return GetPreferences(host);            
		}

        /// <summary>
        /// Returns a new, empty properties object; the host argument is not used.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
		{
			GenericViewProperties node = new GenericViewProperties();
			return node;
		}

	}
}
