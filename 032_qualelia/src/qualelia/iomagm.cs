/*
 * Provides a settings panel for a capture server connection. It loads the address, port and
 * capture version choice from a settings object (ioma), writes them back (iomb), and drives a
 * video mosaic preview. A search fills a grid with discovered servers, and selecting a row copies
 * its address, port and version into the fields. Connecting asks a diagnose provider for the
 * server's camera list and caches it under an "address:port" key, while connectedServer holds the
 * key of the live connection or null. Layout buttons set how many tiles the mosaic shows and how
 * far the camera index box steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using qualelia.Utility;
using static qualelia.Utility.ServiceLocator;

namespace qualelia
{
    internal partial class iomagm : UserControl
    {
        qualelia.Client.IoManager.qualeliaCaptureCAMModuleControl owner;
        /// <summary>
        /// Set while ioma writes the address field, so OnAddressTextChanged does not push the name
        /// to the owner during loading.
        /// </summary>
        bool updatingControls;
        /// <summary>
        /// Set while search results are added to the grid, so OnServersGridSelectionChanged ignores
        /// the selection changes caused by filling it.
        /// </summary>
        bool fillingGrid;
        /// <summary>
        /// Cache of fetched camera lists keyed by "address:port", such as "cam1:8080". Connect
        /// fills it and Disconnect removes the entry for the live server, so the next connect
        /// fetches it again.
        /// </summary>
        Dictionary<string, CibaCaptureCAMServerInfo> serverInfos;
        /// <summary>
        /// Key of the connected server in the same "address:port" form; null means disconnected,
        /// and OnConnectClick uses that to choose between Connect and Disconnect.
        /// </summary>
        string connectedServer;

        ToolStripControlHost cameraIndexHost;
        NumericUpDown cameraIndexUpDown;
        qualelia.Manager.VideoMosaic previewControl;
        ToolStripButton[] layoutButtons;

        public iomagm(qualelia.Client.IoManager.qualeliaCaptureCAMModuleControl owner)
        {
            InitializeComponent();
            
            this.owner = owner;
            // The camera index box allows first-tile indices 0 to 63; OnLayoutButtonClick later
            // changes its step to the current tile count.
            this.cameraIndexUpDown = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.cameraIndexUpDown.Minimum = 0;
            this.cameraIndexUpDown.Maximum = 63;
            this.cameraIndexUpDown.Increment = 1;
            this.cameraIndexUpDown.ValueChanged += new System.EventHandler(this.OnCameraIndexChanged);

            this.cameraIndexHost = new ToolStripControlHost(this.cameraIndexUpDown);

            // Places the index box directly after the camera label on the toolbar.
            this.videoToolbar.Items.Insert(this.videoToolbar.Items.IndexOf(this.tsCamera) + 1, this.cameraIndexHost);

            // Each layout button's Tag holds its tile count, which OnLayoutButtonClick casts to
            // int and gives to the preview.
            this.btOne.Tag = 1;
            this.btFour.Tag = 4;
            this.btNine.Tag = 9;
            this.btSixteen.Tag = 16;
            this.layoutButtons = new[] { btOne, btFour, btNine, btSixteen };

            this.previewControl = new qualelia.Manager.VideoMosaic();
            this.previewControl.Dock = DockStyle.Fill;
            this.pnlPreview.Controls.Add(this.previewControl);
            // Moving the preview to child index 0 puts it on top of the z-order, so WinForms docks
            // it last and it fills only the space the toolbar leaves.
            this.pnlPreview.Controls.SetChildIndex(this.previewControl, 0);

            this.serverInfos = new Dictionary<string, CibaCaptureCAMServerInfo>();

            this.btConnect.Image = iomf.dye("connect.png");
            this.tsConnect.Image = this.btConnect.Image;
        }

        public void ioma(iocaca settings)
        {
            updatingControls = true;
            this.tbAddress.Text = settings.iocnc;
            this.spPortNr.Value = settings.iocnd;
            // Maps the stored version number to a combo index: 0, 1 or 2 give index 0, 3 gives
            // index 1, and any other value gives index 2.
            switch (settings.iocng)
            {
                case 0:
                case 1:
                case 2:
                    this.cbCaptureVersion.SelectedIndex = 0;
                    break;
                case 3:
                    this.cbCaptureVersion.SelectedIndex = 1;
                    break;
                default:
                    this.cbCaptureVersion.SelectedIndex = 2;
                    break;
            }
            updatingControls = false;

            string key = settings.iocnc + ":" + settings.iocnd;
            // Runs only when the settings point to a different server from the live one. A cached
            // camera list reconnects the preview at once; otherwise the preview gets no cameras
            // and the panel shows the disconnected state.
            if (key != connectedServer)
            {
                CibaCaptureCAMServerInfo serverInfo = null;
                if (serverInfos.TryGetValue(key, out serverInfo))
                {
                    this.previewControl.EstablishConnection(settings.iocnc, serverInfo.Cameras, settings.ioca);
                    connectedServer = key;
                    this.btConnect.Text = iomf.ioma("Disconnect");
                    this.tsConnect.Text = this.btConnect.Text;
                    this.btConnect.Image = iomf.dye("disconnect.png");
                    this.tsConnect.Image = this.btConnect.Image;
                    this.btConfiguredCameras.Text = this.GetConfiguredCameraCount(serverInfo).ToString();
                }
                else
                {
                    this.previewControl.EstablishConnection(settings.iocnc, null, settings.ioca);
                    connectedServer = null;
                    this.btConnect.Text = iomf.ioma("Connect");
                    this.tsConnect.Text = this.btConnect.Text;
                    this.btConnect.Image = iomf.dye("connect.png");
                    this.tsConnect.Image = this.btConnect.Image;
                    this.btConfiguredCameras.Text = "?";
                }
            }
        }

        /// <summary>
        /// Writes the fields back into the settings. If the address or port no longer match the
        /// live connection, it disconnects so that the preview never shows a server other than the
        /// one saved.
        /// </summary>
        public void iomb(iocaca settings)
        {
            settings.iocnc = this.tbAddress.Text;
            settings.iocnd = Convert.ToInt32(this.spPortNr.Value);

            switch (this.cbCaptureVersion.SelectedIndex)
            {
                // Index 0 sets the version to 1 only when settings.ioca is true, and otherwise
                // leaves it unchanged. Index 2 raises values below 4 to 4 but keeps higher ones,
                // so a stored 5 stays 5.
                case 0: if (settings.ioca) settings.iocng = 1; break;
                case 1: settings.iocng = 3; break;
                default: if (settings.iocng < 4) settings.iocng = 4; break;
            }

            string key = settings.iocnc + ":" + settings.iocnd;
            if (this.connectedServer != null && this.connectedServer != key)
                this.Disconnect();
        }

        /// <summary>
        /// Returns the position of the last slot that has both an Id and a Name, not the number of
        /// such slots. For slots [A, null, B] the result is 3, and for an empty array it is 0.
        /// </summary>
        private int GetConfiguredCameraCount(CibaCaptureCAMServerInfo serverInfo)
        {
            if (serverInfo == null)
                return 0;
            int count = 0;
            for (int i = 0; i < serverInfo.Cameras.Length; ++i)
            {
                var camera = serverInfo.Cameras[i];
                if (camera != null && !string.IsNullOrEmpty(camera.Id) && !string.IsNullOrEmpty(camera.Name))
                    count = i + 1;
            }
            return count;
        }

        private void OnConnectClick(object sender, EventArgs e)
        {
            if (this.connectedServer == null)
                this.Connect();
            else
                this.Disconnect();
        }

        private void OnSearchClick(object sender, EventArgs e)
        {
            this.serversGrid.ClearSelection();
            this.serversGrid.Rows.Clear();
            using (new WaitCursor())
            {
                // A search with the outside option checked passes 5 as the search time, and
                // otherwise 1.
                var responses = BrowseServers(this.btSearch.SearchOutside == true ? 5 : 1);
                if (responses == null || responses.Length == 0)
                    return;
                this.fillingGrid = true;
                foreach (var response in responses)
                {
                    string version = response.EndpointProperties["Version"].ToString();
                    // Endpoints whose IsQualelia flag is false are labelled "< 3.0". The selection
                    // handler compares against this exact string to pick the first version entry.
                    if (!(bool)response.EndpointProperties["IsQualelia"])
                        version = "< 3.0";
                    string hostName = response.EndpointProperties["HostName"].ToString();
                    // Falls back to the IP text when the endpoint reports no host name.
                    if (string.IsNullOrEmpty(hostName))
                        hostName = response.IPAddress.ToString();
                    this.serversGrid.Rows.Add(hostName, response.IPAddress.ToString(), response.EndpointProperties["PortNr"], version);
                }
                this.serversGrid.ClearSelection();
                this.fillingGrid = false;
                // After the fill, the first row whose host name matches the current address
                // (case-insensitive) is selected. Because fillingGrid is now false, that selection
                // runs OnServersGridSelectionChanged and copies the row's port and version into
                // the fields.
                string address = this.tbAddress.Text;
                foreach (DataGridViewRow row in this.serversGrid.Rows)
                {
                    if (string.Compare(row.Cells[0].Value.ToString(), address, true) == 0)
                    {
                        row.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no diagnose provider is available, or when the search command throws
        /// or returns something other than a HostResponse array.
        /// </summary>
        private HostResponse[] BrowseServers(int searchTime)
        {
            IDiagnoseProvider3 provider = (iomjp.ape.iomhb(false) as IDiagnoseProvider3);
            if (provider == null)
                return null;
            try
            {
                return provider.DoCommandEx(DiagCommandType.CaptureCamSearchServers, searchTime) as HostResponse[];
            }
            catch (Exception)
            {
                ;
            }
            return null;
        }

        private void OnServersGridSelectionChanged(object sender, EventArgs e)
        {
            if (this.fillingGrid || this.serversGrid.SelectedRows.Count == 0)
                return;
            try
            {
                var row = this.serversGrid.SelectedRows[0];
                // Setting the address here also raises OnAddressTextChanged, which renames the
                // owner. Any failure reading the cells is ignored and leaves the fields partly
                // updated.
                this.tbAddress.Text = row.Cells[0].Value.ToString();
                this.spPortNr.Value = Convert.ToDecimal(row.Cells[2].Value);
                var version = row.Cells[3].Value.ToString();
                // Mirrors the labels written by OnSearchClick: "< 3.0" selects index 0, text
                // starting with "3." selects index 1, and anything else selects index 2.
                if (version == "< 3.0")
                    this.cbCaptureVersion.SelectedIndex = 0;
                else if (version.StartsWith("3."))
                    this.cbCaptureVersion.SelectedIndex = 1;
                else
                    this.cbCaptureVersion.SelectedIndex = 2;
            }
            catch (Exception)
            {
            }
        }

        private void OnServersGridCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (!this.serversGrid.Rows[e.RowIndex].Selected)
                this.serversGrid.Rows[e.RowIndex].Selected = true;
            string key = this.tbAddress.Text + ":" + this.spPortNr.Value.ToString();
            // Double-clicking the row of the server that is already connected does nothing; any
            // other row disconnects and then connects to the address and port the selection just
            // filled in.
            if (this.connectedServer != null && this.connectedServer == key)
                return;

            this.Disconnect();
            this.Connect();
        }

        private void OnAddressTextChanged(object sender, EventArgs e)
        {
            if (!updatingControls)
                owner.SetName(this.tbAddress.Text);
        }

        private void Connect()
        {
            try
            {
                using (new WaitCursor())
                {
                    string key = this.tbAddress.Text + ":" + this.spPortNr.Value.ToString();
                    CibaCaptureCAMServerInfo serverInfo = null;
                    // Only a key that is not cached costs a provider round trip. If the provider
                    // is missing or returns no server info, the method ends without changing the
                    // connection state.
                    if (!this.serverInfos.TryGetValue(key, out serverInfo))
                    {
                        IDiagnoseProvider3 provider = (iomjp.ape.iomhb(false) as IDiagnoseProvider3);
                        if (provider == null)
                            return;
                        serverInfo = provider.DoCommandEx(DiagCommandType.CaptureCamGetCameras, this.tbAddress.Text + ":" + this.spPortNr.Value.ToString()) as CibaCaptureCAMServerInfo;
                    }
                    if (serverInfo != null)
                    {
                        this.connectedServer = key;
                        this.serverInfos[this.connectedServer] = serverInfo;
                        // The preview gets the server's own IsQualelia flag here, while Disconnect
                        // passes whether the combo index is above 0.
                        this.previewControl.EstablishConnection(this.tbAddress.Text, serverInfo.Cameras, serverInfo.IsQualelia);
                        this.owner.UpdateNetworkInfo(serverInfo);
                        this.btConnect.Text = iomf.ioma("Disconnect");
                        this.tsConnect.Text = this.btConnect.Text;
                        this.btConnect.Image = iomf.dye("disconnect.png");
                        this.tsConnect.Image = this.btConnect.Image;
                        this.btConfiguredCameras.Text = this.GetConfiguredCameraCount(serverInfo).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Disconnect()
        {
            if (this.connectedServer == null)
                return;
            // Removing the cached entry forces the next Connect to fetch a fresh camera list from
            // the server.
            this.serverInfos.Remove(this.connectedServer);
            this.previewControl.EstablishConnection(this.tbAddress.Text, null, this.cbCaptureVersion.SelectedIndex > 0);
            this.connectedServer = null;
            this.btConnect.Text = iomf.ioma("Connect");
            this.tsConnect.Text = this.btConnect.Text;
            this.btConnect.Image = iomf.dye("connect.png");
            this.tsConnect.Image = this.btConnect.Image;
            this.btConfiguredCameras.Text = "?";
        }

        private void OnCameraIndexChanged(object sender, EventArgs e)
        {
            int index = Convert.ToInt32(this.cameraIndexUpDown.Value);
            this.previewControl.StartIndex = index;
            // The preview may not accept the requested start index; when it keeps another value,
            // the box is set back to that value.
            if (this.previewControl.StartIndex != index)
                this.cameraIndexUpDown.Value = this.previewControl.StartIndex;
        }

        private void OnLayoutButtonClick(object sender, EventArgs e)
        {
            ToolStripButton clicked = sender as ToolStripButton;
            foreach (var button in this.layoutButtons)
            {
                if (button == clicked)
                {
                    button.Checked = true;
                    this.previewControl.CameraCount = (int)button.Tag;
                    // The handler is detached while the box is synced to the preview's start
                    // index, so the update does not feed back into OnCameraIndexChanged.
                    this.cameraIndexUpDown.ValueChanged -= this.OnCameraIndexChanged;
                    this.cameraIndexUpDown.Value = this.previewControl.StartIndex;
                    // Stepping by the tile count moves the mosaic one full page, for example from
                    // 0 to 4 to 8 with four tiles.
                    this.cameraIndexUpDown.Increment = this.previewControl.CameraCount;
                    this.cameraIndexUpDown.ValueChanged += this.OnCameraIndexChanged;
                }
                else
                    button.Checked = false;
            }
        }

        /// <summary>
        /// Stops playback in the preview.
        /// </summary>
        public void iomc()
        {
            this.previewControl.StopPlaying();
        }

        /// <summary>
        /// Asks the preview to clean up; call it when the panel is no longer needed.
        /// </summary>
        public void iomd()
        {
            this.previewControl.Cleanup();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // Disposes the components container, which holds any container-owned components.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomagm));
            this.gbConn = new System.Windows.Forms.GroupBox();
            this.cbCaptureVersion = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btSearch = new NetworkSearchButton();
            this.serversGrid = new System.Windows.Forms.DataGridView();
            this.colComputer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPortNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btConnect = new System.Windows.Forms.Button();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.videoToolbar = new System.Windows.Forms.ToolStrip();
            this.tsConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btOne = new System.Windows.Forms.ToolStripButton();
            this.btFour = new System.Windows.Forms.ToolStripButton();
            this.btNine = new System.Windows.Forms.ToolStripButton();
            this.btSixteen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCamera = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.btConfiguredCameras = new System.Windows.Forms.ToolStripLabel();
            this.splitter = new iomr();
            this.gbConn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serversGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            this.pnlPreview.SuspendLayout();
            this.videoToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConn
            // 
            this.gbConn.Controls.Add(this.cbCaptureVersion);
            this.gbConn.Controls.Add(this.label3);
            this.gbConn.Controls.Add(this.btSearch);
            this.gbConn.Controls.Add(this.serversGrid);
            this.gbConn.Controls.Add(this.btConnect);
            this.gbConn.Controls.Add(this.spPortNr);
            this.gbConn.Controls.Add(this.label2);
            this.gbConn.Controls.Add(this.tbAddress);
            this.gbConn.Controls.Add(this.label1);
            resources.ApplyResources(this.gbConn, "gbConn");
            this.gbConn.Name = "gbConn";
            this.gbConn.TabStop = false;
            // 
            // cbCaptureVersion
            // 
            this.cbCaptureVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCaptureVersion.FormattingEnabled = true;
            this.cbCaptureVersion.Items.AddRange(new object[] {
            resources.GetString("cbCaptureVersion.Items"),
            resources.GetString("cbCaptureVersion.Items1"),
            resources.GetString("cbCaptureVersion.Items2")});
            resources.ApplyResources(this.cbCaptureVersion, "cbCaptureVersion");
            this.cbCaptureVersion.Name = "cbCaptureVersion";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.SearchClick += new System.EventHandler(this.OnSearchClick);
            // 
            // serversGrid
            // 
            this.serversGrid.AllowUserToAddRows = false;
            this.serversGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.serversGrid, "serversGrid");
            this.serversGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.serversGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.serversGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colComputer,
            this.colIp,
            this.colPortNr,
            this.colVersion});
            this.serversGrid.Name = "serversGrid";
            this.serversGrid.ReadOnly = true;
            this.serversGrid.RowHeadersVisible = false;
            this.serversGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.serversGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnServersGridCellMouseDoubleClick);
            this.serversGrid.SelectionChanged += new System.EventHandler(this.OnServersGridSelectionChanged);
            // 
            // colComputer
            // 
            this.colComputer.FillWeight = 40F;
            resources.ApplyResources(this.colComputer, "colComputer");
            this.colComputer.Name = "colComputer";
            this.colComputer.ReadOnly = true;
            // 
            // colIp
            // 
            this.colIp.FillWeight = 20F;
            resources.ApplyResources(this.colIp, "colIp");
            this.colIp.Name = "colIp";
            this.colIp.ReadOnly = true;
            // 
            // colPortNr
            // 
            this.colPortNr.FillWeight = 20F;
            resources.ApplyResources(this.colPortNr, "colPortNr");
            this.colPortNr.Name = "colPortNr";
            this.colPortNr.ReadOnly = true;
            // 
            // colVersion
            // 
            this.colVersion.FillWeight = 20F;
            resources.ApplyResources(this.colVersion, "colVersion");
            this.colVersion.Name = "colVersion";
            this.colVersion.ReadOnly = true;
            // 
            // btConnect
            // 
            resources.ApplyResources(this.btConnect, "btConnect");
            this.btConnect.Name = "btConnect";
            this.btConnect.UseVisualStyleBackColor = true;
            this.btConnect.Click += new System.EventHandler(this.OnConnectClick);
            // 
            // spPortNr
            // 
            resources.ApplyResources(this.spPortNr, "spPortNr");
            this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNr.Name = "spPortNr";
            this.spPortNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.TextChanged += new System.EventHandler(this.OnAddressTextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlPreview
            // 
            this.pnlPreview.Controls.Add(this.videoToolbar);
            resources.ApplyResources(this.pnlPreview, "pnlPreview");
            this.pnlPreview.Name = "pnlPreview";
            // 
            // videoToolbar
            // 
            this.videoToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsConnect,
            this.toolStripSeparator1,
            this.btOne,
            this.btFour,
            this.btNine,
            this.btSixteen,
            this.toolStripSeparator2,
            this.tsCamera,
            this.toolStripSeparator3,
            this.toolStripLabel2,
            this.btConfiguredCameras});
            resources.ApplyResources(this.videoToolbar, "videoToolbar");
            this.videoToolbar.Name = "videoToolbar";
            // 
            // tsConnect
            // 
            this.tsConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsConnect, "tsConnect");
            this.tsConnect.Name = "tsConnect";
            this.tsConnect.Click += new System.EventHandler(this.OnConnectClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btOne
            // 
            this.btOne.Checked = true;
            this.btOne.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btOne.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btOne, "btOne");
            this.btOne.Name = "btOne";
            this.btOne.Click += new System.EventHandler(this.OnLayoutButtonClick);
            // 
            // btFour
            // 
            this.btFour.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btFour, "btFour");
            this.btFour.Name = "btFour";
            this.btFour.Click += new System.EventHandler(this.OnLayoutButtonClick);
            // 
            // btNine
            // 
            this.btNine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btNine, "btNine");
            this.btNine.Name = "btNine";
            this.btNine.Click += new System.EventHandler(this.OnLayoutButtonClick);
            // 
            // btSixteen
            // 
            this.btSixteen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btSixteen, "btSixteen");
            this.btSixteen.Name = "btSixteen";
            this.btSixteen.Click += new System.EventHandler(this.OnLayoutButtonClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsCamera
            // 
            this.tsCamera.Name = "tsCamera";
            resources.ApplyResources(this.tsCamera, "tsCamera");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // btConfiguredCameras
            // 
            this.btConfiguredCameras.Name = "btConfiguredCameras";
            resources.ApplyResources(this.btConfiguredCameras, "btConfiguredCameras");
            // 
            // splitter
            // 
            this.splitter.ioma = 20;
            this.splitter.iomb = 20;
            this.splitter.ioma = System.Windows.Forms.Border3DStyle.Flat;
            this.splitter.ioma = this.gbConn;
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.iomc = false;
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            this.splitter.iomb = false;
            this.splitter.ioma = iomp.iomb;
            // 
            // iomagm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPreview);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.gbConn);
            this.Name = "qualeliaCaptureCAMConfigControl";
            this.gbConn.ResumeLayout(false);
            this.gbConn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serversGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            this.pnlPreview.ResumeLayout(false);
            this.pnlPreview.PerformLayout();
            this.videoToolbar.ResumeLayout(false);
            this.videoToolbar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox gbConn;
        private NetworkSearchButton btSearch;
        private System.Windows.Forms.DataGridView serversGrid;
        private DataGridViewTextBoxColumn colComputer;
        private DataGridViewTextBoxColumn colIp;
        private DataGridViewTextBoxColumn colPortNr;
        private DataGridViewTextBoxColumn colVersion;
        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.NumericUpDown spPortNr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label label1;
        private iomr splitter;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.ToolStrip videoToolbar;
        private System.Windows.Forms.ToolStripButton tsConnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btOne;
        private System.Windows.Forms.ToolStripButton btFour;
        private System.Windows.Forms.ToolStripButton btNine;
        private System.Windows.Forms.ToolStripButton btSixteen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tsCamera;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Shows the configured-camera count while connected and "?" otherwise.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel btConfiguredCameras;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ComboBox cbCaptureVersion;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Set by InitializeComponent; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
