/*
 * Shows diagnostics for one Gcom link in a user control with two tabs: link information with a
 * grouped counter grid, and a hex view of the link hardware's memory. Selecting a node stores the
 * link and rebuilds the grid rows. UpdateGui then reads memory and link information directly and
 * registers a pair of asynchronous requests, keeping their id in diagRequest. OnAsyncResult
 * accepts only replies with that id, copies the memory bytes into the hex view and merges the
 * counters into diagData and gvData. The grid's draw handlers read from those arrays, and counters
 * are ignored until Initialize has filled diagData.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace qualelia.Client
{
	public class GcomInterfaceLinkControl : UserControl, IGcomLink, ISelectableItem
	{
		/// <summary>
		/// Size of the memory window read from the link hardware. It also sizes the hex buffer and
		/// the fallback array used when a read returns null.
		/// </summary>
		static readonly int MAX = IoConfiguration.Doc.CHardwareGcom.MaxDiagMemory;
		/// <summary>
		/// One grid row, bound through the Name, Value and Type field names of the grid columns.
		/// Type is the grouping key, so rows with equal Type appear under one group header.
		/// </summary>
		internal class GcomDiagRow
		{
			private string name;
			private ulong val;
			private UInt16 type;
			public GcomDiagRow(String name, UInt16 type)
			{
				this.name = name;
				this.type = type;
				val = 0;
			}
			public GcomDiagRow() { val = 0; }

			public string Name
			{
				set { name = value; }
				get { return name; }
			}
			public ulong Value
			{
				set { val = value; }
				get { return val; }
			}
			public UInt16 Type
			{
				set { type = value; }
				get { return type; }
			}
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.TextBox tbNdis;
		private System.Windows.Forms.TextBox tbNetworkId;
		private System.Windows.Forms.TextBox tbOpen;
		private System.Windows.Forms.TextBox tbBound;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.TextBox tbActive;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbMasterId;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbLoggerId;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbMode;
		private System.Windows.Forms.Label label11;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl;
		private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
		private Crownwood.DotNetMagic.Controls.TabPage tabHex;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		protected DevExpress.XtraGrid.GridControl diagGridControl;
		protected DevExpress.XtraGrid.Views.Grid.GridView diagGridView;
		protected DevExpress.XtraGrid.Columns.GridColumn colName;
		protected DevExpress.XtraGrid.Columns.GridColumn colValue;
		protected DevExpress.XtraGrid.Columns.GridColumn colType;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbLoggerMAC;

		/// <summary>
		/// Grid data source. Indexes 0 to 11 hold the fixed counters and indexes 12 to 267 hold the
		/// 256 per-message counters. A List raises no change events, so the grid is refreshed
		/// explicitly after each change.
		/// </summary>
		private List<GcomDiagRow> diagData;

		/// <summary>
		/// Id returned by SetRequests. The value -1 means no registered request, so every async
		/// reply is ignored.
		/// </summary>
		private int diagRequest = -1;
		/// <summary>
		/// Slot 0 requests the visible memory range and slot 1 requests the Gcom diagnostics.
		/// UpdateClientEvent reuses slot 0, so it only works after UpdateGui has filled the array.
		/// </summary>
		private qualelia.DiagnoseRequest[] diagRequestStructs = new qualelia.DiagnoseRequest[2];
		private byte[] buffer = new byte[MAX];

		private IoConfiguration.CGcomLink link;
		protected qualelia.Plugins.MemoryEditControl ClientMemoryControl;

		private const UInt16 TypeErrors = 0;
		private const UInt16 TypeSent = 1;
		private const UInt16 TypeReceived = 2;
		private const UInt16 TypeFirstGroup = 3;
		private const UInt16 TypeUngrouped = 259;
		private const UInt16 FirstMessageRow = 12;

		/// <summary>
		/// Per-group message totals, one entry per message group, shown in the group header text.
		/// </summary>
		private ulong[] gvData;
		/// <summary>
		/// Group header captions in Type order: three fixed groups, then one per message group,
		/// then the ungrouped group.
		/// </summary>
		private string[] gvGroupValues;
		private int gvCount;
		/// <summary>
		/// True while no active diagnostics have arrived. The value column then shows "?" in place
		/// of the stale numbers.
		/// </summary>
		private bool inactive = true;
		
		#region UserControl and parent interface
		public GcomInterfaceLinkControl()
		{
			InitializeComponent();
			diagData = new List<GcomDiagRow>();
			diagGridControl.DataSource = diagData;

			// Builds the hex view over buffer. Its refresh and edit events drive UpdateClientEvent
			// and OnWriteMemoryEvent.
			ClientMemoryControl = new qualelia.Plugins.MemoryEditControl();
			ClientMemoryControl.Location = new Point(0, 3);
			ClientMemoryControl.Height = this.tabHex.Height - 6;
			ClientMemoryControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			ClientMemoryControl.CreateGridView(buffer);
			ClientMemoryControl.RefreshMemoryDisplayEvent += new System.EventHandler(this.UpdateClientEvent);
			ClientMemoryControl.EditMemoryEvent += new qualelia.Plugins.ClientWriteMemoryEventHandler(this.OnWriteMemoryEvent);
			this.tabHex.Controls.Add(ClientMemoryControl);
			this.tabHex.Resize += new EventHandler(UpdateClientMemoryControlDimensions);

            this.tabDiag.ImageIndex = 123;
            this.tabHex.ImageIndex = 56;
			this.tabControl.ImageList = IoConfiguration.SignalTreeImageList.List;
			cytaRio.Shared.Gui.Controls.TabControlStyle.Style( tabControl );
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void UpdateClientMemoryControlDimensions(object sender, EventArgs e)
		{
			if (ClientMemoryControl == null) return;
			// Centres the hex view horizontally and keeps a 3-pixel margin above and below.
			ClientMemoryControl.Location = new Point((tabHex.Width - ClientMemoryControl.Width) / 2, 3);
			ClientMemoryControl.Height = this.tabHex.Height - 6;
		}
		#endregion

		#region GUI-Designer generated code
		/// <summary>
		/// Designer layout. The grid has one group level on colType sorted ascending, hidden column
		/// headers and no editing, and its two custom display handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GcomInterfaceLinkControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbNdis = new System.Windows.Forms.TextBox();
            this.tbNetworkId = new System.Windows.Forms.TextBox();
            this.tbOpen = new System.Windows.Forms.TextBox();
            this.tbBound = new System.Windows.Forms.TextBox();
            this.btReset = new System.Windows.Forms.Button();
            this.tbActive = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbMasterId = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbLoggerId = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbMode = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbLoggerMAC = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.diagGridControl = new DevExpress.XtraGrid.GridControl();
            this.diagGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabControl.SuspendLayout();
            this.tabDiag.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diagGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.ReadOnly = true;
            // 
            // tbNdis
            // 
            resources.ApplyResources(this.tbNdis, "tbNdis");
            this.tbNdis.Name = "tbNdis";
            this.tbNdis.ReadOnly = true;
            // 
            // tbNetworkId
            // 
            resources.ApplyResources(this.tbNetworkId, "tbNetworkId");
            this.tbNetworkId.Name = "tbNetworkId";
            this.tbNetworkId.ReadOnly = true;
            // 
            // tbOpen
            // 
            resources.ApplyResources(this.tbOpen, "tbOpen");
            this.tbOpen.Name = "tbOpen";
            this.tbOpen.ReadOnly = true;
            // 
            // tbBound
            // 
            resources.ApplyResources(this.tbBound, "tbBound");
            this.tbBound.Name = "tbBound";
            this.tbBound.ReadOnly = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // tbActive
            // 
            resources.ApplyResources(this.tbActive, "tbActive");
            this.tbActive.Name = "tbActive";
            this.tbActive.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbMasterId
            // 
            resources.ApplyResources(this.tbMasterId, "tbMasterId");
            this.tbMasterId.Name = "tbMasterId";
            this.tbMasterId.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbLoggerId
            // 
            resources.ApplyResources(this.tbLoggerId, "tbLoggerId");
            this.tbLoggerId.Name = "tbLoggerId";
            this.tbLoggerId.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbMode
            // 
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Name = "tbMode";
            this.tbMode.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.PositionTop = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabDiag,
            this.tabHex});
            this.tabControl.TextTips = true;
            // 
            // tabDiag
            // 
            this.tabDiag.Controls.Add(this.groupBox2);
            this.tabDiag.Controls.Add(this.groupBox1);
            this.tabDiag.Controls.Add(this.groupBox3);
            this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDiag, "tabDiag");
            this.tabDiag.Name = "tabDiag";
            this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.tbLoggerMAC);
            this.groupBox2.Controls.Add(this.tbLoggerId);
            this.groupBox2.Controls.Add(this.tbMode);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbMasterId);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.tbNetworkId);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbLoggerMAC
            // 
            resources.ApplyResources(this.tbLoggerMAC, "tbLoggerMAC");
            this.tbLoggerMAC.Name = "tbLoggerMAC";
            this.tbLoggerMAC.ReadOnly = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbActive);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbBound);
            this.groupBox1.Controls.Add(this.tbOpen);
            this.groupBox1.Controls.Add(this.tbNdis);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.diagGridControl);
            this.groupBox3.Controls.Add(this.btReset);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // diagGridControl
            // 
            resources.ApplyResources(this.diagGridControl, "diagGridControl");
            // 
            // diagGridControl.EmbeddedNavigator
            // 
                          this.diagGridControl.EmbeddedNavigator.Name = IOManagerResources.gcomDiagGridEmbeddedNavigator;
            this.diagGridControl.MainView = this.diagGridView;
            this.diagGridControl.Name = "diagGridControl";
            this.diagGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.diagGridView});
            // 
            // diagGridView
            // 
            this.diagGridView.Appearance.Row.BackColor = System.Drawing.Color.Gainsboro;
            this.diagGridView.Appearance.Row.Options.UseBackColor = true;
            this.diagGridView.Appearance.Row.Options.UseTextOptions = true;
            this.diagGridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.diagGridView.ColumnPanelRowHeight = 40;
            this.diagGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colValue,
            this.colType});
            this.diagGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.diagGridView.GridControl = this.diagGridControl;
            this.diagGridView.GroupCount = 1;
            resources.ApplyResources(this.diagGridView, "diagGridView");
            this.diagGridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.diagGridView.IndicatorWidth = 24;
            this.diagGridView.Name = "diagGridView";
            this.diagGridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.diagGridView.OptionsBehavior.AutoPopulateColumns = false;
            this.diagGridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.diagGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.diagGridView.OptionsBehavior.Editable = false;
            this.diagGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.diagGridView.OptionsCustomization.AllowColumnMoving = false;
            this.diagGridView.OptionsCustomization.AllowFilter = false;
            this.diagGridView.OptionsCustomization.AllowSort = false;
            this.diagGridView.OptionsDetail.AllowZoomDetail = false;
            this.diagGridView.OptionsDetail.EnableMasterViewMode = false;
            this.diagGridView.OptionsMenu.EnableColumnMenu = false;
            this.diagGridView.OptionsMenu.EnableFooterMenu = false;
            this.diagGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.diagGridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.diagGridView.OptionsNavigation.UseTabKey = false;
            this.diagGridView.OptionsPrint.AutoWidth = false;
            this.diagGridView.OptionsPrint.ExpandAllGroups = false;
            this.diagGridView.OptionsPrint.PrintFooter = false;
            this.diagGridView.OptionsPrint.PrintGroupFooter = false;
            this.diagGridView.OptionsPrint.PrintHeader = false;
            this.diagGridView.OptionsPrint.PrintHorzLines = false;
            this.diagGridView.OptionsPrint.PrintVertLines = false;
            this.diagGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.diagGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.diagGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.diagGridView.OptionsView.ShowColumnHeaders = false;
            this.diagGridView.OptionsView.ShowDetailButtons = false;
            this.diagGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.diagGridView.OptionsView.ShowGroupPanel = false;
            this.diagGridView.OptionsView.ShowIndicator = false;
            this.diagGridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.diagGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colType, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.diagGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnGridCellCustomDraw);
            this.diagGridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.GridView_CustomColumnDisplayText);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.FixedWidth = true;
            this.colValue.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colType
            // 
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowEdit = false;
            this.colType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            resources.ApplyResources(this.colType, "colType");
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
            // GcomInterfaceLinkControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "GcomInterfaceLinkControl";
            this.tabControl.ResumeLayout(false);
            this.tabDiag.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.diagGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagGridView)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region IGcomLink
		/// <summary>
		/// Shows the Gcom link data in all the controls.
		/// </summary>
		public void UpdateGui(qualelia.IDiagnoseProvider prov)
		{
			// Until a link is selected, nothing can be asked.
			if (link == null || prov == null) return;
			// Any failure, including a provider that does not implement IDiagnoseProvider3, is
			// swallowed. The remaining steps of this refresh are then skipped.
			try
			{
				int askHardwareId = link.Hardware.Id;
				byte[] result = prov.ReadMemory(askHardwareId, 0, MAX);
                // Shows zeros when the read yields nothing.
                if (result == null) result = new byte[MAX];
				ClientMemoryControl.CopyFromRead(result, ClientMemoryControl.DisplayStart, MAX);

                object res = (prov as qualelia.IDiagnoseProvider3).DoCommandEx(qualelia.DiagCommandType.GetInfoGcomLink, link.Hardware.LinkNr);
                IoConfiguration.CGcomLinkInfo linkinfo = res as IoConfiguration.CGcomLinkInfo;
                // Without link information, every field shows "?" and the active box turns red.
                if (linkinfo == null)
                {
                    tbActive.Text = "?";
                    qualelia.Utility.TBHelper.UpdateBackColor(tbActive, Color.Red);
                    tbName.Text = "?";
                    tbNdis.Text = "?";
                    tbMode.Text = "?";
                    tbNetworkId.Text = "?";
                    tbMasterId.Text = "?";
                    tbLoggerId.Text = "?";
                    tbLoggerMAC.Text = "?";
                }
                else
                {
                    tbActive.Text = linkinfo.Active ? "1" : "0";
                    qualelia.Utility.TBHelper.UpdateBackColor(tbActive, linkinfo.Active ? Color.LimeGreen : Color.Red);
                    tbName.Text = linkinfo.Name;
                    tbNdis.Text = linkinfo.NdisName;
                    // Mode 1 is shown as Active and any other value as Passive.
                    tbMode.Text = LORDERELRes.GetString(linkinfo.Mode == 1 ? "Active" : "Passive");
                    tbNetworkId.Text = linkinfo.NetID.ToString();
                    tbMasterId.Text = linkinfo.MasterNodeID.ToString();
                    tbLoggerId.Text = linkinfo.LoggerNodeID.ToString();
                    tbLoggerMAC.Text = linkinfo.LoggerNodeMAC;
                }

				// Replaces both requests with the hex view's current window and the link number.
				// The id returned here is what OnAsyncResult later matches against.
				diagRequestStructs[0] = new qualelia.DiagnoseRequest();
				diagRequestStructs[0].RequestType = qualelia.DiagnoseRequestType.ReadMemory;
				diagRequestStructs[0].Id = askHardwareId;
				diagRequestStructs[0].Offset = ClientMemoryControl.DisplayStart;
				diagRequestStructs[0].Size = ClientMemoryControl.DisplayLength;
				diagRequestStructs[1] = new qualelia.DiagnoseRequest();
                diagRequestStructs[1].RequestType = qualelia.DiagnoseRequestType.GcomGetException;
				diagRequestStructs[1].Id = link.Hardware.LinkNr;
				diagRequestStructs[1].Offset = 0;
				diagRequestStructs[1].Size = 0; 
				diagRequest = prov.SetRequests(diagRequestStructs, 250);
			}
			catch (Exception)
			{
			}
		}

		public void OnAsyncResult(string hostname, int request, Object[] msgs)
		{
			// Replies to an older or foreign request are dropped. This includes replies arriving
			// while UpdateClientEvent has diagRequest set to -1.
			if (request != diagRequest)
				return; //not for me

			// msgs[0] is taken as the memory bytes and msgs[1] as the diagnostics, matching the
			// order of the requests in diagRequestStructs.
			byte[] buf = msgs[0] as byte[];
			if (buf == null) buf = buffer;
			ClientMemoryControl.CopyFromRead(buf, 0, buf.Length, 0);

            qualelia.Driver.CGcomDiag exc = msgs[1] as qualelia.Driver.CGcomDiag;
			if (UpdateDiagData(exc))
			{
				// Message groups have group row handles -4, -5 and so on, one per group.
				// Refreshing them redraws their headers with the new totals from gvData.
				diagGridView.InvalidateRows();
				for (int i = 0; i < gvCount; i++)
					diagGridView.RefreshRow(-4 - i);
			}
		}
		#endregion

		public void OnNodeSelected()
		{
		}

		public void OnNodeSelected(object item, object explorer)
		{
			// A non-link item leaves link null, which the other handlers then use.
			link = item as IoConfiguration.CGcomLink;
			IoConfiguration.Doc doc = (explorer as ExplorerForm).Document as IoConfiguration.Doc;
			// Rebuilds the grid from the message groups configured for this link's device.
			if (doc != null)
				Initialize(QUALELIAHelpers.GetNrOfGcom(doc.CurrentConfig.IOSlaveInfos.Descriptors, link.Device));
		}

		private void OnRefreshClick(object sender, EventArgs e)
		{
            // Uses the provider from IOManagerMap, not the one passed to UpdateGui. The command is
            // sent only if that provider supports DoCommandEx.
            qualelia.IDiagnoseProvider3 p = qualelia.Maps.IOManagerMap.ape.GetDiagProvider(false) as qualelia.IDiagnoseProvider3;
            if(p == null)
                return;

            qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest();
            req.RequestType = qualelia.DiagnoseRequestType.GcomGetException;
            req.Id = link.Hardware.LinkNr;
            req.Offset = 1;
            p.DoCommandEx(qualelia.DiagCommandType.SetValueGcomLink, req);
        }

		/// <summary>
		/// Runs when the hex view changes its window. It reads the new range directly, then
		/// re-registers the requests for that range.
		/// </summary>
		void UpdateClientEvent(object sender, EventArgs e)
		{
			qualelia.IDiagnoseProvider prov = qualelia.Maps.IOManagerMap.ape.GetDiagProvider(false);
			if (prov != null && diagRequestStructs != null && diagRequestStructs[0] != null)
			{
				// Blocks async replies for the old range while the new range is read and
				// registered.
				diagRequest = -1;
								
				byte[] newresult = prov.ReadMemory(diagRequestStructs[0].Id, ClientMemoryControl.DisplayStart, ClientMemoryControl.DisplayLength);
				if (newresult != null)
					ClientMemoryControl.CopyFromRead(newresult, 0, newresult.Length, 0, ClientMemoryControl.DisplayStart);
				diagRequestStructs[0].Offset = ClientMemoryControl.DisplayStart;
				diagRequestStructs[0].Size = ClientMemoryControl.DisplayLength;
				diagRequest = prov.SetRequests(diagRequestStructs, 250);
			}
		}

		void OnWriteMemoryEvent(int address, byte[] buffer)
		{
			qualelia.IDiagnoseProvider prov = qualelia.Maps.IOManagerMap.ape.GetDiagProvider(false);
			// Writes the edited bytes to the selected link's hardware at the given address. Empty
			// edits are skipped.
			if (prov != null && buffer != null && buffer.Length != 0)
			{
				int askHardwareId = link.Hardware.Id;
				prov.WriteMemory(askHardwareId, address, buffer);
			}
		}

		/// <summary>
		/// Each element of diagidx lists the message addresses in one group. Group i gets Type 3+i,
		/// and addresses in no group get Type 259.
		/// </summary>
		void Initialize(byte[][] diagidx)
		{
			diagData.Clear();

			// The Types 0, 1 and 2 place these twelve rows under the Errors, Sent and Received
			// headers. UpdateDiagData relies on this exact order.
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("SeqError"), 0));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("Retransmissions"), 0));
			diagData.Add(new GcomDiagRow("ACK", 1));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("IAmHere"), 1));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("Total"), 2));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("Dropped"), 2));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("GcomData"), 2));
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("IAmHere"), 2));
			diagData.Add(new GcomDiagRow("ACK", 2));
			diagData.Add(new GcomDiagRow("INIT_R", 2)); 
			diagData.Add(new GcomDiagRow("INIT_S", 2)); 
			diagData.Add(new GcomDiagRow(LORDERELRes.GetString("OtherData"), 2));

			UInt16[] tmp = new UInt16[256];
			for (int i = 0; i < tmp.Length; i++)
				tmp[i] = 259;
			gvCount = diagidx.Length;
			UInt16 count = 3;
			for (int i = 0; i < gvCount; i++)
			{
				// Each address must be below 256, or the assignment throws. An address listed in
				// two groups keeps the later group. For example, diagidx {{5,7},{9}} gives
				// tmp[5]=3, tmp[7]=3, tmp[9]=4, and every other entry stays 259.
				foreach (int iaddr in diagidx[i])
					tmp[iaddr] = count;
				count++;
			}

			for (int i = 0; i < tmp.Length; i++)
				diagData.Add(new GcomDiagRow(i.ToString(), tmp[i]));

			// The captions are indexed like group row handles: for 2 groups the array is Errors,
			// Sent, Received, group 0, group 1, Ungrouped, which is six entries.
			gvGroupValues = new string[4 + gvCount];
			gvGroupValues[0] = LORDERELRes.GetString("Errors");
			gvGroupValues[1] = LORDERELRes.GetString("SentMsgs");
			gvGroupValues[2] = LORDERELRes.GetString("RcvdMsgs");
			gvData = new ulong[gvCount];
			for (int i = 0; i < gvCount; i++)
			{
				gvData[i] = 0;
				gvGroupValues[3 + i] = LORDERELRes.GetString("GroupMsgs", i);
			}
			gvGroupValues[3 + gvCount] = LORDERELRes.GetString("UngroupMsgs");

			diagGridView.RefreshData();
		}

		bool UpdateDiagData(qualelia.Driver.CGcomDiag diag)
		{
			// Returns true when the grid needs repainting. Before Initialize nothing can be
			// stored.
			if (diagData.Count == 0) return false;
			if (diag == null || diag.IsActive == false)
			{
				qualelia.Utility.TBHelper.Update(tbOpen, "");
				qualelia.Utility.TBHelper.Update(tbBound, "");
				// Only the first inactive reply after active data returns true, so the values
				// switch to "?" once rather than on every reply.
				if (inactive == false)
				{
					inactive = true;
					return true;	//due to inactive, reset gridview
				}
				return false;
			}
			qualelia.Utility.TBHelper.Update(tbOpen, diag.IsOpen ? "1" : "0");
			qualelia.Utility.TBHelper.Update(tbBound, diag.IsBound ? "1" : "0");
			inactive = false;
			bool changed = false;
            //from 0
            if (diagData[0].Value != diag.RecSeqErrors)
            {
                diagData[0].Value = diag.RecSeqErrors;
                changed = true;
            }
            if (diagData[1].Value != diag.RecRetransmissionCounter)
            {
                diagData[1].Value = diag.RecRetransmissionCounter;
                changed = true;
            }
			//from 2
			if (diagData[2].Value != diag.SendCounterAck)
			{
				diagData[2].Value = diag.SendCounterAck;
				changed = true;
			}
			if (diagData[3].Value != diag.SendCounterIAmHere)
			{
				diagData[3].Value = diag.SendCounterIAmHere;
				changed = true;
			}
			//from 4
			if (diagData[4].Value != diag.Received)
			{
				diagData[4].Value = diag.Received;
				changed = true;
			}
			if (diagData[5].Value != diag.Dropped)
			{
				diagData[5].Value = diag.Dropped;
				changed = true;
			}
			if (diagData[6].Value != diag.GCOMOwnMacMessageCounter)
			{
				diagData[6].Value = diag.GCOMOwnMacMessageCounter;
				changed = true;
			}
			if (diagData[7].Value != diag.GCOMIAmHereMessageCounter)
			{
				diagData[7].Value = diag.GCOMIAmHereMessageCounter;
				changed = true;
			}
			if (diagData[8].Value != diag.AckReceiveCounter)
			{
				diagData[8].Value = diag.AckReceiveCounter;
				changed = true;
			}
			if (diagData[9].Value != diag.INIT_RReceiveCounter)
			{
				diagData[9].Value = diag.INIT_RReceiveCounter;
				changed = true;
			}
			
			if (diagData[10].Value != diag.INIT_SReceiveCounter)
			{
				diagData[10].Value = diag.INIT_SReceiveCounter;
				changed = true;
			}
			//from 11
			if (diagData[11].Value != diag.GCOMNotOwnMacMessageCounter)
			{
				diagData[11].Value = diag.GCOMNotOwnMacMessageCounter;
				changed = true;
			}
			// Message counter i goes to row 12+i, so this array can hold at most 256 entries.
			for (int i = 0; i < diag.GCOMMessageCounter.Length; i++)
			{
				if (diagData[i + 12].Value != diag.GCOMMessageCounter[i])
				{
					diagData[i + 12].Value = diag.GCOMMessageCounter[i];
					changed = true;
				}
			}
			// GCOMGroupCounter needs at least gvCount entries, one per configured group.
			for (int i = 0; i < gvCount; i++)
			{
				if (gvData[i] != diag.GCOMGroupCounter[i])
				{
					gvData[i] = diag.GCOMGroupCounter[i];
					changed = true;
				}
			}
			
			return changed;
		}

		void OnGridCellCustomDraw(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			int i = e.RowHandle;
			if (view.IsDataRow(i))
			{
				// The row handle is turned into a diagData index because grouping reorders the
				// visible rows.
				i = view.GetDataSourceRowIndex(i);
				ulong u = diagData[i].Value;
				if (e.Column == colValue)
				{
					if (inactive)
						e.DisplayText = "?";
					else
						e.DisplayText = u.ToString();
				}
				// Message rows with a nonzero count are highlighted, and the other rows keep the
				// default row colour.
				if (i >= 12 && u > 0)
					e.Appearance.BackColor = Color.PaleGreen;
				else
					e.Appearance.BackColor = Color.Gainsboro;
			}
		}

		void GridView_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column == colType)
			{
				// Only applies while colType is a grouping column.
				if (e.Column.GroupIndex < 0)
					return;
				if (e.IsForGroupRow)
				{
					int i = e.GroupRowHandle;
					// A group row handle -n becomes caption index n-1. For example, handle -5
					// gives i=4, the second message group, shown with the total in gvData[1].
					// Indexes 0 to 2 and the last index show the caption alone.
					i = Math.Abs(i) - 1;
					if (i >= 3 && i <= 2 + gvCount)
						e.DisplayText = string.Format("{0}: {1}", gvGroupValues[i], gvData[i - 3]);
					else
						e.DisplayText = gvGroupValues[i];
				}
			}
		}

	}
}
