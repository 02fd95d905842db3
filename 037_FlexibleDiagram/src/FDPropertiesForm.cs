/*
 * Shows the settings of a flexible diagram as a tree on the left, with the editor control of the
 * selected node on the right. GenerateTree builds preference nodes from the shared ManagerSettings
 * (general, visuals, interaction, print, base axes, value axes, items) and mirrors them into the
 * TreeControl through CreateNodes, setting each tree node's Tag to its preference node. Adding,
 * copying or removing axes and items edits the settings lists directly, sets one-shot flags and
 * calls Refresh. Refresh compares list counts, rebuilds the tree and picks which node to select.
 * The previous editor control saves its values before each selection change or rebuild; Apply and
 * OK save all preferences, and Cancel asks them to cancel.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.Model;
using qualeliaD = DevExpress.XtraEditors;
using FlexibleDiagram.Settings;

namespace FlexibleDiagram
{
  internal class FDPropertiesForm : Form
  {
    /// <summary>
    /// Cast from the IViewPreferences passed to the constructor; it owns the preference nodes and
    /// their lazily created editor controls, and is disposed together with this form.
    /// </summary>
    private GenericViewProperties properties;
    private FlexibleDiagramView parent;
    private string viewName;
    private IViewHost3 host;
    private ManagerSettings settings;
    /// <summary>
    /// Holds the same reference as settings at construction; btCancel_Click assigns it back to
    /// settings.
    /// </summary>
    private ManagerSettings oldSettings;
    private IViewPreferencesNode selectedNode;
    private IViewPreferencesNode mainNode;
    /// <summary>
    /// The add and remove flags below are set by the add handlers, by RemoveSelectedItems or by
    /// Refresh, read by GenerateTree to choose the node to select, and then cleared at the end of
    /// GenerateTree, so each one affects only a single rebuild.
    /// </summary>
    private bool bBaseAxisAdded;
    private bool bValueAxisAdded;
    private bool bItemAdded;
    /// <summary>
    /// Captured from the end of the item list before the list is sorted, so the new item can still
    /// be found by reference after sorting moves it.
    /// </summary>
    private IItemSettings lastAddedItemSettings;
    private bool bPQUView;
    private bool bBaseAxisRemoved;
    private bool bValueAxisRemoved;
    private bool bItemRemoved;
    /// <summary>
    /// Chosen by GetItemToSelectedAfterRemoval; when it stays null after a removal, GenerateTree
    /// selects the Items group node.
    /// </summary>
    private IItemSettings itemToSelectAfterItemRemoval;
    private bool bLicensed;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem tsmiBaseAxes;
    private ToolStripMenuItem tsmiValueAxis;
    private ToolStripMenuItem tsmiItems;
    private ToolStripMenuItem tsmiCurveAdded;
    private ToolStripMenuItem tsmiHarmonicsAdded;
    private ToolStripMenuItem tsmiImageAdded;
    private ToolStripMenuItem tsmiRegionAdded;
    private ToolStripMenuItem tsmiCursorAdded;
    private ToolStripMenuItem tsmiXYPairAdded;
    private ToolStripMenuItem tsmiTextAdded;
    private ToolStripMenuItem tsmiRemove;
    private ToolStripMenuItem tsmiCopy;
    /// <summary>
    /// Tree node whose editor control was shown last; SaveLastSelectedNode saves that control
    /// before another node takes its place.
    /// </summary>
    private Node lastSelected;

    /// <summary>
    /// Turned off while RemoveSelectedItems runs, so the Refresh calls inside that loop do not save
    /// controls that were just disposed.
    /// </summary>
    private bool bEnableSaveLastNode = true;


    /// <summary>
    /// The form works on the settings object it is given, not on a copy, so edits made by the add
    /// and remove handlers change the caller's ManagerSettings at once.
    /// </summary>
    public FDPropertiesForm(FlexibleDiagramView parent, object propCallerSettings, IViewPreferences viewProperties, ManagerSettings settings, string viewName, IViewHost3 host, bool licensed, bool bPQUView)
    {
      InitializeComponent();

      this.parent = parent;
      this.settings = settings;
      this.oldSettings = settings;
      this.viewName = viewName;
      this.properties = viewProperties as GenericViewProperties;
      this.host = host;
      this.bLicensed = licensed;

      bBaseAxisAdded = false;
      bValueAxisAdded = false;
      bItemAdded = false;
      bBaseAxisRemoved = false;
      bValueAxisRemoved = false;
      bItemRemoved = false;
      lastAddedItemSettings = null;

      this.bPQUView = bPQUView;
      //set toolstrip
      InitToolStrip();

      // The counts are recorded before the first Refresh, so that Refresh finds no difference and
      // sets none of the removal flags.
      oldBaseAxesCount = settings.abSettings.AxisSettingsList.Count;
      oldValueAxesCount = settings.acSettings.AxisSettingsList.Count;
      oldItemCount = settings.acSettings.ItemSettingsList.Count;

      // reset splitter position
      rightPane.SplitterDistance = rightPane.Height - (btOk.Top * 2 + btOk.Height + rightPane.SplitterWidth + 1);
      // Preferences are loaded and the parent is notified before Refresh builds the tree, so the
      // nodes show the loaded state.
      viewProperties.LoadPreferences();
      parent.CallBeforePropertiesShown();
      // propCallerSettings is matched by reference against axis and item settings in GenerateTree,
      // so the dialog opens on the node of the object the caller passed.
      Refresh(propCallerSettings);
      propTree.ExpandAll();
      // Falls back to the first top-level node when nothing was matched.
      if (propTree.SelectedNode == null)
      {
        propTree.SelectedNode = propTree.Nodes[0];
      }


      propTree.PreProcessDialogKey += new TreeControl.PreProcessDialogKeyHandler(propTree_PreProcessDialogKey);
      this.Disposed += new EventHandler(ViewPropertiesForm_Disposed);
    }

    /// <summary>
    /// Delete removes the selection only when the selected node holds an item control other than an
    /// interactive cursor, and the key counts as handled only if something was actually removed.
    /// </summary>
    private void propTree_PreProcessDialogKey(Keys basicKey, bool shiftKey, bool controlKey, ref bool handled)
    {
      if (basicKey == Keys.Delete)
      {
        IViewPreferencesNode node = propTree.SelectedNode.Tag as IViewPreferencesNode;
        if (node != null)
        {
          if ((node.PreferencesControl is IControlItem) &&
              ItemCanBeRemoved(node.PreferencesControl as IControlItem))
          { 
            if (RemoveSelectedItems())
              handled = true;
          }
        }
      }
    }
    #region Help
    /// <summary>
    /// Runs when the form is disposed and releases the preference controls and the context menu
    /// items created in InitToolStrip.
    /// </summary>
    private void ViewPropertiesForm_Disposed(object sender, EventArgs e)
    {
      properties.Dispose();
      DisposeToolstrip();
    }

    /// <summary>
    /// Builds the tree label for an item from its name and draw position; a name "Curve 1" with
    /// draw position 3 gives "Curve 1 (3)".
    /// </summary>
    public static string GetItemName(IItemSettings itemSettings)
    {
      return itemSettings.Name + " " + "(" + itemSettings.DrawPosition.ToString() + ")";
    }

    /// <summary>
    /// Walks the preference nodes recursively, so the tree has the same nesting; each Tag holds the
    /// preference node itself, and GetNode and SelectNode later find nodes by comparing Tag by
    /// reference.
    /// </summary>
    private void CreateNodes(NodeCollection nodes, List<IViewPreferencesNode> propNodes)
    {
      if (propNodes == null || propNodes.Count == 0) return;
      foreach (IViewPreferencesNode prefNode in propNodes)
      {
        Node node = new Node(prefNode.NodeName);
        node.Image = prefNode.NodeImage;
        node.Tag = prefNode;
        CreateNodes(node.Nodes, prefNode.Nodes);
        nodes.Add(node);
      }
    }

    /// <summary>
    /// Called before the selection changes and before every rebuild, so edits in the visible
    /// control are written back before it is hidden or replaced.
    /// </summary>
    private void SaveLastSelectedNode()
    {
      if (!bEnableSaveLastNode) return;
      if (lastSelected != null)
      {
        IViewPreferencesNode node = lastSelected.Tag as IViewPreferencesNode;
        if (node != null)
        {
          IViewPropertyControl propControl = node.PreferencesControl as IViewPropertyControl;
          if (propControl != null)
            propControl.SaveProperties();

          IViewPropertyControl2 propControl2 = node.PreferencesControl as IViewPropertyControl2;
          if (propControl2 != null)
            propControl2.UnSelected();
        }
      }
    }

    #endregion

    #region GenerateTree
    /// <summary>
    /// lastSelected is cleared so that the next AfterSelect does not try to save a node from the
    /// discarded tree.
    /// </summary>
    private void ClearTree()
    {
      properties.DisposeControls();
      properties.Nodes.Clear();
      lastSelected = null;
    }

    /// <summary>
    /// The order of the steps matters: counts are recorded first for the next Refresh, preference
    /// nodes are built and the node to select is picked during the loops, the parent is notified,
    /// and only then is the visible tree replaced and the selection set.
    /// </summary>
    private void GenerateTree(object propCallerSettings = null)
    {
      ClearTree();

      // Stored for the next call of Refresh, which compares them against the list sizes to detect
      // a removal.
      oldBaseAxesCount = settings.abSettings.AxisSettingsList.Count;
      oldValueAxesCount = settings.acSettings.AxisSettingsList.Count;
      oldItemCount = settings.acSettings.ItemSettingsList.Count;

      //MAIN
      mainNode = properties.AddNode(viewName,
        bPQUView ? Properties.Resources.smallPQU : Properties.Resources.small,
        null, 
        () => new ControlGeneral(settings, false, host, parent.PlrHost),
        false);

      properties.AddNode(
        Properties.Resources.Visuals,
        Properties.Resources.palette,
        mainNode, 
        () => new ControlVisuals(settings, false, parent.PlrHost),
        false);

      // Interaction and print nodes are added straight to mainNode's children rather than through
      // properties.AddNode.
      mainNode.Nodes.Add(new UserInteractionPropertiesNode(settings.userInteractionSettings));

      mainNode.Nodes.Add(new PrintPropertiesNode(settings.printSettings));

      // Axis
      IViewPreferencesNode baseAxesNodes = properties.AddNode(
        Properties.Resources.BaseAxes, 
        Properties.Resources.x_axis,
        null, 
        () => new UserControl(),
        false);

      IViewPreferencesNode valueAxesNodes = properties.AddNode(
        Properties.Resources.ValueAxes, 
        Properties.Resources.y_axis,
        null, 
        () => new UserControl(),
        false);

      // When several rules match, the last assignment to selectedNode wins; after an add or remove
      // of a base axis the last base axis is selected.
      for (int i = 0; i < settings.abSettings.AxisSettingsList.Count; i++)
      {
        int index = i; // trick to get a new capture for every iteration
        
        // The node label comes from the axis settings' ToString, and the control is created only
        // when the node's lambda is called.
        IViewPreferencesNode baseAxisNode = properties.AddNode(settings.abSettings.AxisSettingsList[i].ToString(), 
          Properties.Resources.x_axis,
          baseAxesNodes, 
          () => new ControlAxisBase(host, settings, index, false, bPQUView),
          false);

        // Example: with three base axes after an add, the node for index 2 becomes the selection.
        if ((bBaseAxisAdded || bBaseAxisRemoved) && i == settings.abSettings.AxisSettingsList.Count - 1)
        {
          selectedNode = baseAxisNode;
        }
        else if(propCallerSettings == settings.abSettings.AxisSettingsList[i])
        {
          selectedNode = baseAxisNode;
        }
      }

      for (int i = 0; i < settings.acSettings.AxisSettingsList.Count; i++)
      {
        int index = i; // trick to get a new capture for every iteration

        IViewPreferencesNode valueAxisNode = properties.AddNode(settings.acSettings.AxisSettingsList[i].ToString(), 
          Properties.Resources.y_axis,
          valueAxesNodes, 
          () => new ControlAxisValue(settings, index, false, host),
          false);

        if ((bValueAxisAdded || bValueAxisRemoved) && i == settings.acSettings.AxisSettingsList.Count - 1)
        {
          selectedNode = valueAxisNode;
        }
        else if(propCallerSettings == settings.acSettings.AxisSettingsList[i])
        {
          selectedNode = valueAxisNode;
        }
      }

      //create items nodes
      if (bItemAdded)
        this.lastAddedItemSettings = settings.acSettings.ItemSettingsList[settings.acSettings.ItemSettingsList.Count - 1];
      // On the rebuild after an item removal the list keeps its current order.
      if (!bItemRemoved)
        settings.acSettings.ItemSettingsList.Sort((x, y) => x.DrawPosition.CompareTo(y.DrawPosition));


      List<IViewPreferencesNode> itemPropNodes = new List<IViewPreferencesNode>();
      for (int i = 0; i < settings.acSettings.ItemSettingsList.Count; i++)
      {
        bool bShowsPQU = false;
        CurveSettings curveSettings = settings.acSettings.ItemSettingsList[i] as CurveSettings;

        if (curveSettings != null)
        {
          if (curveSettings.IsPQU)
            bShowsPQU = true;
        }
        // Each item type builds its own preference node; bShowsPQU is true only for curves with
        // IsPQU set.
        IViewPreferencesNode itemNode = settings.acSettings.ItemSettingsList[i].CreatePropertiesNode(host, settings, bLicensed, bPQUView, bShowsPQU);
        if (itemNode == null)
          return;
        ItemCursorSettings curSettings = settings.acSettings.ItemSettingsList[i] as ItemCursorSettings;
        if ((curSettings == null) || !curSettings.IsInteractive)
          itemPropNodes.Add(itemNode);
        else
          // add it directly after main node
          properties.Nodes.Add(itemNode);

        // The checks below run in order, so a match on propCallerSettings overrides an added or
        // removed item match for the same rebuild.
        if (bItemAdded && this.lastAddedItemSettings == settings.acSettings.ItemSettingsList[i])
        {
          selectedNode = itemNode;
        }
        if (bItemRemoved)
        {
          if(settings.acSettings.ItemSettingsList[i] == itemToSelectAfterItemRemoval)
            selectedNode = itemNode;
        }
        if(propCallerSettings == settings.acSettings.ItemSettingsList[i])
        {
          selectedNode = itemNode;
        }
      }

      // The spectrum table node exists only in the PQU view and sits before the Items group.
      if (bPQUView)
        properties.AddNode(Properties.Resources.SpectrumTable, Properties.Resources.table, null, () => new ControlHarmonicTable(settings, false), false);

      // The Items group is created after the loop, so interactive cursors added directly to
      // properties.Nodes appear above it, and the remaining item nodes are moved under it here.
      IViewPreferencesNode iNode = properties.AddNode(Properties.Resources.Items, Properties.Resources.newItem, null, () => new UserControl(), false);
      foreach (IViewPreferencesNode node in itemPropNodes)
      {
        iNode.Nodes.Add(node);
      }
      if (bItemRemoved)
      {
        if (itemToSelectAfterItemRemoval == null)
          selectedNode = iNode;
      }
      if (parent != null)
        parent.CallPropertiesShown(mainNode);

      //actual tree
      propTree.ClearSelection();
      propTree.Nodes.Clear();//clear old nodes
      CreateNodes(propTree.Nodes, properties.Nodes);  //create new node

      propTree.ExpandAll();
      SelectNode(selectedNode);

      // All one-shot flags are reset so the next rebuild starts from a neutral state.
      bItemAdded = false;
      bValueAxisAdded = false;
      bBaseAxisAdded = false;
      bBaseAxisRemoved = false;
      bValueAxisRemoved = false;
      bItemRemoved = false;
      itemToSelectAfterItemRemoval = null;
    }

    /// <summary>
    /// Renames the selected tree node to the axis name held by its control; nothing changes when
    /// the node is not an axis node.
    /// </summary>
    public void UpdateAxisNameOfSelectedNode()
    {
      if (lastSelected == null) 
        return;

      IViewPreferencesNode node = lastSelected.Tag as IViewPreferencesNode;
      if (node == null) 
        return;
      
      string newName = GetAxisName(node);
      if (newName == null) 
        return;
      
      lastSelected.Text = newName;
    }

    /// <summary>
    /// Renames the selected tree node to "name (draw position)" of its item; nothing changes when
    /// the node is not an item node.
    /// </summary>
    public void UpdateItemNameOfSelectedNode()
    {
      if (lastSelected == null) 
        return;
      IViewPreferencesNode node = lastSelected.Tag as IViewPreferencesNode;
      if (node == null) 
        return;
      
      string newName = GetItemName(node);
      if (newName == null) 
        return;
      
      lastSelected.Text = newName;
    }

    /// <summary>
    /// Returns the axis name from a base or value axis control, or null for any other control.
    /// </summary>
    private string GetAxisName(IViewPreferencesNode prefNode)
    {
      ControlAxisBase baseController = prefNode.PreferencesControl as ControlAxisBase;
      if (baseController != null)
        return baseController.AxisName;
      ControlAxisValue valueController = prefNode.PreferencesControl as ControlAxisValue;
      if (valueController != null)
        return valueController.AxisName;
      return null;
    }

    private string GetItemName(IViewPreferencesNode prefNode)
    {
      IControlItem itemController = prefNode.PreferencesControl as IControlItem;
      if (itemController != null)
        return GetItemName(itemController.ItemSettings);
      return null;
    }

    /// <summary>
    /// Depth-first search over the whole tree for the node whose Tag is propNode; returns the first
    /// match or null.
    /// </summary>
    public Node GetNode(IViewPreferencesNode propNode)
    {
      return GetNode(propNode, propTree.Nodes);
    }

    private Node GetNode(IViewPreferencesNode propNode, NodeCollection nodes)
    {
      if(nodes == null || nodes.Count == 0)
        return null;
      foreach (Node node in nodes)
      {
        if (node.Tag == propNode) return node;
        Node child = GetNode(propNode, node.Nodes);
        if (child != null) return child;
      }
      return null;
    }

    public void SelectNode(IViewPreferencesNode propNode)
    {
      SelectNode(propNode, propTree.Nodes);
    }



    /// <summary>
    /// Depth-first like GetNode but selects the match; the return value lets the recursion stop at
    /// the first hit, and nothing changes when no node matches.
    /// </summary>
    private bool SelectNode(IViewPreferencesNode propNode, NodeCollection nodes)
    {
      if (nodes == null || nodes.Count == 0)
        return false;
      foreach (Node node in nodes)
      {
        if (node.Tag == propNode)
        {
          propTree.SelectedNode = node;
          return true;
        }
        if (SelectNode(propNode, node.Nodes))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Connected to Crownwood.DotNetMagic.Controls.TreeControl.AfterSelect
    /// </summary>
    private void propTree_AfterSelect(TreeControl tc, NodeEventArgs e)
    {
      // Saving must come before lastSelected is overwritten, otherwise the outgoing control's
      // values would be lost.
      SaveLastSelectedNode(); //save last selected node
      lastSelected = propTree.SelectedNode; //save selected node so that it can be saved when a new selection is made
      IViewPreferencesNode node = e.Node.Tag as IViewPreferencesNode;
      if (node == null)
      {
        rightPane.Panel1.Controls.Clear();
      }
      else
      {
        // The new control is added before the old ones are removed, and the removals always take
        // index 0, the front of the collection, where the earlier controls sit.
        rightPane.Panel1.SuspendLayout();

        node.PreferencesControl.Dock = DockStyle.Fill;
        rightPane.Panel1.Controls.Add(node.PreferencesControl);
        for (int n = 0; n < rightPane.Panel1.Controls.Count - 1; n++)
          rightPane.Panel1.Controls.RemoveAt(0);

        rightPane.Panel1.ResumeLayout();
      }
      // Controls implementing IViewPropertyControl2 are told when they are shown;
      // SaveLastSelectedNode tells them when they are left.
      IViewPropertyControl2 propControl2 = node.PreferencesControl as IViewPropertyControl2;
      if (propControl2 != null)
        propControl2.Selected();
    }

    #endregion

    #region ToolStrip
    /// <summary>
    /// Builds the menu items once; later calls return early because contextMenu is already set.
    /// Remove and Copy are not placed in any menu here but added on each right-click.
    /// </summary>
    private void InitToolStrip()
    {
      if (contextMenu == null)
      {
        contextMenu = new ContextMenuStrip();
      }
      else
        // we only need one menu for all trees
        return; 

      // Initialize the ToolStripMenuItem
      tsmiBaseAxes = new ToolStripMenuItem(Properties.Resources.AddBaseAxis, Properties.Resources.addXAxis);
      tsmiBaseAxes.Click += OnBaseAxisAdded;

      tsmiValueAxis = new ToolStripMenuItem(Properties.Resources.AddValueAxis, Properties.Resources.addYAxis);
      tsmiValueAxis.Click += OnValueAxisAdded;

      tsmiItems = new ToolStripMenuItem(Properties.Resources.AddItemPropForm, Properties.Resources.newItem);
      tsmiCurveAdded = new ToolStripMenuItem(Properties.Resources.AddItemCurvePropForm, Properties.Resources.small);
      tsmiCurveAdded.Click += OnCurveAdded;
      tsmiHarmonicsAdded = new ToolStripMenuItem(Properties.Resources.AddItemHarmonicsPropForm, Properties.Resources.smallPQU);
      tsmiHarmonicsAdded.Click += OnPQUCurveAdded;
      tsmiImageAdded = new ToolStripMenuItem(Properties.Resources.AddItemImagePropForm, Properties.Resources.newImage);
      tsmiImageAdded.Click += OnItemImageAdded;
      tsmiRegionAdded = new ToolStripMenuItem(Properties.Resources.AddItemRegion, Properties.Resources.regionImage);
      tsmiRegionAdded.Click += OnItemRegionAdded;
      tsmiCursorAdded = new ToolStripMenuItem(Properties.Resources.AddItemCursor, Properties.Resources.cursor_1);
      tsmiCursorAdded.Click += OnItemCursorAdded;
      tsmiXYPairAdded = new ToolStripMenuItem(Properties.Resources.AddItemXYPair, Properties.Resources.XYPair);
      tsmiXYPairAdded.Click += OnItemXYPairAdded;
      tsmiTextAdded = new ToolStripMenuItem(Properties.Resources.AddText, Properties.Resources.newText);
      tsmiTextAdded.Click += OnItemTextAdded;

      tsmiRemove = new ToolStripMenuItem(Properties.Resources.RemoveItem, Properties.Resources.remove_small);
      tsmiRemove.Click += OnItemRemove;

      tsmiCopy = new ToolStripMenuItem(Properties.Resources.CopyItem, Properties.Resources.copy);
      tsmiCopy.Click += OnItemCopy;

      // The Items submenu depends on the view: harmonics only in the PQU view, curves and XY pairs
      // only when licensed; image, region, cursor and text are always offered.
      if (bPQUView)
        tsmiItems.DropDownItems.Add(tsmiHarmonicsAdded);
      if (bLicensed)
      {
        tsmiItems.DropDownItems.Add(tsmiCurveAdded);
        tsmiItems.DropDownItems.Add(tsmiXYPairAdded);
      }
      tsmiItems.DropDownItems.Add(tsmiImageAdded);
      tsmiItems.DropDownItems.Add(tsmiRegionAdded);
      tsmiItems.DropDownItems.Add(tsmiCursorAdded);
      tsmiItems.DropDownItems.Add(tsmiTextAdded);
    }

    /// <summary>
    /// Returns at once when contextMenu is null, so a second call does nothing.
    /// </summary>
    private void DisposeToolstrip()
    {
      if (contextMenu == null)
        return;
      contextMenu.Dispose();
      contextMenu = null;

      if (tsmiItems != null)
        tsmiItems.Dispose();
      if (tsmiBaseAxes != null)
        tsmiBaseAxes.Dispose();
      if (tsmiValueAxis != null)
        tsmiValueAxis.Dispose();
      if (tsmiCurveAdded != null)
        tsmiCurveAdded.Dispose();
      if (tsmiHarmonicsAdded != null)
        tsmiHarmonicsAdded.Dispose();
      if (tsmiImageAdded != null)
        tsmiImageAdded.Dispose();
      if (tsmiRegionAdded != null)
        tsmiRegionAdded.Dispose();
      if (tsmiCursorAdded != null)
        tsmiCursorAdded.Dispose();
      if (tsmiXYPairAdded != null)
        tsmiXYPairAdded.Dispose();
      if (tsmiTextAdded != null)
        tsmiTextAdded.Dispose();
      if (tsmiRemove != null)
        tsmiRemove.Dispose();
      if (tsmiCopy != null)
        tsmiCopy.Dispose();
    }

    /// <summary>
    /// True only when the node has a child holding a base axis control, which in practice is the
    /// base axes group as long as it has at least one axis.
    /// </summary>
    private bool AllowAddBaseAxis(Node node)
    {
      foreach (Node childNode in node.Nodes)
      {
        IViewPreferencesNode prefNode = childNode.Tag as IViewPreferencesNode;
        if (prefNode != null && prefNode.PreferencesControl is ControlAxisBase)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Same test as AllowAddBaseAxis for value axis controls.
    /// </summary>
    private bool AllowAddValueAxis(Node node)
    {
      foreach (Node childNode in node.Nodes)
      {
        IViewPreferencesNode prefNode = childNode.Tag as IViewPreferencesNode;
        if (prefNode != null && prefNode.PreferencesControl is ControlAxisValue)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Matches the Items group by its localized label and by being top level.
    /// </summary>
    private bool AllowAddItem(Node node)
    {
      if (node.Text == Properties.Resources.Items && node.Parent == null)
        return true;
      return false;
    } 

    /// <summary>
    /// The menu is rebuilt on every right-click from the selected node: add entries for group
    /// nodes, then Copy and Remove depending on what the node holds; the menu is shown even when it
    /// has no entries.
    /// </summary>
    private void propTree_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right) //only to right click
      {
        contextMenu.Items.Clear();

        bool bCanItemBeCopied = false;
        bool bCanItemBeRemoved = false;

        if (propTree.SelectedNode != null)
        {
          IViewPreferencesNode prefNode = propTree.SelectedNode.Tag as IViewPreferencesNode;
          if (prefNode != null)
          {
            if (AllowAddBaseAxis(propTree.SelectedNode))
              contextMenu.Items.Add(tsmiBaseAxes);
            if (AllowAddValueAxis(propTree.SelectedNode))
              contextMenu.Items.Add(tsmiValueAxis);
            if (AllowAddItem(propTree.SelectedNode))
              contextMenu.Items.Add(tsmiItems);

            // Remove gets an axis label for axes and an item label for items; only items can be
            // copied.
            if (prefNode.PreferencesControl is ControlAxisBase)
            {
              tsmiRemove.Text = Properties.Resources.RemoveAxis;
              ControlAxisBase baseController = prefNode.PreferencesControl as ControlAxisBase;
              bCanItemBeRemoved = BaseAxisCanBeRemoved(baseController.BaseAxisIndex);
            }
            else if (prefNode.PreferencesControl is ControlAxisValue)
            {
              tsmiRemove.Text = Properties.Resources.RemoveAxis;
              ControlAxisValue valueController = prefNode.PreferencesControl as ControlAxisValue;
              bCanItemBeRemoved = ValueAxisCanBeRemoved(valueController.ValueAxisIndex);
            }
            else if (prefNode.PreferencesControl is ControlCurves
              || prefNode.PreferencesControl is ControlImage ||
              prefNode.PreferencesControl is ControlRegion ||
              prefNode.PreferencesControl is ControlCursor ||
              prefNode.PreferencesControl is ControlXYPair ||
              prefNode.PreferencesControl is ControlText)
            {
              tsmiRemove.Text = Properties.Resources.RemoveItem;
              bCanItemBeRemoved = bCanItemBeCopied = ItemCanBeRemoved(prefNode.PreferencesControl as IControlItem);
            }
          }
        }

        if (bCanItemBeCopied)
          contextMenu.Items.Add(tsmiCopy);
        if (bCanItemBeRemoved)
          contextMenu.Items.Add(tsmiRemove);
        contextMenu.Show(propTree.PointToScreen(e.Location));
      } //end button type
    }

    /// <summary>
    /// Delegates to AcManager, which decides from the item settings which base axis is the
    /// interactive marker axis.
    /// </summary>
    private bool IsInteractiveMarkerAxis(int baseAxisIndex)
    {
      return AcManager.IsInteractiveMarkerAxis(settings.acSettings, baseAxisIndex);
    }

    /// <summary>
    /// An axis is kept when any item uses it, when it is the last base axis, or when it is the
    /// interactive marker axis.
    /// </summary>
    private bool BaseAxisCanBeRemoved(int baseAxisIndex)
    {
      if (baseAxisIndex < 0 && baseAxisIndex >= settings.abSettings.AxisSettingsList.Count)
        return false;

      if (Manager.BaseAxisIsUsed(baseAxisIndex, settings.acSettings.ItemSettingsList))
        return false;

      return settings.abSettings.AxisSettingsList.Count > 1 && !IsInteractiveMarkerAxis(baseAxisIndex);
    }

    /// <summary>
    /// A value axis can be removed only when no item uses it and at least one other value axis
    /// remains.
    /// </summary>
    private bool ValueAxisCanBeRemoved(int valueAxisIndex)
    {
      if (valueAxisIndex < 0 && valueAxisIndex >= settings.acSettings.AxisSettingsList.Count)
        return false;

      if (Manager.ValueAxisIsUsed(valueAxisIndex, settings.acSettings.ItemSettingsList))
        return false; // used, so axis can't be removed

      return settings.acSettings.AxisSettingsList.Count > 1;
    }

    /// <summary>
    /// Every item can be removed except an interactive cursor.
    /// </summary>
    private bool ItemCanBeRemoved(IControlItem controlItem)
    {
      return !(controlItem is ControlCursor && (controlItem as ControlCursor).IsInteractive);
    }


    #endregion

    #region Events
    /// <summary>
    /// The visible control is saved first, then all preferences; any exception is caught and
    /// discarded.
    /// </summary>
    private void btApply_Click(object sender, EventArgs e)
    {
      try
      {
      SaveLastSelectedNode();
      properties.SavePreferences();
      }
      catch (Exception)
      {
        //ignored
      }
    }

    /// <summary>
    /// DialogResult is set even if saving threw, because btApply_Click catches the exception.
    /// </summary>
    private void btOk_Click(object sender, EventArgs e)
    {
      btApply_Click(sender, e);
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Cancels through IViewPreferences2; errors are discarded and the dialog still returns Cancel.
    /// </summary>
    private void btCancel_Click(object sender, EventArgs e)
    {
      try
      {
      settings = oldSettings;
      if (properties != null)
        ((IViewPreferences2)properties).CancelPreferences();
      }
        catch (Exception)
      { 
        //ignored
      }
      DialogResult = DialogResult.Cancel;
    }
    #endregion

    /// <summary>
    /// List sizes seen at the last tree build, compared by Refresh to tell which list shrank.
    /// </summary>
    private int oldBaseAxesCount, oldValueAxesCount, oldItemCount;

    /// <summary>
    /// Only one removal flag is set per call, checked in the order base axes, value axes, items;
    /// for example an old item count of 5 against a current count of 4 sets bItemRemoved. The tree
    /// is then rebuilt with propCallerSettings as a selection hint.
    /// </summary>
    public void Refresh(object propCallerSettings)
    {
      SaveLastSelectedNode();

      if (oldBaseAxesCount > settings.abSettings.AxisSettingsList.Count)
        bBaseAxisRemoved = true;
      else if (oldValueAxesCount > settings.acSettings.AxisSettingsList.Count)
        bValueAxisRemoved = true;
      else if (oldItemCount > settings.acSettings.ItemSettingsList.Count)
        bItemRemoved = true;

      Invalidate();
      GenerateTree(propCallerSettings);
    }

    /// <summary>
    /// The add and remove handlers call this overload, so their rebuilds pass no caller settings
    /// and rely on the flags for selection.
    /// </summary>
    public override void Refresh()
    {
      Refresh(null);
      base.Refresh();
    }

    /// <summary>
    /// Notifies the preferences through IViewPreferences2 before the base close handling; errors
    /// are ignored.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      try
      {
      if (properties != null)
        ((IViewPreferences2)properties).ClosePreferences();
      }
        catch (Exception)
      {
        //ignored
      }
      base.OnClosed(e);
    }

    /// <summary>
    /// Works only with exactly one selected node holding an item control; the settings are cloned
    /// and passed to the matching Add method with bCopy set, so the copy keeps the source's axes
    /// and gets a new name and draw position.
    /// </summary>
    private void OnItemCopy(Object sender, EventArgs e)
    {
      List<Node> nodes = propTree.SortedSelectedNodes;
      if (nodes.Count != 1) 
        return;
      IViewPreferencesNode prefNode = nodes[0].Tag as IViewPreferencesNode;
      if (prefNode == null) 
        return;

      IControlItem controlItem = prefNode.PreferencesControl as IControlItem;
      if (controlItem == null) 
        return;
      IItemSettings itemSettings = controlItem.ItemSettings;
      if (itemSettings == null) 
        return;

      // Curves are routed by IsPQU so that a harmonics curve is copied as a harmonics curve.
      if (itemSettings is CurveSettings)
      {
        if (!((CurveSettings)itemSettings).IsPQU)
          AddCurve(itemSettings.Clone() as CurveSettings, true);
        else
          AddPQUCurve(itemSettings.Clone() as CurveSettings, true);
      }
      else if (itemSettings is ItemImageSettings)
        AddImage(itemSettings.Clone() as ItemImageSettings, true);
      else if (itemSettings is ItemRegionSettings)
        AddRegion(itemSettings.Clone() as ItemRegionSettings, true);
      else if (itemSettings is ItemCursorSettings)
        AddCursor(itemSettings.Clone() as ItemCursorSettings, true);
      else if (itemSettings is ItemXYPairSettings)
        AddXYPair(itemSettings.Clone() as ItemXYPairSettings, true);
      else if (itemSettings is ItemTextSettings)
        AddText(itemSettings.Clone() as ItemTextSettings, true);
    }

    private void OnItemRemove(Object sender, EventArgs e)
    {
      RemoveSelectedItems();
    }

    /// <summary>
    /// Removes every selected axis or item, rebuilding the tree after each one; the result tells
    /// whether at least one entry was actually taken out of a settings list.
    /// </summary>
    private bool RemoveSelectedItems()
    {
      bool removed = false;
      bEnableSaveLastNode = false;
      itemToSelectAfterItemRemoval = null;
      // Nodes are handled last to first, so removing an axis does not shift the index of an axis
      // that is still waiting to be removed.
      List<Node> selectedNodes = new List<Node>(propTree.SortedSelectedNodes);
      selectedNodes.Reverse();
      foreach (Node node in selectedNodes)
      {
        IViewPreferencesNode prefNode = node.Tag as IViewPreferencesNode;
        if (prefNode != null)
        {
          if (prefNode.PreferencesControl is ControlAxisBase)
          {
            ControlAxisBase baseController = prefNode.PreferencesControl as ControlAxisBase;
            int index = baseController.BaseAxisIndex;

            // The control is disposed before its axis is removed from the list.
            baseController.Dispose();
            if (index >= 0 && index < settings.abSettings.AxisSettingsList.Count)
            {
              settings.abSettings.AxisSettingsList.RemoveAt(index);
              removed = true;
            }

            //shift the axis indices of the items after the removed axis
            BaseAxisIndexRemove(index);
          }
          else if (prefNode.PreferencesControl is ControlAxisValue)
          {
            ControlAxisValue valueController = prefNode.PreferencesControl as ControlAxisValue;
            int index = valueController.ValueAxisIndex;

            valueController.Dispose();
            if (index >= 0 && index < settings.acSettings.AxisSettingsList.Count)
            {
              settings.acSettings.AxisSettingsList.RemoveAt(index);
              removed = true;
            }

            //shift the axis indices of the items after the removed axis
            this.ValueAxisIndexRemove(index);
          }
          else if (prefNode.PreferencesControl is IControlItem)
          {
            IItemSettings itemSettings = (prefNode.PreferencesControl as IControlItem).ItemSettings;
            // The index is read before removal so that the neighbour to select next can be found
            // at the same position.
            int oldItemIndex = settings.acSettings.ItemSettingsList.IndexOf(itemSettings);
            settings.acSettings.ItemSettingsList.Remove(itemSettings);
            prefNode.PreferencesControl.Dispose();
            removed = true;
            // check which item should be selected, hide interactive marker when selected
            itemToSelectAfterItemRemoval = GetItemToSelectedAfterRemoval(oldItemIndex);
          }
          // Each node triggers its own rebuild, and Refresh detects the smaller list count and
          // sets the removal flag for it.
          Refresh();//update tree
        }
      }
      bEnableSaveLastNode = true;
      return removed;
    }

    /// <summary>
    /// Picks the item to select after removal, preferring the one before the removed index and
    /// skipping an interactive cursor. Example: after removing the item at index 2 from [A, Marker,
    /// B, C], the list is [A, Marker, C]; index 1 is the interactive marker, so index 0, A, is
    /// chosen.
    /// </summary>
    private IItemSettings GetItemToSelectedAfterRemoval(int oldItemIndex)
    {
      IItemSettings item = null;
      if (oldItemIndex - 1 >= 0)
      {
        item = settings.acSettings.ItemSettingsList[oldItemIndex - 1];

        // interactive marker should not be selected
        // try the item before it, else the next one
        ItemCursorSettings cursor = item as ItemCursorSettings;
        if (cursor != null && cursor.IsInteractive)
        {
          item = null;
          if (oldItemIndex - 2 >= 0 && oldItemIndex - 2 < settings.acSettings.ItemSettingsList.Count)
          {
            item = settings.acSettings.ItemSettingsList[oldItemIndex - 2];
          }
          else if (oldItemIndex >= 0 && oldItemIndex < settings.acSettings.ItemSettingsList.Count)
          {
            item = settings.acSettings.ItemSettingsList[oldItemIndex];
          }
        }
      }
      else if (oldItemIndex >= 0 && oldItemIndex < settings.acSettings.ItemSettingsList.Count)
      {
        item = settings.acSettings.ItemSettingsList[oldItemIndex];

        // interactive marker should not be selected
        // try next item
        ItemCursorSettings cursor = item as ItemCursorSettings;
        if (cursor != null && cursor.IsInteractive)
        {
          item = null;
          if (oldItemIndex + 1 >= 0 && oldItemIndex + 1 < settings.acSettings.ItemSettingsList.Count)
          {
            item = settings.acSettings.ItemSettingsList[oldItemIndex + 1];
          }
        }
      }
      
      return item;
    }

    /// <summary>
    /// Items on axes after the removed one move down by one; for example with axes 0, 1, 2 and axis
    /// 1 removed, an item on axis 2 moves to axis 1, while items on axis 0 or on the removed axis
    /// keep their index.
    /// </summary>
    private void BaseAxisIndexRemove(int removedIndex)
    {

      foreach (IItemSettings itemSettings in settings.acSettings.ItemSettingsList)
      {
        if (itemSettings.XAxis > removedIndex)
          itemSettings.XAxis -= 1; //lower the axis one index
      }
    }

    /// <summary>
    /// Same index shift as BaseAxisIndexRemove, applied to value axes.
    /// </summary>
    private void ValueAxisIndexRemove(int removedIndex)
    {
      foreach (IItemSettings itemSettings in settings.acSettings.ItemSettingsList)
      {
        if (itemSettings.YAxis > removedIndex)
          itemSettings.YAxis -= 1;
      }
    }

    /// <summary>
    /// When a click closes the drop-down while the cursor is over one of its items, closing is
    /// cancelled and the drop-down stays open.
    /// </summary>
    private void OnContextMenuStripClosing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
      {
        if ((sender as ToolStripDropDown).GetItemAt((sender as ToolStripDropDown).PointToClient(Cursor.Position)) != null)
          e.Cancel = true;
        else
          e.Cancel = false;
      }
    }

    /// <summary>
    /// The new axis receives the number Count + 1, and the flag makes GenerateTree select it as the
    /// last base axis.
    /// </summary>
    private void OnBaseAxisAdded(object sender, EventArgs e)
    {
      settings.abSettings.AxisSettingsList.Add(new AxisBaseSettings(settings.abSettings.AxisSettingsList.Count + 1, true));
      bBaseAxisAdded = true;
      Refresh();
    }

    /// <summary>
    /// Same as OnBaseAxisAdded for value axes.
    /// </summary>
    private void OnValueAxisAdded(object sender, EventArgs e)
    {
      settings.acSettings.AxisSettingsList.Add(new AxisValueSettings(settings.acSettings.AxisSettingsList.Count + 1));
      bValueAxisAdded = true;
      Refresh();
    }

    private void OnCurveAdded(object sender, EventArgs e)
    {
      AddCurve(null, false);
    }

    /// <summary>
    /// Colour index and draw position are computed before the curve is added to the list. A new
    /// curve also gets the last value axis and the interactive marker axis or a newly created base
    /// axis; a copy keeps the axes it was cloned with.
    /// </summary>
    private void AddCurve(CurveSettings baseSettings, bool bCopy)
    {
      int colorIndex = AcManager.UnusedCurveColorIndex(settings.acSettings, settings.resourceSettings);
      if (baseSettings == null)
      {
        baseSettings = CurveSettings.LoadFromRegistryWithAvailableName(colorIndex, false, settings.acSettings);
      }
      else
      {
        baseSettings.ColorIndex = colorIndex;
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemCurve), false);
      }

      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      bItemAdded = true;
      Refresh();
    }

    private void OnPQUCurveAdded(object sender, EventArgs e)
    {
      AddPQUCurve(null, false);
    }

    /// <summary>
    /// Like AddCurve with PQU names, except that a new harmonics curve also has BarsStartFromZero
    /// set; copies keep the source value.
    /// </summary>
    private void AddPQUCurve(CurveSettings baseSettings, bool bCopy)
    {
      int colorIndex = AcManager.UnusedCurveColorIndex(settings.acSettings, settings.resourceSettings);
      if (baseSettings == null)
      { 
        baseSettings = CurveSettings.LoadFromRegistryWithAvailableName(colorIndex, true, settings.acSettings);
      }
      else {
        baseSettings.ColorIndex = colorIndex;
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemCurve), true);
      };

      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.BarsStartFromZero = true;
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }

      settings.acSettings.ItemSettingsList.Add(baseSettings);
      bItemAdded = true;
      Refresh();
    }

    private void OnItemImageAdded(object sender, EventArgs e)
    {
      AddImage(null, false);
    }

    /// <summary>
    /// Unlike curves, the image is added to the list before its draw position is computed, so
    /// GetNextDrawPosition sees a list that already contains it. The same order is used for
    /// regions, cursors, XY pairs and text.
    /// </summary>
    private void AddImage(ItemImageSettings baseSettings, bool bCopy)
    {
      if (baseSettings == null)
        baseSettings = new ItemImageSettings(settings.acSettings);
      else
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemImage), false);
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      bItemAdded = true;
      Refresh();
    }

    private void OnItemRegionAdded(object sender, EventArgs e)
    {
      AddRegion(null, false);
    }

    private void AddRegion(ItemRegionSettings baseSettings, bool bCopy)
    {
      if (baseSettings == null)
        baseSettings =  new ItemRegionSettings(settings.acSettings);
      else
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemRegion), false);
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      bItemAdded = true;
      Refresh();
    }

    private void OnItemCursorAdded(object sender, EventArgs e)
    {
      AddCursor(null, false);
    }

    /// <summary>
    /// Cursors created from the menu are built with false as the second constructor argument.
    /// </summary>
    private void AddCursor(ItemCursorSettings baseSettings, bool bCopy)
    {
      if (baseSettings == null)
        baseSettings = new ItemCursorSettings(settings.acSettings, false);
      else
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemCursor), false);
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      bItemAdded = true;
      Refresh();
    }

    private void OnItemXYPairAdded(object sender, EventArgs e)
    {
      AddXYPair(null, false);
    }

    private void AddXYPair(ItemXYPairSettings baseSettings, bool bCopy)
    {
      if (baseSettings == null)
        baseSettings = new ItemXYPairSettings(settings.acSettings);
      else
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemXYPair), false);
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      bItemAdded = true;
      Refresh();
    }

    private void OnItemTextAdded(object sender, EventArgs e)
    {
      AddText(null, false);
    }

    private void AddText(ItemTextSettings baseSettings, bool bCopy)
    {
      if (baseSettings == null)
        baseSettings = new ItemTextSettings(settings.acSettings);
      else
        baseSettings.Name = AcManager.GetAvailableName(settings.acSettings, typeof(ItemText), false);
      settings.acSettings.ItemSettingsList.Add(baseSettings);
      baseSettings.DrawPosition = AcManager.GetNextDrawPosition(baseSettings, settings.acSettings.ItemSettingsList);
      if (!bCopy)
      {
        baseSettings.YAxis = GetFreeValueAxisSettings();
        baseSettings.XAxis = GetFreeBaseAxisSettings(true);
      }
      bItemAdded = true;
      Refresh();
    }

    /// <summary>
    /// Returns the index of the base axis a new item should use: the interactive marker axis if requested and present,
    /// otherwise a newly added base axis.
    /// </summary>
    /// <returns>The index of the base axis.</returns>
    private int GetFreeBaseAxisSettings(bool bInteractiveAxis)
    {
      AxisBaseSettings axisSettingToAdd = null;
      if (bInteractiveAxis)
      {
        int index = AcManager.GetInteractiveMarkerAxisIndex(settings.acSettings);
        if (index >= 0 && index < settings.abSettings.AxisSettingsList.Count)
          axisSettingToAdd = settings.abSettings.AxisSettingsList[index];
      }

      if (axisSettingToAdd == null) // add new
      {
        // For example with two base axes and no marker axis, a new axis is created with 3 and
        // index 2 is returned.
        axisSettingToAdd = new AxisBaseSettings(settings.abSettings.AxisSettingsList.Count + 1, false);
        settings.abSettings.AxisSettingsList.Add(axisSettingToAdd);
      }

      return settings.abSettings.AxisSettingsList.IndexOf(axisSettingToAdd);
    }

    /// <summary>
    /// Returns the index of the last value axis, creating one only when the list is empty; with
    /// three value axes the result is 2.
    /// </summary>
    private int GetFreeValueAxisSettings()
    {
      List<AxisValueSettings> axes = settings.acSettings.AxisSettingsList;
      if (axes.Count == 0)
      {
        AxisValueSettings newAxes = new AxisValueSettings(axes.Count + 1);
        axes.Add(newAxes);
      }
      return axes.Count - 1;
    }

    /// <summary>
    /// True when any item is a curve with IsPQU set.
    /// </summary>
    private bool PQUPresent
    {
      get
      {
        foreach (IItemSettings item in settings.acSettings.ItemSettingsList)
        {
          CurveSettings curveSettings = item as CurveSettings;
          if (curveSettings != null && curveSettings.IsPQU)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Releases designer components; the preference controls and menu items are released separately
    /// in ViewPropertiesForm_Disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.SplitContainer rightPane;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btOk;
    /// <summary>
    /// The tree is set to multi-select in InitializeComponent, which is why copy and removal read
    /// SortedSelectedNodes instead of SelectedNode.
    /// </summary>
    private Crownwood.DotNetMagic.Controls.TreeControl propTree;
    private System.Windows.Forms.Button btApply;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FDPropertiesForm));
      this.rightPane = new System.Windows.Forms.SplitContainer();
      this.btApply = new System.Windows.Forms.Button();
      this.btCancel = new System.Windows.Forms.Button();
      this.btOk = new System.Windows.Forms.Button();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.propTree = new Crownwood.DotNetMagic.Controls.TreeControl();
      ((System.ComponentModel.ISupportInitialize)(this.rightPane)).BeginInit();
      this.rightPane.Panel2.SuspendLayout();
      this.rightPane.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // rightPane
      // 
      this.rightPane.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.rightPane, "rightPane");
      this.rightPane.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.rightPane.Name = "rightPane";
      // 
      // rightPane.Panel1
      // 
      this.rightPane.Panel1.BackColor = System.Drawing.SystemColors.Control;
      // 
      // rightPane.Panel2
      // 
      this.rightPane.Panel2.Controls.Add(this.btApply);
      this.rightPane.Panel2.Controls.Add(this.btCancel);
      this.rightPane.Panel2.Controls.Add(this.btOk);
      // 
      // btApply
      // 
      resources.ApplyResources(this.btApply, "btApply");
      this.btApply.Name = "btApply";
      this.btApply.UseVisualStyleBackColor = true;
      this.btApply.Click += new System.EventHandler(this.btApply_Click);
      // 
      // btCancel
      // 
      resources.ApplyResources(this.btCancel, "btCancel");
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel.Name = "btCancel";
      this.btCancel.UseVisualStyleBackColor = true;
      this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
      // 
      // btOk
      // 
      resources.ApplyResources(this.btOk, "btOk");
      this.btOk.Name = "btOk";
      this.btOk.UseVisualStyleBackColor = true;
      this.btOk.Click += new System.EventHandler(this.btOk_Click);
      // 
      // splitContainer1
      // 
      this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.propTree);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.rightPane);
      // 
      // propTree
      // 
      this.propTree.AutoEdit = false;
      this.propTree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
      resources.ApplyResources(this.propTree, "propTree");
      this.propTree.FocusNode = null;
      this.propTree.HotBackColor = System.Drawing.Color.Empty;
      this.propTree.HotForeColor = System.Drawing.Color.Empty;
      this.propTree.LabelEdit = false;
      this.propTree.Name = "propTree";
      this.propTree.SelectedNode = null;
      this.propTree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
      this.propTree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.MultiSelect;
      this.propTree.SelectOnGotFocus = true;
      this.propTree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.propTree_AfterSelect);
      this.propTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.propTree_MouseUp);
      // 
      // FDPropertiesForm
      // 
      this.AcceptButton = this.btOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btCancel;
      this.Controls.Add(this.splitContainer1);
      this.Name = "FDPropertiesForm";
      this.rightPane.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.rightPane)).EndInit();
      this.rightPane.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
