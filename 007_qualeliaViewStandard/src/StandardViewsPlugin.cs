/*
 * Publishes three view types (digital meter, text meter and watch window) with resource names and
 * icons, builds a view from its type key, and builds a preferences tree for the two meter views.
 * The host given to SetHost is kept in a static field shared by every instance, and the overloads
 * without a host argument use it, so SetHost must come first for them. The "PLR" host-name flag
 * set at construction is passed to both meters and their settings objects. GetChannels gathers
 * channel ids from an XML subtree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.View.Standard.DigiMeter;
using qualelia.View.Standard.WatchWindow;
using qualelia.View.Utility;
using qualelia.View.Standard.TextDigiMeter;
using qualelia.View.Standard.Properties;

namespace qualelia.View.Standard
{
    public class StandardViewsPlugin : IViewPlugin2
    {
        private ViewInfo[] views;
        /// <summary>
        /// Created once by the static constructor and exposed read-only through Profiler.
        /// </summary>
        private static Utility.Profiler profiler;
        /// <summary>
        /// True only when the hostName constructor receives exactly "PLR" (case-sensitive); the
        /// parameterless constructor leaves it false.
        /// </summary>
        private bool plrHost;
        /// <summary>
        /// Static, so the last SetHost call on any instance replaces the host for all of them.
        /// </summary>
        static private IViewHost host;

        static public Utility.Profiler Profiler { get { return StandardViewsPlugin.profiler; } }
        static StandardViewsPlugin()
        {
            StandardViewsPlugin.profiler = new Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\StandardViews");
        }

        public StandardViewsPlugin()
        {
            // The first ViewInfo argument is the key that CreateView compares against, so renaming
            // one needs the same change there.
            views = new ViewInfo[] { new ViewInfo("DigiMeter", Properties.Resources.DigiMeter, Properties.Resources.digi_small,Properties.Resources.digi_large ), 
                                                                new ViewInfo("TextDigiMeter", Properties.Resources.TextDigiMeter, Properties.Resources.digi_text_small,Properties.Resources.digi_text_large),
                                                                new ViewInfo("WatchWindow", Properties.Resources.WatchWindowName, Properties.Resources.watch_small, Properties.Resources.watch_large) };
        }

        public StandardViewsPlugin(string hostName)
            : this()
        {
            plrHost = (hostName == "PLR");
        }              

        public void SetHost(IViewHost host)
        {
            StandardViewsPlugin.host = host;
        }

        public ViewInfo[] GetViews()
        {
            return views;
        }
        
        /// <summary>
        /// If SetHost was never called, host is null and each view receives a null IViewHost3.
        /// </summary>
        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            // Keys are compared exactly; a host that does not implement IViewHost3 is passed on as
            // null instead of raising an error.
            if (viewType == "DigiMeter")
                return new DigiMeter.DigiMeter(plrHost, host as IViewHost3);
            else if (viewType == "TextDigiMeter")
                return new TextDigiMeter.TextDigiMeter(plrHost, host as IViewHost3);
            else if (viewType == "WatchWindow")
                return new WatchWindow.WatchWindowView(host as IViewHost3);
            else
                throw new Exception("Unknown view type!");
        }

        public void GetChannels(System.Xml.XmlNode parentNode, List<string> channels)
        {
            // The descendant axis matches channelId elements at any depth, appended in document
            // order; duplicates are kept and the list is not cleared first.
            foreach (XmlNode node in parentNode.SelectNodes(("descendant::channelId")))
            {
                channels.Add(node.InnerText);
            }
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        /// <summary>
        /// WatchWindow has no node here; each delegate builds a fresh settings object and control
        /// only when invoked, capturing this host argument.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
        {
            GenericViewProperties props = new GenericViewProperties();
            props.AddNode(Properties.Resources.DigiMeter, Properties.Resources.digi_small, null, () =>
            {
                return new DigiMeterSettingsControl(new DigiMeterSettings(plrHost), true, host as IViewHost3);
            }, false);

            props.AddNode(Properties.Resources.TextDigiMeter, Properties.Resources.digi_text_small, null, () =>
            {
                return new TextDigiMeterSettingsControl(new TextDigiMeterSettings(plrHost), true, host as IViewHost3);
            }, false);

            return props;
        }
    }
}
