/*
 * Mirrors the group hierarchy held in apr.iocc in the tree control apc and keeps both in step
 * while the user edits. The tree is built recursively from groups, with each group's subgroup
 * nodes placed ahead of its signal nodes. Overlays then mark groups and signals as locked, using a
 * state check (iomdj) for red and a type check (iomdh) for green. Drags start in iomdr, iomds
 * decides whether the drop is allowed, and iomdu changes the model first and then the nodes before
 * refreshing overlays. Label edits clear the form's AcceptButton and CancelButton for the length
 * of the edit, and aqf holds a signal's name while that signal is being edited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using LabelEditEventArgs = Crownwood.DotNetMagic.Controls.LabelEditEventArgs;

using qualelia.IoConfiguration;
using qualelia.Controls;
using qualelia.LocalizationSupport;
using qualelia.View.Utility;
#region Namespaces
using qualelia;
#endregion

/// <summary>
/// Hauptformfenster
/// </summary>
public partial class iomjp : Form, iomie, iocamf, iocame, cytaRio.Shared.Gui.Controls.IEditPreprocessors
{
    #region Verwaltung der Signalbaumliste

    /// <summary>
    /// Builds the drag image. Width is the measured text rounded to the nearest pixel, plus 16 for
    /// the icon and 8 for padding and border, capped at 255; height is fixed at 20. For example, a
    /// text width of 100.4 gives (int)100.9 = 100, so the image is 124 pixels wide.
    /// </summary>
    private Bitmap iomdb(string text, int imageIndex)
    {
        Bitmap bitmap;
        // Graphics comes from the tree control, so the text is measured in the tree's font and
        // device context, and the bitmap is created to match that context.
        using (var graphics = this.apc.CreateGraphics())
        {
            SizeF textSize = graphics.MeasureString(text, this.apc.Font);

            bitmap = new Bitmap(Math.Min(255, ((int)(textSize.Width + 0.5)) + 16 + 6 + 2), 20, graphics);
            using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
            {
                // Border drawn with apv, inner area filled with apw, icon from the tree's image
                // list at (2,2) and text at x = 20, just right of the 16-pixel icon.
                bitmapGraphics.DrawRectangle(this.apv, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                bitmapGraphics.FillRectangle(this.apw, 1, 1, bitmap.Width - 2, bitmap.Height - 2);
                bitmapGraphics.DrawImageUnscaled(this.apc.ImageList.Images[imageIndex], 2, 2);
                bitmapGraphics.DrawString(text, this.apc.Font, SystemBrushes.ControlText, 20, 2);
            }
        }
        return bitmap;
    }
    /// <summary>
    /// Bildet den Signalbaum ab
    /// </summary>
    private void iomdc()
    {
        // Selection is cleared before the nodes, so no selection points at a node that has just
        // been removed.
        this.apc.ClearSelection();
        this.apc.Nodes.Clear();
        // Each top-level group gets its whole subtree built first, and then its lock overlays are
        // set on that subtree.
        foreach (iocaaw group in this.apr.iocc)
        {
            Node groupNode = this.iomdn(group);
            this.apc.Nodes.Add(groupNode);
            this.iomdm(groupNode);
        }
        Node addNode;
        // The trailing add-group entry has image 2 and a null Tag, which sets it apart from group
        // and signal nodes, whose Tag is always a wrapper object.
        addNode = new Node(global::iomf.ioma("ClickToAddGroup"), 2);
        addNode.Tag = null;
        addNode.ForeColor = Color.Blue;
        addNode.OverlayImageIndex = SignalTreeImageList.OverlayNewIndex;
        this.apc.Nodes.Add(addNode);
        // Count > 1 means at least one group exists besides the add-group node; with no groups,
        // nothing is selected.
        if (this.apc.Nodes.Count > 1)
        {
            this.apc.SelectedNode = this.apc.Nodes[0];

        }
    }
    /// <summary>
    /// True when any item of the group passes iomde. A null item list counts as false.
    /// </summary>
    public bool iomdd(iocaaw group)
    {
        if (group.iocp == null)
            return false;
        foreach (iocaav item in group.iocp)
        {
            if (this.iomde(item))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Checks whether one item is configured, based on its kind. Device items ignore their own
    /// value and depend only on the interface found under key (47, 0) having iocc or iocd set.
    /// Profile-based kinds need a non-empty ProfileName. For kind iocg, an ioczg source must be
    /// enabled with GenerateGroups on, while an ioczc value always counts.
    /// </summary>
    private bool iomde(iocaav item)
    {
        if (item.ioca == iocaau.Device)
        {
            iocafu deviceInterface = this.apr.iocf(iocbbk.ioca((PcInterfaceType)47, 0)) as iocafu;
            if (deviceInterface != null)
            {
                return ((iociu)deviceInterface).iocc || ((iociu)deviceInterface).iocd;
            }
        }
        else if (item.ioca == iocaau.iocc)
        {
            iocaio source = item.iocb as iocaio;
            if (source != null)
            {
                return !string.IsNullOrEmpty(source.ProfileName);
            }
        }
        else if (item.ioca == iocaau.iocd)
        {
            iocaaq source = item.iocb as iocaaq;
            if (source != null)
            {
                return !string.IsNullOrEmpty(source.ProfileName);
            }
        }
        else if (item.ioca == iocaau.ioce)
        {
            iocaxy source = item.iocb as iocaxy;
            if (source != null)
            {
                return !string.IsNullOrEmpty(source.ProfileName);
            }
        }
        else if (item.ioca == iocaau.iocf)
        {
            iocnk source = item.iocb as iocnk;
            if (source != null)
            {
                return !string.IsNullOrEmpty(source.ProfileName);
            }
        }
        else if (item.ioca == iocaau.iocg)
        {
            ioczg source = item.iocb as ioczg;
            if (source != null)
            {
                return ((iocalv)source).Enabled && source.GenerateGroups;
            }
            // Reached only when the value is not an ioczg.
            if (item.iocb is ioczc)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Find returns null when no item matches, so this is true if any item passes the type check
    /// iomdh. Expects group.iocp to be non-null.
    /// </summary>
    public bool iomdf(iocaaw group)
    {
        return group.iocp.Find(new Predicate<iocaav>(this.iomdh)) != null;
    }
    /// <summary>
    /// Variant of iomdf that tolerates a null list; iomdl uses it.
    /// </summary>
    private bool iomdg(List<iocaav> items)
    {
        if (items == null)
            return false;
        foreach (iocaav item in items)
        {
            if (this.iomdh(item))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Type-only check: true when the item's value has a type that fits its kind. Enabled flags and
    /// interface state are not looked at, so this is looser than iomdj.
    /// </summary>
    private bool iomdh(iocaav item)
    {
        iocaau kind = item.ioca;
        object value = item.iocb;
        // Device and iocj items accept either a module (iocalv) or an interface (iociu) as their
        // value.
        if (kind == iocaau.Device || kind == iocaau.iocj)
        {
            if (value is iocalv || value is iociu)
            {
                return true;
            }
        }
        else if (kind == iocaau.iocc)
        {
            if (value is iocaio)
            {
                return true;
            }
        }
        else if (kind == iocaau.iocd)
        {
            if (value is iocaaq)
            {
                return true;
            }
        }
        else if (kind == iocaau.ioce)
        {
            if (value is iocaxy)
            {
                return true;
            }
        }
        else if (kind == iocaau.iocf)
        {
            if (value is iocnk)
            {
                return true;
            }
        }
        else if (kind == iocaau.iocg)
        {
            if (value is ioczg)
            {
                return true;
            }
            if (item.iocb is ioczc)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same as iomdf, but uses the state-based check iomdj.
    /// </summary>
    public bool iomdi(iocaaw group)
    {
        return group.iocp.Find(new Predicate<iocaav>(this.iomdj)) != null;
    }
    /// <summary>
    /// State-based lock check. For Device and iocj items, an interface of type iociu must be found
    /// under the key for that kind, otherwise the result is false. Then the value decides: a
    /// module, the interface itself, an iocix or an iocagc each have their own rule. The other
    /// kinds need an enabled source.
    /// </summary>
    private bool iomdj(iocaav item)
    {
        iocaau kind = item.ioca;
        object value = item.iocb;
        if (kind == iocaau.Device || kind == iocaau.iocj)
        {
            // Device items use interface key 47 and iocj items use 77, both with 0 as the second
            // argument.
            PcInterfaceType key = (PcInterfaceType)((kind == iocaau.Device) ? 47 : 77);
            if (this.apr.iocf(iocbbk.ioca(key, 0)) is iociu deviceInterface)
            {
                if (value is iocalv module)
                {
                    // A disabled module is never locked, whatever the interface flags say.
                    if (!module.Enabled)
                    {
                        return false;
                    }
                    if (deviceInterface.iocc || deviceInterface.iocd)
                    {
                        return true;
                    }
                }
                else if (value == (object)deviceInterface)
                {
                    // The value is the interface object itself (same reference). It needs iocb set
                    // and also iocc or iocd set.
                    if (deviceInterface.iocb && (deviceInterface.iocc || deviceInterface.iocd))
                    {
                        return true;
                    }
                }
                else if (value is iocix)
                {
                    if (deviceInterface.iocc || deviceInterface.iocd)
                    {
                        return true;
                    }
                }
                else if (value is iocagc)
                {
                    // An iocagc is checked through its linked module. A missing or disabled module
                    // gives false, and only the interface's iocd flag counts here, not iocc.
                    iocalv linkedModule = ((iocagc)value).ioca;
                    if (linkedModule != null)
                    {
                        if (!linkedModule.Enabled)
                        {
                            return false;
                        }
                        if (deviceInterface.iocd)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else if (kind == iocaau.iocc)
        {
            if (value is iocaio source)
            {
                // Enabled is read through the iocalv type; the cast throws if the source does not
                // derive from it.
                return ((iocalv)source).Enabled;
            }
        }
        else if (kind == iocaau.iocd)
        {
            if (value is iocaaq source)
            {
                return ((iocalv)source).Enabled;
            }
        }
        else if (kind == iocaau.ioce)
        {
            if (value is iocaxy source)
            {
                return ((iocalv)source).Enabled;
            }
        }
        else if (kind == iocaau.iocf)
        {
            if (value is iocnk source)
            {
                return ((iocalv)source).Enabled;
            }
        }
        else if (kind == iocaau.iocg)
        {
            if (value is ioczg source)
            {
                // Same rule as in iomde: an ioczg must be enabled and have GenerateGroups set,
                // while an ioczc always counts.
                return ((iocalv)source).Enabled && source.GenerateGroups;
            }
            if (value is ioczc)
            {
                return true;
            }
        }
        return false;
    }
    public bool iomdk()
    {
        // The add-group node has a null Tag, so iomdl returns false for it.
        foreach (Node node in this.apc.Nodes)
        {
            if (this.iomdl(node))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Recursive check of a group node and all of its descendants, using the type check iomdg.
    /// Child nodes whose Tag is not an iomoo, such as signal nodes, return false at the first
    /// check.
    /// </summary>
    public bool iomdl(Node groupNode)
    {
        iomoo groupItem = groupNode.Tag as iomoo;
        if (groupItem == null)
            return false;
        iocaaw group = groupItem.ioma as iocaaw;
        if (group == null)
            return false;
        if (iomdg(group.iocp))
            return true;
        foreach (Node node in groupNode.Nodes)
        {
            if (iomdl(node))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Setzt die Overlayicons im TreeView, um gelockte Knoten zu markieren. Parameter: Knoten, an dem angefangen wird, null für alle
    /// </summary>
    /// <param name="startNode">Knoten, an dem angefangen wird, null für alle</param>
    void iomdm(Node startNode)
    {
        // With a null start node, every top-level node is processed, including the add-group node,
        // which has no wrapper and is skipped.
        List<Node> nodes = new List<Node>();
        if (startNode == null)
        {
            for (int i = 0; i < apc.Nodes.Count; i++)
            {
                nodes.Add(apc.Nodes[i]);
            }
        }
        else
        {
            nodes.Add(startNode);
        }
        if (startNode != null)
        {
            // Only a given start node has its overlay reset. Each recursive call passes a child,
            // so children are reset. With null, top-level overlays are only set and never cleared,
            // and the add-group node keeps its overlay.
            startNode.OverlayImageIndex = -1;
        }
        foreach (Node node in nodes)
        {
            iomoo groupItem = node.Tag as iomoo;
            iomop signalItem = node.Tag as iomop;
            if (groupItem != null)
            {
                iocaaw group = groupItem.ioma as iocaaw;
                if (group == null)
                {
                    // This return ends the whole call, not just this node, so the remaining nodes
                    // in the list and their children are not processed.
                    return;
                }

                // A red lock (iomdj) takes priority; the green mark from the type check iomdh is
                // tried only when no entry is red.
                bool locked = false;
                foreach (iocaav entry in group.iocp)
                {
                    if (this.iomdj(entry))
                    {
                        node.OverlayImageIndex = SignalTreeImageList.OverlayLockedIndex;
                        locked = true;
                        break;
                    }
                }
                if (!locked)
                {
                    foreach (iocaav entry in group.iocp)
                    {
                        if (this.iomdh(entry))
                        {
                            node.OverlayImageIndex = SignalTreeImageList.OverlayLockedGreenIndex;
                            break;
                        }
                    }
                }
            }
            else if (signalItem != null)
            {
                // Signal nodes take their lock state from the parent group. iocr gives the object
                // linked to the signal, and the node is red if an entry holding that same
                // reference passes iomdj.
                iocbao signal = signalItem.ioma as iocbao;
                if (signal == null)
                {
                    // As with groups, these returns end the whole call.
                    return;
                }

                iomoo parentItem = node.Parent.Tag as iomoo;
                if (parentItem == null)
                {
                    return;
                }

                iocaaw parentGroup = parentItem.ioma as iocaaw;
                if (parentGroup == null)
                {
                    return;
                }

                object linkedObject = parentGroup.iocr(signal);

                foreach (iocaav entry in parentGroup.iocp)
                {
                    if (linkedObject == entry.iocb && this.iomdj(entry))
                    {
                        node.OverlayImageIndex = SignalTreeImageList.OverlayLockedIndex;
                        break;
                    }
                }
            }
            // Recursing into the children covers both subgroup nodes and signal nodes.
            foreach (Node childNode in node.Nodes)
            {
                iomdm(childNode);
            }
        }
    }

    /// <summary>
    /// Builds a group node recursively. Subgroup nodes are added before signal nodes, and the
    /// handlers below rely on this order when they subtract ioct.Count from a node index to get a
    /// signal index.
    /// </summary>
    private Node iomdn(iocaaw group)
    {
        Node groupNode = new Node(group.iocn, group.iocq);
        groupNode.Tag = iomao(group);
        foreach (iocaaw childGroup in group.ioct)
            groupNode.Nodes.Add(iomdn(childGroup));
        foreach (iocbao signal in group.iocv)
        {
            // Signal node text is "iolj: Name" and its image index comes from the signal's ioio.
            groupNode.Nodes.Add(new Node(string.Format("{0}: {1}", signal.iolj, signal.Name), signal.ioio)
            {
                Tag = iomao(signal)
            });
        }
        return groupNode;
    }

    /// <summary>
    /// Returns the index of the first signal node, which is the number of leading non-signal nodes,
    /// or Count if there is none. For example, with 2 subgroups and 3 signals it returns 2.
    /// </summary>
    private int iomdp(NodeCollection nodes)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].Tag is iomop)
            {
                return i;
            }
        }
        return nodes.Count;
    }

    /// <summary>
    /// Zeigt die Signale vom zugehörigen Module im Treeview an
    /// </summary>
    /// <param name="groupNode">Der Node, der gefilled werden soll</param>
    /// <param name="group">Das Modul, welches abgefragt werden soll</param>
    void iomdq(Node groupNode, iocaaw group)
    {
        // Rebuilds only the signal children of a group node from group.iocv; subgroup nodes are
        // left in place.
        if (groupNode == null)
        {
            return;
        }
        // Removes nodes from the back, so the indices still to be visited stay valid.
        for (int i = groupNode.Nodes.Count - 1; i >= 0; i--)
        {
            if (groupNode.Nodes[i].Tag is iomop)
            {
                groupNode.Nodes.RemoveAt(i);
            }
        }
        // Appending after the remaining subgroup nodes restores the subgroups-first order that
        // iomdn produces.
        foreach (iocbao signal in group.iocv)
        {
            groupNode.Nodes.Add(new Node(string.Format("{0}: {1}", signal.iolj, signal.Name), signal.ioio)
            {
                Tag = iomao(signal)
            });
        }
    }
    /// <summary>
    /// Signalbaumnode: Beginn des Drags
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomdr(TreeControl sender, StartDragEventArgs e)
    {
        // Starts a drag of either signals or a group. Nodes without an iomls wrapper, such as the
        // add-group node, start no drag.
        Node node = e.Node;
        iomls item = node.Tag as iomls;
        if (item == null)
        {
            return;
        }
        iocbao signal = item.ioma as iocbao;
        if (signal != null)
        {
            // A signal that the parent group links to an object (iocr is non-null) cannot be
            // dragged at all.
            iocaaw group = ((iomls)node.Parent.Tag).ioma as iocaaw;
            if (group.iocr(signal) != null)
            {
                return;
            }
            // Collects every selected signal in sorted order, together with its node at the same
            // index, so the drop can remove node i for signal i. The source group is always the
            // parent of the node the drag started on.
            List<Node> selectedNodes = apc.SortedSelectedNodes;
            List<iocbao> signals = new List<iocbao>(selectedNodes.Count);
            List<Node> signalNodes = new List<Node>(selectedNodes.Count);
            foreach (Node selectedNode in selectedNodes)
            {
                iocbao selectedSignal = ((iomls)selectedNode.Tag).ioma as iocbao;
                if (selectedSignal != null)
                {
                    signals.Add(selectedSignal);
                    signalNodes.Add(selectedNode);
                }
            }
            iomju signalDrag = new iomju(signals.ToArray(), group, signalNodes.ToArray());
            Bitmap dragBitmap = this.iomdb(node.Text, node.ImageIndex);
            // DoDragDrop blocks until the drop ends, so the drag image is disposed only after the
            // drop has been handled.
            using (new DragImage(dragBitmap, Color.Transparent, new Point(-1, dragBitmap.Height + 3)))
            {
                apc.DoDragDrop(signalDrag, DragDropEffects.Move);
                return;
            }
        }
        if (node.Tag is iomoo)
        {
            iomoo groupItem = (iomoo)node.Tag;
            iocaaw draggedGroup = groupItem.ioma as iocaaw;
            // A group drag is offered only when the wrapper's iomz flag is set.
            if (groupItem.iomz)
            {
                iomjv groupDrag = new iomjv(draggedGroup, node);
                Bitmap dragBitmap = this.iomdb(node.Text, node.ImageIndex);
                using (new DragImage(dragBitmap, Color.Transparent, new Point(-1, dragBitmap.Height + 3)))
                {
                    apc.DoDragDrop(groupDrag, DragDropEffects.Move);
                }
            }
        }
    }
    /// <summary>
    /// Signalbaumnode: kann der gezogene Node hier drauf gedroppt werden?
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomds(object sender, DragEventArgs e)
    {
        // Starts at None, so every early return refuses the drop.
        e.Effect = DragDropEffects.None;
        // Drag coordinates are in screen space and have to be converted to client coordinates
        // before the node is looked up.
        Node targetNode = this.apc.GetNodeAt(this.apc.PointToClient(new Point(e.X, e.Y)));
        if (e.Data.GetDataPresent(typeof(iomjv)))
        {
            iomjv groupDrag = e.Data.GetData(typeof(iomjv)) as iomjv;
            // Refuses a drop of a group onto its own node.
            if (groupDrag.iomb == targetNode)
            {
                return;
            }
            if (targetNode != null)
            {
                // A signal target stands for its parent group.
                if (targetNode.Tag is iomop)
                {
                    targetNode = targetNode.Parent;
                }
                if (targetNode.Tag is iomoo)
                {
                    iocaaw targetGroup = ((iomoo)targetNode.Tag).ioma as iocaaw;
                    // Refuses when the target group's iocr is set, when iocg reports the dragged
                    // group, or when the target is the dragged group itself. Empty space and the
                    // add-group node are accepted, and iomdu then moves the group to the top
                    // level.
                    if (targetGroup.iocr)
                    {
                        return;
                    }
                    if (targetGroup.iocg(groupDrag.ioma))
                    {
                        return;
                    }
                    if (targetGroup == groupDrag.ioma)
                    {
                        return;
                    }
                }
            }
            e.Effect = e.AllowedEffect;
        }
        else
        {
            // For signal drags, an external SignalDrag with Shift held is accepted anywhere.
            // Otherwise the pointer must be over a node that has a Tag.
            bool flag = false;
            cytaRio.Shared.Gui.Controls.Tree.SignalDrag signalDrag = e.Data.GetData(typeof(cytaRio.Shared.Gui.Controls.Tree.SignalDrag)) as cytaRio.Shared.Gui.Controls.Tree.SignalDrag;
            if (iomdt(signalDrag))
            {
                flag = true;
            }
            else if (targetNode != null && targetNode.Tag != null)
            {
                if (targetNode.Tag is iomop)
                {
                    targetNode = targetNode.Parent;
                }
                flag = true;
            }
            if (flag)
            {
                e.Effect = e.AllowedEffect;
            }
        }
    }
    /// <summary>
    /// True only for an external SignalDrag while Shift is the only modifier held; the drop then
    /// creates new groups instead of inserting into one.
    /// </summary>
    bool iomdt(cytaRio.Shared.Gui.Controls.Tree.SignalDrag signalDrag)
    {
        return signalDrag != null && Control.ModifierKeys == Keys.Shift;
    }
    /// <summary>
    /// Signalbaumnode: Drop des gezogenen Nodes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomdu(object sender, DragEventArgs e)
    {
        Node targetNode = this.apc.GetNodeAt(this.apc.PointToClient(new Point(e.X, e.Y)));
        // The parent is captured before the move, so that only its subtree has its overlays
        // refreshed at the end. Without a parent, all nodes are refreshed.
        Node parentNode = (targetNode != null) ? targetNode.Parent : null;
        if (e.Data.GetDataPresent(typeof(iomjv)))
        {
            iomjv groupDrag = e.Data.GetData(typeof(iomjv)) as iomjv;
            iocaaw draggedGroup = groupDrag.ioma;
            // Groups with ioco set are never moved.
            if (draggedGroup.ioco)
            {
                return;
            }
            NodeCollection nodeCollection = null;
            int num = 0;
            if (targetNode != null && targetNode.Tag != null)
            {
                Node node = targetNode;
                if (targetNode.Tag is iomop)
                {
                    node = targetNode.Parent;
                }
                iomoo groupItem = node.Tag as iomoo;
                if (groupItem == null)
                {
                    return;
                }
                iocaaw targetGroup = groupItem.ioma as iocaaw;
                // ioch(apr) is called on the dragged group before it is inserted under the target.
                draggedGroup.ioch(apr);
                num = 0;
                // The insert index is the position of the first child group with ioco set, or the
                // end if there is none. For example, children [a, b, c(ioco)] give 2. Because
                // subgroup nodes come first, the same index fits the node collection.
                while (num < targetGroup.ioct.Count && !targetGroup.ioct[num].ioco)
                {
                    num++;
                }
                targetGroup.iocd(draggedGroup, num);
                nodeCollection = node.Nodes;
            }
            else
            {
                // When dropped on empty space or the add-group node, the group is detached from
                // its parent (iocu) or from the top-level list, and is then reinserted at the top
                // level before the first ioco group.
                if (draggedGroup.iocu != null)
                {
                    draggedGroup.iocu.iocf(draggedGroup);
                }
                else this.apr.iocc.Remove(draggedGroup);

                num = 0;
                while (num < this.apr.iocc.Count && !this.apr.iocc[num].ioco)
                {
                    num++;
                }
                this.apr.iocc.Insert(num, draggedGroup);
                nodeCollection = this.apc.Nodes;
            }
            if (nodeCollection == null)
            {
                return;
            }
            // aqb is true only while the existing node is being removed and reinserted. The node
            // is moved rather than rebuilt, so its subtree is kept.
            this.aqb = true;
            Node movedNode = groupDrag.iomb;
            movedNode.Remove();
            nodeCollection.Insert(num, movedNode);
            this.aqb = false;
            this.apc.ClearSelection();
            this.apc.SelectedNode = movedNode;
            this.apc.Invalidate();
        }
        else
        {
            Node groupNode = null;
            iocaaw targetGroup = null;
            if (targetNode != null)
            {
                groupNode = targetNode;
                if (targetNode.Tag is iomop)
                {
                    groupNode = targetNode.Parent;
                }
                iomoo groupItem = groupNode.Tag as iomoo;
                if (groupItem != null)
                {
                    targetGroup = groupItem.ioma as iocaaw;
                }
            }
            cytaRio.Shared.Gui.Controls.Tree.SignalDrag signalDrag = e.Data.GetData(typeof(cytaRio.Shared.Gui.Controls.Tree.SignalDrag)) as cytaRio.Shared.Gui.Controls.Tree.SignalDrag;
            bool flag = iomdt(signalDrag);
            Node selectNode = null;
            // Without Shift the signals go into one existing group, so a target node with a group
            // behind it is required.
            if (!flag)
            {
                if (targetNode == null || targetNode.Tag == null)
                {
                    return;
                }
                if (targetGroup == null)
                {
                    return;
                }
                selectNode = groupNode;
                // A target that is not a direct child, such as the group node itself, means the
                // end of the group's children.
                int num = groupNode.Nodes.IndexOf(targetNode);
                if (num < 0)
                {
                    num = groupNode.Nodes.Count;
                }
                // Moves the insert position so that it does not fall inside a run of linked
                // signals. Subgroup nodes are stepped over forward, and linked signals backward.
                // For example, in [G, s1, s2*, s3*], where * means linked, a drop on s3 (index 3)
                // moves back to 2, so the insert lands before s2.
                while (num > 0 && num <= groupNode.Nodes.Count)
                {
                    Node previousNode = null;
                    if (num == groupNode.Nodes.Count)
                    {
                        previousNode = groupNode.Nodes[groupNode.Nodes.Count - 1];
                    }
                    else
                    {
                        Node currentNode = groupNode.Nodes[num];
                        iomoo currentGroupItem = currentNode.Tag as iomoo;
                        iomop currentSignalItem = currentNode.Tag as iomop;
                        if (currentGroupItem != null)
                        {
                            num++;
                            continue;
                        }
                        if (currentSignalItem != null)
                        {
                            iocbao currentSignal = currentSignalItem.ioma as iocbao;
                            if (targetGroup.iocr(currentSignal) != null)
                            {
                                previousNode = currentNode.PreviousNode;
                            }
                        }
                    }
                    if (previousNode == null)
                    {
                        break;
                    }
                    iomop previousSignalItem = previousNode.Tag as iomop;
                    if (previousSignalItem == null)
                    {
                        break;
                    }
                    iocbao previousSignal = previousSignalItem.ioma as iocbao;
                    if (previousSignal != null && targetGroup.iocr(previousSignal) != null)
                    {
                        num--;
                        continue;
                    }
                    break;
                }
                iocbao[] array = null;
                // External signals are resolved by Id through apr.iocb.
                if (signalDrag != null)
                {
                    array = new iocbao[signalDrag.Signals.Length];
                    for (int i = 0; i < signalDrag.Signals.Length; i++)
                    {
                        array[i] = apr.iocb(signalDrag.Signals[i].Id);
                    }
                }
                else
                {
                    iomju signalNodesDrag = e.Data.GetData(typeof(iomju)) as iomju;
                    if (signalNodesDrag != null)
                    {
                        array = signalNodesDrag.ioma;
                        // For an internal drag, linked signals in the source group are left out of
                        // the move. movedBefore counts dragged signals that sit before the insert
                        // point in the target's signal list.
                        int movedBefore = 0;
                        iocaaw sourceGroup = signalNodesDrag.iomb;
                        List<iocbao> movableSignals = new List<iocbao>();
                        List<Node> movableNodes = new List<Node>();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (sourceGroup.iocr(array[i]) == null)
                            {
                                movableSignals.Add(array[i]);
                                movableNodes.Add(signalNodesDrag.iomc[i]);
                            }
                            if (targetGroup.iocv.IndexOf(array[i]) < num - targetGroup.ioct.Count)
                            {
                                movedBefore++;
                            }
                        }
                        array = movableSignals.ToArray();
                        // In the same group, removing the dragged signals shifts the insert point
                        // down. For example, with 1 subgroup, signals [a, b, c, d] and num = 4
                        // (before d), dragging a and b gives num = 2, so signalIndex 1 falls
                        // between c and d.
                        if (sourceGroup == targetGroup)
                        {
                            num -= movedBefore;
                        }
                        for (int i = 0; i < array.Length; i++)
                        {
                            // Each movable signal is removed from its source group and its node is
                            // removed from the tree. The target's nodes are rebuilt afterwards.
                            sourceGroup.iocm(array[i], false);
                            movableNodes[i].Remove();
                        }
                    }
                }
                if (array == null)
                {
                    return;
                }
                // Converts the tree index to a signal index by subtracting the subgroup nodes that
                // precede the signals.
                int signalIndex = num - targetGroup.ioct.Count;
                if (signalIndex <= targetGroup.iocv.Count)
                {
                    targetGroup.iocp(array, 0, array.Length, signalIndex);
                }
                // The target's signal nodes are rebuilt from the model rather than moved, which
                // keeps the tree order the same as iocv.
                iomdq(groupNode, targetGroup);
                groupNode.Expand();
            }
            else
            {
                // With Shift, each module of the dropped signals gets a new group named after the
                // module, holding that module's signals.
                iomdv(signalDrag.Signals, out Dictionary<iocalv, List<iocbao>> signalsByModule);
                foreach (KeyValuePair<iocalv, List<iocbao>> moduleSignals in signalsByModule)
                {
                    iocaaw newGroup = new iocaaw(moduleSignals.Key.Name);
                    List<iocbao> groupSignals = moduleSignals.Value;
                    newGroup.iocl(groupSignals.ToArray(), 0, groupSignals.Count);
                    Node parentGroupNode = null;
                    if (targetGroup != null)
                    {
                        // iomcb looks up the node of the target group so that the new groups are
                        // placed under it. Without a target group, they go to the top level.
                        parentGroupNode = iomcb(this.Tree.Nodes, targetGroup);
                    }
                    int index;
                    Node newGroupNode = iomeq(newGroup, parentGroupNode, out index);
                    // If iomeq yields no node or a negative index, the whole drop ends here,
                    // including the remaining modules, the selection and the overlay refresh.
                    if (newGroupNode == null || index < 0)
                    {
                        return;
                    }
                    // The first new group created is the one selected at the end.
                    if (selectNode == null)
                    {
                        selectNode = newGroupNode;
                    }
                    if (parentGroupNode != null)
                    {
                        parentGroupNode.Nodes.Insert(index, newGroupNode);
                    }
                    else
                    {
                        apc.Nodes.Insert(index, newGroupNode);
                    }
                    iomdq(newGroupNode, newGroup);
                }
            }
            // Without Shift, selectNode is the target group node.
            apc.ClearSelection();
            apc.SelectedNode = selectNode;
            apc.Invalidate();
        }
        if (parentNode != null)
        {
            iomdm(parentNode);
            return;
        }
        iomdm(null);
    }
    /// <summary>
    /// Groups the signals by module number, looked up through apr.ioca. A Dictionary rejects a null
    /// key, so a module must be found for every number. A module is added even when none of its
    /// signals resolves, which leaves it with an empty list.
    /// </summary>
    void iomdv(CSignal[] signals, out Dictionary<iocalv, List<iocbao>> signalsByModule)
    {
        signalsByModule = new Dictionary<iocalv, List<iocbao>>();
        for (int i = 0; i < signals.Length; i++)
        {
            CSignal signal = signals[i];
            uint moduleNr = signal.Id.ModuleNr;
            iocalv module = apr.ioca((int)moduleNr);
            if (!signalsByModule.ContainsKey(module))
            {
                signalsByModule.Add(module, new List<iocbao>());
            }
            iocbao ioSignal = apr.iocb(signal.Id);
            if (ioSignal != null)
            {
                signalsByModule[module].Add(ioSignal);
            }
        }
    }
    /// <summary>
    /// Fügt dem Treeview die ausgewählten Signale ein...
    /// </summary>
    /// <param name="signals">Zu addierende IDs</param>
    public void iomdw(CSignal[] signals)
    {
        // Inserts the signals at the selection: at the end of a selected group, or after a
        // selected signal. If any Id fails to resolve, nothing is inserted.
        Node selectedNode = this.apc.SelectedNode;
        if (selectedNode == null)
        {
            return;
        }
        iocbao[] array = new iocbao[signals.Length];
        for (int i = 0; i < signals.Length; i++)
        {
            array[i] = this.apr.iocb(signals[i].Id);
            if (array[i] == null)
            {
                return;
            }
        }
        int num = -1;
        Node groupNode = null;
        bool insertAfterSignal = false;
        if (selectedNode.Tag is iomoo)
        {
            groupNode = selectedNode;
        }
        else if (selectedNode.Tag is iomop)
        {
            // After a selected signal, the tree index plus one minus the subgroup count gives the
            // signal index just after it.
            num = selectedNode.Index + 1;
            groupNode = selectedNode.Parent;
            insertAfterSignal = true;
        }
        if (groupNode == null)
        {
            return;
        }
        iocaaw group = ((iomls)groupNode.Tag).ioma as iocaaw;
        if (group == null)
        {
            return;
        }
        if (insertAfterSignal)
        {
            num -= group.ioct.Count;
        }
        if (num < 0)
        {
            num = group.iocv.Count;
        }
        // Steps back over a run of linked signals just before the insert point. For example, with
        // [a, b*, c*] and an insert at 3, the index moves to 1, so the new signals go before b.
        while (num >= 1 && num <= group.iocv.Count && group.iocr(group.iocv[num - 1]) != null)
        {
            num--;
        }
        int insertedCount = 0;
        // iocq reports through insertedCount how many signals it actually inserted.
        group.iocq(array, 0, array.Length, num, ref insertedCount);
        this.iomdq(groupNode, group);
        groupNode.Expand();
        this.iomdm(groupNode);
        if (num < 0)
        {
            return;
        }
        // Selects the last inserted signal. For example, with 2 subgroups, a selected signal at
        // tree index 3 and 3 signals inserted: num = 2, so selectIndex = 2 + 3 - 1 + 2 = 6.
        int selectIndex = num + insertedCount - 1;
        if (insertAfterSignal)
        {
            selectIndex += group.ioct.Count;
        }
        this.apc.ClearSelection();
        if (selectIndex < groupNode.Nodes.Count)
        {
            this.apc.SelectedNode = groupNode.Nodes[selectIndex];
        }
    }

    #endregion

    #region Edithandling für Signalnamen / Modulnamen
    /// <summary>
    /// Shows the group behind the given node in the PanelGroups editor hosted in aox, if that panel
    /// is present. A node without a wrapper, such as the add-group entry, calls iomep instead, and
    /// a signal node stands for its parent group.
    /// </summary>
    void iomdx(TreeControl sender, NodeEventArgs e)
    {
        qualelia.Manager.PanelGroups editor = aox.Controls[0] as qualelia.Manager.PanelGroups;
        if (editor == null)
        {
            return;
        }
        iomls item = e.Node.Tag as iomls;
        if (item == null)
        {
            iomep(this, EventArgs.Empty);
            return;
        }
        if (item.ioma is iocbao)
        {
            item = (e.Node.Parent.Tag as iomls);
        }
        iocaaw group = item.ioma as iocaaw;
        editor.Renew(group);
        iomik();
    }
    /// <summary>
    /// Gruppennamen editieren: Start
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomdy(TreeControl sender, LabelEditEventArgs e)
    {
        // Only group names can be edited. Clearing AcceptButton and CancelButton lets Enter and
        // Escape reach the edit box instead of clicking the form's buttons.
        if (e.Node.Tag is iomoo)
        {
            AcceptButton = null;
            CancelButton = null;
        }
        else
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Gruppennamen editieren: Ende
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomdz(TreeControl sender, LabelEditEventArgs e)
    {
        // A null label leaves the name unchanged. Setting iocn again after ApplyChangesToObject
        // keeps the new name even if the editor's pending values held the old one.
        if (e.Node.Tag is iomoo && e.Label != null)
        {
            iocaaw group = ((iomls)e.Node.Tag).ioma as iocaaw;
            group.iocn = e.Label;
            qualelia.Manager.PanelGroups editor = aox.Controls[0] as qualelia.Manager.PanelGroups;
            if (editor == null)
            {
                return;
            }
            editor.ApplyChangesToObject();
            group.iocn = e.Label;
            editor.SetObject(group, null);
        }
        // Editing is switched off again and the form's usual buttons aov and aou are restored.
        apc.LabelEdit = false;
        AcceptButton = aov;
        CancelButton = aou;
    }

    /// <summary>
    /// Signalnamen editieren: Ende
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomea(TreeControl sender, LabelEditEventArgs e)
    {
        // An empty label cancels the rename. Otherwise iocg takes the new name and the owning
        // InspectraNodeControl, if there is one, is reinitialised to show it.
        AcceptButton = aov;
        CancelButton = aou;
        iomqx signalItem = e.Node.Tag as iomqx;
        if (signalItem != null)
        {
            iocix signalInfo = signalItem.ioma as iocix;
            if (signalInfo != null)
            {
                if (string.IsNullOrEmpty(e.Label))
                {
                    e.Cancel = true;
                }
                else
                {
                    signalInfo.iocg = e.Label;
                    e.Cancel = false;
                    qualelia.Controls.InspectraNodeControl owner = signalItem.iopc() as qualelia.Controls.InspectraNodeControl;
                    if (owner != null)
                    {
                        owner.InitControl();
                    }
                }
            }
        }
        this.apc.LabelEdit = false;
        // The name saved when the edit started is no longer needed.
        this.aqf = null;
    }

    /// <summary>
    /// Signalnamen editieren: Start
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void iomeb(TreeControl sender, LabelEditEventArgs e)
    {
        // Stores the current signal name in aqf and frees Enter and Escape for the edit box.
        iomqx signalItem = e.Node.Tag as iomqx;
        if (signalItem != null)
        {
            iocix signalInfo = signalItem.ioma as iocix;
            if (signalInfo != null)
            {
                this.aqf = signalInfo.iocg;
            }
        }
        AcceptButton = null;
        CancelButton = null;
    }
    /// <summary>
    /// Updates the selected group's node, or the parent group's node when a signal is selected,
    /// with the group's current image and name. With refreshSignals set, its signal nodes are
    /// rebuilt as well.
    /// </summary>
    public void iomec(bool refreshSignals)
    {
        Node node = this.apc.SelectedNode;
        if (node == null)
        {
            return;
        }
        iomoo groupItem = node.Tag as iomoo;
        if (groupItem == null && node.Tag is iomop && node.Parent != null)
        {
            groupItem = (node.Parent.Tag as iomoo);
            if (groupItem == null)
            {
                return;
            }
            node = node.Parent;
        }
        iocaaw group = groupItem.ioma as iocaaw;
        if (group == null)
        {
            return;

        }
        node.ImageIndex = group.iocq;
        node.SelectedImageIndex = group.iocq;
        node.Text = group.iocn;
        if (refreshSignals)
        {
            iomdq(node, group);
        }
    }
    /// <summary>
    /// When a group node is involved while nodes are already selected, the existing selection is
    /// cleared first.
    /// </summary>
    void iomed(TreeControl sender, CancelNodeEventArgs e)
    {
        if (e.Node.Tag is iomoo && this.apc.SelectedNodes.Count > 0)
        {
            this.apc.ClearSelection();
        }
    }

    #endregion
    /// <summary>
    /// Passes the module type on to iomef with the selected node and a null third argument.
    /// </summary>
    void iomee(ModuleType moduleType)
    {
        this.iomef(moduleType, this.apc.SelectedNode, null);
    }
}
