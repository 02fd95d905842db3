/*
 * Registers two views, Orbit and Circle, with the host and creates them on request. The host name
 * passed to the constructor sets the flags for PLR and ANALYZER hosts; these flags are handed to
 * every view and preferences control, and they also select which registry paths the shared
 * profilers use. The host given to SetHost is kept in a static field, so it is shared by every
 * plugin instance and used by the overloads that take no host. GetChannels collects the channel
 * ids referenced by a saved layout, and the preferences methods build one property tree holding
 * both view modes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Orbit.Settings;
using qualelia.View.Orbit.Properties;
using qualelia.View.Utility;
using cytaRio.Shared;

namespace qualelia.View.Orbit
{
    public class OrbitViewPlugin : IViewPlugin2
    {
        /// <summary>
        /// Static, so the last SetHost call on any instance decides the host for all instances. The
        /// cast with as stores null if the host does not implement IViewHost3.
        /// </summary>
        private static IViewHost3 host;
        public static Profiler OrbitProfiler;
        public static Profiler CircleProfiler;
        /// <summary>
        /// Gives the profilers the non-offline registry paths before any instance exists; the
        /// hostName constructor may replace them later.
        /// </summary>
        static OrbitViewPlugin()
        {
            InitProfilers(false);
        }

        private static void InitProfilers(bool bOffline)
        {
            if (bOffline)
            {
                OrbitProfiler = new Profiler("Software\\qualelia\\qualeliaAnalyzer\\Views\\Preferences\\OrbitView");
                CircleProfiler = new Profiler("Software\\qualelia\\qualeliaAnalyzer\\Views\\Preferences\\CircleView");
            }
            else
            {
                OrbitProfiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\OrbitView");
                CircleProfiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\CircleView");
            }
        }
        /// <summary>
        /// Only Orbit maps to OrbitProfiler; every other mode gets CircleProfiler.
        /// </summary>
        internal static Profiler GetProfiler(OrbitView.ViewMode mode)
        {
            switch (mode)
            {
                case OrbitView.ViewMode.Orbit:
                    return OrbitProfiler;
                default:
                    return CircleProfiler;
            }
        }

        private bool plrHost;
        private bool bOfflineHost;

        /// <summary>
        /// Index 0 is the Orbit view and index 1 the Circle view; AddToViewPreferences relies on
        /// this order to find each display name.
        /// </summary>
        private ViewInfo[] views;

        public OrbitViewPlugin()
        {
            views = new[]
            {
                new ViewInfo(OrbitView.PluginViewTypeNormal, Resources.OrbitViewNormal, Resources.small, Resources.large),
                new ViewInfo(OrbitView.PluginViewTypeCircle, Resources.CircleView, Resources.cycleplot_16, Resources.cycleplot_24)
            };
        }

        /// <summary>
        /// Host names are compared exactly, so only "PLR" or "ANALYZER" set a flag. The profilers
        /// are recreated for every such instance and are static, so the last constructed instance
        /// sets the registry paths for all views.
        /// </summary>
        public OrbitViewPlugin(string hostName) : this()
        {
            plrHost = hostName == "PLR";
            bOfflineHost = hostName == "ANALYZER";
            InitProfilers(bOfflineHost);
        }

        public void SetHost(IViewHost host)
        {
            OrbitViewPlugin.host = host as IViewHost3;
        }

        public ViewInfo[] GetViews()
        {
            return views;
        }

        /// <summary>
        /// Uses the static host from SetHost, which is null until SetHost has been called with an
        /// IViewHost3.
        /// </summary>
        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        /// <summary>
        /// Both view types create the same OrbitView class and differ only in the ViewMode passed;
        /// any other type string throws.
        /// </summary>
        public IView CreateView(string viewType, IViewHost host)
        {
            if(viewType == OrbitView.PluginViewTypeNormal)
                return new OrbitView(plrHost, bOfflineHost, OrbitView.ViewMode.Orbit, host as IViewHost3);
            if(viewType == OrbitView.PluginViewTypeCircle)
                return new OrbitView(plrHost, bOfflineHost, OrbitView.ViewMode.Circle, host as IViewHost3);
            throw new System.Exception("Unknown view type!");
        }

        /// <summary>
        /// Adds the text of every descendant element whose name is in the XPath union, for example
        /// the cursor position ids written by ItemCursorSettings.SaveToXml. Duplicates are not
        /// removed, and the list is appended to rather than cleared.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            foreach (XmlNode nodeChannel in parentNode.SelectNodes(
                "descendant::ChannelId | descendant::channelId | descendant::ChannelID | " +
                "descendant::vectorId | descendant::dynamicZeroLabelID | " +
                "descendant::topCursorPositionID | descendant::botCursorPositionID | " +
                "descendant::rightChannelID | descendant::leftChannelID | " +
                "descendant::topChannelID | descendant::bottomChannelID | " +
                "descendant::speedStepResetSignal")
                )
                channels.Add(nodeChannel.InnerText);
        }

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }
        
        public IViewPreferences GetPreferences(IViewHost host)
        {
            return GetOrbitViewPreferences(host);
        }
        /// <summary>
        /// The host argument is not used; each mode adds its own top-level node to one shared
        /// property tree, Orbit first and then Circle.
        /// </summary>
        public IViewPreferences GetOrbitViewPreferences(IViewHost host)
        {
            var pref = new GenericViewProperties();
            AddToViewPreferences(pref, OrbitView.ViewMode.Orbit);
            AddToViewPreferences(pref, OrbitView.ViewMode.Circle);

            return pref;
        }
        /// <summary>
        /// Each mode loads its own registry settings, and every node factory captures those
        /// settings, so the editors for one mode work on that mode's settings only.
        /// ControlDialogInfo receives the static host, not a host passed to GetPreferences.
        /// </summary>
        private void AddToViewPreferences(GenericViewProperties pref, OrbitView.ViewMode mode)
        {
            ManagerSettings prefSettings = ManagerSettings.LoadFromRegistry(plrHost, mode);
            ProfileBaseType channelType = mode == OrbitView.ViewMode.Orbit ? ProfileBaseType.OrbitOperatingChannels : ProfileBaseType.CycleOperatingChannels;
            ControlDialogInfo info = ControlDialogInfo.Get(plrHost, host, mode, new[] { channelType }, bOfflineHost, true);
            Bitmap icon = mode == OrbitView.ViewMode.Orbit ? Resources.small : Resources.cycleplot_16;
            var topNode = pref.AddNode(views[mode == OrbitView.ViewMode.Orbit ? 0 : 1].DisplayName, icon, null, () => new ControlGeneral(info, prefSettings), false);
            pref.AddNode(Resources.Visuals, Resources.palette, topNode, () => new ControlVisuals(info, prefSettings), false);
            // PLR hosts get only the General and Visuals nodes. Other hosts also get axis editors
            // for axis 0 and a curve node, which is built with CycleOperatingChannels for both
            // modes.
            if(!plrHost)
            {
                pref.AddNode(Resources.BaseAxes, Resources.x_axis, topNode, () => new ControlAxisBase(info, prefSettings, 0), false);
                pref.AddNode(Resources.ValueAxes, Resources.y_axis, topNode, () => new ControlAxisValue(info, prefSettings, 0), false);
                var curveSettings = new CurveSettings(prefSettings.acSettings, mode) { Name = Resources.Curve };
                var settingsNode = curveSettings.CreatePropertiesNode(info, prefSettings, ProfileBaseType.CycleOperatingChannels);
                topNode.Nodes.Add(settingsNode);
            }
        }
    }
}
