/*
 * Shows an OPC UA server configuration as a tree and edits that configuration through the tree.
 * RebuildTree clears all nodes and regenerates them from the Configuration and IoConfig
 * properties: a root built from iocaoe.iocac, a modules folder filled from the I/O configuration's
 * modules and signals, a write-tags folder built from configuration.iocv with blue "add"
 * placeholder nodes, and one gray node per unit in configuration.iocw. Each node carries the
 * element it shows in Tag, or a placeholder string for add nodes. Most nodes carry the element's
 * iokc or a SignalId as Key, and the later lookups through GetNodeFromKey depend on that key. Add,
 * remove, paste, drop and assign change the configuration objects first, then rebuild the tree and
 * reselect a node by its key. Copy keeps an XML snapshot in the control for a later paste.
 */
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls.Tree;
using Opc.Ua;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Node = Crownwood.DotNetMagic.Controls.Node;

/// <summary>
/// Tree control showing the OPC UA server configuration:
/// the exported modules with their signals and the write tags.
/// </summary>
public class OpcUaServerTreeControl : TreeControl
{
    #region Members

    /// <summary>
    /// The context menu is rebuilt on each right click in OnMouseUp from the five menu items below,
    /// so it only holds the items that fit the clicked element.
    /// </summary>
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem addMenuItem;
    private ToolStripMenuItem removeMenuItem;
    private ToolStripMenuItem copyMenuItem;
    private ToolStripMenuItem pasteMenuItem;
    private ToolStripMenuItem assignMenuItem;

    private ImageList imageList;
    private List<Node> nodeList;
    /// <summary>
    /// These are the Tag strings of the blue add placeholder nodes. OnAfterSelect recognizes them,
    /// and RemoveSelected relies on both of them starting with "Add" so that it never selects such
    /// a node.
    /// </summary>
    private readonly string addWriteTagKey;
    private readonly string addSignalTagKey;
    /// <summary>
    /// These are image indexes into the strip that the constructor appends after the signal images,
    /// so they shift with the signal image count. With 20 signal images, the four values are 20,
    /// 21, 22 and 23.
    /// </summary>
    private static readonly int FolderClosedImage = SignalTreeImageList.List.Images.Count;
    private static readonly int FolderOpenImage = SignalTreeImageList.List.Images.Count + 1;
    private static readonly int ValueImage = SignalTreeImageList.List.Images.Count + 2;
    private static readonly int ChannelImage = SignalTreeImageList.List.Images.Count + 3;
    /// <summary>
    /// In the shown code, this helper is used only while check marks are restored in
    /// RestoreCheckedSignals.
    /// </summary>
    private iomj checkHelper;

    /// <summary>
    /// OPC UA server configuration shown in the tree
    /// </summary>
    private iocaoe configuration;

    /// <summary>
    /// I/O configuration providing the modules and interfaces
    /// </summary>
    private iocagx ioConfig;

    /// <summary>
    /// Folder element holding the exported modules
    /// </summary>
    private iocanw modulesFolder;

    /// <summary>
    /// Holds the XML snapshot that iols produces in CopySelected. A non-null value means a paste
    /// source exists (see HasCopiedElement).
    /// </summary>
    private XmlElement copiedElement;

    /// <summary>
    /// If the copied element contains stuff, copiedType shows, what type it has
    /// </summary>
    private Type copiedType;

    #endregion

    #region Constructor
    /// <summary>
    /// Expand and collapse events are wired to swap folder icons, and drag events are wired to
    /// signal drops. Labels cannot be edited in place.
    /// </summary>
    public OpcUaServerTreeControl()
    {
        AllowDrop = true;

        CheckStates = CheckStates.TwoStateCheck;
        PathSeparator = "^";

        AfterExpand += OnExpandedChanged;
        AfterCollapse += OnExpandedChanged;

        NodeDragOver += OnNodeDragOver;
        NodeDragDrop += OnNodeDragDrop;

        LabelEdit = false;

        this.addWriteTagKey = "AddWriteCollTag";
        this.addSignalTagKey = "AddSignalTag";

        // The control's image list holds the signal images followed by the resource strip, which
        // is what the static image index fields count on.
        imageList = new ImageList();
        imageList.TransparentColor = Color.Magenta;

        // Add all the signal images
        foreach (Image image in SignalTreeImageList.List.Images)
        {
            imageList.Images.Add(image);
        }

        // Add opc ua specific images
        imageList.Images.AddStrip(IOManagerResources.iomayg);

        //set not a module
        copiedElement = null;
        copiedType = null;

        ImageList = imageList;

        checkHelper = new iomj(this);

        //build context menu
        nodeList = new List<Node>();
        contextMenu = new ContextMenuStrip();
        
        // The click handlers are bound once here. OnMouseUp only decides which items appear, and
        // it overwrites the Copy, Paste and Add texts with localized strings.
        addMenuItem = new ToolStripMenuItem(IOManagerResources.iomm, null, OnAddClick);
        removeMenuItem = new ToolStripMenuItem(IOManagerResources.iomjv, IOManagerResources.iomatd, RemoveSelected);
        copyMenuItem = new ToolStripMenuItem(IOManagerResources.iomhu, IOManagerResources.iomhv, CopySelected);
        pasteMenuItem = new ToolStripMenuItem(IOManagerResources.iomanx, IOManagerResources.iomany, PasteCopied);
        assignMenuItem = new ToolStripMenuItem(IOManagerResources.iomagh, IOManagerResources.iomaba, AssignToModules);
    }

    /// <summary>
    /// Only the image list created in the constructor is released here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (imageList != null)
            {
                imageList.Dispose();
            }
        }

        base.Dispose(disposing);
    }
    #endregion

    #region Configuration
    /// <summary>
    /// Setting this property always rebuilds the whole tree, even when the same object is assigned
    /// again, so an assignment also acts as a full refresh.
    /// </summary>
    public iocaoe Configuration
    {
        get
        {
            return configuration;
        }

        set
        {
            configuration = value;
            RebuildTree();
        }
    }

    /// <summary>
    /// Assigning a different object rebuilds everything. Assigning the same object again only
    /// regenerates the module subtree through UpdateModules, and leaves the write tags and units as
    /// they are.
    /// </summary>
    public iocagx IoConfig
    {
        get
        {
            return ioConfig;
        }

        set
        {
            if (ioConfig != value)
            {
                ioConfig = value;
                RebuildTree();
            }
            else
            {
                //keep configuration but update gui
                UpdateModules();
            }
        }
    }
    #endregion

    #region Tree building
    /// <summary>
    /// Discards all nodes and regenerates them. When configuration is null, the tree stays empty
    /// and the saved checks and expansion are not reapplied. modulesFolder is replaced on every
    /// call, and UpdateModules later finds its node again by the folder's iokc key.
    /// </summary>
    public void RebuildTree()
    {
        // The expanded state is captured before Nodes.Clear and reapplied at the end, so a rebuild
        // keeps the user's view as far as the new nodes match the old ones.
        List<string> savedExpandedNodes = global::iomi.ioma(this);

        //save checked nodes
        List<SignalId> selectIds = new List<SignalId>();
        // Check marks are read only from leaf nodes keyed by a SignalId. They are collected here
        // and reapplied by key once the new nodes exist.
        CollectCheckedSignals(Nodes, selectIds);

        SelectedNode = null;
        Nodes.Clear();

        if (configuration == null)
        {
            return;
        }

        iocanw rootElement = new iocanw(iocaoe.iocac);
        rootElement.ioca(configuration.iocx, true);

        Node nodeItem = new Node(rootElement.Name, FolderClosedImage);
        nodeItem.Key = rootElement.iokc;
        nodeItem.Tag = rootElement;
        nodeItem.CheckStates = NodeCheckStates.None;
        Nodes.Add(nodeItem);
        AddChildNodes(nodeItem, rootElement);

        modulesFolder = new iocanw(rootElement, "Modules", 3u, "", (ushort)3);
        modulesFolder.ioca(configuration.iocx, true);

        // Module and signal nodes are checkable only when configuration.iocc is false.
        Node nodeModules = AddNode(nodeItem, modulesFolder, modulesFolder.iokc, -1, !configuration.iocc);
        AddModuleNodes(nodeModules);

        iocanx writeTags = new iocanx(rootElement);
        writeTags.ioca(configuration.iocx, true);

        Node nodeWriteTags = AddNode(nodeItem, writeTags, writeTags.iokc);
        AddWriteTagNodes(writeTags, nodeWriteTags);

        nodeItem.Expand();

        // Collect identifiers
        List<string> identifiers = new List<string>();
        identifiers.Add("urn:qualelia:cytaRio");
        identifiers.Add("urn:qualelia:cytaRio:hostname");

        foreach (iocaoc unit in configuration.iocw)
        {
            unit.ioca((ushort)(1 + identifiers.Count));
            if (unit.iocac != null)
            {
                identifiers.AddRange(unit.iocac);
            }
            
            // Unit nodes have no key and are drawn gray, so GetNodeFromKey cannot find them, and
            // RemoveSelected cannot reselect them after a rebuild.
            Node nodeUnit = new Node(unit.Name, FolderClosedImage);
            nodeUnit.Key = null;
            nodeUnit.Tag = unit;
            nodeUnit.ForeColor = Color.DarkGray;
            nodeUnit.CheckStates = NodeCheckStates.None;
            Nodes.Add(nodeUnit);

            AddChildNodes(nodeUnit, unit);
        }

        //check all nodes that were checked some time earlier
        RestoreCheckedSignals(selectIds);

        //restore expanded nodes
        global::iomi.ioma(this, savedExpandedNodes);
    }

    /// <summary>
    /// Mirrors the element hierarchy under iocf recursively, creating one node per child with the
    /// child's iokc as key. A null element, or one without iocf, adds nothing.
    /// </summary>
    private void AddChildNodes(Node parentNode, iocanv element)
    {
        if (element == null || element.iocf == null) return;

        foreach (iocanv child in element.iocf)
        {
            var childNode = AddNode(parentNode, child, child.iokc);
            AddChildNodes(childNode, child);
        }
    }

    /// <summary>
    /// Builds one folder per module returned by ioccq. Structured modules get a Digital folder with
    /// one subfolder per connector, and all other modules get an Analog folder and a Digital
    /// folder. Does nothing before RebuildTree has set modulesFolder.
    /// </summary>
    private void AddModuleNodes(Node nodeAdd)
    {
        if (modulesFolder == null) return;
        bool readOnly = configuration.iocc;

        foreach (CModule module in ioConfig.ioccq(false, Array.Empty<int>()).Modules)
        {
            iocanw moduleFolder = new iocanw(modulesFolder, iocanw.ioca(module), (uint)module.ModuleNr, "", (ushort)3);
            moduleFolder.ioca(configuration.iocx, module);
            Node nodeModule = AddNode(nodeAdd, moduleFolder, moduleFolder.iokc, module.ImageIndex, !readOnly);

            if (module is CStructuredModule)
            {
                iocanw digitalFolder = new iocanw(moduleFolder, "Digital", 1u, "", (ushort)3);
                digitalFolder.ioca(configuration.iocx, false);
                Node nodeDig = AddNode(nodeModule, digitalFolder, digitalFolder.iokc, -1, !readOnly);

                foreach (CConnector conn in ((CStructuredModule)module).Connectors)
                {
                    iocanw connectorFolder = new iocanw(digitalFolder, iocanw.ioca(conn), conn.BaseId.SignalNr, "", (ushort)3);
                    connectorFolder.ioca(configuration.iocx, conn);
                    Node nodeGroup = AddNode(nodeDig, connectorFolder, connectorFolder.iokc, conn.ImageIndex, !readOnly);
                    AddSignalNodes(nodeGroup, connectorFolder, conn.Signals, !readOnly);
                }
            }
            else
            {
                iocanw analogFolder = new iocanw(moduleFolder, "Analog", 0u, "", (ushort)3);
                analogFolder.ioca(configuration.iocx, false);
                Node nodeAna = AddNode(nodeModule, analogFolder, analogFolder.iokc, -1, !readOnly);
                AddSignalNodes(nodeAna, analogFolder, module.Analog, !readOnly);

                iocanw digitalFolder = new iocanw(moduleFolder, "Digital", 1u, "", (ushort)3);
                digitalFolder.ioca(configuration.iocx, false);
                Node nodeDig = AddNode(nodeModule, digitalFolder, digitalFolder.iokc, -1, !readOnly);
                AddSignalNodes(nodeDig, digitalFolder, module.Digital, !readOnly);
            }
            // if no subnodes are available, remove the group nodes
            if (nodeModule.Nodes.Count == 0)
            {
                nodeModule.Remove();
            }
        }
    }
    
    /// <summary>
    /// For each write tag, this creates a channel node, a node per group, a node per tag and a blue
    /// add placeholder at the end of each group. A final placeholder under the folder adds a new
    /// write tag. Each write tag is also registered on the freshly built writeTags folder through
    /// ioca.
    /// </summary>
    private void AddWriteTagNodes(iocanx writeTags, Node parentNode)
    {
        foreach (iocany writeTag in configuration.iocv)
        {
            writeTags.ioca(writeTag);
            writeTag.ioca(configuration.iocx, true);

            Node nodeChannel = new Node(writeTag.Name, FolderClosedImage);
            nodeChannel.Key = writeTag.iokc;
            nodeChannel.Tag = writeTag;
            nodeChannel.CheckStates = NodeCheckStates.None;
            parentNode.Nodes.Add(nodeChannel);

            foreach (iocanz group in writeTag.iocf)
            {
                Node nodeBlock = new Node(group.Name, FolderClosedImage);
                nodeBlock.Key = group.iokc;
                nodeBlock.Tag = group;
                nodeBlock.CheckStates = NodeCheckStates.None;
                nodeChannel.Nodes.Add(nodeBlock);

                if (group.iocf != null)
                {
                    foreach (iocaoa child in group.iocf)
                    {
                        // Tag icons use image 0 or 1 depending on group.ioca, the same choice made
                        // for the group's add placeholder below.
                        Node nodeTag = new Node(child.Name, group.ioca ? 1 : 0);
                        nodeTag.Key = child.iokc;
                        nodeTag.Tag = child;
                        nodeTag.CheckStates = NodeCheckStates.None;
                        nodeBlock.Nodes.Add(nodeTag);
                    }
                }

                // The placeholder's parent is the group node, whose Tag is an iocanz.
                // OnAfterSelect passes that parent to AddItem, which then takes the tag-adding
                // branch.
                Node nodeAddTag = new Node(global::iomf.ioma(group.ioca ? "OpcUaServerAddDigitalTag" : "OpcUaServerAddAnalogTag") + "...");
                nodeAddTag.ImageIndex = group.ioca ? 1 : 0;
                nodeAddTag.Tag = addSignalTagKey;
                nodeAddTag.ForeColor = Color.Blue;
                nodeAddTag.CheckStates = NodeCheckStates.None;
                nodeBlock.Nodes.Add(nodeAddTag);
            }
        }

        // This placeholder's parent is the write-tags folder node, whose Tag is an iocanx, so
        // selecting it takes the write-tag branch of AddItem.
        Node nodeAddWriteTag = new Node(global::iomf.ioma("OpcUaServerAddWriteTag") + "...");
        nodeAddWriteTag.ImageIndex = FolderClosedImage;
        nodeAddWriteTag.Tag = addWriteTagKey;
        nodeAddWriteTag.ForeColor = Color.Blue;
        nodeAddWriteTag.CheckStates = NodeCheckStates.None;

        parentNode.Nodes.Add(nodeAddWriteTag);
    }

    /// <summary>
    /// Rebuilds the nodes of the exported modules
    /// </summary>
    private void UpdateModules()
    {
        // update module
        if (modulesFolder != null)
        {
            // The module folder node is found by the key set in RebuildTree. If that node is gone,
            // or no rebuild has run yet, nothing changes.
            Node nodeModules = GetNodeFromKey(modulesFolder.iokc);
            if (nodeModules != null)
            {
                List<string> savedExpandedNodes = global::iomi.ioma(this);

                nodeModules.Nodes.Clear();
                AddModuleNodes(nodeModules);

                //restore expanded nodes
                global::iomi.ioma(this, savedExpandedNodes);
            }
        }
    }
    
    /// <summary>
    /// Creates a normal node
    /// </summary>
    /// <param name="parentNode"></param>
    /// <param name="element"></param>
    /// <param name="key"></param>
    /// <param name="iconIndex"></param>
    /// <param name="checkable"></param>
    /// <param name="insertIndex"></param>
    /// <returns></returns>
    private Node AddNode(Node parentNode, iocanv element, object key, int iconIndex = -1, bool checkable = false, int insertIndex = -1)
    {
        // When no icon is given, elements with ioce above 0 get the channel image; otherwise iocq
        // chooses between the closed folder image and the value image.
        if (iconIndex == -1)
        {
            if (element.ioce > 0)
            {
                iconIndex = ChannelImage; //channel
            }
            else
            {
                iconIndex = element.iocq ? FolderClosedImage : ValueImage; //either module/value (digital/analog))
            }
        }

        Node nodeItem = new Node(element.Name, iconIndex);
        nodeItem.Key = key;
        nodeItem.Tag = element;
        // Gray marks iocaob elements whose iocb is false, which is the same flag OnNodeDragOver
        // requires before it allows a drop.
        if ((element as iocaob)?.iocb == false)
        {
            nodeItem.ForeColor = Color.DarkGray;
        }
        nodeItem.CheckStates = checkable ? NodeCheckStates.TwoStateCheck : NodeCheckStates.None;
        // The final text comes from UpdateNodeText, which may append the assigned signal, rather
        // than from the plain name passed to the Node constructor.
        UpdateNodeText(nodeItem);

        // A negative insertIndex appends the node; any other value inserts it at that position.
        if(insertIndex<0)
        {
            parentNode.Nodes.Add(nodeItem);
        }
        else
        {
            parentNode.Nodes.Insert(insertIndex, nodeItem);
        }
        return nodeItem;
    }

    /// <summary>
    /// Invalid signals are skipped. Each signal node is keyed by the signal's SignalId, which is
    /// what CollectCheckedSignals and RestoreCheckedSignals match on.
    /// </summary>
    private void AddSignalNodes(Node parentNode, iocanw folder, CSignal[] signals, bool checkable)
    {
        foreach (CSignal signal in signals)
        {
            if (signal.Valid)
            {
                // Sub-signals are numbered by SubSignalNr, and all other signals by SignalNr.
                uint signalNr = signal.Id.IsSubSignal ? signal.Id.SubSignalNr : signal.Id.SignalNr;

                iocanw signalElement = new iocanw(folder, iocanw.ioca(signal), iocbma.ioca(signal.DataType), signalNr, "", null, (ushort)3, VariableTypeIds.DataItemType);
                signalElement.ioca(configuration.iocx, signal);

                AddNode(parentNode, signalElement, signal.Id, signal.ImageIndex, checkable);
            }
        }

        // A folder that ends up with no signal node is removed from its parent, so empty Analog,
        // Digital or connector folders are not shown.
        if (parentNode.Nodes.Count == 0)
        {
            parentNode.Remove();
        }
    }

    /// <summary>
    /// Shows iokb, and appends the assigned signal as "text (&lt;-- id)" when iocz is not
    /// SignalId.Unassigned. Nodes whose Tag is not an iocanv keep their text.
    /// </summary>
    private void UpdateNodeText(Node node)
    {
        //update node text
        iocanv element = node.Tag as iocanv;
        if (element != null)
        {
            string text = element.iokb;
            if (node.Tag is iocaob assignable)
            {
                if (assignable.iocz != SignalId.Unassigned)
                {
                    text = String.Format("{0} (<-- {1})", text, assignable.iocz);
                }
            }
            node.Text = text;
        }
    }

    /// <summary>
    /// Rebuilds the tree and selects the node with the given key
    /// </summary>
    /// <param name="selectKey"></param>
    public void RebuildTreeAndSelect(NodeId selectKey)
    {
        // build tree again 
        this.RebuildTree();

        // search new selected element.
        Node node = GetNodeFromKey(selectKey);
        // A key that is missing after the rebuild, including null, leaves the selection that
        // RebuildTree cleared.
        if (node != null)
        {
            // select element

            SelectedNode = node;
            node.Expand();
        }
    }

    /// <summary>
    /// Updates text and key of the selected node if it shows the given element
    /// </summary>
    /// <param name="element"></param>
    public void UpdateSelectedNode(iocanv element)
    {
        if (SelectedNode == null) return;

        // Acts only when the selected node shows exactly this element instance. The key becomes
        // iojy, whereas nodes are built with iokc.
        iocanv tag = SelectedNode.Tag as iocanv;
        if (tag == null) return;
        if (tag != element) return;

        SelectedNode.Text = element.Name;
        SelectedNode.Key = element.iojy;
    }

    /// <summary>
    /// Unchecks everything through checkHelper, then checks each node found by its SignalId; ids
    /// with no matching node are ignored. checkHelper.ioma is true only while this runs, and iomb
    /// is called before it is reset.
    /// </summary>
    public void RestoreCheckedSignals(List<SignalId> selectIds)
    {
        //restore checked nodes
        checkHelper.ioma = true;
        checkHelper.ioma(); //uncheck all
        foreach (SignalId savedSelId in selectIds)
        {
            Node node = GetNodeFromKey(savedSelId);
            if (node != null)
            {
                node.Checked = true;
            }
        }
        checkHelper.iomb();
        checkHelper.ioma = false;
    }

    #endregion

    #region Tree event handlers
    /// <summary>
    /// Recurses into every node that has children and reads check marks only on leaves whose Key is
    /// a SignalId, so checked folders are never recorded.
    /// </summary>
    public void CollectCheckedSignals(NodeCollection nodes, List<SignalId> checkedIds)
    {
        foreach (Node node in nodes)
        {
            if (node.Nodes.Count > 0)
            {
                CollectCheckedSignals(node.Nodes, checkedIds);
            }
            else
            {
                if (node.Checked)
                {
                    if (node.Key is SignalId id)
                    {
                        checkedIds.Add(id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A copy drop is offered only over an iocaob whose iocb is true, and only for a payload of
    /// exactly one signal. Anything else shows no drop effect.
    /// </summary>
    private void OnNodeDragOver(TreeControl sender, Node node, DragEventArgs e)
    {
        //only allowed on an OPC UA tag with drag signals payload
        if (node.Tag is iocaob element && element.iocb)
        {
            SignalDrag dragData = e.Data.GetData(typeof(SignalDrag)) as SignalDrag;
            if (dragData?.Signals?.Length == 1)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
        }
        e.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// Stores the dropped signal's id in the target's iocz, and refreshes the node text only when
    /// the id actually changed. This handler itself checks only the payload and that the target is
    /// an iocaob.
    /// </summary>
    private void OnNodeDragDrop(TreeControl sender, Node node, DragEventArgs e)
    {
        SignalDrag dragData = e.Data.GetData(typeof(SignalDrag)) as SignalDrag;

        if (dragData == null)
        {
            return;
        }

        //only allowed on an OPC UA tag with drag signals payload
        if (dragData?.Signals?.Length != 1)
        {
            return;
        }

        CSignal droppedSignal = dragData.Signals[0];
        if (node.Tag is iocaob element)
        {
            SignalId oldId = element.iocz;
            element.iocz = droppedSignal.Id;

            if (oldId != droppedSignal.Id)
            {
                UpdateNodeText(node);
            }
        }
    }

    /// <summary>
    /// Selecting a blue placeholder calls AddItem on its parent. When AddItem returns false (dialog
    /// cancelled, no free number, or no parent tag), the selection moves from the selected node to
    /// its previous sibling, or to its parent if it has none, so the placeholder does not stay
    /// selected.
    /// </summary>
    public override void OnAfterSelect(Node node)
    {
        base.OnAfterSelect(node);

        // Element tags are ruled out first, so only plain string tags count as placeholders.
        if (!(node.Tag is iocanv) && node.Tag is string text)
        {
            if (text == addWriteTagKey || text == addSignalTagKey)
            {
                if (!AddItem(node.Parent))
                {
                    //fail reverts back to previous
                    Node previousNode = SelectedNode;
                    if (previousNode != null)
                    {
                        if (previousNode.PreviousSiblingNode != null)
                            previousNode = previousNode.PreviousSiblingNode;
                        else
                            previousNode = previousNode.Parent;
                        SelectedNode = previousNode;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The menu is rebuilt from the clicked node's iocp flags. iocg offers Copy, iocj offers Paste
    /// when CanPaste accepts the type, iocb offers Remove and iocc offers Add. Write tags (iocany)
    /// also offer assignment. Nodes without an iocanv tag get no menu.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            contextMenu.Items.Clear();

            Node item = GetNodeAt(e.X, e.Y);
            
            if (item != null)
            {
                iocanv tag = item.Tag as iocanv;
                if (tag == null)
                {
                    return;
                }

                if ((tag.iocp & iocant.iocg) == iocant.iocg)
                {
                    contextMenu.Items.Add(copyMenuItem);
                    copyMenuItem.Text = global::iomf.ioma("Copy");
                }

                if ((tag.iocp & iocant.iocj) == iocant.iocj)
                {
                    if (CanPaste(tag.GetType()))
                        contextMenu.Items.Add(pasteMenuItem);
                    pasteMenuItem.Text = global::iomf.ioma("Paste");
                }

                if ((tag.iocp & iocant.iocb) == iocant.iocb)
                {
                    contextMenu.Items.Add(removeMenuItem); //remove
                }

                if ((tag.iocp & iocant.iocc) == iocant.iocc)
                {
                    contextMenu.Items.Add(addMenuItem); //add
                    addMenuItem.Text = global::iomf.ioma("Add");

                    // The Add label names what will be created: a write tag for the iocanx folder,
                    // or a digital or analog tag for a group.
                    if (tag is iocanx)
                    {
                        addMenuItem.Text = global::iomf.ioma("OpcUaServerAddWriteTag");
                    }
                    else if (tag is iocanz group)
                    {
                        addMenuItem.Text = global::iomf.ioma(group.ioca ? "OpcUaServerAddDigitalTag" : "OpcUaServerAddAnalogTag");
                    }
                }

                if (tag is iocany)
                {
                    contextMenu.Items.Add(assignMenuItem); //assign
                }
            }

            // An empty menu is not shown, for example when the click hit no node.
            if (contextMenu.Items.Count > 0)
            {
                contextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
            }
        }

        base.OnMouseUp(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Delete removes the selection when a node is selected. Afterwards, the key still goes to
        // the base class.
        if (e.KeyCode == Keys.Delete)
        {
            if (SelectedNode == null)
            {
                return;
            }

            RemoveSelected(this, EventArgs.Empty);
        }

        base.OnKeyDown(e);
    }

    /// <summary>
    /// Removes every selected element whose iocp has the iocb flag, then rebuilds the tree and
    /// selects a neighbour. Write tags are also taken out of configuration.iocv, and units out of
    /// configuration.iocw, before iolr runs on each element.
    /// </summary>
    public void RemoveSelected(object s, EventArgs e)
    {
        if ((SelectedNodes?.Count ?? 0) == 0)
        {
            return;
        }

        Node nextSelection = null;

        foreach (Node selected in SortedSelectedNodes)
        {
            iocanv tag = selected.Tag as iocanv;
            // Elements without the iocb flag are skipped silently, so a mixed selection removes
            // only the removable ones.
            if (tag == null || !((tag.iocp & iocant.iocb) == iocant.iocb))
            {
                continue;
            }

            // The neighbour is taken from the first removable node whose neighbour qualifies: its
            // previous sibling if that is not also selected, otherwise its next sibling.
            // Placeholder nodes, whose tag strings start with "Add", are rejected, which leaves
            // nextSelection null for a later node to fill.
            if (nextSelection == null)
            {
                //Preselect next item to remove
                if ((selected.PreviousSiblingNode != null) && (!SelectedNodes.Contains(selected.PreviousSiblingNode)))
                {
                    nextSelection = selected.PreviousSiblingNode;
                    if (nextSelection.Tag is string text)
                    {
                        //never use add nodes as selection
                        if (text.StartsWith("Add"))
                            nextSelection = null;
                    }
                }
                else if ((selected.NextSiblingNode != null) && (!SelectedNodes.Contains(selected.NextSiblingNode)))
                {
                    nextSelection = selected.NextSiblingNode;

                    if (nextSelection.Tag is string text)
                    {
                        //never use add nodes as selection
                        if (text.StartsWith("Add"))
                            nextSelection = null;
                    }
                }
            }

            if (tag is iocany writeTag)
            {
                configuration.iocv.Remove(writeTag);
            }
            if (tag is iocaoc unit)
            {
                configuration.iocw.Remove(unit);
            }

            tag.iolr();
        }

        NodeId selectKey = NodeId.Null;
        // Without a neighbour, the parent of the first selected node is used. Its key has to be a
        // NodeId for the selection to survive the rebuild; otherwise nothing is selected.
        if (nextSelection == null && SelectedNodes.Count > 0)
        {
            nextSelection = SelectedNodes[0].Parent;
        }

        if (nextSelection != null)
        {
            selectKey = nextSelection.Key as NodeId;
        }

        // refresh view
        this.RebuildTree();

        // set focus to earlier selected signal or earlier component
        if (selectKey != null && !selectKey.IsNullNodeId)
        {
            Node nodeSelect = GetNodeFromKey(selectKey);
            if (nodeSelect != null)
            {
                SelectedNode = nodeSelect;
                nodeSelect.Expand();
            }
        }
    }

    /// <summary>
    /// Adds under the selected node. Unlike the placeholder path, a false result leaves the
    /// selection as it is.
    /// </summary>
    private void OnAddClick(object s, EventArgs e)
    {
        Node selected = SelectedNode;
        AddItem(selected);
    }

    /// <summary>
    /// Only nodes currently showing a folder icon switch between open and closed, so channel, value
    /// and signal icons stay. SelectedImageIndex follows, so the icon does not change when the node
    /// is selected.
    /// </summary>
    private void OnExpandedChanged(TreeControl sender, NodeEventArgs e)
    {
        // collapsed/expanded changed, change folder image
        if (e.Node.ImageIndex == FolderClosedImage || e.Node.ImageIndex == FolderOpenImage)
        {
            e.Node.ImageIndex = e.Node.SelectedImageIndex = e.Node.IsExpanded ? FolderOpenImage : FolderClosedImage;
        }
    }
    #endregion

    #region Insert
    /// <summary>
    /// Creates an element under nodeAdd's tag and returns false when nothing was added. For an
    /// iocanx folder, it asks for a name and analog/digital counts and adds a write tag to
    /// configuration.iocv. For an iocanz group, it adds an "Analog n" or "Digital n" tag. Any other
    /// tag only rebuilds the tree and reselects nodeAdd's own key.
    /// </summary>
    private bool AddItem(Node nodeAdd)
    {
        if (nodeAdd == null || nodeAdd.Tag == null)
        {
            return false;
        }

        NodeId selectKey = nodeAdd.Key as NodeId;

        iocanx writeTags = nodeAdd.Tag as iocanx;
        if (writeTags != null)
        {
            // ioca returns the next number to use, or -1 when no more items are allowed; -1 is
            // reported and aborts.
            int number = writeTags.ioca();
            if (number == -1)
            {
                MessageBox.Show(this, global::iomf.ioma("OpcUaServerTooManyItems"), global::iomf.ioma("OpcUaServerAddWriteTag"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The dialog is prefilled with "Write tags n" and counts of 32 analog and 32 digital
            // entries. Cancel aborts without any change.
            string writeTagName = string.Format("Write tags {0}", number);

            int writeTagWidth = 32;
            int writeTagHeight = 32;

            using (qualelia.Module.Common.UserControls.OpcUAServerAddWritableTagsForm dlg = new qualelia.Module.Common.UserControls.OpcUAServerAddWritableTagsForm())
            {
                dlg.SetNames(writeTagName, writeTagWidth, writeTagHeight);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    writeTagName = dlg.TagName;
                    writeTagWidth = dlg.NoAnalog;
                    writeTagHeight = dlg.NoDigital;
                }
                else
                {
                    return false;
                }
            }

            // The number from ioca becomes both the name suffix and the write tag's number, and
            // ioca(width, height) sizes the tag from the dialog's analog and digital counts.
            var newTag  = new iocany(ioConfig, writeTags, writeTagName, (uint)number);
            newTag.ioca(writeTagWidth, writeTagHeight);
            newTag.ioca(configuration.iocx, true);

            configuration.iocv.Add(newTag);
            selectKey = newTag.iokc;
        }

        iocanz group = nodeAdd.Tag as iocanz;
        if (group != null)
        {
            int number = group.ioca();
            if (number == -1)
            {
                MessageBox.Show(this, global::iomf.ioma("OpcUaServerTooManyItems"), global::iomf.ioma(group.ioca ? "OpcUaServerAddDigitalTag" : "OpcUaServerAddAnalogTag"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // With number 4 in a digital group, this creates "Digital 4". group.ioca also decides
            // whether the tag itself is analog or digital.
            iocaoa newTag = new iocaoa(group, String.Format("{0} {1}", group.ioca ? "Digital" : "Analog", number), (uint)number, group.ioca);
            newTag.ioca(configuration.iocx, true);
            ((iocanv)group).ioca(newTag);

            selectKey = newTag.iokc;
        }

        // update view 
        this.RebuildTreeAndSelect(selectKey);

        // Reaching this point means an element was added, or the tag matched neither branch and
        // the tree was only rebuilt.
        return true;
    }
    #endregion

    #region Copy/Paste
    public bool HasCopiedElement
    {
        get
        {
            return copiedElement != null;
        }
    }

    /// <summary>
    /// Allows only a tag (iocaoa) into a group (iocanz) and a write tag (iocany) into a write-tags
    /// folder (iocanx). Exact runtime types are compared, so subclasses do not match.
    /// </summary>
    public bool CanPaste(Type targetType)
    {
        if (!HasCopiedElement)
        {
            return false;
        }

        if (copiedType == typeof(iocaoa))
            return targetType == typeof(iocanz);
        else if (copiedType == typeof(iocany))
            return targetType == typeof(iocanx);
        else
            return false;
    }

    /// <summary>
    /// Only the single selected node is copied, and only when its iocp has the iocg flag. The
    /// snapshot is an XmlElement that iols builds in a new XmlDocument. copiedType changes only
    /// when iols returned an element.
    /// </summary>
    public void CopySelected(object sender, EventArgs e)
    {
        //check for selected nodes. Only 1 ist OK!
        if (SelectedNode == null)
        {
            return;
        }

        iocanv element = SelectedNode.Tag as iocanv;
        if (element == null)
        {
            return;
        }

        if ((element.iocp & iocant.iocg) != iocant.iocg)
        {
            return;
        }

        XmlDocument xmlDocument = new XmlDocument();
        copiedElement = element.iols(xmlDocument);

        //if copiedElement is not null, a tag/write tag is copied
        if (copiedElement != null)
        {
            copiedType = element.GetType();
        }
    }

    /// <summary>
    /// Pastes the snapshot as a new child of the selected element. Each branch builds a fresh
    /// element and loads it from XML with iolt. It then assigns a new free number to iocp, strips
    /// an earlier copy prefix from the name, picks a copy name unique among the target's children,
    /// and attaches the element. A -1 number aborts silently.
    /// </summary>
    public void PasteCopied(object sender, EventArgs e)
    {
        //no item selected, paste is not possible
        if (SelectedNode == null)
        {
            return;
        }

        //check for selected nodes. Only 1 ist OK!
        iocanv target = SelectedNode.Tag as iocanv;
        if (target == null)
        {
            return;
        }

        if ((target.iocp & iocant.iocj) != iocant.iocj)
        {
            return;
        }

        //if a tag/write tag is not in the clipboard, don't paste
        if (!CanPaste(target.GetType()))
        {
            return;
        }

        //initialize insert node environment
        NodeId newKey = null;

        //check if a tag is copied, or a write tag
        if (copiedType == typeof(iocaoa))
        {
            iocanz group = target as iocanz;
            if (group == null)
            {
                return;
            }

            int number = group.ioca();
            if (number == -1)
            {
                return;
            }

            iocaoa newTag = new iocaoa(target as iocanw, "", 0, group.ioca);
            newTag.ioca(configuration.iocx, true);
            newTag.iolt(copiedElement);
            // iocp is set after iolt, so the pasted tag gets the new free number instead of
            // whatever iolt loaded.
            newTag.iocp = (uint)number;

            // The data type follows the target group. In a digital group it is always Boolean; in
            // an analog group, a Boolean from a digital source becomes Float and every other type
            // stays.
            if (group.ioca)
            {
                newTag.DataType = OpcUATypeId.Boolean;
            }
            else
            {
                if (newTag.DataType.Equals(OpcUATypeId.Boolean))
                    newTag.DataType = OpcUATypeId.Float;
            }

            //a copied text samle: "Copy of signal (2) signalname (10)"
            //try to find a copied text structure with "Copy of (* *)" inside
            string CopyOfPattern = iocah.ioca("CopyOf");
            // The prefix is the pattern text before {0}, and the suffix is the rest of the pattern
            // formatted with empty arguments. For a pattern such as "A {0}B {1}", the prefix is "A
            // " and the suffix "B ", so the name "A (2) B X" is cut back to "X" and copies of
            // copies do not nest. A suffix found at position 0, or not at all, leaves the name
            // unchanged.
            int indexOfBrace = CopyOfPattern.IndexOf("{0}");
            if (indexOfBrace >= 0)
            {
                string CopyOfPrefix = CopyOfPattern.Substring(0, indexOfBrace);
                if (newTag.Name.StartsWith(CopyOfPrefix))
                {
                    string CopyOfSuffix = String.Format(CopyOfPattern.Substring(indexOfBrace), "", "");
                    int indexSuffix = newTag.Name.IndexOf(CopyOfSuffix);
                    if (indexSuffix > 0)
                    {
                        //the copy contains the word copy_of
                        newTag.Name = newTag.Name.Substring(indexSuffix + CopyOfSuffix.Length);  //remove txt "copy_of"
                    }
                }
            }

            //dependent on the file location make a copy of text (multi language)
            //pastes into: "Copy of signal (2) signalname (10)"
            string newname = String.Empty;
            int i = 0;
            bool found = true;
            // Tries counters 0, 1, 2 and so on: 0 adds no number, and n adds "(n) ". Each
            // candidate is compared case-insensitively with the target's children, and the first
            // free name wins. When the target has no child list, the first candidate is used.
            while (found)
            {
                newname = iocah.ioca("CopyOf", i == 0 ? "" : "(" + i.ToString() + ") ", newTag.Name);
                found = false;

                if (target.iocf != null)
                {
                    foreach (iocanv tag in target.iocf)
                    {
                        if (String.Compare(tag.Name, newname, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found) i++;
                }
            }
            newTag.Name = newname;

            newKey = newTag.iokc;

            ((iocanv)group).ioca(newTag);
        }
        else if (copiedType == typeof(iocany))
        {
            iocanx writeTags = target as iocanx;
            if (writeTags == null)
            {
                return;
            }

            int number = writeTags.ioca();
            if (number == -1)
            {
                return;
            }

            // Follows the same steps as the tag branch. The pasted write tag is also added to
            // configuration.iocv, which is the list RebuildTree shows under the write-tags folder.
            iocany newWriteTag = new iocany(ioConfig, target as iocanw, "", (uint)number);
            newWriteTag.ioca(configuration.iocx, true);
            newWriteTag.iolt(copiedElement);
            newWriteTag.iocp = (uint)number;

            //pastes into: "Copy of signal (2) signalname (10)"
            string copyOfPattern = iocah.ioca("CopyOf");
            int braceIndex = copyOfPattern.IndexOf("{0}");
            if (braceIndex >= 0)
            {
                string copyOfPrefix = copyOfPattern.Substring(0, braceIndex);
                if (newWriteTag.Name.StartsWith(copyOfPrefix))
                {
                    string copyOfSuffix = String.Format(copyOfPattern.Substring(braceIndex), "", "");
                    int suffixIndex = newWriteTag.Name.IndexOf(copyOfSuffix);
                    if (suffixIndex > 0)
                    {
                        //the copy contains the word copy_of
                        newWriteTag.Name = newWriteTag.Name.Substring(suffixIndex + copyOfSuffix.Length);  //remove txt "copy_of"
                    }
                }
            }

            //dependent on the file location make a copy of text (multi language)
            string newWriteTagName = String.Empty;
            int copyNumber = 0;
            bool nameExists = true;
            while (nameExists)
            {
                newWriteTagName = iocah.ioca("CopyOf", copyNumber == 0 ? "" : "(" + copyNumber.ToString() + ") ", newWriteTag.Name);
                nameExists = false;

                if (target.iocf != null)
                {
                    foreach (iocanv tag in target.iocf)
                    {
                        if (String.Compare(tag.Name, newWriteTagName, true) == 0)
                        {
                            nameExists = true;
                            break;
                        }
                    }
                    if (nameExists) copyNumber++;
                }
            }
            newWriteTag.Name = newWriteTagName;

            newKey = newWriteTag.iokc;

            configuration.iocv.Add(newWriteTag);

            writeTags.ioca(newWriteTag);
        }

        // The tree is rebuilt and the new element selected only when its key is not the null node
        // id.
        if (!newKey.IsNullNodeId)
        {
            // update view 
            this.RebuildTreeAndSelect(newKey);
        }
    }
    #endregion

    #region Assignment
    /// <summary>
    /// For each selected write tag, finds or creates a virtual module linked to a monitoring
    /// interface, then maps the write tag's used tags onto that module's analog and digital
    /// signals. Any error shows a message and ends the whole call.
    /// </summary>
    public void AssignToModules(object sender, EventArgs e)
    {
        if (ioConfig == null)
        {
            return;
        }

        //Create monitoring interface
        iocane monitorInterface = ioConfig.iocg(iocbbk.ioca((PcInterfaceType)60, 0, iocahb.IoManager, 0)) as iocane;

        if (monitorInterface == null)
        {
            MessageBox.Show(this, IOManagerResources.iomami, IOManagerResources.iomagh, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        bool modulesCreated = false;
        foreach (Node item in SortedSelectedNodes)
        {
            iocany writeTag = item?.Tag as iocany;
            if (writeTag == null)
                continue;

            iocalv virtualModule = null;        //The virtual module/unit to be used

            //virtual unit already exists, continue
            if (writeTag.iocb != -1)
            {
                foreach (iocals link in ((iocarf)monitorInterface).iocac)
                {
                    if (link.ioca.ModuleNr == writeTag.iocb)
                    {
                        virtualModule = link.ioca;
                        break;
                    }
                }
            }

            //create a new virtual unit to connect this OPC channel
            if (virtualModule == null)
            {
                // iocb is reset before creation, so a failure below leaves the write tag
                // unassigned rather than pointing at a module that is not linked.
                writeTag.iocb = -1;                 //init to unassigned module
                virtualModule = ioConfig.iocab((ModuleType)0x16B);
                if (virtualModule == null)
                {
                    MessageBox.Show(this, IOManagerResources.iomamg, IOManagerResources.iomagh, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                virtualModule.Name = writeTag.Name;

                //assign link to the first free modulechannel
                bool linkAssigned = false;
                // The module's links are offered to the interface in order until one is accepted.
                for (int i = 0; i < virtualModule.Links.Length && !linkAssigned; i++)
                {
                    linkAssigned = ((iocarf)monitorInterface).iocac(virtualModule.Links[i]);
                }

                if (!linkAssigned)
                {
                    MessageBox.Show(this, IOManagerResources.iomamh, IOManagerResources.iomagh, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The module is registered with ioConfig, and its number is stored in the write
                // tag, only after a link was accepted. modulesCreated triggers the refresh at the
                // end.
                modulesCreated = true;
                ioConfig.iocz(virtualModule);
                writeTag.iocb = virtualModule.ModuleNr;
            }

            //assign the signals of the write tag to the module

            iocals moduleLink = virtualModule.Links[0];
            // Link 0's analog and digital arrays are copied into lists, filled by AssignSignals,
            // pruned of entries whose iojr is still null, and written back, so unused slots
            // disappear from the link.
            List<iocanj> analogSignals = new List<iocanj>(moduleLink.iocag as iocanj[]);
            List<iocanl> digitalSignals = new List<iocanl>(moduleLink.iocah as iocanl[]);

            AssignSignals(writeTag, moduleLink, analogSignals, digitalSignals);

            // Pruning runs backwards, so RemoveAt never shifts an entry that has not been checked
            // yet.
            for (int i = analogSignals.Count - 1; i >= 0; i--)
            {
                if (analogSignals[i].iojr.IsNullNodeId)
                {
                    analogSignals.RemoveAt(i);
                }
            }
            for (int i = digitalSignals.Count - 1; i >= 0; i--)
            {
                if (digitalSignals[i].iojr.IsNullNodeId)
                {
                    digitalSignals.RemoveAt(i);
                }
            }

            moduleLink.iocag = analogSignals.ToArray();
            moduleLink.iocah = digitalSignals.ToArray();
        }

        // Only when this call created a module are ioConfig.ioci(false) and iomjp.ape.iomcl()
        // called.
        if (modulesCreated)
        {
            ioConfig.ioci(false);
            iomjp.ape.iomcl();
        }

    }

    /// <summary>
    /// Assigns all used tags of a write tag to the signals of a module link
    /// </summary>
    /// <param name="writeTag"></param>
    /// <param name="link"></param>
    /// <param name="analogSignals"></param>
    /// <param name="digitalSignals"></param>
    private void AssignSignals(iocany writeTag, iocals link, List<iocanj> analogSignals, List<iocanl> digitalSignals)
    {
        // The counts and indexes are passed by ref and shared across all groups of the write tag,
        // so each free slot is used once and new signals are numbered after the existing ones.
        // Only tags with iocr set and ioce equal to 0 are assigned; group.ioca sends them to the
        // digital list, otherwise to the analog list.
        int analogCount = analogSignals.Count;
        int digitalCount = digitalSignals.Count;

        int analogIndex = 0;
        int digitalIndex = 0;

        // A lookup of the simple OPC UA types by id, built once per write tag and handed to
        // tag.ioca whenever a signal is filled.
        var types = new Dictionary<OpcUATypeId, OpcUAType>();
        foreach (OpcUAType type in OpcUAType.SimpleTypes)
        {
            types.Add(type.Id, type);
        }

        foreach (iocanz group in writeTag.iocf)
        {
            if (group.iocf != null)
            {
                foreach (iocaoa tag in group.iocf)
                {
                    if (tag.iocr && tag.ioce == 0)
                    {
                        if (group.ioca)
                        {
                            AssignSignal(tag, link, digitalSignals, types, ref digitalIndex, ref digitalCount);
                        }
                        else
                        {
                            AssignSignal(tag, link, analogSignals, types, ref analogIndex, ref analogCount);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the first free analog slot at or after index with the tag, or appends a new signal
    /// when no slot is free. index always ends just past the slot used.
    /// </summary>
    private void AssignSignal(iocaoa tag, iocals link, List<iocanj> signals, Dictionary<OpcUATypeId, OpcUAType> types, ref int index, ref int count)
    {
        string signalName = tag.iokb;

        // A signal whose iojr already equals the tag's iokc counts as assigned, so the tag is
        // skipped and index is not advanced.
        if (signals.Find(delegate (iocanj signal) { return signal.iojr.Equals(tag.iokc); }) != null)
        {
            return;
        }

        // With four signals where slots 1 and 3 have a null iojr: the first tag scans from 0 and
        // fills slot 1, leaving index at 2. The second tag fills slot 3, leaving index at 4. A
        // third tag finds no slot and falls through to append a new signal.
        for (; index < count; index++)
        {
            if (signals[index].iojr.IsNullNodeId)
            {
                signals[index].iolq(tag.ioca(null, types));
                signals[index].NameWithoutPrefix = signalName;
                index++;
                return;
            }
        }

        // When no free slot is left, the new signal gets number count and count grows. With four
        // existing signals, the new one is number 4, count becomes 5 and index moves past it.
        var newSignal = new iocanj(link, count++);
        signals.Add(newSignal);

        newSignal.iolq(tag.ioca(null, types));
        newSignal.NameWithoutPrefix = signalName;
        index++;
    }

    /// <summary>
    /// Follows the same procedure as the analog overload, working on iocanl signals and the digital
    /// index and count.
    /// </summary>
    private void AssignSignal(iocaoa tag, iocals link, List<iocanl> signals, Dictionary<OpcUATypeId, OpcUAType> types, ref int index, ref int count)
    {
        string signalName = tag.iokb;

        if (signals.Find(delegate (iocanl signal) { return signal.iojr.Equals(tag.iokc); }) != null)
        {
            return;
        }

        for (; index < count; index++)
        {
            // A slot is free when its iojr is the null node id, which is also the test
            // AssignToModules uses to prune unused entries afterwards.
            if (signals[index].iojr.IsNullNodeId)
            {
                signals[index].iolq(tag.ioca(null, types));
                signals[index].NameWithoutPrefix = signalName;
                index++;
                return;
            }
        }

        // Appending numbers the new digital signal by count, so it follows the highest existing
        // slot.
        var newSignal = new iocanl(link, count++);
        signals.Add(newSignal);
        newSignal.iolq(tag.ioca(null, types));
        newSignal.NameWithoutPrefix = signalName;
        index++;
    }
    #endregion
}
