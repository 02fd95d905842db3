/*
 * Shows live diagnostics for one configured interface on two tabs: a grid of connections with
 * error counters, and a hex view of device memory. UpdateDiagnose, a tab switch or a hex offset
 * change builds one request that matches the selected tab and hands it to the diagnose provider.
 * The ID that comes back is stored, and OnDiagnoseData accepts only replies carrying that ID,
 * sending them to the counters and grid or to the hex editor. LoadData must run first, because
 * every diagnose path returns early or fails while m_config is null. AnxConnectionInfo wraps each
 * connection snapshot for grid binding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls ;
using Crownwood.DotNetMagic.Common;
using qualelia.Utility;
using qualelia.Driver;

using cytaRio.Shared.Gui.Controls; 
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;


 namespace qualelia.Client
{

	internal partial class AnxInterfaceControl : System.Windows.Forms.UserControl,  IPropertyControl , IDiagnoseControl
	{
		private System.ComponentModel.IContainer components;

        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConn;
        private Label label1;
        private Label label2;
        private Label label3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private GridColumn colSourceIP;
        private GridColumn colMsgCount;
        private GridColumn colMulticastError;
        private GridColumn colLength;
        private TextBox tbNoMoreFree;
        private TextBox tbNonMulticast;
        private TextBox tbInvalidLength;
        private System.Windows.Forms.ToolTip tooltip;
        private GridColumn colDestAddr;
        private GridColumn colConfigID;
        private Label label4;
        private NumericUpDown spPortNr;
        private TextBox tbUnknownSource;
        private Label label5;
        private TextBox tbWrongLength;
        private Label label6;
        private TextBox tbLeaveMulticast;
        private Label label9;
        private Button btReset;
        private Button btAddToFirewall;
        private Crownwood.DotNetMagic.Controls.TabPage tabHex;



        /// <summary>
        /// Set by LoadData. Until then UpdateDiagnose does nothing.
        /// </summary>
        protected AnxInterfaceConfig m_config;

		/// <summary>
		/// ID from the last SetRequests call. It is set to -1 while a request is being rebuilt, so
		/// replies to the old request are ignored in OnDiagnoseData.
		/// </summary>
		int CurrentIoConfigRequestID;

		/// <summary>
		/// Holds a single slot. UpdateRequests rebuilds it to match the selected tab, and
		/// OnHexEditOffsetChanged edits it in place.
		/// </summary>
		qualelia.DiagnoseRequest[] m_diagRequests;
        /// <summary>
        /// A 1024-byte placeholder shown until the first read, then replaced by whatever ReadMemory
        /// returns.
        /// </summary>
        byte[] memDump;

        protected HexEditControl m_hexEdit;
        /// <summary>
        /// Exactly 60 rows bound to the grid. A reply with more connections than that has the extra
        /// ones dropped.
        /// </summary>
        private AnxConnectionInfo[] m_connections;
        /// <summary>
        /// Created on first use in OnCustomDrawRowIndicator and reused for every later row.
        /// </summary>
        StringFormat m_rightAlignFormat;

		#region Constructor/Destructor

		public AnxInterfaceControl()
		{
            // Starts at -1 so no reply is accepted before the first request is set.
            CurrentIoConfigRequestID = -1;
            m_diagRequests = new qualelia.DiagnoseRequest[1];
            memDump = new byte[1024];
            
            // This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // set most left tab selected
            this.tabControl1.SelectedIndex = 0;

            // set icons
            tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            TabControlStyle.Style(tabControl1);
            this.tabConn.ImageIndex = 126;
            this.tabHex.ImageIndex = 56;

            m_hexEdit = new HexEditControl();
            // Keeps the hex editor inside the page with a 20-pixel margin.
            m_hexEdit.Height = System.Math.Min(m_hexEdit.Height, this.tabHex.Height - 20);
            m_hexEdit.Location = new Point(95, 10);
            m_hexEdit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            // memDump must be allocated before this call, which is why it is set above
            // InitializeComponent.
            m_hexEdit.SetMemory(memDump);
            m_hexEdit.OffsetChanged += new EventHandler(OnHexEditOffsetChanged);
            this.tabHex.Controls.Add(m_hexEdit);
            this.tabControl1.PageGotFocus += new EventHandler(this.OnPageGotFocus);

            // The rows must exist before the grid is bound. Until data arrives, every row reports
            // not connected and shows "?".
            m_connections = new AnxConnectionInfo[60];
            for (int i = 0; i < m_connections.Length; i++)
            {
                m_connections[i] = new AnxConnectionInfo();
            }
            this.gridControl1.DataSource = m_connections;
            foreach (GridColumn col in this.gridView1.Columns)
            {
                // Captions from resources hold a literal backslash-r-backslash-n. Turning it into
                // a real line break lets the 40-pixel header show two lines.
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">Whether or not we are disposing.</param>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region  Designer generated code
		/// <summary>
		/// 	This method is required by the Windows.Forms Designer.
		/// DO NOT alter its contents or the Designer will give you hot grits ;-)
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnxInterfaceControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btAddToFirewall = new System.Windows.Forms.Button();
            this.btReset = new System.Windows.Forms.Button();
            this.tbLeaveMulticast = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbWrongLength = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbUnknownSource = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSourceIP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDestAddr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConfigID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMsgCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMulticastError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tbNoMoreFree = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbNonMulticast = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbInvalidLength = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabConn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.BoldSelectedPage = true;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConn,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
            // 
            // tabConn
            // 
            this.tabConn.Controls.Add(this.btAddToFirewall);
            this.tabConn.Controls.Add(this.btReset);
            this.tabConn.Controls.Add(this.tbLeaveMulticast);
            this.tabConn.Controls.Add(this.label9);
            this.tabConn.Controls.Add(this.tbWrongLength);
            this.tabConn.Controls.Add(this.label6);
            this.tabConn.Controls.Add(this.tbUnknownSource);
            this.tabConn.Controls.Add(this.label5);
            this.tabConn.Controls.Add(this.label4);
            this.tabConn.Controls.Add(this.spPortNr);
            this.tabConn.Controls.Add(this.gridControl1);
            this.tabConn.Controls.Add(this.tbNoMoreFree);
            this.tabConn.Controls.Add(this.label3);
            this.tabConn.Controls.Add(this.tbNonMulticast);
            this.tabConn.Controls.Add(this.label2);
            this.tabConn.Controls.Add(this.tbInvalidLength);
            this.tabConn.Controls.Add(this.label1);
            this.tabConn.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConn, "tabConn");
            this.tabConn.Name = "tabConn";
            this.tabConn.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btAddToFirewall
            // 
            resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
            this.btAddToFirewall.Name = "btAddToFirewall";
            this.btAddToFirewall.UseVisualStyleBackColor = true;
            this.btAddToFirewall.Click += new System.EventHandler(this.OnAddToFirewallClick);
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.OnResetClick);
            // 
            // tbLeaveMulticast
            // 
            resources.ApplyResources(this.tbLeaveMulticast, "tbLeaveMulticast");
            this.tbLeaveMulticast.Name = "tbLeaveMulticast";
            this.tbLeaveMulticast.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbWrongLength
            // 
            resources.ApplyResources(this.tbWrongLength, "tbWrongLength");
            this.tbWrongLength.Name = "tbWrongLength";
            this.tbWrongLength.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbUnknownSource
            // 
            resources.ApplyResources(this.tbUnknownSource, "tbUnknownSource");
            this.tbUnknownSource.Name = "tbUnknownSource";
            this.tbUnknownSource.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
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
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            // 
            // gridControl1.EmbeddedNavigator
            // 
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSourceIP,
            this.colDestAddr,
            this.colConfigID,
            this.colMsgCount,
            this.colMulticastError,
            this.colLength});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
            // 
            // colSourceIP
            // 
            resources.ApplyResources(this.colSourceIP, "colSourceIP");
            this.colSourceIP.FieldName = "SourceAddress";
            this.colSourceIP.Name = "colSourceIP";
            // 
            // colDestAddr
            // 
            resources.ApplyResources(this.colDestAddr, "colDestAddr");
            this.colDestAddr.FieldName = "DestAddress";
            this.colDestAddr.Name = "colDestAddr";
            // 
            // colConfigID
            // 
            resources.ApplyResources(this.colConfigID, "colConfigID");
            this.colConfigID.FieldName = "ConfigurationId";
            this.colConfigID.Name = "colConfigID";
            // 
            // colMsgCount
            // 
            resources.ApplyResources(this.colMsgCount, "colMsgCount");
            this.colMsgCount.FieldName = "ReceiveMessageCounter";
            this.colMsgCount.Name = "colMsgCount";
            // 
            // colMulticastError
            // 
            resources.ApplyResources(this.colMulticastError, "colMulticastError");
            this.colMulticastError.FieldName = "MulticastErrors";
            this.colMulticastError.Name = "colMulticastError";
            // 
            // colLength
            // 
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.FieldName = "LenReceived";
            this.colLength.Name = "colLength";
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
            // tbNonMulticast
            // 
            resources.ApplyResources(this.tbNonMulticast, "tbNonMulticast");
            this.tbNonMulticast.Name = "tbNonMulticast";
            this.tbNonMulticast.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabHex, "tabHex");
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // AnxInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "AnxInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConn.ResumeLayout(false);
            this.tabConn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Runs in this order: read the dump now (hex tab only), rebuild the request, then register
        /// it with 250 as the second argument. Any exception is swallowed, so a failing SetRequests
        /// leaves the previous request ID in place.
        /// </summary>
        public void UpdateDiagnose(qualelia.IDiagnoseProvider provider)
        {
            if (m_config == null || provider == null)
                return;

            try
            {
                ReadMemoryDump(provider);
                UpdateRequests();
                CurrentIoConfigRequestID = provider.SetRequests(m_diagRequests, 250);
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// Reads only while the hex tab is selected, fetching m_hexEdit.Length bytes from the
        /// editor's current offset on the configured interface. A null result is passed to
        /// SetMemory instead of ShowMemory.
        /// </summary>
        private void ReadMemoryDump(qualelia.IDiagnoseProvider provider)
        {
            if (!tabHex.Selected) 
                return;

            memDump = provider.ReadMemory((int)m_config.InterfaceId, m_hexEdit.Offset, m_hexEdit.Length);
            if (memDump != null)
                m_hexEdit.ShowMemory(memDump, m_hexEdit.Offset, MemoryDumpByteBlockSize);
            else
                m_hexEdit.SetMemory(memDump);
        }

        /// <summary>
        /// If neither tab is selected, slot 0 keeps its previous request, which is null before the
        /// first build.
        /// </summary>
        private void UpdateRequests()
        {
            int id = (int)m_config.InterfaceId;

            if (tabConn.Selected)
            {
                m_diagRequests[0] = new qualelia.DiagnoseRequest();
                m_diagRequests[0].RequestType = qualelia.DiagnoseRequestType.Anx;
                m_diagRequests[0].Id = id;
            }
            else if (tabHex.Selected)
            {
                m_diagRequests[0] = new qualelia.DiagnoseRequest();
                m_diagRequests[0].RequestType = qualelia.DiagnoseRequestType.MemoryDump;
                m_diagRequests[0].Id = id;
                m_diagRequests[0].Offset = m_hexEdit.Offset;
                m_diagRequests[0].Size = m_hexEdit.Length;
            }
        }

        public void OnDiagnoseData(string address, int requestID, object[] val)
        {
            // Stale replies, and all replies while the ID is -1, are discarded here.
            if (requestID != CurrentIoConfigRequestID)
                return;

            if (tabConn.Selected && tabConn.Visible)
            {
                // Only val[0] is read. A reply of the wrong type for the selected tab is ignored.
                CAnxDiag anxDiag = val[0] as CAnxDiag;
                if (anxDiag == null)
                    return;

                TBHelper.Update(tbNonMulticast, anxDiag.NonMulticastMessageErrorCounter);
                TBHelper.Update(tbInvalidLength, anxDiag.InvalidLengthCounter);
                TBHelper.Update(tbUnknownSource, anxDiag.UnknownSourceErrorCounter);
                TBHelper.Update(tbWrongLength, anxDiag.WrongLengthOrCfgIdErrorCounter);
                TBHelper.Update(tbNoMoreFree, anxDiag.NoMoreFreeMCEntriesCounter);
                TBHelper.Update(tbLeaveMulticast, anxDiag.LeaveMultiCastErrorCounter);

                // Bounded by both array lengths. For example, if a reply holds 3 connections, rows
                // 0 to 2 are updated and rows 3 to 59 keep their earlier snapshots.
                for (int i = 0; i < anxDiag.Connections.Length; i++)
                {
                    if (i >= m_connections.Length)
                        break;
                    m_connections[i].SetConnection(anxDiag.Connections[i]);
                }

                // The rows are updated in place and raise no change notification, so the view is
                // repainted explicitly.
                this.gridView1.Invalidate();
            }
            else if (tabHex.Selected && tabHex.Visible)
            {
                byte[] memory = val[0] as byte[];
                if (memory == null)
                    return;

                // The reply is written at position 0 of the editor memory, not at the current
                // offset.
                m_hexEdit.UpdateMemory(memory, 0, memory.Length, 0);
            }
        }

        /// <summary>
        /// Leaving the hex page ends any pending undo in the editor. The request is rebuilt only
        /// when both the old and the new page are non-null.
        /// </summary>
        protected void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (newPage != tabHex && m_hexEdit != null)
            {
                m_hexEdit.EndUndo();
            }

            if (oldPage == null || newPage == null)
                return;

            qualelia.IDiagnoseProvider provider = ClientOp.MainForm.GetDiagnoseProvider(false);
            if (provider != null)
            {
                try
                {
                    // Cleared first so that replies to the previous tab's request, arriving while
                    // the new one is set up, are dropped.
                    CurrentIoConfigRequestID = -1;
                    ReadMemoryDump(provider);
                    UpdateRequests();
                    CurrentIoConfigRequestID = provider.SetRequests(m_diagRequests, 250);
                }
                catch (Exception )
                { }
            }
        }

        /// <summary>
        /// m_config must have been loaded; this writes only the port number back.
        /// </summary>
        public virtual void SaveData()
        {
            m_config.PortNr = Convert.ToInt32(spPortNr.Value);
        }

        /// <summary>
        /// Expects an AnxInterfaceConfig. A PortNr outside the spinner's 1 to 65535 range makes the
        /// Value setter throw.
        /// </summary>
        public virtual void LoadData(object dataObject, object source)
        {
            m_config = dataObject as AnxInterfaceConfig;
            spPortNr.Value = m_config.PortNr;
        }

        /// <summary>
        /// Moves keyboard focus into the hex editor whenever the hex page gains focus.
        /// </summary>
        private void OnPageGotFocus(object sender, EventArgs e)
        {
            if (tabHex.Selected && m_hexEdit != null)
                m_hexEdit.Focus();
        }

        /// <summary>
        /// Acts only once slot 0 holds a request. It reads the new window at once using that
        /// request's Id, then moves the request's Offset and Size to the editor and registers it
        /// again, so periodic updates follow the scroll position.
        /// </summary>
        private void OnHexEditOffsetChanged(object sender, EventArgs e)
        {
            // update hex edit
            qualelia.IDiagnoseProvider provider = ClientOp.MainForm.GetDiagnoseProvider(false);
            if (provider != null && m_diagRequests != null && m_diagRequests[0] != null)
            {
                CurrentIoConfigRequestID = -1;
                memDump = provider.ReadMemory(m_diagRequests[0].Id, m_hexEdit.Offset, m_hexEdit.Length);
                if (memDump != null)
                    m_hexEdit.UpdateMemoryAt(memDump, 0, memDump.Length, 0, m_hexEdit.Offset);
                m_diagRequests[0].Offset = m_hexEdit.Offset;
                m_diagRequests[0].Size = m_hexEdit.Length;
                
                CurrentIoConfigRequestID = provider.SetRequests(m_diagRequests, 250);
            }
        }

        /// <summary>
        /// Paints the row handle as a right-aligned number, so the first row shows 0. Negative
        /// handles, such as the header, keep default painting.
        /// </summary>
        private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (m_rightAlignFormat == null) {
                m_rightAlignFormat = new StringFormat();
                m_rightAlignFormat.Alignment = StringAlignment.Far;
            }

            // Text is moved 2 pixels down and kept 4 pixels from the right edge.
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, m_rightAlignFormat);
            e.Handled = true;
        }

        private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;

            AnxConnectionInfo info = view.GetRow(e.RowHandle) as AnxConnectionInfo;
            if (info == null)
                return;

            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // Rows that are not connected are drawn grey with "?" in every column, counters
            // included.
            if (!info.Connected)
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.DisplayText = "?";
                return;
            }

            e.Appearance.BackColor = info.Connected ? Color.PaleGreen : Color.Gainsboro;

            // The designer turns off column moving, so visible indexes 0 to 5 follow the AddRange
            // order: source, destination, config ID, message count, multicast errors, length.
            switch (e.Column.VisibleIndex)
            {
                case 0:
                    e.DisplayText = info.SourceAddress;
                    break;
                case 1:
                    e.DisplayText = info.DestAddress;
                    break;
                case 2:
                    e.DisplayText = info.ConfigurationId;
                    break;
                case 3:
                    e.DisplayText = info.ReceiveMessageCounter.ToString();
                    break;
                case 4:
                    e.DisplayText = info.MulticastErrors.ToString();
                    break;
                case 5:
                    e.DisplayText = info.LenReceived.ToString();
                    break;
            }
        }

        private void OnResetClick(object sender, EventArgs e)
        {
            // Changes only the spinner to 47920. SaveData must still run to store the value in the
            // configuration.
            spPortNr.Value = 47920;
        }

        /// <summary>
        /// Needs a provider that also implements IDiagnoseProvider2; otherwise nothing happens. The
        /// port comes from the spinner, not the saved configuration. Exceptions are swallowed, and
        /// the using block restores the cursor.
        /// </summary>
        private void OnAddToFirewallClick(object sender, EventArgs e)
        {
            try
            {
                IDiagnoseProvider2 provider = ClientOp.MainForm.GetDiagnoseProvider(false) as IDiagnoseProvider2;
                if (provider == null)
                    return;

                using (new WaitCursor())
                {
                    string port = NumericUpDownHelper.GetIntValue(spPortNr).ToString();
                    FirewallPortException entry = new FirewallPortException("cytaRio: AN-X-DCSNet", port, true);

                    if (provider.DoCommand(DiagCommandType.AddFirewallException, entry))
                    {
                        MessageBox.Show(ClientOp.MainForm, ResourceStrings.GetString("AddFirewallExceptionOk"), btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(ClientOp.MainForm, ResourceStrings.GetString("AddFirewallExceptionFail"), btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Block size passed to ShowMemory when a dump is shown.
        /// </summary>
        private static readonly int MemoryDumpByteBlockSize = 84480;
    }

    /// <summary>
    /// A grid row around one connection snapshot. When no snapshot is set, or its Connected field
    /// is zero, the counters return 0 and the text properties return "?".
    /// </summary>
    class AnxConnectionInfo
    {
        CAnxDiag.CAnxConnection _anx;

        public AnxConnectionInfo()
        {
        }

        /// <summary>
        /// Passing null makes the row report not connected.
        /// </summary>
        public void SetConnection(CAnxDiag.CAnxConnection anx)
        {
            _anx = anx;
        }

        public bool Connected
        {
            get { return _anx != null && _anx.Connected != 0; }
        }

        public uint ReceiveMessageCounter
        {
            get { return Connected ? _anx.RecMessageCounter : 0; }
        }

        public uint MulticastErrors
        {
            get { return Connected ? _anx.JoinMultiCastErrorCounter : 0; }
        }

        public uint LenReceived
        {
            get { return Connected ? _anx.RecLen : 0; }
        }

        public string SourceAddress
        {
            get { return Connected ? TextHelper.PrintIPAddress(_anx.RecSourceAddr) : "?"; }
        }

        public string DestAddress
        {
            get { return Connected ? TextHelper.PrintIPAddress(_anx.MultiCastIpAddr) : "?"; }
        }

        public string ConfigurationId
        {
            get { return Connected ? _anx.Cfg_Id.ToString() : "?"; }
        }

        /// <summary>
        /// The raw snapshot, possibly null, with no Connected check.
        /// </summary>
        public CAnxDiag.CAnxConnection Connection
        {
            get { return _anx; }
        }
    }
}
