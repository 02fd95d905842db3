/*
 * Shows the devices a tap reports as a tree beside a detail panel. SetEntity stores the structure
 * and rebuilds the tree. Search sends a device-list request, plus any requests the current detail
 * panel adds, through the diagnosis provider and remembers the returned request id. Answer accepts
 * only the reply for that id, sorts the devices, stores them per IP address and calls Update,
 * which merges them into the tree in place. Selecting a node swaps the right panel and calls
 * ReScan, so each selection restarts the request cycle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Properties;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Controls
{
    internal class PNTapControl : UserControl, IUserControl, IDiagnoseSearch, IDiagnoseAnswer
    {
        #region image indexes
        const int imgDevice = 0;
        const int imgSearching = 1;
        const int imgPNDevice = 2;
        const int imgAR = 3;
        const int imgAPI = 4;
        const int imgSubmodule = 5;
        const int imgModule = 6;
        const int imgSlot = 7;
        #endregion

        protected IOStructure ios;
        private Font nodeFontBold;
        /// <summary>
        /// Exposed through hashCtrls; every non-null control stored here is disposed together with
        /// this control.
        /// </summary>
        private Hashtable hash = new Hashtable();      // my hash
        /// <summary>
        /// Stays -1 until a search succeeds; Answer drops replies whose request id differs.
        /// </summary>
        protected int iCurSearchID = -1;
        /// <summary>
        /// Keyed by structure IP address. A null entry means no list was received, and Update shows
        /// that as searching.
        /// </summary>
        protected Dictionary<string, List<CPNDeviceShortInfo>> deviceList = new Dictionary<string, List<CPNDeviceShortInfo>>();
        protected Dictionary<string, CPNDeviceInfo> moduleList = new Dictionary<string, CPNDeviceInfo>();


        public PNTapControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The image index constants pick images from this strip by position.
            ImageListImages.Images.AddStrip(global::qualelia.Client.IOManagerResources.Tree);

            nodeFontBold = new Font(tree.Font, FontStyle.Bold);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                pnlRight.Controls.Clear();

                foreach (Control user in hash.Values)
                {
                    if (user != null)
                        user.Dispose();
                }

                hash.Clear();
            }

            base.Dispose(disposing);
        }



        #region IUserControl Members

        public Hashtable hashCtrls { get { return hash; } }

        public void SetEntity(object control, object link)
        {
            ios = ((IOModule)control).Data as IOStructure;
            // Rebuilds the tree straight away from whatever list is already stored for this
            // structure's IP address.
            Update();
        }

        public void UpdateLanguage()
        { }

        internal Dictionary<string, CPNDeviceInfo> ModuleList
        {
            get { return moduleList; }
        }

        public void Search(IDiagnoseProvider doc)
        {
            // No search without a structure or while the structure is acquiring.
            if (ios == null || ios.IsAcquiring())
                return;

            try
            {
                // Default timeout; AddSearchRequests raises it to 500.
                int requestTimeout = 250;
                List<DiagnoseRequest> requests = new List<DiagnoseRequest>();

                AddSearchRequests(doc, requests, ref requestTimeout);

                // Perform all requests
                iCurSearchID = doc.SetRequests(requests.ToArray(), requestTimeout);
            }
            catch (Exception ex)
            {
                // Errors are only logged. iCurSearchID then keeps its previous value, so a late
                // reply to the older request is still accepted.
                qualelia.Logging.qualeliaLogger.DebugFormat(ex.Message);
            }
        }

        protected void AddSearchRequests(IDiagnoseProvider doc, List<DiagnoseRequest> requests, ref int requestTimeout)
        {
            var request = new DiagnoseRequest
            {
                RequestType = DiagnoseRequestType.PNSnifferDeviceList
            };
            // The same id ties this request, the panel's extra requests and the later reply to
            // this structure.
            request.Id = ExtraDiagnoseIdHelper.ToIdRightRamle(this.ios.IpAddress, DpDiagDeviceType.PN, doc as IDiagnoseProvider3);
            requests.Add(request);

            var mn = GetPanel();
            if (mn != null)
            {
                // The current detail panel may add its own requests under the same id.
                mn.SetDiagnoseRequest(requests, request.Id);
            }

            requestTimeout = 500;
        }

        public void Answer(string id, int requestid, object[] arguments)
        {
            if (iCurSearchID != requestid)
                return;
            // The first argument is expected to be the device list. A missing argument, or one of
            // another type, stores null, which Update shows as the searching state and uses to
            // clear the device nodes.
            List<CPNDeviceShortInfo> deviceInfo = arguments != null && arguments.Length > 0 ?
                (arguments[0] as List<CPNDeviceShortInfo>) : null;
            // Update relies on this order when merging the list into existing tree nodes.
            if (deviceInfo != null)
                deviceInfo.Sort(CompareDevicePersistency);
            deviceList[this.ios.IpAddress] = deviceInfo;

            this.Update();

            var mn = GetPanel();
            if (mn != null)
            {
                // The detail panel receives the full argument array, not just the device list.
                mn.FindCPNArguments(arguments);
            }
        }

        /// <summary>
        /// Named devices come first, ordered by StringNumericComparer; unnamed devices follow,
        /// ordered by IP address.
        /// </summary>
        private int CompareDevicePersistency(CPNDeviceShortInfo d1, CPNDeviceShortInfo d2)
        {
            bool d1HasName = !string.IsNullOrEmpty(d1.Name);
            bool d2HasName = !string.IsNullOrEmpty(d2.Name);
            if (d1HasName && d2HasName)
                return StringNumericComparer.Compare(d1.Name, d2.Name);
            else if (d1HasName)
                return -1;
            else if (d2HasName)
                return 1;
            else
                return d1.IpAddress.CompareTo(d2.IpAddress);
        }

        internal void ReScan()
        {
            IDiagnoseProvider doc = MainForm.Instance.GetDocument(false);
            if (doc != null)
            {
                // Pending requests are cleared before the new search is sent.
                doc.ClearRequests();
                Search(doc);
            }
        }

        private MoreNodesPanel GetPanel()
        {
            // The detail panel is expected at index 0 of pnlRight; a control of any other type
            // yields null.
            if (pnlRight.Controls.Count > 0)
                return pnlRight.Controls[0] as MoreNodesPanel;
            return null;
        }

        #endregion

        /// <summary>
        /// Merges the sorted device list into the root's children in one pass. jj walks the
        /// existing nodes. A node with a matching key is reused, a node whose name sorts before the
        /// current device is removed as stale, and otherwise a new node is inserted at jj. Example:
        /// existing [A, C], new [B, C]. A sorts before B and is removed, B is inserted at 0, and C
        /// then matches at jj 1.
        /// </summary>
        internal void Update()
        {
            List<CPNDeviceShortInfo> allDevices;
            deviceList.TryGetValue(ios.IpAddress, out allDevices);

            Node root = null;

            if (tree.Nodes.Count == 0)
            {
                // The root is created once, on the first update, and tagged with the tap link.
                root = new Node("TAP", imgDevice);
                root.Tag = new LinkTap(this, ios);
                tree.Nodes.Add(root);
                root.Expand();
            }
            else
            {
                root = tree.Nodes[0];
            }

            if (allDevices == null)
            {
                // Switching to the searching image refreshes the detail panel only when the root
                // is selected and the image actually changes.
                if (root.ImageIndex != imgSearching)
                {
                    root.ImageIndex = root.SelectedImageIndex = imgSearching;
                    if (tree.SelectedNode == root)
                        TreeControl_AfterSelectNode(tree, new NodeEventArgs(tree.SelectedNode));
                }
                if (root.Nodes.Count != 0)
                    root.Nodes.Clear();
            }
            else
            {
                root.ImageIndex = root.SelectedImageIndex = imgDevice;

                int jj = 0;
                foreach (var currentDevice in allDevices)
                {
                    Node currentDeviceNode = null;  // Node of this currentDevice

                    // Find the node of this currentDevice and delete old nodes
                    while (jj < root.Nodes.Count)
                    {
                        var node = (LinkPNDevice)root.Nodes[jj].Tag;
                        if (node.Link.Key == currentDevice.Key)
                        {
                            currentDeviceNode = root.Nodes[jj];
                            break;
                        }
                        // Check position of current node
                        if (StringNumericComparer.Compare(node.Link.Name, currentDevice.Name) >= 0)
                        {
                            break;
                        }
                        root.Nodes.RemoveAt(jj);
                    }

                    // Add node if it does not exist
                    if (currentDeviceNode == null)
                    {
                        currentDeviceNode = new Node(GetNameForDevice(currentDevice), GetImageForDevice(currentDevice));
                        currentDeviceNode.Tag = new LinkPNDevice(this, currentDevice, ios, this);
                        root.Nodes.Insert(jj, currentDeviceNode);
                    }

                    // The old text, image and font are kept to decide later whether the selected
                    // node's panel needs a refresh.
                    string oldText = currentDeviceNode.Text;
                    int oldImageIndex = currentDeviceNode.ImageIndex;
                    Font oldNodeFont = currentDeviceNode.NodeFont;
                    currentDeviceNode.Text = GetNameForDevice(currentDevice);
                    currentDeviceNode.ImageIndex = currentDeviceNode.SelectedImageIndex = GetImageForDevice(currentDevice);
                    currentDeviceNode.NodeFont = GetFontForDevice(currentDevice);

                    int nodeCount = 0;

                    // Only devices flagged as online controller get AR child nodes. Their count
                    // comes from the full device info, and is 1 (a placeholder "AR" node) when
                    // that info or its AR list is null.
                    if ((currentDevice.Flags & PNDeviceFlags.cOnlineController) != 0)
                    {
                        var LinkPN = currentDeviceNode.Tag as LinkPNDevice;
                        CPNDeviceInfo deviceInfoFull = LinkPN.GetPNDevice();
                        nodeCount = deviceInfoFull?.ARs?.Count ?? 1;

                        // Create or modify sub nodes
                        for (int i = 0; i < nodeCount; i++)
                        {
                            // Existing AR nodes are updated in place and keep their LinkAR tags,
                            // whose index i stays the same.
                            if (i < currentDeviceNode.Nodes.Count)
                            {
                                Node arNode = currentDeviceNode.Nodes[i];
                                arNode.Text = GetNameForAR(deviceInfoFull, i);
                                arNode.ImageIndex = arNode.SelectedImageIndex = GetImageForAR(deviceInfoFull, i);
                            }
                            else
                            {
                                Node arNode = new Node(GetNameForAR(deviceInfoFull, i), GetImageForAR(deviceInfoFull, i));
                                arNode.Tag = new LinkAR(this, LinkPN, i);
                                currentDeviceNode.Nodes.Add(arNode);
                            }
                        }
                    }

                    // Remove unneeded sub nodes
                    while (currentDeviceNode.Nodes.Count > nodeCount)
                        currentDeviceNode.Nodes.RemoveAt(currentDeviceNode.Nodes.Count - 1);

                    // Check if node need update
                    if (currentDeviceNode == this.tree.SelectedNode)
                    {
                        // The fonts are compared by reference, which works because
                        // GetFontForDevice only ever returns nodeFontBold or tree.Font.
                        if (oldText != currentDeviceNode.Text || oldImageIndex != currentDeviceNode.ImageIndex || oldNodeFont != currentDeviceNode.NodeFont)
                            TreeControl_AfterSelectNode(this.tree, new NodeEventArgs(this.tree.SelectedNode));
                    }

                    ++jj;
                }

                // Remove not needed nodes
                while (jj < root.Nodes.Count)
                    root.Nodes.RemoveAt(root.Nodes.Count - 1);
            }

            // tree.Nodes[0] always exists here because the root is created above when the tree is
            // empty.
            if (this.tree.SelectedNode == null)
            {
                this.tree.SelectedNode = this.tree.Nodes[0];
            }
        }

        private string GetNameForDevice(CPNDeviceShortInfo deviceInfo)
        {
            // Unnamed devices are shown by their MAC address.
            if (!string.IsNullOrEmpty(deviceInfo.Name))
                return deviceInfo.Name;
            else
                return deviceInfo.GetMacAddress();
        }

        private int GetImageForDevice(CPNDeviceShortInfo deviceInfo)
        {
            // Online controllers get imgPNDevice; all other devices get imgAR.
            if ((deviceInfo.Flags & PNDeviceFlags.cOnlineController) != 0)
                return imgPNDevice;
            return imgAR;
        }

        private Font GetFontForDevice(CPNDeviceShortInfo deviceInfo)
        {
            // Bold marks a device whose flags carry cError or cWrongName, the two bits of
            // cErrorMask.
            if ((deviceInfo.Flags & (PNDeviceFlags.cError | PNDeviceFlags.cWrongName)) != 0)
                return nodeFontBold;
            return tree.Font;
        }

        private string GetNameForAR(CPNDeviceInfo deviceInfo, int iIndex)
        {
            if (deviceInfo != null && deviceInfo.ARs != null && iIndex < deviceInfo.ARs.Count)
                return deviceInfo.ARs[iIndex].GetName();
            return "AR";
        }

        private int GetImageForAR(CPNDeviceInfo deviceInfo, int iIndex)
        {
            return imgSlot;
        }

        /// <summary>
        /// Expands the device node whose tag is this exact LinkPNDevice instance; does nothing when
        /// no node matches.
        /// </summary>
        internal void ResetDevice(LinkPNDevice LinkPN)
        {
            if (tree.Nodes.Count == 0)
                return;
            foreach (Node node in tree.Nodes[0].Nodes)
            {
                if (node.Tag == LinkPN)
                {
                    node.Expand();
                    return;
                }
            }
        }

        void TreeControl_AfterSelectNode(TreeControl sender, NodeEventArgs e)
        {
            // A node without a LinkNode tag, or no node at all, empties the detail area.
            LinkNode LinkNode = e.Node?.Tag as LinkNode;
            if (LinkNode == null)
            {
                if (pnlRight.Controls.Count > 0)
                    pnlRight.Controls.Clear();
            }
            else
            {
                // The new panel is added before the old one is removed, so it ends up alone at
                // index 0, where GetPanel looks for it.
                Control panel = LinkNode.GetPanel();
                if (panel is MoreNodesPanel)
                    ((MoreNodesPanel)panel).SetLink(LinkNode);
                panel.Dock = DockStyle.Fill;
                pnlRight.Controls.Add(panel);
                while (pnlRight.Controls.Count > 1)
                    pnlRight.Controls.RemoveAt(0);
            }

            // Every selection, including refreshes called from Update, clears the provider's
            // requests and starts a new search.
            ReScan();
        }


        #region COMPONENT DESIGNER / Windows Forms Designer generated code

        private IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private ImageList ImageListImages;
        private TreeControl tree;
        private Panel pnlRight;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PNTapControl));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.ImageListImages = new System.Windows.Forms.ImageList(this.components);
            this.pnlRight = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tree);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pnlRight);
            // 
            // tree
            // 
            this.tree.AllowDrop = true;
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
            resources.ApplyResources(this.tree, "tree");
            this.tree.FocusNode = null;
            this.tree.HideLineNodes = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.HotTrack = false;
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.ImageListImages;
            this.tree.LabelEdit = false;
            this.tree.Name = "tree";
            this.tree.SelectedImageIndex = 0;
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
            this.tree.SelectOnGotFocus = true;
            this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.TreeControl_AfterSelectNode);
            // 
            // ImageListImages
            // 
            this.ImageListImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ImageListImages, "imageList1");
            this.ImageListImages.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // pnlRight
            // 
            this.pnlRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // PNTapControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "PNTapControl";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
