/*
 * Shows one row per signal of a TwinCAT control module in a read-only DevExpress grid.
 * InitControlModule sizes the row array from the module's digital or analog signal list and binds
 * it to the grid. UpdateSignals later attaches polled CTwinCATSignalInfo objects to those rows.
 * The rows carry no text of their own: the cell-draw handler pulls Name, Symbol, DataType, Value
 * and Address from each TwinCATReqInfo wrapper, and the row-indicator handler paints the row
 * number. A layout saver bound to the view is kept for each view ID.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
	/// <summary>
	/// Grid showing the signals of a TwinCAT module.
	/// </summary>
	internal class TwinCATXplorerDiagGrid : System.Windows.Forms.UserControl
	{
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDataType;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private StringFormat centerFormat;
        /// <summary>
        /// Bound as the grid's data source; each entry holds its zero-based position and the latest
        /// signal info, which is null until UpdateSignals supplies one.
        /// </summary>
        private TwinCATReqInfo[] rows;
        /// <summary>
        /// Designer caption of the data-type column, kept so InitControlModule can restore it after
        /// a digital module has blanked it.
        /// </summary>
        private string dataTypeCaption;
        private iombj layoutSaver = null;

		public TwinCATXplorerDiagGrid()
		{
			InitializeComponent();

            this.rows = null;

            centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            dataTypeCaption = colDataType.Caption;
		}
		
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATXplorerDiagGrid));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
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
            this.colSymbol,
            this.colDataType,
            this.colValue,
            this.colAddress});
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
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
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
            this.colValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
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
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.ColumnEdit = this.readonlyTextEdit;
            this.colAddress.FieldName = "Address";
            this.colAddress.Name = "colAddress";
            this.colAddress.OptionsColumn.AllowFocus = false;
            this.colAddress.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colAddress.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAddress.OptionsColumn.ReadOnly = true;
            this.colAddress.OptionsFilter.AllowFilter = false;
            // 
            // this
            // 
            this.Controls.Add(this.grid);
            resources.ApplyResources(this, "$this");
            this.Name = "TwinCATXplorerDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        public void InitControlModule(iocalv controlModule, bool digital, iocahb twinCATPLCMode)
        {
            // Keeps the layouts of the analog and digital views of the same module apart; if iojn
            // prints as 7, the IDs are 7_Analog and 7_Digital.
            string viewID = controlModule.iojn.ToString() + (digital ? "_Digital" : "_Analog");
            // A saver tied to another view ID is closed through ioma() and dropped, so a new one
            // is created below for the new ID; with the same ID the existing saver is kept.
            if ((layoutSaver != null) && (layoutSaver.ioma != viewID))
            {
                layoutSaver.ioma();
                layoutSaver = null;
            }

            // Only the length of the signal list is used here; the signal data itself arrives
            // later through UpdateSignals.
            int len;
            if (digital)
            {
                len = controlModule.iocl(twinCATPLCMode, true).Length;
            }
            else
            {
                len = controlModule.iocj(twinCATPLCMode, true).Length;
            }

            // New wrappers start with null info, so every cell shows "?" until the first update.
            rows = new TwinCATReqInfo[len];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new TwinCATReqInfo(i);
            }
            grid.DataSource = rows;

			// Digital views hide the data-type column; analog views show it again with its
			// original caption.
			if( digital )
			{
				colDataType.Caption = "";
				colDataType.Visible = false;
			}
			else
			{
				colDataType.Caption = dataTypeCaption;
				colDataType.Visible = true;
			}

            // The saver is created only after the rows and columns are set up; an existing saver
            // for the same ID gets iomb() instead.
            if (layoutSaver == null)
            {
                layoutSaver = new iombj(gridView, viewID, 1);
            }
            else
                layoutSaver.iomb();
        }

        /// <summary>
        /// Attaches a polled signal array to the rows. rows must already exist, so
        /// InitControlModule has to run first.
        /// </summary>
        public void UpdateSignals(qualelia.IoConfiguration.CTwinCATSignalInfo[] info)
        {
            // Rebuilds the rows only when the count changed, e.g. 8 rows and 10 infos give 10 new
            // rows; with the same count the wrappers are reused and only their info is swapped.
            if (info != null && info.Length != rows.Length)
            {
                rows = new TwinCATReqInfo[info.Length];
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i] = new TwinCATReqInfo(i);
                }
                grid.DataSource = rows;
            }

            for (int i = 0; i < rows.Length; i++)
            {
                // A null array, or an index past its end, leaves the row with null info so it
                // shows "?".
                rows[i].info = (info == null) || (i >= info.Length) ? null : info[i];
            }

            // The bound array can stay the same object, so the view is told to repaint instead of
            // relying on a data-source change.
            gridView.InvalidateRows();
        }


        /// <summary>
        /// Replaces each cell's text with the wrapper's property for that column, so what appears
        /// comes from the attached signal info rather than from the bound field values.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            TwinCATReqInfo row = gridView.GetRow(e.RowHandle) as TwinCATReqInfo;
            if (row == null)
                return;

            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;

            // Rows without info count as inactive and are greyed out too.
            if (!row.Active)
            {
                e.Appearance.ForeColor = SystemColors.GrayText;
            }
            else
            {
                // normal color
                e.Appearance.ForeColor = Color.Black;
            }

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

            if (e.Column == colAddress)
            {
                e.DisplayText = row.Address;
                return;
            }

            e.DisplayText = e.DisplayText;
        }


        /// <summary>
        /// Draws the standard indicator background with no text or image, then writes the row's Nr
        /// on top of it.
        /// </summary>
        private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // Negative row handles and the new-item row keep the default painting.
            if ((e.RowHandle < 0) || (view == null))
                return;

            if (view.IsNewItemRow(e.RowHandle))
                return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Set before the row lookup, so default painting stays suppressed even if no row
            // object is found.
            e.Handled = true;

            TwinCATReqInfo row = gridView.GetRow(e.RowHandle) as TwinCATReqInfo;
            if (row == null)
                return;

            // default bounds
            RectangleF textRect = new RectangleF(
                (int)e.Bounds.Left, (int)e.Bounds.Top + 2,
                (int)e.Bounds.Width - 4, (int)e.Bounds.Height);


            // justify bounds
            StringFormat sf = new StringFormat();
            // Right-aligned inside a rectangle shrunk by 4 pixels on the right and moved 2 down;
            // Nr is the zero-based index, so the first row shows 0.
            sf.Alignment = StringAlignment.Far;

            e.Graphics.DrawString((row.Nr).ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), textRect, sf);

            return;
        }

        /// <summary>
        /// Binding wrapper around one signal slot. Every text property returns "?" while no info is
        /// attached; DataType, Value and Address return an empty string for inactive signals, while
        /// Name and Symbol are still shown.
        /// </summary>
        internal class TwinCATReqInfo
        {
            public qualelia.IoConfiguration.CTwinCATSignalInfo info;

            public TwinCATReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            public int Nr { get { return nr; } }

            private int nr;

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

            public string DataType
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    // Maps types to IEC 61131-3 names, e.g. SBYTE to SINT, FLOAT to REAL and
                    // DOUBLE to LREAL; other types fall back to ConvertToString.
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE: return "BYTE";
                        case qualelia.DataType.SBYTE: return "SINT";
                        case qualelia.DataType.BOOL: return "BOOL";
                        case qualelia.DataType.INT: return "INT";
                        case qualelia.DataType.WORD: return "WORD";
                        case qualelia.DataType.DINT: return "DINT";
                        case qualelia.DataType.DWORD: return "DWORD";
                        case qualelia.DataType.FLOAT: return "REAL";
                        case qualelia.DataType.DOUBLE: return "LREAL";
                        default:
                            return info.Type.ConvertToString();
                    }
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

                    string vs;
                    // The numeric Value is cast to the signal's type before printing, e.g. BOOL
                    // shows 1 for 0.7 and 0 for 0.3, and FLOAT 3.14159265 prints as 3.14159
                    // through g6.
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE: vs = ((byte)info.Value).ToString(); break;
                        case qualelia.DataType.SBYTE: vs = ((sbyte)info.Value).ToString(); break;
                        case qualelia.DataType.BOOL: vs = info.Value < 0.5 ? "0" : "1"; break;
                        case qualelia.DataType.INT: vs = ((short)info.Value).ToString(); break;
                        case qualelia.DataType.WORD: vs = ((ushort)info.Value).ToString(); break;
                        case qualelia.DataType.DINT: vs = ((int)info.Value).ToString(); break;
                        case qualelia.DataType.DWORD: vs = ((uint)info.Value).ToString(); break;
                        case qualelia.DataType.FLOAT: vs = ((float)info.Value).ToString("g6"); break;

                        default:
                            // Text signals return their TextValue at once, without a unit; an info
                            // object that is not a text signal, or a null text, yields an empty
                            // string.
                            if (info.Type.IsText())
                            {
                                qualelia.IoConfiguration.CTwinCATTextSignalInfo tcs = info as qualelia.IoConfiguration.CTwinCATTextSignalInfo;
                                vs = tcs == null ? "" : tcs.TextValue;
                                if (vs == null)
                                    vs = "";

                                return vs;
                            }

                            vs = info.Value.ToString("g6"); break;
                    }

                    // Numeric results get the unit after a space, e.g. 3.14159 V.
                    if (!string.IsNullOrEmpty(info.Unit))
                        return vs + " " + info.Unit;
                    else
                        return vs;
                }
            }

            public string Address
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    return iocbhz.ioca(info.IndexGroup, info.IndexOffset);
                }
            }
        }
    }
}
