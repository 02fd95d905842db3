using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.Views.Zaldalin
{
    /// <summary>
    /// This class plugs into the qualeliaQPanel and creates views.
    /// 
    /// The plugin must export one class that has the following public interface:
    /// - void SetHost(IViewHost host)
    /// - ViewInfo[] GetViews()
    /// - IView CreateView(string type)
    /// - void GetChannels(XmlNode parentNode, List<string> channels)
    /// </summary>
    internal class ViewPlugin : IViewPlugin2
    {
        private ViewInfo[] views =
        {
            new ViewInfo(PeakView.PluginViewType,
                         Properties.Resources.PeakView,
                         Properties.Resources.peak_small,
                         Properties.Resources.peak_large),
        };

        private static IViewHost host = null;
        /// <summary>
        /// Settings for this plugin are stored under the qualeliaQPanel registry key.
        /// </summary>
        public static qualelia.View.Utility.Profiler Profiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\qualeliaQPanel");


        /// <summary>
        /// The host is static, so all instances of this plugin share the last host set.
        /// </summary>
        public void SetHost(IViewHost host) { ViewPlugin.host = host; }   // sets the host object for this plugin.

        public ViewInfo[] GetViews() { return views; }

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="viewType">The view's programatic type, NOT human readable type.</param>
        /// <returns>The created view.</returns>        
        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            if (viewType == PeakView.PluginViewType) return new PeakView(host);
            // Any type name other than the peak view type is rejected.
            throw new NotSupportedException("View type doesn't exist!");
        }

        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            // Channel ids are collected from every descendant channelId element in the saved view,
            // whatever depth it sits at.
            foreach (XmlNode node in parentNode.SelectNodes("descendant::channelId"))
            {
                channels.Add(node.InnerText);
            }
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        public IViewPreferences GetPreferences(IViewHost host)
        {
            GenericViewProperties props = new GenericViewProperties();
            // Default preferences use fresh settings; the true flag sets up the general dialog for
            // default preferences instead of a single view.
            props.AddNode(Properties.Resources.PeakView, Properties.Resources.peak_small, null,
                () => new DialogGeneral(true, new PeakSettings(), host), false).Nodes.Add(
                new PrintPropertiesNode(Properties.Resources.PeakView, Properties.Resources.peak_small, new PrintSettings()));
            return props;
        }
    }
}
