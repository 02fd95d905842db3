/*
 * Shows one row per used Codesys signal of an analyzer in a read-only grid, for either the digital
 * or the analog set. FillNewData sizes the row list from the visitor's used-signal count and binds
 * it. SetSignals later attaches the live signal objects to those rows and repaints. The custom
 * draw handlers take each cell's text and the row number from the row objects, not from the bound
 * fields. A GridDiagramVisitor is kept per version-and-kind key and is stopped and replaced when
 * that key changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	internal class CodesysAnalyzerDiagGrid : System.Windows.Forms.UserControl
	{
        #region Variables

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDataType;
		private System.Drawing.StringFormat format;
        /// <summary>
        /// Row objects bound to the grid; the row at index i has Nr i and shows "?" in its text
        /// columns until SetSignals attaches a signal to it.
        /// </summary>
        private CodesysReqInfo[] infos;
        /// <summary>
        /// Designer caption of the data type column, kept so that an analog fill can restore it
        /// after a digital fill has blanked it.
        /// </summary>
        private string dataTypeCaption;
        /// <summary>
        /// Diagram helper tied to the current version-and-kind key; null until the first
        /// FillNewData call.
        /// </summary>
        private GridDiagramVisitor diagVisitor;

        #endregion


        public CodesysAnalyzerDiagGrid()
		{
			InitializeComponent();
            infos = null;
			format = new System.Drawing.StringFormat();
			format.Alignment = System.Drawing.StringAlignment.Center;
            // Read after InitializeComponent, so it holds the caption applied from resources.
            dataTypeCaption = colDataType.Caption;
		}

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodesysAnalyzerDiagGrid));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            // 
            // grid.EmbeddedNavigator
            // 
            this.grid.EmbeddedNavigator.Name = IOManagerResources.GridEmbeddedNavigatorName;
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
            // CodesysAnalyzerDiagGrid
            // 
            this.Controls.Add(this.grid);
            resources.ApplyResources(this, "$this");
            this.Name = "CodesysAnalyzerDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		public void FillNewData(CodesysAnalyzerVisitor visitor, bool digital)
		{
			// The key joins the version text with a kind suffix, so changing either the version or
			// digital/analog gives a different key.
			string newDiagram = visitor.Version.ToString() + (digital ? "_Digital" : "_Analog");
			// A helper bound to another key is stopped and dropped here, so the block at the end
			// creates a fresh one for the new key.
			if (diagVisitor != null && diagVisitor.Diagram != newDiagram)
			{
				diagVisitor.StopEdit();
				diagVisitor = null;
			}

			// Only the row count comes from the visitor; the rows carry no signal data until
			// SetSignals is called.
			int count;
			if(digital)
                count = visitor.GetDigitalSignals(SignalFilter.Used, true).Length;
            else
                count = visitor.GetAnalogSignals(SignalFilter.Used, true).Length;
			infos = new CodesysReqInfo[count];
			for (int i = 0; i < infos.Length; i++)
				infos[i] = new CodesysReqInfo(i);
			
			grid.DataSource = infos;
			// Digital rows hide the data type column and blank its caption; the analog branch
			// restores the saved caption and shows the column again.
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

			// Runs after the grid is rebound; a helper kept for the same key is refreshed instead
			// of being recreated.
			if (diagVisitor == null)
				diagVisitor = new GridDiagramVisitor(gridView, newDiagram, 1);
			else
				diagVisitor.FillNewData();

		}

        /// <summary>
        /// Attaches signals to rows by index. If the signal count differs from the row count, the
        /// rows are rebuilt and rebound first. A null array keeps the rows but clears every info,
        /// so all text cells show "?".
        /// </summary>
        public void SetSignals(CCodesysSignalInfo[] signals)
        {
            if (signals != null && signals.Length != this.infos.Length)
            {
                this.infos = new CodesysReqInfo[signals.Length];
                for (int i = 0; i < this.infos.Length; ++i)
                    this.infos[i] = new CodesysReqInfo(i);
                this.grid.DataSource = this.infos;
            }

            // After the resize above, the bound check matters only for a null array, which leaves
            // every row without a signal.
            for (int i = 0; i < this.infos.Length; ++i)
                this.infos[i].info = signals == null || i >= signals.Length ? null : signals[i];
            // The grid is bound to the same array, so changes to info inside the rows show up only
            // after an explicit repaint.
            this.gridView.InvalidateRows();
        }

        /// <summary>
        /// Text comes from the row object, so the four columns show the current info on each
        /// repaint; a row that is inactive or has no signal is drawn in gray.
        /// </summary>
        private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var info = gridView.GetRow(e.RowHandle) as CodesysReqInfo;
            if (info == null) return;
            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            else
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

            if (!info.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;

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
        /// Draws Nr right-aligned in the indicator column in place of the default glyph; negative
        /// handles and the new-item row keep the default drawing.
        /// </summary>
        private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null) return;
            if (view.IsNewItemRow(e.RowHandle))
                return;
            // Clearing the text and image lets DrawObject paint an empty indicator background, and
            // Handled keeps the default painting from drawing over the number.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;
            var ci = gridView.GetRow(e.RowHandle) as CodesysReqInfo;
            if (ci == null) return;
            // Inset 4 px from the right and 2 px from the top inside the 28 px wide indicator.
            RectangleF r1 = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far; 
            e.Graphics.DrawString(ci.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), r1, format);
        }

        #region Inner Classes

        /// <summary>
        /// Grid row wrapper that pairs a fixed row number with a replaceable signal reference; each
        /// property returns a placeholder when the signal is missing.
        /// </summary>
        internal class CodesysReqInfo
        {
            public CCodesysSignalInfo info;
            int nr;
            public CodesysReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            public int Nr { get { return nr; } }

            public bool Active { get { return info == null ? false : info.Active; } }
            public string Name { get { return info == null ? "?" : info.Name; } }
            public string Symbol { get { return info == null ? "?" : info.Symbol; } }
            /// <summary>
            /// Returns "?" without a signal and "" for an inactive one; the listed types get fixed
            /// names and any other type goes through DataTypeExt.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info == null) return "?";
                    if (!info.Active)
                        return "";
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE: return "BYTE";
                        case qualelia.DataType.SINT: return "SINT"; //there is no sbyte
                        case qualelia.DataType.BOOL: return "BOOL";
                        case qualelia.DataType.INT: return "INT";
                        case qualelia.DataType.WORD: return "WORD";
                        case qualelia.DataType.DINT: return "DINT";
                        case qualelia.DataType.DWORD: return "DWORD";
                        case qualelia.DataType.REAL: return "REAL";
                        case qualelia.DataType.LREAL: return "LREAL";
                        default: return qualelia.DataTypeExt.ConvertToString(info.Type);
                    }
                }
            }
            /// <summary>
            /// Formats the number by casting it to the type's width. For example, 3.7 as BYTE shows
            /// "3", 0.4 as BOOL shows "0" and 0.5 shows "1", and a REAL of 3.14159265 shows
            /// "3.14159". A unit, when set, follows after one space.
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";
                    if (!info.Active)
                        return "";
                    // Text signals skip numeric formatting and the unit; a null text shows as
                    // empty.
                    CCodesysTextSignalInfo textInfo = info as CCodesysTextSignalInfo;
                    if (textInfo != null)
                        return textInfo.TextValue ?? "";
                    string text;
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE: text = ((byte)info.Value).ToString(); break;
                        case qualelia.DataType.SINT: text = ((sbyte)info.Value).ToString(); break;
                        case qualelia.DataType.BOOL: text = info.Value < 0.5 ? "0" : "1"; break;
                        case qualelia.DataType.INT: text = ((short)info.Value).ToString(); break;
                        case qualelia.DataType.WORD: text = ((ushort)info.Value).ToString(); break;
                        case qualelia.DataType.DINT: text = ((int)info.Value).ToString(); break;
                        case qualelia.DataType.DWORD: text = ((uint)info.Value).ToString(); break;
                        case qualelia.DataType.REAL: text = ((float)info.Value).ToString("g6"); break;
                        // LREAL and any other unlisted type print the raw number with six
                        // significant digits.
                        default: text = info.Value.ToString("g6"); break;
                    }
                    if (!string.IsNullOrEmpty(info.Unit))
                        return text + " " + info.Unit;
                    return text;
                }
            }
        }
        #endregion


    }

}
