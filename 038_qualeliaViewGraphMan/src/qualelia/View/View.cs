/*
 * Connects the trend-graph views to a view host. GraphManViewPlugin advertises two view types and
 * creates the matching manager. It collects channel ids from saved layout XML and builds a
 * ViewPreferencesManager. The host is kept in a static field shared by all plugin instances, and
 * the overloads without a host argument, as well as the static IsDigital, depend on SetHost having
 * been called first. GraphManDataProvider forwards channel reference calls to the host and can
 * defer removals inside Begin/End brackets. ViewPreferencesManager builds a tree of preference
 * nodes, any of which a subscriber can replace, and then saves and disposes that tree recursively.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.View;
using qualelia.View.GraphMan;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using qualelia.Client.Data;
using qualelia.HD.View;
using qualelia.HD.Client.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using System.ComponentModel;
using HdC=qualelia;

namespace qualelia.View
{
	/// <summary>
	/// Adapts the host's data provider; additions pass straight through, while removals can be
	/// batched between BeginRemoveReferences and EndRemoveReferences.
	/// </summary>
	internal class GraphManDataProvider : IDelayedDataProvider2
	{
		IViewHost3 host;
		/// <summary>
		/// Nesting depth of open removal brackets; removals are deferred while it is above zero.
		/// </summary>
		int removeRefCounter;
		List<string> removeIds;

		public GraphManDataProvider(IViewHost3 host)
		{
			this.host = host;
			removeRefCounter = 0;
			removeIds = new List<string>();
		}

		public IChannelInfo[] AddReferences(string[] ids)
		{
			IChannelInfo2[] infos;
			// The IChannelInfo2[] result is returned as IChannelInfo[] through array covariance.
			AddReferencesEx(ids, out infos);
			return infos;
		}

		public void RemoveReferences(string[] ids)
		{
			// Outside any bracket the ids go to the host immediately; inside one they are queued
			// as given, duplicates included.
			if (removeRefCounter == 0)
			{
				host.DataProvider.RemoveReferences(ids);
			}
			else
			{
				removeIds.AddRange(ids);
			}
		}

		public bool IsDigital(string id)
		{
			return host.DataProvider.IsDigital(id);
		}

		public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
		{
			IDataProvider2 provider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
			// Without an IDataProvider2 service the caller gets an empty array, not null.
			if (provider == null) infos = new IChannelInfo2[0];
			else provider.AddReferencesEx(ids, out infos);
		}

		public void BeginRemoveReferences()
		{
			++removeRefCounter;
		}

		public void EndRemoveReferences()
		{
			--removeRefCounter;
			// Only the outermost End flushes; e.g. Begin, Begin, Remove(a), End (depth 1, nothing
			// sent), Remove(b), End (depth 0, sends [a, b] once).
			if (removeRefCounter == 0 && removeIds.Count > 0)
			{
				host.DataProvider.RemoveReferences(removeIds.ToArray());
				removeIds.Clear();
			}
		}
	}

	public class GraphManViewPlugin : IViewPlugin2
	{
		ViewInfo[] views;
		string hostName;
		/// <summary>
		/// Shared by every plugin instance; the last SetHost wins.
		/// </summary>
		static IViewHost3 defaultHost;

		public GraphManViewPlugin() : this(null) { }
		public GraphManViewPlugin(string hostName)
		{
			this.hostName = hostName;
			// These type names are the keys CreateView switches on, so the two lists must stay in
			// step.
			views = new ViewInfo[]
			{
				new ViewInfo("TrendGraph", Properties.Resources.Recorder_Description, Properties.Resources.trending_small, Properties.Resources.trending),
				new ViewInfo("HdTrendGraph", Properties.Resources.Recorder_HD_Description, Properties.Resources.hdtrending_small, Properties.Resources.hdtrending)

			};
		}

		public static IViewHost3 DefaultHost { get { return defaultHost; } }

		public static IChannelIdParser GetChannelIdParser(IViewHost host)
		{
			IViewHost3 host3 = host as IViewHost3;
			// Hosts that are not IViewHost3 yield no parser.
			if (host3 != null) return host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
			return null;
		}

		internal static bool IsDigital(string id)
		{
			// Throws if SetHost has not supplied a host yet.
			return defaultHost.DataProvider.IsDigital(id);
		}

		public static void SetHostStatic(IViewHost3 host)
		{
			defaultHost = host;
		}

		public void SetHost(IViewHost host)
		{
			// A host that is not IViewHost3 leaves the default host null.
			SetHostStatic(host as IViewHost3);
		}

		public ViewInfo[] GetViews()
		{
			return views;
		}

		public IView CreateView(string viewType)
		{
			return CreateView(viewType, defaultHost);
		}

		//Deze methode wordt gebruikt om alle kanalen te bepalen die aanwezig zijn in de Recorder (XmlNode is afgesplitst bij de Recorder node)
		public void GetChannels(XmlNode parentNode, List<string> channels)
		{
			// Finds Recorder elements at any depth. A recorder whose parent's Type attribute is
			// "HdTrendGraph" is skipped, and a missing parent or Type attribute counts as not HD.
			XmlNodeList nodeList = parentNode.SelectNodes("descendant::Recorder");
			foreach (System.Xml.XmlNode p in nodeList)
			{
				//skip mixed styling
                if (!(p.ParentNode?.Attributes["Type"]?.Value == "HdTrendGraph"))
                {
					XmlNodeList channelNodeList = p.SelectNodes("descendant::Channel");
					foreach (System.Xml.XmlElement item in channelNodeList)
					{
						string id = item.GetAttribute("Id");

						// Appends to the caller's list without removing duplicates, and leaves out
						// empty ids, Util.InvalidId and channels marked Invalid="1".
						if (id.Length > 0 && id != Util.InvalidId && item.GetAttribute("Invalid") != "1")
						{
							channels.Add(id);
						}
					}
				}
			}
		}

		public IViewPreferences GetPreferences()
		{
			return GetPreferences(defaultHost);
		}

		public IViewPreferences GetPreferences(IViewHost host)
		{
			// The host name "PLR" selects the PLR preference sets; HD pages are always included
			// and analyzer mode is off.
			return new ViewPreferencesManager(hostName == "PLR", true, false, host);
		}

        public IView CreateView(string viewType, IViewHost host)
		{
			switch (viewType)
			{
				case "TrendGraph":
					// The same "PLR" test on hostName chooses the variant; a host that is not
					// IViewHost3 is passed as null.
					return new GraphManager(hostName == "PLR",0, host as IViewHost3);
				case "HdTrendGraph":
					return new HdGraphManager(hostName == "PLR", host as IViewHost3);
				default:
					// Any other view type name throws.
					throw new Exception("Unknown viewtype!!");
			}
		}
	}

	class ViewPreferencesManager: IViewPreferences
	{
		bool bPlr;
		bool bHD;
		bool bAnalyzerMode;
		IViewHost host;
		protected HelpProvider helpProvider = null;
		/// <summary>
		/// Holds only the top-level nodes; their pages hang beneath them in each node's Nodes.
		/// </summary>
		List<IViewPreferencesNode> nodes;

		public ViewPreferencesManager(bool bPlr, bool bHD, bool bAnalyzerMode, IViewHost host)
		{
			this.bPlr = bPlr;
			this.bHD = bHD;
			this.bAnalyzerMode = bAnalyzerMode;
			this.host = host;

			SetupHelp();

			nodes = new List<IViewPreferencesNode>();
		}

		public List<IViewPreferencesNode> Nodes { get { return nodes; } }

		public void LoadPreferences()
		{
			// Loads once; later calls do nothing while nodes are present.
			if (nodes.Count > 0) return;
			LoadGraphManPreferences();
			// The HD main node is appended after the standard main node.
			if (bHD) LoadHdGraphManPreferences();
		}

		public void SavePreferences()
		{
			// Walks the whole tree, parents before children.
			SavePreferences(nodes);
            // Also save throught via SaveToRegistry for some extra security (if accidentally registry was not updated while changing the preferences)
            Preferences.SaveToRegistry();
		}

		public void Dispose()
		{
			if (helpProvider != null)
			{
				helpProvider.Dispose();
				helpProvider = null;
                // Also clears the static help provider, so new nodes do not pick up the disposed
                // instance.
                ViewPropertiesNode.HelpProvider = null;
			}
			DisposeControls(nodes);
		}

		#region Setup Help

		protected void SetupHelp()
		{
			string helpNamespace = host.HelpNamespace;
			// With an empty namespace no provider is made, and SetHelpTopic then returns at once.
			if (helpNamespace == String.Empty) return;

			helpProvider = new HelpProvider();
			helpProvider.HelpNamespace = helpNamespace;
			ViewPropertiesNode.HelpProvider = helpProvider;
		}

		protected void SetHelpTopic(Control ctrl, string helpTopic)
		{
			if (helpProvider == null) return;

			helpProvider.SetShowHelp(ctrl, true);
			// With context-sensitive help, the control opens its topic, and an empty topic falls
			// back to "608.htm"; otherwise it opens the table of contents.
			if (ViewPropertiesNode.AllowContextSensitiveHelp)
			{
				helpProvider.SetHelpNavigator(ctrl, HelpNavigator.Topic);
				if (helpTopic != String.Empty)
					helpProvider.SetHelpKeyword(ctrl, helpTopic);
				else
					helpProvider.SetHelpKeyword(ctrl, "608.htm");
			}
			else
				helpProvider.SetHelpNavigator(ctrl, HelpNavigator.TableOfContents);
		}
		#endregion

        // method for custom properties tab integration
        public delegate IViewPreferencesNode ProvidePreferencesNodeHandler(string itemName, IViewPreferencesNode defaultNode);

        // event that can be consumed to create instances of custom properties tabs representing properties of eg. an qualeliaAnalyzer addin
        public event ProvidePreferencesNodeHandler ProvidePreferencesNode;

        // method that raises the event when provideing a preferences node according to its unique name
        protected IViewPreferencesNode OnProvidePreferencesNode(string itemName, IViewPreferencesNode defaultNode)
        {
            IViewPreferencesNode result = null;

            if (ProvidePreferencesNode != null)
                result = ProvidePreferencesNode(itemName, defaultNode);

            // A null result, or no subscriber, keeps the default node; with several subscribers
            // the last handler's result is used.
            return result ?? defaultNode;
        }

		#region Load Preferences

		private void LoadGraphManPreferences()
		{
			// Analyzer mode overrides PLR, so there are three possible setting sets.
			PrefGraphMan graphManSettings = bAnalyzerMode ? Preferences.PlrAnalyzerGraphMan : (bPlr ? Preferences.PlrGraphMan : Preferences.GraphMan);
			PrefGraph graphSettings = bAnalyzerMode ? Preferences.PlrAnalyzerGraph : (bPlr ? Preferences.PlrGraph : Preferences.Graph);

			IViewPreferencesNode node_main = OnProvidePreferencesNode("main", new ViewPropertiesNode(Properties.Resources.Recorder_Description, GraphManPropertiesTab.Image,
												typeof(GraphManPropertiesTab),
												graphManSettings, "629.htm", true, new object[] {bAnalyzerMode}));
			// Children are attached to the returned node, which may be a subscriber's substitute
			// rather than the default.
			nodes.Add(node_main);

			IViewPreferencesNode node_legend = OnProvidePreferencesNode("legend", new ViewPropertiesNode(Properties.Resources.Legend, Preferences.ImageList.Images[10],
											  typeof(LegendPropertiesCtrl),
											  graphManSettings));
			node_main.Nodes.Add(node_legend);

			IViewPreferencesNode node_signals = OnProvidePreferencesNode("signals", new ViewPropertiesNode(Properties.Resources.Signals, Preferences.ImageList.Images[0],
												typeof(SignalPropertiesTab),
												graphSettings, "630.htm", true, new object[] { host, null /*no filter*/ }));
			node_main.Nodes.Add(node_signals);

			// PLR adds PLR x-axis, y-axis, colour-axis and 2D y-axis pages; otherwise time axis,
			// y-axis, print and advanced pages.
			if (bPlr)
			{
				IViewPreferencesNode node_xaxis = OnProvidePreferencesNode("xAxis", new ViewPropertiesNode(PlrXAxisPropertiesControl.DisplayName, PlrXAxisPropertiesControl.Image,
													typeof(PlrXAxisPropertiesControl),
													Preferences.PlrXAxis, String.Empty, true, new object[] { host, !bAnalyzerMode /* show restore button? */, null }));
				node_main.Nodes.Add(node_xaxis);

				IViewPreferencesNode node_axis = OnProvidePreferencesNode("yAxis", new ViewPropertiesNode(YAxisPropertiesTab.DisplayName, YAxisPropertiesTab.Image,
														 typeof(YAxisPropertiesTab),
														 Preferences.PlrYAxis,"632.htm",true, new object[] { host, null }));
				node_main.Nodes.Add(node_axis);

				IViewPreferencesNode node_color = OnProvidePreferencesNode("colorAxis", new ViewPropertiesNode(Properties.Resources.Recorder_ColorAxis, Preferences.ImageList.Images[8],
													typeof(ColorAxisPropertiesControl),
													Preferences.ColorAxis,String.Empty, true, new object[] { host}));
				node_main.Nodes.Add(node_color);

				IViewPreferencesNode node_y2d = OnProvidePreferencesNode("yAxis2D", new ViewPropertiesNode(YAxis2DPropertiesTab.DisplayName, YAxis2DPropertiesTab.Image,
													 typeof(YAxis2DPropertiesTab),
													 Preferences.YAxis2D, YAxis2DPropertiesTab.HelpTopic, true, new object[] { host }));
				node_main.Nodes.Add(node_y2d);
			}
			else
			{
				IViewPreferencesNode node_xaxis = OnProvidePreferencesNode("xAxis", new ViewPropertiesNode(XAxisPropertiesTab.DisplayName, XAxisPropertiesTab.Image,
													typeof(XAxisPropertiesTab),
													Preferences.TimeAxis,"631.htm", true, new object[] { host, null /* no use in WFG or Trend Graph */ }));
				node_main.Nodes.Add(node_xaxis);

				IViewPreferencesNode node_axis = OnProvidePreferencesNode("yAxis", new ViewPropertiesNode(YAxisPropertiesTab.DisplayName, YAxisPropertiesTab.Image,
														 typeof(YAxisPropertiesTab),
														 Preferences.YAxis,"632.htm",true, new object[] { host, null /* no use in WFG or Trend Graph */ }));
				node_main.Nodes.Add(node_axis);

				IViewPreferencesNode nodes_Print = OnProvidePreferencesNode("print", new PrintPropertiesNode(GraphManPropertiesTab.DisplayName, GraphManPropertiesTab.Image, Preferences.Print));
				node_main.Nodes.Add(nodes_Print);

				IViewPreferencesNode node_adv = OnProvidePreferencesNode("advanced", new ViewPropertiesNode(Properties.Resources.Advanced, Preferences.ImageList.Images[4],
													typeof(AdvancedPropertiesControl),
													Preferences.Advanced));
				node_main.Nodes.Add(node_adv);
			}
		}

		private void LoadHdGraphManPreferences()
		{
			// The measure filter goes to the signal, time-axis and y-axis pages; the length filter
			// only to the length-axis page.
			HdSignalTree.Properties filterMeasure = new HdSignalTree.Properties();
			HdSignalTree.Properties filterLength = new HdSignalTree.Properties();
			filterMeasure.StoreTypeFilter = HdTreeTypeFilter.Measure;
			filterLength.StoreTypeFilter = HdTreeTypeFilter.Length;

			IViewPreferencesNode node_main = OnProvidePreferencesNode("hd_main", new ViewPropertiesNode(Properties.Resources.Recorder_HD_Description, Properties.Resources.hdtrending_small,
												typeof(GraphManPropertiesTab),
												bPlr ? Preferences.PlrHdGraphMan : Preferences.HdGraphMan,"629.htm", true, new object[] { }));
			nodes.Add(node_main);

			IViewPreferencesNode node_legend = OnProvidePreferencesNode("hd_legend", new ViewPropertiesNode(Properties.Resources.Legend, Preferences.ImageList.Images[10],
											  typeof(LegendPropertiesCtrl),
											  bPlr?Preferences.PlrHdGraphMan:Preferences.HdGraphMan));
			node_main.Nodes.Add(node_legend);

			IViewPreferencesNode node_signals = OnProvidePreferencesNode("hd_signals", new ViewPropertiesNode(Properties.Resources.Signals, Preferences.ImageList.Images[0],
												typeof(SignalPropertiesTab),
												bPlr?Preferences.PlrHdGraph:Preferences.HdGraph,"630.htm", true, new object[] { host, filterMeasure }));
			node_main.Nodes.Add(node_signals);

			// Both x-axis pages edit the same Preferences.HdAxis and differ only in caption and
			// filter.
			IViewPreferencesNode node_xaxis = OnProvidePreferencesNode("hd_timeAxis", new ViewPropertiesNode(Properties.Resources.TimeAxis, XAxisPropertiesTab.Image,typeof(XAxisPropertiesTab),
												Preferences.HdAxis, "631.htm", true, new object[] { host, filterMeasure }));
			node_main.Nodes.Add(node_xaxis);

			IViewPreferencesNode node_xaxis2 = OnProvidePreferencesNode("hd_lengthAxis", new ViewPropertiesNode(Properties.Resources.LengthAxis, XAxisPropertiesTab.Image, typeof(XAxisPropertiesTab),
												Preferences.HdAxis, "631.htm", true, new object[] { host, filterLength }));
			node_main.Nodes.Add(node_xaxis2);

			IViewPreferencesNode node_axis = OnProvidePreferencesNode("hd_yAxis", new ViewPropertiesNode(YAxisPropertiesTab.DisplayName, YAxisPropertiesTab.Image,
													 typeof(YAxisPropertiesTab),
													 Preferences.HdYAxis, "632.htm", true, new object[] { host, filterMeasure}));															 
			node_main.Nodes.Add(node_axis);

			// In PLR mode the HD tree gains colour-axis and 2D y-axis pages; otherwise it gains
			// only a print page.
			if (bPlr)
			{
				IViewPreferencesNode node_color = OnProvidePreferencesNode("hd_colorAxis", new ViewPropertiesNode(Properties.Resources.Recorder_ColorAxis, Preferences.ImageList.Images[8],
													typeof(ColorAxisPropertiesControl),
													Preferences.ColorAxis, String.Empty,true, new object[] { host }));
				node_main.Nodes.Add(node_color);

				IViewPreferencesNode node_y2d = OnProvidePreferencesNode("hd_yAxis2D", new ViewPropertiesNode(YAxis2DPropertiesTab.DisplayName, YAxis2DPropertiesTab.Image,
													 typeof(YAxis2DPropertiesTab),
													 Preferences.YAxis2D, YAxis2DPropertiesTab.HelpTopic, true, new object[] { host}));
				node_main.Nodes.Add(node_y2d);
			}
			else
			{

				IViewPreferencesNode nodes_Print = OnProvidePreferencesNode("hd_print", new PrintPropertiesNode(Properties.Resources.Recorder_HD_Description, GraphManPropertiesTab.Image, Preferences.Print));
				node_main.Nodes.Add(nodes_Print);
			}
		}

		#endregion

		#region SavePrefernces

		private void SavePreferences(List<IViewPreferencesNode> nodes)
		{
			// Each node at every depth must implement IViewPropertiesNode, because the foreach
			// cast throws otherwise.
			foreach (IViewPropertiesNode node in nodes)
			{				
				node.SaveDatasource(true);
				SavePreferences(node.Nodes);
			}
		}
		#endregion

		private void DisposeControls(List<IViewPreferencesNode> nodes)
		{
			// Guards against a node whose Nodes list is null.
			if (nodes == null) return;

			foreach (IViewPreferencesNode node in nodes)
			{
				// Children are disposed before their parent.
				DisposeControls(node.Nodes);
				ViewPropertiesNode n = (node as ViewPropertiesNode);
				// A ViewPropertiesNode's control is touched only once IsControlCreated is true;
				// other node types are always checked.
				if (n == null || n.IsControlCreated)
				{
					if (node.PreferencesControl != null && !node.PreferencesControl.IsDisposed)
					{
						node.PreferencesControl.Dispose();
					}
				}
			}
		}
	}
}
