/*
 * Shows one module's diagnostic signal readings in a read-only grid, with one row per signal, for
 * either its analog or its digital signals. SetModule sizes a row array from the module's signal
 * count, binds it to the grid and attaches a layout handler keyed by module and signal kind.
 * UpdateReadInfo later fills the rows with response objects, growing the array if needed, and
 * redraws. Each row is an MmsReqInfo that turns its response into display strings. The cell draw
 * handler copies those strings into the cells, and the indicator handler paints the row number.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Common;
using qualelia.IoConfiguration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace jallaNex
{
    /// <summary>
    /// Usercontrol for showing the diagnose information of a ABB Mms connection
    /// </summary>
    public class iomany : UserControl
    {
        #region constructors

        /// <summary>
        /// The digital flag only decides whether the unit column is visible. The data type column
        /// is switched per module in SetModule.
        /// </summary>
        public iomany(bool digital)
        {
            InitializeComponent();

            mReqInfoList = null;
            // Keeps the designer caption so that SetModule can restore it after a digital module
            // has blanked it.
            mStrDataType = this.colDataType.Caption;

            colUnit.Visible = !digital;
        }

        #endregion

        #region public interface

        /// <summary>
        /// Interface for the maintab to show diagnostic information
        /// </summary>
        /// <param name="mod">the module for which diagnostic information is requested</param>
        public void SetModule(iocalv mod, bool digital)
        {
            // The key combines the module number and the signal kind, so a module numbered 3 gives
            // "3_Digital" or "3_Analog".
            String newView = mod.ModuleNr + (digital ? "_Digital" : "_Analog");

            // The handler is released only when the key changes. For the same key it is kept and
            // reloaded further down.
            if (mViewController != null && mViewController.Key != newView)
            {
                // remove event subscriptions of the old view
                mViewController.Release();
                mViewController = null;
            }

            // The row count comes from the length of the module's signal list for the selected
            // kind.
            int nr;
            if (digital)
                nr = mod.iocl(iocahb.MmsDomainPart, true).Length;
            else
                nr = mod.iocj(iocahb.MmsDomainPart, true).Length;

            // create an array for all the requested readings
            mReqInfoList = new MmsReqInfo[nr];
            // Each row gets its zero-based index and no info, so until UpdateReadInfo runs, every
            // row shows "?" placeholders.
            for (int i = 0; i < mReqInfoList.Length; i++)
                mReqInfoList[i] = new MmsReqInfo(i);

            // Rebinding drops the previous rows, so any responses shown before are discarded.
            grid.DataSource = mReqInfoList;

            // For digital modules the data type column is both hidden and given an empty caption.
            // For analog modules the saved caption is put back.
            if (digital)
            {
                // hide the data type column for digital signals
                colDataType.Caption = "";
                colDataType.Visible = false;
            }
            else
            {
                colDataType.Caption = mStrDataType;
                colDataType.Visible = true;
            }

            // The handler is created or reloaded only after the column visibility is set.
            if (mViewController == null)
                mViewController = new GridViewLayoutHandler(gridView, newView, 1);
            else mViewController.Reload();
        }

        /// <summary>
        /// Interface for the parent to show the diagnostic information
        /// </summary>
        /// <param name="sigInfoList">array of request responses</param>
        public void UpdateReadInfo(qualelia.IoConfiguration.CAbbMmsSignalInfo[] sigInfoList)
        {
            // The array only grows. With 10 rows and 12 responses, a new 12-row array is built and
            // rebound. With 8 responses the array stays at 10, and rows 8 and 9 are reset to null
            // by the loop below.
            if (sigInfoList != null)
            {
                // resize array if the sigInfoList is bigger than the current response buffer
                if (mReqInfoList == null || sigInfoList.Length > mReqInfoList.Length)
                {
                    mReqInfoList = new MmsReqInfo[sigInfoList.Length];
                    for (int i = 0; i < mReqInfoList.Length; i++)
                        mReqInfoList[i] = new MmsReqInfo(i);

                    grid.DataSource = mReqInfoList;
                }
            }

            // When the list is null and SetModule has never run, there are no rows to update.
            if (mReqInfoList == null)
                return;

            for (int i = 0; i < mReqInfoList.Length; i++)
            {
                // A null list clears every row's info, so all rows fall back to their placeholder
                // text.
                if (sigInfoList != null && i < sigInfoList.Length)
                    mReqInfoList[i].info = sigInfoList[i];
                else
                    mReqInfoList[i].info = null;
            }

            //force redraw
            gridView.InvalidateRows();
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Display text is taken straight from the row's properties, so after InvalidateRows each
        /// cell reflects the row's current info. Rows without info count as inactive and are drawn
        /// in grey.
        /// </summary>
        private void OnCustomDraw(object sender, RowCellCustomDrawEventArgs e)
        {
            MmsReqInfo row = gridView.GetRow(e.RowHandle) as MmsReqInfo;
            if (row == null)
                return;

            // align
            if (e.Column == colValue)
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            else e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

            // disable signals that are not requested
            if (!row.Active)
                e.Appearance.ForeColor = SystemColors.GrayText;
            else
                e.Appearance.ForeColor = Color.Black;

            // overrule display
            if (e.Column == colName)
                e.DisplayText = row.Name;
            else if (e.Column == colSymbol)
                e.DisplayText = row.Symbol;
            else if (e.Column == colValue)
                e.DisplayText = row.Value;
            else if (e.Column == colDataType)
                e.DisplayText = row.DataType;
            else if (e.Column == colUnit)
                e.DisplayText = row.Unit;
            else
                e.DisplayText = e.DisplayText;
        }

        /// <summary>
        /// Paints the row indicator background without its default text or image, then draws the
        /// row's Nr on top.
        /// </summary>
        private void OnIndicatorCustomDraw(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // this whole code is needed just to show row nr. This is the "standard" way to do it

            GridView view = sender as GridView;

            // don't draw 'new row' text
            if (e.RowHandle < 0 || view == null)
                return;

            if (view.IsNewItemRow(e.RowHandle))
                return;

            // remove all text
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            // indicate that we are now painting
            e.Painter.DrawObject(e.Info);
            // Setting Handled stops the grid from painting the indicator again over the number.
            e.Handled = true;

            MmsReqInfo row = gridView.GetRow(e.RowHandle) as MmsReqInfo;
            if (row == null)
                return;

            // With the indicator width of 28, the text rectangle is 24 wide and starts 2 pixels
            // lower. Drawing it right-aligned leaves a 4 pixel margin on the right.
            int d = 2;
            RectangleF descRect = new RectangleF(e.Bounds.Left, e.Bounds.Top + d, e.Bounds.Width - d * 2, e.Bounds.Height);

            StringFormat format = new StringFormat();

            format.Alignment = StringAlignment.Far;

            // Nr is the zero-based array index, so the first row shows "0".
            e.Graphics.DrawString(row.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), descRect, format);
        }

        #endregion

        #region methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(iomany));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.colValue,
            this.colUnit});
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
            this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnIndicatorCustomDraw);
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDraw);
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
            this.colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
            this.colValue.AppearanceCell.Options.UseBackColor = true;
            this.colValue.AppearanceCell.Options.UseTextOptions = true;
            this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.ColumnEdit = this.readonlyTextEdit;
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowFocus = false;
            this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colValue.OptionsColumn.ReadOnly = true;
            this.colValue.OptionsColumn.ShowInCustomizationForm = false;
            this.colValue.OptionsFilter.AllowFilter = false;
            // 
            // colUnit
            // 
            resources.ApplyResources(this.colUnit, "colUnit");
            this.colUnit.ColumnEdit = this.readonlyTextEdit;
            this.colUnit.FieldName = "Unit";
            this.colUnit.Name = "colUnit";
            this.colUnit.OptionsColumn.AllowFocus = false;
            this.colUnit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colUnit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colUnit.OptionsColumn.ReadOnly = true;
            this.colUnit.OptionsColumn.ShowInCustomizationForm = false;
            this.colUnit.OptionsFilter.AllowFilter = false;
            // 
            // centeredTextEdit
            // 
            this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
            this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
            this.centeredTextEdit.Name = "centeredTextEdit";
            this.centeredTextEdit.ReadOnly = true;
            // 
            // MmsDiagGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "MmsDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region private classes

        /// <summary>
        /// Convenience class to show diagnostic information about an ABB Mms connection
        /// </summary>
        internal class MmsReqInfo
        {
            /// <summary>
            /// Set by UpdateReadInfo. Null means no response for this row, and every property then
            /// returns a placeholder.
            /// </summary>
            public qualelia.IoConfiguration.CAbbMmsSignalInfo info;

            private int nr;

            /// <summary>
            /// The number is fixed at creation and is independent of the info assigned later.
            /// </summary>
            public MmsReqInfo(int nr)
            {
                this.nr = nr;
                info = null;
            }

            public int Nr { get { return nr; } }

            /// <summary>
            /// A row without info is treated as inactive, so OnCustomDraw greys it.
            /// </summary>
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

            /// <summary>
            /// Unlike the other properties, a missing info gives an empty unit rather than "?".
            /// </summary>
            public string Unit
            {
                get
                {
                    if (info == null)
                        return string.Empty;

                    return info.Unit;
                }
            }

            public string Symbol
            {
                get
                {
                    if (info == null)
                        return "?";

                    return info.Symbol.ToString();
                }
            }

            /// <summary>
            /// Inactive signals show an empty type. Listed types map to fixed names, for example
            /// SBYTE to "SINT", FLOAT to "REAL" and DOUBLE to "LREAL". Any other type falls back to
            /// ConvertToString.
            /// </summary>
            public string DataType
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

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
                    }

                    return info.Type.ConvertToString();
                }
            }

            /// <summary>
            /// The checks run in order: no info gives "?", inactive gives "", a non-empty Error
            /// replaces the value, otherwise the value is formatted by type and the unit is
            /// appended.
            /// </summary>
            public string Value
            {
                get
                {
                    if (info == null)
                        return "?";

                    if (!info.Active)
                        return "";

                    if (!string.IsNullOrEmpty(info.Error))
                        return string.Format("Error: {0}", info.Error);

                    string text;
                    switch (info.Type)
                    {
                        case qualelia.DataType.BYTE:
                            // The numeric Value is cast to the type's width before printing, so
                            // whole-number types print without decimals.
                            text = ((byte)info.Value).ToString();
                            break;
                        case qualelia.DataType.SBYTE:
                            text = ((sbyte)info.Value).ToString();
                            break;
                        case qualelia.DataType.BOOL:
                            // BOOL uses a 0.5 threshold, so 0.3 prints "0" and 0.7 prints "1".
                            text = info.Value < 0.5 ? "0" : "1";
                            break;
                        case qualelia.DataType.INT:
                            text = ((Int16)info.Value).ToString();
                            break;
                        case qualelia.DataType.WORD:
                            text = ((UInt16)info.Value).ToString();
                            break;
                        case qualelia.DataType.DINT:
                            text = ((Int32)info.Value).ToString();
                            break;
                        case qualelia.DataType.DWORD:
                            text = ((UInt32)info.Value).ToString();
                            break;
                        case qualelia.DataType.FLOAT:
                            // "g6" keeps six significant digits, so 3.14159265 prints as
                            // "3.14159".
                            text = ((float)info.Value).ToString("g6");
                            break;
                        case qualelia.DataType.DOUBLE:
                            text = ((double)info.Value).ToString("g6");
                            break;
                        default:
                            // Text types show TextValue instead of the numeric Value.
                            if (info.Type.IsText())
                                text = info.TextValue;
                            else
                                text = info.Value.ToString("g6");
                            break;
                    }

                    // The unit is appended after a space, so a value of 12.5 with unit "V" prints
                    // "12.5 V". This happens even though the unit column also shows the unit.
                    if (!string.IsNullOrEmpty(info.Unit))
                        return text + " " + info.Unit;

                    return text;
                }
            }
        }

        #endregion

        #region data members

        /// <summary>
        /// array with all the response information
        /// </summary>
        private MmsReqInfo[] mReqInfoList;
        /// <summary>
        /// backup of original column caption
        /// </summary>
        private string mStrDataType;

        /// <summary>
        /// abstraction for doing all kinds of stuff with the gridview and the helper functions
        /// </summary>
        private GridViewLayoutHandler mViewController;

        private IContainer components = null;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
        private DevExpress.XtraGrid.Columns.GridColumn colDataType;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
        private GridColumn colUnit;

        #endregion

    }
}
