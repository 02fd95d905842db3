/*
 * Shows the PVI diagnose data of one module in two read-only grids, one for analog and one for
 * digital signals, each on its own tab. Setting CalData calls InitGrid on both grids, which size
 * their row arrays from the module's configured signal counts and attach a layout handler.
 * SendRequests appends one PVIModDiag request to a shared list and remembers its index.
 * AttachReceivedData later reads the reply at that same index and passes it to FillGrid of the
 * grid whose tab is selected. InitGrid must run before FillGrid, because FillGrid reads the
 * existing row array's length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Client
{
    #region PVIXplorerDiagGrid
    /// <summary>
    /// Grids to display diagnose data for PVIXplorer
    /// </summary>
    internal class PVIXplorerDiagGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// component that displays diagnose information for PVI diagnose requests
        /// </summary>
        internal class PVIReqInfo
        {
            /// <summary>
            /// Set only by FillGrid and null until then; every property below falls back to a
            /// placeholder while it is null.
            /// </summary>
            public CPVISignalInfo info;
            /// <summary>
            /// Zero-based row position, drawn as the row number in the row indicator.
            /// </summary>
            private int nr;

            public PVIReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            public int Nr => nr;

            /// <summary>
            /// A row without signal info counts as inactive, so it is drawn in gray.
            /// </summary>
            public bool Active => info != null ? info.Active : false;

            public string Name => info != null ? info.Name : "?";

            public string Symbol => info != null ? info.Symbol : "?";

            /// <summary>
            /// Returns "?" when no info is attached and an empty string for inactive signals; known
            /// types map to fixed names and any other type uses ConvertToString.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info == null) return "?";
                    if (!info.Active) return "";
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE: return "BYTE";
                        case qualelia.DataType.SINT: return "SINT";
                        case qualelia.DataType.BOOL: return "BOOL";
                        case qualelia.DataType.INT: return "INT";
                        case qualelia.DataType.WORD: return "WORD";
                        case qualelia.DataType.DINT: return "DINT";
                        case qualelia.DataType.DWORD: return "DWORD";
                        case qualelia.DataType.REAL: return "REAL";
                        case qualelia.DataType.LREAL: return "LREAL";
                        default:
                            return info.Type.ConvertToString();
                    }
                }
            }

            /// <summary>
            /// Casts the numeric value to the width of the signal's PLC type before formatting, so
            /// integer types show no fraction; BOOL is split at 0.5, so 0.4 gives "0" and 0.7 gives
            /// "1". REAL is formatted as float with six significant digits, so 3.14159265 gives
            /// "3.14159".
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null) return "?";
                    if (!info.Active) return "";
                    string val;
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE:
                            byte b = (byte)info.Value;
                            val = b.ToString();
                            break;
                        case qualelia.DataType.SINT:
                            sbyte sb = (sbyte)info.Value;
                            val = sb.ToString();
                            break;
                        case qualelia.DataType.BOOL:
                            val = (info.Value < 0.5) ? "0" : "1";
                            break;
                        case qualelia.DataType.INT:
                            short i = (short)info.Value;
                            val = i.ToString();
                            break;
                        case qualelia.DataType.WORD:
                            ushort w = (ushort)info.Value;
                            val = w.ToString();
                            break;
                        case qualelia.DataType.DINT:
                            int di = (int)info.Value;
                            val = di.ToString();
                            break;
                        case qualelia.DataType.DWORD:
                            uint dw = (uint)info.Value;
                            val = dw.ToString();
                            break;
                        case qualelia.DataType.REAL:
                            float r = (float)info.Value;
                            val = r.ToString("g6");
                            break;
                        default:
                            // Text signals return their text at once, without the unit; a null
                            // text, or info that is not a CPVITextSignalInfo, shows as an empty
                            // string.
                            if (info.Type.IsText())
                            {
                                CPVITextSignalInfo txtInfo = info as CPVITextSignalInfo;
                                val = txtInfo != null ? txtInfo.TextValue : "";
                                if (val == null)
                                    val = "";
                                return val;
                            }
                            // Other non-text types, such as LREAL, keep the full value but are
                            // shown with six significant digits.
                            val = info.Value.ToString("g6");
                            break;
                    }
                    // The unit is appended after a space, so a value "12.5" with unit "V" shows as
                    // "12.5 V".
                    if (!string.IsNullOrEmpty(info.Unit))
                        return val + " " + info.Unit;

                    return val;
                }
            }
        }

        private DevExpress.XtraGrid.GridControl m_grid;
        private GridView gridView;
        private GridColumn colName;
        private RepositoryItemTextEdit readonlyTextEdit;
        private GridColumn colSymbol;
        private RepositoryItemTextEdit centeredTextEdit;
        private System.ComponentModel.Container components;
        private GridColumn colDataType;
        private GridColumn colValue;
        private StringFormat midleCenterAlignedStringFormat;

        /// <summary>
        /// One wrapper per grid row; this array is the grid's data source and is replaced whenever
        /// the row count changes.
        /// </summary>
        PVIReqInfo[] reqData;

        /// <summary>
        /// Holds the designer caption so an analog grid can restore it after the digital setup has
        /// cleared it.
        /// </summary>
        private string dataTypeHeaderCaption;
        /// <summary>
        /// Persists the column layout under a key built from job id and signal kind; replaced when
        /// that key changes.
        /// </summary>
        private GridViewLayoutHandler m_layoutHandler;

        /// <summary>
        /// creates a new PVIXplorerDiagGrid
        /// </summary>
        public PVIXplorerDiagGrid()
        {
            this.InitializeComponent();
            reqData = null;
            
            midleCenterAlignedStringFormat = new StringFormat();
            midleCenterAlignedStringFormat.Alignment = StringAlignment.Center;
            // Read after InitializeComponent, because the caption is only set once the designer
            // resources have been applied.
            dataTypeHeaderCaption = colDataType.Caption;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIXplorerDiagGrid));
            m_grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(m_grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(m_grid, "grid");
            // 
            // grid.EmbeddedNavigator
            // 
            m_grid.EmbeddedNavigator.Name = "";
            m_grid.MainView = this.gridView;
            m_grid.Name = "grid";
            m_grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.readonlyTextEdit,
            this.centeredTextEdit});
            m_grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Control;
            this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Control;
            this.gridView.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Control;
            this.gridView.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Appearance.Row.BackColor = System.Drawing.SystemColors.Control;
            this.gridView.Appearance.Row.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.BackColor = System.Drawing.Color.White;
            this.gridView.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            colName,
            this.colSymbol,
            this.colDataType,
            this.colValue});
            this.gridView.DetailHeight = 1000;
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = m_grid;
            this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.IndicatorWidth = 28;

            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsDetail.SmartDetailHeight = true;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsPrint.ExpandAllDetails = true;
            this.gridView.OptionsPrint.PrintDetails = true;
            this.gridView.OptionsPrint.PrintFooter = false;
            this.gridView.OptionsPrint.PrintGroupFooter = false;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
            this.gridView.CustomDrawCell += gridView_CustomDrawCell;
            // 
            // colName
            // 
            resources.ApplyResources(colName, "colName");
            colName.ColumnEdit = this.readonlyTextEdit;
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.OptionsColumn.AllowFocus = false;
            colName.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colName.OptionsColumn.AllowSort = DefaultBoolean.False;
            colName.OptionsColumn.ReadOnly = true;
            colName.OptionsColumn.ShowInCustomizationForm = false;
            colName.OptionsFilter.AllowFilter = false;
            // 
            // readonlyTextEdit
            // 
            resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
            this.readonlyTextEdit.Name = "readonlyTextEdit";
            this.readonlyTextEdit.ReadOnly = true;
            // 
            // colSymbol
            // 
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.ColumnEdit = this.readonlyTextEdit;
            this.colSymbol.FieldName = "Symbol";
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.OptionsColumn.AllowFocus = false;
            this.colSymbol.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this.colSymbol.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colSymbol.OptionsColumn.ReadOnly = true;
            this.colSymbol.OptionsColumn.ShowInCustomizationForm = false;
            this.colSymbol.OptionsFilter.AllowFilter = false;
            // 
            // colDataType
            // 
            resources.ApplyResources(this.colDataType, "colDataType");
            this.colDataType.ColumnEdit = this.readonlyTextEdit;
            this.colDataType.FieldName = "DataType";
            this.colDataType.Name = "colDataType";
            this.colDataType.OptionsColumn.AllowFocus = false;
            this.colDataType.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this.colDataType.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colDataType.OptionsColumn.ReadOnly = true;
            this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
            this.colDataType.OptionsFilter.AllowFilter = false;
            // 
            // colValue
            // 
            this.colValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colValue.AppearanceCell.Options.UseBackColor = true;
            this.colValue.AppearanceCell.Options.UseTextOptions = true;
            this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.ColumnEdit = this.centeredTextEdit;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowFocus = false;
            this.colValue.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this.colValue.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colValue.OptionsColumn.ReadOnly = true;
            this.colValue.OptionsColumn.ShowInCustomizationForm = false;
            this.colValue.OptionsFilter.AllowFilter = false;
            // 
            // centeredTextEdit
            // 
            this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
            this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
            this.centeredTextEdit.Name = "centeredTextEdit";
            this.centeredTextEdit.ReadOnly = true;
            // 
            // PVIXplorerDiagGrid
            // 
            this.Controls.Add(m_grid);
            resources.ApplyResources(this, "$this");
            this.Name = "PVIXplorerDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(m_grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// prepares the grid rows and the layout for the analog or digital signals of a module
        /// </summary>
        public void InitGrid(iOCalModule calData, bool digital)
        {
            // For job id 7 and digital signals the key is "7_Digital"; a handler bound to a
            // different key is released, and one with the same key is reloaded further down.
            string layoutKey = calData.JobId.ToString() + (digital ? "_Digital" : "_Analog");
            if (m_layoutHandler != null && m_layoutHandler.Key != layoutKey)
            {
                m_layoutHandler.Release();
                m_layoutHandler = null;
            }

            // The row count comes from the configured signals only; the rows start without info
            // and show "?" until data arrives.
            int count;
            if (digital)
                count = calData.GetDigitalSignals(SignalFilter.Configured, true).Length;
            else
                count = calData.GetAnalogSignals(SignalFilter.Configured, true).Length;

            reqData = new PVIReqInfo[count];
            for (int i = 0; i < reqData.Length; ++i)
                reqData[i] = new PVIReqInfo(i);
            m_grid.DataSource = reqData;

            // Digital signals have no data type to show, so the column is hidden and its caption
            // cleared.
            if (digital)
            {
                colDataType.Caption = "";
                colDataType.Visible = false;
            }
            else
            {
                colDataType.Caption = dataTypeHeaderCaption;
                colDataType.Visible = true;
            }

            // A new handler is created only when none exists or the old one was released above;
            // otherwise the saved layout is reloaded.
            if (m_layoutHandler == null)
                m_layoutHandler = new GridViewLayoutHandler(gridView, layoutKey, 1);
            else
                m_layoutHandler.Reload();
        }

        /// <summary>
        /// Binds received signal infos to rows by position. When the count differs from the current
        /// row count, new rows are built and rebound first; a null array keeps the rows but clears
        /// their info.
        /// </summary>
        public void FillGrid(CPVISignalInfo[] datas)
        {
            //fill grid
            if (datas != null && datas.Length != reqData.Length)
            {
                reqData = new PVIReqInfo[datas.Length];
                for (int i = 0; i < reqData.Length; ++i)
                    reqData[i] = new PVIReqInfo(i);
                m_grid.DataSource = reqData;
            }

            for (int i = 0; i < reqData.Length; ++i)
            {
                // Rows beyond the received array, or every row when the array is null, get null
                // info and show "?".
                reqData[i].info = (datas == null || i >= datas.Length) ? null : datas[i];
            }

            // The row wrappers raise no change events, so the grid has to be told to repaint to
            // show the new values.
            this.gridView.InvalidateRows();
        }

        /// <summary>
        /// Display text is taken from the row wrapper for each cell; inactive rows are drawn in
        /// gray text and only the value column is centered.
        /// </summary>
        void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            PVIReqInfo info = gridView.GetRow(e.RowHandle) as PVIReqInfo;
            if (info == null) return;

            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

            if (!info.Active)
            {
                e.Appearance.ForeColor = SystemColors.GrayText;
            }
            else
            {
                e.Appearance.ForeColor = Color.Black;
            }

            if (e.Column == colName)
                e.DisplayText = info.Name;
            else if (e.Column == colSymbol)
                e.DisplayText = info.Symbol;
            else if (e.Column == colValue)
                e.DisplayText = info.Value;
            else if (e.Column == colDataType)
                e.DisplayText = info.DataType;
            else
                e.DisplayText = e.DisplayText;
        }

        /// <summary>
        /// override the default drawing of the row indic
        /// </summary>
        void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Skips header and new-item rows, draws the indicator background without its default
            // text or image, then right-aligns the row number 4 pixels from the edge and 2 pixels
            // down; numbers are zero-based, so the first row shows 0.
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;
            if (view.IsNewItemRow(e.RowHandle))
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;

            PVIReqInfo info = gridView.GetRow(e.RowHandle) as PVIReqInfo;
            if (info == null) return;

            RectangleF layoutRect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2,
               e.Bounds.Width - 4, e.Bounds.Height);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;

            e.Graphics.DrawString(info.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache),
                layoutRect, format);
        }
    }
    #endregion

    #region PVIXplorerDiagnoseControl
    /// <summary>
    /// component to display diagnose information gathered for PVIXplorer
    /// </summary>
    internal class PVIXplorerDiagnoseControl : System.Windows.Forms.UserControl
    {
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        private System.ComponentModel.IContainer components;
        private PVIXplorerDiagGrid analogModuleControl;
        private System.Windows.Forms.Panel analogPanel;
        private System.Windows.Forms.Panel digitalPanel;
        private PVIXplorerDiagGrid digitalModuleControl;
        private lordeRelJobList m_jobList;
        private iOCalModule m_pviCalData;
        /// <summary>
        /// Position of this control's request in the shared request list; it starts at
        /// Int32.MaxValue so that AttachReceivedData returns early until SendRequests has run.
        /// </summary>
        int requestIndex = Int32.MaxValue;

        /// <summary>
        /// creates a new PVIXplorerDiagnoseControl
        /// </summary>
        public PVIXplorerDiagnoseControl() : this(null) { }
        /// <summary>
        /// creates a new PVIXplorerDiagnoseControl
        /// </summary>
        /// <param name="jobList"></param>
        public PVIXplorerDiagnoseControl(lordeRelJobList jobList)
        {
            InitializeComponent();
            this.m_jobList = jobList;

            // Both grids are created here rather than in InitializeComponent and fill their tab
            // panels.
            analogModuleControl = new PVIXplorerDiagGrid();
            analogModuleControl.Dock = DockStyle.Fill;
            analogPanel.Controls.Add(analogModuleControl);

            digitalModuleControl = new PVIXplorerDiagGrid();
            digitalModuleControl.Dock = DockStyle.Fill;
            digitalPanel.Controls.Add(digitalModuleControl);

            TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;

            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;
            tabAnalog.ImageIndex = 0;
            tabDigital.ImageIndex = 1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIXplorerDiagnoseControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.analogPanel = new System.Windows.Forms.Panel();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.digitalPanel = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabAnalog,
            this.tabDigital});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabAnalog
            // 
            this.tabAnalog.Controls.Add(this.analogPanel);
            this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabAnalog, "tabAnalog");
            this.tabAnalog.Name = "tabAnalog";
            this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // analogPanel
            // 
            resources.ApplyResources(this.analogPanel, "analogPanel");
            this.analogPanel.Name = "analogPanel";
            // 
            // tabDigital
            // 
            this.tabDigital.Controls.Add(this.digitalPanel);
            this.tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDigital, "tabDigital");
            this.tabDigital.Name = "tabDigital";
            this.tabDigital.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDigital.Selected = false;
            this.tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // digitalPanel
            // 
            resources.ApplyResources(this.digitalPanel, "digitalPanel");
            this.digitalPanel.Name = "digitalPanel";
            // 
            // PVIXplorerDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "PVIXplorerDiagnoseControl";
            this.tabControl1.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        /// <summary>
        /// root control that can get assigned to some form
        /// </summary>
        public System.Windows.Forms.Control RootControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// current module assigned to this diagnose control
        /// </summary>
        public iOCalModule CalData
        {
            get
            {
                return m_pviCalData;
            }
            set
            {
                // Rebuilds both grids for the new module; the value is passed on without a null
                // check.
                m_pviCalData = value;
                analogModuleControl.InitGrid(m_pviCalData, false);
                digitalModuleControl.InitGrid(m_pviCalData, true);
            }
        }
        #endregion

        #region Send Diagnoserequests
        /// <summary>
        /// adds diagnose requests for specified jobid and module
        /// </summary>
        public void SendRequests(IDiagnoseProvider diagProvider, List<DiagnoseRequest> reqList, ref int waitDelay)
        {
            // With no provider or no module set, nothing is added, and waitDelay and requestIndex
            // keep their values.
            if (diagProvider == null || m_pviCalData == null) return;

            // The count before the add is the index the new request gets, and the reply array is
            // read at that same index.
            requestIndex = reqList.Count;
            waitDelay = 250;

            var req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.PVIModDiag;
            // Packs JobId into the upper 16 bits and ModuleNr into the lower bits, so JobId 3 and
            // ModuleNr 5 give 196613.
            req.Id = (int)(m_pviCalData.JobId) << 16 | (int)m_pviCalData.ModuleNr;
            // Offset selects the signal set: 1 asks for digital data when the digital tab is
            // selected, 0 for analog data.
            req.Offset = tabDigital.Selected ? 1 : 0;
            reqList.Add(req);
        }
        #endregion

        #region AttachReceivedData
        /// <summary>
        /// Attaches the diagnosedata corresponding to the array to the correct fields
        /// </summary>
        /// <remarks>we don't test if it is for the correct PVI as this is 'just' diagnosedata</remarks>
        public void AttachReceivedData(object[] values)
        {
            // Returns early when no request has been sent yet or the reply array is too short to
            // hold this control's entry.
            if ((values == null) || (requestIndex >= values.Length))
                return;
            if (tabAnalog.Selected)
            {
                // The "as" cast yields null when the entry holds some other type, and FillGrid
                // then clears every row.
                CPVISignalInfo[] ana = (values[requestIndex] as CPVISignalInfo[]);
                analogModuleControl.FillGrid(ana);
            }

            else if (tabDigital.Selected)
            {
                CPVISignalInfo[] dig = (values[requestIndex] as CPVISignalInfo[]);
                digitalModuleControl.FillGrid(dig);
            }
        }

        /// <summary>
        /// Changing tabs resets the job list when one was supplied, since the next request asks for
        /// the other signal set.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (this.m_jobList != null)
                this.m_jobList.Reset();
        }
        #endregion
    }
    #endregion
}
