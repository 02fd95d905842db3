/*
 * Shows and edits the static marker definitions of one curve as a property page, split into two
 * grids: linked markers and non-linked markers. The host calls Selected, which runs
 * LoadProperties, and later UnSelected, which runs SaveProperties. Both do nothing unless the page
 * is selected. Loading filters the shared marker list by the curve's guid into two binding lists.
 * Saving removes that curve's linked and non-linked markers from the shared list and appends the
 * grids' lists in their place. Only the color, active and collapsed cells can be edited. A left
 * click on one of those columns copies the focused row's value to every row below it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.FFT.Properties;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    [ToolboxItem(false)]
    internal class SpectrumSpecificMarkersControl : UserControl, IViewPropertyControl2, IViewPropertyControl
    {
        private ControlDialogInfo info;
        private ManagerSettings managerSettings;
        /// <summary>
        /// Same object as settings.markerSettings, so SaveProperties changes the shared
        /// StaticMarkerDefinitions list in place.
        /// </summary>
        private MarkerSettings markerSettings;
        /// <summary>
        /// Index into managerSettings.acSettings.curveSettingsList. It selects the curve whose guid
        /// filters the markers and whose InspectraId decides what is shown and synced.
        /// </summary>
        private int curveIndex;
        private FFTView view;
        private RepositoryItemDynValueEdit dynValueEdit;
        private RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEditLinked;
        private RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEditNonLinked;
        /// <summary>
        /// True only between Selected and UnSelected. LoadProperties and SaveProperties return
        /// early otherwise, so a page that was never shown cannot overwrite the settings.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Set after the first load that binds both grids. The server sync in
        /// OnBeforeLoadingProperties is skipped until then.
        /// </summary>
        private bool loadedAlready;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControlLinked;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colFundamentalLinked;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditBase;
        private DevExpress.XtraGrid.Columns.GridColumn colColorLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colComparisonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colEnabledLinked;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxEdit;
        private DevExpress.XtraGrid.GridControl gridControlNonLinked;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colFundamentalNonLinked;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colColorNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colComparisonNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colEnabledNonLinked;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNumberLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNameLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colCollapsedLinked;
        private TabControl tabcontrol;
        private TabPage tabpageInspectraMarkers;
        private TabPage tabpageInspectraLinkedMarkers;
        private DevExpress.XtraGrid.Columns.GridColumn colCollapsedNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNumberNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNameNonLinked;
        private Label lbNoInspectra;

        public SpectrumSpecificMarkersControl(ControlDialogInfo info, ManagerSettings settings, int curveIndex, FFTView view, bool selectInspectraTab)
        {
            InitializeComponent();
            this.view = view;
            this.info = info;
            this.managerSettings = settings;
            this.markerSettings = settings.markerSettings;
            this.curveIndex = curveIndex;

            // The host must implement IViewHost2; otherwise the cast throws InvalidCastException
            // here.
            this.dynValueEdit = new RepositoryItemDynValueEdit();
            this.dynValueEdit.DefaultValue = 0.0;
            this.dynValueEdit.ChannelTree = ((IViewHost2)info.Host).CreateChannelTree();
            this.dynValueEdit.IdParser = (IChannelIdParser)info.Host.GetService(typeof(IChannelIdParser));
            // Each grid gets its own color-pick editor instance for its color column.
            this.repositoryItemButtonColorPickEditLinked = new RepositoryItemButtonColorPickEdit();
            this.repositoryItemButtonColorPickEditNonLinked = new RepositoryItemButtonColorPickEdit();
            this.colColorNonLinked.ColumnEdit = repositoryItemButtonColorPickEditNonLinked;
            this.colColorLinked.ColumnEdit = repositoryItemButtonColorPickEditLinked;

            // The group-row drawing handler is attached only to the linked grid, because only that
            // view is grouped (GroupCount = 1 in InitializeComponent).
            this.gridViewLinked.CustomDrawGroupRow += this.gridViewLinked_CustomDrawGroupRow;
            this.gridViewLinked.ShowingEditor += this.gridViewLinked_ShowingEditor;
            this.gridViewNonLinked.ShowingEditor += this.gridViewNonLinked_ShowingEditor;

            this.gridViewLinked.MouseUp += this.View_MouseUp;
            this.gridViewNonLinked.MouseUp += this.View_MouseUp;

            // Groups are expanded each time the linked grid's visibility changes, for example when
            // its tab is shown.
            this.gridControlLinked.VisibleChanged += gridControlLinked_VisibleChanged;
        }
        #region IViewPropertyControl2 Members
        /// <summary>
        /// The flag is set before loading, because LoadProperties returns at once while selected is
        /// false.
        /// </summary>
        public void Selected()
        {
            this.selected = true;
            this.LoadProperties();
        }

        /// <summary>
        /// Saving runs before the flag is cleared, because SaveProperties returns at once while
        /// selected is false.
        /// </summary>
        public void UnSelected()
        {
            this.SaveProperties();
            this.selected = false;
        }
        #endregion

        /// <summary>
        /// On the second and later loads, syncs the markers with the server through MarkerManager
        /// when the curve has a non-empty InspectraId. It runs before the grids are rebound, so
        /// they show the synced list. On the first load it does nothing.
        /// </summary>
        private void OnBeforeLoadingProperties()
        {
            if (!loadedAlready)
            {
                return;
            }
            if (!String.IsNullOrEmpty(managerSettings.acSettings.curveSettingsList[curveIndex].InspectraId))
            {
                MarkerManager.SyncMarkersWithServer(markerSettings, view, info.Host, managerSettings.acSettings.curveSettingsList,
                                                            managerSettings.resourceSettings);
            }
        }

        public void LoadProperties()
        {
            if (!this.selected)
            {
                return;
            }

            OnBeforeLoadingProperties();
            bool inspectraExists = !String.IsNullOrEmpty(managerSettings.acSettings.curveSettingsList[curveIndex].InspectraId);
            Guid curveGuid = GetCurveIndexCurveGuid();

            // With no InspectraId, the label is shown in place of the tab control. The grids are
            // still bound below.
            lbNoInspectra.Visible = !inspectraExists;
            tabcontrol.Visible = inspectraExists;
            // Both collapsed columns follow the shared EnableCollapsedMarkers setting on every
            // load.
            var collapsedEnabled = managerSettings.markerSettings.EnableCollapsedMarkers;
            colCollapsedLinked.Visible = collapsedEnabled;
            colCollapsedNonLinked.Visible = collapsedEnabled;


            // Without an IChannelIdParser service, the method returns before binding. The grids
            // keep any earlier DataSource and loadedAlready is not set.
            if (info.Host.GetService(typeof(IChannelIdParser)) is IChannelIdParser == false)
            {
                return;
            }

            // FindAll returns the same MarkerDefinition objects that are in the settings. Grid
            // edits therefore change those objects directly, before any save. Sort uses
            // MarkerDefinition's own comparison.
            var markersNonLink = new BindingList<MarkerDefinition>();
            var filteredMarkers = this.markerSettings.StaticMarkerDefinitions.FindAll(x => x.IsNonLinkedInspectraMarker() && x.CurveGuid == curveGuid);
            filteredMarkers.Sort();
            foreach (MarkerDefinition markerDef in filteredMarkers)
            {
                markersNonLink.Add(markerDef);
            }

            var markersLink = new BindingList<MarkerDefinition>();
            var filteredMarkersLink = this.markerSettings.StaticMarkerDefinitions.FindAll(x => x.IsLinkedInspectraMarker() && x.CurveGuid == curveGuid);
            filteredMarkersLink.Sort();
            foreach (MarkerDefinition markerDef in filteredMarkersLink)
            {
                markersLink.Add(markerDef);
            }

            // A new BindingList is created on each load, so rows from an earlier load are replaced
            // and not merged.
            this.gridControlNonLinked.DataSource = markersNonLink;
            this.gridControlLinked.DataSource = markersLink;

            loadedAlready = true;
        }

        public void SaveProperties()
        {
            if (!this.selected)
            {
                return;
            }

            Guid curveGuid = GetCurveIndexCurveGuid();
            // If either grid was never bound, for example because loading stopped at the parser
            // check, the settings are left unchanged.
            if (!(this.gridControlNonLinked.DataSource is BindingList<MarkerDefinition>) || !(this.gridControlLinked.DataSource is BindingList<MarkerDefinition>))
            {
                return;
            }
            // Walks backwards so that RemoveAt does not shift indices not yet visited. With 3
            // entries where 0 and 2 match, index 2 is removed first and index 0 is still correct
            // afterwards. Markers of other curves, and this curve's markers that are neither
            // linked nor non-linked, stay.
            for ( int markerIdx= this.markerSettings.StaticMarkerDefinitions.Count -1; markerIdx >= 0; markerIdx--)
            {
                MarkerDefinition markerDef = this.markerSettings.StaticMarkerDefinitions[markerIdx];
                
                if (markerDef.CurveGuid == curveGuid)
                {
                    if (markerDef.IsLinkedInspectraMarker() || markerDef.IsNonLinkedInspectraMarker())
                    {
                        this.markerSettings.StaticMarkerDefinitions.RemoveAt(markerIdx);
                    }
                }
            }

            var bindingListNonLinked = this.gridControlNonLinked.DataSource as BindingList<MarkerDefinition>;
            var bindingListLinked = this.gridControlLinked.DataSource as BindingList<MarkerDefinition>;

            // The grid lists are appended after the remaining entries, non-linked first, so the
            // list order changes after each save.
            this.markerSettings.StaticMarkerDefinitions.AddRange(bindingListNonLinked);
            this.markerSettings.StaticMarkerDefinitions.AddRange(bindingListLinked);
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {

        }

        /// <summary>
        /// Resolves the curve's guid from curveIndex. An index outside the list makes the list
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        private Guid GetCurveIndexCurveGuid()
        {
            return managerSettings.acSettings.curveSettingsList[this.curveIndex].CurveId;
        }

        /// <summary>
        /// Sets the group caption for the linked grid, which is grouped by InspectraModuleId. An
        /// empty string group is labeled with the LocalMarkers resource text. Any other string is
        /// labeled with the parser's display name. Non-string group values, or a missing parser,
        /// keep the default caption.
        /// </summary>
        private void gridViewLinked_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            GridGroupRowInfo info = e.Info as GridGroupRowInfo;
            if (info == null)
            {
                return;
            }

            if ((info.EditValue is string) == false)
            {
                return;
            }

            string name = (string)info.EditValue;
            if (String.IsNullOrEmpty(name))
            {
                info.GroupText = Properties.Resources.LocalMarkers;
                return;
            }

            var test = this.info.Host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            if (test != null)
            {
                string subsetNameLong = test.GetDisplayName(name);
                info.GroupText = subsetNameLong;
            }
        }

        /// <summary>
        /// Handles a left-button release with the default cursor over a column area. It acts on the
        /// focused row, not on the row under the mouse.
        /// </summary>
        protected void View_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;

            //invalid right-click.................
            if (view == null || e.Button != MouseButtons.Left || Cursor.Current != Cursors.Default)
            {
                return;
            }

            //Get the hit information.............
            GridHitInfo currentRow = view.CalcHitInfo(new Point(e.X, e.Y));
            if (currentRow.InColumn)
            {
                //Check whether the current column is of a checkbox type..
                GridColumn column = currentRow.Column;
                int row = view.FocusedRowHandle;

                //invalid row
                if (row == GridControl.InvalidRowHandle || view.IsNewItemRow(row) || view.IsGroupRow(row))
                {
                    return;
                }
                HandleHeaderClicking(view, column, row);
            }
        }

        /// <summary>
        /// Copies the reference row's Active, Collapsed or Color value into every data row handle
        /// after it. Clicks on any other column do nothing. For example, with 4 rows and focused
        /// row 1 having Active = false, rows 2 and 3 are set to false and rows 0 and 1 are
        /// unchanged.
        /// </summary>
        protected void HandleHeaderClicking(GridView view, GridColumn column, int refRow)
        {
            //Clicking on a header.......................
            MarkerDefinition key = view.GetRow(refRow) as MarkerDefinition;
            if (key == null)
            {
                return;
            }

            object obj = null;
            if (column == colEnabledLinked || column == colEnabledNonLinked)
            {
                obj = key.Active;
            }
            else if (column == colCollapsedLinked || column == colCollapsedNonLinked)
            {
                obj = key.Collapsed;
            }
            else if (column == colColorLinked || column == colColorNonLinked)
            {
                obj = key.Color;
            }
            else
            {
                return;
            }

            // Any exception while setting a cell ends the copy silently, and the rows already set
            // keep their new value.
            try
            {
                for (int i = refRow + 1; i < view.DataRowCount; i++)
                {
                    view.SetRowCellValue(i, column, obj);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps every column but color, active and collapsed read-only by cancelling the editor.
        /// When the focused row has no data source index within the list, the editor is not
        /// cancelled.
        /// </summary>
        private void gridViewNonLinked_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BindingList<MarkerDefinition> markers = this.gridViewNonLinked.DataSource as BindingList<MarkerDefinition>;
            int refRow = this.gridViewNonLinked.GetDataSourceRowIndex(this.gridViewNonLinked.FocusedRowHandle);
            if (refRow < 0 || refRow >= markers.Count)
            {
                return;
            }
            MarkerDefinition key = markers[refRow];
            if (this.gridViewNonLinked.FocusedColumn != this.colColorNonLinked && this.gridViewNonLinked.FocusedColumn != this.colEnabledNonLinked && this.gridViewNonLinked.FocusedColumn != this.colCollapsedNonLinked)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule as the non-linked handler, applied to the linked grid's columns.
        /// </summary>
        private void gridViewLinked_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BindingList<MarkerDefinition> markers = this.gridViewLinked.DataSource as BindingList<MarkerDefinition>;
            int refRow = this.gridViewLinked.GetDataSourceRowIndex(this.gridViewLinked.FocusedRowHandle);
            if (refRow < 0 || refRow >= markers.Count)
            {
                return;
            }
            MarkerDefinition key = markers[refRow];
            if (this.gridViewLinked.FocusedColumn != this.colColorLinked && this.gridViewLinked.FocusedColumn != this.colEnabledLinked && this.gridViewLinked.FocusedColumn != this.colCollapsedLinked)
            {
                e.Cancel = true;
            }
        }

        private void gridControlLinked_VisibleChanged(object sender, EventArgs e)
        {
            gridViewLinked.ExpandAllGroups();
        }

        /// <summary>
        /// Disposes the designer's component container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The linked grid is grouped on one column and sorted ascending by
        /// InspectraModuleId. The non-linked grid is sorted by ComparisonObjectForSorting. Column
        /// moving, filtering, grouping, sorting, menus and hints are turned off in both views, and
        /// column texts and sizes come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumSpecificMarkersControl));
            this.gridControlLinked = new DevExpress.XtraGrid.GridControl();
            this.gridViewLinked = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colMarkerNumberLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMarkerNameLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFundamentalLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComparisonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEnabledLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCollapsedLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.spinEditBase = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.comboBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridControlNonLinked = new DevExpress.XtraGrid.GridControl();
            this.gridViewNonLinked = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFundamentalNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComparisonNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEnabledNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCollapsedNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMarkerNumberNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMarkerNameNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tabcontrol = new System.Windows.Forms.TabControl();
            this.tabpageInspectraMarkers = new System.Windows.Forms.TabPage();
            this.tabpageInspectraLinkedMarkers = new System.Windows.Forms.TabPage();
            this.lbNoInspectra = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLinked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLinked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNonLinked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNonLinked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.tabcontrol.SuspendLayout();
            this.tabpageInspectraMarkers.SuspendLayout();
            this.tabpageInspectraLinkedMarkers.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControlLinked
            // 
            resources.ApplyResources(this.gridControlLinked, "gridControlLinked");
            this.gridControlLinked.MainView = this.gridViewLinked;
            this.gridControlLinked.Name = "gridControlLinked";
            this.gridControlLinked.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.spinEditBase,
            this.textEdit,
            this.comboBoxEdit});
            this.gridControlLinked.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewLinked});
            // 
            // gridViewLinked
            // 
            this.gridViewLinked.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colMarkerNumberLinked,
            this.colMarkerNameLinked,
            this.colFundamentalLinked,
            this.colColorLinked,
            this.colComparisonLinked,
            this.colEnabledLinked,
            this.colCollapsedLinked});
            this.gridViewLinked.GridControl = this.gridControlLinked;
            this.gridViewLinked.GroupCount = 1;
            this.gridViewLinked.Name = "gridViewLinked";
            this.gridViewLinked.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewLinked.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewLinked.OptionsCustomization.AllowFilter = false;
            this.gridViewLinked.OptionsCustomization.AllowGroup = false;
            this.gridViewLinked.OptionsCustomization.AllowSort = false;
            this.gridViewLinked.OptionsDetail.AllowZoomDetail = false;
            this.gridViewLinked.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewLinked.OptionsDetail.ShowDetailTabs = false;
            this.gridViewLinked.OptionsDetail.SmartDetailExpand = false;
            this.gridViewLinked.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewLinked.OptionsFilter.AllowFilterEditor = false;
            this.gridViewLinked.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewLinked.OptionsHint.ShowCellHints = false;
            this.gridViewLinked.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewLinked.OptionsMenu.EnableColumnMenu = false;
            this.gridViewLinked.OptionsMenu.EnableFooterMenu = false;
            this.gridViewLinked.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewLinked.OptionsView.ShowGroupPanel = false;
            this.gridViewLinked.OptionsView.ShowIndicator = false;
            this.gridViewLinked.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colComparisonLinked, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colMarkerNumberLinked
            // 
            this.colMarkerNumberLinked.AppearanceCell.Options.UseTextOptions = true;
            this.colMarkerNumberLinked.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMarkerNumberLinked, "colMarkerNumberLinked");
            this.colMarkerNumberLinked.FieldName = "MarkerNumber";
            this.colMarkerNumberLinked.Name = "colMarkerNumberLinked";
            // 
            // colMarkerNameLinked
            // 
            resources.ApplyResources(this.colMarkerNameLinked, "colMarkerNameLinked");
            this.colMarkerNameLinked.FieldName = "Name";
            this.colMarkerNameLinked.Name = "colMarkerNameLinked";
            // 
            // colFundamentalLinked
            // 
            resources.ApplyResources(this.colFundamentalLinked, "colFundamentalLinked");
            this.colFundamentalLinked.FieldName = "Freq";
            this.colFundamentalLinked.Name = "colFundamentalLinked";
            // 
            // colColorLinked
            // 
            resources.ApplyResources(this.colColorLinked, "colColorLinked");
            this.colColorLinked.FieldName = "Color";
            this.colColorLinked.Name = "colColorLinked";
            // 
            // colComparisonLinked
            // 
            resources.ApplyResources(this.colComparisonLinked, "colComparisonLinked");
            this.colComparisonLinked.FieldName = "InspectraModuleId";
            this.colComparisonLinked.Name = "colComparisonLinked";
            this.colComparisonLinked.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colComparisonLinked.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colEnabledLinked
            // 
            resources.ApplyResources(this.colEnabledLinked, "colEnabledLinked");
            this.colEnabledLinked.FieldName = "Active";
            this.colEnabledLinked.Name = "colEnabledLinked";
            // 
            // colCollapsedLinked
            // 
            resources.ApplyResources(this.colCollapsedLinked, "colCollapsedLinked");
            this.colCollapsedLinked.FieldName = "Collapsed";
            this.colCollapsedLinked.Name = "colCollapsedLinked";
            // 
            // spinEditBase
            // 
            resources.ApplyResources(this.spinEditBase, "spinEditBase");
            this.spinEditBase.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBase.Name = "spinEditBase";
            // 
            // textEdit
            // 
            resources.ApplyResources(this.textEdit, "textEdit");
            this.textEdit.Name = "textEdit";
            // 
            // comboBoxEdit
            // 
            resources.ApplyResources(this.comboBoxEdit, "comboBoxEdit");
            this.comboBoxEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit.Buttons"))))});
            this.comboBoxEdit.Name = "comboBoxEdit";
            // 
            // gridControlNonLinked
            // 
            resources.ApplyResources(this.gridControlNonLinked, "gridControlNonLinked");
            this.gridControlNonLinked.MainView = this.gridViewNonLinked;
            this.gridControlNonLinked.Name = "gridControlNonLinked";
            this.gridControlNonLinked.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox1});
            this.gridControlNonLinked.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewNonLinked});
            // 
            // gridViewNonLinked
            // 
            this.gridViewNonLinked.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFundamentalNonLinked,
            this.colColorNonLinked,
            this.colComparisonNonLinked,
            this.colEnabledNonLinked,
            this.colCollapsedNonLinked,
            this.colMarkerNumberNonLinked,
            this.colMarkerNameNonLinked});
            this.gridViewNonLinked.GridControl = this.gridControlNonLinked;
            this.gridViewNonLinked.Name = "gridViewNonLinked";
            this.gridViewNonLinked.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewNonLinked.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewNonLinked.OptionsCustomization.AllowFilter = false;
            this.gridViewNonLinked.OptionsCustomization.AllowGroup = false;
            this.gridViewNonLinked.OptionsCustomization.AllowSort = false;
            this.gridViewNonLinked.OptionsDetail.AllowZoomDetail = false;
            this.gridViewNonLinked.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewNonLinked.OptionsDetail.ShowDetailTabs = false;
            this.gridViewNonLinked.OptionsDetail.SmartDetailExpand = false;
            this.gridViewNonLinked.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewNonLinked.OptionsFilter.AllowFilterEditor = false;
            this.gridViewNonLinked.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewNonLinked.OptionsHint.ShowCellHints = false;
            this.gridViewNonLinked.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewNonLinked.OptionsMenu.EnableColumnMenu = false;
            this.gridViewNonLinked.OptionsMenu.EnableFooterMenu = false;
            this.gridViewNonLinked.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewNonLinked.OptionsView.ShowGroupPanel = false;
            this.gridViewNonLinked.OptionsView.ShowIndicator = false;
            this.gridViewNonLinked.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colComparisonNonLinked, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colFundamentalNonLinked
            // 
            resources.ApplyResources(this.colFundamentalNonLinked, "colFundamentalNonLinked");
            this.colFundamentalNonLinked.FieldName = "Freq";
            this.colFundamentalNonLinked.Name = "colFundamentalNonLinked";
            // 
            // colColorNonLinked
            // 
            resources.ApplyResources(this.colColorNonLinked, "colColorNonLinked");
            this.colColorNonLinked.FieldName = "Color";
            this.colColorNonLinked.Name = "colColorNonLinked";
            // 
            // colComparisonNonLinked
            // 
            resources.ApplyResources(this.colComparisonNonLinked, "colComparisonNonLinked");
            this.colComparisonNonLinked.FieldName = "ComparisonObjectForSorting";
            this.colComparisonNonLinked.Name = "colComparisonNonLinked";
            this.colComparisonNonLinked.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colComparisonNonLinked.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colEnabledNonLinked
            // 
            resources.ApplyResources(this.colEnabledNonLinked, "colEnabledNonLinked");
            this.colEnabledNonLinked.FieldName = "Active";
            this.colEnabledNonLinked.Name = "colEnabledNonLinked";
            // 
            // colCollapsedNonLinked
            // 
            resources.ApplyResources(this.colCollapsedNonLinked, "colCollapsedNonLinked");
            this.colCollapsedNonLinked.FieldName = "Collapsed";
            this.colCollapsedNonLinked.Name = "colCollapsedNonLinked";
            // 
            // colMarkerNumberNonLinked
            // 
            this.colMarkerNumberNonLinked.AppearanceCell.Options.UseTextOptions = true;
            this.colMarkerNumberNonLinked.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMarkerNumberNonLinked, "colMarkerNumberNonLinked");
            this.colMarkerNumberNonLinked.FieldName = "MarkerNumber";
            this.colMarkerNumberNonLinked.Name = "colMarkerNumberNonLinked";
            // 
            // colMarkerNameNonLinked
            // 
            resources.ApplyResources(this.colMarkerNameNonLinked, "colMarkerNameNonLinked");
            this.colMarkerNameNonLinked.FieldName = "Name";
            this.colMarkerNameNonLinked.Name = "colMarkerNameNonLinked";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // tabcontrol
            // 
            this.tabcontrol.Controls.Add(this.tabpageInspectraMarkers);
            this.tabcontrol.Controls.Add(this.tabpageInspectraLinkedMarkers);
            resources.ApplyResources(this.tabcontrol, "tabcontrol");
            this.tabcontrol.Name = "tabcontrol";
            this.tabcontrol.SelectedIndex = 0;
            // 
            // tabpageInspectraMarkers
            // 
            this.tabpageInspectraMarkers.BackColor = System.Drawing.SystemColors.Control;
            this.tabpageInspectraMarkers.Controls.Add(this.gridControlNonLinked);
            resources.ApplyResources(this.tabpageInspectraMarkers, "tabpageInspectraMarkers");
            this.tabpageInspectraMarkers.Name = "tabpageInspectraMarkers";
            // 
            // tabpageInspectraLinkedMarkers
            // 
            this.tabpageInspectraLinkedMarkers.BackColor = System.Drawing.SystemColors.Control;
            this.tabpageInspectraLinkedMarkers.Controls.Add(this.gridControlLinked);
            resources.ApplyResources(this.tabpageInspectraLinkedMarkers, "tabpageInspectraLinkedMarkers");
            this.tabpageInspectraLinkedMarkers.Name = "tabpageInspectraLinkedMarkers";
            // 
            // lbNoInspectra
            // 
            resources.ApplyResources(this.lbNoInspectra, "lbNoInspectra");
            this.lbNoInspectra.Name = "lbNoInspectra";
            // 
            // SpectrumSpecificMarkersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbNoInspectra);
            this.Controls.Add(this.tabcontrol);
            this.Name = "SpectrumSpecificMarkersControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLinked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLinked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNonLinked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNonLinked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.tabcontrol.ResumeLayout(false);
            this.tabpageInspectraMarkers.ResumeLayout(false);
            this.tabpageInspectraLinkedMarkers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
