/*
 * Edits which display elements are enabled, whether the parameters are grouped, and whether the
 * table is shown, as one page of a settings dialog. Selected marks the page active and fills the
 * controls, and the grid edits a clone of the element list. SaveProperties copies the grid's
 * elements back and can also write both settings objects to the registry. Loading and saving do
 * nothing while the page is not selected, so UnSelected saves before it clears the flag. A left
 * click on the Enabled column header copies the focused row's value to the rows after it.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.View.FFT.Dialogs
{
    public class ControlConfigDisplaySlave : UserControl, IViewPropertyControl2, IApplyToPreferencesControl
    {
        private ControlDialogInfo info;

        private ConfigDisplaySettings displaySettings;
        private ConfigDisplayGeneralSettings generalSettings;

        /// <summary>
        /// Gates LoadProperties and SaveProperties; it is true only between Selected and
        /// UnSelected.
        /// </summary>
        private bool selected = false;

        private System.Windows.Forms.CheckBox cbGroupParameters;
        private GridControl gridControlAxes;
        private GridView gridview;
        private GridColumn colParameter;
        private RepositoryItemRadioGroup RadioEditTick;
        private RepositoryItemImageComboBox ComboEditPosition;
        private RepositoryItemImageComboBox ComboEditNotation;
        private GridColumn colEnabled;
        private GridColumn colCategory;
        private GroupBox gbVisiblity;
        private CheckBox cbShowTable;
        private GroupBox gbParameters;
        private IContainer components;

        #region Constructors

        public ControlConfigDisplaySlave(ControlDialogInfo info, ConfigDisplaySettings displaySettings, ConfigDisplayGeneralSettings gs)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.info = info;
            this.displaySettings = displaySettings;
            this.generalSettings = gs;

            this.gridview.MouseUp += new MouseEventHandler(gridView_MouseUp);
        }

        #endregion

        public ConfigDisplaySettings Settings
        {
            get { return displaySettings; }
            set { displaySettings = value; }
        }

        #region IViewPropertyControl2 Member

        public void LoadProperties()
        {
            if (!selected)
                return;
            this.cbShowTable.Checked = generalSettings.Visible;
            this.cbGroupParameters.Checked = displaySettings.GroupParameters;
            this.gridControlAxes.DataSource = displaySettings.Clone().DisplayElements; // give copy to grid. Changes are written back when OK is pressed.
            // The view groups rows by Category, so the groups are expanded to show every element
            // row.
            this.gridview.ExpandAllGroups();
        }

        public void SaveProperties()
        {
            SaveProperties(displaySettings, generalSettings, true);
        }

        public void SaveProperties(ConfigDisplaySettings ds, ConfigDisplayGeneralSettings gs, bool bSaveToRegistry)
        {
            if (!selected)
                return;
            gs.SetVisible(cbShowTable.Checked);
            // DisplayElements is emptied and refilled with the element objects the grid holds, so
            // the target settings end up sharing those objects with the grid's list.
            ds.DisplayElements.Clear();
            foreach (ConfigDisplayElement cde in (gridControlAxes.DataSource as List<ConfigDisplayElement>)) // take back changes
                ds.DisplayElements.Add(cde);
            ds.GroupParameters = cbGroupParameters.Checked;
            // When the flag is false, only the in-memory objects passed in are changed.
            if (bSaveToRegistry)
            {
                ds.SaveToRegistry();
                gs.SaveToRegistry();
            }
        }

        public void Selected()
        {
            this.selected = true;
            LoadProperties();
        }

        public void UnSelected()
        {
            // Saving has to come before the flag is cleared, because SaveProperties returns at
            // once when the page is not selected.
            SaveProperties();
            this.selected = false;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion

        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (!(sender is GridView view))
                return;

            if (e.Button != MouseButtons.Left)
                return;
            if (Cursor.Current != Cursors.Default)
                return; //we are busy

            // Hit-testing the release point shows whether the click landed on a column header;
            // clicks on cells are ignored.
            GridHitInfo info = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

            if (info.InColumn)
            {
                GridColumn column = info.Column;

                // The focused row is the reference; an invalid handle, the new-item row and group
                // rows have no element to copy from.
                int referenceRow = view.FocusedRowHandle;
                if ((referenceRow == GridControl.InvalidRowHandle) || view.IsNewItemRow(referenceRow))
                    return;
                if (view.IsGroupRow(referenceRow))
                    return;
                HandleHeaderClicking(view, column, referenceRow);
            }
        }

        // if a TICK is set, then forward to all lower rows. Usefull checkbox handling.

        protected void HandleHeaderClicking(GridView view, GridColumn column, int refRow)
        {
            // get value of ref grid at focused row

            if (!(view.GetRow(refRow) is ConfigDisplayElement cde))
                return;

            // Only the Enabled column propagates, and any other column returns here. Example: with
            // five data rows, row 1 focused and its Enabled true, rows 2, 3 and 4 are set to true.
            object value = null;
            if (column == colEnabled)
                value = cde.Enabled;
            else
                return;

            // An exception while setting a cell ends the loop without being reported, and the rows
            // already set keep their new value.
            try
            {
                for (int row = refRow + 1; row < view.DataRowCount; row++)
                    view.SetRowCellValue(row, column, value);
            }
            catch (Exception) { }
        }

        #region IApplyToPreferencesControl Member

        public void ApplyToPreferences()
        {
            // Saves into newly built settings for the dialog's view mode and writes them to the
            // registry, leaving the displaySettings field's list untouched; nothing is written
            // unless the page is selected.
            SaveProperties(new ConfigDisplaySettings(info.ViewMode), new ConfigDisplayGeneralSettings(info.ViewMode), true);
        }

        public bool CanApplyToPreferences()
        {
            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlConfigDisplaySlave));
            this.cbGroupParameters = new System.Windows.Forms.CheckBox();
            this.gridControlAxes = new DevExpress.XtraGrid.GridControl();
            this.gridview = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colParameter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RadioEditTick = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.ComboEditPosition = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.ComboEditNotation = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gbVisiblity = new System.Windows.Forms.GroupBox();
            this.cbShowTable = new System.Windows.Forms.CheckBox();
            this.gbParameters = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAxes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioEditTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboEditPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboEditNotation)).BeginInit();
            this.gbVisiblity.SuspendLayout();
            this.gbParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbGroupParameters
            // 
            resources.ApplyResources(this.cbGroupParameters, "cbGroupParameters");
            this.cbGroupParameters.Name = "cbGroupParameters";
            this.cbGroupParameters.UseVisualStyleBackColor = true;
            // 
            // gridControlAxes
            // 
            resources.ApplyResources(this.gridControlAxes, "gridControlAxes");
            this.gridControlAxes.MainView = this.gridview;
            this.gridControlAxes.Name = "gridControlAxes";
            this.gridControlAxes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.RadioEditTick,
            this.ComboEditPosition,
            this.ComboEditNotation});
            this.gridControlAxes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridview});
            // 
            // gridview
            // 
            this.gridview.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParameter,
            this.colEnabled,
            this.colCategory});
            this.gridview.GridControl = this.gridControlAxes;
            this.gridview.GroupCount = 1;
            this.gridview.Name = "gridview";
            this.gridview.OptionsBehavior.AutoPopulateColumns = false;
            this.gridview.OptionsCustomization.AllowColumnMoving = false;
            this.gridview.OptionsCustomization.AllowFilter = false;
            this.gridview.OptionsCustomization.AllowGroup = false;
            this.gridview.OptionsCustomization.AllowSort = false;
            this.gridview.OptionsDetail.AllowZoomDetail = false;
            this.gridview.OptionsDetail.EnableMasterViewMode = false;
            this.gridview.OptionsDetail.ShowDetailTabs = false;
            this.gridview.OptionsDetail.SmartDetailExpand = false;
            this.gridview.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridview.OptionsFilter.AllowFilterEditor = false;
            this.gridview.OptionsFilter.AllowMRUFilterList = false;
            this.gridview.OptionsHint.ShowCellHints = false;
            this.gridview.OptionsHint.ShowColumnHeaderHints = false;
            this.gridview.OptionsMenu.EnableColumnMenu = false;
            this.gridview.OptionsMenu.EnableFooterMenu = false;
            this.gridview.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridview.OptionsView.ShowGroupPanel = false;
            this.gridview.OptionsView.ShowIndicator = false;
            this.gridview.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colCategory, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colParameter
            // 
            resources.ApplyResources(this.colParameter, "colParameter");
            this.colParameter.FieldName = "DisplayName";
            this.colParameter.Name = "colParameter";
            this.colParameter.OptionsColumn.AllowEdit = false;
            this.colParameter.OptionsFilter.AllowAutoFilter = false;
            this.colParameter.OptionsFilter.AllowFilter = false;
            this.colParameter.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colEnabled
            // 
            resources.ApplyResources(this.colEnabled, "colEnabled");
            this.colEnabled.FieldName = "Enabled";
            this.colEnabled.Name = "colEnabled";
            // 
            // colCategory
            // 
            resources.ApplyResources(this.colCategory, "colCategory");
            this.colCategory.FieldName = "Category";
            this.colCategory.Name = "colCategory";
            // 
            // RadioEditTick
            // 
            this.RadioEditTick.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.RadioEditTick.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("RadioEditTick.Items"), resources.GetString("RadioEditTick.Items1"))});
            this.RadioEditTick.Name = "RadioEditTick";
            // 
            // ComboEditPosition
            // 
            resources.ApplyResources(this.ComboEditPosition, "ComboEditPosition");
            this.ComboEditPosition.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ComboEditPosition.Buttons"))))});
            this.ComboEditPosition.Name = "ComboEditPosition";
            // 
            // ComboEditNotation
            // 
            resources.ApplyResources(this.ComboEditNotation, "ComboEditNotation");
            this.ComboEditNotation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ComboEditNotation.Buttons"))))});
            this.ComboEditNotation.Name = "ComboEditNotation";
            // 
            // gbVisiblity
            // 
            resources.ApplyResources(this.gbVisiblity, "gbVisiblity");
            this.gbVisiblity.Controls.Add(this.cbShowTable);
            this.gbVisiblity.Name = "gbVisiblity";
            this.gbVisiblity.TabStop = false;
            // 
            // cbShowTable
            // 
            resources.ApplyResources(this.cbShowTable, "cbShowTable");
            this.cbShowTable.Name = "cbShowTable";
            this.cbShowTable.UseVisualStyleBackColor = true;
            // 
            // gbParameters
            // 
            resources.ApplyResources(this.gbParameters, "gbParameters");
            this.gbParameters.Controls.Add(this.gridControlAxes);
            this.gbParameters.Controls.Add(this.cbGroupParameters);
            this.gbParameters.Name = "gbParameters";
            this.gbParameters.TabStop = false;
            // 
            // ControlConfigDisplaySlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbVisiblity);
            this.Controls.Add(this.gbParameters);
            this.Name = "ControlConfigDisplaySlave";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAxes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioEditTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboEditPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboEditNotation)).EndInit();
            this.gbVisiblity.ResumeLayout(false);
            this.gbVisiblity.PerformLayout();
            this.gbParameters.ResumeLayout(false);
            this.gbParameters.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
