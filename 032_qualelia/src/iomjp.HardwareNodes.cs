/*
 * Builds and refreshes the hardware tree of this editor form. Card, item, link and module nodes
 * are built recursively, and some module types get their own subtrees of channels, submodules,
 * slots or buses. Blue "click to add" placeholder nodes are added wherever more modules, devices,
 * terminals or standards can be added. The field apl chooses which item list and which link kind
 * (iocaao or iocaaq) are shown, apc is the tree being filled, and apm keeps the first non-empty
 * module node built. The iombq, iombs and iombt methods clear the children of a master's node and
 * rebuild them with the same builders, so both paths produce the same subtree.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;

using ModuleType = qualelia.IoConfiguration.ModuleType;
using LinkType = qualelia.IoConfiguration.LinkType;

public partial class iomjp : Form, iomie, iocamf, iocame, IEditPreprocessors
{
    /// <summary>
    /// Builds one card node and inserts it at index among the tree's root nodes, or returns null
    /// when the card is hidden. With apl equal to cp.iomb, a card with no iocc items is hidden
    /// unless its interface type is UCO_EPFE. With apl equal to cp.iome, a card with no ioce items
    /// is always hidden.
    /// </summary>
    private Node iomas(iocarg card, int index)
    {
        // do not display if nothing connected and no config available
        if (apl == cp.iomb && card.iocc.Count == 0)
        {
            PhysId id = card.iocb;
            if (id.InterfaceType != PcInterfaceType.UCO_EPFE)
                return null;
        }
        if (apl == cp.iome && card.ioce.Count == 0)
            return null;

        // The node is inserted before any children are built, because iombf expands its ancestors
        // through Parent links and needs those links in place.
        Node node = new Node(card.ioccz, card.iocv);
        node.Tag = iomao(card);
        node.Visible = card.iocg;
        apc.Nodes.Insert(index, node);
        // The processor error overlay takes precedence over the invalid overlay, so a card with
        // both states shows only the error.
        if (!card.iogu)
            node.OverlayImageIndex = SignalTreeImageList.OverlayProcessorErrorIndex;
        else if (!card.iocf)
            node.OverlayImageIndex = SignalTreeImageList.OverlayInvalidIndex;

        // apl chooses which item list is shown, and iombf uses apl in the same way to choose the
        // link kind.
        if (apl == cp.iomb)
        {
            foreach (iocarf item in card.iocc)
                iomav(node, item);
        }
        else
        {
            foreach (iocarf item in card.ioce)
                iomav(node, item);
        }

        // A UCO_EPFE card that ended up with no child nodes gets no placeholder. UCO_VME cards get
        // the "add device" text instead of "add module".
        bool hasNodes = true;
        PhysId pid = card.iocb;
        if (pid.InterfaceType == PcInterfaceType.UCO_EPFE && node.Nodes.Count == 0)
            hasNodes = false;
        if (hasNodes)
            iomat(node, card, pid.InterfaceType == PcInterfaceType.UCO_VME);

        return node;
    }

    /// <summary>
    /// Adds a placeholder node only when the owner still offers module types after filtering by
    /// iomby. Card owners are asked for the link kind that matches apl. Returns null for a null
    /// owner or when no types remain.
    /// </summary>
    private Node iomat(Node parent, iocahe owner, bool isDevice)
    {
        if (owner == null)
            return null;
        ModuleType[] moduleTypes;
        if (owner is iocarg)
            moduleTypes = ((iocarg)owner).iocaa(apl == iomjp.cp.iomb ? iocahb.iocaaq : iocahb.iocaao);
        else
            moduleTypes = owner.iocaa();
        moduleTypes = iomby(moduleTypes);
        if (moduleTypes != null && moduleTypes.Length != 0)
        {
            Node node = new Node((!isDevice) ? global::iomf.ioma("ClickToAddModule") : global::iomf.ioma("ClickToAddDevice"), 62);
            // The tag keeps both the form and the owner, which ties the placeholder to the object
            // that new modules are added to.
            node.Tag = new iomoq(this, owner);
            node.ForeColor = Color.Blue;
            node.OverlayImageIndex = SignalTreeImageList.OverlayNewIndex;
            parent.Nodes.Add(node);
            parent.Expand();
            return node;
        }
        return null;
    }

    /// <summary>
    /// Always adds a standards placeholder under parent, with no check on the module.
    /// </summary>
    private Node iomau(Node parent, iocavw module)
    {
        Node node = new Node((global::iomf.ioma("ClickToConfigureStandards")), 164);
        node.Tag = new iomor(this, module);
        node.ForeColor = Color.Blue;
        node.OverlayImageIndex = SignalTreeImageList.OverlayNewIndex;
        parent.Nodes.Add(node);
        parent.Expand();
        return node;
    }
    private Node iomav(Node parent, iocarf item)
    {
        // int.MaxValue is the sentinel that iomaw reads as "append", not as a real position.
        return iomaw(parent, item, int.MaxValue);
    }

    /// <summary>
    /// Builds a node for an item and attaches the item's links below it. When item.iocc is false,
    /// or an iocwu reports iock, no node is made and node falls back to parent, so the links attach
    /// to the parent directly. Overlay priority is invalid, then read-only, then disabled.
    /// </summary>
    private Node iomaw(Node parent, iocarf item, int index)
    {
        bool hideNode = false;
        if (item is iocwu)
            hideNode = ((iocwu)item).iock;

        Node node;
        if (item.iocc && !hideNode)
        {
            node = new Node(item.Name, item.iocv);
            node.Tag = iomao(item);

            if (!item.iocb)
                node.OverlayImageIndex = SignalTreeImageList.OverlayInvalidIndex;
            else if (item.IsReadOnly)
                node.OverlayImageIndex = SignalTreeImageList.OverlayLockedIndex;
            else if (item is iocard && !((iocard)item).iocf)
                node.OverlayImageIndex = SignalTreeImageList.OverlayDisabledIndex;

            if (index == int.MaxValue)
                parent.Nodes.Add(node);
            else
                parent.Nodes.Insert(index, node);
            parent.Expand();
        }
        else
        {
            node = parent;
        }

        // The iocbkp and iociv branches build their subtrees under parent rather than under node.
        if (item is iocbkp)
            iombd(parent, item.iocax as iocbko);
        else if (item is iociv)
        {
            iomaz(parent, item.iocax as iociu);
        }
        else if (item is ioczp && ((ioczp)item).ioch)
        {
            // The links are copied before sorting so that the item's own iocac list keeps its
            // order. The sort uses a culture-sensitive comparison of the module names.
            List<iocals> links = new List<iocals>(item.iocac.Count);
            links.AddRange(item.iocac);
            links.Sort((s1, s2) => string.Compare(s1.ioca.Name, s2.ioca.Name));
            foreach (iocals link in links)
                iombe(node, link);
        }
        else if (item is iocxh)
        {
            // Runs of consecutive FixedInput links are gathered and grouped by iomay just before
            // the next other link, and once more at the end. For example, links F1, F2, A, F3 give
            // a range node "F1..F2", then A, then a single node for F3. When IoConfig.iocao is
            // set, fixed inputs are left out.
            bool hideFixedInputs = IoConfig.iocao;
            List<iocals> clients = new List<iocals>();
            foreach (iocals link in item.iocac)
            {
                if (link.LinkType == LinkType.FixedInput)
                {
                    if (!hideFixedInputs)
                        clients.Add(link);
                }
                else
                {
                    // iomay returns null only for an empty list, so the list is cleared after
                    // every run that was emitted.
                    if (iomay(node, clients) != null)
                        clients.Clear();
                    iombe(node, link);
                }
            }
            iomay(node, clients);
        }
        else
        {
            // links is read before item.ioca() is called. That call is made only for interface
            // types outside the list in iomax.
            List<iocals> links = item.iocac;
            if (!iomax(item.ioca.InterfaceType))
                item.ioca();
            foreach (iocals link in links)
                iombe(node, link);
        }

        return node;
    }

    /// <summary>
    /// Returns true only for ISA, PMCI, PCI, CPCI and PciE.
    /// </summary>
    private bool iomax(PcInterfaceType interfaceType)
    {
        switch (interfaceType)
        {
            case PcInterfaceType.ISA:
            case PcInterfaceType.PMCI:
            case PcInterfaceType.PCI:
            case PcInterfaceType.CPCI:
            case PcInterfaceType.PciE:
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// Returns null for a null or empty list and a plain link node for one link. Two or more links
    /// go under a collapsed range node labelled with the first and last module names, which uses
    /// the first module's image and holds the list in an iomrv tag.
    /// </summary>
    private Node iomay(Node parent, List<iocals> links)
    {
        if (links == null || links.Count == 0)
            return null;
        if (links.Count == 1)
            return iombe(parent, links[0]);
        Node node = new Node(links[0].ioca.Name + ".." + links[links.Count - 1].ioca.Name, links[0].ioca.iocv);
        node.Tag = new iomrv(this, links);
        node.Expanded = false;
        parent.Nodes.Add(node);
        foreach (iocals link in links)
        {
            iombe(node, link);
        }
        return node;
    }
    /// <summary>
    /// The owner is cast to iocarg and its first iocc item must be an iociv, because that item's
    /// links are the candidates matched against the group entries. Child groups are built first,
    /// then the root's own entries, in the order of ioci.
    /// </summary>
    private Node iomaz(Node parent, iociu owner)
    {
        iociv item = ((iocarg)owner).iocc[0] as iociv;

        List<iocals> clients = ((iocarf)item).iocac;

        iocix root = owner.ioew.iocd;
        foreach (iocix child in root.ioch)
            iombc(parent, child);
        foreach (iociw entry in root.ioci)
        {
            foreach (iocals link in clients)
            {
                // An entry is shown only when it has an iocb and the candidate is that iocb's
                // first link. Every candidate is compared with every entry.
                if (entry.iocb != null && link == entry.iocb.Links[0])
                    iombe(parent, link);
            }
        }
        return parent;
    }
    /// <summary>
    /// Updates a group node's text after the group's name has changed. It finds the card node
    /// through iomca and then the group node through iomcd, and does nothing if either is missing
    /// or the text already matches. It then refreshes the header of the panel in aox from the
    /// selected node.
    /// </summary>
    public void iomba(iocix group)
    {
        Node node = iomca(apc.Nodes, group.iocj.ioce);
        if (node == null)
            return;
        Node node2 = iomcd(group, node);
        if (node2 == null)
            return;

        if (node2.Text == group.iocg)
            return;
        node2.Text = group.iocg;

        qualelia.Manager.PanelHW panel = aox.Controls[0] as qualelia.Manager.PanelHW;
        if (apc.SelectedNode != null)
        {
            panel.HeaderText = apc.SelectedNode.Text;
            panel.SetHeader(apc.SelectedNode.Tag as iomls);
        }
    }

    /// <summary>
    /// Forwards to iombc with the same arguments.
    /// </summary>
    private Node iombb(Node parent, iocix group, int index = -1)
    {
        return iombc(parent, group, index);
    }

    /// <summary>
    /// Creates a group node with image 170 and inserts it at index, or appends it when index is
    /// negative. Child groups are built recursively before the group's entries.
    /// </summary>
    private Node iombc(Node parent, iocix group, int index = -1)
    {
        Node node = new Node(group.iocg, 170);
        node.Tag = iomao(group);
        if (index >= 0)
            parent.Nodes.Insert(index, node);
        else
            parent.Nodes.Add(node);

        // The candidate links always come from the first item of the group's card, whatever the
        // nesting depth, so that item must be an iociv.
        List<iocals> links = ((iocarf)(group.iocj.ioce.iocc[0] as iociv)).iocac;

        foreach (iocix child in group.ioch)
            iombc(node, child);
        foreach (iociw entry in group.ioci)
        {
            foreach (iocals link in links)
            {
                if (entry.iocb != null && link == entry.iocb.Links[0])
                    iombe(node, link);
            }
        }

        return node;
    }

    /// <summary>
    /// Builds one node per configuration and one child node per board. Board nodes reuse their
    /// configuration's tag object. Each board link shows the module at its interface position
    /// through iombe. If no module is there, a free-link node tagged with an iomub is shown
    /// instead. The whole subtree is expanded at the end.
    /// </summary>
    private Node iombd(Node parent, iocbko owner)
    {
        foreach (CXPactConfiguration configuration in owner.ioca.Configurations)
        {
            Node node1 = new Node(configuration.Name, 98);
            node1.Tag = this.iomao(configuration);
            parent.Nodes.Add(node1);
            foreach (CXPactBoard board in configuration.Boards)
            {
                Node node2 = new Node(board.Name, 13);
                node2.Tag = node1.Tag;
                node1.Nodes.Add(node2);
                foreach (CXPactLink link in board.Links)
                {
                    iocalv modOfLink = owner.ioca(link.InterfacePos);
                    if (modOfLink == null)
                    {
                        iomub freeLink = new iomub(((iocarg)owner).ioca(0) as iocbkp, link.InterfacePos);
                        Node node3;
                        // RFM board links are labelled with only the link number and image 8.
                        // Other boards use the localized "Link" text, the number and image 4.
                        if (board.IsRfm)
                            node3 = new Node($@" {link.LinkNr}", 8);
                        else
                            node3 = new Node(global::iomf.ioma("Link") + $@" {link.LinkNr}", 4);
                        node3.Tag = iomao(freeLink);
                        node2.Nodes.Add(node3);
                    }
                    else
                        iombe(node2, modOfLink.Links[0]);
                }
            }
        }
        parent.ExpandAll();
        return parent;
    }

    private Node iombe(Node parent, iocals link)
    {
        return iombf(parent, link, int.MaxValue);
    }

    /// <summary>
    /// Labels a link node from its module. An iocqg is replaced by its first child module. An
    /// iocbco gives "link (module)". A module with more than one link of the current kind gives
    /// "Name (ModuleNr.link)", so module 3 and link value 2 give "Name (3.2)". An iocasj on bus 0
    /// or 1 with slot below 65536 gives "slot: Name (ModuleNr)". Anything else uses DisplayName.
    /// </summary>
    private Node iombf(Node parent, iocals link, int index)
    {
        Node node;
        iocalv modOfLink = link.ioca;
        if (modOfLink is iocqg)
            modOfLink = ((iocqg)modOfLink).iodr[0];

        iocahb linkKind = apl == cp.iome ? iocahb.iocaao : iocahb.iocaaq;
        if (modOfLink is iocbco)
            node = new Node(link.iocb + " (" + modOfLink.Name + ")", modOfLink.iocv);
        else if (modOfLink.iocb(linkKind) > 1)
            node = new Node(string.Format("{0} ({1}.{2})", modOfLink.Name, modOfLink.ModuleNr.ToString(), link.iocb), modOfLink.iocv);
        else if (modOfLink is iocasj casj && casj.BusNr < 2 && casj.DeviceSlot < 65536)
        {
            node = new Node(string.Format("{0}: {1} ({2})", casj.DeviceSlot, modOfLink.Name, modOfLink.ModuleNr.ToString()), modOfLink.iocv);
        }
        else
            node = new Node(modOfLink.DisplayName, modOfLink.iocv);

        node.Tag = iomao(link);
        if (index == int.MaxValue)
            parent.Nodes.Add(node);
        else
            parent.Nodes.Insert(index, node);

        // Modules of type Empty get only their node, with no expansion, overlay or children.
        if (modOfLink.iojn != ModuleType.Empty)
        {
            // The parent and every ancestor are expanded so that a real module is visible without
            // manual expansion.
            parent.Expand();
            for (Node node2 = parent.Parent; node2 != null; node2 = node2.Parent)
                node2.Expand();
            // Overlay priority is disabled, then invalid (module or link), then read-only.
            if (!modOfLink.Enabled)
                node.OverlayImageIndex = SignalTreeImageList.OverlayDisabledIndex;
            else if (!modOfLink.iocd || !link.iocf)
                node.OverlayImageIndex = SignalTreeImageList.OverlayInvalidIndex;
            else if (modOfLink.IsReadOnly)
                node.OverlayImageIndex = SignalTreeImageList.OverlayLockedIndex;

            // apm keeps only the first non-empty module node built while it is null, and later
            // nodes leave it unchanged.
            if (apm == null)
                apm = node;

            // Special module types get their own subtree builders. Note that several of these pass
            // link.ioca rather than the substituted modOfLink.
            if (modOfLink.iojn == ModuleType.IMAQ || iocagx.iocfe(modOfLink.iojn))
                iombg(node, modOfLink as iocbgq, linkKind);
            else if (modOfLink.iojn == ModuleType.MULTI_HEAD)
                iombi(node, link);
            else if (modOfLink.iojn == ModuleType.UR_CURRENT_I4)
                iombj(node, link as ioczw);
            else if (modOfLink.iojn == ModuleType.SIX_FC_INPUT || modOfLink.iojn == ModuleType.SIX_FC_INPUT_8 ||
                     modOfLink.iojn == ModuleType.SIX_FC_INPUT_HSLV || modOfLink.iojn == ModuleType.X82_ADC ||
                     modOfLink.iojn == ModuleType.X82_DAC || modOfLink.iojn == ModuleType.X82_DIO ||
                     modOfLink.iojn == ModuleType.X82_LF || modOfLink.iojn == ModuleType.X82_CNT
                )
                iombl(node, link.ioca as iocaoz, linkKind);
            else if (modOfLink.iojn == ModuleType.UD9205_20_3X)
                iombp(node, link.ioca as iocry, linkKind);
            else if (modOfLink.iojn == ModuleType.CPCI5565)
                iombr(node, link.ioca as iocash, linkKind);
            else if (modOfLink.iojn == ModuleType.SIXU_TECN2 || modOfLink.iojn == ModuleType.SIXU_TECN2X2)
                iombn(node, link.ioca as iocga, linkKind);
            else if (modOfLink.iojn == ModuleType.SIXU_TAH1)
                iombk(node, link as iocgn);
            else if (modOfLink is iocahf && !(modOfLink is iocqg))
            {
                if (modOfLink.iojn == ModuleType.VME_PROFIBUS_LM)
                    iombo(node, modOfLink as iocavw, linkKind);
                else
                {
                    // Child modules are sorted with their default comparer on a copy, and each
                    // child link whose iocc equals the current link kind is shown.
                    List<iocalv> list = new List<iocalv>(((iocahf)modOfLink).iodr);

                    list.Sort();
                    foreach (iocalv modOfChilde in list)
                    {
                        foreach (iocals linkOfChild in modOfChilde.Links)
                        {
                            if (linkOfChild.iocc == linkKind)
                                iombe(node, linkOfChild);
                        }
                    }
                }
                // At most one placeholder is added, owned by the first of the module's links that
                // matches the link kind and is an iocahe. The break stops further ones.
                if (!link.ioca.IsReadOnly)
                {
                    foreach (iocals linkOfChild in modOfLink.Links)
                    {
                        if (linkOfChild.iocc == linkKind && linkOfChild is iocahe)
                        {
                            iomat(node, linkOfChild as iocahe, false);
                            break;
                        }
                    }
                }
            }
        }
        return node;
    }

    /// <summary>
    /// Channels whose iocj equals ushort.MaxValue are skipped. A channel gets acquisition channel
    /// children only when its iocg reports iocy. The terminal placeholder appears when either
    /// iopf(true) or iopf(false) holds.
    /// </summary>
    private void iombg(Node parent, iocbgq module, iocahb linkKind)
    {
        List<iocbgp> obchannels = module.iolu;

        for (int i = 0; i < obchannels.Count; i++)
        {
            iocbgp obChannel = obchannels[i];
            if (obChannel.iocj == ushort.MaxValue)
                continue;
            Node node = new Node(obChannel.iocf, obChannel.iock);
            node.Tag = iomao(obChannel);
            parent.Nodes.Add(node);
            if (obChannel.iocg.iocy)
                iombh(node, obChannel, linkKind);
        }
        if (module.iopf(true) || module.iopf(false))
        {
            Node node2 = new Node((global::iomf.ioma("ClickToAddTerminal")), 31);
            node2.Tag = new iomos(this, module);
            node2.ForeColor = Color.Blue;
            node2.OverlayImageIndex = SignalTreeImageList.OverlayNewIndex;
            parent.Nodes.Add(node2);
        }
        parent.Expand();
    }

    /// <summary>
    /// Shows those children of the channel's iocbgr owner that are iocbkc and whose ioca is this
    /// channel. It does nothing if the owner is not an iocbgr.
    /// </summary>
    private void iombh(Node parent, iocbgp channel, iocahb linkKind)
    {
        iocbgr owner = channel.ioca as iocbgr;
        if (owner == null)
            return;
        for (int i = 0; i < owner.iodr.Count; i++)
        {
            iocbkc acquChannel = owner.iodr[i] as iocbkc;
            if (acquChannel != null && acquChannel.ioca == channel)
            {
                Node node = new Node(acquChannel.DisplayName, acquChannel.iocv);
                if (!acquChannel.Enabled)
                    node.OverlayImageIndex = SignalTreeImageList.OverlayDisabledIndex;
                // Link index 1 is used for iocaao and index 0 for the other kind, so each
                // acquisition channel needs at least two links. The same index rule recurs in the
                // slot and bus builders below.
                node.Tag = iomao(acquChannel.Links[linkKind == iocahb.iocaao ? 1 : 0]);
                parent.Nodes.Add(node);
            }
        }
        parent.Expand();
    }

    /// <summary>
    /// Each submodule must be an iocxx, because the direct cast throws otherwise. Submodule nodes
    /// use the image index one past the module's. The add placeholder appears only while there are
    /// fewer than eight submodules.
    /// </summary>
    private void iombi(Node parent, iocals link)
    {
        for (int i = 0; i < link.iocag.Length; i++)
        {
            iocxx subModule = (iocxx)link.iocag[i];
            Node subnodeType = new Node(subModule.ioca, link.ioca.iocv + 1);
            subnodeType.Tag = new iomms(this, subModule);
            parent.Nodes.Add(subnodeType);
        }
        if (link.iocag.Length < 8)
        {
            Node node = new Node((global::iomf.ioma("ClickToAddSubModule")), link.ioca.iocv + 1);
            node.Tag = new iomot(this, link);
            node.ForeColor = Color.Blue;
            node.OverlayImageIndex = SignalTreeImageList.OverlayNewIndex;
            parent.Nodes.Add(node);
        }
        parent.Expand();
    }

    /// <summary>
    /// Always builds eight link nodes labelled "Link 0" to "Link 7", whatever the module holds.
    /// Each gets its links with fixed-input runs grouped, as for iocxh items in iomaw.
    /// </summary>
    private void iombj(Node parent, ioczw module)
    {
        bool hideFixedInputs = IoConfig.iocao;
        string str = global::iomf.ioma("Link") + ' ';
        for (int i = 0; i < 8; i++)
        {
            iomhm currentLink = new iomhm(i, module);
            Node node = new Node(str + i, currentLink.iomc);
            node.Tag = new iompc(this, currentLink);
            parent.Nodes.Add(node);
            List<iocals> clients = new List<iocals>();
            foreach (iocals link in currentLink.iomd)
            {
                if (link.LinkType == LinkType.FixedInput)
                {
                    if (!hideFixedInputs)
                        clients.Add(link);
                }
                else
                {
                    if (iomay(node, clients) != null)
                        clients.Clear();
                    iombe(node, link);
                }
            }
            iomay(node, clients);
        }
        parent.Expand();
    }

    /// <summary>
    /// Builds one node per module link, labelled with its iocaa value, and groups the fixed-input
    /// runs under each in the same way as iombj.
    /// </summary>
    private void iombk(Node parent, iocgn module)
    {
        bool hideFixedInputs = IoConfig.iocao;
        string str = global::iomf.ioma("Link") + ' ';
        foreach (iocgl moduleLink in module.ioca)
        {
            iomaoi linkEntry = new iomaoi(moduleLink);
            Node node2 = new Node(str + linkEntry.iocaa, linkEntry.iomb);
            node2.Tag = new iomtb(this, linkEntry);
            parent.Nodes.Add(node2);
            List<iocals> clients = new List<iocals>();
            foreach (iocals link in linkEntry.iocac)
            {
                if (link.LinkType == LinkType.FixedInput)
                {
                    if (!hideFixedInputs)
                        clients.Add(link);
                }
                else
                {
                    if (iomay(node2, clients) != null)
                        clients.Clear();
                    iombe(node2, link);
                }
            }
            iomay(node2, clients);
        }
        parent.Expand();
    }

    /// <summary>
    /// Walks slot positions 0 to 4 with a pointer j into iodr, which must be ordered by ioee. For
    /// example, children at 0 and 2 give child, "X2", child, "X4", "X5". Position 0 never gets a
    /// free-slot node. Children that break the ascending order stop matching.
    /// </summary>
    private void iombl(Node parent, iocaoz module, iocahb linkKind)
    {
        bool flag = false;

        int j = 0;
        for (int i = 0; i < 5; i++)
        {
            if (j < module.iodr.Count)
            {
                iocalv child = module.iodr[j];
                if ((child as iocaos).ioee == i)
                {
                    iombe(parent, child.Links[linkKind == iocahb.iocaao ? 1 : 0]);
                    j++;
                    continue;
                }
            }

            if (i > 0)
            {
                iomhv freeSlot = new iomhv(module, i);
                Node node = new Node("X" + (i + 1).ToString(), 31);
                node.Tag = new iompi(this, freeSlot);
                parent.Nodes.Add(node);
                flag = true;
            }
        }
        // Children at positions 101, 150 or 201 to 210 lie outside the 0 to 4 walk and are added
        // after the slots.
        foreach (iocalv child in module.iodr)
        {
            iocaos slotModule = (iocaos)child;
            if (slotModule.ioee == 101 || (slotModule.ioee >= 201 && slotModule.ioee <= 210) || slotModule.ioee == 150)
                iombe(parent, child.Links[linkKind == iocahb.iocaao ? 1 : 0]);
        }
        // X82_LF modules always get the add placeholder, even with every slot filled.
        if (module.iojn == ModuleType.X82_LF)
            flag = true;

        if (flag && !module.IsReadOnly)
            iomat(parent, module.Links[0] as iocahe, false);

        parent.Expand();
    }

    /// <summary>
    /// Groups free slots in the same way that iomay groups links. One slot gives a numbered node,
    /// and several give a collapsed range node "first..last" with one numbered child per slot.
    /// </summary>
    private Node iombm(Node parent, List<iocgd> slots)
    {
        if (slots == null || slots.Count == 0)
            return null;
        if (slots.Count == 1)
        {
            int number = slots[0].ioce;
            Node node2 = new Node(number.ToString(), 31);
            node2.Tag = new iomsy(this, slots[0]);
            parent.Nodes.Add(node2);
            return node2;
        }
        Node node3 = new Node(string.Format("{0}..{1}", slots[0].ioce, slots[slots.Count - 1].ioce), 31);
        node3.Tag = new iomsz(this, slots);
        node3.Expanded = false;
        parent.Nodes.Add(node3);
        foreach (iocgd slot in slots)
        {
            int number = slot.ioce;
            Node node2 = new Node(number.ToString(), 31);
            node2.Tag = new iomsy(this, slot);
            node3.Nodes.Add(node2);
        }
        return node3;
    }

    /// <summary>
    /// Walks positions 0 to 31 against iodr, which must be ordered by ioee. Free positions 1 to 31
    /// build up into runs that are flushed as range nodes before each occupied position. For
    /// example, children at 0 and 5 give child 0, "1..4", child 5, "6..31". When IoConfig.iocao is
    /// set, no free slots are made and flag stays false, so no placeholder appears.
    /// </summary>
    private void iombn(Node parent, iocga module, iocahb linkKind)
    {
        bool hideFixedInputs = IoConfig.iocao;
        bool flag = false;
        int j = 0;
        List<iocgd> clients = new List<iocgd>();
        for (int i = 0; i < 32; i++)
        {
            if (j < module.iodr.Count)
            {
                iocalv child = module.iodr[j];
                if ((child as iocfx).ioee == i)
                {
                    if (iombm(parent, clients) != null)
                        clients.Clear();
                    iombe(parent, child.Links[linkKind == iocahb.iocaao ? 1 : 0]);
                    j++;
                    continue;
                }
            }

            if (i > 0 && !hideFixedInputs)
            {
                clients.Add(new iocgd(module, i));
                flag = true;
            }
        }
        iombm(parent, clients);
        if (flag && !module.IsReadOnly)
            iomat(parent, module.Links[0] as iocahe, false);
        parent.Expand();
    }

    /// <summary>
    /// Returns early for a null module. Each child must be an iocaos. The standards placeholder
    /// always follows the children.
    /// </summary>
    private void iombo(Node parent, iocavw module, iocahb linkKind)
    {
        if (module == null)
            return;
        foreach (iocalv child in module.iodr)
        {
            iocaos slotModule = (iocaos)child;
            iombe(parent, slotModule.Links[linkKind == iocahb.iocaao ? 1 : 0]);
        }
        iomau(parent, module);
    }

    /// <summary>
    /// Redundancy mode gives one "RedundantBus" node holding every child. Otherwise there are two
    /// bus nodes, 0 and 1, and each child goes under the node matching its BusNr. Each bus node's
    /// iomrc tag also serves as the placeholder owner, so no placeholder is added unless that tag
    /// is an iocahe.
    /// </summary>
    private void iombp(Node parent, iocry master, iocahb linkKind)
    {
        int num = master.RedundancyMode ? 1 : 2;
        for (int i = 0; i < num; i++)
        {
            string tag;
            if (master.RedundancyMode)
                tag = global::iomf.ioma("RedundantBus");
            else
                tag = global::iomf.ioma("DpmsBus", i);
            Node node = new Node(tag, 44);
            node.Tag = new iomrc(this, i, linkKind, master);
            parent.Nodes.Add(node);
            foreach (iocalv child in ((iocsd)master).iodr)
            {
                if (master.RedundancyMode || (child as iocsa).BusNr == i)
                    iombe(node, child.Links[linkKind == iocahb.iocaao ? 1 : 0]);
            }
            if (!master.IsReadOnly)
                iomat(node, node.Tag as iocahe, false);
            node.Expand();
        }
        parent.Expand();
    }

    /// <summary>
    /// Rebuilds the bus subtree of a slave's master after a change. It looks up the master's first
    /// link of the same kind and that link's tree node, and returns silently if any step yields
    /// null. It then replaces the node's children and calls iomco with the slave's module and link.
    /// </summary>
    internal void iombq(iocals link)
    {
        iocsa slave = link.ioca as iocsa;
        if (slave == null || slave.ioed == null)
            return;
        iocry pMaster = slave.ioed as iocry;
        if (pMaster == null)
            return;

        iocals pLink = ((iocalv)slave.ioed).iocc(link.iocc, 0);
        if (pLink == null)
            return;
        var pNode = iomcf(pLink);
        if (pNode == null)
            return;

        // Selection is cleared before the children are removed, so no removed node stays selected.
        apc.ClearSelection();
        pNode.Nodes.Clear();

        iombp(pNode, pMaster, link.iocc);

        iomco(link.ioca, link);
    }

    /// <summary>
    /// master.ioca() is called before any port is read. An IocashPNInet master whose node tag
    /// exposes a link gets a Diagnostics node first. Ports 0 and 1 are labelled "X40" and "X41"
    /// with the device or emulation type, and port 2 is "X42: TAP". Children go under the port
    /// matching their BusNr and must be iocasj.
    /// </summary>
    private void iombr(Node parent, iocash master, iocahb linkKind)
    {
        master.ioca();
        if (master is IocashPNInet && (parent.Tag as iomls)?.ioma is iocals masterLink) // the master's diagnostics (X40, X41 and the TAP in tabs); the master's node keeps its module page
            parent.Nodes.Add(new Node("Diagnostics", 224) { Tag = new iommg(this, masterLink, typeof(qualelia.Client.PNDiagMasterControl)) });
        for (int profinetDevice = 0; profinetDevice < 3; profinetDevice++)
        {
            string tag;
            if (profinetDevice == 2)
                tag = "X42: TAP";
            else
            {
                var deviceMode = master.ioca(profinetDevice);

                string typeTag = "PNDevice";
                if (deviceMode == PNDeviceMode.SinamicsEmulation)
                    typeTag = "PNSinamicsEmulation";

                string modType = global::iomf.ioma(typeTag, profinetDevice);
                tag = "X4" + profinetDevice + ": " + modType;
            }

            Node node = new Node(tag, 224);
            node.Tag = new iomro(this, profinetDevice, linkKind, master);
            parent.Nodes.Add(node);
            // Only an IocashPNInet master gives its TAP port the AR and Devices children.
            if (profinetDevice == 2 && master is IocashPNInet pnMaster)
            {
                node.Nodes.Add(new Node("AR", 224) { Tag = new Data(this, pnMaster, 0) });
                node.Nodes.Add(new Node("Devices", 224) { Tag = new qualelia.Controls.PnTapNode(this, linkKind, pnMaster) });
            }
            foreach (iocalv child in master.iodr)
            {
                if ((child as iocasj).BusNr == profinetDevice)
                    iombe(node, child.Links[linkKind == iocahb.iocaao ? 1 : 0]);
            }
            // The iomro tag serves as the placeholder owner, as in iombp.
            if (!master.IsReadOnly)
                iomat(node, node.Tag as iocahe, false);
            node.Expand();
        }
        parent.Expand();
    }

    /// <summary>
    /// Same rebuild as iombq, but for a PROFINET device: it locates the master's link and node,
    /// rebuilds them through iombr, then calls iomco.
    /// </summary>
    internal void iombs(iocals link)
    {
        iocasj device = link.ioca as iocasj;
        if (device == null || device.ioed == null)
            return;
        iocash pMaster = device.ioed;
        if (pMaster == null)
            return;

        iocals pLink = ((iocalv)device.ioed).iocc(link.iocc, 0);
        if (pLink == null)
            return;
        var pNode = iomcf(pLink);
        if (pNode == null)
            return;

        apc.ClearSelection();
        pNode.Nodes.Clear();

        iombr(pNode, pMaster, link.iocc);

        iomco(link.ioca, link);
    }

    /// <summary>
    /// Rebuilds a master's subtree directly from the master, then selects the rebuilt child at
    /// busIndex if there is one. Any Diagnostics node added by iombr counts as a child here.
    /// </summary>
    internal void iombt(iocash master, iocahb linkKind, int busIndex)
    {
        iocals pLink = ((iocalv)master).iocc(linkKind, 0);
        if (pLink == null)
            return;
        var pNode = iomcf(pLink);
        if (pNode == null)
            return;

        apc.ClearSelection();
        pNode.Nodes.Clear();

        iombr(pNode, master, linkKind);

        if (busIndex < pNode.Nodes.Count)
            apc.SelectedNode = pNode.Nodes[busIndex];
    }

    /// <summary>
    /// Changes the selected node. A null text keeps the current text, and a negative imageIndex
    /// keeps both images. The default overlayIndex of -2 keeps the overlay, while -1 clears it, the
    /// value iombv uses for "no overlay".
    /// </summary>
    internal void iombu(string text, int imageIndex = -1, int overlayIndex = -2)
    {
        Node node = apc.SelectedNode;
        if (node == null)
            return;
        if (text != null)
            node.Text = text;
        if (imageIndex >= 0)
            node.SelectedImageIndex = node.ImageIndex = imageIndex;
        if (overlayIndex >= -1)
            node.OverlayImageIndex = overlayIndex;
    }

    /// <summary>
    /// An enabled node gets -1, which removes any overlay, including invalid or locked marks.
    /// </summary>
    private void iombv(Node node, bool enabled)
    {
        node.OverlayImageIndex = (enabled ? -1 : SignalTreeImageList.OverlayDisabledIndex);
    }
    /// <summary>
    /// Does nothing when no node is selected.
    /// </summary>
    internal void iombw(bool enabled)
    {
        Node node = apc.SelectedNode;
        if (node != null)
            iombv(node, enabled);
    }
}
