/*
 * A user control with a read-only DevExpress grid showing one row per Modbus master request, with
 * name, address and value columns. SetDevice sizes the row array from the device's request list
 * for a mode and a read or write direction. UpdateValues then attaches the latest
 * CModbusMasterSignalInfo to each row by position, rebuilding the rows when the count changes. The
 * cell texts come from ModbusMasterReqInfo properties in CustomDrawCell. The row indicator is
 * drawn by hand to show each row's number. Rows with no signal or an inactive signal are drawn in
 * gray.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Drawing.Helpers;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns.Unbound;

namespace qualelia.Client
{
    class ModbusMasterDiagGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Grid row wrapper with a fixed position number and an info reference that UpdateValues
        /// replaces; each property returns a placeholder while info is null.
        /// </summary>
        internal class ModbusMasterReqInfo
        {
            public ModbusMasterReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            /// <summary>
            /// Null means no data yet: Active is false, Name is empty, and Address and Value show
            /// "?".
            /// </summary>
            public qualelia.IoConfiguration.CModbusMasterSignalInfo info;
            private int nr;

            public int Nr
            {
                get
                {
                    return nr;
                }
            }

            public bool Active
            {
                get
                {
                    if (info == null)
                        return false;
                    return info.Active;
                }
            }

            public string Name
            {
                get
                {
                    if (info == null)
                        return "";
                    return info.Name;
                }
            }

            /// <summary>
            /// Formats "slave.address[.suffix]", with the address decimal or as four hex digits per
            /// OptionsForm.ShowDecimal; e.g. SlaveNr 1, Address 300, BitNr 5 in hex gives
            /// "1.012C.5", and BitNr -2 or -3 give "1.012C.L" or "1.012C.H".
            /// </summary>
            public string Address
            {
                get
                {
                    if(info == null)
                        return "?";
                    System.Text.StringBuilder b = new System.Text.StringBuilder();
                    b.Append(info.SlaveNr);
                    b.Append(".");
                    if (OptionsForm.ShowDecimal)
                        b.Append(info.Address);
                    else
                        b.Append(info.Address.ToString("X4"));
                    // Other negative BitNr values add no suffix, giving just "slave.address".
                    if (info.BitNr >= 0)
                    {
                        b.Append(".");
                        b.Append(info.BitNr);
                    }
                    else if (info.BitNr == -2)
                        b.Append(".L");
                    else if (info.BitNr == -3)
                        b.Append(".H");

                    return b.ToString();
                }
            }

            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";
                    // An inactive signal shows an empty value, while a missing one shows "?".
                    if (!info.Active)
                        return "";
                    // Float signals are cast to float before formatting; all other types use
                    // Value's own ToString.
                    if (info.Type == qualelia.DataType.Float)
                        return ((float)info.Value).ToString();
                    else
                        return info.Value.ToString();
                }
            }
        }

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        private System.ComponentModel.Container components;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private StringFormat alignTopCenter;

        /// <summary>
        /// Bound as the grid's DataSource; null until SetDevice or a later rebuild in UpdateValues
        /// assigns it.
        /// </summary>
        private ModbusMasterReqInfo[] reqData;

        public ModbusMasterDiagGrid()
        {
            InitializeComponent();
            this.reqData = null;
            alignTopCenter = new StringFormat();
            alignTopCenter.Alignment = StringAlignment.Center;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusMasterDiagGrid));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.EmbeddedNavigator.Name = IOManagerResources.iomkg;
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.readonlyTextEdit,this.centeredTextEdit});
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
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
            this.colName,this.colAddress,
            this.colValue});
            this.gridView.DetailHeight = 1000;
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.grid;
            this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.IndicatorWidth = 28;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false ;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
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
            this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedRow;
            this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.ColumnEdit = this.readonlyTextEdit;
            this.colAddress.FieldName = "Address";
            this.colAddress.Name = "colAddress";
            this.colAddress.OptionsColumn.AllowFocus = false;
            this.colAddress.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colAddress.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colAddress.OptionsColumn.ReadOnly = true;
            this.colAddress.OptionsColumn.ShowInCustomizationForm = false;
            this.colAddress.OptionsFilter.AllowFilter = false;
            // 
            // readonlyTextEdit
            // 
            resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
            this.readonlyTextEdit.Name = "readonlyTextEdit";
            this.readonlyTextEdit.ReadOnly = true;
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
            this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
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
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            this.colName.FieldName = "Name";
            this.colName.ColumnEdit = this.readonlyTextEdit;
            this.colName.OptionsColumn.AllowFocus = false;
            this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.OptionsColumn.ShowInCustomizationForm = false;
            this.colName.OptionsFilter.AllowFilter = false;
            // 
            // ModbusMasterDiagGrid
            // 
            this.Controls.Add(this.grid);
            resources.ApplyResources(this, "$this");
            this.Name = "ModbusMasterDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only the length of the list from iocl (read) or iocj (write) is used. Rows are numbered
        /// 0 to size-1 with no info, so they show "?" until UpdateValues runs.
        /// </summary>
        public void SetDevice(iocalv modbusMaster, iocahb mode, bool read)
        {
            int size;
            if (read)
                size = modbusMaster.iocl(mode, true).Length;
            else
                size = modbusMaster.iocj(mode, true).Length;
            
            this.reqData = new ModbusMasterReqInfo[size];
            for (int i = 0; i < this.reqData.Length; ++i)
            {
                this.reqData[i] = new ModbusMasterReqInfo(i);
            }
            this.grid.DataSource = this.reqData;
        }

        /// <summary>
        /// Reads reqData.Length, so SetDevice must have been called first.
        /// </summary>
        public void UpdateValues(qualelia.IoConfiguration.CModbusMasterSignalInfo[] reqList)
        {
            // Rows are rebuilt only when a non-null list has a different length; with the same
            // length the existing row objects and DataSource are kept.
            if (reqList != null && reqList.Length != this.reqData.Length)
            {
                this.reqData = new ModbusMasterReqInfo[reqList.Length];
                for (int i = 0; i < this.reqData.Length; ++i)
                {
                    this.reqData[i] = new ModbusMasterReqInfo(i);
                }
                this.grid.DataSource = this.reqData;
            }
            for (int i = 0; i < this.reqData.Length; ++i )
                this.reqData[i].info = reqList == null || i >= reqList.Length ? null : reqList[i];

            // The bound array raises no change notifications, so rows are invalidated to repaint
            // with the new info.
            this.gridView.InvalidateRows();
        }

        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // GetRow yields no ModbusMasterReqInfo for non-data rows, which are left to default
            // drawing.
            ModbusMasterReqInfo req = this.gridView.GetRow(e.RowHandle) as ModbusMasterReqInfo;
            if (req == null)
                return;

            if (e.Column == this.colValue)
            {
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            }
            else
            {
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            }
            // Rows with no signal or an inactive signal are grayed; active ones are drawn in
            // black.
            if(!req.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;
            // Display text for each column comes from the row's properties.
            if (e.Column == this.colAddress)
            {
                    e.DisplayText = req.Address;
                    return;
            }
            if (e.Column == this.colValue)
            {
                    e.DisplayText = req.Value;
                    return;
            }
            if (e.Column == this.colName)
            {
                e.DisplayText = req.Name;
                return;
            }

            e.DisplayText = e.DisplayText;
        }

        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Header, group and new-item rows keep the grid's default indicator drawing.
            if (e.RowHandle < 0 || view == null) return;
            if (view.IsNewItemRow(e.RowHandle)) return;
            // Clears the default text and image, paints the indicator background, and marks it
            // handled so default drawing does not overwrite the number drawn next.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;
            ModbusMasterReqInfo req = this.gridView.GetRow(e.RowHandle) as ModbusMasterReqInfo;
            if (req == null)
                return;

            // Moves the text 2 pixels down and narrows the area by 4 pixels, so the right-aligned
            // number ends 4 pixels from the right edge; row 0 shows "0".
            RectangleF bounds = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(req.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, format);
        }
     }
}
