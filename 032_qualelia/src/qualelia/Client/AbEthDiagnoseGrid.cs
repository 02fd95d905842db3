/*
 * Displays a read-only table of signals, one row per signal, with name, address, data type and
 * value columns, and draws the row number in the row indicator. SetModule sizes the row array from
 * the module's digital or analog signal list, binds it to the grid and sets up a layout helper
 * keyed by module and kind. UpdateSignals then attaches the latest signal infos to the existing
 * rows, rebuilding them when the count changes, and repaints. All cell text comes from the nested
 * row class through the custom draw handler, which also greys out inactive signals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using qualelia.IoConfiguration;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using qualelia.IoConfiguration.Channeldata;
using System.Drawing;
using DevExpress.Utils;

namespace qualelia.Client
{
    class AbEthDiagnoseGrid : UserControl
    {
        //-------- DevExpress-Komponente
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        //-------- Column for addresses
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        //-------- Column for values
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;

        private System.ComponentModel.Container components;

        private StringFormat centerFormat;

        /// <summary>
        /// Bound as the grid's DataSource; whenever the signal count changes, it is replaced and
        /// rebound at the same time.
        /// </summary>
        private AbEthDiagnoseGrid.AbEthReqInfo[] rows;

        /// <summary>
        /// Data type column caption as loaded by InitializeComponent, kept so SetModule can restore
        /// it after a digital module blanks it.
        /// </summary>
        private string dataTypeCaption;
        /// <summary>
        /// Layout helper for gridView under the current key; replaced when SetModule is called with
        /// a different key.
        /// </summary>
        private iombj layoutHandler;

        /// <summary>
        /// Public constructor.
        /// </summary>
        public AbEthDiagnoseGrid()
        {
            this.InitializeComponent();

            this.rows = null;

            this.centerFormat = new StringFormat();
            this.centerFormat.Alignment = StringAlignment.Center;

            dataTypeCaption = this.colDataType.Caption;


        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing">True if releasing managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer generated GUI Layout stuff here.
        /// This function can be changed using the form designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbEthDiagnoseGrid));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();

            //
            // grid
            //
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            resources.ApplyResources(this.grid, "grid");
            this.grid.EmbeddedNavigator.Name = "";
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.readonlyTextEdit,
            this.centeredTextEdit});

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
            this.colName,
            this.colAddress,
            this.colDataType,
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
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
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
            this.gridView.OptionsView.AutoCalcPreviewLineCount = true;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;

             this.gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
             this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView_CustomDrawCell);

            //               
            //  colName
            //
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.readonlyTextEdit;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.OptionsFilter.AllowFilter = false;
            //
            // colAddress
            //
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.ColumnEdit = this.readonlyTextEdit;
            this.colAddress.FieldName = "Address";
            this.colAddress.Name = "colAddress";
            this.colAddress.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colAddress.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAddress.OptionsColumn.ReadOnly = true;
            this.colAddress.OptionsFilter.AllowFilter = false;

            //
            // readonlyTextEdit
            //
            resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
            this.readonlyTextEdit.Name = "readonlyTextEdit";
            this.readonlyTextEdit.ReadOnly = true;

            //
            // colDataType
            //
            resources.ApplyResources(this.colDataType, "colDataType");
            this.colDataType.ColumnEdit = this.readonlyTextEdit;
            this.colDataType.FieldName = "DataType";
            this.colDataType.Name = "colDataType";
            this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDataType.OptionsColumn.ReadOnly = true;
            this.colDataType.OptionsFilter.AllowFilter = false;
            //
            // colValue
            //
            this.colValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colValue.AppearanceCell.Options.UseBackColor = true;
            this.colValue.AppearanceCell.Options.UseTextOptions = true;
            this.colValue.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.ColumnEdit = this.centeredTextEdit;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.ReadOnly = true;
            this.colValue.OptionsFilter.AllowFilter = false;
            //
            // centeredTextEdit
            //
            this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
            this.centeredTextEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
            this.centeredTextEdit.Name = "centeredTextEdit";
            this.centeredTextEdit.ReadOnly = true;
            //
            // AbEthDiagGrid
            //
            this.Controls.Add(this.grid);
            resources.ApplyResources(this, "$this");
            this.Name = "AbEthDiagGrid";

            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

         }

        public void SetModule(iocalv module, bool digital)
        {
            // If module.iojn prints as 7, the key is "7_Analog" or "7_Digital", so the two grids
            // of one module get separate keys.
            string key = module.iojn.ToString() + (digital == true ? "_Digital" : "_Analog");
            // A handler for a different key is released through ioma() and dropped so a new one is
            // built below; a handler for the same key is kept.
            if(this.layoutHandler != null)
            if (this.layoutHandler.ioma != key)
            {
                this.layoutHandler.ioma();
                this.layoutHandler = null;
            }
            int count=0;
            if(digital)
            {
                // Only the length is used: rows start without data and get it later from
                // UpdateSignals.
                count = module.iocl(iocahb.AbEther, true).Length;
            }
            else
            {
                count = module.iocj(iocahb.AbEther, true).Length;
            }
            // Each row holds its zero-based index and no info, so every cell shows "?" until the
            // first update.
            this.rows = new AbEthReqInfo[count];

            for (int i = 0; i < this.rows.Length; i++)
            {
                this.rows[i] = new AbEthReqInfo(i);
            }
            this.grid.DataSource = this.rows;
            if (digital)
            {
                // Digital modules hide the data type column and clear its caption.
                this.colDataType.Caption = "";
                this.colDataType.Visible = false;
            }
            else
            {
                this.colDataType.Caption = this.dataTypeCaption;
                this.colDataType.Visible = true;
            }
            // Either builds a new helper now that the columns are configured, or calls iomb() on
            // the one kept for the same key.
            if (this.layoutHandler == null)
            {
                this.layoutHandler = new iombj(this.gridView, key, 1);
            }
            else
            {
                this.layoutHandler.iomb();
            }
        }

        // Wird aufgerufen, wenn neue Daten vorliegen
        public void UpdateSignals(qualelia.IoConfiguration.CABEthSignalInfo[] signals)
        {
            if(signals != null)
            {
                // On a count mismatch the rows are rebuilt: 8 rows and 10 signals give 10 new rows
                // bound to the grid. Equal counts keep the existing row objects and binding.
                if (signals.Length != this.rows.Length)
                {
                    this.rows = new AbEthReqInfo[signals.Length];

                    for (int i = 0; i < this.rows.Length; i++)
                    {
                        this.rows[i] = new AbEthReqInfo(i);
                    }
                    this.grid.DataSource = this.rows;
                }
            }


            for (int index = 0; index < this.rows.Length; index++)
            {
                // Null signals clear every row's info, so all cells show "?"; rows beyond the
                // signal count also get null.
                this.rows[index].info = signals == null || index >= signals.Length ? null : signals[index];
                

                
            }
            // The rows are plain objects that raise no change notifications, so the view is
            // invalidated to redraw with the new infos.
            this.gridView.InvalidateRows();

        }
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Row object from the bound array; null when the handle does not map to a row.
            AbEthReqInfo row = (AbEthReqInfo)this.gridView.GetRow(e.RowHandle);
            if (row == null)
            {
                return;
            }
            if (e.Column == this.colValue)
            {
                e.Appearance.TextOptions.HAlignment=HorzAlignment.Center;
            }
            else
            {
                e.Appearance.TextOptions.HAlignment= DevExpress.Utils.HorzAlignment.Near;
            }
            // Rows without info count as inactive and are drawn in grey text.
            if (!row.Active)
            {
                e.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            }
            else
            {
                e.Appearance.ForeColor = System.Drawing.Color.Black;
            }
            // Display text comes from the row properties rather than the cell's bound value, so
            // the "?" and empty-string rules of AbEthReqInfo apply.
            if (e.Column == this.colAddress)
            {
                e.DisplayText = row.Address;
                return;
            }
            if (e.Column == this.colValue)
            {
                e.DisplayText = row.Value;
                return;
            }
            if (e.Column == this.colName)
            {
                e.DisplayText = row.Name;
                return;
            }
            if (e.Column == this.colDataType)
            {
                e.DisplayText = row.DataType;
                return;
            }
        }
        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Negative handles are not data rows; those rows and the new-item row keep the default
            // painting.
            if (e.RowHandle < 0 || view == null)
            {
                return;
            }
            if (view.IsNewItemRow(e.RowHandle))
            {
                return;
            }
            // Paints the indicator background without its text or image, then marks the event
            // handled so the grid does not draw over the number.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;
            AbEthReqInfo row = (AbEthReqInfo)this.gridView.GetRow(e.RowHandle);
            if (row == null)
            {
                return;
            }

            // Right-aligned, 4 px in from the right edge and 2 px down; the first row shows 0
            // because Nr is the zero-based index.
            System.Drawing.RectangleF bounds = new System.Drawing.RectangleF((float)e.Bounds.Left, (float)e.Bounds.Top + 2f, (float)e.Bounds.Width - 4f, (float)e.Bounds.Height);
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.Alignment = System.Drawing.StringAlignment.Far;
            e.Graphics.DrawString(row.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, format);
        }
        /// <summary>
        /// Grid row wrapper: nr is fixed at construction, while info is replaced on each update and
        /// may be null.
        /// </summary>
        internal class AbEthReqInfo
        {
            public qualelia.IoConfiguration.CABEthSignalInfo info;

            private int nr;

            public AbEthReqInfo(int nr)
            {
                this.nr = nr;
                this.info = null;

            }

            

            public int Nr
            {
                get
                {
                    return this.nr;
                }
            }

            public bool Active
            {
                get
                {
                    if (info == null)
                    {
                        return false;
                    }
                    return this.info.Active;
                }
            }

            public string Name
            {
                get
                {
                    if (info == null)
                    {
                        return "?";
                    }
                    return this.info.Name;
                }
            }

            public string Address
            {
                get
                {
                    if (info == null)
                    {
                        return "?";
                    }
                    return this.info.Address;
                }
            }

            public string DataType
            {
                get
                {
                    if (info == null)
                    {
                        return "?";
                    }
                    if (string.IsNullOrEmpty(info.Address))
                    {
                        // when the address is empty (for example, SPE-ISM-RACK4) then return empty string instead of the type
                        return "";
                    }
                    else
                    {
                        return this.info.Type.ConvertToString();
                    }
                }
            }

            public string Value
            {
                get
                {
                    if (info == null)
                    {
                        return "?";
                    }
                    // Inactive signals show an empty value cell, unlike missing info, which shows
                    // "?".
                    if (!this.info.Active)
                    {
                        return "";
                    }

                    string text = FormatValue(this.info.Value);

                    // The unit follows after a space: 12.5 with unit V gives "12.5 V".
                    if (!string.IsNullOrEmpty(this.info.Unit))
                    {
                        return text + " " + this.info.Unit;
                    }

                    return text;
                }
            }

            /// <summary>
            /// For UInt32 and Int32 types, the float's bits are reinterpreted as the integer rather
            /// than converted, so a value whose bit pattern is 5 prints "5" rather than a tiny
            /// float. This needs unsafe compilation.
            /// </summary>
            private unsafe string FormatValue(float val)
            {
                switch (this.info.Type)
                {
                    case qualelia.DataType.UInt32:
                        {
                            uint num = *(uint*)&val;
                            return num.ToString();
                        }
                    case qualelia.DataType.Int32:
                        {
                            int num2 = *(int*)&val;
                            return num2.ToString();
                        }
                }
                // Other types use up to six significant digits, with the current culture's decimal
                // separator: 3.14159265 gives "3.14159".
                return val.ToString("g6");
            }
        }
    }
}
