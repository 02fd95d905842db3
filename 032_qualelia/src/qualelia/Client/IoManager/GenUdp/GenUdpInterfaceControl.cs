/*
 * Shows diagnostics for a generic UDP interface in a two-tab user control: a grid of
 * per-connection statistics and a hex view of interface memory. SetInterface binds the configured
 * interface and loads its port list. RefreshDiagnosticData and tab changes build one diagnose
 * request that matches the selected tab, submit it and keep the returned id. UpdateDiagnose
 * accepts only the response carrying that id, then either refills the GenConnectionInfo rows,
 * which custom draw handlers paint, or passes bytes to the hex editor. Memory is treated as
 * 4096-byte blocks per connection, so double-clicking a row jumps to that connection's block.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using qualelia.Data;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Controls;
using qualelia.Logging;
using qualelia.Processing;
using qualelia.Client.IoManager.GenUdp;
using qualelia.Drivers;
using qualelia.Driver;
using qualelia.HW;
using qualelia.Properties;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager.GenUdp
{
    /// <summary>
    /// Snapshot of one connection's diagnose values, shaped for grid binding; the grid's column
    /// FieldNames match its property names.
    /// </summary>
    class GenConnectionInfo
    {
        static string strActive = Resources.Active;
        static string strPassive = Resources.Passive;

        public GenConnectionInfo()
        {
        }
        /// <summary>
        /// Copies the connection's values into the fields, zeroing or masking them when the
        /// connection is not active. Counters, length and timings are kept only while Connecting or
        /// Connected. Source IP, port and error counts are also kept for a locked connection. For
        /// example, a locked connection in any other state shows its IP and port, a message counter
        /// of 0 and timings of 0. Join errors show "-" for unicast connections.
        /// </summary>
        public void UpdateInfo(CGenUdpDiag.CGenConnection conn)
        {
            connIndex = (int)conn.ConnectionIndex;

            connState = (conn == null) ? ConnectionState.Undefined : conn.State;
            bool bActive = connState == ConnectionState.Connecting || connState == ConnectionState.Connected;
            bLocked = conn != null && conn.Locked != 0;

            recMsgCounter = (uint)(bActive ? conn.RecMessageCounter : 0);
            lenRecv = (uint)(bActive ? conn.RecLen : 0);

            sourceIp = bActive || bLocked ? qualelia.Utility.TextHelper.PrintIPAddress(conn.RecSourceAddr) : "?";
            portNr = bActive || bLocked ? conn.DestinationPort.ToString() : "?";
            uniMulticastError = (uint)(bActive || bLocked ? conn.UniMulticastErrorCounter : 0);
            joinErrors = bActive || bLocked ? (conn.IsMulticast != 0 ? conn.JoinMultiCastErrorCounter.ToString() : "-") : "-";
            timeActInMs = bActive ? conn.TimeActInMs : 0;
            timeMinInMs = bActive ? conn.TimeMinInMs : 0;
            timeMaxInMs = bActive ? conn.TimeMaxInMs : 0;
        }

        int connIndex;
        ConnectionState connState;
        bool bLocked;
        uint recMsgCounter;
        uint lenRecv;
        string sourceIp;
        string portNr;
        uint uniMulticastError;
        string joinErrors;
        float timeActInMs;
        float timeMinInMs;
        float timeMaxInMs;

        /// <summary>
        /// Position of the connection on the target; OnDoubleClick multiplies it by 4096 to find
        /// its block in the hex view.
        /// </summary>
        public int ConnectionIndex
        {
            get { return connIndex; }
        }

        public ConnectionState ConnectionState
        {
            get { return connState; }
        }
        public bool Locked
        {
            get { return bLocked; }
        }
        public uint ReceiveMessageCounter
        {
            get { return recMsgCounter; }
        }

        public uint LenReceived
        {
            get { return lenRecv; }
        }

        public string SourceIPAddress
        {
            get { return sourceIp; }
        }

        public string PortNr
        {
            get { return portNr; }
        }

        public uint UniMulticastError
        {
            get { return uniMulticastError; }
        }

        public string JoinErrors
        {
            get { return joinErrors; }
        }

        public float TimeActInMs
        {
            get { return timeActInMs; }
        }

        public float TimeMinInMs
        {
            get { return timeMinInMs; }
        }

        public float TimeMaxInMs
        {
            get { return timeMaxInMs; }
        }
    }
}

namespace qualelia.Client
{
    partial class GenUdpInterfaceControl : System.Windows.Forms.UserControl, IVariableInterfaceControl, IDiagnoseControl
    {
        public GenUdpInterfaceControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The image indices below refer to the SignalTreeImageList assigned on the next line.
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = IoConfiguration.SignalTreeImageList.List;

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

            tabConn.ImageIndex = 117;
            tabHex.ImageIndex = 56;

            m_HexEdit = new GenUdpHexEdit();
            // The hex editor is clamped to the tab height minus 20 so it fits inside the page. It
            // starts on the 1024-byte placeholder buffer until diagnose data arrives.
            m_HexEdit.Height = Math.Min(m_HexEdit.Height, tabHex.Height - 20);
            m_HexEdit.Location = new Point(95, 10);
            m_HexEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
            m_HexEdit.SetMemory(m_buffer);
            // Raised by the hex editor when it needs memory outside what it holds; see
            // OnRequestNextMemory.
            m_HexEdit.RequestNextMemory += new EventHandler(OnRequestNextMemory);
            tabHex.Controls.Add(m_HexEdit);

            tabControl1.PageGotFocus += OnPageGotFocus;

            // 64 empty rows are created up front so the grid has rows before the first response.
            // UpdateDiagnose grows the array when more connections are reported.
            m_conInfos = new GenConnectionInfo[64];
            for (int i = 0; i < m_conInfos.Length; i++)
                m_conInfos[i] = new GenConnectionInfo();

            gridControl1.DataSource = m_conInfos;

            // Each column caption from the designer resources is used as a key into Resources, and
            // the localized string replaces it.
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView1.Columns)
                col.Caption = Resources.ResourceManager.GetString(col.Caption);

            // Both fonts are used by gridView1_CustomDrawCell, bold marking locked connections.
            m_normalFont = gridView1.Appearance.Row.Font;
            m_boldFont = new Font(m_normalFont, FontStyle.Bold);
        }

        #region Overriden functions

        /// <summary>
        /// Override of disposing to clean up the components.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Overriden functions

        #region Diagnose/Refrest
        /// <summary>
        /// Does nothing until SetInterface has set m_interfaces. It reads the hex view
        /// synchronously when that tab is shown, then rebuilds and submits the request. The id it
        /// gets back becomes the only one UpdateDiagnose accepts. Exceptions are swallowed so a
        /// failed refresh leaves the display as it was.
        /// </summary>
        public void RefreshDiagnosticData(IDiagnoseProvider diag)
        {
            if ((m_interfaces == null) || (diag == null)) return;
            
            try
            {
                RefreshHex(diag);
                UpdateRequests();
                m_nCurRequestId = diag.SetRequests(m_requests, 250);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs only while the hex tab is selected. It reads the editor's current window at its
        /// Offset and Size. m_nBufferSize tells the editor the total memory size so it can scroll
        /// past the fetched part; a null read is passed through as is.
        /// </summary>
        void RefreshHex(IDiagnoseProvider diag)
        {
            if (!tabHex.Selected) 
            {
                return;
            }

            m_buffer = diag.ReadMemory((int)m_interfaces.Id, m_HexEdit.Offset, m_HexEdit.Size);
            if (m_buffer != null)
                m_HexEdit.SetMemory(m_buffer, m_HexEdit.Offset, m_nBufferSize);
            else
                m_HexEdit.SetMemory(m_buffer);
        }

        /// <summary>
        /// Only slot 0 is used, and its type follows the selected tab. The connection tab asks for
        /// interface statistics; the hex tab asks for a memory window at the editor's offset. If
        /// neither tab is selected, the previous request stays in place.
        /// </summary>
        private void UpdateRequests()
        {
            int nId = (int)m_interfaces.Id;

            if (tabConn.Selected)
            {
                m_requests[0] = new DiagnoseRequest();
                m_requests[0].RequestType = DiagnoseRequestType.GenUdpInterface;
                m_requests[0].Id = nId;
            }
            else if (tabHex.Selected)
            {
                m_requests[0] = new DiagnoseRequest();
                m_requests[0].RequestType = DiagnoseRequestType.Memory;
                m_requests[0].Id = nId;
                m_requests[0].Offset = m_HexEdit.Offset;
                m_requests[0].Size = m_HexEdit.Size;
            }
        }

        /// <summary>
        /// Needs a request created earlier by UpdateRequests. The id is set to -1 first so a reply
        /// to the old window arriving meanwhile is dropped by UpdateDiagnose. The new window is
        /// then read directly, and the pending request is moved to the same Offset and Size before
        /// it is resubmitted.
        /// </summary>
        private void OnRequestNextMemory(object sender, EventArgs e)
        {
            IDiagnoseProvider diag = Program.theProgram.GetDiagnoseProvider(false);
            if (diag != null && m_requests != null && m_requests[0] != null)
            {
                m_nCurRequestId = -1;
                m_buffer = diag.ReadMemory(m_requests[0].Id, m_HexEdit.Offset, m_HexEdit.Size);
                if (m_buffer != null)
                    m_HexEdit.SetMemory(m_buffer, 0, m_buffer.Length, 0, m_HexEdit.Offset);
                m_requests[0].Offset = m_HexEdit.Offset;
                m_requests[0].Size = m_HexEdit.Size;
                m_nCurRequestId = diag.SetRequests(m_requests, 250);
            }
        }
        /// <summary>
        /// Updates the display with the returned diagnose data
        /// </summary>
        /// <param name="strMessage">The success message of the operation.</param>
        /// <param name="nId">The identifier of the diagnose request</param>
        /// <param name="objData">The diagnose data</param>
        public void UpdateDiagnose(string strMessage, int nId, object[] objData)
        {
            // Replies to superseded requests are ignored, including all replies while the id is
            // -1.
            if (nId != m_nCurRequestId)
                return;

            if (tabConn.Selected && tabConn.Visible) 
            {
                CGenUdpDiag diag = objData[0] as CGenUdpDiag;
                if (diag == null) return;

                TBHelper.Update(tbInvalidLength, diag.InvalidLengthCounter);
                TBHelper.Update(tbNoMoreFree, diag.OutOfConnectionsCounter);

                // At least 64 rows are always kept: 10 reported connections leave 64 rows, while
                // 100 resize the array to 100 rows.
                int nConnUsed = Math.Max(diag.Connections.Length, 64);

                if (nConnUsed != m_conInfos.Length)
                {
                    // A new array needs rebinding because the grid holds the old reference. Memory
                    // size follows at 4096 bytes per connection, so 100 connections give 409600
                    // bytes; the default 262144 is 64 blocks.
                    m_conInfos = new GenConnectionInfo[nConnUsed];
                    for (int i = 0; i < m_conInfos.Length; i++)
                        m_conInfos[i] = new GenConnectionInfo();

                    gridControl1.DataSource = m_conInfos;
                    m_nBufferSize = nConnUsed*4096;
                    m_HexEdit.SetMemorySize(m_nBufferSize); 
                }
                // Only the first Connections.Length rows are refreshed, and rows beyond that keep
                // their earlier values.
                for (int i = 0; i < diag.Connections.Length; i++)
                    m_conInfos[i].UpdateInfo(diag.Connections[(int)i]);

                // The rows are changed in place without change notifications, so the grid must be
                // invalidated to repaint them.
                gridView1.Invalidate();
            }
            else if (tabHex.Selected && tabHex.Visible)
            {
                byte[] buffer = objData[0] as byte[];
                if (buffer == null) return;

                // Hands the returned bytes to the hex editor as the part it was waiting for.
                m_HexEdit.PartNeeded(buffer, 0, buffer.Length, 0);
            }
        }

        #endregion Diagnose/Refrest

        #region Variable Provider Interface Implementation
        /// <summary>
        /// Implementation of <see cref="IVariableInterfaceControl.SaveSettings">
        /// IVariableInterfaceControl.SaveSettings</see>
        /// </summary>
        public virtual void SaveSettings()
        {
            (m_interfaces as CGenUdpInterface).GenUdpPorts = tbPortList.Text;
        }

        /// <summary>
        /// Expects i to be a CGenUdpInterface, since its port list is read straight away. Setting
        /// tbPortList.Text also runs the character filter in tbPortList_TextChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public virtual void SetInterface(object i, object parentInterface)
        {
            m_interfaces = (i as IConfigEIC);
            CGenUdpInterface gUdpIf = (m_interfaces as CGenUdpInterface);
            tbPortList.Text = gUdpIf.GenUdpPorts;

            // The CachedInterface is keyed by the interface's UniqueID. A different ID
            // deinitialises and replaces it, while the same ID re-runs init on the existing one.
            string sUniqueID = m_interfaces.UniqueID.ToString();
            if (m_cachedInterface != null && m_cachedInterface.ID != sUniqueID)
            {
                m_cachedInterface.deinit();
                m_cachedInterface = null;
            }
            if (m_cachedInterface == null)
                m_cachedInterface = new CachedInterface(gridView1, sUniqueID, 1);
            else
                m_cachedInterface.init();
        }

        protected GenUdpHexEdit m_HexEdit;
        #endregion Variable Provider Interface Implementation

        #region Other Public Functions

        /// <summary>
        /// Moves keyboard focus into the hex editor whenever the hex page receives focus.
        /// </summary>
        private void OnPageGotFocus(object sender, EventArgs e)
        {
            if (tabHex.Selected && m_HexEdit != null)
            {
                m_HexEdit.Focus();
            }
        }

        /// <summary>
        /// Leaving the hex tab makes the editor drop focus. A null old or new page skips the
        /// request step. Otherwise the id is reset to -1 to discard replies meant for the previous
        /// tab, and a request for the new tab is sent at once instead of waiting for the next
        /// RefreshDiagnosticData.
        /// </summary>
        protected void OnSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl control, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (newPage != tabHex)
            {
                if (m_HexEdit != null)
                    m_HexEdit.LoseFocus();
            }

            if (oldPage == null || newPage == null) return;
            IDiagnoseProvider diag = Program.theProgram.GetDiagnoseProvider(false);
            if (diag != null)
            {
                try
                {
                    m_nCurRequestId = -1;
                    RefreshHex(diag);
                    UpdateRequests();
                    m_nCurRequestId = diag.SetRequests(m_requests, 250);
                }
                catch (Exception) { }
            }
        }
        #endregion Other Public Functions

        #region Member Variables

        protected IConfigEIC m_interfaces;
        /// <summary>
        /// Id of the one outstanding request whose reply is accepted; -1 accepts none.
        /// </summary>
        int m_nCurRequestId = -1;
        
        /// <summary>
        /// Single request slot, filled lazily by UpdateRequests.
        /// </summary>
        DiagnoseRequest[] m_requests = new DiagnoseRequest[1];

        /// <summary>
        /// Total memory size shown by the hex editor, 4096 bytes per connection row.
        /// </summary>
        int m_nBufferSize = 262144;
        protected CachedInterface m_cachedInterface;
        GenConnectionInfo[] m_conInfos;
        /// <summary>
        /// Created on first use by gridView1_CustomDrawRowIndicator for right-aligned row numbers.
        /// </summary>
        StringFormat m_strFormat;
        Font m_boldFont;
        Font m_normalFont;

        #endregion Member Variables

        #region Constants

        byte[] m_buffer = new byte[1024];
        
        #endregion Constants

        #region DataMinder Designer generated code

        private System.ComponentModel.IContainer components;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceIP;
        private DevExpress.XtraGrid.Columns.GridColumn colMsgCount;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private System.Windows.Forms.TextBox tbNoMoreFree;
        private System.Windows.Forms.TextBox tbInvalidLength;
        private System.Windows.Forms.ToolTip toolTip1;
        private DevExpress.XtraGrid.Columns.GridColumn colProducerID;
        private System.Windows.Forms.Label lbPortNr;
        private DevExpress.XtraGrid.Columns.GridColumn colMsgType;
        private DevExpress.XtraGrid.Columns.GridColumn colJoinErrors;
        private System.Windows.Forms.TextBox tbPortList;
        private System.Windows.Forms.Button btAddToFirewall;
        private DevExpress.XtraGrid.Columns.GridColumn colActMs;
        private DevExpress.XtraGrid.Columns.GridColumn colMinMs;
        private DevExpress.XtraGrid.Columns.GridColumn colMaxMs;
        protected System.Windows.Forms.Button btResetStats;
        private Crownwood.DotNetMagic.Controls.TabPage tabHex;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenUdpInterfaceControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btResetStats = new System.Windows.Forms.Button();
            this.btAddToFirewall = new System.Windows.Forms.Button();
            this.tbPortList = new System.Windows.Forms.TextBox();
            this.lbPortNr = new System.Windows.Forms.Label();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSourceIP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProducerID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMsgCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMsgType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJoinErrors = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActMs = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinMs = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxMs = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tbNoMoreFree = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbInvalidLength = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabConn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BoldSelectedPage = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConn,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnSelectionChanged);
            // 
            // tabConn
            // 
            resources.ApplyResources(this.tabConn, "tabConn");
            this.tabConn.Controls.Add(this.btResetStats);
            this.tabConn.Controls.Add(this.btAddToFirewall);
            this.tabConn.Controls.Add(this.tbPortList);
            this.tabConn.Controls.Add(this.lbPortNr);
            this.tabConn.Controls.Add(this.gridControl1);
            this.tabConn.Controls.Add(this.tbNoMoreFree);
            this.tabConn.Controls.Add(this.label3);
            this.tabConn.Controls.Add(this.tbInvalidLength);
            this.tabConn.Controls.Add(this.label1);
            this.tabConn.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabConn.Name = "tabConn";
            this.tabConn.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btResetStats
            // 
            resources.ApplyResources(this.btResetStats, "btResetStats");
            this.btResetStats.Name = "btResetStats";
            this.btResetStats.UseVisualStyleBackColor = true;
            this.btResetStats.Click += new System.EventHandler(this.btResetStats_Click);
            // 
            // btAddToFirewall
            // 
            resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
            this.btAddToFirewall.Name = "btAddToFirewall";
            this.btAddToFirewall.UseVisualStyleBackColor = true;
            this.btAddToFirewall.Click += new System.EventHandler(this.btAddToFirewall_Click);
            // 
            // tbPortList
            // 
            resources.ApplyResources(this.tbPortList, "tbPortList");
            this.tbPortList.Name = "tbPortList";
            this.tbPortList.TextChanged += new System.EventHandler(this.tbPortList_TextChanged);
            // 
            // lbPortNr
            // 
            resources.ApplyResources(this.lbPortNr, "lbPortNr");
            this.lbPortNr.Name = "lbPortNr";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSourceIP,
            this.colProducerID,
            this.colMsgCount,
            this.colLength,
            this.colMsgType,
            this.colJoinErrors,
            this.colActMs,
            this.colMinMs,
            this.colMaxMs});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 24;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsDetail.AllowZoomDetail = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsNavigation.UseTabKey = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // colSourceIP
            // 
            this.colSourceIP.FieldName = "SourceIPAddress";
            resources.ApplyResources(this.colSourceIP, "colSourceIP");
            this.colSourceIP.Name = "colSourceIP";
            // 
            // colProducerID
            // 
            this.colProducerID.FieldName = "PortNr";
            resources.ApplyResources(this.colProducerID, "colProducerID");
            this.colProducerID.Name = "colProducerID";
            // 
            // colMsgCount
            // 
            this.colMsgCount.FieldName = "ReceiveMessageCounter";
            resources.ApplyResources(this.colMsgCount, "colMsgCount");
            this.colMsgCount.Name = "colMsgCount";
            // 
            // colLength
            // 
            this.colLength.FieldName = "LenReceived";
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.Name = "colLength";
            // 
            // colMsgType
            // 
            this.colMsgType.FieldName = "UniMulticastError";
            resources.ApplyResources(this.colMsgType, "colMsgType");
            this.colMsgType.Name = "colMsgType";
            // 
            // colJoinErrors
            // 
            this.colJoinErrors.FieldName = "JoinErrors";
            resources.ApplyResources(this.colJoinErrors, "colJoinErrors");
            this.colJoinErrors.Name = "colJoinErrors";
            // 
            // colActMs
            // 
            this.colActMs.FieldName = "TimeActInMs";
            resources.ApplyResources(this.colActMs, "colActMs");
            this.colActMs.Name = "colActMs";
            // 
            // colMinMs
            // 
            this.colMinMs.FieldName = "TimeMinInMs";
            resources.ApplyResources(this.colMinMs, "colMinMs");
            this.colMinMs.Name = "colMinMs";
            // 
            // colMaxMs
            // 
            this.colMaxMs.FieldName = "TimeMaxInMs";
            resources.ApplyResources(this.colMaxMs, "colMaxMs");
            this.colMaxMs.Name = "colMaxMs";
            // 
            // tbNoMoreFree
            // 
            resources.ApplyResources(this.tbNoMoreFree, "tbNoMoreFree");
            this.tbNoMoreFree.Name = "tbNoMoreFree";
            this.tbNoMoreFree.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbInvalidLength
            // 
            resources.ApplyResources(this.tbInvalidLength, "tbInvalidLength");
            this.tbInvalidLength.Name = "tbInvalidLength";
            this.tbInvalidLength.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabHex
            // 
            resources.ApplyResources(this.tabHex, "tabHex");
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // GenUdpInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "GenUdpInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConn.ResumeLayout(false);
            this.tabConn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion DataMinder Designer generated code

        /// <summary>
        /// Replaces the indicator image with the zero-based row handle drawn right-aligned. Sorting
        /// is disabled, so handle 0 is the first element of m_conInfos. The bounds are shifted down
        /// 2 and narrowed by 4 so the number clears the edges; negative handles are header or group
        /// rows and keep default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null) return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (m_strFormat == null)
            {
                m_strFormat = new StringFormat();
                m_strFormat.Alignment = StringAlignment.Far;
            }
            Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), bounds, m_strFormat);
            e.Handled = true;
        }

        /// <summary>
        /// Colours and fills every cell from its row's GenConnectionInfo. A connection that is
        /// Undefined and not locked is greyed with "?" in every column.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;

            GenConnectionInfo conn = view.GetRow(e.RowHandle) as GenConnectionInfo;
            if (conn == null) return;

            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // first determine which colour to use
            if (conn.ConnectionState == ConnectionState.Undefined && !conn.Locked)
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.Font = m_normalFont;
                e.DisplayText = "?";
                return;
            }

            // Other states keep the default background.
            switch (conn.ConnectionState)
            {
                case ConnectionState.Undefined:
                    e.Appearance.BackColor = Color.Gainsboro;
                    break;
                case ConnectionState.Connecting:
                    e.Appearance.BackColor = Color.Orange;
                    break;
                case ConnectionState.Connected:
                    e.Appearance.BackColor = Color.PaleGreen;
                    break;
                default:
                    break;
            }

            if (conn.Locked)
                e.Appearance.Font = m_boldFont;
            else
                e.Appearance.Font = m_normalFont;

            // The cases follow the designer column order from colSourceIP to colMaxMs, so
            // reordering gridView1.Columns also requires changing these indices. Times show one
            // decimal, for example 12.06 as "12.1 ms".
            switch (e.Column.AbsoluteIndex)
            {
                case 0: e.DisplayText = conn.SourceIPAddress; break;
                case 1: e.DisplayText = conn.PortNr.ToString(); break;
                case 2: e.DisplayText = conn.ReceiveMessageCounter.ToString(); break;
                case 3: e.DisplayText = conn.LenReceived.ToString(); break;
                case 4: e.DisplayText = conn.UniMulticastError.ToString(); break;
                case 5: e.DisplayText = conn.JoinErrors; break;
                case 6: e.DisplayText = conn.TimeActInMs.ToString("f1")+" ms"; break;
                case 7: e.DisplayText = conn.TimeMinInMs.ToString("f1") + " ms"; break;
                case 8: e.DisplayText = conn.TimeMaxInMs.ToString("f1") + " ms"; break;
                default: break;
            }
        }

        /// <summary>
        /// Double-clicking a row opens the hex tab at that connection's block, for example index 3
        /// giving offset 12288. Clicks outside a row do nothing.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            Point loc = gridControl1.PointToClient(Control.MousePosition);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView1.CalcHitInfo(loc);
            if (info.IsValid && info.InRow)
            {
                GenConnectionInfo conn = gridView1.GetRow(info.RowHandle) as GenConnectionInfo;
                if (conn == null) return;

                int offset = conn.ConnectionIndex * 4096;
                if (offset < 0) return;

                tabControl1.SelectedTab = tabHex;
                    m_HexEdit.GotoOffset(offset);
               
            }
        }

        /// <summary>
        /// The port list is passed through IoStringHelpers.PortNrListStringFromString twice, the
        /// inner call with false. The result is written back to the box, so the displayed list
        /// matches the one sent with the firewall command. Any exception ends the handler silently.
        /// </summary>
        private void btAddToFirewall_Click(object sender, EventArgs e)
        {
            try
            {
                string portNrStr = tbPortList.Text;
                portNrStr = IoStringHelpers.PortNrListStringFromString(IoStringHelpers.PortNrListStringFromString(portNrStr, false));
                tbPortList.Text = portNrStr;
                IDiagnoseProvider2 diag = Program.theProgram.GetDiagnoseProvider(false) as IDiagnoseProvider2;
                if (diag == null) return;
                using (new WaitCursor())
                {
                    FirewallPortException fwPortEx = new FirewallPortException("cytaRio: Generic UDP", portNrStr, true);
                    // DoCommand reports success as a bool, which picks the message shown.
                    if (diag.DoCommand(DiagCommandType.AddFirewallPortException, fwPortEx))
                        MessageBox.Show(Program.theProgram, Resources.AddFirewallExceptionOk, btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else
                        MessageBox.Show(Program.theProgram, Resources.AddFirewallExceptionFail, btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Removes every character that is not a digit, space, comma or hyphen. Assigning the
        /// filtered text raises this handler again, but nothing else is removed then, so it stops.
        /// </summary>
        private void tbPortList_TextChanged(object sender, EventArgs e)
        {
            string origText = tbPortList.Text;
            StringBuilder sb = new StringBuilder(origText.Length);
            foreach (char c in origText)
            {
                if (Char.IsDigit(c) || c == ' ' || c == ',' || c == '-')
                    sb.Append(c);
            }
            string temp = sb.ToString();
            if (temp != origText)
            {
                int pos = tbPortList.SelectionStart;
                // Moves the caret back one unless it was at Length - 1. For example, with "12a"
                // and the caret at 3, it becomes 2, just after "12".
                if (pos != origText.Length - 1) pos--;

                tbPortList.Text = temp;
                tbPortList.SelectionStart = pos;
            }
        }

        /// <summary>
        /// Needs a provider with IDiagnoseProvider3 and a bound interface, and silently does
        /// nothing otherwise. The reset goes as a one-off command and does not touch m_requests or
        /// m_nCurRequestId.
        /// </summary>
        private void btResetStats_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider3 diag = Program.theProgram.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (diag == null || m_interfaces == null) return;

            int nId = (int)m_interfaces.Id;
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.GenericUdpResetStatistics;
            request.Id = nId;
            request.Offset = 65535;
            diag.DoCommandEx(DiagCommandType.DcUpdateStatistics, request);
        }
    }

}
