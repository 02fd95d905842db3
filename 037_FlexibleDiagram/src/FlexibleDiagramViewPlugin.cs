/*
 * Describes a diagram plugin's views to a view host, creates those views and builds their
 * preference pages. The constructor fills two view descriptors, normal at index 0 and PQU at index
 * 1. The host name given at construction sets plrHost, which decides whether both views or only
 * the PQU one are offered and which preference pages are built. SetHost stores the host in a
 * static field shared by every instance; the overloads without a host argument read that field, so
 * SetHost has to be called before them. GetChannels collects channel ids from layout XML, and
 * DashStyleGetter maps the extended dash enum onto GDI+ dash styles.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.Data;
using qualelia.Dependencies;
using qualelia.View.Utility;
using System;


namespace FlexibleDiagram
{
    public class FlexibleDiagramViewPlugin : IViewPlugin2
    {
        /// <summary>
        /// Static, so all plugin instances share one host and the last SetHost call wins.
        /// </summary>
        static IViewHost host;
        /// <summary>
        /// Static preferences profiler built from a fixed registry path when the type is first
        /// used, and shared by all instances.
        /// </summary>
        public static qualelia.View.Utility.Profiler Profiler = new qualelia.View.Utility.Profiler(@"Software\qualelia\cytaRio\Preferences\FlexibleDiagram");

        public FlexibleDiagramViewPlugin()
        {
            // GetViews, CreateView and GetPQUViewPreferences depend on these positions: normal at
            // 0, PQU at 1.
            views = new ViewInfo[2];
            
            views[0] = new ViewInfo(FlexibleDiagramView.PluginViewTypeNormal, Properties.Resources.FlexibleDiagramViewNormal, Properties.Resources.small, Properties.Resources.large);
            views[1] = new ViewInfo(FlexibleDiagramView.PluginViewTypePQU, Properties.Resources.FlexibleDiagramViewPQU, Properties.Resources.smallPQU, Properties.Resources.largePQU);
        }

        public FlexibleDiagramViewPlugin(string hostName)
            : this()
        {
            // The comparison is exact and case-sensitive, so only "PLR" sets the flag; null or any
            // other name leaves it false.
            plrHost = (hostName == "PLR");
        }

        public void SetHost(IViewHost host)
        {
            FlexibleDiagramViewPlugin.host = host;
        }

        public ViewInfo[] GetViews()
        {
            // Hosts other than PLR see only the PQU view.
            if (plrHost) return views;
            else return new ViewInfo[] { views[1] };
        }

        public IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        /// <summary>
        /// The second constructor argument selects PQU mode. The cast gives null when the host does
        /// not implement IViewHost3, and that null goes to the view.
        /// </summary>
        public IView CreateView(string viewType, IViewHost host)
        {
            if (viewType == FlexibleDiagramView.PluginViewTypeNormal)
            {
                return new FlexibleDiagramView(plrHost, false, host as IViewHost3);
            }
            else if (viewType == FlexibleDiagramView.PluginViewTypePQU)
            {
                return new FlexibleDiagramView(plrHost, true, host as IViewHost3);
            }
            // Any other string, null included, ends here.
            throw new System.Exception("Unknown view type!");
        }

        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            // The XPath union searches every descendant and accepts several casings of the id
            // element. Matches are appended to the caller's list without removing duplicates, so
            // an id used twice appears twice, and an empty element adds an empty string.
            foreach (XmlNode node in parentNode.SelectNodes(
                "descendant::ChannelId | descendant::channelId | descendant::ChannelID | " // single channels
                + "descendant::vectorId | descendant::dynamicZeroLabelID | " // lists and label
                + "descendant::topCursorPositionID | descendant::botCursorPositionID | " // cursors
                + "descendant::rightChannelID | descendant::leftChannelID | descendant::topChannelID | descendant::bottomChannelID")) // value axis
            {
                channels.Add(node.InnerText);
            }
        }

        private bool plrHost;

        private ViewInfo[] views;

        public IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        public IViewPreferences GetPreferences(IViewHost host)
        {
            // Both overloads go through the PQU builder, which also adds the normal-view pages
            // when the host is PLR.
            return GetPQUViewPreferences(host);
        }

        public IViewPreferences GetPQUViewPreferences(IViewHost host)
        {
            var properties = new GenericViewProperties();
            // PQU settings (second argument true) and normal settings (false) are loaded as
            // separate objects. Each group of lambdas captures only its own object, so pages under
            // one node edit the same settings.
            var prefSettingsPQU = ManagerSettings.LoadFromRegistry(plrHost, true);
            // Controls are passed as factories, so the properties node decides when they are
            // built; a null parent makes this a top-level node.
            var pquView = properties.AddNode(views[1].DisplayName, FlexibleDiagram.Properties.Resources.smallPQU, null, () =>
                new Settings.ControlGeneral(prefSettingsPQU, true, host, plrHost), false);
            properties.AddNode(Properties.Resources.Visuals, Properties.Resources.palette, pquView,
                () => new Settings.ControlVisuals(prefSettingsPQU, true, plrHost), false);
            
            // Base axis, value axis and spectrum table pages are added only for hosts other than
            // PLR.
            if (!plrHost)
            {
                properties.AddNode(Properties.Resources.BaseAxes, Properties.Resources.x_axis, pquView, () =>
                    new Settings.ControlAxisBase(host as IViewHost3, prefSettingsPQU, 0, true, true), false);
                properties.AddNode(Properties.Resources.ValueAxes, Properties.Resources.y_axis, pquView, () =>
                    new Settings.ControlAxisValue(prefSettingsPQU, 0, true, host), false);
                properties.AddNode(Properties.Resources.SpectrumTable, Properties.Resources.table, pquView, () =>
                    new Settings.ControlHarmonicTable(prefSettingsPQU, true), false);
            }

            // Loaded whatever the host, though only a PLR host uses it.
            var prefSettingsNormal = ManagerSettings.LoadFromRegistry(plrHost, false);
            if (plrHost)
            {
                var normalView = properties.AddNode(views[0].DisplayName, FlexibleDiagram.Properties.Resources.small, null,
                    () => new Settings.ControlGeneral(prefSettingsNormal, true, host, plrHost), false);
                properties.AddNode(Properties.Resources.Visuals, Properties.Resources.palette, normalView,
                    () => new Settings.ControlVisuals(prefSettingsNormal, true, plrHost), false);
            }
            
            return properties;
        }
    }

    /// <summary>
    /// Converts the plugin's dash enum to System.Drawing's DashStyle.
    /// </summary>
    public static class DashStyleGetter
    {
        public static System.Drawing.Drawing2D.DashStyle GetDashStyle(DashStyleExtended dashStyleExtended)
        {
            switch (dashStyleExtended)
	        {
		        case DashStyleExtended.Solid: return System.Drawing.Drawing2D.DashStyle.Solid;
                case DashStyleExtended.Dash: return System.Drawing.Drawing2D.DashStyle.Dash;
                case DashStyleExtended.DashDot: return System.Drawing.Drawing2D.DashStyle.DashDot;
                case DashStyleExtended.DashDotDot: return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                case DashStyleExtended.Dot: return System.Drawing.Drawing2D.DashStyle.Dot;
                // Any value not listed above falls through to Custom.
                default: break;
	        }
            return System.Drawing.Drawing2D.DashStyle.Custom;
        }
    }
}
