/*
 * Shows the control libraries of a ControlLibraryStore as a tree of libraries, folders and
 * controls, and lets the user edit that tree while EditEnabled is on. Setting ControlLibraryStore
 * rebuilds every node from the store. After that, each edit changes both the library model and the
 * matching node in place, and each node's Tag holds the model item it shows. Edits mark the owning
 * library unsaved, which prefixes its node text with a marker, and raise Changed. The host given
 * to Init is passed to the drag-drop decoder and the properties dialog. Double-clicking or
 * dragging a control node hands it to the designer through ToolPicked, or through BeginDrag and
 * EndDrag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using LabelEditEventArgs = Crownwood.DotNetMagic.Controls.LabelEditEventArgs;
using qualelia.Client.View.Plr.Designer.Toolbox.Library.UI;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.Tree
{
    using LabelEditEventHandler = Crownwood.DotNetMagic.Controls.LabelEditEventHandler;

  internal class LibraryTreeView : UserControl
  {
    public delegate void ToolPickedHandler(ToolboxItem toolboxItem);

    /// <summary>
    /// Raised on a double-click of a control node, with a toolbox item built from that control.
    /// </summary>
    public event ToolPickedHandler ToolPicked;
    /// <summary>
    /// Raised with null event args after removals, drops, renames, property name changes, saves and
    /// closes.
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// BeginDrag fires just before DoDragDrop starts. EndDrag fires after it returns and carries
    /// the drag object's DragDropHandler.
    /// </summary>
    public event EventHandler BeginDrag;
    public event DragDropEventHandler EndDrag;

    private IViewHost3 host;
    private ControlLibraryStore controlLibraryStore;

    private bool editEnabled;

    private IContainer components = null;
    private TreeControl treecontrol;

    public ControlLibraryStore ControlLibraryStore
    {
      get => controlLibraryStore;
      // Assigning a store discards all nodes and rebuilds the tree. Assigning null leaves the old
      // nodes in place, because RefreshFromLibrary returns early.
      set
      {
        controlLibraryStore = value;
        RefreshFromLibrary();
      }
    }

    /// <summary>
    /// Switches label editing and rebuilds the context menus. Drag, drop and key handling read the
    /// flag on every event.
    /// </summary>
    public bool EditEnabled
    {
      get => editEnabled;
      set
      {
        // The flag must be stored before the menus are rebuilt, because both Create methods read
        // EditEnabled and return null while it is false.
        editEnabled = value;
        treecontrol.LabelEdit = value;
        treecontrol.ContextMenuNode = CreateContextMenuNode();
        treecontrol.ContextMenuSpace = CreateContextMenuSpace();
      }
    }

    public void ExpandAll()
    {
      treecontrol.ExpandAll();
    }

    /// <summary>
    /// The context menus are built here while EditEnabled is still false, so both are null until
    /// EditEnabled is set.
    /// </summary>
    public LibraryTreeView()
    {
      InitializeComponent();

      treecontrol.ContextMenuNode = CreateContextMenuNode();
      treecontrol.ContextMenuSpace = CreateContextMenuSpace();

      treecontrol.DoubleClick += TreecontrolOnDoubleClick;
    }

    public void Init(IViewHost3 host)
    {
      this.host = host;
    }

    /// <summary>
    /// Matching is by reference against node tags. If the item has no node, the selection is left
    /// unchanged.
    /// </summary>
    public void SelectItem(LibraryItem libraryItem)
    {
      var node = FindNode(libraryItem);
      if (node != null)
      {
        treecontrol.SelectedNode = node;
      }
    }

    private void RefreshFromLibrary()
    {
      if (controlLibraryStore == null) return;
      // Each library node gets its whole subtree before it is added. RefreshLibraryNode runs after
      // the add because it finds the node by searching the tree; it adds the unsaved marker when
      // Saved is false.
      treecontrol.Nodes.Clear();
      foreach (var controlLibrary in controlLibraryStore.LoadedControlLibraries)
      {
        var libraryNode = CreateControlLibraryNode(controlLibrary);
        CreateNodes(controlLibrary.Children, libraryNode.Nodes);
        treecontrol.Nodes.Add(libraryNode);
        RefreshLibraryNode(controlLibrary);
      }
    }

    private ContextMenuStrip CreateContextMenuNode()
    {
      if (!EditEnabled)
      {
        return null;
      }

      //show when only single node is selected
      bool empty = treecontrol.SelectedCount == 1;

      var controlSelected = treecontrol.SelectedNode?.Tag is LibraryControl;
      var libraryRootSelected = GetSelectedLibraries().Count == 1;

      //Some menu items can only be used when all selected items are removeable
      var allRemoveable = treecontrol.SortedSelectedNodes.Select(node => node?.Tag as LibraryItem).All(IsRemoveable);

      ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

      {
        //if library selected, add library actions
        if (libraryRootSelected)
        {
          contextMenuStrip.Items.Add(Resources.CloseLibrary, Resources.close_small, contextMenuCloseLibrary_Clicked);
          contextMenuStrip.Items.Add(Resources.SaveLibrary, Resources.save_Image, contextMenuSaveLibrary_Clicked);

          contextMenuStrip.Items.Add(new ToolStripSeparator());
        }
      }

      {
        //show when only single node is selected
        if (empty)
        {
          contextMenuStrip.Items.Add(Resources.NewFolder,
            Resources.NewFolderImage,
            contextMenuNewFolder_Clicked);

          //if not library root, add item specific actions
          if (!libraryRootSelected)
          {
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add(Resources.Rename, Resources.RenameImage, contextMenuRename_Clicked);
          }
        }
      }

      if (allRemoveable)
      {
        contextMenuStrip.Items.Add(Resources.Remove, Resources.Delete, contextMenuRemove_Clicked);
      }
      if (empty && controlSelected)
      {
        contextMenuStrip.Items.Add(new ToolStripSeparator());
        contextMenuStrip.Items.Add(Resources.Properties + "...", Resources.ShowProperties, contextMenuProperties_Clicked);
      }
      return contextMenuStrip;
    }

    /// <summary>
    /// Gets the selected library roots
    /// </summary>
    private ISet<ControlLibrary> GetSelectedLibraries()
    {
      // Each selected node is walked up to its library root, and the set drops duplicates. For
      // example, two controls from one library give a count of one.
      return new HashSet<ControlLibrary>(treecontrol.SortedSelectedNodes.Select(GetLibraryFromNode).Distinct());
    }

    /// <summary>
    /// This menu is for clicks on empty space. Its New Folder action targets the current selection,
    /// so it does nothing when nothing is selected.
    /// </summary>
    private ContextMenuStrip CreateContextMenuSpace()
    {
      if (!EditEnabled)
      {
        return null;
      }

      return new ContextMenuStrip
             {
               Items =
               {
                 {
                   Resources.NewFolder, Resources.NewFolderImage,
                   contextMenuNewFolder_Clicked
                 },
               }
             };
    }

    private Node FindNode(LibraryItem item)
    {
      return FindNodeInCollection(treecontrol.Nodes, item);
    }

    /// <summary>
    /// Depth-first search comparing tags by reference. It returns the first match in preorder, or
    /// null.
    /// </summary>
    private Node FindNodeInCollection(NodeCollection nodes, LibraryItem item)
    {
      foreach (Node node in nodes)
      {
        if (node.Tag == item)
        {
          return node;
        }

        Node foundNode = FindNodeInCollection(node.Nodes, item);

        if (foundNode != null)
        {
          return foundNode;
        }
      }

      return null;
    }

    private void CreateNodes(IList<LibraryItem> items, NodeCollection nodeCollection)
    {
      foreach (var item in items)
      {
        var node = CreateNode(item);
        if (item is LibraryFolder folder)
        {
          CreateNodes(folder.Children, node.Nodes);
        }

        nodeCollection.Add(node);
      }
    }

    private Node CreateNode(LibraryItem libraryItem)
    {
      // ControlLibrary must be tested before LibraryFolder. A library is also assignable to
      // LibraryFolder (DragDropControl uses it as a folder), so otherwise it would get a plain
      // folder node.
      if (libraryItem is ControlLibrary controlLibrary)
      {
        return CreateControlLibraryNode(controlLibrary);
      }

      if (libraryItem is LibraryFolder folder)
      {
        return CreateFolderNode(folder);
      }

      if (libraryItem is LibraryControl control)
      {
        return CreateControlNode(control);
      }

      // Other item types get a placeholder node with no Tag.
      return new Node { Text = "Unknown item"};
    }

    private static Node CreateControlLibraryNode(ControlLibrary controlLibrary)
    {
      var node = new Node
      {
        Text = controlLibrary.Name,
        Image = controlLibrary.Image,
        Tag = controlLibrary,
      };
      return node;
    }

    private static Node CreateFolderNode(LibraryFolder folder)
    {
      var node = new Node
                 {
                   Text = folder.Name,
                   Tag = folder,
                   Image = Resources.FolderClosed,
                 };
      return node;
    }

    private static Node CreateControlNode(LibraryControl control)
    {
      var node = new Node
      {
        Text = control.Name,
        Image = control.Image,
        Tag = control
      };
      return node;
    }

    private void RemoveSelection()
    {
      if (treecontrol.SelectedCount == 0)
      {
        return;
      }

      // don't remove anything if the selection contains items which are not removeable
      if (!treecontrol.SortedSelectedNodes.Select(node => (LibraryItem)node.Tag).All(IsRemoveable))
      {
        return;
      }

      // The single-item prompt names the focused node; for several items the prompt shows the
      // count instead.
      string name = (treecontrol.SelectedNode?.Tag as LibraryItem)?.Name ?? string.Empty;
      var message = treecontrol.SelectedCount == 1 ? string.Format(Resources.ConfirmDeleteLibraryControl, name)
                                             : string.Format(Resources.ConfirmDeleteLibraryControls, treecontrol.SelectedCount);
      if (MessageBox.Show(this, message, Resources.ConfirmDeleteLibraryControlTitle,
          MessageBoxButtons.YesNo) != DialogResult.Yes)
      {
        return;
      }

      // Libraries are marked unsaved before the nodes are detached, because GetSelectedLibraries
      // walks up from nodes that are still in the tree.
      foreach (var library in GetSelectedLibraries())
      {
        MarkLibraryChanged(library);
      }

      foreach (Node node in treecontrol.SelectedNodes)
      {
        if (node.Tag is LibraryItem libraryItem)
        {
          // The owning library is found through node.Parent, so this lookup is done before the
          // node is removed from its parent collection.
          GetLibraryFromNode(node)?.RemoveItem(libraryItem);
        }

        node.ParentNodes.Remove(node);
      }
      Changed?.Invoke(this, null);
    }

    private bool IsRemoveable(LibraryItem libraryItem)
    {
      // Only library roots are protected. Folders, controls and null all count as removable.
      return !(libraryItem is ControlLibrary);
    }

    private void RenameSelection()
    {
      Node node = treecontrol.SelectedNode;

      var item = node?.Tag as LibraryItem;
      if (item == null)
      {
        return;
      }

      if (item is ControlLibrary)
      {
        //a library should not be renamed
        return;
      }

      // This only starts editing; AfterLabelEdit validates and applies the new name.
      node.BeginEdit();
    }

    private void DragDropIntoNode(DragEventArgs e, Node parentNode)
    {
      if (!EditEnabled)
      {
        return;
      }

      // A drop carrying any .qpanellib file is handled only as library loading, and its other data
      // is ignored. Otherwise it is treated as a control drop onto parentNode, which is null for
      // empty space.
      if (GetDragDroppedFiles(e).Any())
      {
        DragDropFile(e);
        return;
      }

      DragDropControl(e, parentNode);
    }

    private List<string> GetDragDroppedFiles(DragEventArgs dragEventArgs)
    {
      string[] data = (string[]) dragEventArgs.Data.GetData(DataFormats.FileDrop);
      if (data == null) return new List<string>();
      // The extension comparison is exact and case-sensitive, so a file ending in ".QPANELLIB" is
      // ignored.
      return data.Where(file => Path.GetExtension(file) == ".qpanellib").ToList();
    }

    private void DragDropFile(DragEventArgs dragEventArgs)
    {
      foreach (var file in GetDragDroppedFiles(dragEventArgs))
      {
        var loadedControlLibrary = controlLibraryStore.Load(file);
        // If the store returns a library instance that already has a node, this file adds no node.
        if (FindNode(loadedControlLibrary) != null)
        {
          continue;
        }
        var newLibraryNode = CreateNode(loadedControlLibrary);
        CreateNodes(loadedControlLibrary.Children, newLibraryNode.Nodes);
        treecontrol.Nodes.Add(newLibraryNode);
      }
      Changed?.Invoke(this, null);
    }

    private void DragDropControl(DragEventArgs e, Node parentNode)
    {

      // A drop on a control node goes into that node's parent folder. Example: dropping on control
      // C in folder F of library L gives parentFolder F. Dropping on L itself gives L, since a
      // library is a folder.
      var parentFolder = parentNode?.Tag as LibraryFolder;
      if (parentFolder == null)
      {
        parentNode = parentNode?.Parent;
        parentFolder = parentNode?.Tag as LibraryFolder;
      }

      // Only a drop on empty space reaches this branch. It creates a new library, adds its node,
      // and then finds that node again as the drop target.
      if (parentNode == null)
      {
        //new control library
        var controlLibrary = controlLibraryStore.NewLibrary();
        treecontrol.Nodes.Add(CreateControlLibraryNode(controlLibrary));
        RefreshLibraryNode(controlLibrary);
        parentFolder = controlLibrary;
        parentNode = FindNode(parentFolder);
      }

      // This is reached when the parent of the hovered non-folder node is not a folder either;
      // nothing is added.
      if (parentFolder == null)
      {
        return;
      }

      DragDropDecoder dragDropDecoder = new DragDropDecoder(host);

      // The decoder builds the LibraryControl from the drag data with the help of the host.
      LibraryControl libraryControl = dragDropDecoder.GetControlLibraryItem(e);

      parentFolder.Add(libraryControl);
      Node newNode = CreateControlNode(libraryControl);
      if (parentNode != null)
      {
        parentNode.Nodes.Add(newNode);
      }
      else
      {
        treecontrol.Nodes.Add(newNode);
      }
      
      // The new node becomes the sole selection.
      treecontrol.DeselectAll();
      newNode.Select();
      var library = GetLibraryFromNode(newNode);
      if (library != null)
      {
        MarkLibraryChanged(library);
      }
      Changed?.Invoke(this, null);
    }

    /// <summary>
    /// Walks up the parents until it reaches a node tagged ControlLibrary. It returns null for null
    /// input or for a node with no library ancestor.
    /// </summary>
    private static ControlLibrary GetLibraryFromNode(Node selected)
    {
      Node node = selected;
      while (node != null)
      {
        if (node.Tag is ControlLibrary)
        {
          break;
        }

        node = node.Parent;
      }

      return node?.Tag as ControlLibrary;
    }

    private void RefreshLibraryNode(ControlLibrary controlLibrary)
    {
      // Does nothing when the library has no node yet, so callers run it after adding the node.
      // Example: a library "Pumps" with Saved false shows the UnsavedLibrary text, a space, then
      // "Pumps".
      Node node = FindNode(controlLibrary);
      if (node == null) return;
      string saved = controlLibrary.Saved ? string.Empty : Resources.UnsavedLibrary + " ";
      node.Text = saved + controlLibrary.Name;
    }

    private void MarkLibraryChanged(ControlLibrary controlLibrary)
    {
      if (controlLibrary == null) return;

      controlLibrary.Saved = false;
      RefreshLibraryNode(controlLibrary);
    }

    private void treecontrol_DragEnter(object sender, DragEventArgs e)
    {
      // File drops get their effect in DragOver; here the effect is raised only for control data.
      if (!EditEnabled)
      {
        return;
      }
      DragDropDecoder dragDropDecoder = new DragDropDecoder(host);

      if (e.Effect != e.AllowedEffect
          && dragDropDecoder.ControlsInDragDrop(e))
      {
        e.Effect = e.AllowedEffect;
      }
    }

    private void treecontrol_DragOver(object sender, DragEventArgs e)
    {
      // Unlike DragEnter, this does not check EditEnabled; DragDropIntoNode checks it when the
      // drop lands.
      DragDropDecoder dragDropDecoder = new DragDropDecoder(host);

      if (e.Effect != e.AllowedEffect
          && dragDropDecoder.ControlsInDragDrop(e))
      {
        e.Effect = e.AllowedEffect;
      }

      if (e.Effect != e.AllowedEffect && GetDragDroppedFiles(e).Any())
      {
        e.Effect = e.AllowedEffect;
      }
    }

    private void treecontrol_NodeDrag(TreeControl tc, StartDragEventArgs e)
    {
      // Only control nodes start a drag; library and folder nodes cannot be dragged out.
      if (!(e.Node?.Tag is LibraryControl item))
      {
        return;
      }

      LibraryToolboxItem dragInfo = new LibraryToolboxItem();
      dragInfo.DisplayName = item.Name;
      dragInfo.Company = "qualelia AG";
      dragInfo.Control = item.Control;

      BeginDrag?.Invoke(this, null);

      LibraryToolboxItemDragObject data = new LibraryToolboxItemDragObject(dragInfo);
      // DoDragDrop blocks until the drop completes, so EndDrag below sees the handler as it is
      // after the drop.
      DoDragDrop(new DataObject(data), DragDropEffects.Copy);

      EndDrag?.Invoke(this, data.DragDropHandler);
    }

    private void treecontrol_AfterSelectionChanged(object sender, EventArgs e)
    {
      // The node menu depends on what is selected, so it is rebuilt on every selection change.
      // While editing is off this yields null.
      treecontrol.ContextMenuNode = CreateContextMenuNode();
    }

    private void contextMenuNewFolder_Clicked(object sender, EventArgs e)
    {
      // The target is the selected folder or library itself. Failing that, it is the parent of the
      // selected item as reported by that item's library. As a last fallback it is the selected
      // library.
      var parent = treecontrol.SelectedNode?.Tag as LibraryFolder;
      if (parent == null)
      {
        parent = GetLibraryFromNode(treecontrol.SelectedNode)?.GetParent(treecontrol.SelectedNode?.Tag as LibraryItem);
      }
      if (parent == null)
      {
        //root of library
        parent = treecontrol.SelectedNode?.Tag as ControlLibrary;
      }
      if (parent == null)
      {
        return;
      }

      var folder = new LibraryFolder { Name = Resources.NewFolder };
      parent.Add(folder);

      var node = CreateFolderNode(folder);
      // The node for the model parent is looked up. If it has none, the folder node is placed at
      // the top level.
      var parentNode = FindNode(parent);

      if (parentNode != null)
      {
        parentNode.Expand();
        parentNode.Nodes.Add(node);
      }
      else
      {
        treecontrol.Nodes.Add(node);
      }
      // The selection is cleared and the new folder goes straight into label editing, so its
      // default name can be typed over.
      treecontrol.DeselectAll();
      node.BeginEdit();
    }

    private void contextMenuProperties_Clicked(object sender, EventArgs e)
    {
      var node = treecontrol.SelectedNode;
      if (!(node?.Tag is LibraryControl control))
      {
        return;
      }

      ControlLibraryItemPropertiesForm dialog = new ControlLibraryItemPropertiesForm(host, control);
      dialog.ShowDialog(this);
      // Only a rename is detected after the dialog closes. The node text is compared with
      // control.Name, and only a difference marks the library unsaved and raises Changed.
      if (node.Text == control.Name)
      {
        //if name not changed, return
        return;
      }
      var controlLibrary = GetLibraryFromNode(node);
      MarkLibraryChanged(controlLibrary);
      node.Text = control.Name;
      Changed?.Invoke(this, null);
    }

    private void contextMenuRemove_Clicked(object sender, EventArgs e)
    {
      RemoveSelection();
    }

    private void contextMenuRename_Clicked(object sender, EventArgs e)
    {
      RenameSelection();
    }

    private void treecontrol_KeyUp(object sender, KeyEventArgs e)
    {
      if (!EditEnabled)
      {
        return;
      }

      // Delete removes the selection and F2 renames it, both only while editing is enabled.
      if (e.KeyCode == Keys.Delete)
      {
        RemoveSelection();
      }

      if (e.KeyCode == Keys.F2)
      {
        RenameSelection();
      }
    }

    private void treecontrol_NodeDragDrop(TreeControl tc, Node n, DragEventArgs e)
    {
      DragDropIntoNode(e, n);
    }

    private void treecontrol_ClientDragDrop(object sender, DragEventArgs e)
    {
      DragDropIntoNode(e, null);
    }

    private void treecontrol_NodeDragOver(TreeControl tc, Node n, DragEventArgs e)
    {
      // The node under the pointer becomes the single selection while a drag passes over it.
      tc.DeselectAll();
      n.Select();
    }

    private void treecontrol_BeforeLabelEdit(TreeControl tc, LabelEditEventArgs e)
    {
      //library nodes may carry an unsaved marker, so edit the plain name
      if (e.Node?.Tag is ControlLibrary item)
      {
        e.Label = item.Name;
      }
    }

    private void treecontrol_AfterLabelEdit(TreeControl tc, LabelEditEventArgs e)
    {
      var item = e.Node?.Tag as LibraryItem;
      // An empty or whitespace label cancels the edit and keeps the old text. For a library node,
      // ReplaceShortFileNameInPath also updates the library's file path with the new name.
      if (item != null && !string.IsNullOrWhiteSpace(e.Label))
      {
        item.Name = e.Label;

        var control = e.Node?.Tag as ControlLibrary;
        control?.ReplaceShortFileNameInPath(item.Name);

        var controlLibrary = GetLibraryFromNode(e.Node);

        RefreshLibraryNode(controlLibrary);
        MarkLibraryChanged(controlLibrary);
        Changed?.Invoke(this, null);
        if (e.Node.Tag == controlLibrary)
        {
          //keep the refreshed text of library nodes
          e.Label = e.Node.Text;
        }

        treecontrol.Refresh();
      }
      else
      {
        e.Cancel = true;
      }
    }

    private void TreecontrolOnDoubleClick(object sender, EventArgs eventArgs)
    {
      // Non-control nodes are ignored. For a control, this builds the same kind of toolbox item as
      // a drag start and hands it to ToolPicked.
      if (!(treecontrol?.SelectedNode?.Tag is LibraryControl item))
      {
        return;
      }
      ToolboxItem toolboxItem = new LibraryToolboxItem() { DisplayName = item.Name, Company = "qualelia AG", Control = item.Control };
      ToolPicked?.Invoke(toolboxItem);
    }

    private void contextMenuSaveLibrary_Clicked(object sender, EventArgs e)
    {
      var libraryNodes = GetSelectedLibraries();
      // Saving needs the selection to lie in exactly one library. The node is refreshed after
      // SaveAs so the unsaved marker matches the library's Saved flag.
      if (libraryNodes.Count != 1) return;

      controlLibraryStore.SaveAs(libraryNodes.First());
      RefreshLibraryNode(libraryNodes.First());
      Changed?.Invoke(this, null);
    }

    private void contextMenuCloseLibrary_Clicked(object sender, EventArgs e)
    {
      foreach (var library in GetSelectedLibraries())
      {
        // A library with unsaved changes is closed only if the user answers Yes. Changed is raised
        // even when every close is declined.
        if (!library.Saved && MessageBox.Show(this, string.Format(Resources.LibraryCloseWithChanges, library.Name), Resources.LibraryCloseWithChangesTitle,
            MessageBoxButtons.YesNo) != DialogResult.Yes)
        { 
          continue;
        }

        controlLibraryStore.Close(library);
        treecontrol.Nodes.Remove(FindNode(library));
      }
  
      Changed?.Invoke(this, null);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// treecontrol exists only after this runs, so the constructor calls it first. It also wires
    /// all of the tree's drag, label edit, selection and key events.
    /// </summary>
    private void InitializeComponent()
    {
      this.treecontrol = new TreeControl();
      this.SuspendLayout();
      // 
      // treecontrol
      // 
      this.treecontrol.AllowDrop = true;
      this.treecontrol.Dock = DockStyle.Fill;
      this.treecontrol.FocusNode = null;
      this.treecontrol.HideLineNodes = null;
      this.treecontrol.HotBackColor = Color.Empty;
      this.treecontrol.HotForeColor = Color.Empty;
      this.treecontrol.HotTrack = false;
      this.treecontrol.LabelEdit = false;
      this.treecontrol.Location = new Point(0, 0);
      this.treecontrol.Name = "treecontrol";
      this.treecontrol.SelectedNode = null;
      this.treecontrol.SelectedNoFocusBackColor = SystemColors.Control;
      this.treecontrol.SelectOnGotFocus = true;
      this.treecontrol.Size = new Size(150, 150);
      this.treecontrol.TabIndex = 0;
      this.treecontrol.Text = "treeControl1";
      this.treecontrol.ClientDragDrop += new DragEventHandler(this.treecontrol_ClientDragDrop);
      this.treecontrol.NodeDragOver += new NodeDragDropEventHandler(this.treecontrol_NodeDragOver);
      this.treecontrol.NodeDragDrop += new NodeDragDropEventHandler(this.treecontrol_NodeDragDrop);
      this.treecontrol.NodeDrag += new StartDragEventHandler(this.treecontrol_NodeDrag);
      this.treecontrol.BeforeLabelEdit += new LabelEditEventHandler(this.treecontrol_BeforeLabelEdit);
      this.treecontrol.AfterLabelEdit += new LabelEditEventHandler(this.treecontrol_AfterLabelEdit);
      this.treecontrol.AfterSelectionChanged += new EventHandler(this.treecontrol_AfterSelectionChanged);
      this.treecontrol.DragEnter += new DragEventHandler(this.treecontrol_DragEnter);
      this.treecontrol.DragOver += new DragEventHandler(this.treecontrol_DragOver);
      this.treecontrol.KeyUp += new KeyEventHandler(this.treecontrol_KeyUp);
      // 
      // LibraryTreeView
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.treecontrol);
      this.Name = "LibraryTreeView";
      this.ResumeLayout(false);
    }
  }
}
