/*
 * Shows one grid row per MQTT connector, filled from diagnostic data and refreshed on a timer.
 * ReInit stores the configuration, and SetDiagnoseProvider then registers one MqttDiag request and
 * starts the timer. Each matching reply goes to GridModel.UpdateConnectorList, and a real change
 * bumps m_counter. timer_Tick repaints only when m_counter has moved past m_lastCounter, so many
 * replies between ticks cost one repaint. Cells are drawn by hand: GridModel.GetState picks the
 * background and GetInformation picks the text, keyed by the ColumnIds value stored in each
 * column's Tag. GridModel is the grid's data source and always reports at least 64 rows.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;

namespace qualelia.Plugins
{
    internal partial class MqttInterfaceControl : UserControl, IConfigControl, IDiagnoseReceiver
    {
        public MqttInterfaceControl()
        {
            InitializeComponent();

            // gridView1_CustomDrawCell unboxes every column's Tag as ColumnIds, so any column
            // added to gridView1 needs a tag set here.
            colModuleNumber.Tag = ColumnIds.Id;
            colBrokerAddress.Tag = ColumnIds.Address;
            colBrokerPort.Tag = ColumnIds.Port;
            colUpdateCounter.Tag = ColumnIds.UpdateCounter;
            colTopicsCount.Tag = ColumnIds.TopicsCount;
            colTopicsActive.Tag = ColumnIds.TopicsActive;
            colMinTime.Tag = ColumnIds.MinTime;
            colMaxTime.Tag = ColumnIds.MaxTime;
            
            colMaxTime.Visible = true;
            colMinTime.Visible = true;

            // The bold font is built from the row font, so it keeps that font's family and size.
            m_regularFont = gridView1.Appearance.Row.Font;
            m_boldFont = new Font(m_regularFont, FontStyle.Bold);

            // This must come after InitializeComponent, because ApplyResources is what sets the
            // captions that are localized here.
            foreach (GridColumn col in gridView1.Columns)
                col.Caption = Localization.Localize(col.Caption);

            // The model starts with no list, so the grid shows 64 placeholder rows until the first
            // reply arrives.
            m_gridModel = new GridModel();
            gridControl1.DataSource = m_gridModel;
        }

        #region Dispose

        /// <summary>
        /// The timer is stopped before the grid is disposed, so no later tick calls InvalidateRows
        /// on a disposed view.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                m_timer.Enabled = false;
                gridControl1.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        /// 
        protected DevExpress.XtraGrid.GridControl gridControl1;
        protected DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        protected Timer m_timer;
        protected DevExpress.XtraGrid.Columns.GridColumn colBrokerAddress;
        protected DevExpress.XtraGrid.Columns.GridColumn colUpdateCounter;
        protected DevExpress.XtraGrid.Columns.GridColumn colTopicsCount;
        protected DevExpress.XtraGrid.Columns.GridColumn colTopicsActive;
        protected DevExpress.XtraGrid.Columns.GridColumn colMaxTime;
        protected DevExpress.XtraGrid.Columns.GridColumn colMinTime;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        protected System.Windows.Forms.Button defaultButton;
        private DevExpress.XtraGrid.Columns.GridColumn colBrokerPort;
        private System.Windows.Forms.CheckBox checkInaccessible;
        private DevExpress.XtraGrid.Columns.GridColumn colModuleNumber;
        private Button btOpenLogFile;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttInterfaceControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colModuleNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBrokerAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBrokerPort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUpdateCounter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTopicsCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTopicsActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.checkInaccessible = new System.Windows.Forms.CheckBox();
            this.defaultButton = new System.Windows.Forms.Button();
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.ExternalRepository = this.persistentRepository1;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ToolTipController = this.toolTipController1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.persistentRepository1.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // gridView1
            // 
            this.gridView1.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.Row.BackColor")));
            this.gridView1.Appearance.Row.Options.UseBackColor = true;
            this.gridView1.Appearance.Row.Options.UseTextOptions = true;
            this.gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colModuleNumber,
            this.colBrokerAddress,
            this.colBrokerPort,
            this.colUpdateCounter,
            this.colTopicsCount,
            this.colTopicsActive,
            this.colMaxTime,
            this.colMinTime});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridView1.IndicatorWidth = 24;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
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
            this.gridView1.OptionsPrint.AutoWidth = false;
            this.gridView1.OptionsPrint.ExpandAllGroups = false;
            this.gridView1.OptionsPrint.PrintFooter = false;
            this.gridView1.OptionsPrint.PrintGroupFooter = false;
            this.gridView1.OptionsPrint.PrintHeader = false;
            this.gridView1.OptionsPrint.PrintHorzLines = false;
            this.gridView1.OptionsPrint.PrintVertLines = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.DoubleClick += new EventHandler(gridView1_DoubleClick);

            // 
            // colModuleNumber
            // 
            resources.ApplyResources(this.colModuleNumber, "colModuleNumber");
            this.colModuleNumber.FieldName = "colModuleNumber";
            this.colModuleNumber.Name = "colModuleNumber";
            // 
            // colBrokerAddress
            // 
            resources.ApplyResources(this.colBrokerAddress, "colBrokerAddress");
            this.colBrokerAddress.FieldName = "colBrokerAddress";
            this.colBrokerAddress.Name = "colBrokerAddress";
            this.colBrokerAddress.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colBrokerPort
            // 
            resources.ApplyResources(this.colBrokerPort, "colBrokerPort");
            this.colBrokerPort.FieldName = "colBrokerPort";
            this.colBrokerPort.Name = "colBrokerPort";
            this.colBrokerPort.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // colUpdateCounter
            // 
            resources.ApplyResources(this.colUpdateCounter, "colUpdateCounter");
            this.colUpdateCounter.FieldName = "colUpdateCounter";
            this.colUpdateCounter.Name = "colUpdateCounter";
            this.colUpdateCounter.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // colTopicsCount
            // 
            resources.ApplyResources(this.colTopicsCount, "colTopicsCount");
            this.colTopicsCount.FieldName = "colTopicsCount";
            this.colTopicsCount.Name = "colTopicsCount";
            this.colTopicsCount.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // colTopicsActive
            // 
            resources.ApplyResources(this.colTopicsActive, "colTopicsActive");
            this.colTopicsActive.FieldName = "colTopicsActive";
            this.colTopicsActive.Name = "colTopicsActive";
            this.colTopicsActive.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // colMaxTime
            // 
            resources.ApplyResources(this.colMaxTime, "colMaxTime");
            this.colMaxTime.FieldName = "colMaxTime";
            this.colMaxTime.Name = "colMaxTime";
            // 
            // colMinTime
            // 
            resources.ApplyResources(this.colMinTime, "colMinTime");
            this.colMinTime.FieldName = "colMinTime";
            this.colMinTime.Name = "colMinTime";
            // 
            // toolTipController1
            // 
            this.toolTipController1.InitialDelay = 1;
            this.toolTipController1.ReshowDelay = 1;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
            // 
            // checkInaccessible
            // 
            resources.ApplyResources(this.checkInaccessible, "ckAllowInaccessible");
            this.checkInaccessible.Name = "ckAllowInaccessible";
            // 
            // defaultButton
            // 
            resources.ApplyResources(this.defaultButton, "btResetStats");
            this.defaultButton.Name = "btResetStats";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // m_timer
            // 
            this.m_timer.Interval = 250;
            this.m_timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // MqttInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.btOpenLogFile);
            this.Controls.Add(this.checkInaccessible);
            this.Controls.Add(this.gridControl1);
            this.Name = "MqttInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Set by ReInit. While it is null, SetDiagnoseProvider and defaultButton_Click return
        /// without doing anything.
        /// </summary>
        protected MqttInterfaceConfig m_cfg;
        protected GridModel m_gridModel;
        private Font m_boldFont;
        private Font m_regularFont;
        protected FastUpdateControl m_fastUpdateControl;
        private StringFormat m_stringFormat;
        protected ToolTipControlInfo m_toolTipInfo;
        /// <summary>
        /// Stays -1 until SetDiagnoseProvider registers a request, so replies that arrive before
        /// that are ignored.
        /// </summary>
        protected int m_requestId = -1;

        #region IDiagnoseReceiver Members

        /// <summary>
        /// Registers a single MqttDiag request with Id 0 and passes 250 to SetRequests, then keeps
        /// the returned id for filtering replies. If SetRequests throws, the exception is swallowed
        /// and the timer stays off, so the grid is never repainted.
        /// </summary>
        public void SetDiagnoseProvider(IDiagnoseProvider diag)
        {
            if (m_cfg == null || diag == null)
                return;

            try
            {
                DiagnoseRequest[] diagnose = new DiagnoseRequest[1];
                diagnose[0] = new DiagnoseRequest();
                diagnose[0].RequestType = DiagnoseRequestType.MqttDiag;
                diagnose[0].Id = 0;

                m_requestId = diag.SetRequests(diagnose, 250);

                m_timer.Enabled = true;
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// A reply must carry exactly one parameter. If that parameter is not a CMqttDiag, null is
        /// passed on, and a list the model already holds is cleared.
        /// </summary>
        public void NewDiagnoseReceived(string provider, int requestId, object[] parameters)
        {
            if (requestId != m_requestId)
                return;

            if (parameters.Length != 1)
                return;

            CMqttDiag diag = parameters[0] as CMqttDiag;
            UpdateModel(diag?.connectors);
        }

        /// <summary>
        /// LayoutChanged is needed only when the list was swapped for one with a different count,
        /// or for null, because the row count may change. A change in values alone only bumps the
        /// counter that the timer watches.
        /// </summary>
        protected void UpdateModel(List<CMqttConnectorDiag> connectors)
        {
            if (m_gridModel.UpdateConnectorList(connectors, out var newConnectorsAdded))
            {
                if (newConnectorsAdded)
                    gridView1.LayoutChanged();
                m_counter++;
            }
        }


        /// <summary>
        /// Starts equal to m_lastCounter, so ticks do nothing until the first real change arrives.
        /// </summary>
        protected int m_counter = -1;

        private int m_lastCounter = -1;

        /// <summary>
        /// Repaints at most once per timer interval (250 ms). For example, three changes between
        /// two ticks raise m_counter by 3, but only one InvalidateRows follows.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (m_lastCounter < m_counter)      //updates came in
            {
                gridView1.InvalidateRows();
                m_lastCounter = m_counter;
            }
        }

        #endregion

        #region Implementation of IConfigControl


        /// <summary>
        /// Writes the checkbox back into the configuration and stops the refresh. Only
        /// SetDiagnoseProvider turns the timer back on.
        /// </summary>
        public virtual void OnSave()
        {
            m_cfg.AllowInaccessible = checkInaccessible.Checked;
            m_timer.Enabled = false;
        }


        /// <summary>
        /// data must be a MqttInterfaceConfig, since m_cfg is dereferenced on the next line.
        /// </summary>
        public virtual void ReInit(object data, object options)
        {
            m_cfg = data as MqttInterfaceConfig;

            checkInaccessible.Checked = m_cfg.AllowInaccessible;

            string providerName = m_cfg.m_provider.ToString();

            // The FastUpdateControl is kept and updated while the provider name stays the same.
            // For any other provider it is released and a new one is created below.
            if (m_fastUpdateControl != null)
            {
                if (m_fastUpdateControl.Provider == providerName)
                    m_fastUpdateControl.Update();
                else
                {
                    m_fastUpdateControl.Release();
                    m_fastUpdateControl = null;
                }
            }

            if (m_fastUpdateControl == null)
                m_fastUpdateControl = new FastUpdateControl(gridView1, providerName, 1);

        }
        #endregion

        #region Implementation of various Interfaces

        /// <summary>
        /// Replaces the default indicator with the zero-based row handle, drawn right-aligned 4 px
        /// from the right edge and 2 px down. Negative handles, which are not data rows, keep the
        /// default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(Object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Created once on first use and reused for every later indicator.
            if (m_stringFormat == null)
            {
                m_stringFormat = new StringFormat();
                m_stringFormat.Alignment = StringAlignment.Far;
            }
            Rectangle r = new Rectangle(e.Bounds.Left,
                                        e.Bounds.Top + 2,
                                        e.Bounds.Width - 4,
                                        e.Bounds.Height);

            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, m_stringFormat);
            e.Handled = true;
        }

        /// <summary>
        /// Background colour follows GetState: offline connectors are red, online ones pale green,
        /// and placeholder rows beyond the list Gainsboro. No text is read from the data source;
        /// the displayed text always comes from GetInformation.
        /// </summary>
        protected virtual void gridView1_CustomDrawCell(Object sender, RowCellCustomDrawEventArgs e)
        {
            switch (m_gridModel.GetState(e.RowHandle))
            {
                case qualelia.Driver.ConnectionState.Ok:
                    e.Appearance.BackColor = Color.PaleGreen;
                    break;
                case qualelia.Driver.ConnectionState.Error:
                    e.Appearance.BackColor = Color.Red;
                    break;

                case qualelia.Driver.ConnectionState.None:
                    e.Appearance.BackColor = Color.Gainsboro;

                    break;
            }

            e.DisplayText = m_gridModel.GetInformation(e.RowHandle, (ColumnIds)e.Column.Tag);
        }

        /// <summary>
        /// Row last hovered for the tooltip. A different row discards the cached tooltip info.
        /// </summary>
        protected int m_lastRow = -1;

        /// <summary>
        /// Opens the configured module whose ModuleNr equals the connector's LogicalID. Placeholder
        /// rows return null from the model's indexer and are ignored.
        /// </summary>
        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            Point pt = gridControl1.PointToClient(Cursor.Position);
            GridHitInfo info = gridView1.CalcHitInfo(pt);

            if (!info.IsValid || !info.InRow)
                return;

            CMqttConnectorDiag connDiag = gridView1.GetRow(info.RowHandle) as CMqttConnectorDiag;
            if (connDiag == null)
                return;

            int logicalId = connDiag.LogicalID;
            // Two passes prefer an enabled module. For example, if ModuleNr 3 occurs first
            // disabled and then enabled, pass 0 skips the disabled one and picks the enabled one.
            // Pass 1 takes the first match of any kind.
            for (int pass = 0; pass < 2; ++pass)
            {
                foreach(var module in this.m_cfg.GetDevices(0).devices)
                {
                    qualelia.Plugins.CMqttModule conn = module.configData as qualelia.Plugins.CMqttModule;
                    if (conn != null && conn.ModuleNr == logicalId)
                    {
                        //accept enabled entry in the first pass
                        //and also a disabled entry in the second pass
                        if (pass == 1 || conn.Enabled)
                        {
                            //activate this entry
                            MainForm.Instance.ShowModule(conn);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the cached tooltip info only while the mouse stays on the same row. Moving to a
        /// different row clears it.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControl1)
                return;

            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;
            GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
            if (info.InRow)
            {
                if (m_lastRow != info.RowHandle)
                {
                    m_lastRow = info.RowHandle;
                    m_toolTipInfo = null;
                }
                if (m_toolTipInfo != null)
                    e.Info = m_toolTipInfo;
            }
        }

        /// <summary>
        /// Sends one MqttDiag request with Id 1 and Offset 0xFFFF as a DoDiagnoseRequest command.
        /// It does nothing unless the main form's diagnose object implements IDiagnoseProvider3 and
        /// a configuration is loaded.
        /// </summary>
        protected void defaultButton_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider3 diag = MainForm.Instance.GetIDiag(false) as IDiagnoseProvider3;
            if (diag == null || m_cfg == null)
                return;

            DiagnoseRequest diagnose = new DiagnoseRequest();
            diagnose.RequestType = DiagnoseRequestType.MqttDiag;
            diagnose.Id = 1;
            diagnose.Offset = 0xFFFF;

            diag.DoCommandEx(DiagCommandType.DoDiagnoseRequest, diagnose);
        }


        /// <summary>
        /// Asks the main form to open MqttLog.txt from the server's log folder, passing the path
        /// with the %serverpath% placeholder unexpanded.
        /// </summary>
        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            MainForm.Instance.OpenServerFile("%serverpath%log", "MqttLog.txt");
        }

        #endregion


    }

    /// <summary>
    /// Read-only IList wrapper over the current connector list, used as the grid's data source. The
    /// mutating members accept calls but change nothing, and the whole list is replaced only
    /// through UpdateConnectorList.
    /// </summary>
    internal class GridModel : IList
    {
        public GridModel()
        {
            m_connectors = null;
        }

        /// <summary>
        /// Returns true when the displayed list should change. The same reference gives false. A
        /// null list on either side, or a different count, replaces the list and sets
        /// newConnectorsAdded. Otherwise items are compared pairwise on the listed fields, and the
        /// first difference replaces the whole list. MqttSettings is not compared, so a list that
        /// differs only in broker address or port keeps the old one.
        /// </summary>
        public bool UpdateConnectorList(List<CMqttConnectorDiag> connectors, out bool newConnectorsAdded)
        {
            newConnectorsAdded = false;
            if (m_connectors == connectors)     //reference comparision only
                return false;

            if (m_connectors == null || connectors == null || m_connectors.Count != connectors.Count)
            {
                newConnectorsAdded = true;
                m_connectors = connectors;
                return true;
            }

            bool modified = false;
            for (int i = 0; i < m_connectors.Count; ++i)
            {
                var currItem = m_connectors[i];
                var newItem = connectors[i];

                if (
                    currItem.LogicalID != newItem.LogicalID ||
                    currItem.TopicsDefined != newItem.TopicsDefined ||
                    currItem.TopicsUpdated != newItem.TopicsUpdated ||
                    currItem.MaxTopicUpdateTime != newItem.MaxTopicUpdateTime ||
                    currItem.MinTopicUpdateTime != newItem.MinTopicUpdateTime ||
                    currItem.UpdateCounter != newItem.UpdateCounter || 
                    currItem.Offline != newItem.Offline
                 )
                {
                    modified = true;
                    break;
                }
            }
            if (modified)
                m_connectors = connectors;

            return modified;
        }


        /// <summary>
        /// Handles past the end of the list, or any handle when there is no list, count as None.
        /// This is what marks the padded placeholder rows.
        /// </summary>
        public qualelia.Driver.ConnectionState GetState(int rowHandle)
        {
            if (m_connectors == null || rowHandle >= m_connectors.Count)
                return qualelia.Driver.ConnectionState.None;

            if (m_connectors[rowHandle].Offline)
                return qualelia.Driver.ConnectionState.Error;
            else
                return qualelia.Driver.ConnectionState.Ok;
        }

        /// <summary>
        /// Id, address and port are shown even for offline connectors, while the live counters show
        /// "?" for them. For example, an offline connector with LogicalID 5 shows "5" under Id but
        /// "?" under UpdateCounter.
        /// </summary>
        public string GetInformation(int rowHandle, ColumnIds column)
        {
            if (m_connectors == null || rowHandle >= m_connectors.Count)
                return "?";
            switch (column)
            {
                case ColumnIds.Id:
                    return m_connectors[rowHandle].LogicalID.ToString();

                case ColumnIds.Address:
                    return m_connectors[rowHandle].MqttSettings.BrokerIpAddress;

                case ColumnIds.Port:
                    return m_connectors[rowHandle].MqttSettings.BrokerPort.ToString();
            }

            if (m_connectors[rowHandle].Offline)
                return "?";

            switch (column)
            {
                case ColumnIds.UpdateCounter:
                    return m_connectors[rowHandle].UpdateCounter.ToString();

                case ColumnIds.TopicsCount:
                    return m_connectors[rowHandle].TopicsDefined.ToString();

                case ColumnIds.TopicsActive:
                    return m_connectors[rowHandle].TopicsUpdated.ToString();

                case ColumnIds.MaxTime:
                    return m_connectors[rowHandle].MaxTopicUpdateTimeText;

                case ColumnIds.MinTime:
                    return m_connectors[rowHandle].MinTopicUpdateTimeText;
            }

            return "?";
        }

        #region IList Members

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Returns null past the end of the list, so placeholder rows have no row object.
        /// Assignments are ignored.
        /// </summary>
        public object this[int index]
        {
            get
            {
                if (m_connectors == null || index >= m_connectors.Count)
                    return null;
                else
                    return m_connectors[index];
            }
            set { /*Do nothing*/ }
        }

        public void RemoveAt(int index) { }
        public void Insert(int index, object value) { }
        public void Remove(object value) { }
        public bool Contains(object value) { return false; }
        public void Clear() { }
        public int IndexOf(object value) { return 0; }
        public int Add(object value) { return 0; }
        public bool IsFixedSize { get { return true; } }

        #endregion

        #region ICollection Members

        public bool IsSynchronized { get { return false; } }
        /// <summary>
        /// Pads the grid to at least 64 rows. With 3 connectors it returns 64: 3 real rows and 61
        /// grey "?" rows. With 70 connectors it returns 70.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_connectors != null)
                    return Math.Max(m_connectors.Count, 64);
                return 64;
            }
        }
        public void CopyTo(Array array, int index) { }
        public object SyncRoot { get { return null; } }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator() { return null; }

        #endregion

        List<CMqttConnectorDiag> m_connectors;

        private static string ACTIVE = Localization.Localize("Active");
        private static string PASSIVE = Localization.Localize("Passive");
    }

    /// <summary>
    /// Stored in each grid column's Tag and used by GetInformation to choose which connector field
    /// to show.
    /// </summary>
    public enum ColumnIds
    {
        Id,
        Address,
        Port,
        UpdateCounter,
        TopicsCount,
        TopicsActive,
        MaxTime,        //longest time for a topic/value pair to have been updated
        MinTime
    }
}
