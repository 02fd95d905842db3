/*
 * Shows one device's signals in a read-only DevExpress grid, with one M1XplorerReqInfo row per
 * signal, for either analog or digital signals. SetSignals counts the device's signals, builds
 * that many empty rows, binds them as the data source and sets up the column painter for the view.
 * SetSignalValues then attaches a CM1XplorerSignalInfo to each row by index and repaints.
 * OnCustomDrawCell takes each cell's text and colour from the row's properties, which show
 * placeholders while a row has no info. OnCustomDrawRowIndicator paints the row number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using cytaRio.Shared.Gui.Controls;

namespace qualelia
{
    public class M1XplorerDiagGrid : UserControl
    {
        private StringFormat stringFormatHC = null;

        /// <summary>
        /// Rows bound to the grid; each row's Nr equals its index here, and SetSignalValues fills
        /// them by that index.
        /// </summary>
        private M1XplorerReqInfo[] m_signals = null;
        private String m_analogHeaderText = null;
        /// <summary>
        /// Column painter tied to one view name; it is replaced when SetSignals is called with a
        /// different device or analog/digital mode.
        /// </summary>
        iombj m_colPainter = null;
        /// <summary>
        /// One grid row: a fixed number plus the latest signal info, which is replaced on each
        /// update and is null until values arrive. While it is null, Name, Symbol, DataType and
        /// Value show "?" and Unit is empty.
        /// </summary>
        internal class M1XplorerReqInfo
        {
            public CM1XplorerSignalInfo info;
            private int nr;

            public M1XplorerReqInfo(int nr)
            {
                this.nr = nr;
                this.info = null;
            }

            public int Nr { get { return nr; } }

            public bool Active
            {
                get
                {
                    if (info == null) return false;
                    return info.Active;
                }
            }

            public string Name
            {
                get
                {
                    if (info == null) return "?";
                    return info.Name;
                }
            }

            public string Unit
            {
                get
                {
                    if (info == null) return String.Empty;
                    return info.Unit;
                }
            }

            public string Symbol
            {
                get
                {
                    if (info == null) return "?";
                    return info.Parameter.ToString();
                }
            }

            /// <summary>
            /// An inactive signal shows an empty type. The common types map to fixed names, and any
            /// other type is named by DataTypeExt.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info == null) return "?";
                    if (info.Active == false) return "";

                    switch(info.Type)
                    {
                    case qualelia.DataType.BYTE:
                        return "BYTE";
                    case qualelia.DataType.SINT:
                        return "SINT";
                    case qualelia.DataType.BOOL:
                        return "BOOL";
                    case qualelia.DataType.INT:
                        return "INT";
                    case qualelia.DataType.WORD:
                        return "WORD";
                    case qualelia.DataType.DINT:
                        return "DINT";
                    case qualelia.DataType.DWORD:
                        return "DWORD";
                    case qualelia.DataType.REAL:
                        return "REAL";
                    case qualelia.DataType.LREAL:
                        return "LREAL";
                    
                    default:
                        return qualelia.DataTypeExt.ConvertToString(info.Type);
                    }
                }
            }

            /// <summary>
            /// An error takes precedence over the value: error 5 with no message shows "Error: 5".
            /// Otherwise the numeric value is cast to the signal's type before formatting.
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null) return "?";
                    if (info.Active == false) return "";

                    if (info.Dynamic.Error != 0)
                    {
                        //if error code -> return error code
                        //                 and if also error message exists -> return error msg instead.
                        return string.Format("Error: {0}", String.IsNullOrEmpty(info.Dynamic.ErrorMsg) ? (info.Dynamic.Error.ToString()) : (info.Dynamic.ErrorMsg)); 
                    }

                    String retval = null;
                    switch(info.Type)
                    {
                    case qualelia.DataType.BYTE:
                        retval = ((byte)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.SINT:
                        retval = ((sbyte)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.BOOL:
                        // Values below 0.5 read as 0, so 0.7 shows "1".
                        retval = (info.Dynamic.Value < 0.5f) ? "0" : "1";
                        break;
                    case qualelia.DataType.INT:
                        retval = ((Int16)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.WORD:
                        retval = ((UInt16)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.DINT:
                        retval = ((Int32)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.DWORD:
                        retval = ((UInt32)info.Dynamic.Value).ToString();
                        break;
                    case qualelia.DataType.REAL:
                        // "g6" keeps six significant digits, so 3.14159265 shows "3.14159".
                        retval = ((float)info.Dynamic.Value).ToString("g6");
                        break;
                    case qualelia.DataType.LREAL:
                        retval = ((double)info.Dynamic.Value).ToString("g6");
                        break;

                    default:
                        //for the 8/16-bit-text-data type.
                        if (qualelia.DataTypeExt.IsText(info.Type) == true)
                        {
                            // Text types keep their value in a text-specific dynamic info; any
                            // other dynamic object, or a null text, shows as empty.
                            var txtinfo = info.Dynamic as CM1XplorerDynamicTextSignalInfo;
                            retval = (txtinfo == null) ? "" : (txtinfo.TextValue ?? "");
                        }
                        else
                        {
                            //fallback
                            retval = info.Dynamic.Value.ToString("g6");
                        }
                        break;
                    }

                    string addStr;

                    // A non-empty unit is added after a space, e.g. "12.5" with unit "V" gives
                    // "12.5 V".
                    if (!string.IsNullOrEmpty(info.Unit))
                        addStr = retval + " " + info.Unit;
                    else
                        addStr = retval;

                    return addStr;
                }
            }
        }


        /// <summary>
        /// When noMonaiSignals is true the unit column is hidden. The designer caption of the data
        /// type column is saved here so SetSignals can restore it after a digital setup has cleared
        /// it.
        /// </summary>
        public M1XplorerDiagGrid(bool noMonaiSignals)
        {
            InitializeComponent();

            m_signals = null;
            stringFormatHC = new StringFormat();
            stringFormatHC.Alignment = StringAlignment.Center;
            m_analogHeaderText = m_colDataType.Caption;

            this.m_colUnit.Visible = noMonaiSignals==false;
        }

        /// <summary>
        /// The view name combines the device's iojn with "_Digital" or "_Analog". A painter built
        /// for another name has ioma() called on it and is dropped, so a new one is made below; a
        /// painter kept for the same name has iomb() called instead.
        /// </summary>
        public void SetSignals(iocalv signals, bool bDigitalSignals)
        {
            String viewName = (signals.iojn.ToString()) + (bDigitalSignals ? "_Digital" : "_Analog");
            if ((m_colPainter != null) && (m_colPainter.ioma != viewName))
            {
                m_colPainter.ioma();
                m_colPainter = null;
            }

            int signalCount = 0;

            // The row count comes from iocl for digital signals and from iocj for analog ones. All
            // rows start without info, so they show "?" until SetSignalValues runs.
            if (bDigitalSignals == true)
                signalCount = signals.iocl(iocahb.iocb, true).Length;
            else
                signalCount = signals.iocj(iocahb.iocb, true).Length;

            m_signals = new M1XplorerReqInfo[signalCount];

            for (int i=0;i<m_signals.Length;++i)
                m_signals[i] = new M1XplorerReqInfo(i);

            m_grid.DataSource = m_signals;

            // Digital rows hide the data type column. Analog rows show it again under the saved
            // caption.
            if (bDigitalSignals == true)
            {
                m_colDataType.Caption = "";
                m_colDataType.Visible = false;
            }
            else
            {
                m_colDataType.Caption = m_analogHeaderText;
                m_colDataType.Visible = true;
            }

            if (m_colPainter==null)
                m_colPainter = new iombj(m_gridView, viewName, 1);
            else
                m_colPainter.iomb();
        }

        /// <summary>
        /// Rows are matched to values by index. If more values arrive than there are rows, the
        /// array is rebuilt at the larger size and rebound, but it never shrinks. With 8 rows and 5
        /// values, rows 5 to 7 lose their info and show "?". A null array clears every row.
        /// </summary>
        public void SetSignalValues(qualelia.IoConfiguration.CM1XplorerSignalInfo[] values)
        {
            if (values != null)
            {
                if ((m_signals == null) || (values.Length > m_signals.Length))
                {
                    m_signals = new M1XplorerReqInfo[values.Length];
                    for (int i = 0; i < m_signals.Length; ++i) m_signals[i] = new M1XplorerReqInfo(i);
                    m_grid.DataSource = m_signals;
                }
            }

            if (m_signals == null) return;

            for (int i = 0; i < m_signals.Length; ++i)
                m_signals[i].info = (values == null || (i >= values.Length)) ? null : values[i];

            // Row objects were changed in place, so the rows are redrawn to make the custom-draw
            // handler read the new info.
            m_gridView.InvalidateRows();
        }

        /// <summary>
        /// Only the value column is centred and the others are left-aligned. Inactive signals are
        /// drawn in the system gray text colour, and each known column's text is taken from the
        /// matching row property.
        /// </summary>
        private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            M1XplorerReqInfo info = m_gridView.GetRow(e.RowHandle) as M1XplorerReqInfo;

            if (info == null)
            {
                return;
            }
            if (e.Column == this.m_colValue)
            {
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            }
            else
            {
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            }

            if (!info.Active)
            {
                e.Appearance.ForeColor = SystemColors.GrayText;
            }
            else
            {
                e.Appearance.ForeColor = Color.Black;
            }

            if (e.Column == this.m_colName)
            {
                e.DisplayText = info.Name;
            }
            else if (e.Column == this.m_colSymbol)
            {
                e.DisplayText = info.Symbol;
            }
            else if (e.Column == this.m_colValue)
            {
                e.DisplayText = info.Value;
            }
            else if (e.Column == this.m_colDataType)
            {
                e.DisplayText = info.DataType;
            }
            else if (e.Column == this.m_colUnit)
            {
                e.DisplayText = info.Unit;
            }
            else
            {
                e.DisplayText = e.DisplayText;
            }
        }

        /// <summary>
        /// Skips negative handles and the new-item row. It paints the indicator background with no
        /// text or image, marks the event handled, then draws the row's Nr right-aligned, 4 pixels
        /// in from the right edge and 2 pixels down.
        /// </summary>
        private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if ((e.RowHandle < 0) || view == null) return;
            if (view.IsNewItemRow(e.RowHandle)) return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            e.Handled = true;

            M1XplorerReqInfo info = m_gridView.GetRow(e.RowHandle) as M1XplorerReqInfo;

            if (info == null) return;

            RectangleF rect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Far;

            e.Graphics.DrawString(info.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, fmt);
        }


        #region windows code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.GridControl m_grid;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gridView;
        private DevExpress.XtraGrid.Columns.GridColumn m_colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_ctrlText;
        private DevExpress.XtraGrid.Columns.GridColumn m_colSymbol;
        private DevExpress.XtraGrid.Columns.GridColumn m_colDataType;
        private DevExpress.XtraGrid.Columns.GridColumn m_colValue;
        private DevExpress.XtraGrid.Columns.GridColumn m_colUnit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_ctrlCenterText;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(M1XplorerDiagGrid));
            this.m_grid = new DevExpress.XtraGrid.GridControl();
            this.m_gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_ctrlText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.m_colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_ctrlCenterText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCenterText)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grid
            // 
            resources.ApplyResources(this.m_grid, "grid");
            this.m_grid.MainView = this.m_gridView;
            this.m_grid.Name = "grid";
            this.m_grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_ctrlText,
            this.m_ctrlCenterText});
            this.m_grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_gridView});
            // 
            // m_gridView
            // 
            this.m_gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
            this.m_gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.m_gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
            this.m_gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.m_gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
            this.m_gridView.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
            this.m_gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.m_gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.m_gridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
            this.m_gridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
            this.m_gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.m_gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.m_gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
            this.m_gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.m_gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
            this.m_gridView.Appearance.Row.Options.UseBackColor = true;
            this.m_gridView.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
            this.m_gridView.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.ForeColor")));
            this.m_gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.m_gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this.m_gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colName,
            this.m_colSymbol,
            this.m_colDataType,
            this.m_colValue,
            this.m_colUnit});
            this.m_gridView.DetailHeight = 1000;
            this.m_gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.m_gridView.GridControl = this.m_grid;
            resources.ApplyResources(this.m_gridView, "gridView");
            this.m_gridView.IndicatorWidth = 28;
            this.m_gridView.Name = "gridView";
            this.m_gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.m_gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.m_gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.m_gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.m_gridView.OptionsCustomization.AllowFilter = false;
            this.m_gridView.OptionsCustomization.AllowGroup = false;
            this.m_gridView.OptionsCustomization.AllowSort = false;
            this.m_gridView.OptionsDetail.EnableMasterViewMode = false;
            this.m_gridView.OptionsDetail.SmartDetailHeight = true;
            this.m_gridView.OptionsMenu.EnableColumnMenu = false;
            this.m_gridView.OptionsMenu.EnableFooterMenu = false;
            this.m_gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_gridView.OptionsPrint.ExpandAllDetails = true;
            this.m_gridView.OptionsPrint.PrintDetails = true;
            this.m_gridView.OptionsPrint.PrintFooter = false;
            this.m_gridView.OptionsPrint.PrintGroupFooter = false;
            this.m_gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.m_gridView.OptionsView.RowAutoHeight = true;
            this.m_gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.m_gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_gridView.OptionsView.ShowGroupPanel = false;
            this.m_gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(OnCustomDrawRowIndicator);
            this.m_gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
            // 
            // m_colName
            // 
            resources.ApplyResources(this.m_colName, "colName");
            this.m_colName.ColumnEdit = this.m_ctrlText;
            this.m_colName.FieldName = "Name";
            this.m_colName.Name = "colName";
            this.m_colName.OptionsColumn.AllowFocus = false;
            this.m_colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.m_colName.OptionsColumn.ReadOnly = true;
            this.m_colName.OptionsColumn.ShowInCustomizationForm = false;
            this.m_colName.OptionsFilter.AllowFilter = false;
            // 
            // m_ctrlText
            // 
            resources.ApplyResources(this.m_ctrlText, "readonlyTextEdit");
            this.m_ctrlText.Name = "readonlyTextEdit";
            this.m_ctrlText.ReadOnly = true;
            // 
            // m_colSymbol
            // 
            resources.ApplyResources(this.m_colSymbol, "colSymbol");
            this.m_colSymbol.ColumnEdit = this.m_ctrlText;
            this.m_colSymbol.FieldName = "Symbol";
            this.m_colSymbol.Name = "colSymbol";
            this.m_colSymbol.OptionsColumn.AllowFocus = false;
            this.m_colSymbol.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colSymbol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.m_colSymbol.OptionsColumn.ReadOnly = true;
            this.m_colSymbol.OptionsColumn.ShowInCustomizationForm = false;
            this.m_colSymbol.OptionsFilter.AllowFilter = false;
            // 
            // m_colDataType
            // 
            resources.ApplyResources(this.m_colDataType, "colDataType");
            this.m_colDataType.ColumnEdit = this.m_ctrlText;
            this.m_colDataType.FieldName = "DataType";
            this.m_colDataType.Name = "colDataType";
            this.m_colDataType.OptionsColumn.AllowFocus = false;
            this.m_colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.m_colDataType.OptionsColumn.ReadOnly = true;
            this.m_colDataType.OptionsColumn.ShowInCustomizationForm = false;
            this.m_colDataType.OptionsFilter.AllowFilter = false;
            // 
            // m_colValue
            // 
            this.m_colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
            this.m_colValue.AppearanceCell.Options.UseBackColor = true;
            this.m_colValue.AppearanceCell.Options.UseTextOptions = true;
            this.m_colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.m_colValue, "colValue");
            this.m_colValue.ColumnEdit = this.m_ctrlText;
            this.m_colValue.FieldName = "Value";
            this.m_colValue.Name = "colValue";
            this.m_colValue.OptionsColumn.AllowFocus = false;
            this.m_colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.m_colValue.OptionsColumn.ReadOnly = true;
            this.m_colValue.OptionsColumn.ShowInCustomizationForm = false;
            this.m_colValue.OptionsFilter.AllowFilter = false;
            // 
            // m_colUnit
            // 
            resources.ApplyResources(this.m_colUnit, "colUnit");
            this.m_colUnit.ColumnEdit = this.m_ctrlText;
            this.m_colUnit.FieldName = "Unit";
            this.m_colUnit.Name = "colUnit";
            this.m_colUnit.OptionsColumn.AllowFocus = false;
            this.m_colUnit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colUnit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.m_colUnit.OptionsColumn.ReadOnly = true;
            this.m_colUnit.OptionsColumn.ShowInCustomizationForm = false;
            this.m_colUnit.OptionsFilter.AllowFilter = false;
            // 
            // m_ctrlCenterText
            // 
            this.m_ctrlCenterText.Appearance.Options.UseTextOptions = true;
            this.m_ctrlCenterText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.m_ctrlCenterText, "centeredTextEdit");
            this.m_ctrlCenterText.Name = "centeredTextEdit";
            this.m_ctrlCenterText.ReadOnly = true;
            // 
            // M1XplorerDiagGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grid);
            this.Name = "M1XplorerDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlCenterText)).EndInit();
            this.ResumeLayout(false);

        }



        #endregion
    }







}
