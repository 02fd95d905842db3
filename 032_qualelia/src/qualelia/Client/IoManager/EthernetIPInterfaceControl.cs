/*
 * Hosts the EtherNetIP module page, which has two tabs: one with the multicast address, the TTL
 * and a grid of per-connection diagnostics, and one hex view of module memory. ConfigChanged
 * copies the module config into the controls, and UpdateConfig writes it back. Diagnostics arrive
 * by polling: SetupDiag or a tab switch builds one request that matches the selected tab,
 * registers it with the provider and keeps the returned id. UpdateDiag accepts only callbacks that
 * carry that id. Custom draw handlers render the grid rows, and double-clicking a row jumps the
 * hex view to that row's 1024-byte slice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Driver;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// UserControl for EthernetIP configuration.
    /// </summary>
    partial class EthernetIPInterfaceControl : UserControl, INotifyConfigChange, IDiagnoseUpdate
    {
        private System.ComponentModel.IContainer components;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceIP;
        private DevExpress.XtraGrid.Columns.GridColumn colMsgCount;
        private DevExpress.XtraGrid.Columns.GridColumn colSeqError;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private System.Windows.Forms.TextBox unkownConnectionIDTextBox;
        private System.Windows.Forms.TextBox invalidMessageFormatTextBox;
        private System.Windows.Forms.TextBox invalidLengthTextBox;
        private System.Windows.Forms.ToolTip toolTip;
        private DevExpress.XtraGrid.Columns.GridColumn colSendMsg;
        private System.Windows.Forms.Button btOpenLog;
        private System.Windows.Forms.TextBox textBoxMulticast;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownTTL;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraGrid.Columns.GridColumn colModule;
        private DevExpress.XtraGrid.Columns.GridColumn colMulticastJoinErrors;
        private Crownwood.DotNetMagic.Controls.TabPage tabHex;

        /// <summary>
        /// Set by ConfigChanged. SetupDiag returns early while it is null, but UpdateConfig and
        /// WriteToMemory read it directly.
        /// </summary>
        protected IOModuleConfig iomoduleconfig;
        /// <summary>
        /// Id of the request currently registered with the provider. While it is -1, UpdateDiag
        /// drops every callback.
        /// </summary>
        private int updateDiagID = -1;
        /// <summary>
        /// Holds exactly one request, which SetDiagRequests rebuilds for the selected tab. Its
        /// element stays null until that first happens.
        /// </summary>
        private DiagnoseRequest[] diagRequest = new DiagnoseRequest[1];
        private byte[] m_buffer = new byte[1024];
        /// <summary>
        /// Byte limit of the hex view, kept at the row count times 1024. The initial 65536 matches
        /// the initial 64 rows.
        /// </summary>
        private int m_size = 65536;
        protected HexEthernetIPControl m_hexControl;
        /// <summary>
        /// Grid data source with at least 64 rows. It is replaced by a new array, not resized, when
        /// the diag reports more connections.
        /// </summary>
        private EthernetIPConnectionInfo[] m_connData;
        /// <summary>
        /// Right-aligned format for row numbers. It is created on the first draw and then reused.
        /// </summary>
        private StringFormat sf;
        private EthernetIPConnectionToolTip connectionToolTip = new EthernetIPConnectionToolTip();

        public EthernetIPInterfaceControl()
        {
            InitializeComponent();
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabConn.ImageIndex = 83;
            tabHex.ImageIndex = 56;
            m_hexControl = new HexEthernetIPControl();
            // Caps the hex view's height so it stays 20 pixels shorter than its tab page.
            m_hexControl.Height = Math.Min(m_hexControl.Height, tabHex.Height - 20);

            m_hexControl.Location = new Point(95, 10);
            m_hexControl.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom);
            m_hexControl.SetBuffer(m_buffer);
            // MemoryChanged triggers a fresh read and re-registers the memory request.
            // MemoryToWrite sends the user's edits to the module.
            m_hexControl.MemoryChanged += new EventHandler(LoadDataFromMemory);
            m_hexControl.MemoryToWrite += new HexEthernetIPControl.DataWriter(WriteToMemory);
            tabHex.Controls.Add(m_hexControl);
            this.tabControl1.PageGotFocus += new EventHandler(tabControl1_PageGotFocus);

            // Starts with 64 empty rows so the grid has content before the first diag arrives.
            // Each empty row paints grey with "?".
            m_connData = new EthernetIPConnectionInfo[64];
            for (int i = 0; i < m_connData.Length; ++i)
                m_connData[i] = new EthernetIPConnectionInfo();

            foreach (GridColumn si in gridView1.Columns)
            {
                // The resource captions contain a literal backslash-r-backslash-n. Replacing it
                // with a real line break lets headers span two lines in the 40-pixel column panel.
                si.Caption = si.Caption.Replace(@"\r\n", "\r\n");
            }
            gridControl1.DataSource = m_connData;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Notable settings: the TTL spinner is limited to 1..255, and the grid
        /// is not editable, sortable, filterable or movable. Grid columns bind by FieldName to
        /// EthernetIPConnectionInfo properties. Event handlers are wired here for tab changes, cell
        /// and indicator drawing, mouse move, double-click and the log button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthernetIPInterfaceControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
            this.numericUpDownTTL = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxMulticast = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btOpenLog = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colModule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceIP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMsgCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSendMsg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeqError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.unkownConnectionIDTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.invalidMessageFormatTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.invalidLengthTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.colMulticastJoinErrors = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabControl1.SuspendLayout();
            this.tabConn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTTL)).BeginInit();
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
            this.tabControl1.Style = VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConn,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.TabSelectionChanged);
            // 
            // tabConn
            // 
            this.tabConn.Controls.Add(this.numericUpDownTTL);
            this.tabConn.Controls.Add(this.label5);
            this.tabConn.Controls.Add(this.textBoxMulticast);
            this.tabConn.Controls.Add(this.label4);
            this.tabConn.Controls.Add(this.btOpenLog);
            this.tabConn.Controls.Add(this.gridControl1);
            this.tabConn.Controls.Add(this.unkownConnectionIDTextBox);
            this.tabConn.Controls.Add(this.label3);
            this.tabConn.Controls.Add(this.invalidMessageFormatTextBox);
            this.tabConn.Controls.Add(this.label2);
            this.tabConn.Controls.Add(this.invalidLengthTextBox);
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
            // numericUpDownTTL
            // 
            resources.ApplyResources(this.numericUpDownTTL, "spTtl");
            this.numericUpDownTTL.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownTTL.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTTL.Name = "spTtl";
            this.numericUpDownTTL.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxMulticast
            // 
            resources.ApplyResources(this.textBoxMulticast, "tbMulticastAddress");
            this.textBoxMulticast.Name = "tbMulticastAddress";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btOpenLog
            // 
            resources.ApplyResources(this.btOpenLog, "btOpenLog");
            this.btOpenLog.Name = "btOpenLog";
            this.btOpenLog.Click += new System.EventHandler(this.btOpenLog_Click);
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
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colModule,
            this.colSourceIP,
            this.colMsgCount,
            this.colSendMsg,
            this.colSeqError,
            this.colLength,
            this.colMulticastJoinErrors});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 24;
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
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseMove);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // colModule
            // 
            resources.ApplyResources(this.colModule, "colModule");
            this.colModule.FieldName = "Module";
            this.colModule.Name = "colModule";
            // 
            // colSourceIP
            // 
            resources.ApplyResources(this.colSourceIP, "colSourceIP");
            this.colSourceIP.FieldName = "SourceIPAddress";
            this.colSourceIP.Name = "colSourceIP";
            // 
            // colMsgCount
            // 
            resources.ApplyResources(this.colMsgCount, "colMsgCount");
            this.colMsgCount.FieldName = "ReceiveMessageCounter";
            this.colMsgCount.Name = "colMsgCount";
            // 
            // colSendMsg
            // 
            resources.ApplyResources(this.colSendMsg, "colSendMsg");
            this.colSendMsg.FieldName = "SendMessageCounter";
            this.colSendMsg.Name = "colSendMsg";
            // 
            // colSeqError
            // 
            resources.ApplyResources(this.colSeqError, "colSeqError");
            this.colSeqError.FieldName = "SeqErrorCounter";
            this.colSeqError.Name = "colSeqError";
            // 
            // colLength
            // 
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.FieldName = "LenReceived";
            this.colLength.Name = "colLength";
            // 
            // unkownConnectionIDTextBox
            // 
            resources.ApplyResources(this.unkownConnectionIDTextBox, "tbUnknownID");
            this.unkownConnectionIDTextBox.Name = "tbUnknownID";
            this.unkownConnectionIDTextBox.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // invalidMessageFormatTextBox
            // 
            resources.ApplyResources(this.invalidMessageFormatTextBox, "tbInvalidFormat");
            this.invalidMessageFormatTextBox.Name = "tbInvalidFormat";
            this.invalidMessageFormatTextBox.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // invalidLengthTextBox
            // 
            resources.ApplyResources(this.invalidLengthTextBox, "tbInvalidLength");
            this.invalidLengthTextBox.Name = "tbInvalidLength";
            this.invalidLengthTextBox.ReadOnly = true;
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
            // colMulticastJoinErrors
            // 
            resources.ApplyResources(this.colMulticastJoinErrors, "colMulticastJoinErrors");
            this.colMulticastJoinErrors.FieldName = "JoinMultiCastErrorCounter";
            this.colMulticastJoinErrors.Name = "colMulticastJoinErrors";
            // 
            // EthernetIPInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "EthernetIPInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConn.ResumeLayout(false);
            this.tabConn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTTL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #region IDiagnoseUpdate Members

        /// <summary>
        /// Set up diag request to get diag data.
        /// </summary>
        /// <param name="provider">Provider of diag data, invokes callback when data is retrieved. Can be null.</param>
        public void SetupDiag(IDiagnoseProvider provider)
        {
            // Nothing can be polled without both a module config and a provider.
            if (iomoduleconfig == null || provider == null)
                return;

            try
            {
                // Does nothing unless the hex tab is selected.
                LoadDataFromMemory(provider);
                SetDiagRequests();
                // UpdateDiag accepts only the id returned here. Any exception in this block is
                // discarded, and the previous id stays in place.
                updateDiagID = provider.SetRequests(diagRequest, 250);
            }
            catch (Exception /*ex*/)
            {
            }
        }
        /// <summary>
        /// Fills the hex view once, directly, outside the polling cycle. When a buffer comes back,
        /// it is passed with m_size as the view's limit; otherwise the null buffer is passed on.
        /// </summary>
        private void LoadDataFromMemory(IDiagnoseProvider provider)
        {
            if (!tabHex.Selected)
                return;

            m_buffer = provider.ReadMemory((int)iomoduleconfig.ip, m_hexControl.Offset, m_hexControl.Size);
            if (m_buffer != null)
                m_hexControl.SetBuffer(m_buffer, m_hexControl.Offset, m_size);
            else
                m_hexControl.SetBuffer(m_buffer);
        }

        /// <summary>
        /// If neither tab is selected, the previous request is left as it is.
        /// </summary>
        private void SetDiagRequests()
        {

            // The config's ip value, cast to int, is the Id for both kinds of request.
            int id = (int)iomoduleconfig.ip;
            if (tabConn.Selected)
            {
                diagRequest[0] = new DiagnoseRequest();
                diagRequest[0].RequestType = DiagnoseRequestType.EtherNetIP;
                diagRequest[0].Id = id;
            }
            else if (tabHex.Selected)
            {
                diagRequest[0] = new DiagnoseRequest();
                diagRequest[0].RequestType = DiagnoseRequestType.Memory;
                diagRequest[0].Id = id;
                // A memory request carries the hex view's current Offset and Size, so polling
                // follows the view's window.
                diagRequest[0].Offset = m_hexControl.Offset;
                diagRequest[0].Size = m_hexControl.Size;
            }
        }

        /// <summary>
        /// Assign diag data.
        /// </summary>
        /// <param name="module">ID of the module.</param>
        /// <param name="requestId">Diag request that triggered this callback.</param>
        /// <param name="diag">Diagnostic data of component.</param>
        public void UpdateDiag(string module, int requestId, object[] diag)
        {
            // Ignores replies to requests that have since been replaced, such as those still in
            // flight after a tab switch.
            if (requestId != updateDiagID)
                return;
            // The payload depends on the tab. The connection tab expects a CEthernetIPDiag in
            // diag[0]; the hex tab expects a byte array.
            if (tabConn.Selected && tabConn.Visible)
            {
                CEthernetIPDiag ethernetIPDiag = diag[0] as CEthernetIPDiag;

                if (ethernetIPDiag == null)
                    return;

                qualelia.Utility.TBHelper.Update(invalidMessageFormatTextBox, ethernetIPDiag.InvalidMessageFormatCounter);
                qualelia.Utility.TBHelper.Update(invalidLengthTextBox, ethernetIPDiag.InvalidLengthCounter);
                qualelia.Utility.TBHelper.Update(unkownConnectionIDTextBox, ethernetIPDiag.UnknownConnectionIDCounter);
                // The row count never drops below 64. For example, 10 connections keep 64 rows,
                // while 80 connections give 80 rows and a hex limit of 80 * 1024 = 81920 bytes.
                int newSize = Math.Max(ethernetIPDiag.ConnectionDiag.Length, 64);
                if (newSize != m_connData.Length)
                {
                    m_connData = new EthernetIPConnectionInfo[newSize];
                    for (int i = 0; i < m_connData.Length; ++i)
                        m_connData[i] = new EthernetIPConnectionInfo();
                    // The grid holds the old array instance, so the new array has to be bound
                    // again.
                    gridControl1.DataSource = m_connData;
                    m_size = newSize * 1024;
                    m_hexControl.SetLimit(m_size);
                }

                // Rows past the diag length are reset to empty rows.
                for (int i = 0; i < ethernetIPDiag.ConnectionDiag.Length; ++i)
                {
                    // Existing wrappers are updated in place, so the grid keeps binding to the
                    // same objects.
                    m_connData[i].UpdateInfo(ethernetIPDiag.ConnectionDiag[i]);
                }
                // The fresh wrappers have no record, so they paint grey with "?" placeholders.
                for (int i = ethernetIPDiag.ConnectionDiag.Length; i < m_connData.Length; ++i)
                    m_connData[i] = new EthernetIPConnectionInfo();
                // The wrappers change without notifying the grid, so a repaint is forced here.
                gridView1.Invalidate();
            }
            else if (tabHex.Selected && tabHex.Visible)
            {
                byte[] bytes = diag[0] as byte[];
                if (bytes == null)
                    return;
                // Polled memory replaces the whole view buffer, starting at position 0.
                m_hexControl.SetBuffer(bytes, 0, bytes.Length, 0);
            }
        }

        /// <summary>
        /// Callback for tab selecion change.
        /// Loads hex view.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="oldPage"></param>
        /// <param name="newPage"></param>
        protected void TabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl source, Crownwood.DotNetMagic.Controls.TabPage oldPage,
                                           Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Hex monitoring stops whenever any page other than the hex tab is selected, even when
            // the null check below returns.
            if (newPage != tabHex && m_hexControl != null)
                m_hexControl.StopMonitor();
            if (oldPage == null || newPage == null)
                return;

            IDiagnoseProvider provider = IoManagerPlugin.Instance.GetDiagProvider(false);
            if (provider != null)
            {
                try
                {
                    // Clearing the id first makes UpdateDiag ignore replies to the old tab's
                    // request while the new request is registered.
                    updateDiagID = -1;
                    LoadDataFromMemory(provider);
                    SetDiagRequests();
                    updateDiagID = provider.SetRequests(diagRequest, 250);
                }
                catch (Exception /*ex*/)
                {
                }
            }


        }
        #endregion

        #region INotifyConfigChange Members

        /// <summary>
        /// Update iomodule with control data.
        /// </summary>
        public virtual void UpdateConfig()
        {
            // Parses the multicast text back into the config, passing the current ip value along
            // with it. The spinner value is then stored as the TTL.
            iomoduleconfig.ip = qualelia.Utility.TextHelper.ParseIPAddress(textBoxMulticast.Text, iomoduleconfig.ip);
            iomoduleconfig.ttl = Convert.ToInt32(numericUpDownTTL.Value);
        }

        /// <summary>
        /// Copy data from config to control.
        /// </summary>
        /// <param name="obj">iomodule to take values from.</param>
        public virtual void ConfigChanged(object obj, object docking)
        {
            // Any argument that is not an IOModuleConfig leaves the field null. The docking
            // argument is not used.
            iomoduleconfig = obj as IOModuleConfig;


            textBoxMulticast.Text = qualelia.Utility.TextHelper.PrintIPAddress(iomoduleconfig.ip);
            // The stored TTL must lie within the spinner's 1..255 range for this assignment to be
            // accepted.
            numericUpDownTTL.Value = iomoduleconfig.ttl;
        }

        #endregion

        /// <summary>
        /// Callback for control focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_PageGotFocus(object sender, EventArgs e)
        {
            // Moves keyboard focus into the hex view when its page gains focus.
            if (tabHex.Selected && m_hexControl != null)
                m_hexControl.Focus();

        }

        /// <summary>
        /// Load data for m_hexControl.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadDataFromMemory(object sender, System.EventArgs e)
        {
            // Runs when the hex view raises MemoryChanged. It needs a request that SetDiagRequests
            // has already built. It reads the new window immediately, updates the stored request's
            // Offset and Size, and re-registers the request so polling follows the view.
            IDiagnoseProvider provider = IoManagerPlugin.Instance.GetDiagProvider(false);
            if (provider != null && diagRequest != null && diagRequest[0] != null)
            {
                // Clears the id so that replies for the old window are ignored during the fresh
                // read.
                updateDiagID = -1;
                m_buffer = provider.ReadMemory(diagRequest[0].Id, m_hexControl.Offset, m_hexControl.Size);
                if (m_buffer != null)
                    m_hexControl.SetBuffer(m_buffer, 0, m_buffer.Length, 0, m_hexControl.Offset);

                diagRequest[0].Offset = m_hexControl.Offset;
                diagRequest[0].Size = m_hexControl.Size;
                updateDiagID = provider.SetRequests(diagRequest, 250);
            }
        }

        /// <summary>
        /// Runs when the hex view raises MemoryToWrite and sends the edited bytes at pos to the
        /// module named by the config's ip. A null or empty edit, or a missing provider, is
        /// ignored.
        /// </summary>
        private void WriteToMemory(int pos, byte[] bytes)
        {
            IDiagnoseProvider provider = IoManagerPlugin.Instance.GetDiagProvider(false);
            if (provider != null)
            {
                if (bytes != null && bytes.Length > 0)
                {
                    int address = (int)iomoduleconfig.ip;
                    provider.WriteMemory(address, pos, bytes);
                }
            }
        }

        #region drawing connection diag grid
        /// <summary>
        /// Replaces the default row indicator with a 1-based row number, right-aligned with a
        /// 4-pixel right margin and a 2-pixel top offset. Negative row handles keep the default
        /// drawing.
        /// </summary>
        void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            if (e.RowHandle < 0 || gv == null)
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (sf == null)
            {
                sf = new StringFormat();
                sf.Alignment = StringAlignment.Far;
            }
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            // For example, RowHandle 0 draws "1".
            e.Appearance.DrawString(e.Cache, (e.RowHandle + 1).ToString(), rect, sf);
            e.Handled = true;
        }

        /// <summary>
        /// Background colours: not connected but configured is red, not connected and not
        /// configured is gainsboro, connected and configured is pale green, and connected but not
        /// configured is orange. Rows that are not connected show only the module name and "?" in
        /// every other cell.
        /// </summary>
        void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            if (gv == null)
                return;
            EthernetIPConnectionInfo ci = gv.GetRow(e.RowHandle) as EthernetIPConnectionInfo;
            if (ci == null)
                return;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            if (!ci.Connected)
            {
                if (ci.IsModuleConfigured)
                    e.Appearance.BackColor = Color.Red;
                else
                    e.Appearance.BackColor = Color.Gainsboro;

                if (e.Column == colModule)
                {
                    e.DisplayText = ci.Module;
                    // A real module name is left-aligned; the "?" placeholder is centred.
                    e.Appearance.TextOptions.HAlignment = (e.DisplayText != "?") ?
                        DevExpress.Utils.HorzAlignment.Near : DevExpress.Utils.HorzAlignment.Center;

                }
                else
                    e.DisplayText = "?";
                return;
            }
            e.Appearance.BackColor = ci.IsModuleConfigured ? Color.PaleGreen : Color.Orange;
            // The text is chosen by column position, not by FieldName. The case order must
            // therefore follow the Columns.AddRange order, and column moving is disabled so that
            // order holds.
            switch (e.Column.VisibleIndex)
            {
                case 0:
                    e.DisplayText = ci.Module;
                    e.Appearance.TextOptions.HAlignment = (e.DisplayText != "?") ?
                        DevExpress.Utils.HorzAlignment.Near : DevExpress.Utils.HorzAlignment.Center;
                   break;
                case 1: // source ip address
                    e.DisplayText = ci.SourceIPAddress;
                    e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    break;

                case 2: // receive message counter
                    e.DisplayText = ci.ReceiveMessageCounter.ToString();
                    break;

                case 3: // send message counter
                    e.DisplayText = ci.SendMessageCounter.ToString();
                    break;

                case 4: // Sequence number error
                    e.DisplayText = ci.SeqErrorCount.ToString();
                    break;

                case 5: // message length
                    e.DisplayText = ci.LenReceived.ToString();
                    break;
                case 6: // join multicast error
                    e.DisplayText = ci.JoinMultiCastErrorCounter;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the full diag record as a tooltip only while the pointer is over a connected row.
        /// Any other position passes null, which clears the tooltip.
        /// </summary>
        void gridView1_MouseMove(object sender, MouseEventArgs e)
        {
            GridView gridView = sender as GridView;

            GridHitInfo margs = gridView.CalcHitInfo(new Point(e.X, e.Y));
            if (margs.InRow)
            {
                EthernetIPConnectionInfo ci = gridView.GetRow(margs.RowHandle) as EthernetIPConnectionInfo;
                if (ci != null && ci.Connected)
                {
                    connectionToolTip.SetToolTip(gridView.GridControl, ci.ConnectionDiag);
                    return;
                }
            }
            connectionToolTip.SetToolTip(gridView.GridControl, (CEthernetIP_ConnectionDiag)null);
        }
        #endregion

        /// <summary>
        /// Maps the clicked row to its 1024-byte memory slice; for example, row 3 opens the hex tab
        /// at offset 3072. Negative handles are rejected by the offset check.
        /// </summary>
        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            // Control.MousePosition is in screen coordinates, so it is converted to grid client
            // coordinates before the hit test.
            Point pt = gridControl1.PointToClient(Control.MousePosition);
            GridHitInfo margs = gridView1.CalcHitInfo(pt);

            if (margs.IsValid && (margs.InRow ))
            {
                int offset = (margs.RowHandle * 1024) ;
              
                if (offset < 0)
                    return;
                // Switches to the hex tab first, then scrolls the view to the slice.
                tabControl1.SelectedTab = tabHex;
                m_hexControl.ShowOffset(offset);
            }

        }

        private void btOpenLog_Click(object sender, EventArgs e)
        {
            // Passes the path with its %serverpath% placeholder unexpanded.
            IoManagerPlugin.Instance.ViewPath("%serverpath%Log", "ethernetIpLog.txt");
        }

    }
}
