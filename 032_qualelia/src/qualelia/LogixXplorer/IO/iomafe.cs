/*
 * Shows the signals of one module in a read-only grid with name, symbol, data type and value
 * columns, one row per signal slot. SetModule sizes the row array from the module's digital or
 * analog signal list, binds it to the grid and sets up a layout object keyed by module and kind.
 * SetSignals later fills each row wrapper with the latest signal info, rebuilding the rows if the
 * count differs. The cell and row-indicator drawing handlers take their text from the LogixReqInfo
 * properties rather than the bound values. Missing signals show "?", and inactive or missing ones
 * are drawn grey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

// ReSharper disable once CheckNamespace
namespace qualelia.LogixXplorer.IO
{
    /// <summary>
    /// SetModule must run before SetSignals, because rows is null after construction and SetSignals
    /// reads rows.Length.
    /// </summary>
    public class iomafe : UserControl
    {
        private StringFormat centerFormat;
        /// <summary>
        /// Row wrappers bound as the grid's data source; each index matches the signal's position
        /// in the arrays passed to SetSignals.
        /// </summary>
        private LogixReqInfo[] rows;
        /// <summary>
        /// Designer caption of the data type column, kept so it can be restored after a digital
        /// module blanks it.
        /// </summary>
        private readonly string dataTypeCaption;

        /// <summary>
        /// Layout object for the current module key; null until the first SetModule call.
        /// </summary>
        private iombj layout;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
        private DevExpress.XtraGrid.Columns.GridColumn colDataType;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;

        public iomafe()
        {
            InitializeComponent();

            rows = null;

            centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;

            // Read after InitializeComponent so the caption already applied from resources is the
            // one saved.
            dataTypeCaption = this.colDataType.Caption;
        }

        /// <summary>
        /// The key joins module.iojn with _Digital or _Analog, so the analog and digital grids of
        /// one module get different keys.
        /// </summary>
        public void SetModule(iocalv module, bool digital)
        {
            var key = module.iojn + (digital ? "_Digital" : "_Analog");

            // A layout built for another key is passed to ioma() and dropped, so the check at the
            // end builds a fresh one; for the same key it is kept and iomb() is called instead.
            if (layout != null && layout.ioma != key)
            {
                layout.ioma();
                layout = null;
            }

            int count;
            // The row count comes from the length of the digital (iocl) or analog (iocj) list for
            // iocahb.Custom; the lists themselves are not kept.
            if (digital)
                count = module.iocl(iocahb.Custom, true).Length;
            else
                count = module.iocj(iocahb.Custom, true).Length;

            // New rows have a null info, so every cell shows "?" until SetSignals supplies data.
            rows = new LogixReqInfo[count];

            for (var i = 0; i < rows.Length; i++)
                rows[i] = new LogixReqInfo(i);

            grid.DataSource = rows;

            // Digital grids hide the data type column and blank its caption; analog grids restore
            // the saved caption and show the column.
            if (digital)
            {
                colDataType.Caption = "";
                colDataType.Visible = false;
            }
            else
            {
                colDataType.Caption = dataTypeCaption;
                colDataType.Visible = true;
            }

            if (layout == null)
                layout = new iombj(gridView, key, 1);
            else
                layout.iomb();
        }

        /// <summary>
        /// Copies signal infos into the rows by position. If the array length differs from the row
        /// count, the rows are rebuilt and rebound; for example, 5 rows and 8 signals give 8 new
        /// rows numbered 0 to 7. A null array keeps the rows but clears every info, so each row
        /// shows "?". Repainting is enough to show the change, because the cell text is read from
        /// the wrappers at paint time.
        /// </summary>
        public void SetSignals(CLogixSignalInfo[] signals)
        {
            if (signals != null && signals.Length != rows.Length)
            {
                rows = new LogixReqInfo[signals.Length];
                for (var i = 0; i < rows.Length; i++)
                    rows[i] = new LogixReqInfo(i);

                grid.DataSource = rows;
            }

            // The bounds check only matters for a null array; otherwise the lengths match at this
            // point.
            for (var i = 0; i < rows.Length; i++)
                rows[i].info = signals == null || i >= signals.Length ? null : signals[i];

            gridView.InvalidateRows();
        }

        /// <summary>
        /// Sets each cell's text and colours from the row wrapper. The value column is centred and
        /// the other columns are left-aligned. Text is grey when Active is false, which includes
        /// rows whose info is null.
        /// </summary>
        private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var row = gridView.GetRow(e.RowHandle) as LogixReqInfo;
            if (row == null)
                return;

            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

            if (!row.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;

            // Each known column takes its text from the matching wrapper property; any other
            // column keeps the grid's own text.
            if (e.Column == colName)
            {
                e.DisplayText = row.Name;
                return;
            }

            if (e.Column == colSymbol)
            {
                e.DisplayText = row.Symbol;
                return;
            }

            if (e.Column == colValue)
            {
                e.DisplayText = row.Value;
                return;
            }

            if (e.Column == colDataType)
            {
                e.DisplayText = row.DataType;
                return;
            }

            e.DisplayText = e.DisplayText;
        }

        /// <summary>
        /// Replaces the row indicator content with the row's Nr, right-aligned. The indicator
        /// background is painted with no text or image, and then the number is drawn on it.
        /// Negative handles and the new-item row keep the default drawing.
        /// </summary>
        private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if ((e.RowHandle < 0) || (view == null))
                return;

            if (view.IsNewItemRow(e.RowHandle))
                return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            e.Painter.DrawObject(e.Info);
            // Handled is set before the row lookup, so a handle without a LogixReqInfo still gets
            // a blank indicator.
            e.Handled = true;

            var row = gridView.GetRow(e.RowHandle) as LogixReqInfo;
            if (row == null)
                return;

            // The text box is moved down 2 pixels and narrowed by 4, so the right-aligned number
            // clears the right edge; a 28-pixel-wide indicator leaves 24 pixels for it.
            var bounds = new RectangleF(
                e.Bounds.Left,
                e.Bounds.Top + 2,
                e.Bounds.Width - 4,
                e.Bounds.Height
                );
            var format = new StringFormat();
            format.Alignment = StringAlignment.Far;

            // Nr is the zero-based position given when the row was created, so the first row shows
            // 0.
            e.Graphics.DrawString(
                row.Nr.ToString(),
                e.Appearance.Font,
                e.Appearance.GetForeBrush(e.Cache),
                bounds,
                format);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomafe));
        	this.grid = new DevExpress.XtraGrid.GridControl();
        	this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        	this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        	this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        	this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        	this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
        	this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
        	this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
        	((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// grid
        	// 
        	resources.ApplyResources(this.grid, "grid");
        	this.grid.MainView = this.gridView;
        	this.grid.Name = "grid";
        	this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
									this.readonlyTextEdit,
									this.centeredTextEdit});
        	this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
									this.gridView});
        	// 
        	// readonlyTextEdit
        	// 
        	resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
        	this.readonlyTextEdit.Name = "readonlyTextEdit";
        	this.readonlyTextEdit.ReadOnly = true;
        	// 
        	// centeredTextEdit
        	// 
        	this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
        	this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        	resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
        	this.centeredTextEdit.Name = "centeredTextEdit";
        	this.centeredTextEdit.ReadOnly = true;
        	// 
        	// gridView
        	// 
        	this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
        	this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
        	this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
        	this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
        	this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
        	this.gridView.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
        	this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
        	this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
        	this.gridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
        	this.gridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
        	this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
        	this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
        	this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
        	this.gridView.Appearance.OddRow.Options.UseBackColor = true;
        	this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
        	this.gridView.Appearance.Row.Options.UseBackColor = true;
        	this.gridView.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
        	this.gridView.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.ForeColor")));
        	this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
        	this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
        	this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
									this.colName,
									this.colSymbol,
									this.colDataType,
									this.colValue});
        	this.gridView.DetailHeight = 1000;
        	this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        	this.gridView.GridControl = this.grid;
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
        	this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
        	this.gridView.OptionsView.RowAutoHeight = true;
        	this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
        	this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        	this.gridView.OptionsView.ShowGroupPanel = false;
        	this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
        	this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
        	// 
        	// colName
        	// 
        	resources.ApplyResources(this.colName, "colName");
        	this.colName.ColumnEdit = this.readonlyTextEdit;
        	this.colName.FieldName = "Name";
        	this.colName.Name = "colName";
        	this.colName.OptionsColumn.AllowFocus = false;
        	this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        	this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        	this.colName.OptionsColumn.ReadOnly = true;
        	this.colName.OptionsColumn.ShowInCustomizationForm = false;
        	this.colName.OptionsFilter.AllowFilter = false;
        	// 
        	// colSymbol
        	// 
        	resources.ApplyResources(this.colSymbol, "colSymbol");
        	this.colSymbol.ColumnEdit = this.readonlyTextEdit;
        	this.colSymbol.FieldName = "Symbol";
        	this.colSymbol.Name = "colSymbol";
        	this.colSymbol.OptionsColumn.AllowFocus = false;
        	this.colSymbol.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        	this.colSymbol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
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
        	this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        	this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        	this.colDataType.OptionsColumn.ReadOnly = true;
        	this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
        	this.colDataType.OptionsFilter.AllowFilter = false;
        	// 
        	// colValue
        	// 
        	this.colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
        	this.colValue.AppearanceCell.Options.UseBackColor = true;
        	this.colValue.AppearanceCell.Options.UseTextOptions = true;
        	this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        	resources.ApplyResources(this.colValue, "colValue");
        	this.colValue.ColumnEdit = this.centeredTextEdit;
        	this.colValue.FieldName = "Value";
        	this.colValue.Name = "colValue";
        	this.colValue.OptionsColumn.AllowFocus = false;
        	this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        	this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        	this.colValue.OptionsColumn.ReadOnly = true;
        	this.colValue.OptionsColumn.ShowInCustomizationForm = false;
        	this.colValue.OptionsFilter.AllowFilter = false;
        	// 
        	// LogixXplorerDiagGrid
        	// 
        	resources.ApplyResources(this, "$this");
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.grid);
        	this.Name = "LogixXplorerDiagGrid";
        	((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        	this.ResumeLayout(false);
        }

        /// <summary>
        /// Wraps one grid row: a fixed position Nr plus the signal info set by SetSignals, which
        /// may be null. Every text property returns "?" for a null info, and DataType and Value
        /// return an empty string for an inactive signal.
        /// </summary>
        internal class LogixReqInfo
        {
            public CLogixSignalInfo info;

            private int nr;

            public LogixReqInfo(int nr)
            {
                this.nr = nr;
                this.info = null;
            }

            public int Nr
            {
                get { return nr; }
            }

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

            public string Symbol
            {
                get
                {
                    if (info == null) return "?";
                    return info.Symbol;
                }
            }

            /// <summary>
            /// Fixed numeric types map to their own names; any other non-text type uses
            /// DataTypeExt.ConvertToString.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info == null) return "?";
                    if (!info.Active) return "";
                    switch (info.Type)
                    {
                        case qualelia.DataType.t_BYTE:
                            return "BYTE";
                        case qualelia.DataType.t_SINT:
                            return "SINT";
                        case qualelia.DataType.t_BOOL:
                            return "BOOL";
                        case qualelia.DataType.t_INT:
                            return "INT";
                        case qualelia.DataType.t_WORD:
                            return "WORD";
                        case qualelia.DataType.t_DINT:
                            return "DINT";
                        case qualelia.DataType.t_DWORD:
                            return "DWORD";
                        case qualelia.DataType.t_REAL:
                            return "REAL";
                        case qualelia.DataType.t_LREAL:
                            return "LREAL";
                        default:
                            if (DataTypeExt.IsText(info.Type))
                            {
                                int len = DataTypeExt.GetStringLength(info.Type);
                                // A text length of 82 shows as plain STRING; any other length is
                                // shown in brackets, so a length of 40 gives STRING(40).
                                if (len == 82)
                                {
                                    return "STRING";
                                }
                                else
                                {
                                    return $"STRING({len})";
                                }
                            }
                            else
                            {
                                return DataTypeExt.ConvertToString(info.Type);
                            }
                    }
                }
            }

            /// <summary>
            /// Casts info.Value to the signal's type before formatting, then appends the unit after
            /// a space when one is set. BOOL shows 0 below 0.5 and 1 otherwise. REAL, and non-text
            /// types with no case of their own, use six significant digits; for example, 3.14159265
            /// becomes 3.14159.
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null) return "?";
                    if (!info.Active) return "";

                    string tmp;
                    switch (info.Type)
                    {
                        case qualelia.DataType.t_BYTE:
                            tmp = ((byte)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_SINT:
                            tmp = ((sbyte)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_BOOL:
                            tmp = info.Value < 0.5 ? "0" : "1";
                            break;
                        case qualelia.DataType.t_INT:
                            tmp = ((short)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_WORD:
                            tmp = ((ushort)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_DINT:
                            tmp = ((int)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_DWORD:
                            tmp = ((uint)info.Value).ToString();
                            break;
                        case qualelia.DataType.t_REAL:
                            tmp = ((float)info.Value).ToString("g6");
                            break;
                        default:
                            if (DataTypeExt.IsText(info.Type))
                            {
                                // Returns early so text values never get the unit suffix; a null
                                // text, or an info that is not a CLogixTextSignalInfo, shows as
                                // empty.
                                return (info as CLogixTextSignalInfo)?.TextValue ?? "";
                            }
                            else
                            {
                                tmp = ((double)info.Value).ToString("g6");
                            }

                            break;
                    }

                    if (!string.IsNullOrEmpty(info.Unit))
                        return tmp + " " + info.Unit;
                    else
                        return tmp;
                }
            }
        }
    }
}
