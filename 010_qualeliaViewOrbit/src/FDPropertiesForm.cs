/*
 * Hosts a properties dialog for an orbit or circle view: a tree on the left lists the general and
 * visual settings, base axes, value axes, the time axis, the items and a print node, and the right
 * pane shows the editing control of the selected node. The tree is always rebuilt from the shared
 * ManagerSettings by Refresh, which calls GenerateTree; context menu actions and the Delete key
 * first change the settings lists, then set an added or removed flag and call Refresh so
 * GenerateTree can choose which node to select. Before the selection moves or the settings are
 * saved, the edits in the current control are written back by SaveLastSelectedNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using qualelia.View.Utility;
using qualelia.View.Orbit.Settings;
using cytaRio.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;

namespace qualelia.View.Orbit
{
	internal partial class FDPropertiesForm : Form
	{
		/// <summary>
		/// Preference set that holds the node hierarchy and its controls; GenerateTree fills it and
		/// the tree mirrors it.
		/// </summary>
		private GenericViewProperties properties;
		private OrbitView orbitView;
		private string viewName;
		/// <summary>
		/// Taken from the parent view; bOfflineHost decides whether the XY pair item can be added.
		/// </summary>
		private qualelia.Client.View.IViewHost3 host;
		private bool bOfflineHost;
		private ManagerSettings settings;
		/// <summary>
		/// Captured in the constructor; btCancel_Click puts it back into settings.
		/// </summary>
		private ManagerSettings oldSettings;
		/// <summary>
		/// Node that GenerateTree selects after a rebuild; set while the axis and item loops run.
		/// </summary>
		private qualelia.Client.View.IViewPreferencesNode selectedNode;
		/// <summary>
		/// Root node of the view's own settings; the Visuals and print nodes hang below it, and the
		/// view gets it in CallPropertiesShown.
		/// </summary>
		private qualelia.Client.View.IViewPreferencesNode mainNode;
		/// <summary>
		/// Set just before a Refresh by an add or remove action so that GenerateTree selects the
		/// affected node, and cleared again at the end of GenerateTree.
		/// </summary>
		private bool bBaseAxisAdded;
		private bool bValueAxisAdded;
		private bool bItemAdded;
		/// <summary>
		/// The item added last, taken from the end of the item list before that list is sorted.
		/// </summary>
		private IItemSettings lastAddedItemSettings;
		private IClientInfoRetriever clientInfoRetriever;
		private bool bBaseAxisRemoved;
		private bool bValueAxisRemoved;
		private bool bItemRemoved;
		/// <summary>
		/// Neighbour of a removed item, chosen by GetItemToSelectedAfterRemoval and selected by the
		/// next GenerateTree.
		/// </summary>
		private IItemSettings itemToSelectAfterItemRemoval;
		/// <summary>
		/// Axis and item counts as of the last tree build; Refresh compares them with the current
		/// counts to find out whether something was removed.
		/// </summary>
		private int oldBaseAxesCount;
		private int oldValueAxesCount;
		private int oldItemCount;
		/// <summary>
		/// One menu shared by every right-click; propTree_MouseUp clears it and refills it from the
		/// menu items below.
		/// </summary>
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem tsmiBaseAxes;
		private ToolStripMenuItem tsmiValueAxis;
		private ToolStripMenuItem tsmiItems;
		private ToolStripMenuItem tsmiOrbitAdded;
		private ToolStripMenuItem tsmiImageAdded;
		private ToolStripMenuItem tsmiRegionAdded;
		private ToolStripMenuItem tsmiCursorAdded;
		private ToolStripMenuItem tsmiXYPairAdded;
		private ToolStripMenuItem tsmiTextAdded;
		private ToolStripMenuItem tsmiRemove;
		private ToolStripMenuItem tsmiCopy;
		/// <summary>
		/// Tree node whose control is now in the right pane; SaveLastSelectedNode writes that
		/// control's values back.
		/// </summary>
		private Node lastSelected;

		private bool bEnableSaveLastNode = true; //En/Disable to prevent changes to currently selected node. Used when restoring nodes.

		
		/// <summary>
		/// propCallerSettings names the axis or item settings object whose node should be selected
		/// first; it is matched by reference in GenerateTree.
		/// </summary>
		public FDPropertiesForm(OrbitView parent, Object propCallerSettings, qualelia.Client.View.IViewPreferences viewProperties, ManagerSettings settings, IClientInfoRetriever clientInfoRetriever)
		{
			InitializeComponent();
			this.orbitView = parent;
			this.clientInfoRetriever = clientInfoRetriever;
			this.settings = settings;
			this.oldSettings = settings;

			this.viewName = parent.ViewName;
			this.properties = viewProperties as GenericViewProperties;
			this.host = parent.Host;
			// Must be read before InitToolStrip, which uses it to decide whether the XY pair menu
			// entry is created.
			this.bOfflineHost = parent.OfflineHost;

			this.bBaseAxisAdded = false;
			this.bValueAxisAdded = false;
			this.bItemAdded = false;

			this.bBaseAxisRemoved = false;
			this.bValueAxisRemoved = false;
			this.bItemRemoved = false;

			lastAddedItemSettings = null;

			InitToolStrip();

			// The counts must be taken before Refresh so that the first build sees no removal.
			this.oldBaseAxesCount = settings.abSettings.AxisSettingsList.Count;
			this.oldValueAxesCount = settings.acSettings.AxisSettingsList.Count;
			this.oldItemCount = settings.acSettings.ItemSettingsList.Count;

			// Gives the lower panel room for the buttons with the same margin above and below:
			// with a Height of 500, btOk.Top 8, btOk.Height 23 and SplitterWidth 4 the distance is
			// 500 - (16 + 23 + 4 + 1) = 456.
			this.rightPane.SplitterDistance = this.rightPane.Height - (btOk.Top * 2 + btOk.Height + this.rightPane.SplitterWidth + 1);

			// Preferences are loaded before the view is notified and before the tree is built, so
			// the controls start from the stored values.
			viewProperties.LoadPreferences();

			parent.CallBeforePropertiesShown();

			Refresh(propCallerSettings);

			this.propTree.ExpandAll();

			// When propCallerSettings matched nothing, the first root node is selected so the
			// right pane is not empty.
			if (this.propTree.SelectedNode == null)
			{
				this.propTree.SelectedNode = this.propTree.Nodes[0];
			}
			this.propTree.PreProcessDialogKey += new TreeControl.PreProcessDialogKeyHandler(propTree_PreProcessDialogKey);
			this.Disposed += ViewPropertiesForm_Disposed;
		}

		/// <summary>
		/// Picks the icon of the root node: the orbit image in Orbit mode and the cycle plot image
		/// in every other mode.
		/// </summary>
		private Bitmap MainNodeBitmap
		{
			get { return this.orbitView.Mode == OrbitView.ViewMode.Orbit ? qualelia.View.Orbit.Properties.Resources.small : qualelia.View.Orbit.Properties.Resources.cycleplot_16; }
		}

		/// <summary>
		/// Delete removes the selected node only when its control is an item control, so axes are
		/// removed only from the context menu; handled is set only when RemoveSelectedItems reports
		/// a removal.
		/// </summary>
		private void propTree_PreProcessDialogKey(System.Windows.Forms.Keys basicKey, bool shiftKey, bool controlKey, ref bool handled)
		{
			if (basicKey == Keys.Delete)
			{
				qualelia.Client.View.IViewPreferencesNode propNode = propTree.SelectedNode.Tag as qualelia.Client.View.IViewPreferencesNode;
				if(propNode != null && propNode.PreferencesControl is IControlItem && ItemCanBeRemoved(propNode.PreferencesControl as IControlItem))
				{
					if(RemoveSelectedItems())
						handled = true;
				}
			}
		}

		/// <summary>
		/// Disposes the preference set with its controls and the context menu items built in
		/// InitToolStrip.
		/// </summary>
		private void ViewPropertiesForm_Disposed(object sender, EventArgs e)
		{
			properties.Dispose();
			DisposeToolstrip();
		}

		/// <summary>
		/// Builds the tree label of an item from its name and draw position, e.g. Name "Curve 1"
		/// with DrawPosition 2 gives "Curve 1 (2)".
		/// </summary>
		public static string GetItemName(IItemSettings itemSettings)
		{
			return itemSettings.Name + " " + "(" + itemSettings.DrawPosition.ToString() + ")";
		}

		/// <summary>
		/// Mirrors the preference nodes into tree nodes depth first; each Tag holds its preference
		/// node, and GetNode and SelectNode later find nodes by comparing these references.
		/// </summary>
		private void CreateNodes(NodeCollection nodes, List<qualelia.Client.View.IViewPreferencesNode> propNodes)
		{
			if (propNodes == null || propNodes.Count == 0)
				return;
			foreach (qualelia.Client.View.IViewPreferencesNode propNode in propNodes)
			{
				Node node = new Node(propNode.NodeName);
				node.Image = propNode.NodeImage;
				node.Tag = propNode;

				CreateNodes(node.Nodes, propNode.Nodes);
				nodes.Add(node);
			}
		}
		/// <summary>
		/// Stores the properties of the current selected node. This method should be call on 
		/// causes which lead to the change of the node.
		/// E.g. Selected change, Apply ,,,
		/// </summary>
		private void SaveLastSelectedNode()
		{
			//Check if the node selected can be saved
			if (!bEnableSaveLastNode)
				return;

			// Nothing to save on the first selection or right after ClearTree, because
			// lastSelected is null then.
			if (lastSelected != null)
			{
				qualelia.Client.View.IViewPreferencesNode propNode = lastSelected.Tag as qualelia.Client.View.IViewPreferencesNode;
				if (propNode != null)
				{
					//Set the property of the currently selected node
					IViewPropertyControl viewPC = propNode.PreferencesControl as IViewPropertyControl;
					if (viewPC != null)
						viewPC.SaveProperties();

					//Call the UnSelected method
					IViewPropertyControl2 viewPC2 = propNode.PreferencesControl as IViewPropertyControl2;
					if (viewPC2 != null)
						viewPC2.UnSelected();
				}
			}
		}

		/// <summary>
		/// lastSelected is reset so that the next selection does not save into a control that
		/// DisposeControls has just disposed.
		/// </summary>
		private void ClearTree()
		{
			this.properties.DisposeControls();
			this.properties.Nodes.Clear();			
			this.lastSelected = null;
		}

		/// <summary>
		/// Rebuilds the preference nodes and the tree from the current settings and then selects
		/// selectedNode; where several cases match, the assignment made last wins, so an item match
		/// beats an axis match.
		/// </summary>
		private void GenerateTree(Object propCallerSettings = null)
		{
			ClearTree();

			ControlDialogInfo info = ControlDialogInfo.Get(orbitView, offlineMode: false);

			// Recorded again on every build, so the next Refresh compares with this build and not
			// with the state at construction.
			oldBaseAxesCount = this.settings.abSettings.AxisSettingsList.Count;
			oldValueAxesCount = this.settings.acSettings.AxisSettingsList.Count;
			oldItemCount = this.settings.acSettings.ItemSettingsList.Count;

			#region node general
			string name = string.Empty;
			// The name stays empty for any mode that is neither Orbit nor Circle.
			switch (info.ViewMode)
			{
				case OrbitView.ViewMode.Orbit:
					name = qualelia.View.Orbit.Properties.Resources.OrbitViewNormal;
					break;
				case OrbitView.ViewMode.Circle:
					name = qualelia.View.Orbit.Properties.Resources.CircleView;
					break;
			}

			// Each node gets a factory that creates its editing control; info and this.settings
			// are captured, so the control edits the shared settings object.
			mainNode = properties.AddNode(name, MainNodeBitmap, (qualelia.Client.View.IViewPreferencesNode)null, () =>
			{
				ControlGeneral control;
				control = new ControlGeneral(info, this.settings);
				return control;
			});

			properties.AddNode(qualelia.View.Orbit.Properties.Resources.Visuals, qualelia.View.Orbit.Properties.Resources.palette, mainNode, () =>
			{
				ControlVisuals control;
				control = new ControlVisuals(info, this.settings);
				return control;
			});
			#endregion

			#region Base Axis

			// The group nodes carry an empty UserControl, so selecting a group clears the right
			// pane to a blank control.
			qualelia.Client.View.IViewPreferencesNode baseAxis = properties.AddNode(qualelia.View.Orbit.Properties.Resources.BaseAxes, qualelia.View.Orbit.Properties.Resources.x_axis, (qualelia.Client.View.IViewPreferencesNode)null, () =>
			{
				return new UserControl();
			});
			for (int i = 0; i < settings.abSettings.AxisSettingsList.Count; i++)
			{
				// A copy of the loop variable is captured; a for loop shares one i across
				// iterations, so a lambda using i itself would see its final value.
				int iBase = i;
				qualelia.Client.View.IViewPreferencesNode newNode = properties.AddNode(settings.abSettings.AxisSettingsList[i].ToString(), qualelia.View.Orbit.Properties.Resources.x_axis, baseAxis, () =>
					{
						ControlAxisBase control;
						control = new ControlAxisBase(info, this.settings, iBase);
						return control;
					});
				// After an add or remove, the last base axis is selected: after an add that is the
				// new axis, and after a removal it is the axis now at the end of the list.
				if ((this.bBaseAxisAdded || this.bBaseAxisRemoved) && i == settings.abSettings.AxisSettingsList.Count - 1)
					selectedNode = newNode;
				else if (propCallerSettings == settings.abSettings.AxisSettingsList[i])
					selectedNode = newNode;
			}
			#endregion

			#region Value Axis
			qualelia.Client.View.IViewPreferencesNode valueAxis = properties.AddNode(qualelia.View.Orbit.Properties.Resources.ValueAxes, qualelia.View.Orbit.Properties.Resources.y_axis, (qualelia.Client.View.IViewPreferencesNode)null, () =>
			{
				return new UserControl();
			});
			for (int i = 0; i < settings.acSettings.AxisSettingsList.Count; i++)
			{
				int iBase = i;
				qualelia.Client.View.IViewPreferencesNode newNode = properties.AddNode(settings.acSettings.AxisSettingsList[i].ToString(), qualelia.View.Orbit.Properties.Resources.y_axis, valueAxis, () =>
					{
						ControlAxisValue control;
						control = new ControlAxisValue(info, this.settings, iBase);
						return control;
					});
				if ((this.bValueAxisAdded || this.bValueAxisRemoved) && i == settings.acSettings.AxisSettingsList.Count - 1)
					selectedNode = newNode;
				else if (propCallerSettings == settings.acSettings.AxisSettingsList[i])
					selectedNode = newNode;
			}
			#endregion

			#region Time Axis
			properties.AddNode(qualelia.View.Orbit.Properties.Resources.TimeAxis, qualelia.View.Orbit.Properties.Resources.zaxis, (qualelia.Client.View.IViewPreferencesNode)null, () =>
			{
				ControlAxisTime control;
				control = new ControlAxisTime(info, this.settings);
				return control;
			});
			#endregion

			#region Items

			// Read before the sort below, while the new item is still at the end of the list.
			if (bItemAdded)
				lastAddedItemSettings = settings.acSettings.ItemSettingsList[settings.acSettings.ItemSettingsList.Count - 1];

			//Sort the items according there drawposition
			if (!bItemRemoved)
				settings.acSettings.ItemSettingsList.Sort(delegate(IItemSettings x, IItemSettings y)
				{
					return x.DrawPosition.CompareTo(y.DrawPosition);
				});

			List<qualelia.Client.View.IViewPreferencesNode> itemPropNodes = new List<qualelia.Client.View.IViewPreferencesNode>();

			for (int i = 0; i < settings.acSettings.ItemSettingsList.Count; i++)
			{
				// Falls back to the default profile type when there is no retriever or no client
				// info for index i.
				ProfileBaseType profileBaseType = clientInfoRetriever?.GetClientInfo(i)?.ProfileType ?? default(ProfileBaseType);
				IItemSettings itemSettings = settings.acSettings.ItemSettingsList[i];
				qualelia.Client.View.IViewPreferencesNode itemPropNode = itemSettings.CreatePropertiesNode(info, this.settings, profileBaseType);
				// A null node returns from GenerateTree at once, so the Items group, the print
				// node, the tree refresh and the flag reset below do not run in that pass.
				if(itemPropNode == null)
					return;

				itemPropNodes.Add(itemPropNode);

				if (bItemAdded)
				{
					if (lastAddedItemSettings == settings.acSettings.ItemSettingsList[i])
						selectedNode = itemPropNode;
				}

				if (bItemRemoved)
				{
					if (settings.acSettings.ItemSettingsList[i] == itemToSelectAfterItemRemoval)
						selectedNode = itemPropNode;
				}

				if (propCallerSettings == settings.acSettings.ItemSettingsList[i])
					selectedNode = itemPropNode;
			}

			// The item nodes are collected first and attached only after the group node exists, so
			// the group appears after the time axis.
			qualelia.Client.View.IViewPreferencesNode itemsPath = properties.AddNode(qualelia.View.Orbit.Properties.Resources.Items, qualelia.View.Orbit.Properties.Resources.newItem, (qualelia.Client.View.IViewPreferencesNode)null, () =>
			{
				return new UserControl();
			});
			foreach (qualelia.Client.View.IViewPreferencesNode itemPropNode in itemPropNodes)
			{
				itemsPath.Nodes.Add(itemPropNode);
			}

			#endregion

			mainNode.Nodes.Add(new qualelia.View.Utility.PrintPropertiesNode((qualelia.View.Utility.PrintColorSettings)this.settings.printSettings));

			// When the last item was removed there is no neighbour left, so the Items group is
			// selected instead.
			if(bItemRemoved && itemToSelectAfterItemRemoval == null)
				selectedNode = itemsPath;

			// Enable the properties extension of the specific view
			if (orbitView != null)
				orbitView.CallPropertiesShown(this.mainNode);

			this.propTree.ClearSelection();
			this.propTree.Nodes.Clear();
			this.CreateNodes(propTree.Nodes, properties.Nodes);
			this.propTree.ExpandAll();
			this.SelectNode(selectedNode);

			// The flags apply to one build only and are cleared so that a later plain Refresh
			// keeps the default selection rules.
			bItemAdded = false;
			bValueAxisAdded = false;
			bBaseAxisAdded = false;

			bBaseAxisRemoved = false;
			bValueAxisRemoved = false;
			bItemRemoved = false;

			itemToSelectAfterItemRemoval = null;
		}

		

		/// <summary>
		/// Renames the selected tree node from its axis control, so the label follows an edited
		/// axis name; other nodes keep their text.
		/// </summary>
		public void UpdateAxisNameOfSelectedNode()
		{
			if (this.lastSelected == null)
				return;

			qualelia.Client.View.IViewPreferencesNode propNode = lastSelected.Tag as qualelia.Client.View.IViewPreferencesNode;
			if (propNode == null)
				return;

			string name = GetAxisName(propNode);
			if(name != null)
				lastSelected.Text = name;
		}

		/// <summary>
		/// Renames the selected tree node from its item settings in the GetItemName format; nodes
		/// without an item control keep their text.
		/// </summary>
		public void UpdateItemNameOfSelectedNode()
		{
			if (this.lastSelected == null)
				return;

			qualelia.Client.View.IViewPreferencesNode propNode = lastSelected.Tag as qualelia.Client.View.IViewPreferencesNode;
			if (propNode == null)
				return;

			string name = GetItemName(propNode);
			if (name != null)
				lastSelected.Text = name;
		}

		/// <summary>
		/// Returns null for any control other than a base or value axis control, which the callers
		/// take as "leave the label".
		/// </summary>
		private string GetAxisName(qualelia.Client.View.IViewPreferencesNode prefNode)
		{
			ControlAxisBase aBase = prefNode.PreferencesControl as ControlAxisBase;
			if (aBase != null)
				return aBase.AxisName;

			ControlAxisValue aValue = prefNode.PreferencesControl as ControlAxisValue;
			if (aValue != null)
				return aValue.AxisName;

			return null;
		}

		private string GetItemName(qualelia.Client.View.IViewPreferencesNode prefNode)
		{
			IControlItem aValue = prefNode.PreferencesControl as IControlItem;
			if (aValue != null)
				return GetItemName(aValue.ItemSettings);

			return null;
		}

		public Node GetNode(qualelia.Client.View.IViewPreferencesNode propNode)
		{
			return GetNode(propNode, this.propTree.Nodes);
		}

		/// <summary>
		/// Depth-first search that returns the first tree node whose Tag is the same reference as
		/// propNode, or null.
		/// </summary>
		private Node GetNode(qualelia.Client.View.IViewPreferencesNode propNode, NodeCollection nodes)
		{
			if (nodes == null || nodes.Count == 0)
				return null;

			foreach (Node node in nodes)
			{
				if (node.Tag == propNode)
					return node;
				else
				{
					Node childNode = GetNode(propNode, node.Nodes);

					if (childNode != null)
						return childNode;
				}
			}
			return null;
		}

		public void SelectNode(qualelia.Client.View.IViewPreferencesNode propNode)
		{
			this.SelectNode(propNode, this.propTree.Nodes);
		}

		/// <summary>
		/// Depth-first search like GetNode; returning true stops the search at the first match so
		/// only one node is selected.
		/// </summary>
		private bool SelectNode(qualelia.Client.View.IViewPreferencesNode propNode, NodeCollection nodes)
		{
			if (nodes == null || nodes.Count == 0)
				return false;

			foreach(Node node in nodes)
			{
				if (node.Tag == propNode)
				{
					propTree.SelectedNode = node;
					return true;
				}
				else
				{
					if(SelectNode(propNode, node.Nodes))
						return true;
				}
			}
			return false;
		}

        /// <summary>
        /// The previous node is saved first, because lastSelected is overwritten on the next line.
        /// </summary>
        private void propTree_AfterSelect(TreeControl tc, NodeEventArgs e)
		{
			//Before selection we should apply the the modifications of the last selected Node
			this.SaveLastSelectedNode();

			this.lastSelected = this.propTree.SelectedNode;

			qualelia.Client.View.IViewPreferencesNode node = e.Node.Tag as qualelia.Client.View.IViewPreferencesNode;
			if (node == null)
			{
				this.rightPane.Panel1.Controls.Clear();
			}
			else
			{
				this.rightPane.Panel1.SuspendLayout();
				node.PreferencesControl.Dock = DockStyle.Fill;
 				this.rightPane.Panel1.Controls.Add(node.PreferencesControl);
				
				// The new control has just been appended, so removing index 0 Count - 1 times
				// leaves only it, e.g. with one old control and the new one the loop runs once and
				// removes the old one.
				for (int i = 0; i < this.rightPane.Panel1.Controls.Count - 1; i++)
				{
					this.rightPane.Panel1.Controls.RemoveAt(0);
				}
				this.rightPane.Panel1.ResumeLayout();
			}

			//Call the Selected method
			IViewPropertyControl2 viewPC2 = node.PreferencesControl as IViewPropertyControl2;
			if(viewPC2 != null)
				viewPC2.Selected();

			// Shows or hides the apply-to-preferences button for the node just selected.
			UpdateCanApplyToPrefButton(node);
		}

		/// <summary>
		/// Builds the menu items once; they are reused by every right-click and disposed in
		/// DisposeToolstrip.
		/// </summary>
		private void InitToolStrip()
		{
			if (this.contextMenu == null)
				this.contextMenu = new ContextMenuStrip();
			else
				return; //no need to init again

			this.tsmiBaseAxes = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddBaseAxis, qualelia.View.Orbit.Properties.Resources.addXAxis);
			this.tsmiBaseAxes.Click += OnBaseAxisAdded;

			this.tsmiValueAxis = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddValueAxis, qualelia.View.Orbit.Properties.Resources.addYAxis);
			this.tsmiValueAxis.Click += OnValueAxisAdded;

			this.tsmiItems = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddItemPropForm, qualelia.View.Orbit.Properties.Resources.newItem);
			this.tsmiOrbitAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddOrbitItem, qualelia.View.Orbit.Properties.Resources.small);
			this.tsmiOrbitAdded.Click += OnCurveAdded;
			this.tsmiImageAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddItemImagePropForm, qualelia.View.Orbit.Properties.Resources.newImage);
			this.tsmiImageAdded.Click += OnItemImageAdded;
			this.tsmiRegionAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddItemRegion, qualelia.View.Orbit.Properties.Resources.regionImage);
			this.tsmiRegionAdded.Click += OnItemRegionAdded;
			this.tsmiCursorAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddItemCursor, qualelia.View.Orbit.Properties.Resources.cursor_1);
			this.tsmiCursorAdded.Click += OnItemCursorAdded;
			// The XY pair entry exists only for an online host; when it is not created the field
			// stays null and DisposeToolstrip skips it.
			if(!bOfflineHost)
			{
				this.tsmiXYPairAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddItemXYPair, qualelia.View.Orbit.Properties.Resources.XYPair);
				this.tsmiXYPairAdded.Click += OnItemXYPairAdded;
			}

			this.tsmiTextAdded = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.AddText, qualelia.View.Orbit.Properties.Resources.newText);
			this.tsmiTextAdded.Click += OnItemTextAdded;

			this.tsmiRemove = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.RemoveItem, qualelia.View.Orbit.Properties.Resources.remove_small );
			this.tsmiRemove.Click += OnItemRemove;
			this.tsmiCopy = new ToolStripMenuItem(qualelia.View.Orbit.Properties.Resources.CopyItem, qualelia.View.Orbit.Properties.Resources.copy);
			this.tsmiCopy.Click += OnItemCopy;

			this.tsmiItems.DropDownItems.Add(this.tsmiOrbitAdded);
			if(!bOfflineHost)
				this.tsmiItems.DropDownItems.Add(this.tsmiXYPairAdded);
			this.tsmiItems.DropDownItems.Add(this.tsmiImageAdded);
			this.tsmiItems.DropDownItems.Add(this.tsmiRegionAdded);
			this.tsmiItems.DropDownItems.Add(this.tsmiCursorAdded);
			this.tsmiItems.DropDownItems.Add(this.tsmiTextAdded);
		}

		/// <summary>
		/// Nulling contextMenu makes a second call return at once.
		/// </summary>
		private void DisposeToolstrip()
		{
			if (this.contextMenu == null)
				return; //no need to dispose again

			this.contextMenu.Dispose();
			this.contextMenu = null;
			if (this.tsmiItems != null)
				this.tsmiItems.Dispose();
			if (this.tsmiBaseAxes != null)
				this.tsmiBaseAxes.Dispose();
			if (this.tsmiValueAxis != null)
				this.tsmiValueAxis.Dispose();
			if (this.tsmiOrbitAdded != null)
				this.tsmiOrbitAdded.Dispose();
			if (this.tsmiImageAdded != null)
				this.tsmiImageAdded.Dispose();
			if (this.tsmiRegionAdded != null)
				this.tsmiRegionAdded.Dispose();
			if (this.tsmiCursorAdded != null)
				this.tsmiCursorAdded.Dispose();
			if (this.tsmiXYPairAdded != null)
				this.tsmiXYPairAdded.Dispose();
			if (this.tsmiTextAdded != null)
				this.tsmiTextAdded.Dispose();
			if (this.tsmiRemove != null)
				this.tsmiRemove.Dispose();
			if (this.tsmiCopy != null)
				this.tsmiCopy.Dispose();
		}


		/// <summary>
		/// True when the node has at least one base axis child, i.e. it is the Base Axes group
		/// holding one or more axes.
		/// </summary>
		private bool AllowAddBaseAxis(Node node)
		{
			foreach (Node nd in node.Nodes)
			{
				qualelia.Client.View.IViewPreferencesNode pref = nd.Tag as qualelia.Client.View.IViewPreferencesNode;
				if (pref != null && pref.PreferencesControl is ControlAxisBase)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the node has at least one value axis child, i.e. it is the Value Axes group
		/// holding one or more axes.
		/// </summary>
		private bool AllowAddValueAxis(Node node)
		{
			foreach (Node nd in node.Nodes)
			{
				qualelia.Client.View.IViewPreferencesNode pref = nd.Tag as qualelia.Client.View.IViewPreferencesNode;
				if (pref != null && pref.PreferencesControl is ControlAxisValue)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches the Items group by its label and by being a root node.
		/// </summary>
		private bool AllowAddItem(Node node)
		{
			if(node.Text == qualelia.View.Orbit.Properties.Resources.Items && node.Parent == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The menu is rebuilt on every right-click from the selected node: add entries for the
		/// groups, then copy and remove according to the node's control type.
		/// </summary>
		private void propTree_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.contextMenu.Items.Clear();
				bool bAllowCopy = false, bAllowRemove = false;

				//from this position we can directly see the item settings which are pointed at
				//but maybe this should be done later because not all item setting may have context menu items
				if (propTree.SelectedNode != null)
				{
					qualelia.Client.View.IViewPreferencesNode pref = propTree.SelectedNode.Tag as qualelia.Client.View.IViewPreferencesNode;
					if (pref != null)
					{
						if (AllowAddBaseAxis(propTree.SelectedNode))
							this.contextMenu.Items.Add(this.tsmiBaseAxes);

						if (AllowAddValueAxis(propTree.SelectedNode))
							this.contextMenu.Items.Add(this.tsmiValueAxis);

						if (AllowAddItem(propTree.SelectedNode))
							this.contextMenu.Items.Add(this.tsmiItems);

						// Only one curve may exist, so the orbit entry is hidden once any
						// CurveSettings is in the item list.
						bool resultOrbitExist = (settings.acSettings.ItemSettingsList.Find(x => x is CurveSettings) != null);
						this.tsmiOrbitAdded.Visible = !resultOrbitExist; // show orbit only if no curve exists

						// The remove entry is reused for axes and items, so its text is set to
						// match the node each time.
						if (pref.PreferencesControl is ControlAxisBase)
						{
							this.tsmiRemove.Text = qualelia.View.Orbit.Properties.Resources.RemoveAxis;
							ControlAxisBase controlAxisBase = pref.PreferencesControl as ControlAxisBase;
							bAllowRemove = BaseAxisCanBeRemoved(controlAxisBase.BaseAxisIndex);
						}
						else if (pref.PreferencesControl is ControlAxisValue)
						{
							this.tsmiRemove.Text = qualelia.View.Orbit.Properties.Resources.RemoveAxis;
							ControlAxisValue controlAxisValue = pref.PreferencesControl as ControlAxisValue;
							bAllowRemove = ValueAxisCanBeRemoved(controlAxisValue.ValueAxisIndex);
						}
						else if (pref.PreferencesControl is ControlCurvesOrbit 
							|| pref.PreferencesControl is ControlCurvesCircle 
							|| pref.PreferencesControl is ControlImage 
							|| pref.PreferencesControl is ControlRegion
							|| pref.PreferencesControl is ControlCursor
							|| pref.PreferencesControl is ControlXYPair
							|| pref.PreferencesControl is ControlText)
						{
							this.tsmiRemove.Text = qualelia.View.Orbit.Properties.Resources.RemoveItem;
							bAllowCopy = bAllowRemove = ItemCanBeRemoved(pref.PreferencesControl as IControlItem);
						}
					}
				}

				if (bAllowCopy)
					this.contextMenu.Items.Add(this.tsmiCopy);
				if (bAllowRemove)
					this.contextMenu.Items.Add(this.tsmiRemove);

				// The menu opens even when it is empty, e.g. on a node that allows no action.
				this.contextMenu.Show(this.propTree.PointToScreen(e.Location));
			}
		}


		/// <summary>
		/// Axis 0 can never be removed, nor can an axis that Manager reports as used by an item.
		/// </summary>
		private bool BaseAxisCanBeRemoved(int baseAxisIndex)
		{
			if (baseAxisIndex == 0) //the default base axis (time) cannot be removed
				return false;

			if (baseAxisIndex < 0 && baseAxisIndex >= settings.abSettings.AxisSettingsList.Count)
				return false;

			if (Manager.BaseAxisIsUsed(baseAxisIndex, settings.acSettings.ItemSettingsList))
				return false;
			
			return true;
		}

		/// <summary>
		/// An axis used by an item cannot be removed, and at least one value axis must remain, e.g.
		/// with a Count of 1 the result is false.
		/// </summary>
		private bool ValueAxisCanBeRemoved(int valueAxisIndex)
		{
			if (valueAxisIndex < 0 && valueAxisIndex >= settings.acSettings.AxisSettingsList.Count)
				return false;

			if (Manager.ValueAxisIsUsed(valueAxisIndex, settings.acSettings.ItemSettingsList))
				return false;

			return settings.acSettings.AxisSettingsList.Count > 1; //always leave at least 1 item in the acSettings
		}


		/// <summary>
		/// Accepts every item control.
		/// </summary>
		private bool ItemCanBeRemoved(IControlItem controlItem)
		{
			return true;
		}

		private void btApply_Click(object sender, EventArgs e)
		{
			// The current control is saved first so its edits are part of the preferences written
			// by SavePreferences.
			try
			{
				SaveLastSelectedNode();
				this.properties.SavePreferences();
			}
			catch (Exception)
			{

			}
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			// Applies first, then sets DialogResult to OK, which closes the form when it is shown
			// as a dialog.
			this.btApply_Click(sender, e);
			this.DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// settings is reset to the object captured at construction before the preference
				// set cancels its changes.
				this.settings = oldSettings;
				if (properties != null)
					((qualelia.Client.View.IViewPreferences2)this.properties).CancelPreferences();
			}
			catch (Exception)
			{

			}
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Removal is detected by comparing the recorded counts with the current lists, and only
		/// the first shrunken list sets its flag, in the order base axes, value axes, items; e.g.
		/// an oldItemCount of 3 with 2 items left sets bItemRemoved.
		/// </summary>
		public void Refresh(Object propCallerSettings)
		{
			//First save the properties of the last selected "to avoid a window freezing"
			this.SaveLastSelectedNode();

			if (oldBaseAxesCount > settings.abSettings.AxisSettingsList.Count)
				bBaseAxisRemoved = true;
			else if (oldValueAxesCount > settings.acSettings.AxisSettingsList.Count)
				bValueAxisRemoved = true;
			else if (oldItemCount > settings.acSettings.ItemSettingsList.Count)
				bItemRemoved = true;
			this.Invalidate();
			GenerateTree(propCallerSettings); // creates the nodes and also the contrtols of the given node
		}

		/// <summary>
		/// Every add and remove action calls this override, which rebuilds the tree without a
		/// caller object and then repaints.
		/// </summary>
		public override void Refresh()
		{
			this.Refresh(null);
			base.Refresh();
		}

		/// <summary>
		/// The preference set is told that the dialog closed before the base class raises Closed.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			try
			{
				if (properties != null)
					((qualelia.Client.View.IViewPreferences2)this.properties).ClosePreferences();
			}
			catch (Exception)
			{

			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Works only with exactly one selected item node; the clone goes through the matching Add
		/// method, which gives it a free name, a new draw position and axes.
		/// </summary>
		private void OnItemCopy(object sender, EventArgs e)
		{
			List<Node> lSelected = propTree.SortedSelectedNodes;
			if (lSelected.Count != 1)
				return;

			qualelia.Client.View.IViewPreferencesNode propNode = lSelected[0].Tag as qualelia.Client.View.IViewPreferencesNode;
			if (propNode == null)
				return;

			IControlItem controlItem = propNode.PreferencesControl as IControlItem;
			if (controlItem == null)
				return;

			IItemSettings itemSettings = controlItem.ItemSettings;
			if (itemSettings == null)
				return;

			if (itemSettings is CurveSettings)
				AddCurve(itemSettings.Clone() as CurveSettings);
			else if (itemSettings is ItemImageSettings)
				AddImage(itemSettings.Clone() as ItemImageSettings);
			else if (itemSettings is ItemRegionSettings)
				AddRegion(itemSettings.Clone() as ItemRegionSettings);
			else if (itemSettings is ItemCursorSettings)
				AddCursor(itemSettings.Clone() as ItemCursorSettings);
			else if (itemSettings is ItemXYPairSettings)
				AddXYPair(itemSettings.Clone() as ItemXYPairSettings);
			else if (itemSettings is ItemTextSettings)
				AddText(itemSettings.Clone() as ItemTextSettings);
		}
        #region ItemRemoval

		private void OnItemRemove(object sender, EventArgs e)
		{
			RemoveSelectedItems();
		}

		private bool RemoveSelectedItems()
		{
			bool bResult = false;
			
			// Saving is turned off because Refresh below would otherwise write the values of a
			// control that has just been disposed back into the settings.
			bEnableSaveLastNode = false; //to avoid wrong property setting
			itemToSelectAfterItemRemoval = null;

			//Retrieve the selected node
			List<Node> selectedNodeList = propTree.SortedSelectedNodes;
			// Processed from last to first so the indices of the remaining selected axes stay valid.
			foreach (Node selectedNode in Enumerable.Reverse(selectedNodeList))
			{
				qualelia.Client.View.IViewPreferencesNode propNode = selectedNode.Tag as qualelia.Client.View.IViewPreferencesNode;
				if (propNode != null)
				{
					if (propNode.PreferencesControl is ControlAxisBase)
					{
						ControlAxisBase controlAxisBase = propNode.PreferencesControl as ControlAxisBase;
						int BaseAxisIndex = controlAxisBase.BaseAxisIndex;

						controlAxisBase.Dispose();
						if (BaseAxisIndex >= 0 && BaseAxisIndex < settings.abSettings.AxisSettingsList.Count)
						{
							this.settings.abSettings.AxisSettingsList.RemoveAt(BaseAxisIndex);
							bResult = true;
						}

						BaseAxisIndexRemove(BaseAxisIndex);
					}
					else if (propNode.PreferencesControl is ControlAxisValue)
					{
						ControlAxisValue controlAxisValue = propNode.PreferencesControl as ControlAxisValue;
						int valueAxisIndex = controlAxisValue.ValueAxisIndex;
						controlAxisValue.Dispose();
						if (valueAxisIndex >= 0 && valueAxisIndex < settings.acSettings.AxisSettingsList.Count)
						{
							this.settings.acSettings.AxisSettingsList.RemoveAt(valueAxisIndex);
							bResult = true;
						}

						ValueAxisIndexRemove(valueAxisIndex);
					}
					else if (propNode.PreferencesControl is IControlItem)
					{
						IItemSettings itemSettings = (propNode.PreferencesControl as IControlItem).ItemSettings;
						int oldItemIndex = settings.acSettings.ItemSettingsList.IndexOf(itemSettings);
						settings.acSettings.ItemSettingsList.Remove(itemSettings);
						propNode.PreferencesControl.Dispose();
						bResult = true;

						//Will be used when the tree nodes are generated again
						itemToSelectAfterItemRemoval = GetItemToSelectedAfterRemoval(oldItemIndex);

					}
					// The tree is rebuilt after each removed node, so each rebuild sees the lists
					// as they are after that removal.
					this.Refresh();
				}
			}
			bEnableSaveLastNode = true; //to avoid wrong property setting, now done
			return bResult;
		}

		/// <summary>
		/// Retrieves the item to select after the current active item has been removed
		/// </summary>
		/// <param name="oldItemIndex">The index of the item which has been removed</param>
		/// <returns>The item which will be selected</returns>
		private IItemSettings GetItemToSelectedAfterRemoval(int oldItemIndex)
		{
			IItemSettings itemToSelect = null;
			if (oldItemIndex - 1 >= 0)
				itemToSelect = settings.acSettings.ItemSettingsList[oldItemIndex - 1];
			else if (oldItemIndex >= 0 && oldItemIndex < settings.acSettings.ItemSettingsList.Count)
				itemToSelect = settings.acSettings.ItemSettingsList[oldItemIndex];
			return itemToSelect;
		}

		/// <summary>
		/// Items bound to a base axis above the removed index are moved down by one, e.g. after
		/// removing axis 1 an item on axis 3 moves to 2 while an item on axis 0 keeps 0.
		/// </summary>
		private void BaseAxisIndexRemove(int removedIndex)
		{
			foreach (IItemSettings itemSetting in settings.acSettings.ItemSettingsList)
			{
				if (itemSetting.XAxis > removedIndex)
					itemSetting.XAxis--;
			}
		}

		/// <summary>
		/// Same shift for value axes: every YAxis greater than removedIndex is decremented.
		/// </summary>
		private void ValueAxisIndexRemove(int removedIndex)
		{
			foreach (IItemSettings itemSetting in settings.acSettings.ItemSettingsList)
			{
				if (itemSetting.YAxis > removedIndex)
					itemSetting.YAxis--;
			}
		}

        #endregion

		/// <summary>
		/// When the closing comes from an item click and the cursor is over a menu item, the close
		/// is cancelled so the menu stays open; otherwise it closes.
		/// </summary>
		private void OnContextMenuStripClosing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
			{
				ToolStripDropDown sen = sender as ToolStripDropDown;
				ToolStripItem item = sen.GetItemAt(sen.PointToClient(Cursor.Position));
				if (item != null)
				{
					e.Cancel = true;
				}
				else
				{
					e.Cancel = false;
					return;
				}
			}
		}

		private void OnBaseAxisAdded(object sender, EventArgs e)
		{
			// Count + 1 is passed, e.g. 3 when two base axes exist; the new axis is selected by
			// GenerateTree because bBaseAxisAdded is set.
			AxisBaseSettings newAxisBaseSettings = new AxisBaseSettings(this.settings.abSettings.AxisSettingsList.Count + 1, this.orbitView.Mode, true);
			this.settings.abSettings.AxisSettingsList.Add(newAxisBaseSettings);
			this.bBaseAxisAdded = true;
			this.Refresh();
		}

		private void OnValueAxisAdded(object sender, EventArgs e)
		{
			// Count + 1 is passed as for base axes, and bValueAxisAdded makes GenerateTree select
			// the new last value axis.
			this.settings.acSettings.AxisSettingsList.Add(new AxisValueSettings(this.settings.acSettings.AxisSettingsList.Count + 1, false, this.orbitView.Mode));
			this.bValueAxisAdded = true;
			this.Refresh();

		}

		private void OnCurveAdded(object sender, EventArgs e)
		{
			AddCurve(null);
		}



		/// <summary>
		/// A null baseSettings creates a new curve; a copy from OnItemCopy keeps its values but
		/// gets the unused color index and a free name for the current mode.
		/// </summary>
		private void AddCurve(CurveSettings baseSettings)
		{
			int iIndex = AcManager.UnusedCurveColorIndex(this.settings.acSettings, this.settings.resourceSettings);
			if (baseSettings == null)
			{
                baseSettings = CurveSettings.LoadFromRegistryWithAvailableName(iIndex, settings.acSettings, orbitView.Mode); ;
			}
			else
			{
				baseSettings.ColorIndexOrbit = iIndex;
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, this.orbitView.Mode == OrbitView.ViewMode.Orbit ? typeof(ItemOrbitCurve) : typeof(ItemCircleCurve));
			}
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			// Curves are always bound to value axis 0 and base axis 0, whereas the other item
			// types are given axes through GetFreeValueAxisSettings and GetFreeBaseAxisSettings.
			baseSettings.YAxis = 0;
			baseSettings.XAxis = 0;

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			this.bItemAdded = true;
			this.Refresh();
		}

		private void OnItemImageAdded(object sender, EventArgs e)
		{
			AddImage(null);
		}

		/// <summary>
		/// Creates a new image item, or renames a copy; the item is appended to the list before its
		/// draw position is computed, and bItemAdded makes GenerateTree select it.
		/// </summary>
		private void AddImage(ItemImageSettings baseSettings)
		{
			if (baseSettings == null)
			{
				baseSettings = new ItemImageSettings(this.settings.acSettings);
			}
			else
			{
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemImage));
			}

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			// Each call also appends a new base axis, so every added image gets a base axis of its
			// own.
			baseSettings.YAxis = GetFreeValueAxisSettings();
			baseSettings.XAxis = GetFreeBaseAxisSettings(true);

			this.bItemAdded = true;
			this.Refresh();
		}

		private void OnItemRegionAdded(object sender, EventArgs e)
		{
			AddRegion(null);
		}

		/// <summary>
		/// Same steps as AddImage for a region item: create or rename, append, draw position, axes,
		/// then rebuild and select.
		/// </summary>
		private void AddRegion(ItemRegionSettings baseSettings)
		{
			if (baseSettings == null)
			{
				baseSettings = new ItemRegionSettings(this.settings.acSettings);
			}
			else
			{
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemRegion));
			}

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			baseSettings.YAxis = GetFreeValueAxisSettings();
			baseSettings.XAxis = GetFreeBaseAxisSettings(true);

			this.bItemAdded = true;
			this.Refresh();
		}

		private void OnItemCursorAdded(object sender, EventArgs e)
		{
			AddCursor(null);
		}

		/// <summary>
		/// Same steps as AddImage for a cursor item.
		/// </summary>
		private void AddCursor(ItemCursorSettings baseSettings)
		{
			if (baseSettings == null)
			{
				baseSettings = new ItemCursorSettings(this.settings.acSettings);
			}
			else
			{
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemCursor));
			}

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			baseSettings.YAxis = GetFreeValueAxisSettings();
			baseSettings.XAxis = GetFreeBaseAxisSettings(true);

			this.bItemAdded = true;
			this.Refresh();
		}

		private void OnItemXYPairAdded(object sender, EventArgs e)
		{
			AddXYPair(null);
		}

		/// <summary>
		/// Same steps as AddImage for an XY pair item; its menu entry is created only for an online
		/// host.
		/// </summary>
		private void AddXYPair(ItemXYPairSettings baseSettings)
		{
			if (baseSettings == null)
			{
				baseSettings = new ItemXYPairSettings(this.settings.acSettings);
			}
			else
			{
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemXYPair));
			}

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			baseSettings.YAxis = GetFreeValueAxisSettings();
			baseSettings.XAxis = GetFreeBaseAxisSettings(true);

			this.bItemAdded = true;
			this.Refresh();
		}

		private void OnItemTextAdded(object sender, EventArgs e)
		{
			AddText(null);
		}

		/// <summary>
		/// Same steps as AddImage for a text item.
		/// </summary>
		private void AddText(ItemTextSettings baseSettings)
		{
			if (baseSettings == null)
			{
				baseSettings = new ItemTextSettings(this.settings.acSettings);
			}
			else
			{
				baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemText));
			}

			this.settings.acSettings.ItemSettingsList.Add(baseSettings);
			baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, this.settings.acSettings.ItemSettingsList);
			baseSettings.YAxis = GetFreeValueAxisSettings();
			baseSettings.XAxis = GetFreeBaseAxisSettings(true);

			this.bItemAdded = true;
			this.Refresh();
		}

		/// <summary>
		/// The local settings is null when checked, so each call appends a new non-interactive base
		/// axis and returns its index, e.g. 2 when two base axes already existed.
		/// </summary>
		private int GetFreeBaseAxisSettings(bool bInteractiveAxis)
		{
			AxisBaseSettings settings = null;

			if (settings == null)
			{
				settings = new AxisBaseSettings(this.settings.abSettings.AxisSettingsList.Count + 1, this.orbitView.Mode, false);
				this.settings.abSettings.AxisSettingsList.Add(settings);
			}
			return this.settings.abSettings.AxisSettingsList.IndexOf(settings);
		}

		/// <summary>
		/// Creates the first value axis when there is none and returns the index of the last one,
		/// e.g. 2 with three axes.
		/// </summary>
		private int GetFreeValueAxisSettings()
		{
			List<AxisValueSettings> listValueAxis = this.settings.acSettings.AxisSettingsList;
			if (listValueAxis.Count == 0)
			{
				AxisValueSettings s = new AxisValueSettings(listValueAxis.Count + 1, false, this.orbitView.Mode);
				listValueAxis.Add(s);
			}
			return listValueAxis.Count - 1;
		}

		/// <summary>
		/// Passes the selected node's settings on to the stored preferences when its control
		/// supports this; other nodes do nothing.
		/// </summary>
		private void btApplyNodeToPreferences_Click(object sender, EventArgs e)
		{
			qualelia.Client.View.IViewPreferencesNode selectedSettings = this.propTree.SelectedNode.Tag as qualelia.Client.View.IViewPreferencesNode;
			if (selectedSettings == null)
				return;

			var control = selectedSettings.PreferencesControl as qualelia.Client.View.IApplyToPreferencesControl;
			if (control == null)
				return;

			control.ApplyToPreferences();
		}

		/// <summary>
		/// The button is visible only when the control supports applying to preferences and reports
		/// that it can do so now.
		/// </summary>
		private void UpdateCanApplyToPrefButton(qualelia.Client.View.IViewPreferencesNode selectedNode)
		{
			if (selectedNode == null)
			{
				btApplyNodeToPreferences.Visible = false;
				return;
			}

			var control = selectedNode.PreferencesControl as qualelia.Client.View.IApplyToPreferencesControl;
			btApplyNodeToPreferences.Visible = control != null && control.CanApplyToPreferences();
		}
	}
}
