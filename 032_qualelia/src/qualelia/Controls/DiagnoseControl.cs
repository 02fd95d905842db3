/*
 * Shows EtherNet/IP diagnostics for one selected device: a tree on the left lists the device and
 * its connections, and a panel on the right shows the control for the selected tree node. Each
 * poll runs in two steps. First ioma(provider, requests, ref interval) appends this control's
 * sniffer request and lets the detail control append its own. Then ioma(object[]) reads the reply
 * at the index recorded during the request step, stores it per IP address and redraws the tree
 * only when the connection set changed. ENIPDeviceDiagnoseControl follows the same
 * request-then-reply order to fill its text boxes from an ENIPSnifferState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.IoConfiguration.OpcUa;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.Controls
{
	/// <summary>
	/// The three ioma overloads do the work in turn: one selects the device, one adds requests and
	/// one handles the replies. The tree keeps one root node whose children mirror the sorted
	/// connection list.
	/// </summary>
	internal class ENIPDiagnoseControl : System.Windows.Forms.UserControl, iomie
	{
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.ComponentModel.IContainer components;
		private TreeControl trvDevices;
		private Panel pnlRight;
        private ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem miCollapseAll;
        private System.Windows.Forms.ToolStripMenuItem miExpandAll;

		/// <summary>
		/// Set by ioma(iocem). The request and reply overloads both read its IpAddress, and
		/// UpdateTree passes it into every node tag it creates.
		/// </summary>
		protected iocem device;	// selected device

		// stores old DeviceDiag data
		protected Dictionary<string, DiagData> oldDiagData = new Dictionary<string, DiagData>();

		/// <summary>
		/// Position of this control's request in the shared request list; the reply array is read
		/// at the same position, so requests and replies must stay aligned by index.
		/// </summary>
		protected int replyIndex;
		private Font boldFont;

		/// <summary>
		/// Indices into imageList1, which the constructor fills by cutting one image strip into
		/// 16x16 images, so these values must follow the order of images in that strip.
		/// </summary>
		private const int ImgDeviceOk = 0;
		private const int ImgDeviceError = 1;
		private const int ImgDeviceWarning = 2;
		private const int ImgDeviceInactive = 3;
		private const int ImgInput = 4;
		private const int ImgOutput = 5;
		private const int ImgConnectionPath = 6;
		private const int ImgConnection = 7;
		private const int ImgConnectionActive = 8;
		private const int ImgData = 9;
		private const int ImgDataActive = 10;

        /// <summary>
        /// Remembers the last expand or collapse choice from the context menu; UpdateTree applies
        /// it only to connection nodes whose children it has just rebuilt.
        /// </summary>
        private bool expandNodes = true;


        public ENIPDiagnoseControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Must come after InitializeComponent, which sets the 16x16 image size that the strip
			// is cut by.
			imageList1.Images.AddStrip(IOManagerResources.diagImageList);

			boldFont = new Font(trvDevices.Font, FontStyle.Bold);

            // Replaces the designer's menu texts with the texts from the resources.
            miCollapseAll.Text = IOManagerResources.collapseAllToolStripMenuItem;
            miExpandAll.Text = IOManagerResources.expandAllToolStripMenuItem;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The panel is cleared before the stored controls are disposed, so a control still
			// shown on the right is detached first; null entries in the table are skipped.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}

                // Clean up old components...
				pnlRight.Controls.Clear();

				foreach (Control ctrl in storedControls.Values)
				{
					if(ctrl != null)
						ctrl.Dispose();
				}
				storedControls.Clear();
			}
			base.Dispose( disposing );
		}

        // Stored controls
		private Hashtable storedControls = new Hashtable();

		/// <summary>
		/// Returns the same Hashtable instance, so controls added through it are disposed by this
		/// control's Dispose.
		/// </summary>
		public Hashtable iomt
		{
			get { return storedControls; }
		}
		
		/// <summary>
		/// Selects the device and shows its stored diagnose data
		/// </summary>
		/// <param name="node"></param>
		public void ioma(iocem node)
		{
            // The tree is cleared only when a different device is chosen, so selecting the same
            // device again keeps its nodes and expansion. UpdateTree then rebuilds from the stored
            // reply, or shows the error icon when none is stored yet.
            if (device != node)
            {
                this.trvDevices.Nodes.Clear();
            }
            device = node;
            DiagData oldData = null;
            oldDiagData.TryGetValue(device.IpAddress, out oldData);
            UpdateTree(oldData);
		}

		/// <summary>
		///  add all necessary requests to the list of diagnoserequests
		/// if it is the current device
		/// </summary>
		/// <param name="provider"></param>
		/// <param name="requests"></param>
        public void ioma(IDiagnoseProvider provider, System.Collections.Generic.List<DiagnoseRequest> requests, ref int interval)
        {
            // With no device selected, no request is added and interval keeps the caller's value.
            if (device == null)
                return;
            // Taken before Add, so it is the index of the request added below. For example, with 3
            // requests already in the list this request lands at index 3, and the reply overload
            // reads data[3].
            replyIndex = requests.Count;
            // The 'as' cast passes null when the provider does not implement IDiagnoseProvider3.
            int requestId = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(device.IpAddress, qualelia.Client.IoManager.Dpms.DpDiagDeviceType.ENIP, provider as IDiagnoseProvider3);
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.IpEthernetSnifferRequestCode;
            request.Id = requestId;
            requests.Add(request);

            // The detail control appends its own request with the same Id after this one, so its
            // reply arrives at a later index of the same array.
            iomarc detailControl = GetDetailControl();

            if (detailControl != null)
            {
                detailControl.iouq(requests, request.Id);
            }

            // Overwrites the caller's interval with 500 on every round in which a device is
            // selected.
            interval = 500;
        }

		/// <summary>
		///  do all necessary data processing for the received reply data
		/// </summary>
		/// <param name="data"></param>
        public void ioma(object[] data)
        {
            // Null data, an array that is too short, or an entry of another type all become null,
            // which UpdateTree shows as the error state. Sorting puts connections in a fixed order
            // so that HasChanged and UpdateTree can compare them by position.
            List<ENIPConnectionInfo> connections = data != null && data.Length > replyIndex ? data[replyIndex] as List<ENIPConnectionInfo> : null;
            if (connections != null)
                connections.Sort();
            DiagData newData = new DiagData(connections);
            DiagData oldData = null;
            oldDiagData.TryGetValue(device.IpAddress, out oldData);
            // The new reply replaces the stored one before the comparison, so the next reply is
            // compared with this one even when the tree is not redrawn.
            oldDiagData[device.IpAddress] = newData;
            // The tree is touched only when connections or their states differ, so the nodes and
            // the user's expansion are not rebuilt on every poll.
            if (HasChanged(newData, oldData))
            {
                UpdateTree(newData);
            }

			// perform update for the node's own special handling of data
			iomarc detailControl = GetDetailControl();
			if (detailControl != null)
			{
				detailControl.iour(data);
			}
        }
		/// <summary>
		/// Returns the diagnose control shown on the right side
		/// </summary>
		/// <returns></returns>
		private iomarc GetDetailControl()
		{
			// Only the first child is checked, since OnTreeAfterSelect leaves at most one control
			// in the panel. Returns null when the panel is empty or its control is not an iomarc.
			if (pnlRight.Controls.Count > 0)
            { 
                return pnlRight.Controls[0] as iomarc; 
            }
			return null;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="data"></param>
		/// <param name="oldData"></param>
		/// <returns></returns>
		private bool HasChanged(DiagData data, DiagData oldData)
		{
            // Checks by reference first, then by nullness, then by count, then Key and State of
            // each connection at the same index; changes to other fields are not reported. For
            // example, old [A:0x10, B:0] and new [A:0x10, B:0x10] differ at index 1, so the result
            // is true.
            if (data == oldData)
            {
                return false;
            }
            if (data == null || oldData == null)
            {
                return true;
            }
            bool hasConnections = data.Connections != null;
            bool hadConnections = oldData.Connections != null;
            if (hasConnections != hadConnections)
            {
                return true;
            }
            // Both lists are null here, meaning both replies were unusable, so nothing is reported
            // as changed.
            if (!hasConnections)
            {
                return false;
            }
            if (data.Connections.Count != oldData.Connections.Count)
            {
                return true;
            }
            for (int i=0; i<data.Connections.Count; i++)
            {
                qualelia.IoConfiguration.ENIPConnectionInfo aaa = data.Connections[i];
                qualelia.IoConfiguration.ENIPConnectionInfo bbb = oldData.Connections[i];

                if (aaa.Key != bbb.Key ||
                    aaa.State != bbb.State)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// update display based on received and stored diagnose data
        /// </summary>
        /// <param name="data"></param>
		private void UpdateTree(DiagData data)
        {
            // The root node is created once per device and reused afterwards; its tag is an iomarg
            // built from this control and the device.
            Node node = null;
            if (trvDevices.Nodes.Count == 0)
            {
                node = new Node("qualeliaBM-ENetIP", ImgDeviceOk);
                node.Tag = new iomarg(this, device);
                trvDevices.Nodes.Add(node);
                node.Expand();
            }
            else
            {
                node = trvDevices.Nodes[0];
            }
            // A missing reply switches the root to the error icon and removes every connection
            // node. If the root is selected, the select handler runs again so the right side
            // follows the new state. This happens only on the switch into error, so repeated
            // failed replies do not rerun it.
            if (data == null || data.Connections == null)
            {
                if (node.ImageIndex != ImgDeviceError)
                {
                    node.ImageIndex = node.SelectedImageIndex = ImgDeviceError;
                    if (trvDevices.SelectedNode == node)
                        OnTreeAfterSelect(trvDevices, new NodeEventArgs(trvDevices.SelectedNode));
                }
                if (node.Nodes.Count != 0)
                    node.Nodes.Clear();
            }
            else
            {
                // Merges the sorted connections into the existing children in place; n is the
                // position the next connection must end up at.
                node.ImageIndex = node.SelectedImageIndex = ImgDeviceOk;

                int n = 0;
                foreach (qualelia.IoConfiguration.ENIPConnectionInfo cci in data.Connections)
                {
                    Node cyclicNode = null;
                    int nodeindex = -1;

                    // The search starts at n because children before n are already placed. A match
                    // further down is moved up to n, and a miss inserts a new node at n. For
                    // example, children [A,C] and connections [A,B,C]: A is found at 0, B is
                    // inserted at 1, and C is found at 2.
                    for (int m = n; m < node.Nodes.Count; m++)
                    {
                        // Every child of the root has an iomarh tag, because only this loop adds
                        // children to the root.
                        if ((node.Nodes[m].Tag as iomarh).iomaa.Key == cci.Key)
                        {
                            cyclicNode = node.Nodes[m];
                            nodeindex = m;
                            break;
                        }
                    }
                    if (cyclicNode == null)
                    {
                        cyclicNode = new Node(GetLabel(cci), GetImageIndex(cci));
                        iomarh cyclicTag = new iomarh(this, cci, device);
                        cyclicNode.Tag = cyclicTag;
                        node.Nodes.Insert(n, cyclicNode);
                    }
                    else
                    {
                        if (nodeindex != n)
                        {
                            node.Nodes.RemoveAt(nodeindex);
                            node.Nodes.Insert(n, cyclicNode);
                        }
                        // Existing connection nodes keep their label; only their icon is refreshed
                        // from State.
                        cyclicNode.ImageIndex = cyclicNode.SelectedImageIndex = GetImageIndex(cci);
                    }
                    n++;

                    // Node structure: 
                    // - O->T
                    // - T->O
                    int size = cci.IsConnectionPathValid ? 3 : 1;
                    // A valid path needs three children (path, O->T, T->O), otherwise one data
                    // node. Children are rebuilt only when the count differs, so a node keeps its
                    // children and expansion while its path validity stays the same.
                    if (cyclicNode.Nodes.Count != size)
                    {
                        cyclicNode.Nodes.Clear();

                        if (cci.IsConnectionPathValid)
                        {
                            Node cpNode = new Node(ENetCyclicControl.ioca(cci.ConnectionPath, true), ImgConnectionPath);
                            // The path node shares the connection node's tag, so selecting either
                            // one shows the same page.
                            cpNode.Tag = cyclicNode.Tag;
                            cyclicNode.Nodes.Add(cpNode);

                            // Output Node
                            Node odataNode = new Node("O->T", ImgOutput);
                            // The boolean passed to iomari is false for O->T and for the single
                            // data node, and true for T->O.
                            odataNode.Tag = new iomari(this, cci.Key, false, device);
                            cyclicNode.Nodes.Add(odataNode);

                            // Input Node
                            Node idataNode = new Node("T->O", ImgInput);
                            idataNode.Tag = new iomari(this, cci.Key, true, device);
                            cyclicNode.Nodes.Add(idataNode);
                        }
                        else
                        {
                            // Data Node
                            Node dataNode = new Node("Data", ImgOutput);
                            dataNode.Tag = new iomari(this, cci.Key, false, device);
                            cyclicNode.Nodes.Add(dataNode);

                        }
                        // Only freshly rebuilt nodes are expanded, so the user's later collapsing
                        // of existing nodes is kept.
                        if (expandNodes)
                            cyclicNode.Expand();
                    }
                }

                // Children from n onward have no matching connection left and are removed from the
                // end.
                while (n < node.Nodes.Count)
                {
                    node.Nodes.RemoveAt(node.Nodes.Count - 1);
                }
            }

            // Selects the root when nothing is selected, for example after a device switch has
            // cleared the tree.
            if (trvDevices.SelectedNode == null)
                trvDevices.SelectedNode = trvDevices.Nodes[0];
		}

		/// <summary>
		///  return correct label
		/// </summary>
		/// <param name="cyclic"></param>
		/// <returns></returns>
		private string GetLabel(qualelia.IoConfiguration.ENIPConnectionInfo cyclic)
		{
			return cyclic.ToString();
		}
		/// <summary>
		///  return correct icon
		/// </summary>
		/// <param name="cyclic"></param>
		/// <returns></returns>
		private int GetImageIndex(qualelia.IoConfiguration.ENIPConnectionInfo cyclic)
		{
            // The path flag picks connection or data icons, and bit 0x10 of State picks the active
            // variant. For example, State 0x13 with a valid path gives ImgConnectionActive, and
            // State 0x03 without a path gives ImgData.
            if (cyclic.IsConnectionPathValid)
            {
                if ((cyclic.State & 0x10) == 0)
                    return ImgConnection;
                else
                    return ImgConnectionActive;
            }
            else
            {
                if ((cyclic.State & 0x10) == 0)
                    return ImgData;
                else
                    return ImgDataActive;
            }
		}

		/// <summary>
		/// update control on right side according to node selection change
		/// </summary>
		/// <param name="node"></param>
        private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
        {
            iomls node = e.Node != null ? e.Node.Tag as iomls : null;
            if (node == null)  // no node or subnode
            {
                if (pnlRight.Controls.Count > 0)
                    pnlRight.Controls.Clear();
            }
            else
            {
                // iopc supplies the control to show. When that control is an iomarc it first gets
                // the node through ioup, so it has its device before the next iouq call.
                Control ctrl = node.iopc();
                if (ctrl is iomarc)     // only on diagnose control
                {
                    iomarc dg = (iomarc)ctrl;
                    dg.ioup(node);
                }
                ctrl.Dock = DockStyle.Fill;

                //add control to correct position in array
                pnlRight.Controls.Add(ctrl);
                while (pnlRight.Controls.Count > 1)
                    pnlRight.Controls.RemoveAt(0);
            }
            // Raised on every selection change, including when the right side is cleared.
            if (DiagnosePageChanged != null)
                DiagnosePageChanged(this, EventArgs.Empty);
        }

		/// <summary>
		/// to notify if diagnose page is changed
		/// </summary>
		public event EventHandler DiagnosePageChanged;

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.trvDevices = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pnlRight = new System.Windows.Forms.Panel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.trvDevices);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pnlRight);
            this.splitContainer.Size = new System.Drawing.Size(704, 515);
            this.splitContainer.SplitterDistance = 241;
            this.splitContainer.TabIndex = 0;
            // 
            // trvDevices
            // 
            this.trvDevices.AllowDrop = true;
            this.trvDevices.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
            this.trvDevices.ContextMenuNode = this.contextMenu;
            this.trvDevices.ContextMenuSpace = this.contextMenu;
            this.trvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvDevices.FocusNode = null;
            this.trvDevices.HideLineNodes = null;
            this.trvDevices.HotBackColor = System.Drawing.Color.Empty;
            this.trvDevices.HotForeColor = System.Drawing.Color.Empty;
            this.trvDevices.HotTrack = false;
            this.trvDevices.ImageIndex = 0;
            this.trvDevices.ImageList = this.imageList1;
            this.trvDevices.LabelEdit = false;
            this.trvDevices.Location = new System.Drawing.Point(0, 0);
            this.trvDevices.Name = "tree";
            this.trvDevices.SelectedImageIndex = 0;
            this.trvDevices.SelectedNode = null;
            this.trvDevices.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.trvDevices.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.LeafNodes;
            this.trvDevices.SelectOnGotFocus = true;
            this.trvDevices.Size = new System.Drawing.Size(241, 515);
            this.trvDevices.TabIndex = 6;
            this.trvDevices.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // pnlRight
            // 
            this.pnlRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRight.Location = new System.Drawing.Point(0, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(459, 515);
            this.pnlRight.TabIndex = 0;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCollapseAll,
            this.miExpandAll});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(135, 48);
            // 
            // miCollapseAll
            // 
            this.miCollapseAll.Name = "miCollapseAll";
            this.miCollapseAll.Size = new System.Drawing.Size(134, 22);
            this.miCollapseAll.Text = "Collapse all";
            this.miCollapseAll.Click += new System.EventHandler(this.OnCollapseAll);
            // 
            // miExpandAll
            // 
            this.miExpandAll.Name = "miExpandAll";
            this.miExpandAll.Size = new System.Drawing.Size(134, 22);
            this.miExpandAll.Text = "Expand all";
            this.miExpandAll.Click += new System.EventHandler(this.OnExpandAll);
            // 
            // ENIPDiagnoseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.MinimumSize = new System.Drawing.Size(600, 0);
            this.Name = "ENIPDiagControl";
            this.Size = new System.Drawing.Size(704, 515);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// Holds the connection list of one reply; a null list marks a reply without usable
        /// connection data.
        /// </summary>
        protected class DiagData
        { 
            public List<ENIPConnectionInfo> Connections;
            public DiagData(List<ENIPConnectionInfo> connections)
            {
                this.Connections = connections;
            }
        }

        /// <summary>
        /// Collapses everything except the root, and stops UpdateTree from expanding connection
        /// nodes it builds later.
        /// </summary>
        private void OnCollapseAll(object sender, EventArgs e)
        {
            trvDevices.CollapseAll();
            if (trvDevices.Nodes.Count > 0)
                trvDevices.Nodes[0].Expand();
            expandNodes = false;  // remember
        }

        private void OnExpandAll(object sender, EventArgs e)
        {
            // Also makes UpdateTree expand connection nodes it builds later.
            trvDevices.ExpandAll();
            expandNodes = true;  // remember
        }
    }
	/// <summary>
	/// control for a specific node, ENIPCyclic, data or port
	/// </summary>
	internal class ENIPDeviceDiagnoseControl : System.Windows.Forms.UserControl, iomarc
	{
		/// <summary>
		/// Created in the constructor and given the device on each iouq through ionw; ionx is
		/// called on it when this control loses its parent.
		/// </summary>
		private ENIPImage versionImage;

        /// <summary>
        /// Index of this control's request in the shared list, recorded in iouq and read in iour.
        /// </summary>
        private int replyIndex;

		/// <summary>
		/// Set by ioup from the selected node; null when the node's ioma is not an iocem.
		/// </summary>
		private iocem device;
		#region Eigene comp

		private IContainer components;
		private System.Windows.Forms.Panel pnlVersion;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbMonPortStatus;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbDecoderLoad;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbDecoderVer;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbConf;
        private System.Windows.Forms.TextBox tbStreamsUsed;
		private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lbUsed;
        private System.Windows.Forms.TextBox tbStreamsConf;
		private System.Windows.Forms.TextBox tbRemTime;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbRemEntries;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lbMax;
        private System.Windows.Forms.TextBox tbStreamsMax;
		private TextBox tbDecoderStatus;
		private Label label3;
		#endregion

		public ENIPDeviceDiagnoseControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Created without a device; its group box is docked to fill pnlVersion.
			versionImage = new ENIPImage(null);
			GroupBox gb = versionImage.updateControl();
			pnlVersion.Controls.Add(gb);
			gb.Dock = DockStyle.Fill;
		}


        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				versionImage.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}


		/// <summary>
		///  add all necessary requests to the diagnoserequests list
		/// of this specific device
		/// </summary>
		/// <param name="requests"></param>
		/// <param name="reqId"></param>
        public void iouq(System.Collections.Generic.List<DiagnoseRequest> requests, int reqId)
        {
            // Passes the device stored by ioup on each request round. replyIndex is again taken
            // before Add, and the request reuses the Id given by the parent control.
            versionImage.ionw(device);
            replyIndex = requests.Count;
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.IpEthernetSnifferStatisticsRequestCode;
            request.Id = reqId;
            requests.Add(request);
        }

		/// <summary>
		/// do all necessary updates
		/// </summary>
		/// <param name="data"></param>
        public void iour(object[] data)
        {
            ENIPSnifferState snifferState = null;
            // A missing entry or one of another type leaves snifferState null, and the else branch
            // then blanks every field and resets the colours.
            if (data != null && replyIndex < data.Length)
            {
                snifferState = data[replyIndex] as qualelia.IoConfiguration.ENIPSnifferState;
            }
            if (snifferState != null)
            {
                String config = "";
                Color cStatus = Color.Red;
                // Status codes 0 to 4 map to fixed texts and colours. Any other value shows the
                // unknown text with the red default colour, for example "… (7)" for Status 7.
                switch (snifferState.Status)
                {
                    case 0:
                    {
                        config = IOManagerResources.statusFailedToRunText;
                        cStatus = Color.Red;
                        break;
                    }
                    case 1:
                    {
                        config = IOManagerResources.statusNotRunningText;
                        cStatus = Color.Yellow;
                        break;
                    }
                    case 2:
                    {
                        config = IOManagerResources.statusNotOperational;
                        cStatus = Color.Lime;
                        break;
                    }
                    case 3:
                    {
                        config = IOManagerResources.statusOperational;
                        cStatus = Color.Lime;
                        break;
                    }
                    case 4:
                    {
                        config = IOManagerResources.statusHalted;
                        cStatus = Color.Lime;
                        break;
                    }
                    default:
                    {
                        config = IOManagerResources.statusUnknown;
                        break;
                    }
                }
                TBHelper.Update(tbDecoderStatus, String.Format("{0} ({1})", config, snifferState.Status));
                TBHelper.UpdateBackColor(tbDecoderStatus, cStatus);

                // One decimal place comes from dividing by ten; for example, 255 shows as 25.5%.
                TBHelper.Update(tbDecoderLoad, String.Format("{0}%", snifferState.DecoderLoad / 10.0 ));//value of 600 = 60%
                TBHelper.Update(tbDecoderVer, snifferState.SnifferVersion);

                TBHelper.Update(tbRemEntries, snifferState.RemStreamsCount);
                // Flags 1 and 2 take precedence over the time. Only when neither is set is
                // RemStreamsTime checked, and a negative value shows the not-possible text.
                if (snifferState.RemStreamsFlags == 1)
                {
                    TBHelper.Update(tbRemTime, IOManagerResources.msgStreamDetailsNotSupported);
                    TBHelper.UpdateBackColor(tbRemTime, Color.Red);
                }
                else if (snifferState.RemStreamsFlags == 2)
                {
                    TBHelper.Update(tbRemTime, IOManagerResources.msgStreamDetailsMaximumReached);
                    TBHelper.UpdateBackColor(tbRemTime, Color.Red);
                }
                else if (snifferState.RemStreamsTime < 0)
                {
                    TBHelper.Update(tbRemTime, IOManagerResources.msgStreamDetailsNotPossible);
                    TBHelper.UpdateBackColor(tbRemTime, Color.Red);
                }
                else
                {
                    // A non-negative value is read as DateTime ticks and shown as local time in
                    // the current culture's format.
                    DateTime dateTime = new DateTime(snifferState.RemStreamsTime,DateTimeKind.Local);
                    TBHelper.Update(tbRemTime, dateTime.ToString());
                    TBHelper.UpdateBackColor(tbRemTime, SystemColors.Control);
                }

                TBHelper.Update(tbStreamsUsed, snifferState.StreamsUsed);
                TBHelper.Update(tbStreamsConf, snifferState.StreamsConf);
                TBHelper.Update(tbStreamsMax, snifferState.StreamsMax);
                
                // Both low bits set shows active; bit 0 alone shows failed; bit 0 clear shows
                // inactive whatever bit 1 is. For example, 3 shows active, 1 shows failed and 2
                // shows inactive.
                if ((snifferState.MonitorStatus & 3) == 3)
                {
                    TBHelper.Update(tbMonPortStatus, IOManagerResources.msgMonitorStatusActive);
                    TBHelper.UpdateBackColor(tbMonPortStatus, Color.Lime);
                }
                else if ((snifferState.MonitorStatus & 1) == 1)
                {
                    TBHelper.Update(tbMonPortStatus, IOManagerResources.msgMonitorStatusFailed);
                    TBHelper.UpdateBackColor(tbMonPortStatus, Color.Red);
                }
                else
                {
                    TBHelper.Update(tbMonPortStatus, IOManagerResources.msgMonitorStatusInactive);
                    TBHelper.UpdateBackColor(tbMonPortStatus, SystemColors.Control);
                }

            }
            else
            { 
                TBHelper.Update(tbDecoderStatus, ""); 
                TBHelper.UpdateBackColor(tbDecoderStatus, SystemColors.Control);

                TBHelper.Update(tbDecoderLoad, "");
                TBHelper.Update(tbDecoderVer, "");

                TBHelper.Update(tbRemEntries, "");
                TBHelper.Update(tbRemTime, "");
                TBHelper.UpdateBackColor(tbRemTime, SystemColors.Control);

                TBHelper.Update(tbStreamsUsed, "");
                TBHelper.Update(tbStreamsConf, "");
                TBHelper.Update(tbStreamsMax, "");

                TBHelper.Update(tbMonPortStatus, "");
                TBHelper.UpdateBackColor(tbMonPortStatus, SystemColors.Control);
            }
        }

		/// <summary>
		/// store node in the control
		/// </summary>
		/// <param name="node"></param>
        public void ioup(iomls node)
        {
            device = node.ioma as iocem;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // A null parent means the control has been taken off its container, for example when
            // OnTreeAfterSelect removes it from pnlRight; versionImage is then told through ionx.
            if (this.Parent == null)
            { 
                versionImage.ionx();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {

            base.OnSizeChanged(e);

            if (versionImage == null) // first call when control not created yet
                return;

            // Splits the decoder-load box width into three stream boxes with 6-pixel gaps. For
            // example, a width of 300 gives (300-12)/3 = 96: Used keeps its designer position,
            // Conf starts 102 pixels right of the load box's left edge, and Max ends at its right
            // edge. Math.Max keeps the width at least 1.
            int width = Math.Max(1, (tbDecoderLoad.Width-12)/3);

            tbStreamsUsed.Width = width;
            tbStreamsConf.Width = width;
            tbStreamsConf.Left = tbDecoderLoad.Left + width + 6;
            lbConf.Left = tbStreamsConf.Left;
            tbStreamsMax.Width = width; // defined from the back
            tbStreamsMax.Left = tbDecoderLoad.Right - width;
            lbMax.Left = tbStreamsMax.Left;
        }

        #region Windows Form-Designer-generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ENIPDeviceDiagnoseControl));
            this.pnlVersion = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.tbMonPortStatus = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDecoderLoad = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbDecoderVer = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbMax = new System.Windows.Forms.Label();
            this.tbStreamsMax = new System.Windows.Forms.TextBox();
            this.lbConf = new System.Windows.Forms.Label();
            this.tbStreamsUsed = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lbUsed = new System.Windows.Forms.Label();
            this.tbStreamsConf = new System.Windows.Forms.TextBox();
            this.tbRemTime = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRemEntries = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDecoderStatus = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlVersion
            // 
            resources.ApplyResources(this.pnlVersion, "pnlVersion");
            this.pnlVersion.Name = "pnlVersion";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbMonPortStatus
            // 
            resources.ApplyResources(this.tbMonPortStatus, "tbMonPortStatus");
            this.tbMonPortStatus.Name = "tbMonPortStatus";
            this.tbMonPortStatus.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbDecoderLoad
            // 
            resources.ApplyResources(this.tbDecoderLoad, "tbDecoderLoad");
            this.tbDecoderLoad.Name = "tbDecoderLoad";
            this.tbDecoderLoad.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbDecoderVer
            // 
            resources.ApplyResources(this.tbDecoderVer, "tbDecoderVer");
            this.tbDecoderVer.Name = "tbDecoderVer";
            this.tbDecoderVer.ReadOnly = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lbMax);
            this.groupBox1.Controls.Add(this.tbStreamsMax);
            this.groupBox1.Controls.Add(this.lbConf);
            this.groupBox1.Controls.Add(this.tbStreamsUsed);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.lbUsed);
            this.groupBox1.Controls.Add(this.tbStreamsConf);
            this.groupBox1.Controls.Add(this.tbRemTime);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbRemEntries);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbDecoderStatus);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbMonPortStatus);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbDecoderVer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbDecoderLoad);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lbMax
            // 
            resources.ApplyResources(this.lbMax, "lbMax");
            this.lbMax.Name = "lbMax";
            // 
            // tbStreamsMax
            // 
            resources.ApplyResources(this.tbStreamsMax, "tbStreamsMax");
            this.tbStreamsMax.Name = "tbStreamsMax";
            this.tbStreamsMax.ReadOnly = true;
            // 
            // lbConf
            // 
            resources.ApplyResources(this.lbConf, "lbConf");
            this.lbConf.Name = "lbConf";
            // 
            // tbStreamsUsed
            // 
            resources.ApplyResources(this.tbStreamsUsed, "tbStreamsUsed");
            this.tbStreamsUsed.Name = "tbStreamsUsed";
            this.tbStreamsUsed.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lbUsed
            // 
            resources.ApplyResources(this.lbUsed, "lbUsed");
            this.lbUsed.Name = "lbUsed";
            // 
            // tbStreamsConf
            // 
            resources.ApplyResources(this.tbStreamsConf, "tbStreamsConf");
            this.tbStreamsConf.Name = "tbStreamsConf";
            this.tbStreamsConf.ReadOnly = true;
            // 
            // tbRemTime
            // 
            resources.ApplyResources(this.tbRemTime, "tbRemTime");
            this.tbRemTime.Name = "tbRemTime";
            this.tbRemTime.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbRemEntries
            // 
            resources.ApplyResources(this.tbRemEntries, "tbRemEntries");
            this.tbRemEntries.Name = "tbRemEntries";
            this.tbRemEntries.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbDecoderStatus
            // 
            resources.ApplyResources(this.tbDecoderStatus, "tbDecoderStatus");
            this.tbDecoderStatus.Name = "tbDecoderStatus";
            this.tbDecoderStatus.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ENIPDeviceDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pnlVersion);
            this.Name = "ENIPDiagDeviceControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
