/*
 * Shows the OPC UA client signals of one IO module in a DevExpress grid, one row per signal, for
 * either its analog or its digital signals. InitGrid sizes a row array from the node's real-time
 * signal list and binds it as the grid's data source. SetValues then attaches fresh signal info
 * objects to those rows and invalidates them so the custom draw handlers repaint. Each row formats
 * its signal's name, symbol, data type and value as text, while cell drawing picks the text colour
 * from error and active state. InitGrid must run before SetValues, which reads the row array's
 * length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

namespace qualelia.Utility
{
    public class OpcUAClientDiagGrid : UserControl
    {
        private StringFormat sf;
        /// <summary>
        /// Rows bound to the grid; each row's index in this array is also its displayed number.
        /// </summary>
        private OpcUAClientReqInfo[] reqs;
        /// <summary>
        /// Designer caption of the data type column, kept so an analog grid can restore it after a
        /// digital setup blanked it.
        /// </summary>
        private string analogCaption;
        /// <summary>
        /// Appearance settings keyed by the diag type string built in InitGrid; it is replaced
        /// whenever that key changes.
        /// </summary>
        private GridViewAppearance gridAppearance;

        private System.ComponentModel.IContainer components = null;
        private GridControl grid;
        private GridView gridView;
        private GridColumn colName;
        private RepositoryItemTextEdit readonlyTextEdit;
        private GridColumn colSymbol;
        private GridColumn colDataType;
        private GridColumn colValue;
        private RepositoryItemTextEdit centeredTextEdit;

        public OpcUAClientDiagGrid()
        {
            InitializeComponent();
            reqs = null;

            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            // Read after InitializeComponent, which has already applied the resource caption to
            // the column.
            analogCaption = colDataType.Caption;
        }

        public void InitGrid(IoModuleNode node, bool digital)
        {
            // A null node leaves the grid exactly as it was.
            if (node == null)
                return;

            // The key separates analog and digital grids of each module type, giving the module
            // type name plus "_Analog" or "_Digital".
            string diagType = node.ModuleType.ToString() + (digital ? "_Digital" : "_Analog");
            int size;

            // The existing appearance belongs to another key, so it is cleared and dropped and a
            // new one is built at the end of this method.
            if (gridAppearance != null && gridAppearance.diagType != diagType)
            {
                gridAppearance.Clear();
                gridAppearance = null;
            }


            // Only the signal count is used here; the values arrive later through SetValues.
            if (digital)
                size = node.GetDigitalSignals(SignalListMode.ecsalRealTime, true).Length;
            else
                size = node.GetAnalogSignals(SignalListMode.ecsalRealTime, true).Length;

            // New rows have no info, so every cell shows "?" until the first data arrives.
            reqs = new OpcUAClientReqInfo[size];
            for (int i = 0; i < reqs.Length; ++i)
                reqs[i] = new OpcUAClientReqInfo(i);

            grid.DataSource = reqs;

            if (digital)
            {
                // Digital grids hide the data type column entirely.
                colDataType.Caption = "";
                colDataType.Visible = false;
            }
            else
            {
                colDataType.Caption = analogCaption;
                colDataType.Visible = true;
            }

            // A new appearance is created for a new key; otherwise the existing one is applied
            // again.
            if (gridAppearance == null)
                gridAppearance = new GridViewAppearance(gridView, diagType, 1);
            else
                gridAppearance.setGridAppearance();
        }

        public void SetValues(COpcUAClientSignalInfo[] values)
        {
            // A count mismatch rebuilds and rebinds the rows, so 8 rows and 10 values give 10 new
            // rows; null values keep the current rows.
            if (values != null && values.Length != reqs.Length)
            {
                reqs = new OpcUAClientReqInfo[values.Length];
                for (int i = 0; i < reqs.Length; ++i)
                    reqs[i] = new OpcUAClientReqInfo(i);
                grid.DataSource = reqs;
            }

            for (int i = 0; i < reqs.Length; i++)
                reqs[i].info = (values == null || i >= values.Length) ? null : values[i];

            // When the count matches, the same array stays bound, so only this invalidation makes
            // the draw handlers read the new info.
            gridView.InvalidateRows();
        }

        /// <summary>
        /// Sets the alignment and colour of each cell and replaces its display text with the row's
        /// formatted property for that column.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            OpcUAClientReqInfo req = gridView.GetRow(e.RowHandle) as OpcUAClientReqInfo;
            if (req == null)
                return;

            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;

            // Error takes precedence: a row that has an error and is inactive is still drawn red.
            if (req.Error)
                e.Appearance.ForeColor = Color.Red;
            else if (!req.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;

            if (e.Column == colName)
                e.DisplayText = req.Name;
            else if (e.Column == colSymbol)
                e.DisplayText = req.Symbol;
            else if (e.Column == colValue)
                e.DisplayText = req.Value;
            else if (e.Column == colDataType)
                e.DisplayText = req.DataType;
        }

        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Negative handles and the new-item row keep the grid's default indicator painting.
            if (e.RowHandle < 0 || view == null)
                return;

            if (view.IsNewItemRow(e.RowHandle))
                return;

            // Text and image are cleared so DrawObject paints only the indicator background, and
            // the row number is drawn over it below.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            // Handled is set before the row lookup, so the default indicator is not drawn again
            // even when the row is not a request row.
            e.Handled = true;

            OpcUAClientReqInfo req = gridView.GetRow(e.RowHandle) as OpcUAClientReqInfo;
            if (req == null)
                return;

            // The rectangle is shifted 2 px down and is 4 px narrower, so the right-aligned number
            // stays clear of the indicator's right edge.
            RectangleF rect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2f, e.Bounds.Width - 4f, e.Bounds.Height);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(req.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, format);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUAClientDiagGrid));
            this.grid = new GridControl();
            this.gridView = new GridView();
            this.colName = new GridColumn();
            this.readonlyTextEdit = new RepositoryItemTextEdit();
            this.colSymbol = new GridColumn();
            this.colDataType = new GridColumn();
            this.colValue = new GridColumn();
            this.centeredTextEdit = new RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new RepositoryItem[] {
            this.readonlyTextEdit,
            this.centeredTextEdit});
            this.grid.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedCell.BackColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
            this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
            this.gridView.Appearance.FocusedRow.ForeColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView.Appearance.HideSelectionRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
            this.gridView.Appearance.HideSelectionRow.ForeColor = ((Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
            this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView.Appearance.OddRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Appearance.Row.BackColor = ((Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
            this.gridView.Appearance.Row.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
            this.gridView.Appearance.SelectedRow.ForeColor = ((Color)(resources.GetObject("gridView.Appearance.SelectedRow.ForeColor")));
            this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new GridColumn[] {
            this.colName,
            this.colSymbol,
            this.colDataType,
            this.colValue});
            this.gridView.DetailHeight = 1000;
            this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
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
            this.gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
            this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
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
            this.colValue.AppearanceCell.BackColor = ((Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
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
            // centeredTextEdit
            // 
            this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
            this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
            this.centeredTextEdit.Name = "centeredTextEdit";
            this.centeredTextEdit.ReadOnly = true;
            // 
            // OpcUAClientDiagGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "OpcUAClientDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Wraps one grid row; nr is fixed at construction, while info is replaced on every
        /// SetValues and gives "?" or "" values while it is null.
        /// </summary>
        internal class OpcUAClientReqInfo
        {
            public COpcUAClientSignalInfo info;
            private int nr;

            public OpcUAClientReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            public int Nr => nr;

            public bool Active => info?.Active ?? false;

            public string Name => info?.Name ?? "?";

            public string Symbol => info?.ToString() ?? "?";

            /// <summary>
            /// A null info gives "?" and an inactive signal gives empty text; listed types map to
            /// fixed names, for example Text maps to "String", and any other type falls back to
            /// ConvertToString.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info is null) return "?";
                    if (!info.Active) return "";
                    switch (info.Type)
                    {
                        case qualelia.DataType.Byte: return "Byte";
                        case qualelia.DataType.SByte: return "SByte";
                        case qualelia.DataType.Boolean: return "Boolean";
                        case qualelia.DataType.Int16: return "Int16";
                        case qualelia.DataType.UInt16: return "UInt16";
                        case qualelia.DataType.Int32: return "Int32";
                        case qualelia.DataType.UInt32: return "UInt32";
                        case qualelia.DataType.dtInt64: return "Int64";
                        case qualelia.DataType.Float: return "Float";
                        case qualelia.DataType.Double: return "Double";
                        case qualelia.DataType.Text: return "String";
                        default: return info.Type.ConvertToString();
                    }
                }
            }

            /// <summary>
            /// Any nonzero error code counts as an error.
            /// </summary>
            public bool Error => info != null && info.Error != 0;

            /// <summary>
            /// Checks run in a fixed order: a missing info gives "?", then an error gives the
            /// message or the localized "StrError" text, then an inactive signal gives empty text,
            /// and only then is the value formatted and its unit appended.
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (info.Error != 0)
                    {
                        if (!string.IsNullOrEmpty(info.ErrorMsg))
                            return info.ErrorMsg;
                        return global::LanguageStrings.GetString("StrError");
                    }

                    if (!info.Active)
                        return "";

                    string retVal;
                    switch (info.Type)
                    {
                        case qualelia.DataType.Byte:
                            // The integer casts drop the fraction, so 3.7 shows as "3".
                            retVal = ((byte)info.Value).ToString();
                            break;
                        case qualelia.DataType.SByte:
                            retVal = ((sbyte)info.Value).ToString();
                            break;
                        case qualelia.DataType.Boolean:
                            // The value is rounded at 0.5, so 0.4 shows "0" and 0.6 shows "1".
                            retVal = info.Value < 0.5 ? "0" : "1";
                            break;
                        case qualelia.DataType.Int16:
                            retVal = ((short)info.Value).ToString();
                            break;
                        case qualelia.DataType.UInt16:
                            retVal = ((ushort)info.Value).ToString();
                            break;
                        case qualelia.DataType.Int32:
                            retVal = ((int)info.Value).ToString();
                            break;
                        case qualelia.DataType.UInt32:
                            retVal = ((uint)info.Value).ToString();
                            break;
                        case qualelia.DataType.Float:
                            // "g6" keeps six significant digits, so 3.14159265 shows as "3.14159".
                            retVal = ((float)info.Value).ToString("g6");
                            break;
                        default:
                            // Text types read TextValue from the text subclass, or give "" if the
                            // info is not that subclass. Other types such as Int64 and Double also
                            // use "g6", so 1234567 shows as "1.23457E+06".
                            if (info.Type.IsText())
                                retVal = (info as COpcUAClientTextSignalInfo)?.TextValue ?? "";
                            else
                                retVal = info.Value.ToString("g6");
                            break;
                    }

                    // The unit follows the value after one space.
                    if (!string.IsNullOrEmpty(info.Unit))
                        return retVal + " " + info.Unit;

                    return retVal;
                }
            }
        }
    }
}
