/*
 * Plugin entry that exposes a single CamView view type to the host and creates it on demand. The
 * host type, chosen from the host name at construction, is passed to each created view and decides
 * whether preferences exist at all. The host and the Profiler are static, so they are shared by
 * all plugin instances, and SetHost must run before the host-less CreateView and GetPreferences
 * overloads are used, otherwise those pass a null host.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.Client.View;
using qualelia.ClientServer.Common;
using qualelia.CaptureCAM;
using qualelia.View.qualeliaLiveCam;
using qualelia.View.qualeliaLiveCam.Properties;
using qualelia.View.Utility;

namespace qualelia.View.qualeliaLiveCam
{
    public class CamViewPlugin : IViewPlugin2
    {
        private static IViewHost host;
        private ViewInfo[] views;
        private HostType hostType;
        private static Profiler profiler;

        static CamViewPlugin()
        {
            profiler = new Profiler(@"Software\qualelia\cytaRio\Preferences\CamView");
        }

        public CamViewPlugin()
        {
            hostType = HostType.Pda;

            views = new ViewInfo[1];

            views[0] = new ViewInfo("CamView", Resources.CamView, Resources.cam_small, Resources.cam_large);
        }

        public CamViewPlugin(string hostName)
            : this()
        {
            // "PLR" maps to Qpanel and "MANAGER" to Manager; any other name, including null, keeps
            // the Pda default set by the chained constructor.
            if (hostName == "PLR")
                hostType = HostType.Qpanel;
            else if (hostName == "MANAGER")
                hostType = HostType.Manager;
        }

        #region IViewPlugin Members

        public void SetHost(IViewHost host)
        {
            CamViewPlugin.host = host;
        }

        public ViewInfo[] GetViews()
        {
            return views;
        }

        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            // The name must match exactly; anything else throws.
            if (viewType == "CamView")
                return new CamView(host, hostType);
            else
                throw new System.Exception("Unknown view type!");
        }

        /// <summary>
        /// Appends to the caller's list without clearing it or removing duplicates: the text of
        /// every channelId descendant, then the id child of every Trigger descendant.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {

            foreach (XmlNode channelNode in parentNode.SelectNodes("descendant::channelId"))
                channels.Add(channelNode.InnerText);
            foreach (XmlNode TriggerNode in parentNode.SelectNodes("descendant::Trigger"))
                channels.Add(TriggerNode["id"].InnerText);
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        public IViewPreferences GetPreferences(IViewHost host)
        {
            // Only the Pda host gets preference pages, a general settings node and a print
            // settings node; other hosts get null.
            if (hostType == HostType.Pda)
            {
                GenericViewProperties props = new GenericViewProperties();

                props.AddNode(Resources.CamView, Resources.cam_small, null, typeof(ControlGeneral), new CamViewSettings(), true, false);

                props.Nodes.Add(new PrintPropertiesNode(Resources.CamView, Resources.cam_small, new CamView.PrintSettings()));

                return props;
            }
            return null;
        }

        public static Profiler Profiler
        {
            get { return profiler; }
        }

        #endregion
    }
}
