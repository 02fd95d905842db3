/*
 * Drives an editor for a tree of groups (iocaaw) and items (iocbao), where each tree node's Tag
 * wraps its model object in ioma. iomik sets the visibility and enabled state of four controls
 * from the current selection. The move, delete and remove-invalid handlers change the model list
 * and the matching NodeCollection in the same way so the two stay index-aligned, and then call
 * iomik again. The rest of the class loads a configuration file, relays conflict events, loads a
 * validation plugin once, and vets module property edits with confirmation dialogs. Small holder
 * classes at the end pair model objects with tree nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.Client.Plugin;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;

public partial class iomjp : Form, iomie, iocamf, iocame, cytaRio.Shared.Gui.Controls.IEditPreprocessors
{
    /// <summary>
    /// Outside view mode cp.iomc all four controls are hidden. Otherwise the selection is scanned
    /// and is blocked by any node without an iomls tag, any group for which iomdi is true, or any
    /// item that its parent group's iocr reports. An empty or blocked selection leaves the controls
    /// visible but disabled.
    /// </summary>
    private void iomik()
    {
        var hasGroup = false;
        if (apl != cp.iomc)
        {
            arh.Visible = false;
            ari.Visible = false;
            arj.Visible = false;
            ark.Visible = false;
            return;
        }

        var selectedNodes = apc.SortedSelectedNodes;
        var blocked = false;
        foreach (Node node in selectedNodes)
        {
            var tag = node.Tag as iomls;
            if (tag == null)
            {
                blocked = true;
                break;
            }

            iocaaw group = tag.ioma as iocaaw;
            // This is overwritten on every pass, so it holds the result for the last node scanned,
            // not for the whole selection.
            hasGroup = group != null;
            if (group != null && iomdi(group))
            {
                blocked = true;
                break;
            }

            var item = tag.ioma as iocbao;
            if (item == null)
                continue;

            var parentNode = node.Parent;
            if (parentNode == null)
                continue;

            if (!(parentNode.Tag is iomoo))
                continue;

            if (!((parentNode.Tag as iomoo).ioma is iocaaw))
                continue;

            if (((parentNode.Tag as iomoo).ioma as iocaaw).iocr(item) == null)
                continue;

            blocked = true;
            break;
        }
        // Only the first sorted node's siblings are used to decide the two direction states; the
        // rest of the selection is not checked for neighbours.
        if (selectedNodes.Count > 0 && !blocked)
        {
            arh.Visible = true;
            ari.Visible = true;
            var previousNode = selectedNodes[0].PreviousSiblingNode;
            var nextNode = selectedNodes[0].NextSiblingNode;
            var enableUp = previousNode != null;
            // An iomop node whose previous sibling is an iomoo node cannot move up, even though a
            // sibling exists.
            if (enableUp && previousNode.Tag is iomoo && selectedNodes[0].Tag is iomop)
                enableUp = false;
            arh.Enabled = enableUp;
            var enableDown = nextNode != null;
            if (nextNode != null)
            {
                iomls nextTag = nextNode.Tag as iomls;
                if (nextTag != null)
                {
                    var nextGroup = nextTag.ioma as iocaaw;
                    // The next sibling is a group that has entries in iocp, so arh's counterpart
                    // ari is disabled.
                    if (nextGroup != null && nextGroup.iocp.Count > 0)
                    {
                        enableDown = false;
                    }
                    else
                    {
                        var nextItem = nextTag.ioma as iocbao;
                        var nextParent = nextNode.Parent;
                        if (nextItem != null && nextParent != null)
                        {
                            // If the scan ended on a group, any next sibling that is an item with
                            // a parent disables ari.
                            if (hasGroup)
                            {
                                enableDown = false;
                            }
                            else
                            {
                                var parentTag = nextParent.Tag as iomoo;
                                // Otherwise ari is disabled only when the parent group's iocr
                                // flags the next item. A parent tag that is an iomoo but not a
                                // group would make this cast yield null.
                                if (parentTag != null && (parentTag.ioma as iocaaw).iocr(nextItem) != null)
                                    enableDown = false;
                            }
                        }
                    }
                }
                else
                {
                    // A next sibling without an iomls tag blocks moving down.
                    enableDown = false;
                }
            }
            ari.Enabled = enableDown;
            arj.Visible = true;
            arj.Enabled = true;
            ark.Visible = true;
            // Passing false makes iomip only look for invalid items. Nothing is removed here.
            ark.Enabled = iomip(false, apc.SelectedNode);
        }
        else
        {
            arh.Visible = true;
            arh.Enabled = false;
            ari.Visible = true;
            ari.Enabled = false;
            arj.Visible = true;
            arj.Enabled = false;
            ark.Visible = true;
            ark.Enabled = false;
        }
    }
    /// <summary>
    /// Moves the selected run up one place. The element just above the run is taken out and put
    /// back right after the run, in both the model list and the tree nodes. For example, with a run
    /// at indices 2..4 and the group at list index 2, the element at 1 is removed and reinserted at
    /// 2+4-2=4, so the run now occupies 1..3.
    /// </summary>
    private void iomil(object sender, EventArgs e)
    {
        var selected = apc.SortedSelectedNodes;
        if (selected.Count == 0)
        {
            return;
        }
        var first = selected[0].Index;
        var last = selected[selected.Count - 1].Index;
        var tag = ((iomls)selected[0].Tag).ioma;
        if (tag is iocaaw)
        {
            var group = (iocaaw)tag;
            // A group with a parent (iocu) is reordered inside that parent's ioct list. A
            // top-level group is reordered in apr.iocc.
            var list = group.iocu != null ? group.iocu.ioct : this.apr.iocc;
            var num = list.IndexOf(group);
            // This requires num to be at least 1. Unlike the move-down handler, there is no bounds
            // check here.
            var @value = list[num - 1];
            list.RemoveAt(num - 1);
            list.Insert(num + last - first, @value);
            NodeCollection nodes = selected[0].Parent != null ? selected[0].Parent.Nodes : this.apc.Nodes;
            // After the removal the run shifts left by one, so inserting at last places the node
            // directly after the run.
            var node = nodes[first - 1];
            nodes.RemoveAt(first - 1);
            nodes.Insert(last, node);
        }
        else if (tag is iocbao)
        {
            // An item's list is its parent group's iocv, so an item node must have a parent whose
            // tag wraps a group.
            var parentGroup = (iocaaw)((iomls)selected[0].Parent.Tag).ioma;
            var num2 = parentGroup.iocv.IndexOf(tag as iocbao);
            var @value2 = parentGroup.iocv[num2 - 1];
            parentGroup.iocv.RemoveAt(num2 - 1);
            parentGroup.iocv.Insert(num2 + last - first, @value2);
            NodeCollection nodes2 = selected[0].Parent.Nodes;
            var node2 = nodes2[first - 1];
            nodes2.RemoveAt(first - 1);
            nodes2.Insert(last, node2);
        }
        this.iomik();
    }
    /// <summary>
    /// Moves the selected run down one place. The element just after the run is taken out and
    /// inserted at the run's start. For example, with a run at 2..4 and num=2, num2=5: element 5
    /// moves to index 2 and the run becomes 3..5.
    /// </summary>
    private void iomim(object sender, EventArgs e)
    {
        var selected = apc.SortedSelectedNodes;
        if (selected.Count == 0)
        {
            return;
        }
        var first = selected[0].Index;
        var last = selected[selected.Count - 1].Index;
        var tag = ((iomls)selected[0].Tag).ioma;
        if (tag is iocaaw)
        {
            var group = (iocaaw)tag;
            var list = group.iocu != null ? group.iocu.ioct : this.apr.iocc;
            var num = list.IndexOf(group);
            var num2 = num + last - first + 1;
            // There is no element after the run, so the method returns without touching the model
            // or the nodes.
            if (num2 < 0 || num2 >= list.Count)
            {
                return;
            }
            var @value = list[num2];
            list.RemoveAt(num2);
            list.Insert(num, @value);
            NodeCollection nodes = selected[0].Parent != null ? selected[0].Parent.Nodes : this.apc.Nodes;
            // The tree uses node indices (last+1 and first), while the model uses list positions
            // computed from num. The two agree only while the list and the nodes are aligned.
            var node = nodes[last + 1];
            nodes.RemoveAt(last + 1);
            nodes.Insert(first, node);
        }
        else if (tag is iocbao)
        {
            var parentGroup = (iocaaw)((iomls)selected[0].Parent.Tag).ioma;
            var num3 = parentGroup.iocv.IndexOf(tag as iocbao);
            var num4 = num3 + last - first + 1;
            if (num4 < 0 || num4 >= parentGroup.iocv.Count)
            {
                return;
            }
            var @value2 = parentGroup.iocv[num4];
            parentGroup.iocv.RemoveAt(num4);
            parentGroup.iocv.Insert(num3, @value2);
            NodeCollection nodes2 = selected[0].Parent.Nodes;
            var node2 = nodes2[last + 1];
            nodes2.RemoveAt(last + 1);
            nodes2.Insert(first, node2);
        }
        this.iomik();
    }

    /// <summary>
    /// Deletes the selected run. Groups need iomdi to be false and confirmation from iomeo, and
    /// each selected group then calls ioch with apr. Items are refused if the parent group's iocr
    /// flags the first item.
    /// </summary>
    private void iomin(object sender, EventArgs e)
    {
        var selected = apc.SortedSelectedNodes;
        if (selected.Count == 0)
        {
            return;
        }
        var first = selected[0].Index;
        var last = selected[selected.Count - 1].Index;
        var tag = ((iomls)selected[0].Tag).ioma;
        NodeCollection nodes = null;
        if (tag is iocaaw)
        {
            if (iomdi((iocaaw)tag))
            {
                return;
            }
            if (!iomeo(selected[0].Text))
            {
                return;
            }
            foreach (Node selectedNode in selected)
            {
                var selectedGroup = ((iomls)selectedNode.Tag).ioma as iocaaw;
                if (selectedGroup != null)
                    selectedGroup.ioch(this.apr);
            }
            nodes = selected[0].Parent != null ? selected[0].Parent.Nodes : this.apc.Nodes;
            // At the top level, the selection is cleared when the run ends at the second-to-last
            // node.
            if (nodes == apc.Nodes && last == apc.Nodes.Count - 2)
            {
                apc.ClearSelection();
            }
        }
        else if (tag is iocbao)
        {
            var parentGroup = (iocaaw)((iomls)selected[0].Parent.Tag).ioma;
            if (parentGroup.iocr(tag as iocbao) != null)
            {
                return;
            }
            var num = parentGroup.iocv.IndexOf(tag as iocbao);
            // Each RemoveAt(num) shifts the next item down into position num, so this removes
            // last-first+1 consecutive items.
            for (var i = first; i <= last; i++)
            {
                parentGroup.iocv.RemoveAt(num);
            }
            nodes = selected[0].Parent.Nodes;
        }
        if (nodes != null)
        {
            // aqb is true only while the selection is cleared and the nodes are removed. It is
            // reset before the new selection is set.
            this.aqb = true;
            apc.ClearSelection();
            var num2 = last - first;
            for (var i = 0; i <= num2; i++)
            {
                nodes.RemoveAt(first);
            }
            this.aqb = false;
            // After deletion the selection moves to the node before the run. If there is none, it
            // moves to the first remaining sibling or, when no siblings remain, to the parent. At
            // the top level the first node is selected only when more than one node remains.
            if (first > 0)
            {
                apc.SelectedNode = nodes[first - 1];
            }
            else if (nodes.ParentNode != null)
            {
                if (nodes.Count > 0)
                {
                    apc.SelectedNode = nodes[0];
                }
                else
                {
                    apc.SelectedNode = nodes.ParentNode;
                }
            }
            else if (nodes.Count > 1)
            {
                apc.SelectedNode = nodes[0];
            }
        }
        this.iomik();
    }

    /// <summary>
    /// Removes invalid items under the selected node. If that leaves no selection, the old parent
    /// is selected; otherwise iomik recomputes the control states.
    /// </summary>
    private void iomio(object sender, EventArgs e)
    {
        Node selectedNode = this.apc.SelectedNode;
        if (selectedNode == null)
        {
            return;
        }
        Node parent = selectedNode.Parent;
        this.iomip(true, selectedNode);
        if (this.apc.SelectedNode == null)
        {
            this.apc.SelectedNode = parent;
        }
        else
        {
            this.iomik();
        }
    }
    /// <summary>
    /// For an item node the check climbs to the parent group and looks only at that group's direct
    /// children. For a group node it recurses into nested groups. It returns false for a null node
    /// or when the resolved tag is not a group.
    /// </summary>
    private bool iomip(bool remove, Node node)
    {
        if (node == null)
        {
            return false;
        }
        var recursive = true;
        var tag = ((iomls)node.Tag).ioma;
        if (tag is iocbao)
        {
            recursive = false;
            node = node.Parent;
            tag = ((iomls)node.Tag).ioma;
        }
        return tag is iocaaw && iomiq(remove, tag as iocaaw, node, recursive);
    }
    /// <summary>
    /// Returns true if any invalid item (Valid false) is found. When remove is true, each such item
    /// is taken out of group.iocv and out of the tree. A group for which iomdi is true yields false
    /// and its subtree is skipped.
    /// </summary>
    private bool iomiq(bool remove, iocaaw group, Node node, bool recursive)
    {
        if (iomdi(group))
        {
            return false;
        }
        var result = false;
        // Children are visited from last to first, so child.Remove() never shifts the indices
        // still to be visited.
        for (var i = node.Nodes.Count - 1; i >= 0; i--)
        {
            var child = node.Nodes[i];
            var tag = ((iomls)child.Tag).ioma;
            if (tag is iocaaw)
            {
                // Nested groups are scanned, and cleaned when remove is true, only when recursive
                // is true. The recursive call's own iomdi check can skip a nested subtree.
                if (recursive && iomiq(remove, tag as iocaaw, child, true))
                {
                    result = true;
                }
            }
            else if (tag is iocbao)
            {
                var item = tag as iocbao;
                if (!item.Valid)
                {
                    result = true;
                    if (remove)
                    {
                        group.iocv.Remove(item);
                        child.Remove();
                    }
                }
            }
        }
        return result;
    }
    public bool iomd
    {
        get
        {
            return this.arl;
        }
        // Setting the current value does nothing. A real change stores arl and then calls iomgf
        // followed by iomp.
        set
        {
            if (this.arl == value)
            {
                return;
            }
            this.arl = value;
            this.iomgf();
            this.iomp();
        }
    }
    public bool iome { get { return arm; } }
    public bool iomf { get { return arn; } }
    private void iomir(object sender, EventArgs e)
    {
        if (aoo.ShowDialog(this) == DialogResult.OK)
        {
            this.iomis(aoo.FileName);
        }
    }
    /// <summary>
    /// The new configuration keeps the current apr's ioccx value. It is marked through iomd before
    /// it replaces apr. configPath is updated last, so a failure while loading in iomga leaves both
    /// apr and the path as they were. Any exception is reported in a message box.
    /// </summary>
    private void iomis(string fileName)
    {
        try
        {
            using (new WaitCursor())
            {
                this.Update();
                var config = this.iomga(fileName);
                config.ioccx = this.apr.ioccx;
                this.iomd = true;
                this.apr = config;
                this.RefreshView(false, false);
                this.configPath = fileName;
            }
        }
        catch (Exception e)
        {
            MessageBox.Show(this, e.Message, "Error loading I/O configuration", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
    /// <summary>
    /// Lock-free subscription: the combined delegate is swapped in only if aro still holds the
    /// value read, and the loop retries on a race. remove works the same way with Delegate.Remove.
    /// </summary>
    public event EventHandler<HDConflictEventArgs> iomc
    {
        add
        {
            var handler = this.aro;
            EventHandler<HDConflictEventArgs> handler2;
            do
            {
                handler2 = handler;
                var value2 =
                    (EventHandler<HDConflictEventArgs>)Delegate.Combine(handler2, value);
                handler = Interlocked.CompareExchange(ref this.aro, value2, handler2);
            } while (handler != handler2);
        }
        remove
        {
            var handler = this.aro;
            EventHandler<HDConflictEventArgs> handler2;
            do
            {
                handler2 = handler;
                var value2 =
                    (EventHandler<HDConflictEventArgs>)
                    Delegate.Remove(handler2, value);
                handler = Interlocked.CompareExchange(ref this.aro, value2, handler2);
            } while (handler != handler2);
        }
    }
    /// <summary>
    /// Forwards the conflict to subscribers of iomc with the original sender.
    /// </summary>
    private void iomit(object sender, HDConflictEventArgs e)
    {
        if (this.aro != null)
        {
            this.aro(sender, e);
        }
    }
    /// <summary>
    /// Returns true only when the user answers Yes; the default button is Yes.
    /// </summary>
    public bool iokz(iocals link)
    {
        return MessageBox.Show(this,
            global::iomf.ioma("MS_SyncLinkNotEmpty", link.ioca.Name, link.ioca.ModuleNr),
            global::iomf.ioma("MS_Multistation"), MessageBoxButtons.YesNo,
            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
    }
    /// <summary>
    /// Calls iomci with true for every entry, in list order.
    /// </summary>
    public void iola(List<iocarf> list)
    {
        foreach (var entry in list)
        {
            this.iomci(entry, true);
        }
    }
    /// <summary>
    /// The arp flag limits plugin discovery to the first call. Before scanning, iomib is given the
    /// local client plugin folder, a %serverpath%-relative source and a *.* pattern. The scan stops
    /// at the first type in the first DLL that is assignable to IIoConfigValidationPlugin. A DLL
    /// that fails to load or reflect is logged and skipped.
    /// </summary>
    private void iomiu()
    {
        try
        {
            if (!arp)
            {
                arp = true;

                var pluginPath = ClientPath.GetAbsolutePath(@"Plugins\Client");
                iomib(pluginPath, @"%serverpath%Plugins\Client", new[] { "*.*" });

                var pluginType = typeof(IIoConfigValidationPlugin);
                foreach (var file in Directory.EnumerateFiles(pluginPath, "*.dll"))
                {
                    try
                    {
                        var assembly = Assembly.LoadFrom(file);
                        assembly.GetTypes();
                        foreach (var type in assembly.GetTypes())
                        {
                            if (pluginType.IsAssignableFrom(type))
                            {
                                arq = type;
                                break;
                            }
                        }

                        if (arq != null)
                            break;
                    }
                    catch (Exception e)
                    {
                        qualeliaLogger.DebugFormat("Failed to load assembly {0}: {1}", file, e.Message);
                    }
                }
            }

            // Whenever a type was found, a new instance is created on each call. A non-empty
            // plugin name is appended to the window title.
            if (arq != null)
            {
                arr = Activator.CreateInstance(arq) as IIoConfigValidationPlugin;
                if (arr != null)
                {
                    var name = arr.GetName();
                    if (!string.IsNullOrEmpty(name))
                        Text = Text + " " + name;
                }
            }
        }
        catch (Exception e)
        {
            qualeliaLogger.DebugFormat("Failed to load I/O config validation plugins: {0}", e.Message);
        }
    }
    /// <summary>
    /// Components that are not iocalv modules are always allowed to change.
    /// </summary>
    private bool iomiv(PropertyDescriptor property, object component, object value)
    {
        var module = component as iocalv;
        return module == null || iomiw(property, module, value);
    }
    /// <summary>
    /// Sends the listed module properties to their specific checks. Any other property is allowed.
    /// An exception, including a failed cast of value, is logged and the change is then allowed.
    /// </summary>
    private bool iomiw(PropertyDescriptor property, iocalv module, object value)
    {
        try
        {
            switch (property.Name)
            {
                case "NrAnalogSignals":
                case "NrDigitalSignals":
                case "NrAnalogOutputSignals":
                case "NrDigitalOutputSignals":
                case "NrConnectors":
                    return iomix(property, module, (int)value);
                case "ModuleNr":
                    return iomiy(property, module, (int)value);
                case "OwnId":
                    return iomiz(property, module, (ushort)value);
                case "Timebase":
                    return iomja(property, module, (int)value);
                case "Enabled":
                    return iomjb(property, module, (bool)value);
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Unexpected error in AllowSetModuleProperty for {0} on module {1}: {2}",
                property.Name, module.DisplayName, ex);
        }
        return true;
    }
    /// <summary>
    /// Increasing a count, or leaving it unchanged, is always allowed. A decrease asks the user,
    /// and the dialog can be suppressed through a registry-backed "do not ask again" setting. For
    /// example, going from 16 to 12 formats the warning with 16, 12 and 4. The ars flag is passed
    /// to the dialog and then cleared, so it affects only one prompt.
    /// </summary>
    private bool iomix(PropertyDescriptor property, iocalv module, int newValue)
    {
        var oldValue = (int)property.GetValue(module);
        if (newValue >= oldValue)
        {
            return true;
        }
        var key = "WarningNrSignalsReduced";
        if (property.Name == "NrConnectors")
        {
            key = "WarningNrConnectorsReduced";
        }
        var result = global::iomh.ioma(@"Software\qualelia\cytaRio\Client\MessageBoxes",
            "DoNotShowIoManagerSignalsReduceConfirmation", DialogResult.Yes,
            global::iomf.ioma("DoNotAskMeAgain"), this, global::iomf.ioma(key, oldValue, newValue, oldValue - newValue),
            property.DisplayName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton.Button2, this.ars);
        this.ars = false;
        return result == DialogResult.Yes;
    }

    /// <summary>
    /// A module number already used by another module matters only when that module's iojm is true.
    /// The user then confirms, with No as the default.
    /// </summary>
    private bool iomiy(PropertyDescriptor property, iocalv module, int newValue)
    {
        var oldValue = (int)property.GetValue(module);
        if (oldValue == newValue)
        {
            return true;
        }
        var existing = IoConfig.ioca(newValue);
        if (existing != null)
        {
            if (!existing.iojm)
            {
                return true;
            }
            return
                MessageBox.Show(this,
                    global::iomf.ioma("WarningModuleNrChangeConflict", oldValue, newValue, existing.Name),
                    global::iomf.ioma("ModuleNrConflict"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
        return true;
    }
    /// <summary>
    /// Only iocik modules in IoConfig.ioccm are compared. The edited module cannot match itself,
    /// because its own OwnId equals oldValue, which differs from newValue. The first match prompts
    /// the user.
    /// </summary>
    private bool iomiz(PropertyDescriptor property, iocalv module, ushort newValue)
    {
        var oldValue = (ushort)property.GetValue(module);
        if (oldValue == newValue)
        {
            return true;
        }
        foreach (iocik other in IoConfig.ioccm.OfType<iocik>())
        {
            if (other.OwnId == newValue)
            {
                return MessageBox.Show(this,
                           global::iomf.ioma("WarningOwnIdChangeConflict", oldValue, newValue, ((iocalv)other).Name),
                           global::iomf.ioma("OwnIdConflict"), MessageBoxButtons.YesNo,
                           MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }
        }
        return true;
    }
    /// <summary>
    /// The new timebase is applied only to measure its timing effect. The setter's result is read
    /// back, since it may differ from the requested value, and cleanup always restores oldValue.
    /// This method only decides whether the change is allowed.
    /// </summary>
    private bool iomja(PropertyDescriptor property, iocalv module, int newValue)
    {
        int oldValue = (int)property.GetValue(module);
        if (oldValue == newValue)
            return true;

        return iomjc(() =>
            {
                module.Timebase = newValue;
                newValue = module.Timebase;
                return newValue != oldValue;
            },
            () => { module.Timebase = oldValue; });
    }
    private bool iomjb(PropertyDescriptor property, iocalv module, bool newValue)
    {
        bool oldValue = (bool)property.GetValue(module);
        // Disabling a module is always allowed. Only enabling is measured through iomjc.
        if (oldValue == newValue || !newValue)
            return true;

        return iomjc(() =>
            {
                module.Enabled = newValue;
                newValue = module.Enabled;
                return newValue != oldValue;
            },
            () => { module.Enabled = oldValue; });
    }

    /// <summary>
    /// Timing values come from iomhr before and after setProperty. If setProperty reports no
    /// effective change, the result is true and cleanup is skipped, because nothing needs
    /// restoring. Otherwise cleanup runs in finally, even if the comparison dialog throws.
    /// </summary>
    internal bool iomjc(Func<bool> setProperty, Action cleanup)
    {
        iomhr(out var tsValid, out var update);

        if (!setProperty())
            return true;

        try
        {
            iomhr(out var tsValidEnd, out var updateEnd);
            return iomjd(tsValid, tsValidEnd, update, updateEnd);
        }
        finally
        {
            cleanup();
        }

    }

    /// <summary>
    /// A longer valid-end time prompts only when apr.iocff() is true. Otherwise a longer update
    /// time prompts only above one second, which is 10,000,000 ticks. Every prompt defaults to No,
    /// and only Yes allows the change.
    /// </summary>
    internal bool iomjd(int tsOldValidEnd, int tsNewValidEnd, int tsOldUpdate, int tsNewUpdate)
    {
        if (tsNewValidEnd > tsOldValidEnd && apr.iocff())
        {
            if (MessageBox.Show(this, global::iomf.ioma("WarningOutputCycleIncreased", iomje(tsOldValidEnd), iomje(tsNewValidEnd)), global::iomf.ioma("WarningOutputCycleCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return false;
        }
        else if (tsNewUpdate > tsOldUpdate)
        {
            if (tsNewUpdate > TimeSpan.FromSeconds(1.0).Ticks && MessageBox.Show(this, global::iomf.ioma("WarningClientUpdateTimeIncreased", iomje(tsOldUpdate), iomje(tsNewUpdate)), global::iomf.ioma("WarningClientUpdateTimeCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return false;
        }
        return true;
    }

    private string iomje(int ticks)
    {
        // One millisecond is 10,000 ticks, so 25,000 ticks formats as "2.5 ms", using the current
        // culture's number format.
        return (ticks / 10000.0).ToString() + " ms";
    }

    /// <summary>
    /// Tells the user that a property change was not applied. For Timebase on a module whose iocu
    /// is false, the message explains a value below ioccn or one that is not a multiple of it. For
    /// example, with ioccn at 10,000 ticks, a value of 25,000 leaves a remainder of 5,000 and gets
    /// the not-a-multiple message. Password properties produce no message at all.
    /// </summary>
    private void iomjf(PropertyDescriptor property, object component, object value, object oldValue, string valueText, string targetText)
    {
        var text = null as string;
        var module = component as iocalv;
        if (module != null)
        {
            if (property.Name == "Timebase")
            {
                var timebase = (int)value;
                if (!module.iocu)
                {
                    if (timebase < module.iocc.ioccn)
                    {
                        text = global::iomf.ioma("WarningTimebaseTooFast",
                            iomje(module.iocc.ioccn), targetText);
                    }
                    else if (timebase % module.iocc.ioccn != 0)
                    {
                        text =
                            global::iomf.ioma("WarningTimebaseNotMultiple",
                                iomje(module.iocc.ioccn), targetText);
                    }
                }
            }
            else if (property.Name.Contains("Password"))
            {
                return;
            }
        }
        if (text == null)
        {
            text = global::iomf.ioma("WarningPropNotChanged", valueText, targetText);
        }
        MessageBox.Show(this, text, property.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Shows the preprocessor dialog modally for the settings found at position. The dialog is
    /// disposed after its result is read, and the method returns true only for OK.
    /// </summary>
    public bool OpenPreprocessorManager(string position)
    {
        var devSettings = IoConfig.iocdi.ioca(position);
        var form = new iomapc(IoConfig.iocdi, false, devSettings) { StartPosition = FormStartPosition.CenterParent };
        form.ShowDialog(this);
        var result = form.DialogResult == DialogResult.OK;
        form.Dispose();
        return result;
    }

    /// <summary>
    /// Gives SharpZipLib a MemoryStream through IStaticDataSource. GetSource returns the same
    /// stream instance every time, with its position as it is.
    /// </summary>
    private class cq : IStaticDataSource
    {
        private MemoryStream source;

        public cq(MemoryStream stream)
        {
            source = stream;
        }

        public Stream GetSource()
        {
            return source;
        }
    }

    /// <summary>
    /// Pairs link-mode arguments with the diagnose provider that handles them.
    /// </summary>
    internal class cr
    {
        public qualelia.SetFobLinkModeArgs ioma;
        public qualelia.IDiagnoseProvider2 iomb;

        public cr(qualelia.SetFobLinkModeArgs args, qualelia.IDiagnoseProvider2 provider)
        {
            ioma = args;
            iomb = provider;
        }
    }

    /// <summary>
    /// Selects the editor's view mode. iomik shows its controls only in iomc, and iomd is marked
    /// obsolete.
    /// </summary>
    public enum cp
    {
        ioma = 0,
        iomb = 1,
        iomc = 2,
        [Obsolete]
        iomd = 3,
        iome = 4,
    }
}

/// <summary>
/// Holds one iocals link.
/// </summary>
internal class iomjq
{
    public iocals ioma;

    public iomjq(iocals link)
    {
        ioma = link;
    }
}

/// <summary>
/// Pairs an iocix value with a tree node.
/// </summary>
internal class iomjr
{
    public iocix ioma;
    public Node iomb;
}

/// <summary>
/// Wraps a single iocbgp value.
/// </summary>
internal class iomjs
{
    public iocbgp ioma;

    public iomjs(iocbgp value)
    {
        ioma = value;
    }
}

/// <summary>
/// Pairs an iocxx value with an iocxw value.
/// </summary>
internal class iomjt
{
    public iocxx ioma;

    public iocxw iomb;

    public iomjt(iocxx first, iocxw second)
    {
        ioma = first;
        this.iomb = second;
    }
}

/// <summary>
/// Holds item and node arrays together with a group, as passed to the constructor.
/// </summary>
internal class iomju
{
    public iocbao[] ioma;

    public iocaaw iomb;

    public Node[] iomc;

    public iomju(iocbao[] items, iocaaw group, Node[] nodes)
    {
        ioma = items;
        iomb = group;
        iomc = nodes;
    }
}

/// <summary>
/// Pairs a group with a tree node.
/// </summary>
internal class iomjv
{
    public iocaaw ioma;

    public Node iomb;

    public iomjv(iocaaw group, Node node)
    {
        ioma = group;
        iomb = node;
    }
}
