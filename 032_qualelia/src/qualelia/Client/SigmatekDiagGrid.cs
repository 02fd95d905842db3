/*
 * Shows a read-only DevExpress grid of diagnostic signals, one row per SigmatekReqInfo, with name,
 * symbol, address, data type and value columns. SetConnection sizes the row array from the count
 * the connection reports for digital or analog signals, binds it to the grid, and creates or
 * reapplies the layout store for that connection and kind. SetSignalInfos later attaches
 * CSigmatekSignalInfo results to the rows and repaints. Cell text is produced in CustomDrawCell
 * from the row properties, and the row indicator shows each row's zero-based number. SetConnection
 * must run before SetSignalInfos, which reads reqInfos.Length.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    internal class SigmatekDiagGrid : UserControl
    {
        /// <summary>
        /// Row objects bound as the grid's data source; the index of each element equals its Nr.
        /// </summary>
        private SigmatekDiagGrid.SigmatekReqInfo[] reqInfos;
        /// <summary>
        /// Designer caption of the data type column, kept so it can be restored when a grid is
        /// switched back to analog after being emptied for digital.
        /// </summary>
        private string dataTypeCaption;
        private StringFormat centerFormat;
        /// <summary>
        /// Layout object tied to one cache key (connection plus analog or digital); it is replaced
        /// when SetConnection is called with a different key.
        /// </summary>
        private iombj layoutStore;

        public SigmatekDiagGrid()
        {
            InitializeComponent();
            reqInfos = null;
            centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            // Read after InitializeComponent so the caption comes from the applied resources.
            dataTypeCaption = colDataType.Caption;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SigmatekDiagGrid));
            grid = new DevExpress.XtraGrid.GridControl();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            colName = new GridColumn();
            readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            colSymbol = new GridColumn();
            colAddress = new GridColumn();
            colDataType = new GridColumn();
            colValue = new GridColumn();
            centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(centeredTextEdit)).BeginInit();
            SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(grid, "grid");
            // 
            // 
            // 
            grid.EmbeddedNavigator.Name = "";
            grid.MainView = gridView;
            grid.Name = "grid";
            grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            readonlyTextEdit,
            centeredTextEdit});
            grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = Color.PaleGreen;
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedCell.BackColor = SystemColors.Control;
            this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.BackColor = SystemColors.Control;
            this.gridView.Appearance.FocusedRow.ForeColor = SystemColors.WindowText;
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView.Appearance.HideSelectionRow.BackColor = SystemColors.Control;
            this.gridView.Appearance.HideSelectionRow.ForeColor = SystemColors.WindowText;
            this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridView.Appearance.OddRow.BackColor = Color.Gainsboro;
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Appearance.Row.BackColor = SystemColors.Control;
            this.gridView.Appearance.Row.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.BackColor = Color.White;
            this.gridView.Appearance.SelectedRow.ForeColor = Color.Black;
            this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new GridColumn[] {
            colName,
            colSymbol,
            colAddress,
            colDataType,
            colValue});
            this.gridView.DetailHeight = 1000;
            this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridView.GridControl = grid;
            this.gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            resources.ApplyResources(gridView, "gridView");
            this.gridView.IndicatorWidth = 28;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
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
            this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            gridView.CustomDrawRowIndicator += gridView_CustomDrawRowIndicator;
            gridView.CustomDrawCell += gridView_CustomDrawCell;
            // 
            // colName
            // 
            resources.ApplyResources(colName, "colName");
            colName.ColumnEdit = readonlyTextEdit;
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.OptionsColumn.AllowFocus = false;
            colName.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colName.OptionsColumn.AllowMove = false;
            colName.OptionsColumn.AllowSort = DefaultBoolean.False;
            colName.OptionsColumn.ReadOnly = true;
            colName.OptionsColumn.ShowInCustomizationForm = false;
            colName.OptionsFilter.AllowFilter = false;
            // 
            // readonlyTextEdit
            // 
            resources.ApplyResources(readonlyTextEdit, "readonlyTextEdit");
            readonlyTextEdit.Name = "readonlyTextEdit";
            readonlyTextEdit.ReadOnly = true;
            // 
            // colSymbol
            // 
            resources.ApplyResources(colSymbol, "colSymbol");
            colSymbol.ColumnEdit = readonlyTextEdit;
            colSymbol.FieldName = "Symbol";
            colSymbol.Name = "colSymbol";
            colSymbol.OptionsColumn.AllowFocus = false;
            colSymbol.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colSymbol.OptionsColumn.AllowMove = false;
            colSymbol.OptionsColumn.AllowSort = DefaultBoolean.False;
            colSymbol.OptionsColumn.ReadOnly = true;
            colSymbol.OptionsColumn.ShowInCustomizationForm = false;
            colSymbol.OptionsFilter.AllowFilter = false;
            // 
            // colAddress
            // 
            resources.ApplyResources(colAddress, "colAddress");
            colAddress.ColumnEdit = readonlyTextEdit;
            colAddress.FieldName = "Address";
            colAddress.Name = "colAddress";
            colAddress.OptionsColumn.AllowFocus = false;
            colAddress.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colAddress.OptionsColumn.AllowMove = false;
            colAddress.OptionsColumn.AllowSort = DefaultBoolean.False;
            colAddress.OptionsColumn.ReadOnly = true;
            colAddress.OptionsColumn.ShowInCustomizationForm = false;
            colAddress.OptionsFilter.AllowFilter = false;
            // 
            // colDataType
            // 
            resources.ApplyResources(colDataType, "colDataType");
            colDataType.ColumnEdit = readonlyTextEdit;
            colDataType.FieldName = "DataType";
            colDataType.Name = "colDataType";
            colDataType.OptionsColumn.AllowFocus = false;
            colDataType.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colDataType.OptionsColumn.AllowMove = false;
            colDataType.OptionsColumn.AllowSort = DefaultBoolean.False;
            colDataType.OptionsColumn.ReadOnly = true;
            colDataType.OptionsColumn.ShowInCustomizationForm = false;
            colDataType.OptionsFilter.AllowFilter = false;
            // 
            // colValue
            // 
            this.colValue.AppearanceCell.BackColor = SystemColors.Control;
            this.colValue.AppearanceCell.Options.UseBackColor = true;
            this.colValue.AppearanceCell.Options.UseTextOptions = true;
            this.colValue.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(colValue, "colValue");
            colValue.ColumnEdit = centeredTextEdit;
            colValue.FieldName = "Value";
            colValue.Name = "colValue";
            colValue.OptionsColumn.AllowFocus = false;
            colValue.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colValue.OptionsColumn.AllowMove = false;
            colValue.OptionsColumn.AllowSort = DefaultBoolean.False;
            colValue.OptionsColumn.ReadOnly = true;
            colValue.OptionsColumn.ShowInCustomizationForm = false;
            colValue.OptionsFilter.AllowFilter = false;
            // 
            // centeredTextEdit
            // 
            this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
            this.centeredTextEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(centeredTextEdit, "centeredTextEdit");
            centeredTextEdit.Name = "centeredTextEdit";
            centeredTextEdit.ReadOnly = true;
            // 
            // SigmatekDiagGrid
            // 
            Controls.Add(grid);
            resources.ApplyResources(this, "$this");
            Name = "SigmatekDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(centeredTextEdit)).EndInit();
            ResumeLayout(false);
        }

#endregion 

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private GridColumn colSymbol;
        private GridColumn colValue;
        private GridColumn colDataType;
        private GridColumn colAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// One grid row: a fixed position number plus the signal info that SetSignalInfos attaches,
        /// which stays null until results arrive.
        /// </summary>
        internal class SigmatekReqInfo
        {
            public CSigmatekSignalInfo info;
            private int nr;

            public SigmatekReqInfo(int nr)
            {
                this.nr = nr;
                this.info = null;
            }

            /// <summary>
            /// Zero-based position assigned when the row array is built, drawn in the row
            /// indicator.
            /// </summary>
            public int Nr => nr;

            public bool Active
            {
                get
                {
                    if (info == null)
                        return false;

                    return info.Active;
                }
            }

            /// <summary>
            /// A row without info shows "?" here and in the other text properties.
            /// </summary>
            public string Name
            {
                get
                {
                    if (info == null)
                        return "?";

                    return info.Name;
                }
            }

            public string Symbol
            {
                get
                {
                    if (info == null)
                        return "?";

                    return info.Symbol;
                }
            }

            /// <summary>
            /// Inactive signals show an empty address; active ones get "%m" plus eight uppercase
            /// hex digits, so address 255 becomes "%m000000FF".
            /// </summary>
            public string Address
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    return "%m" + info.Address.ToString("X8");
                }
            }

            public string DataType
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    return info.DType;
                }
            }

            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    // Each integer type is formatted through a cast to that type; Float and any
                    // other type use "g6", which keeps six significant digits, so 3.14159265 shows
                    // as 3.14159.
                    string res;
                    switch (info.Type)
                    {
                        case qualelia.DataType.Byte:
                            res = ((byte) info.Value).ToString();
                            break;
                        case qualelia.DataType.SByte:
                            res = ((sbyte) info.Value).ToString();
                                break;
                        case qualelia.DataType.Bool:
                            // Bool is shown as "0" below 0.5 and "1" otherwise, so 0.7 shows as
                            // "1".
                            res = info.Value < 0.5 ? "0" : "1";
                                break;
                        case qualelia.DataType.Int16:
                            res = ((Int16) info.Value).ToString();
                                break;
                        case qualelia.DataType.UInt16:
                            res = ((UInt16) info.Value).ToString();
                                break;
                        case qualelia.DataType.Int32:
                            res = ((Int32) info.Value).ToString();
                                break;
                        case qualelia.DataType.UInt32:
                            res = ((UInt32)info.Value).ToString();
                            break;
                        case qualelia.DataType.Float:
                           res = ((float) info.Value).ToString("g6");
                                break;
                        default:
                            res = (info.Value).ToString("g6");
                                break;
                    }

                    // A non-empty unit is appended after a space, e.g. "12 mm".
                    return String.IsNullOrEmpty(info.Unit) ? res : res + " " + info.Unit;
                }
            }
        }


        public void SetConnection(iocalv diag, bool digital)
        {
            // The cache key separates layouts per connection and per analog or digital view.
            string cacheKey = diag.iojn + (digital ? "_Digital" : "_Analog");
            // A layout store belonging to another key is released through ioma and dropped, so a
            // fresh one is built below for the new key.
            if (layoutStore != null && layoutStore.ioma != cacheKey)
            {
                layoutStore.ioma();
                layoutStore = null;
            }

            int cnt;
            // Only the length of the returned array is used, to decide how many rows to create.
            if (digital)
                cnt = diag.iocl(iocahb.iomd, true).Length;
            else
                cnt = diag.iocj(iocahb.iomd, true).Length;

            reqInfos = new SigmatekReqInfo[cnt];
            for (int i = 0; i < reqInfos.Length; i++)
                reqInfos[i] = new SigmatekReqInfo(i);

            // All rows start with null info and therefore display "?" until SetSignalInfos
            // supplies data.
            grid.DataSource = reqInfos;
            // Digital signals have no data type, so the column is hidden and its caption cleared;
            // analog restores the saved caption.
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

            // A store that survived because the key matched is reapplied through iomb instead of
            // being recreated.
            if (layoutStore == null)
                layoutStore = new iombj(gridView, cacheKey, 1);
            else
                layoutStore.iomb();

        }

        /// <summary>
        /// Attaches signal infos by index; a null array leaves the row count and clears every row's
        /// info.
        /// </summary>
        public void SetSignalInfos(CSigmatekSignalInfo[] info)
        {
            // When the result count differs from the row count, the rows are rebuilt and rebound
            // so each info gets a row.
            if (info != null && info.Length != reqInfos.Length)
            {
                reqInfos = new SigmatekReqInfo[info.Length];
                for (int i = 0; i < reqInfos.Length; i++)
                    reqInfos[i] = new SigmatekReqInfo(i);

                grid.DataSource = reqInfos;
            }

            // Rows beyond the end of info, or all rows when info is null, get null and show "?".
            for (int i = 0; i < reqInfos.Length; i++)
                reqInfos[i].info = info == null || i >= info.Length ? null : info[i];

            // Rows are repainted because the bound array objects changed without the grid being
            // told.
            gridView.InvalidateRows();
        }

        /// <summary>
        /// Supplies alignment, colour and text for every cell from the row object; value cells are
        /// centred, the rest left-aligned.
        /// </summary>
        void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var info = gridView.GetRow(e.RowHandle) as SigmatekReqInfo;

            if (info == null) return;

            if (e.Column == this.colValue)
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

            // Inactive signals are drawn in grey text, active ones in black.
            if (!info.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;

            if (e.Column == this.colName)
            {
                e.DisplayText = info.Name;
                return;
            }
            else if (e.Column == this.colSymbol)
            {
                e.DisplayText = info.Symbol;
                return;
            }
            else if (e.Column == this.colValue)
            {
                e.DisplayText = info.Value;
                return;
            }
            else if (e.Column == this.colDataType)
            {
                e.DisplayText = info.DataType;
                return;
            }
            else if (e.Column == this.colAddress)
            {
                e.DisplayText = info.Address;
                return;
            }

            e.DisplayText = e.DisplayText;
            return;
        }

        /// <summary>
        /// Replaces the indicator content with the row's Nr, drawn right-aligned.
        /// </summary>
        void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView g = sender as GridView;

            // Header (negative handles) and the new item row keep the default indicator drawing.
            if (e.RowHandle < 0 || g == null)
                return;

            if (g.IsNewItemRow(e.RowHandle))
                return;

            // The background is painted without text or image first, then Handled stops the grid
            // from drawing over it.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;

            var info = gridView.GetRow(e.RowHandle) as SigmatekReqInfo;
            if (info == null) return;

            // Text rectangle is 2 px lower and 4 px narrower than the cell so the number sits off
            // the top and right edges.
            var indicatorTextBounds = new RectangleF(
                e.Bounds.Left,
                e.Bounds.Top + 2,
                e.Bounds.Width - 4,
                e.Bounds.Height);

            var nrstr = new StringFormat();
            nrstr.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(
                info.Nr.ToString(),
                e.Appearance.Font,
                e.Appearance.GetForeBrush(e.Cache),
                indicatorTextBounds,
                nrstr);
        }
    }
}
