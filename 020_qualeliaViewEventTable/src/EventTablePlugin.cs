/*
 * Exposes a single event table view to the client host, then creates that view and its preference
 * pages on request. The constructors fix the view list and the host type, and SetHost stores the
 * host only when it implements IViewHost3. The CreateView and GetPreferences overloads without a
 * host argument forward to the other overloads with that stored host. Preferences load settings
 * from the registry once per call and hand that one object to every page factory.
 */
using System;


namespace qualelia.View.EventTable
{

    internal class EventTablePlugin : qualelia.Client.View.IViewPlugin2, qualelia.Client.View.IViewPlugin
    {
        /// <summary>
        /// Created once by the static constructor, bound to the registry key under which event
        /// table preferences live.
        /// </summary>
        public static readonly qualelia.View.Utility.Profiler Profiler;

        /// <summary>
        /// Null until SetHost is called, or when the given host lacks IViewHost3; the parameterless
        /// CreateView then throws.
        /// </summary>
        private qualelia.Client.View.IViewHost3 host;
        private qualelia.Client.View.ViewInfo[] views;
        /// <summary>
        /// Passed unchanged into every EventTable this plugin creates.
        /// </summary>
        private HostType hostType;

        static EventTablePlugin()
        {
            Profiler = new qualelia.View.Utility.Profiler("Software\\qualelia\\cytaRio\\Preferences\\EventTable");
        }

        public EventTablePlugin()
        {
            hostType = HostType.Pda;

            // The type string given here is the only one CreateView accepts.
            views = new qualelia.Client.View.ViewInfo[] {
                new qualelia.Client.View.ViewInfo(EventTable.PluginViewType, Properties.Resources.EventTable, Properties.Resources.img_table_small, Properties.Resources.img_table_large)
      };
        }

        public EventTablePlugin(string hostName) : this()
        {

            // Exact, case-sensitive match; any other name, null included, leaves the host type as
            // Pda.
            if (hostName == "PLR")
            {
                hostType = HostType.Qpanel;
            }
        }

        public void SetHost(qualelia.Client.View.IViewHost host)
        {
            // The "as" cast gives null instead of throwing for an unsupported host.
            this.host = host as qualelia.Client.View.IViewHost3;
        }

        public qualelia.Client.View.ViewInfo[] GetViews()
        {
            return views;
        }

        public qualelia.Client.View.IView CreateView(string viewType)
        {
            return CreateView(viewType, host);
        }

        public qualelia.Client.View.IView CreateView(string viewType, qualelia.Client.View.IViewHost host)
        {
            qualelia.Client.View.IViewHost3 host3 = host as qualelia.Client.View.IViewHost3;
            if (host3 == null)
            {
                throw new System.Exception("View host is not supported");
            }

            if (viewType == EventTable.PluginViewType)
            {
                return new EventTable(host3, hostType);
            }

            throw new System.Exception("Unknown view type");
        }

        /// <summary>
        /// Adds nothing, so the caller's channel list is left as it was.
        /// </summary>
        public void GetChannels(System.Xml.XmlNode parentNode, System.Collections.Generic.List<string> channels)
        {

        }

        public qualelia.Client.View.IViewPreferences GetPreferences()
        {
            return GetPreferences(host);
        }

        public qualelia.Client.View.IViewPreferences GetPreferences(qualelia.Client.View.IViewHost host)
        {
            qualelia.View.Utility.GenericViewProperties props = new qualelia.View.Utility.GenericViewProperties();

            // All four page factories capture this same settings object, so every page works on
            // shared state.
            EventTableSettings prefSettings = EventTableSettings.LoadFromRegistry();

            // Root node with no parent; the three nodes below are nested under it.
            qualelia.Client.View.IViewPreferencesNode nodeGeneral = props.AddNode(Properties.Resources.EventTable,
                Properties.Resources.img_table_small, null, () =>
                {
                    return new ControlGeneral(prefSettings, null, true);
                }, false);

            props.AddNode(Properties.Resources.Columns, Properties.Resources.img_columns, nodeGeneral, () =>
                {
                    return new ControlColumns(prefSettings, null, true);
                }, false);

            props.AddNode(Properties.Resources.Visuals, Properties.Resources.img_palette, nodeGeneral, () =>
                {
                    return new ControlVisuals(prefSettings, null, true);
                }, false);

            props.AddNode(Properties.Resources.Commands, Properties.Resources.img_cogs, nodeGeneral, () =>
                {
                    return new ControlCommands(prefSettings, null, true, "");
                }, false);

            return props;
        }
    }



}
