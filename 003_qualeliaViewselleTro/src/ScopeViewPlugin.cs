/*
 * Registers the single ScopeView view type with the host and creates its views, telling each one
 * whether the plugin was built for the "PLR" host. The preferences registry location is shared
 * statically through Profiler, as is the host given to SetHost. GetPreferences builds the
 * preferences tree from registry settings, reduced to one page for the PLR host.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.View.selleTro.Properties;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Summary description for ScopeViewPlugin.
	/// </summary>
	class ScopeViewPlugin : IViewPlugin2
	{
		private ViewInfo[] views;
		private bool plrHost;

		/// <summary>
		/// Shared by all plugin instances; the last SetHost call wins, and CreateView(string) and
		/// GetPreferences() use it.
		/// </summary>
		static IViewHost host;
		private static Profiler profiler = new Profiler(@"Software\qualelia\cytaRio\Preferences\ScopeView");

		public static Profiler Profiler { get { return profiler; } }

		public ScopeViewPlugin()
		{
			views = new ViewInfo[1];
			views[0] = new ViewInfo(ScopeView.PluginViewType,
				Properties.Resources.ScopeView,
				Properties.Resources.scope_small,
				Properties.Resources.scope_large);
		}

		public ScopeViewPlugin(string hostName)
			: this()
		{
			// Only an exact, case-sensitive match with "PLR" sets the flag.
			plrHost = (hostName == "PLR");
		}

		#region IViewPlugin Members

		public void SetHost(IViewHost host)
		{
			ScopeViewPlugin.host = host;
		}

		public ViewInfo[] GetViews()
		{
			return views;
		}

		public IView CreateView(string viewType)
		{
			if (viewType == ScopeView.PluginViewType)
				return new ScopeView(plrHost, host);
			else throw new Exception("Unknown view type!");
		}
		/// <summary>
		/// Uses the host passed in rather than the one stored by SetHost.
		/// </summary>
		public IView CreateView(string viewType, IViewHost host)
		{
			if (viewType == ScopeView.PluginViewType)
				return new ScopeView(plrHost, host);
			else throw new Exception("Unknown view type!");
		}

		/// <summary>
		/// Appends the text of every channelId element at any depth under parentNode, in document
		/// order, without clearing the list.
		/// </summary>
		public void GetChannels(XmlNode parentNode, List<string> channels)
		{
			foreach (XmlNode node in parentNode.SelectNodes("descendant::channelId"))
				channels.Add(node.InnerText);
		}

		public IViewPreferences GetPreferences()
		{
			return GetPreferences(host);
		}
		public IViewPreferences GetPreferences(IViewHost host)
		{
			GenericViewProperties objProps = new GenericViewProperties();
			// Loads settings from the registry; the PLR host gets only the main page, others also
			// get signal, axis, trigger and print pages beneath it.
			ScopeManagerSettings prefSettings = ScopeManagerSettings.LoadFromRegistry(plrHost);

			if (plrHost)
			{
				objProps.AddNode(Properties.Resources.ScopeView, Properties.Resources.scope_small, null, 
					() => new Settings.ControlMain(true, true, prefSettings), false);					
			}
			else
			{
				var node = objProps.AddNode(Properties.Resources.ScopeView, Properties.Resources.scope_small, null, 
					() => new Settings.ControlMain(true, false, prefSettings), false);

				objProps.AddNode(Properties.Resources.Signals, Properties.Resources.signals_small,
                    node, () => new Settings.ControlSignals(true, prefSettings, host), false);

                objProps.AddNode(Properties.Resources.BaseAxis, Properties.Resources.x_axis, 
					node, () => new Settings.ControlAxisBase(true, prefSettings.axisBaseSettings, host), false);

                objProps.AddNode(Properties.Resources.ValueAxis, Properties.Resources.y_axis, 
					node, () => new Settings.ControlAxisValue(true, prefSettings, 0), false);
				
				objProps.AddNode(Properties.Resources.Trigger, Properties.Resources.trigger_small, 
					node, () => new Settings.ControlTrigger(true, prefSettings, null), false);

				node.Nodes.Add(new PrintPropertiesNode(Properties.Resources.ScopeView, Properties.Resources.scope_small, new PrintSettings()));
			}

			return objProps;
		}
		#endregion
	}
}
