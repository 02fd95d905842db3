/*
 * Shows EtherCAT telegrams and their datagrams as a tree on the left, with a detail control for
 * the selected node on the right. During each diagnose cycle, the first ioma overload appends this
 * control's requests to a shared list and remembers where they start. The object[] overload reads
 * the matching replies, rebuilds the tree in place and passes the data to the active detail
 * control. Selecting a node docks a cached detail control into pnlRight. A node's context menu can
 * send a recreate command for that telegram.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Client {
internal partial class iomaix : System.Windows.Forms.UserControl, iomie {
    
    #region Private members

    /// <summary>
    /// Indices into the image strip loaded in the constructor; UpdateTree also uses the literals 0,
    /// 1 and 3 for new nodes, which match these values.
    /// </summary>
    private const int ImageDevice = 0;
    private const int ImageTelegram = 1;
    private const int ImageTelegramFirstPair = 2;
    private const int ImageDatagram = 3;

    /// <summary>
    /// Keyed by control type name; iomaiy.iopc fills it so each kind of detail control is built
    /// once and reused across selections.
    /// </summary>
    readonly Hashtable controlCache = new Hashtable();

    iomaiu owner;

    /// <summary>
    /// Position of this control's first request in the shared request list, so the replies can be
    /// read at the same positions.
    /// </summary>
    int providerOffset = 0;

    #endregion

    public iomaix(iomaiu owner) {
        InitializeComponent();
        this.owner = owner;

        treeImageList.Images.AddStrip(qualelia.Client.IOManagerResources.iomsi);

        // Called with null to create and select the root node before any data arrives.
        UpdateTree(null);
    }

    public iomaiu Owner { get { return owner; } }

    #region IDiagnoseProvider Members
    /// <summary>
    /// Example: if the list already holds 3 requests, providerOffset becomes 3, so a[3] later holds
    /// the telegram list and a[4], if it was requested, the selected telegram's data.
    /// </summary>
    public void ioma(IDiagnoseProvider diagsource, List<DiagnoseRequest> requests, ref int refreshrate) {
        providerOffset = requests.Count;
        int id = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(owner.iomq, DpDiagDeviceType.eCAT, diagsource as IDiagnoseProvider3);
        
        var req = new DiagnoseRequest();
        req.RequestType = DiagnoseRequestType.EthercatRttMin;
        req.Id = id;
        req.Offset = 0;
        req.Size = 0;
        requests.Add(req);

        // The second request is added only when a telegram or datagram node is selected; the
        // root's tag has -1 and is skipped.
        if(tree.SelectedNode?.Tag is iomaiy v && v.iomw >= 0)
        {
            req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.EthercatRttMax;
            req.Id = id;
            req.Offset = v.iomw;
            req.Size = 0;
            requests.Add(req);
        }
        refreshrate = 500;
    }

    public void ioma(object[] a) {
        // A missing or too-short reply array resets the tree to the root alone.
        if (a == null || a.Length <= providerOffset) {
            UpdateTree(null);
            return;
        }
        var s = a[providerOffset] as CEtherCATTelegramList;
        UpdateTree(s);
        // The second reply exists only if the second request was made, so d stays null when no
        // telegram is selected.
        CEtherCATTelegramData d = providerOffset + 1 < a.Length ? a[providerOffset + 1] as CEtherCATTelegramData : null;
        if (ActiveTelegramControl is not null)
            ActiveTelegramControl.ioth(s, d);

    }
    #endregion

    internal void RecreateTelegram(int index) {
        try {
            // Returns without a message when no IDiagnoseProvider3 is available.
            var d = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (d is null)
                return;
            var command = new CECATDiagCommand(qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(owner.iomq, DpDiagDeviceType.eCAT, d), ECATDiagCommandType.RecreateTelegram) {
                Argument = index
            };
            var reply = d.DoCommandEx(DiagCommandType.EthercatCommand, command) as CECATDiagCommandReply;
            // A null reply is ignored; a nonzero ErrorCode and any thrown exception are both shown
            // through the same message format.
            if (reply != null && reply.ErrorCode != 0) {
                MessageBox.Show(this, string.Format(IOManagerResources.iompz, reply.ErrorCode), IOManagerResources.iomqf, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        catch(Exception e) {
            MessageBox.Show(this, string.Format(IOManagerResources.iompz, e.Message), IOManagerResources.iomqf, 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Reconciles the tree in place by position: existing nodes are reused, new ones are appended
    /// and extras are trimmed, so selection and expansion survive refreshes. Example: 3 shown
    /// telegrams and 2 received leave the first two updated and the third removed.
    /// </summary>
    private void UpdateTree(CEtherCATTelegramList tdi) {

        Node root;
        if (tree.Nodes.Count == 0) {
            root = new Node("EtherCAT", 0);
            root.Tag = new iomaiy(this, -1,-1);
            tree.Nodes.Add(root);
            root.Expand();
        }
        else {
            root = tree.Nodes[0];
        }

        if (tdi == null || tdi.Telegrams.Length == 0) {
            root.Nodes.Clear();
            if (tree.SelectedNode == null)
                tree.SelectedNode = root;
            return;
        }

        for(int i = 0; i < tdi.Telegrams.Length; i++) {
            var telegram = tdi.Telegrams[i];
            Node tgNode;
            if (i < root.Nodes.Count) {
                tgNode = root.Nodes[i];
            } else {
                tgNode = new Node(string.Format(IOManagerResources.iomqg, i), 1);
                tgNode.Tag = new iomaiy(this, i, -1);
                root.Nodes.Add(tgNode);
                tgNode.Expand();
            }
            // Set on every pass because IndexFirstPair can point to a different telegram from one
            // reply to the next.
            tgNode.ImageIndex = tgNode.SelectedImageIndex = (i == tdi.IndexFirstPair) ? ImageTelegramFirstPair : ImageTelegram;

            for (int j = 0; j < telegram.Datagrams.Length; j++) {
                var dg = telegram.Datagrams[j];
                var text = string.Format("{0}: {1}", j, EthercatTelegramControl.FormatCommand(dg.Cmd, dg.Address));
                Node dgNode;
                if (j < tgNode.Nodes.Count) {
                    dgNode = tgNode.Nodes[j];
                    if (dgNode.Text != text)
                        dgNode.Text = text;
                }
                else {
                    dgNode = new Node(text, 3);
                    // Reused datagram nodes keep their original tags, which stay correct because a
                    // node's position equals its datagram index.
                    dgNode.Tag = new iomaiy(this, i, j);
                    tgNode.Nodes.Add(dgNode);
                }
            }

            while (tgNode.Nodes.Count > telegram.Datagrams.Length)
                tgNode.Nodes.RemoveAt(tgNode.Nodes.Count - 1);

            // Only takes effect once, for the first telegram, because after that a node is
            // selected.
            if (tree.SelectedNode == null)
                tree.SelectedNode = tgNode;
        }

        while (root.Nodes.Count > tdi.Telegrams.Length)
            root.Nodes.RemoveAt(root.Nodes.Count - 1);

        if (tree.SelectedNode == null)
            tree.SelectedNode = root;
    }

    #region TreeEvents
    private void tree_AfterSelect(TreeControl sender, NodeEventArgs e) {
        // Nodes without an iomaiy tag leave the right panel unchanged.
        if (e.Node?.Tag is not iomaiy v) {
            return;
        }
        var c = v.iopc();
        // Because controls are cached, moving between telegrams keeps the same control docked and
        // only iotg is called with the new indices.
        if (pnlRight.Controls.Count == 0 || pnlRight.Controls[0] != c) {
            pnlRight.Controls.Clear();
            c.Dock = DockStyle.Fill;
            pnlRight.Controls.Add(c);
        }
        if (c is ITelegramControl x) {
            x.iotg(v.iomw, v.iomx);
        }
        owner?.iooc();
    }

    private void tree_ShowContextMenuNode(TreeControl sender, CancelNodeEventArgs e) {
        // Cancelling when the menu ends up empty stops the root and datagram nodes, which add no
        // items, from showing a blank menu.
        if (e.Node?.Tag is not iomls v) {
            e.Cancel = true;
            return;
        }
        contextMenu.Items.Clear();
        v.iopb(contextMenu);
        e.Cancel = contextMenu.Items.Count == 0;
    }

    /// <summary>
    /// Selects the datagram node matching both indices; nothing changes if either index is not
    /// found.
    /// </summary>
    public void ioma(int telegram, int datagram) {
        if (tree.Nodes.Count == 0)
            return;
        var children = tree.Nodes[0].Nodes;
        Node telenode = null;
        foreach (Node n in children) {
            if (n.Tag is iomaiy v && v.iomw == telegram) {
                telenode = n;
                break;
            }
        }
        if (telenode == null)
            return;
        foreach (Node n in telenode.Nodes) {
            if (n.Tag is iomaiy v&& v.iomx == datagram) {
                tree.SelectedNode = n;
                return;
            }
        }
    }

    /// <summary>
    /// Null when the panel is empty or its first child does not implement ITelegramControl.
    /// </summary>
    private ITelegramControl ActiveTelegramControl {
        get {
            if(pnlRight.Controls.Count > 0) {
                return pnlRight.Controls[0] as ITelegramControl;
            }
            return null;
        }
    }
    #endregion

    public Hashtable iomt { get { return controlCache; } }

    public iomaiw ioma() {
        // Falls back to iomaiw.iomg unless the active control is an EthercatTelegramControl that
        // returns a definition.
        return ((ActiveTelegramControl as EthercatTelegramControl)?.GetCurrentDefinition()) ?? iomaiw.iomg;
    }

    public void egn() {
        (ActiveTelegramControl as EthercatTelegramControl)?.ClearSelection();
    }
}

/// <summary>
/// userdata for a TreeNode that instantiates a custom control.
/// </summary>
class iomaiy : iomls {
    /// <summary>
    /// Telegram index, or -1 for the root node.
    /// </summary>
    public int iomw;
    /// <summary>
    /// Datagram index, or -1 for the root and telegram nodes.
    /// </summary>
    public int iomx;
    iomaix browser;
    /// <summary>
    /// Created on first use and reused on every later menu opening, so the Click handler is
    /// attached only once.
    /// </summary>
    ToolStripMenuItem recreateMenuItem;
    public iomaiy(iomaix browser, int t, int d)
        : base(browser, browser) {
        iomw = t;
        iomx = d;
        this.browser = browser;
    }
    public override Control iopc() {

        // The root gets the device control; every telegram and datagram node shares one
        // EthercatTelegramControl. Both are stored in the cache reached through avj.iomt.
        if (iomw < 0) {
            var ctrl = avj.iomt["EthercatTelegramDeviceControl"] as Control;
            if(ctrl == null) {
                ctrl = new EthercatTelegramDeviceControl();
                avj.iomt["EthercatTelegramDeviceControl"] = ctrl;
            }
            return ctrl;
        }
        else {
            var ctrl = avj.iomt["EthercatTelegramControl"] as Control;
            if (ctrl == null) {
                ctrl = new EthercatTelegramControl(browser);
                avj.iomt["EthercatTelegramControl"] = ctrl;
            }
            return ctrl;
        }
    }

    public override void iopb(ContextMenuStrip menu) {
        // Only telegram nodes offer the rebuild entry; the root and datagram nodes are excluded.
        if (iomw >= 0 && iomx < 0) {
            if (recreateMenuItem == null) {
                recreateMenuItem = new ToolStripMenuItem(IOManagerResources.iomqf);
                recreateMenuItem.Click += OnRecreateClick;
            }
            menu.Items.Add(recreateMenuItem);
        }
    }

    private void OnRecreateClick(object sender, EventArgs e) {
        // Sends this node's telegram index to the browser, which issues the recreate command.
        browser.RecreateTelegram(iomw);
    }
}
}
