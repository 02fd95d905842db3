/*
 * Plugs the web browser view into the host. It announces a single view type, "WebBrowser", creates
 * a BrowserView for it, lists the signal channels that a saved view configuration refers to, and
 * builds the preferences page for the browser defaults. The host given to SetHost is kept in a
 * static field, and the one-argument overloads of CreateView and GetPreferences use it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client.View;
using qualelia.Logging;
using qualelia.Views.WebBrowser.Properties;
using qualelia.View.Utility;

namespace qualelia.Views.WebBrowser
{
    class BrowserPlugin : IViewPlugin2
    {
        /// <summary>
        /// This registry profile is static state shared by all of this view's settings classes for
        /// their registry reads and writes.
        /// </summary>
        public static Profiler Profiler = new Profiler(@"Software\qualelia\cytaRio\Preferences\Browser");

        string hostName;
        ViewInfo[] views;

        private static IViewHost host;

        public BrowserPlugin() : this(null)
        {
        }

        /// <summary>
        /// Resets the static host, so any host set through an earlier instance is forgotten until
        /// SetHost is called again.
        /// </summary>
        public BrowserPlugin(string hostName)
        {
            BrowserPlugin.host = null;
            this.hostName = hostName;

            views = new ViewInfo[]
            {
                new ViewInfo("WebBrowser", Resources.WebBrowser,  Resources.internetconnection16, Resources.internetconnection24),                               
            };
        }

        public void SetHost(IViewHost host)
        {
            BrowserPlugin.host = host;
        }

        public ViewInfo[] GetViews()
        {
            return views;
        }

        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        /// <summary>
        /// A host that does not implement IViewHost3 still gets a view, built with null. Any other
        /// view type name throws NotSupportedException.
        /// </summary>
        public IView CreateView(string viewType, IViewHost host)
        {
            if (viewType == "WebBrowser")
            {
                if (host is IViewHost3)
                    return new BrowserView( (IViewHost3)host);
                else
                    return new BrowserView(null);
            }
            throw new NotSupportedException("Unknown view type!");
        }

        /// <summary>
        /// Adds the text of every SignalId element anywhere below parentNode, so placeholder
        /// signals are found at any depth. Trigger signal ids are added only when the stored
        /// RefreshType is 2. Duplicates are kept.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            var items = parentNode.SelectNodes("descendant::SignalId");
            foreach (XmlNode item in items)
                channels.Add(item.InnerText);

            var node = parentNode["BrowserSettings"]?["RefreshSettings"];

            if (node != null)
            {
                int type = XmlHelper.LoadElementInt(node, "RefreshType", 0);
                if (type == 2)
                {
                    var triggers = parentNode.SelectNodes("descendant::TriggerSignalId");
                    foreach (XmlNode trigger in triggers)
                        channels.Add(trigger.InnerText);
                }
            }
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        /// <summary>
        /// The page edits a new BrowserSettings that starts from the registry values. The
        /// ControlGeneral is built by a factory over that object.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
        {
            GenericViewProperties props = new GenericViewProperties();
            BrowserSettings browserSettings = new BrowserSettings();
            props.AddNode(Resources.WebBrowser, Resources.internetconnection16, null, () => new ControlGeneral(browserSettings, host as IViewHost3, true), false);
            return props;
        }
    }
}
