/*
 * Shows a server configuration as a tree control with devices, logical nodes, data set and report
 * groups, data objects and nested attributes, and lets the user edit it in one view mode. iomb
 * rebuilds the whole tree from serverCfg and extraNodes, filtering what each ViewType shows.
 * Setting the configuration or changing the mode triggers that rebuild. In the edit mode, blue
 * "Add..." pseudo nodes, a right-click menu and the Delete key change the configuration objects,
 * then rebuild and reselect a node by its key. Copy serializes the selected item into a byte array
 * held by the control, and paste deserializes it under a parent of the matching type.
 */
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.IoConfiguration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

public partial class iomafy : TreeControl {
    /// <summary>
    /// Built from one bitmap strip in the constructor and owned by this control, so Dispose
    /// releases it; the imageIndex fields below are positions in this strip.
    /// </summary>
    private System.Windows.Forms.ImageList imageList;
    private ToolStripMenuItem addMenuItem;
    private ToolStripMenuItem deleteMenuItem;
    private ToolStripMenuItem copyMenuItem;
    private ToolStripMenuItem pasteMenuItem;
    private ContextMenuStrip contextMenu;
    /// <summary>
    /// Top-level nodes registered from outside; every rebuild re-adds these same Node objects ahead
    /// of the devices, and ioma(out object) uses this list to tell them apart from configuration
    /// nodes.
    /// </summary>
    private List<Node> extraNodes;
    /// <summary>
    /// Used for tree node icons and also, through imageList.Images, as the icon passed to each add
    /// dialog in AddChild.
    /// </summary>
    private readonly int imageIndexDevice = 0;
    private readonly int imageIndexLogicalNode = 1;
    private readonly int imageIndexDataObject = 3;
    private readonly int imageIndexAttribute = 5;
    private readonly int imageIndexReport = 8;
    private readonly int imageIndexDataSet = 11;

    //pseudo nodes
    private readonly string addLogicalNodeTag = "AddLN";

    /// <summary>
    /// Tags of the blue pseudo nodes; OnAfterSelect compares a selected node's tag with all six,
    /// and OnDeleteClick treats any string tag starting with "Add" as a pseudo node, which each of
    /// these values does.
    /// </summary>
    private readonly string addDataObjectTag = "AddCDC";
    private readonly string addAttributeTag = "AddAttribute";
    private readonly string addDataSetTag = "AddDataSet";
    private readonly string addDataSetItemTag = "AddDataSetItem";
    private readonly string addReportTag = "AddRCB";

    /// <summary>
    /// Source of every rebuild; while it is null the tree stays empty and even the extra nodes are
    /// not shown.
    /// </summary>
    private iockg serverCfg;
    /// <summary>
    /// ioma is the starting mode; iomb is the edit mode, and iomb, iomc and iomd decide which
    /// branches the rebuild includes.
    /// </summary>
    private Iec61850ServerTreeMode viewType = Iec61850ServerTreeMode.ioma;
    /// <summary>
    /// Set together with copiedType only after a copy serializes without error, so a failed copy
    /// leaves the previous copy in place.
    /// </summary>
    private byte[] copiedData = null;
    private Type copiedType = null;

    /// <summary>
    /// The four menu items are created once with their handlers; OnMouseUp clears the context menu
    /// and adds back only those that fit the clicked item.
    /// </summary>
    public iomafy() : base() {
        LabelEdit = false;
        //aditional visual indicator
        imageList = new System.Windows.Forms.ImageList();
        // AddStrip splits the bitmap into equal images of the list's image size, and magenta
        // pixels are drawn as transparent.
        Bitmap symbols = iomf.dye("Iec61850Symbols.bmp");
        imageList.Images.AddStrip(symbols);
        imageList.TransparentColor = Color.Magenta;
        ImageList = imageList;
        extraNodes = new List<Node>();
        contextMenu = new ContextMenuStrip();
        addMenuItem = new ToolStripMenuItem(IOManagerResources.iomm, null, OnAddClick);
        deleteMenuItem = new ToolStripMenuItem(IOManagerResources.iomjv, IOManagerResources.iomatd, OnDeleteClick);
        copyMenuItem = new ToolStripMenuItem(IOManagerResources.iomhu, IOManagerResources.iomhv, iomc);
        pasteMenuItem = new ToolStripMenuItem(IOManagerResources.iomanx, IOManagerResources.iomany, iomd);
    }

    /// <summary>
    /// Only the image list is released here; the menu objects are left as they are.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && imageList != null) {
            imageList.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The setter rebuilds on every assignment, even when the same object is set again.
    /// </summary>
    public iockg Iec61850ServerCfg {
        get {
            return serverCfg;
        }
        set {
            serverCfg = value;
            iomb();
        }
    }

    /// <summary>
    /// Unlike the configuration setter, assigning the current mode does nothing, so no rebuild
    /// happens.
    /// </summary>
    public Iec61850ServerTreeMode ViewType {
        get {
            return viewType;
        }
        set {
            if (viewType == value) {
                return;
            }

            viewType = value;
            iomb();
        }
    }

    /// <summary>
    /// Every editing path (pseudo nodes, context menu, Delete key, add and delete handlers) checks
    /// this first.
    /// </summary>
    public bool IsEditViewType {
        get {
            return viewType == Iec61850ServerTreeMode.iomb;
        }
    }

    /// <summary>
    /// Tag doubles as the node's key; the node is only queued, and it appears in the tree at the
    /// next rebuild.
    /// </summary>
    public void ioma(object tag, string text, int imageIndex) {
        Node node = new Node(text, imageIndex);
        node.Tag = tag;
        node.Key = tag;
        extraNodes.Add(node);
    }

    /// <summary>
    /// Empties the extra node list and rebuilds at once, so the extra nodes vanish immediately.
    /// </summary>
    public void ioma() {
        extraNodes.Clear();
        iomb();
    }

    /// <summary>
    /// Returns true only when the selected node is one of the registered extra nodes, passing out
    /// its tag.
    /// </summary>
    public bool ioma(out object tag) {
        if (SelectedNode != null && extraNodes.Contains(SelectedNode)) {
            tag = SelectedNode.Tag;
            return true;
        }

        tag = null;
        return false;
    }

    public void ioma(object key) {
        SelectedNode = GetNodeFromKey(key);
    }

    /// <summary>
    /// Returns the iofr of the selected node when its tag is a data set item; any other selection
    /// gives false and null.
    /// </summary>
    public bool ioma(out string key) {
        if (SelectedNode != null) {
            if (SelectedNode.Tag is iockm dataSetItem) {
                key = dataSetItem.iofr;
                return true;
            }
        }

        key = null;
        return false;
    }

    /// <summary>
    /// A string argument binds to this overload rather than the object one; both select the node
    /// found by key.
    /// </summary>
    public void ioma(string key) {
        SelectedNode = GetNodeFromKey(key);
    }

    /// <summary>
    /// The tree is rebuilt from scratch, so every Node object is new afterwards and callers find
    /// nodes again by key rather than holding references.
    /// </summary>
    public void iomb() {
        // A list of keys is taken from the current tree before it is cleared and handed back once
        // the new tree is built.
        List<string> expandedKeys = iomi.ioma(this);
        // Selection is reset before clearing so it never points at a node removed by the clear.
        SelectedNode = null;
        Nodes.Clear();
        if (serverCfg == null) {
            return;
        }

        foreach (Node extraNode in extraNodes) {
            Nodes.Add(extraNode);
        }

        foreach (iockh device in serverCfg.ioca) {
            Node deviceNode = new Node(device.Name);
            deviceNode.ImageIndex = imageIndexDevice;
            deviceNode.Tag = device;
            deviceNode.Key = device.iofr;
            foreach (iockk logicalNode in device.LogicalNodes) {
                Node logicalNodeNode = new Node(logicalNode.Name);
                logicalNodeNode.ImageIndex = imageIndexLogicalNode;
                logicalNodeNode.Tag = logicalNode;
                logicalNodeNode.Key = logicalNode.iofr;
                // Data set and report groups exist only under LLN0 logical nodes of type iockq,
                // and only in modes iomb and iomc.
                if (logicalNode.Type == Iec61850ServerCfg_LN_Type.LLN0) {
                    if (ViewType == Iec61850ServerTreeMode.iomb || ViewType == Iec61850ServerTreeMode.iomc) {
                        if (logicalNode is iockq zeroNode) {
                            Node dataSetsNode = new Node(IOManagerResources.iomzf);
                            dataSetsNode.ImageIndex = imageIndexDataSet;
                            // The group node's tag is the collection object itself, so the add,
                            // paste and menu code dispatch on the collection's type when this node
                            // is chosen.
                            dataSetsNode.Tag = zeroNode.iocb;
                            dataSetsNode.Key = zeroNode.iocb.iofr;
                            foreach (iockm dataSet in zeroNode.iocb) {
                                Node dataSetNode = new Node(dataSet.Name);
                                dataSetNode.ImageIndex = imageIndexDataSet;
                                dataSetNode.Tag = dataSet;
                                dataSetNode.Key = dataSet.iofr;
                                // Data set members are listed only in the edit mode; mode iomc
                                // shows data sets without their entries.
                                if (ViewType == Iec61850ServerTreeMode.iomb) {
                                    foreach (iockn dataSetEntry in dataSet.Members) {
                                        Node entryNode = new Node(dataSetEntry.iocf);
                                        entryNode.ImageIndex = imageIndexDataSet;
                                        entryNode.Tag = dataSetEntry;
                                        entryNode.Key = dataSetEntry.iofr;
                                        dataSetNode.Nodes.Add(entryNode);
                                    }

                                    if (IsEditViewType) {
                                        // This pseudo node is appended after all entries, so
                                        // within a data set the "Add..." node is always last.
                                        Node addEntryNode = new Node(iomf.ioma("IEC61850AddDataSetItem") + "...");
                                        addEntryNode.ImageIndex = imageIndexDataSet;
                                        addEntryNode.Tag = addDataSetItemTag;
                                        addEntryNode.ForeColor = Color.Blue;
                                        dataSetNode.Nodes.Add(addEntryNode);
                                    }
                                }

                                dataSetsNode.Nodes.Add(dataSetNode);
                            }

                            if (IsEditViewType) {
                                Node addDataSetNode = new Node(iomf.ioma("IEC61850AddDataSet") + "...");
                                addDataSetNode.ImageIndex = imageIndexDataSet;
                                addDataSetNode.Tag = addDataSetTag;
                                addDataSetNode.ForeColor = Color.Blue;
                                dataSetsNode.Nodes.Add(addDataSetNode);
                            }

                            // In the edit mode the group is kept even when empty so its "Add..."
                            // node can be reached; in iomc an empty group is dropped.
                            if (ViewType == Iec61850ServerTreeMode.iomb || dataSetsNode.Nodes.Count > 0) {
                                logicalNodeNode.Nodes.Add(dataSetsNode);
                            }

                            // Report control blocks are shown only in the edit mode.
                            if (ViewType == Iec61850ServerTreeMode.iomb) {
                                Node reportsNode = new Node(IOManagerResources.iomzg);
                                reportsNode.ImageIndex = imageIndexReport;
                                reportsNode.Tag = zeroNode.ioca;
                                reportsNode.Key = zeroNode.ioca.iofr;
                                foreach (iockp report in zeroNode.ioca) {
                                    Node reportNode = new Node(report.Name);
                                    reportNode.ImageIndex = imageIndexReport;
                                    reportNode.Tag = report;
                                    reportNode.Key = report.iofr;
                                    reportsNode.Nodes.Add(reportNode);
                                }

                                if (IsEditViewType) {
                                    Node addReportNode = new Node(iomf.ioma("IEC61850AddRCB") + "...");
                                    addReportNode.ImageIndex = imageIndexReport;
                                    addReportNode.Tag = addReportTag;
                                    addReportNode.ForeColor = Color.Blue;
                                    reportsNode.Nodes.Add(addReportNode);
                                }

                                if (ViewType == Iec61850ServerTreeMode.iomb || reportsNode.Nodes.Count > 0) {
                                    logicalNodeNode.Nodes.Add(reportsNode);
                                }
                            }
                        }
                    }
                }

                // Data objects are listed in iomb and iomd; in iomd a data object with no
                // attribute nodes is dropped.
                if (ViewType == Iec61850ServerTreeMode.iomb || ViewType == Iec61850ServerTreeMode.iomd) {
                    foreach (iockt dataObject in logicalNode.iocb) {
                        Node dataObjectNode = new Node(dataObject.Name);
                        dataObjectNode.ImageIndex = imageIndexDataObject;
                        dataObjectNode.Tag = dataObject;
                        dataObjectNode.Key = dataObject.iofr;
                        AddAttributeNodes(dataObjectNode, dataObject.iocd);
                        if (ViewType == Iec61850ServerTreeMode.iomb || dataObjectNode.Nodes.Count > 0) {
                            logicalNodeNode.Nodes.Add(dataObjectNode);
                        }
                    }
                }

                // The iofp flag on an item decides whether children may be added to it, both here
                // and in the context menu.
                if (IsEditViewType && logicalNode.iofp) {
                    Node addDataObjectNode = new Node(iomf.ioma("IEC61850AddCDCNode") + "...");
                    addDataObjectNode.ImageIndex = imageIndexDataObject;
                    addDataObjectNode.Tag = addDataObjectTag;
                    addDataObjectNode.ForeColor = Color.Blue;
                    logicalNodeNode.Nodes.Add(addDataObjectNode);
                }

                // Outside the edit mode empty nodes are pruned bottom-up: for example in iomc a
                // plain logical node that gets no children is dropped, and a device whose logical
                // nodes were all dropped is not added either.
                if (ViewType == Iec61850ServerTreeMode.iomb || logicalNodeNode.Nodes.Count > 0) {
                    deviceNode.Nodes.Add(logicalNodeNode);
                }
            }

            if (IsEditViewType && device.iofp) {
                Node addLogicalNodeNode = new Node(iomf.ioma("IEC61850AddLN") + "...");
                addLogicalNodeNode.ImageIndex = imageIndexLogicalNode;
                addLogicalNodeNode.Tag = addLogicalNodeTag;
                addLogicalNodeNode.ForeColor = Color.Blue;
                deviceNode.Nodes.Add(addLogicalNodeNode);
            }

            if (ViewType == Iec61850ServerTreeMode.iomb || deviceNode.Nodes.Count > 0) {
                Nodes.Add(deviceNode);
            }
        }

        // The key list taken before the rebuild is passed back with the new tree.
        iomi.ioma(this, expandedKeys);
    }

    /// <summary>
    /// Used after add and paste: rebuilds, then selects and expands the node whose key matches, if
    /// one exists.
    /// </summary>
    public void iomb(string key) {
        iomb();
        Node node = GetNodeFromKey(key);
        if (node != null) {
            SelectedNode = node;
            node.Expand();
        }
    }

    /// <summary>
    /// Recurses depth first: each attribute's iocc children are added under it before it is
    /// attached, so nesting follows the configuration. A null list adds nothing, but the parent can
    /// still get its "Add..." node.
    /// </summary>
    private void AddAttributeNodes(Node parent, List<iockv> attributes) {
        if (attributes != null) {
            foreach (iockv attribute in attributes) {
                Node attributeNode = new Node(attribute.Name);
                attributeNode.ImageIndex = imageIndexAttribute;
                attributeNode.Tag = attribute;
                attributeNode.Key = attribute.iofr;
                AddAttributeNodes(attributeNode, attribute.iocc);
                parent.Nodes.Add(attributeNode);
            }
        }

        // Only parents tagged with an iockf item can get the add-attribute pseudo node, which is
        // appended after all real attributes.
        if (parent.Tag is iockf item) {
            if (IsEditViewType && item.iofp) {
                Node addAttributeNode = new Node(iomf.ioma("IEC61850AddAttribute") + "...");
                addAttributeNode.ImageIndex = imageIndexAttribute;
                addAttributeNode.Tag = addAttributeTag;
                addAttributeNode.ForeColor = Color.Blue;
                parent.Nodes.Add(addAttributeNode);
            }
        }
    }

    /// <summary>
    /// Refreshes the selected node's text and key in place without a rebuild, and only when the
    /// given item is the selected node's tag; otherwise nothing changes.
    /// </summary>
    public void ioma(iockf item) {
        if (SelectedNode == null) {
            return;
        }

        if (!(SelectedNode.Tag is iockf selected)) {
            return;
        }

        if (selected != item) {
            return;
        }

        SelectedNode.Text = item.Name;
        SelectedNode.Key = item.iofr;
    }

    /// <summary>
    /// Selecting a blue pseudo node runs AddChild on its parent, so clicking "Add attribute..."
    /// under a data object opens the attribute dialog for that data object.
    /// </summary>
    public override void OnAfterSelect(Node node) {
        base.OnAfterSelect(node);
        if (!(node.Tag is iockf)) {
            string tag = node.Tag as string;
            if (tag == addLogicalNodeTag || tag == addDataObjectTag || tag == addAttributeTag || tag == addDataSetTag || tag == addDataSetItemTag || tag == addReportTag) {
                AddChild(node.Parent);
            }
        }
    }

    /// <summary>
    /// The menu is rebuilt on every right click in the edit mode, from flags and the type of the
    /// item under the cursor.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
        if (IsEditViewType) {
            if (e.Button == MouseButtons.Right) {
                contextMenu.Items.Clear();
                Node node = GetNodeAt(e.X, e.Y);
                if (node != null) {
                    iockf item = node.Tag as iockf;
                    if (item == null) {
                        return;
                    }

                    if (item.iocf.HasFlag(iockb.iocc)) {
                        //copyable
                        contextMenu.Items.Add(copyMenuItem);
                        copyMenuItem.Text = iomf.ioma("Copy");
                    }

                    if (item.iocf.HasFlag(iockb.iocd)) {
                        //pastable
                        if (ioma(item.GetType())) {
                            contextMenu.Items.Add(pasteMenuItem);
                        }

                        pasteMenuItem.Text = iomf.ioma("Paste");
                        // Menu text follows the target type: devices get logical nodes, data set
                        // groups get data sets, report groups get reports.
                        if (item is iockh) {
                            pasteMenuItem.Text = iomf.ioma("IEC61850PasteLN");
                        }
                        else if (item is iockl) {
                            pasteMenuItem.Text = iomf.ioma("IEC61850PasteDataSet");
                        }
                        else if (item is iocko) {
                            pasteMenuItem.Text = iomf.ioma("IEC61850PasteRCB");
                        }
                    }

                    if (item.iocg) {
                        //editable
                        contextMenu.Items.Add(deleteMenuItem);
                    }

                    // Add text follows the parent type, matching the dialog or direct add that
                    // AddChild runs for that type.
                    if (item.iofp) {
                        contextMenu.Items.Add(addMenuItem);
                        addMenuItem.Text = iomf.ioma("Add");
                        if (item is iockh) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddLN");
                        }
                        else if (item is iockk) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddCDCNode");
                        }
                        else if (item is iockt || item is iockv) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddAttribute");
                        }
                        else if (item is iockl) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddDataSet");
                        }
                        else if (item is iockm) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddDataSetItem");
                        }
                        else if (item is iocko) {
                            addMenuItem.Text = iomf.ioma("IEC61850AddRCB");
                        }
                    }
                }

                // With no items added, for example on empty space, no menu is shown.
                if (contextMenu.Items.Count > 0) {
                    contextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
                }
            }
        }

        base.OnMouseUp(e);
    }

    /// <summary>
    /// In the edit mode Delete with a selected node runs the same handler as the delete menu item.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e) {
        if (IsEditViewType) {
            if (e.KeyCode == Keys.Delete) {
                if (SelectedNode == null) {
                    return;
                }

                OnDeleteClick(this, EventArgs.Empty);
            }
        }

        base.OnKeyDown(e);
    }

    /// <summary>
    /// Acts on SelectedNode and does nothing unless its tag is an iockf whose iocg flag allows
    /// deletion.
    /// </summary>
    private void OnDeleteClick(object sender, EventArgs e) {
        if (!IsEditViewType) {
            return;
        }

        Node node = SelectedNode;
        iockf item = node.Tag as iockf;
        if (item == null || !item.iocg) {
            return;
        }

        // The node to select after deletion is chosen first: the previous sibling, else the next
        // sibling, else the parent. A sibling that is a pseudo node falls back to the parent; for
        // example, deleting the only data set, whose next sibling is "Add data set...", selects
        // the data sets group.
        string nextKey = "";
        Node nextNode = null;
        if (node.PreviousSiblingNode != null) {
            nextNode = node.PreviousSiblingNode;
            string previousTag = nextNode.Tag as string;
            if (previousTag != null && previousTag.StartsWith("Add")) {
                nextNode = null;
            }
        }
        else if (node.NextSiblingNode != null) {
            nextNode = node.NextSiblingNode;
            string followingTag = nextNode.Tag as string;
            if (followingTag != null && followingTag.StartsWith("Add")) {
                nextNode = null;
            }
        }

        if (nextNode == null) {
            nextNode = node.Parent;
        }

        if (nextNode != null) {
            // Only the key string is kept, because the rebuild replaces every Node; a non-string
            // key yields null and nothing is reselected.
            nextKey = nextNode.Key as string;
        }

        string warning = null;
        // A data set still used by report control blocks, found through iocj, produces a warning
        // that lists each report's iofq on its own line.
        if (item is iockm) {
            iockm dataSet = item as iockm;
            iockp[] reports = item.iocj.ioca(dataSet.iofr);
            if (reports != null && reports.Length > 0) {
                warning = null;
                foreach (iockp report in reports) {
                    if (warning == null) {
                        warning = report.iofq;
                    }
                    else {
                        warning = warning + System.Environment.NewLine + report.iofq;
                    }
                }

                warning = string.Format(iomf.ioma("IEC61850_DataSetIsReferenced"), dataSet.iofq, warning);
            }
        }
        else if (item is iockt || item is iockv) {
            iockn[] entries = item.iocj.ioca(item);
            if (entries != null && entries.Length > 0) {
                warning = null;
                foreach (iockn entry in entries) {
                    if (warning == null) {
                        warning = entry.iofq;
                    }
                    else {
                        warning = warning + System.Environment.NewLine + entry.iofq;
                    }
                }

                warning = string.Format(iomf.ioma("IEC61850_AttributeIsReferenced"), item.iofq, warning);
            }
        }

        // Without references the item is deleted with no prompt; with them, answering No leaves
        // everything unchanged.
        if (warning != null) {
            if (DialogResult.No == MessageBox.Show(this, warning, iomf.ioma("delete"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)) {
                return;
            }
        }

        // The item removes itself through iofz, then the tree is rebuilt and the node chosen above
        // is selected and expanded by key.
        item.iofz();
        iomb();
        if (!string.IsNullOrEmpty(nextKey)) {
            Node nodeToSelect = GetNodeFromKey(nextKey);
            if (nodeToSelect != null) {
                SelectedNode = nodeToSelect;
                nodeToSelect.Expand();
            }
        }
    }

    /// <summary>
    /// Acts on SelectedNode, while OnAfterSelect passes the parent of the clicked pseudo node
    /// instead.
    /// </summary>
    private void OnAddClick(object sender, EventArgs e) {
        if (!IsEditViewType) {
            return;
        }

        Node node = SelectedNode;
        AddChild(node);
    }

    /// <summary>
    /// Dispatches on the node's tag type. Each branch that uses a dialog fills it with candidates
    /// from the item, creates the chosen child and records its key; cancelling reselects the node,
    /// moving selection off a pseudo node that started the add.
    /// </summary>
    private void AddChild(Node node) {
        if (!IsEditViewType) {
            return;
        }

        if (node == null || node.Tag == null) {
            return;
        }

        // If no branch matches, the rebuild reselects the node itself.
        string keyToSelect = node.Key as string;
        iockh device = node.Tag as iockh;
        if (device != null) {
            Iec61850ServerCfg_LN_Type lnType = 0;
            using (Iec61850ServerAddLNForm dialog = new Iec61850ServerAddLNForm(imageList.Images[imageIndexLogicalNode] as Bitmap)) {
                dialog.LNTypes = device.ioca();
                if (dialog.ShowDialog() == DialogResult.OK) {
                    lnType = dialog.SelectedLNType;
                }
            }

            // A value of 0 means no logical node type was chosen.
            if (lnType == 0) {
                SelectedNode = node;
                return;
            }

            // Creates a logical node of the chosen type on the device and remembers its key for
            // selection after the rebuild.
            keyToSelect = device.ioca(lnType, true).iofr;
        }

        iockk logicalNode = node.Tag as iockk;
        if (logicalNode != null) {
            iocki dataObjectInfo = null;
            using (Iec61850ServerAddNodeForm dialog = new Iec61850ServerAddNodeForm(imageList.Images[imageIndexDataObject] as Bitmap)) {
                dialog.Nodes = logicalNode.ioca();
                if (dialog.ShowDialog() == DialogResult.OK) {
                    dataObjectInfo = dialog.SelectedNode;
                }
            }

            if (dataObjectInfo == null) {
                SelectedNode = node;
                return;
            }

            // Adds the chosen data object to the logical node and keeps its key.
            keyToSelect = logicalNode.ioca(dataObjectInfo).iofr;
        }

        iockt dataObject = node.Tag as iockt;
        if (dataObject != null) {
            iockr attributeInfo = null;
            using (Iec61850ServerAddAttributeForm dialog = new Iec61850ServerAddAttributeForm(imageList.Images[imageIndexAttribute] as Bitmap)) {
                dialog.Attributes = dataObject.ioca();
                if (dialog.ShowDialog() == DialogResult.OK) {
                    attributeInfo = dialog.SelectedAttribute;
                }
            }

            if (attributeInfo == null) {
                SelectedNode = node;
                return;
            }

            // Adds the chosen attribute to the data object and keeps its key.
            keyToSelect = dataObject.ioca(attributeInfo).iofr;
        }

        iockv attribute = node.Tag as iockv;
        if (attribute != null) {
            iocku subAttributeInfo = null;
            using (Iec61850ServerAddCDCAttrForm dialog = new Iec61850ServerAddCDCAttrForm(imageList.Images[imageIndexAttribute] as Bitmap)) {
                dialog.Attributes = attribute.ioca();
                if (dialog.ShowDialog() == DialogResult.OK) {
                    subAttributeInfo = dialog.SelectedAttribute;
                }
            }

            if (subAttributeInfo == null) {
                SelectedNode = node;
                return;
            }

            // Nested attributes go through the same pattern with their own dialog and info type.
            keyToSelect = attribute.ioca(subAttributeInfo).iofr;
        }

        iockl dataSets = node.Tag as iockl;
        if (dataSets != null) {
            // Data set and report groups add a new child directly, without a dialog.
            keyToSelect = dataSets.ioca().iofr;
        }

        iockm dataSet = node.Tag as iockm;
        if (dataSet != null) {
            // The data set dialog gets this tree and the configuration, and the branch returns
            // without the final rebuild.
            using (iomafz dialog = new iomafz(this, dataSet)) {
                dialog.ioma = serverCfg;
                if (dialog.ShowDialog(this) != DialogResult.OK) {
                    if (SelectedNode != null) {
                        //possible edit item was created event before edt clicked cancel button
                        if (SelectedNode.Tag as string == addDataSetItemTag) {
                            SelectedNode = SelectedNode.Parent;
                        }
                    }
                }
            }

            return;
        }

        iocko reports = node.Tag as iocko;
        if (reports != null) {
            keyToSelect = reports.ioca().iofr;
        }

        iomb(keyToSelect);
    }

    /// <summary>
    /// True once a copy has succeeded; nothing in this class clears it.
    /// </summary>
    public bool HasCopiedItem {
        get {
            return copiedData != null;
        }
    }

    /// <summary>
    /// Allowed pairs are data set into data sets group, report into report group, logical node into
    /// device and data object into logical node. Types are compared exactly, so a derived type of a
    /// listed one does not match.
    /// </summary>
    public bool ioma(Type targetType) {
        if (!HasCopiedItem) {
            return false;
        }

        if (copiedType == typeof(iockm)) {
            return targetType == typeof(iockl);
        }

        if (copiedType == typeof(iockp)) {
            return targetType == typeof(iocko);
        }

        if (copiedType == typeof(iockk)) {
            return targetType == typeof(iockh);
        }

        if (copiedType == typeof(iockt)) {
            return targetType == typeof(iockk);
        }

        return false;
    }

    /// <summary>
    /// Copies the whole object graph of the selected item into copiedData with BinaryFormatter,
    /// provided its iocf flags mark it copyable.
    /// </summary>
    public void iomc(object sender, EventArgs e) {
        if (SelectedNode == null) {
            return;
        }

        if (!(SelectedNode.Tag is iockf item)) {
            return;
        }

        if (!item.iocf.HasFlag(iockb.iocc)) {
            return;
        }

        try {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (MemoryStream stream = new MemoryStream()) {
                formatter.Serialize(stream, item);
                copiedData = stream.ToArray();
                // The runtime type is stored so ioma(Type) can pair it with paste targets.
                copiedType = item.GetType();
            }
        }
        catch (Exception ex) {
            // Any serialization error is shown in a message box and the previous copy is kept.
            System.Windows.Forms.MessageBox.Show(this, iomf.ioma("Iec61850Server_CopyClipboard_Error", ex.Message),
                iomf.ioma("IEC61850Server_Copy"), System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Each paste deserializes the stored bytes into a new object graph, so pasting twice adds two
    /// independent copies.
    /// </summary>
    public void iomd(object sender, EventArgs e) {
        if (SelectedNode == null) {
            return;
        }

        if (!(SelectedNode.Tag is iockf target)) {
            return;
        }

        if (!target.iocf.HasFlag(iockb.iocd)) {
            return;
        }

        if (!ioma(target.GetType())) {
            return;
        }

        string pastedKey = null;
        try {
            iockf pasted = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (MemoryStream stream = new MemoryStream(copiedData)) {
                // A result that is not an iockf becomes null and matches none of the branches
                // below.
                pasted = formatter.Deserialize(stream) as iockf;
            }

            iockm pastedDataSet = pasted as iockm;
            if (pastedDataSet != null) {
                iockl dataSets = target as iockl;
                if (dataSets != null) {
                    // Every branch attaches the copy through the target's ioca overload and
                    // records its key only when the target has the matching type.
                    dataSets.ioca(pastedDataSet);
                    pastedKey = pastedDataSet.iofr;
                }
            }

            iockp pastedReport = pasted as iockp;
            if (pastedReport != null) {
                iocko reports = target as iocko;
                if (reports != null) {
                    reports.ioca(pastedReport);
                    pastedKey = pastedReport.iofr;
                }
            }

            iockk pastedLogicalNode = pasted as iockk;
            if (pastedLogicalNode != null) {
                iockh device = target as iockh;
                if (device != null) {
                    device.ioca(pastedLogicalNode);
                    pastedKey = pastedLogicalNode.iofr;
                }
            }

            // A data object goes, as the add dialog offers it, only to a logical node whose class has it
            // and that does not hold it yet.
            iockt pastedDataObject = pasted as iockt;
            if (pastedDataObject != null) {
                iockk logicalNode = target as iockk;
                // The candidate list is matched to the pasted object by its Name.
                if (logicalNode != null && logicalNode.ioca().Any(i => i.iocd == pastedDataObject.Name)) {
                    logicalNode.ioca(pastedDataObject);
                    pastedKey = pastedDataObject.iofr;
                }
            }
        }
        catch (Exception ex) {
            // Errors from deserializing or attaching are reported, and no rebuild follows.
            System.Windows.Forms.MessageBox.Show(this,
                iomf.ioma("Iec61850Server_PasteClipboard_Error", ex.Message), iomf.ioma("IEC61850Server_Paste"),
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        // The tree is rebuilt and the pasted item selected only when something was attached.
        if (!string.IsNullOrEmpty(pastedKey)) {
            iomb(pastedKey);
        }
    }
}
