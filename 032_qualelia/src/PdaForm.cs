/*
 * Keeps a configuration tree (apc) in step with the I/O objects its nodes stand for; each node's
 * Tag wraps one object in its ioma member. Lookups walk the tree and match that object by
 * reference, so they find only the node currently built for the object. A change is applied by
 * removing a node and building a replacement at the same index, after which callers look nodes up
 * again or restore the selection by path. Linked channels are highlighted by keeping their nodes
 * in the aqe list, whose colours are reset before it is cleared. Mouse and drag-and-drop handlers
 * act on the Tag type of the node under the pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls;

public partial class iomjp : Form, iomie, iocamf, iocame, IEditPreprocessors
{
    /// <summary>
    /// Rebuilds the given node after its configuration has changed
    /// </summary>
    /// <param name="node"></param>
    /// <param name="updateImages"></param>
    /// <param name="select"> </param>
    void UpdateConfigUI(Node node, bool updateImages, bool select = false)
    {
        // A null node means no node was found for the object, so the whole tree goes to iomap
        // instead of one node being rebuilt; aqb is left untouched on this path.
        if (node == null)
        {
            this.iomap();
            return;
        }

        // select true keeps the selection where it is, but when the node being rebuilt is itself
        // the selected one its replacement must be selected, because the old node is about to be
        // removed.
        if (select && node == apc.SelectedNode)
            select = false;

        // aqb is raised while nodes are removed and rebuilt, and it is cleared on every exit
        // below; with updateImages true it is not raised at all.
        if (updateImages == false)
            aqb = true;

        iomls tag = node.Tag as iomls;

        // Root nodes are rebuilt only for assemblies (iocarg), and the replacement goes back at
        // the old index so sibling order is kept. Example: an assembly at index 2 is removed and
        // iomas builds it again at index 2.
        if ((object)node.Parent == null)
        {
            if (tag.ioma is iocarg)
            {
                int dev = apc.Nodes.IndexOf(node);
                // A root node not found in apc.Nodes is no longer in the tree, so nothing is
                // rebuilt and the flag is cleared.
                if (dev < 0)
                {
                    aqb = false;
                    return;
                }
                node.Remove();
                Node replacement = this.iomas((iocarg)tag.ioma, dev);
                if (!select)
                    apc.SelectedNode = replacement;
            }
            else
                this.iomap();
        }
        else
        {
            // The index is read before Remove, since afterwards the node is no longer in its
            // parent's collection.
            Node parentnode = node.Parent;
            int index = parentnode.Nodes.IndexOf(node);

            // Devices (iocarf) are rebuilt with iomaw and channels (iocals) with iombf; any other
            // tag type falls back to iomap.
            if (tag.ioma is iocarf)
            {
                node.Remove();
                Node newNode = this.iomaw(parentnode, (iocarf)tag.ioma, index);
                if (!select)
                    apc.SelectedNode = newNode;
            }
            else if (tag.ioma is iocals)
            {
                node.Remove();
                Node newNode = this.iombf(parentnode, (iocals)tag.ioma, index);
                if (!select)
                    apc.SelectedNode = newNode;
            }
            else
                this.iomap();
        }
        aqb = false;
    }

    /// <summary>
    /// Returns the module types offered for adding. Types flagged as digital or analogue output are
    /// always dropped. With Shift held or ape.iomd true, all the rest are kept; otherwise a type is
    /// kept only when config.ioca accepts it or it is flagged virtual, and it is not flagged
    /// technology. Example: a virtual type with the technology flag is dropped without Shift and
    /// kept with it. Null or empty input is returned as the same reference.
    /// </summary>
    public static qualelia.IoConfiguration.ModuleType[] FilterModuleTypes(qualelia.IoConfiguration.ModuleType[] mts)
    {
        if (mts == null || mts.Length == 0)
            return mts;

        bool blShift =
            (Control.ModifierKeys & Keys.Shift) == Keys.Shift || ape.iomd;

        iocg config = ape.apr.ioccx;
        List<ModuleType> ll = new List<ModuleType>(mts.Length);
        for (int i = 0; i < mts.Length; ++i)
        {
            iocale mi = iocalf.ioca(mts[i]);
            if (mi.HasFlag(iocale.FLAG_DIGITAL_OUTPUT) || mi.HasFlag(iocale.FLAG_ANALOGUE_OUTPUT))
                continue;
            if (blShift || ((config.ioca(mts[i]) || mi.HasFlag(iocale.FLAG_VIRTUAL)) && !mi.HasFlag(iocale.FLAG_TECHNOLOGY)))
                ll.Add(mts[i]);
        }
        return ll.ToArray();
    }

    /// <summary>
    /// Selects the node anywhere in the tree whose tag object is id itself, and reports whether one
    /// was found.
    /// </summary>
    public bool OpenSignalId(object id)
    {
        Node node = GetNode(apc.Nodes, id);
        if(node != null)
            apc.SelectedNode = node;
        return node != null;
    }
    /// <summary>
    /// Searches only the given collection, not its children; used where the level is known, such as
    /// assemblies at the root.
    /// </summary>
    private Node GetChildNode(NodeCollection coll, object id)
    {
        foreach (Node node in coll)
        {
            iomls tag = node.Tag as iomls;
            if (tag != null && object.ReferenceEquals(tag.ioma, id))
                return node;               
        }
        return null;
    }
    /// <summary>
    /// Depth-first search in tree order; the first match by reference wins, so a parent is returned
    /// before any of its descendants.
    /// </summary>
    private Node GetNode(NodeCollection coll, object id)
    {
        foreach (Node node in coll)
        {
            iomls tag = node.Tag as iomls;
            if (tag != null && object.ReferenceEquals(tag.ioma, id))
                return node;
            if (node.Nodes.Count > 0)
            {
                Node ret = GetNode(node.Nodes, id);
                if (ret != null)
                    return ret;
            }
        }
        return null;
    }

    /// <summary>
    /// A device is looked up under its assembly's root node; for a device with iocc false the
    /// assembly node itself is returned.
    /// </summary>
    Node GetNodeByDevice(iocarf dev)
    {
        Node textnode = GetChildNode(apc.Nodes, dev.iocax);
        if (textnode != null)
        {
            if (dev.iocc)
                return GetChildNode(textnode.Nodes, dev);
            else
                return textnode;
        }
        return null;
    }

    /// <summary>
    /// Checks the start node through its iomqh tag, then searches each child with the overload
    /// taking (Node, iocix); the argument order selects the overload.
    /// </summary>
    Node GetNodeByChain(iocix chain, Node parent)
    {
        iomqh dp = parent.Tag as iomqh;
        if(dp != null && (dp.ioma as iociu).ioew.iocd == chain)
            return parent;
        foreach (Node node in parent.Nodes)
        {
            Node n = GetNodeByChain(node, chain);
            if (n != null)
                return n;
        }
        return null;
    }

    /// <summary>
    /// Descends only through nodes tagged iomqx; a node with any other tag ends the search on that
    /// branch, even if deeper nodes would match.
    /// </summary>
    Node GetNodeByChain(Node node, iocix chain)
    {
        iomqx cp = node.Tag as iomqx;
        if (cp == null)
            return null;

        if ((cp.ioma as iocix) == chain)
            return node;

        foreach (Node n in node.Nodes)
        {
            Node nret = GetNodeByChain(n, chain);
            if (nret != null)
                return nret;
        }
        return null;
    }



    /// <summary>
    /// Finds a channel's node by assembly, then device, then a full search below; a channel without
    /// a device gives null.
    /// </summary>
    Node GetNodeByChannel(iocals channel)
    {
        if (channel == null || channel.ioch == null)
            return null;

        iocarf sys = channel.ioch;
        iocarg asm = sys.iocax;

        Node textnode = GetChildNode(apc.Nodes, asm);
        if (textnode != null)
        {
            // When the device's iocc is false, or for an iocwu with iock set, the channel is
            // searched directly under the assembly node.
            bool directInAssembly = !sys.iocc;
            if (sys is iocwu && ((iocwu)sys).iock)
                directInAssembly = true;

            Node textnode2;
            if (directInAssembly)
                textnode2 = textnode;
            else
                textnode2 = GetChildNode(textnode.Nodes, sys);

            // If the device node is missing, the whole assembly subtree is searched instead, so
            // the channel can still be found.
            if (textnode2 != null)
                return GetNode(textnode2.Nodes, channel);
            else
                return GetNode(textnode.Nodes, channel);
        }
        return null;
    }

    /// <summary>
    /// Matches node texts one path element at a time; arr[nIndex] must exist. If two siblings share
    /// a text, the later one is tried when the first yields no full match. Example: {"A","B"} finds
    /// node B under a root node named A.
    /// </summary>
    private Node GetNodeByPath(string[] arr, int nIndex, NodeCollection coll)
    {
        string name = arr[nIndex];
        foreach (Node node in coll)
        {
            if (node.Text == name)
            {
                if (nIndex == arr.Length - 1)
                    return node;
                Node nTmp = GetNodeByPath(arr, nIndex + 1, node.Nodes);
                if (nTmp != null)
                    return nTmp;
            }
        }
        return null;
    }


    /// <summary>
    /// Called when links are removed or created
    /// </summary>
    /// <param name="link"></param>
    public void OpenLink(iocalv link)
    {
        // Each linked channel's node is rebuilt with select left false, so every replacement
        // becomes the selected node in turn and the last one stays selected unless several were
        // found.
        int nCnt = 0;
        for (int i = 0; i < link.Links.Length; ++i)
        {
            if (link.Links[i] != null)
            {
                Node node = GetNodeByChannel(link.Links[i]);
                if (node != null)
                {
                    this.UpdateConfigUI(node, false);
                    ++nCnt;
                }
            }
        }
        // With more than one node, SelectLinks highlights them all and selects the first.
        if (nCnt > 1) //Multi-link
        {
            SelectLinks(link);
        }

        // The panel header is refreshed from the node now selected, since the rebuilds replaced
        // it.
        qualelia.Manager.PanelHW wpc = aox.Controls[0] as qualelia.Manager.PanelHW;
        if (apc.SelectedNode != null)
        {
            wpc.HeaderText = apc.SelectedNode.Text;
            wpc.SetHeader(apc.SelectedNode.Tag as iomls);
        }
    }

    /// <summary>
    /// Rebuilds the old and current devices' assemblies, each once, then highlights the link's
    /// nodes. When link.ioca.ioca() is true only this channel's node is highlighted, after apr.ioce
    /// is rebuilt as well; otherwise every connected channel is.
    /// </summary>
    public void SelectAnalogLink(iocals link, iocarf old, iocarf cur, bool changeSelection)
    {
        // clear old selection
        ResetForeColors(aqe);
        

        // aqe is emptied before the rebuilds below, which replace nodes; collecting afterwards
        // means the list holds only live nodes.
        apc.ClearSelection();
        // Colours were reset just above because once the list is cleared the old nodes can no
        // longer be reached to reset them.
        aqe.Clear();
        
        if (old != null)
        {
            UpdateAssembly(old.iocax, false);

            if (cur != null && cur.iocax != old.iocax)
                UpdateAssembly(cur.iocax, false);
        }
        else if (cur != null)
        {
            UpdateAssembly(cur.iocax, false);
        }

        if (link.ioca.ioca())
        {
            UpdateAssembly(apr.ioce, false);
            Node node = GetNodeByChannel(link);
            if (node != null)
            {
                aqe.Add(node);
            }
        }
        else
        {
            SelectConnectedLink(link.ioca, link);
        }

        // Without changeSelection the nodes are collected but neither coloured nor selected. With
        // a current device the link's own node is selected, otherwise the first collected one.
        if (changeSelection)
        {
            SetSelectedForeColors(aqe);
            if (cur != null)
                apc.SelectedNode = GetNodeByChannel(link);
            else if (aqe.Count > 0)
                apc.SelectedNode = aqe[0];
        }
    }

    /// <summary>
    /// Select one of the new links. In MS, there might be more of them
    /// </summary>
    /// <param name="link"></param>
    public void SelectLinks(iocalv link)
    {
        // Passing no single channel makes the first node found the selected one.
        SelectLink(link, null);
    }
    public void SelectLink(iocalv link, iocals single)
    {
        // clear old selection
        ResetForeColors(aqe);
        

        // Same order as in SelectAnalogLink: colours are reset while the old nodes are still in
        // the list, then it is cleared.
        apc.ClearSelection();
        aqe.Clear();

        Node firstNode = SelectConnectedLink(link, single);

        SetSelectedForeColors(aqe);
        // firstNode is null when single has no node; the tree then has no selected node.
        apc.SelectedNode = firstNode;
    }

    /// <summary>
    /// Collects the nodes of all connected links and returns the node of the given link or of the first one
    /// </summary>
    /// <param name="link"></param>
    /// <param name="single"></param>
    protected Node SelectConnectedLink(iocalv link, iocals single)
    {
        // Appends to aqe without clearing it. Example: links {null, A, B} with single B add the
        // nodes of A and B and return B's node; with single null the node of A is returned.
        Node firstNode = null;
        for (int i = 0; i < link.Links.Length; ++i)
        {
            iocals sio = link.Links[i];
            // Empty slots and channels without a device have no node and are skipped.
            if (sio == null || sio.ioch == null)
                continue;

            Node node = GetNodeByChannel(sio);
            if (node != null)
            {
                aqe.Add(node);
                if (firstNode == null)
                {
                    if (single == null || sio == single)
                        firstNode = node;
                }
            }
        }
        return firstNode;
    }

    /// <summary>
    /// Selects the signal's link, then passes the signal to the selected node's panel control when
    /// that control is visible and is an iomjl.
    /// </summary>
    public void SelectSignal(iocbao ls)
    {
        iocals sio = ls.iocfq;
        iocalv mio = ls.iocfq.ioca;
        SelectLink(mio, sio);
        TreeControl tc = apc;
        if (tc.SelectedNode == null)
            return;
        iomls tag = tc.SelectedNode.Tag as iomls;
        if (tag == null)
            return;
        Control hc = tag.iopc();
        if (!hc.Visible)
            return;
        if (hc as iomjl == null)
            return;
        ((iomjl)hc).iomak(ls);
    }


    public void OpenDevice(iocarf dev)
    {
        Node node = GetNodeByDevice(dev);
        if(node != null)
            apc.SelectedNode = node;
    }

    public void OpenAssembly(iocarg asm)
    {
        Node node = GetChildNode(apc.Nodes, asm);
        if (node != null)
            apc.SelectedNode = node;
    }


    /// <summary>
    /// This one-argument overload only shows or hides the assembly's root node by asm.iocg; a call
    /// that passes the bool explicitly goes to the overload that rebuilds the node.
    /// </summary>
    public void UpdateAssembly(iocarg asm)
    {
        Node node = GetChildNode(apc.Nodes, asm);
        if (node != null)
            node.Visible = asm.iocg;
    }

    /// <summary>
    /// Runs only when apl is cp.iomb or cp.iome. The selected node's full path is taken before
    /// iomap and handed to ioman afterwards, so the selection can be found again by path.
    /// </summary>
    public void UpdateAllIos()
    {
        if (apl == cp.iomb || apl == cp.iome)
        {
            string filter = apc.SelectedNode != null ? apc.SelectedNode.FullPath : null;
            this.iomap();
            this.ioman(filter);
        }
    }

    /// <summary>
    /// Rebuilds the node of the device, optionally restoring the selection
    /// </summary>
    /// <param name="dev"></param>
    /// <param name="keepSelection"></param>
    public void UpdateAssembly(iocarf dev, bool keepSelection = false)
    {
        // The selection and its path are saved before the rebuild. With keepSelection, a selected
        // node removed by the rebuild (its TreeControl is now null) is found again by path through
        // ioman.
        Node selected = apc.SelectedNode;
        string path = selected != null ? selected.FullPath : null;
        Node node = GetNodeByDevice(dev);
        this.UpdateConfigUI(node, false, keepSelection);
        if (keepSelection && selected != null && selected.TreeControl == null)
            this.ioman(path);
    }

    /// <summary>
    /// Rebuilds the node of the assembly, optionally restoring the selection
    /// </summary>
    /// <param name="assembly"></param>
    /// <param name="keepSelection"></param>
    public void UpdateAssembly(iocarg assembly, bool keepSelection = false)
    {
        // Same as the device overload, applied to the assembly's root node.
        Node selected = apc.SelectedNode;
        string path = selected != null ? selected.FullPath : null;
        Node node = GetChildNode(apc.Nodes, assembly);
        this.UpdateConfigUI(node, false, keepSelection);
        if (keepSelection && selected != null && selected.TreeControl == null)
            this.ioman(path);
    }

    /// <summary>
    /// With apl equal to cp.iome the group's second link is used, otherwise the first. If
    /// iocagx.iocfe holds for that channel, the channel is taken from the group's ioed instead:
    /// link 0 for inputs, link 1 otherwise.
    /// </summary>
    public void OpenDigital(iocbgp sio)
    {
        iocals cs = sio.ioca.Links[apl == cp.iome ? 1 : 0];
        if (iocagx.iocfe(cs.iocd))
            cs = ((iocalv)((iocapb)cs.ioca).ioed).Links[cs.iocc == iocahb.IoDirIn ? 0 : 1];
        Node node = GetNodeByChannel(cs);
        if (node == null)
            return;
        // When iocj equals 65535 the channel node itself is selected; otherwise the child node
        // tagged with this very item is searched for.
        if (sio.iocj == 65535)
        {
            apc.SelectedNode = node;
            return;
        }
        foreach (Node nd in node.Nodes)
        {
            iommp midt = nd.Tag as iommp;
            if (midt != null)
            {
                iocbgp d = midt.ioma;
                if (d != null && d == sio)
                {
                    apc.SelectedNode = nd;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Finds the item's node the same way as OpenDigital and copies iocf into its text.
    /// </summary>
    public void UpdateDigital(iocbgp sio)
    {
        iocals cs = sio.ioca.Links[apl == cp.iome ? 1 : 0];
        if (iocagx.iocfe(cs.iocd))
            cs = ((iocalv)((iocapb)cs.ioca).ioed).Links[cs.iocc == iocahb.IoDirIn ? 0 : 1];
        Node node = GetNodeByChannel(cs);
        if (node != null)
        {
            bool flag = false;
            foreach (Node nd in node.Nodes)
            {
                iommp midt = nd.Tag as iommp;
                if (midt != null)
                {
                    iocbgp d = midt.ioma;
                    if (d != null && d == sio)
                    {
                        if (nd.Text != sio.iocf)
                        {
                            nd.Text = sio.iocf;
                            flag = true;
                        }
                        break;
                    }
                }
            }
            // The header is refreshed only when a text actually changed.
            if (flag)
            {
                qualelia.Manager.PanelHW trk = aox.Controls[0] as qualelia.Manager.PanelHW;
                if (trk != null && apc.SelectedNode != null)
                {
                    trk.HeaderText = apc.SelectedNode.Text;
                    trk.SetHeader(apc.SelectedNode.Tag as iomls);
                }
            }
        }
    }

    #region DragDrop

    /// <summary>
    /// Handles a click by the clicked node's Tag type; the first matching type handles it and most
    /// branches return. Nothing happens when the first control in aox is not a PanelHW.
    /// </summary>
    void OnMouseDownNoteEvent(TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
    {
        // click to new
        qualelia.Manager.PanelHW txtProp = aox.Controls[0] as qualelia.Manager.PanelHW;
        if (txtProp == null)
            return;

        // An iomoq node stands for adding a module. For an assembly the types are taken in input
        // direction when apl is cp.iomb and output otherwise; other objects supply their own list.
        iomoq to = e.Node.Tag as iomoq;
        if (to != null)
        {
            qualelia.IoConfiguration.ModuleType[] full;
            if (to.ioma is iocarg)
                full = ((iocarg)to.ioma).iocaa(apl == cp.iomb ? iocahb.IoDirIn : iocahb.IoDirOut);
            else
                full = to.ioma.iocaa();

            full = FilterModuleTypes(full);
            
            // With nothing to offer, or on cancel, the selection moves to the parent so the adding
            // node does not stay selected.
            if(full == null || full.Length == 0)
            {
                apc.SelectedNode = e.Node.Parent;
                return;
            }

            using (AddModuleDialog dlg = new AddModuleDialog(full))
            {
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.iomef(dlg.ioma, e.Node.Parent, dlg.ioma);
                }
                else
                {
                    apc.SelectedNode = e.Node.Parent;
                }
            }
            return;
        }

        iomor go = e.Node.Tag as iomor;
        if (go != null)
        {
            this.iomfh(go.ioma);
            return;
        }
        // For iomos and iomot nodes the parent holds the settings; read-only links stop after the
        // selection change.
        iomos wago = e.Node.Tag as iomos;
        if (wago != null)
        {
            apc.SelectedNode = e.Node.Parent;    // displayed param is setting for parent node
            if ((wago.ioma as iocalv).IsReadOnly)
                return;
            WagoModuleControl wmc = txtProp.ActivePanelControl() as WagoModuleControl;
            if (wmc != null)
                wmc.iomb();
            return;
        }
        iomot pktp = e.Node.Tag as iomot;
        if (pktp != null)
        {
            apc.SelectedNode = e.Node.Parent;    // displayed param is setting for parent node
            if (((iocalv)pktp.ioma).IsReadOnly)
                return;
            (apk["FobMModuleControl"] as FobMModuleControl).ioma(pktp.ioma);
            return;
        }
        // The header text is built from the tree texts: for iomme, parent text P and node text N
        // give "P N". For a SensorLicense it joins grandparent, parent, the text iomf.ioma gives
        // for "Address", and the node.
        iomls Ls = e.Node.Tag as iomls;
        if (Ls != null)
        {
            txtProp.SetPanel(Ls);
            // copy and modify the text from the tree to keep them in sync
            if (Ls is iomme)
            {
                string nodetext = String.Format("{0} {1}", e.Node.Parent.Text, e.Node.Text);
                txtProp.HeaderText = nodetext;
            }
            else if (Ls is iommg)
            {
                if (((iommg)Ls).iomf.iojn == ModuleType.SensorLicense)
                {
                    string nodetext = String.Format("{0} {1} {2} {3}", e.Node.Parent.Parent.Text, e.Node.Parent.Text,
                            global::iomf.ioma("Address"), e.Node.Text);
                    txtProp.HeaderText = nodetext;
                }
                else
                    txtProp.HeaderText = e.Node.Text;
            }
            else if (Ls is iommp)
            {
                txtProp.HeaderText = e.Node.Parent.Text;
            }
            else
                txtProp.HeaderText = e.Node.Text;
        }
        else
            txtProp.HeaderText = e.Node.Text;
        // iomv also receives a null tag, for nodes that have no iomls tag.
        this.iomv(Ls);
        // The highlight survives a click on one of its own nodes; any other click removes it.
        if ( !aqe.Contains(e.Node) )
        {
            ResetForeColors(aqe);
            aqe.Clear();
        }
        // For iommg tags all connected link nodes are highlighted and the clicked node is moved to
        // the front. Example: aqe {X, Y, clicked} gives pos 2 and the order {clicked, X, Y}.
        iommg ls6 = Ls as iommg;
        if (ls6 != null)
        {
            SelectConnectedLink(ls6.iomf, null);

            int pos = aqe.IndexOf(e.Node);
            if (pos > 0)
            {
                aqe.RemoveAt(pos);
                aqe.Insert(0, e.Node);
            }

            SetSelectedForeColors( aqe );
        }
    }

    private void SetSelectedForeColors(List<Node> nodes)
    {
        foreach(Node n in nodes)
        {
            n.ForeColor = apc.SelectedForeColor;
            n.BackColor = apc.SelectedBackColor;
        }
    }
    /// <summary>
    /// Returns the colours to the control's defaults; must run before aqe is cleared.
    /// </summary>
    private void ResetForeColors(List<Node> nodes)
    {
        foreach(Node n in nodes)
        {
            n.ResetForeColor();
            n.ResetBackColor();
        }
    }

    /// <summary>
    /// Dragging starts only for nodes whose iomls tag has iomz set. A chain (iocix) is not dragged
    /// when any key in its ioca() pairs has a locked iocb.
    /// </summary>
    void OnStartNodeDrag(TreeControl sender, StartDragEventArgs e)
    {
        Node node = e.Node;
        iomls tag = node.Tag as iomls;
        if (tag == null || !tag.iomz)
            return;

        iocals sio = tag.ioma as iocals;
        iocbgp ds = tag.ioma as iocbgp;
        iocxx cs = tag.ioma as iocxx;
        iocix si = tag.ioma as iocix;

        if (si != null)
        {
            foreach (KeyValuePair<iociw, iocix> pair in si.ioca())
            {
                if (pair.Key.iocb != null && pair.Key.iocb.Locked)
                    return;
            }
        }

        // The payload follows the tag object, tested in the order channel, digital item, chain,
        // iocxx; any other object gives no drag. A chain payload carries its node so the drop can
        // move it.
        Bitmap nth = this.iomdb(node.Text, node.ImageIndex);
        object drg = null;
        if (sio != null)
        {
            drg = new iomjq(sio);
        }
        else if (ds != null)
        {
            drg = new iomjs(ds);
        }
        else if (si != null)
        {
            drg = new iomjr() { ioma = si, iomb = node };
        }
        else if (cs != null)
        {
            drg = new iomjt(cs, cs.iocfq.ioca as iocxw);
        }
        if (drg == null)
            return;
        // The DragImage object lives for the whole DoDragDrop call and is disposed when it
        // returns.
        using (new qualelia.View.Utility.DragImage(nth, Color.Transparent, new Point(-1, nth.Height + 3)))
            apc.DoDragDrop(drg, DragDropEffects.Move);
    }

    /// <summary>
    /// The effect starts as None, so any case not matched below refuses the drop.
    /// </summary>
    void OnDragOver(object sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.None;

        Point pt = apc.PointToClient(new Point(e.X, e.Y));
        Node node = apc.GetNodeAt(pt);

        if(node != null)
        {
            // A chain may move onto its own assembly unless it already is that assembly's iocd, or
            // onto another chain of the same assembly that is not itself and for which dv.ioca is
            // false.
            if (e.Data.GetDataPresent(typeof(iomjr)))
            {
                iomjr drgop1 = (iomjr)e.Data.GetData(typeof(iomjr));
                iocix dv = drgop1.ioma;
                iociy cin = dv.iocj;

                object obj = ((iomls)node.Tag).ioma;

                if (obj is iocarg)
                {
                    if (obj != cin.ioce)
                        e.Effect = DragDropEffects.None;
                    else
                    {
                        if (cin.iocd != dv)
                            e.Effect = DragDropEffects.Move;
                        else
                            e.Effect = DragDropEffects.None;
                    }
                }
                else if(obj is iocix)
                {
                    if ((obj as iocix).iocj.ioce == cin.ioce && dv != obj && !dv.ioca((obj as iocix)))
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }
                    e.Effect = DragDropEffects.None;
                }
                else
                    e.Effect = DragDropEffects.None;
            }
            else if(e.Data.GetDataPresent(typeof(iomjq)))
            {
                // A link is accepted where the target's iomy is an iocahe whose iocab allows it; a
                // locked target link refuses, and folders or shortcuts (iomrv) are expanded while
                // hovered.
                iocahe sum = ((iomls)node.Tag).iomy as iocahe;
                if (sum == null)
                    return;
                
                iocals sip = ((iomjq)e.Data.GetData(typeof(iomjq))).ioma;
                string itx = String.Empty;
                if (sum.iocab(sip, ref itx))
                {
                    if (sum is iocals && ((iocals)sum).ioca.Locked)
                        e.Effect = DragDropEffects.None;
                    else if(sum is iomrv) // folder or shortcut
                    {
                        node.Expand();
                        e.Effect = e.AllowedEffect;
                    }
                    else
                        e.Effect = e.AllowedEffect;
                }
            }
            else if (e.Data.GetDataPresent(typeof(iomjs)))
            {
                // A digital item may only be dropped inside its own group, found from the target's
                // tag.
                iocbgq gpp = null;
                if (node.Tag is iommn)
                    gpp = ((iommn)node.Tag).iomf as iocbgq;
                else if (node.Tag is iomqf)
                    gpp = ((iomqf)node.Tag).ioma;
                else if (node.Tag is iommp)
                    gpp = ((iommp)node.Tag).iomx as iocbgq;
                if (gpp == null)
                    return;
                iocbgp irb = ((iomjs)e.Data.GetData(typeof(iomjs))).ioma;
                if (irb.ioca != gpp)
                    return;
                e.Effect = e.AllowedEffect;
            }
            else if (e.Data.GetDataPresent(typeof(iomjt)))
            {
                // An iocxx entry may only be dropped within the same iocxw it came from.
                iocxw trt = null;
                if (node.Tag is iomne)
                    trt = ((iomne)node.Tag).iomf as iocxw;
                else if (node.Tag is iomms)
                    trt = ((iomms)node.Tag).iomx as iocxw;
                if (trt == null)
                    return;
                if (((iomjt)e.Data.GetData(typeof(iomjt))).iomb != trt)
                    return;
                e.Effect = e.AllowedEffect;
            }
        }
    }

    /// <summary>
    /// Carries out the drop by payload type, testing the conditions again against the node under
    /// the cursor.
    /// </summary>
    void OnDragDrop(object sender, DragEventArgs e)
    {
        Point pt = apc.PointToClient(new Point(e.X, e.Y));
        Node drp = apc.GetNodeAt(pt);

        if (drp != null)
        {
            iomls tag = drp.Tag as iomls;
            
            if (e.Data.GetDataPresent(typeof(iomjr)) && e.AllowedEffect == DragDropEffects.Move)
            {
                iomjr dropopmv = (iomjr)e.Data.GetData(typeof(iomjr));
                Node n = dropopmv.iomb;
                iocix iox = dropopmv.ioma;
                // The target chain and its assembly come either from an assembly node, through its
                // ioew.iocd, or from a chain node, through its iocj.ioce.
                iocix dpg = tag.ioma as iocix;
                iocarg ala = tag.ioma as iocarg;
                if (ala != null)
                    dpg = (ala as iociu).ioew.iocd;
                else if (dpg != null)
                    ala = dpg.iocj.ioce;
                // The move stays within one assembly and needs iocj.ioca to accept it; the dragged
                // node is removed with aqb raised and rebuilt under the target.
                if (ala != null && dpg != null && dpg.iocj.ioce == iox.iocj.ioce && n.Parent != null && iox.iocj.ioca(iox, dpg))
                {
                    aqb = true;
                    n.Remove();
                    aqb = false;

                    // The insertion index skips a trailing click-to-add node and any empty group
                    // nodes before it. Example: 5 children, the last a click-to-add node and the
                    // fourth an iomqi, give 5, then 4, then 3.
                    int nIns = drp.Nodes.Count;
                    if (drp.LastNode != null && drp.LastNode.Text.Contains(global::iomf.ioma("ClickToAddModule")))    // viewnode
                        --nIns;
                    while (nIns > 0 && nIns <= drp.Nodes.Count && drp.Nodes[nIns-1].Tag is iomqi)              // empty groupnode
                        --nIns;

                    apc.SelectedNode = iombb(drp, iox, nIns);
                    apc.SelectedNode.ExpandAll();
                }
                apc.Invalidate();
            }
            if(e.Data.GetDataPresent(typeof(iomjq)))
            {
                iocahe psu = tag.iomy as iocahe;
                if (psu == null)
                    return;

                iocals sij = ((iomjq)e.Data.GetData(typeof(iomjq))).ioma;
                iocsd prt, ilt;
                iocarg aqn;
                iocarf drv;

                // Links of type iocsa dropped on an iomrc node take a separate path; prt, the
                // target link, its assembly and the device are read before ioccj and iocac change
                // them.
                if (sij.ioca is iocsa && tag is iomrc)
                {
                    iocsa cna = sij.ioca as iocsa;
                    prt = cna.ioed;
                    ilt = ((iocals)tag.ioma).ioca as iocsd;
                    aqn = ((iocals)tag.ioma).ioch.iocax;
                    drv = sij.ioch;
                    ((iocahh)cna).iodi.ioccj(sij.ioca);
                    psu.iocac(sij);
                    // The old assembly is rebuilt when the link came from a different one;
                    // otherwise, if it belonged to a different link, that link's nodes are
                    // refreshed through OpenLink.
                    if (drv != null && drv.iocax != aqn)
                        UpdateAssembly(drv.iocax, false);
                    else if (prt != null && prt != ilt)
                        OpenLink(prt);
                    iombq(sij);

                    return;
                }

                // drag and drop normal link
                iocarg iln = null;
                // The target assembly is worked out from whichever object the target node carries;
                // if none matches, iln stays null.
                if (tag.ioma is iocarg)
                    iln = (iocarg)tag.ioma;
                else if (tag.ioma is iocarf)
                    iln = ((iocarf)tag.ioma).iocax;
                else if (tag.ioma is iocals)
                    iln = ((iocals)tag.ioma).ioch.iocax;
                else if (tag.ioma is iomub)
                    iln = ((iocarf)((iomub)tag.ioma).ioma).iocax;
                else if (tag.ioma is iomhm)
                    iln = ((iocals)((iomhm)tag.ioma).iomb).ioch.iocax;
                else if (tag.ioma is iomhv)
                    iln = ((iocalv)((iomhv)tag.ioma).ioma).Links[0].ioch.iocax;
                else if (tag.ioma is iocix)
                    iln = ((iocix)tag.ioma).iocj.ioce;
                else if (tag.ioma is iocals[])
                    iln = ((iocals[])tag.ioma)[0].ioch.iocax;
                else if (tag.ioma is iomaoi)
                    iln = ((iocals)(tag.ioma as iomaoi).ioma.iocq).ioch.iocax;
                
                // sim records the device the link came from before the move, so its assembly can
                // be rebuilt afterwards.
                iocarf sim = null;

                if (sij.ioca is iocahh)
                {
                    iocahf sip = ((iocahh)sij.ioca).iodi;
                    if (sip != null)
                    {
                        sim = sip.Links[0].ioch;
                        sip.ioccj(sij.ioca);
                    }
                }
                else
                {
                    bool pbn = false;
                    iocahi jx = sij.ioca as iocahi;
                    if (jx != null)
                    {
                        if (jx.iodi != null)
                        {
                            sim = jx.iodi.Links[0].ioch; // old device
                            jx.iodi.ioccj(sij.ioca);
                            pbn = true;
                        }
                    }

                    // Without a group to leave, the channel is taken off its own device with
                    // iocad.
                    if (!pbn)
                    {
                        sim = sij.ioch;
                        sim.iocad(sij);
                    }
                }

                psu.iocac(sij);
                // The source assembly is rebuilt only when it differs from the target's, which is
                // rebuilt after apr.ioci(false) in any case.
                if (sim != null && sim.iocax != iln)  // Update assembly only
                    UpdateAssembly(sim.iocax, false);
                apr.ioci(false);
                UpdateAssembly(iln, false);

                // reset selection properly
                Node newn = this.GetNodeByChannel(sij);
                if (newn != null)
                {
                    apc.ClearSelection();
                    apc.SelectedNode = newn;
                }
                apc.Invalidate();
                return;
            }
            if(e.Data.GetDataPresent(typeof(iomjs)))
            {
                iocbgq wrg = null;
                iocbgp irt = null;
                // The target group comes from a group node or from an item node; dropping an item
                // onto itself changes nothing.
                if (tag is iommn)
                    wrg = ((iommn)tag).iomf as iocbgq;
                else if (tag is iomqf)
                    wrg = ((iomqf)tag).ioma;
                else if (drp.Tag is iommp)
                {
                    irt = ((iommp)tag).ioma;
                    wrg = irt.ioca as iocbgq;
                }
                if (wrg == null)
                    return;
                iocbgp irb = ((iomjs)e.Data.GetData(typeof(iomjs))).ioma;
                if (irb.ioca != wrg)
                    return;
                if (irt == irb)
                    return;
                // The item is inserted at the target item's position in wrg.iolu, or at 0 when
                // dropped on the group node. Example: dropping on the third item gives index 2.
                int nIns = 0;
                if (irt != null)
                    nIns = wrg.iolu.IndexOf(irt);
                wrg.iopc(irb, nIns);
                // Rebuilding the target node replaces the item nodes, so the moved item is
                // selected again through OpenDigital.
                this.UpdateConfigUI(drp, false);
                OpenDigital(irb);
                return;
            }
            if(e.Data.GetDataPresent(typeof(iomjt)))
            {
                iocxw trt = null;
                iocxx trp = null;
                // On an item node (iomms) the list comes from the parent's iomne tag; the target
                // item's SignalNr gives the insertion index, or 0 when dropped on the list node.
                if (tag is iomne)
                    trt = ((iomne)tag).iomf as iocxw;
                else if (drp.Tag is iomms)
                {
                    Node par = drp.Parent;
                    trp = ((iomms)tag).ioma as iocxx;
                    trt = ((iomne)par.Tag).iomf as iocxw;
                }
                if (trt == null)
                    return;
                iomjt idrp = (iomjt)e.Data.GetData(typeof(iomjt));
                iocxx irc = idrp.ioma;
                if (idrp.iomb != trt)
                    return;
                if (trp == irc)
                    return;
                int nIns = 0;
                if (trp != null)
                    nIns = (int)trp.Id.SignalNr;
                // After the move the list's nodes are refreshed through OpenLink, and the
                // FobMModuleControl active in the PanelHW panel is reloaded.
                trt.ioca(irc, nIns);
                this.OpenLink(trt);
                ((apk["PanelHW"] as qualelia.Manager.PanelHW).ActivePanelControl() as FobMModuleControl).ioma();
            }
        }
    }
    #endregion DragDrop
    
}
