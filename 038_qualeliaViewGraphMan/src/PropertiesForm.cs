/*
 * Builds a tree of property pages for a graph manager and shows the page of the selected tree node
 * in the right panel. LoadDatasource fills baseNodes with a root node holding legend, x-axis,
 * graph, y-axis, interaction and print nodes, then mirrors that hierarchy into propTree, tagging
 * each tree node with its properties node. Apply and OK walk the same tree: SaveNodes writes every
 * page back, the graph manager re-applies its configuration, and ValidateNodes then checks each
 * page. Dispose and DisposeControls release the page controls by walking baseNodes, and a help
 * provider set up in the constructor is shared through a static on ViewPropertiesNode until the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.View.GraphMan.Common;

namespace qualelia.View.GraphMan
{
	public partial class PropertiesForm : Form
	{
		protected GraphManager graphMan;
		/// <summary>
		/// Root properties nodes of the tree; LoadDatasource adds the graph root, and Dispose walks
		/// it to free page controls.
		/// </summary>
		protected List<IViewPropertiesNode> baseNodes;		
		protected HelpProvider helpProvider;		

		public PropertiesForm(bool preferencesAccessible = true)
		{
			InitializeComponent();

			// Hiding the checkbox leaves it unchecked, so Apply never writes to Preferences or the
			// registry.
			if (!preferencesAccessible)
				ckPreferences.Hide();

			SetupHelp();

			baseNodes = new List<IViewPropertiesNode>();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }

                // Each root's subtree is walked recursively so child page controls are disposed
                // too.
                foreach (ViewPropertiesNode node in baseNodes)
                    DisposeControls(node);
            }
            base.Dispose(disposing);
        }

        protected void DisposeControls(qualelia.Client.View.IViewPreferencesNode node)
        {
            if (node == null)
                return;

            // Nodes that report no created control are skipped; the && below short-circuits, so
            // PreferencesControl, which can build its control lazily as PrintPropertiesNode's
            // does, is not read just to dispose it.
            bool dispose = true;
            if (node is ViewPropertiesNode)
            {
                if (!((ViewPropertiesNode)node).IsControlCreated)
                    dispose = false;
            }
            else if (node is qualelia.View.Utility.DynamicViewPropertiesNode)
            {
                if (!((qualelia.View.Utility.DynamicViewPropertiesNode)node).IsControlCreated)
                    dispose = false;
            }

            if (dispose && node.PreferencesControl != null && !node.PreferencesControl.IsDisposed)
                node.PreferencesControl.Dispose();

            foreach (qualelia.Client.View.IViewPreferencesNode childNode in node.Nodes)
                DisposeControls(childNode);
        }

	    public List<IViewPropertiesNode> BaseNodes
	    {
	        get { return this.baseNodes; }
	    }

		public virtual void LoadDatasource(GraphManager graphMan, object datasource)
		{
			this.graphMan = graphMan;
			ViewPropertiesNode graphProp = null;
            ViewPropertiesNode xAxisProp = null;
			
			// A provider id of -2 selects the HD variant: a different root caption and image, and
			// signal-tree filter settings for each x axis.
			bool isHd = graphMan.ProviderId == -2;
			var isAnalyzerMode = graphMan.AnalyzerMode;
			
			if (isHd)
			{
				graphProp = new ViewPropertiesNode(
					View.Properties.Resources.Recorder_HD_Description,
					View.Properties.Resources.hdtrending_small,
					typeof(GraphManPropertiesTab),
					graphMan,
					GraphManPropertiesTab.HelpTopic,
					false,
					isAnalyzerMode);
			}
			else
			{
				graphProp = new ViewPropertiesNode(
					View.Properties.Resources.Recorder_Description,
					GraphManPropertiesTab.Image,
					typeof(GraphManPropertiesTab),
					graphMan,
					GraphManPropertiesTab.HelpTopic,
					false,
					isAnalyzerMode);
			}

			baseNodes.Add(graphProp);

			graphProp.Nodes.Add(new ViewPropertiesNode(
				View.Properties.Resources.Legend,
				Preferences.ImageList.Images[10],
				typeof(LegendPropertiesCtrl),
				graphMan,
				string.Empty));
			
			XAxis axis = null;

			qualelia.HD.View.HdSignalTree.Properties commonSignalTreeSettings = null;

			// Graphs are grouped under x-axis nodes by comparing each graph's axis with the
			// previous graph's, so only consecutive graphs sharing an axis share one node; a
			// change of axis starts a new node and new filter settings.
			foreach (Graph graph in graphMan.Graphs)
			{
				if (axis != graph.xAxis)
				{
					axis = graph.xAxis;
					commonSignalTreeSettings = null;
					if (isHd)
					{
						commonSignalTreeSettings = new qualelia.HD.View.HdSignalTree.Properties();
						commonSignalTreeSettings.StoreTypeFilter = qualelia.HD.Client.Interfaces.HdTreeTypeFilter.Primary;
					}

					// A length axis narrows the filter to channels of its own store and location.
					var ar = axis as HdLengthAxis;
					if (ar != null)
					{
						commonSignalTreeSettings.StoreTypeFilter = qualelia.HD.Client.Interfaces.HdTreeTypeFilter.Channel;
						string storeName;
						string locationName;
						ar.GetChannelStoreLocation(out storeName, out locationName);	
						commonSignalTreeSettings.StoreNameFilter = storeName;
						commonSignalTreeSettings.LocationNameFilter = locationName;
					}
                    xAxisProp = new ViewPropertiesNode(XAxisPropertiesTab.DisplayName, XAxisPropertiesTab.Image, axis.GetPropertiesControlType(), axis,
                        XAxisPropertiesTab.HelpTopic, false, graphMan.ViewHost, commonSignalTreeSettings);
                    graphProp.Nodes.Add(xAxisProp);
				}

                // Numbering restarts for each x-axis node: the third graph under one axis gets
                // number 3, since two graph nodes already sit there.
                string graphName = View.Properties.Resources.Recorder_Graph + ' ' + (xAxisProp.Nodes.Count + 1).ToString();
				
				Graph2D graph2d = graph as Graph2D;
				if (graph2d != null)
				{	
					ViewPropertiesNode graphNode = new ViewPropertiesNode(graphName, 
						Graph2DPropertiesControl.Image, typeof(Graph2DPropertiesControl), graph, Graph2DPropertiesControl.HelpTopic, false, graphMan.ViewHost, commonSignalTreeSettings);
                    xAxisProp.Nodes.Add(graphNode);

                    ColorAxis cAxis = graph2d.ColorAxis;
                    graphNode.Nodes.Add(new ViewPropertiesNode(View.Properties.Resources.Recorder_ColorAxis,
                        Preferences.ImageList.Images[8], cAxis.GetPropertiesControlType(), cAxis,
                            YAxisPropertiesTab.HelpTopic, false, graphMan.ViewHost));

                    // A 2D graph gets a color-axis page and one page for its first y axis only.
                    YAxis2D yAxis = (YAxis2D)graph2d.yAxises[0];
					graphNode.Nodes.Add(new ViewPropertiesNode(View.Properties.Resources.Recorder_YAxis,
						YAxis2DPropertiesTab.Image, yAxis.GetPropertiesControlType(), yAxis, 
                        YAxis2DPropertiesTab.HelpTopic, false, graphMan.ViewHost));
				}
				else
				{
					ViewPropertiesNode graphNode = new ViewPropertiesNode(graphName, SignalPropertiesTab.Image,
						typeof(SignalPropertiesTab), graph, SignalPropertiesTab.HelpTopic, false, graphMan.ViewHost, commonSignalTreeSettings);
                    xAxisProp.Nodes.Add(graphNode);

                    // Other graphs get one numbered page per y axis, starting at 1.
                    int yAxisId = 1;
					foreach (YAxis yAxis in graph.yAxises)
					{
						graphNode.Nodes.Add(new ViewPropertiesNode(View.Properties.Resources.Recorder_YAxis + ' ' + yAxisId.ToString(), YAxisPropertiesTab.Image, 
							yAxis.GetPropertiesControlType(), yAxis, YAxisPropertiesTab.HelpTopic, false, graphMan.ViewHost, commonSignalTreeSettings));
						yAxisId++;
					}
				}
			}
			qualelia.View.Utility.UserInteractionPropertiesNode interactionNode = new qualelia.View.Utility.UserInteractionPropertiesNode(graphMan.UserInteractionSettings);
			graphProp.Nodes.Add(interactionNode);

			PrintPropertiesNode printNode = new PrintPropertiesNode(View.Properties.Resources.Printing, 
				View.Properties.Resources.img_print, graphMan.PrintConfig);
			graphProp.Nodes.Add(printNode);

            // Raised after the built-in nodes exist but before the tree is built from baseNodes,
            // so any node added to BaseNodes during the event also gets a tree node.
            graphMan.OnProvideCustomPropertiesEvent(this, datasource);
			
			//iterate over the base nodes
			foreach (IViewPropertiesNode node in baseNodes)
                CreateNodes(propTree.Nodes, node);

			// try select node
			this.SelectNode(propTree.Nodes, datasource);
			propTree.ExpandAll();
		}

		/// <summary>
		/// Creates a set of sub nodes in an treenode based on the properties nodes
		/// </summary>
		/// <param name="nodes">nodes to add extra nodes to</param>
		/// <param name="propNode">properties source</param>
        protected void CreateNodes(NodeCollection nodes, qualelia.Client.View.IViewPreferencesNode propNode)
		{
			if (nodes == null)
				return;

			// The tree node keeps its properties node in Tag; selection, saving and validation all
			// read it back from there.
			Node node = new Node(propNode.NodeName);
			node.Image = propNode.NodeImage;
			node.Tag = propNode;			

			foreach (qualelia.Client.View.IViewPreferencesNode child in propNode.Nodes)
				CreateNodes(node.Nodes, child);

			// Children are added before the node itself joins the collection.
			nodes.Add(node);
		}

		/// <summary>
		/// Selects the propNode with a dataset in the treeview
		/// </summary>
		/// <param name="nodes">nodes to search</param>
		/// <param name="datasource">extra argument,'sought'</param>
		/// <returns>true if node was found</returns>
		protected bool SelectNode(NodeCollection nodes, object datasource)
		{
			if (nodes == null)
				return false;

			foreach (Node node in nodes)
			{
                // Depth-first search comparing dataSource by reference; the first match wins and
                // stops the search, and no selection happens when nothing matches.
                ViewPropertiesNode propNode = node.Tag as ViewPropertiesNode;
				if (propNode != null)
				{
					if (propNode.dataSource == datasource)
					{
						propTree.SelectedNode = node;
						return true;
					}
				}

				if (SelectNode(node.Nodes, datasource))
					return true;
			}

			return false;			
		}

		protected void propTree_AfterSelect(TreeControl tc, NodeEventArgs e)
		{
		    var prefNode = e.Node.Tag as qualelia.Client.View.IViewPreferencesNode;
			if (prefNode == null)
			{
				// Nodes without a preferences tag show an empty panel.
				rightPanel.Controls.Clear();
				return; 
			}

			//activate only the proper control
			rightPanel.SuspendLayout();
            // The new control is added at the end and the loop removes from the front, with Count
            // re-read on each pass; when one earlier control is present, Count is 2, one pass
            // removes index 0 and only the new control remains.
            prefNode.PreferencesControl.Dock = DockStyle.Fill;
			rightPanel.Controls.Add(prefNode.PreferencesControl);
			for (int i = 0; i < rightPanel.Controls.Count - 1; i++)
			{
				rightPanel.Controls.RemoveAt(0);
			}
			rightPanel.ResumeLayout();
		}

		/// <summary>
		/// Iterates over the tree and saves all nodes
		/// </summary>
		/// <param name="nodes">nodes to save</param>
		protected void SaveNodes(NodeCollection nodes, bool bApplyToPreferences)
		{
			foreach (Node node in nodes)
			{
				// Properties nodes save through SaveDatasource; other preferences nodes save
				// through their control if it implements IViewPropertyControl; both branches then
				// recurse into the children.
				IViewPropertiesNode propNode = node.Tag as IViewPropertiesNode;
				if (propNode != null)
				{					
					propNode.SaveDatasource(bApplyToPreferences);
					if (node.Nodes.Count > 0)
						SaveNodes(node.Nodes, bApplyToPreferences);
				}
			    else
			    {
			        qualelia.Client.View.IViewPreferencesNode pNode = node.Tag as qualelia.Client.View.IViewPreferencesNode;
					if (pNode != null)
					{
						var dynamicNode = pNode as qualelia.View.Utility.DynamicViewPropertiesNode;
						// Dynamic nodes whose control was never created are left untouched, so no
						// control is built just to be saved.
						if (dynamicNode != null && !dynamicNode.IsControlCreated) ; // Do nothing
						else
						{
                            qualelia.View.Utility.IViewPropertyControl ctrl = pNode.PreferencesControl as qualelia.View.Utility.IViewPropertyControl;
	                        if(ctrl != null)
    						    ctrl.SaveProperties();
                        }
                    }
				    if (node.Nodes.Count > 0)
					    SaveNodes(node.Nodes, bApplyToPreferences);
			    }			
			}
		}

		/// <summary>
		/// Iterates over the tree and validates all nodes
		/// </summary>
		/// <param name="nodes">nodes to validate</param>
		/// <returns>false if invalid data is found</returns>
		protected bool ValidateNodes(NodeCollection nodes)
		{
			foreach (Node node in nodes)
			{
				// Stops at the first invalid node and selects it so its page is shown; nodes
				// lacking the validate interface count as valid.
				IViewPropertiesValidateNode propNode = node.Tag as IViewPropertiesValidateNode;
				if (propNode != null)
				{
					if (!propNode.ValidateData())
					{
						node.Select();
						return false;
					}
				}

				if (node.Nodes.Count > 0)
					if (!ValidateNodes(node.Nodes))
						return false;
			}
			return true;
		}

		/// <summary>
		/// Order matters: values are saved, optionally stored as preferences, and applied to the
		/// graph manager before validation runs, so the result only decides whether the dialog may
		/// close.
		/// </summary>
		protected virtual bool Apply()
		{
			//Save and validate all nodes
			SaveNodes(propTree.Nodes, ckPreferences.Checked);

			if (ckPreferences.Checked)			
				Preferences.SaveToRegistry();			

			if ((graphMan != null) && (!graphMan.IsDisposed))
				graphMan.Config = graphMan.Config;

			graphMan.ApplyProperties();

			return ValidateNodes(propTree.Nodes);
		}

		protected void btApply_Click(object sender, EventArgs e)
		{			
			Apply();
		}

		protected void btOk_Click(object sender, EventArgs e)
		{
			// A failed validation keeps the dialog open. An exception from Apply is shown to the
			// user and the dialog also stays open.
			try
			{			
				if (!Apply())
					return; // invalid setting found dont close
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			this.DialogResult = DialogResult.OK;
		}	

		protected void btCancel_Click(object sender, EventArgs e)
		{
			// The designer also sets this button's DialogResult and makes it the form's
			// CancelButton, so Escape closes the dialog the same way.
			this.DialogResult = DialogResult.Cancel;
		}

		protected void SetupHelp()
		{
			// An empty namespace leaves helpProvider null, and OnClosed then has nothing to
			// release.
			string helpNameSpace = GraphManViewPlugin.DefaultHost.HelpNamespace;
			if (helpNameSpace == string.Empty)
				return; //no help (standalone mode)
                        
            helpProvider = new HelpProvider();
            helpProvider.HelpNamespace = helpNameSpace;
            helpProvider.SetShowHelp(this, true);
            helpProvider.SetHelpNavigator(this, HelpNavigator.TableOfContents);
			// Stored in a static so pages can reach it; OnClosed clears it again.
			ViewPropertiesNode.HelpProvider = helpProvider;
        }

		protected override void OnClosed(EventArgs e)
		{
			//close help
			if (helpProvider != null)
			{
				helpProvider.Dispose();
				helpProvider = null;
				ViewPropertiesNode.HelpProvider = null;
			}
			base.OnClosed(e);
		}
	}

	internal class PrintPropertiesNode : ViewPropertiesNode
	{
		/// <summary>
		/// The print settings are the node's dataSource, and the page is a PrintColorControl.
		/// </summary>
		public PrintPropertiesNode(string name, Image image, PrefPrint printSettings)
			: base(name, image, typeof(qualelia.View.Utility.PrintColorControl), printSettings, String.Empty) { }

		public override Control PreferencesControl
		{
			get
			{
				// The control is built once on first access and cached in ctrl; the wait cursor is
				// restored in finally even when construction or loading throws.
				if (ctrl != null)
					return ctrl;

				Cursor cur = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					var c = new qualelia.View.Utility.PrintColorControl(dataSource as qualelia.View.Utility.PrintColorSettings);
					c.LoadProperties();
					this.ctrl = c;
				}
				finally
				{
					Cursor.Current = cur;
				}
				return this.ctrl;
			}
		}

		public override void SaveDatasource(bool bApplyToPreferences)
		{
			// If the page was never opened there is nothing to save, so the settings stay as they
			// were.
			if (ctrl == null)
				return;

			((qualelia.View.Utility.PrintColorControl)ctrl).SaveProperties();
			// Only when the preferences box is checked does a clone of the edited settings replace
			// Preferences.Print.
			if (bApplyToPreferences)
				Preferences.Print = ((PrefPrint) dataSource).Clone();
		}
	}
}
