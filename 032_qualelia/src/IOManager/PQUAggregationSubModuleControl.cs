/*
 * Editor control for an aggregation item, made of an aggregation grid, a second grid and the
 * shared property grid, all of which act on m_operationalItem. OnInitModule installs the
 * property-initialization delegates on the wrapper types, runs the base initialization, and then
 * refreshes the grid, the combo lists, the tabs and the expanded property nodes. Property and cell
 * changes repaint the property grid, update tree nodes, and rebuild the input and function combo
 * lists offered by the aggregation grid. Edits to input or function cells start a 250 ms timer
 * that repaints the grid once. Reflection on PropertyGrid is used to find and expand chosen
 * property nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Data;
using qualelia.Controls;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.RackTools;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using IOManager.Controls;
using qualelia.Controls.Grid;
using qualelia.Processing;
using System.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using System.Reflection;
using System.ComponentModel;
using cytaRio.Shared.PQU;

namespace IOManager
{
    class PQUAggregationSubModuleControl : PQUSubModuleControl
    {
        private IContainer components = null;
        private ToolStripMenuItem itemRemove;
        /// <summary>
        /// Acts as a one-shot timer: inputsGrid_Modified enables it and its first tick disables it
        /// again. Edits that arrive before that tick therefore share a single repaint.
        /// </summary>
        private System.Windows.Forms.Timer inputFilterTimer;

        public PQUAggregationSubModuleControl()
        {
            InitializeComponent();

            // Create AggregationSpecs Grid
            m_aggregationsGrid.SetGridType(typeof(PQUAggregationWrapper));
            // Bound here with no item. SetGridLayout binds the grid again to m_operationalItem.
            m_aggregationsGrid.InitializeBatchEditDataSource(null, true, false);
            m_aggregationsGrid.ShowingContextMenu += gridView_ShowingContextmenu;

            m_aggregationsGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
            m_aggregationsGrid.GridView.CellValueChanged += new CellValueChangedEventHandler(gridView_CellValueChanged);
            m_aggregationsGrid.Modified += inputsGrid_Modified;
            m_aggregationsGrid.GridView.ShowingEditor += new CancelEventHandler(gridView_ShowingEditor);
            m_aggregationsGrid.GridView.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.OnValidatingEditor);
            m_aggregationsGrid.GridView.CustomDrawCell += gridView_CustomDrawCell;
            // Multi-selection lets OnRemoveClick delete several rows in one call to
            // DeleteSelectedRows.
            m_aggregationsGrid.GridView.OptionsSelection.MultiSelect = true;

            mainTabControl.TabPages.Add(tabAnalog);

            inputFilterTimer = new System.Windows.Forms.Timer();
            inputFilterTimer.Enabled = false;
            inputFilterTimer.Interval = 250;
            inputFilterTimer.Tick += new EventHandler(inputFilterTimer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // itemRemove is created in OnLoad and is not added to components, so it is
                // disposed here. It stays null if no plugin instance existed at load time.
                if (itemRemove != null)
                    itemRemove.Dispose();
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.mainTabControl.SuspendLayout();
            ((System.Windows.Forms.Control)this.tabSettings).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tabs)).BeginInit();
            ((System.Windows.Forms.Control)this.tabAnalog).SuspendLayout();
            ((System.Windows.Forms.Control)this.tabBinary).SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.SetChildIndex((System.Windows.Forms.Control)this.tabSettings, 0);
            // 
            // tabSettings
            // 
            ((Crownwood.DotNetMagic.Controls.TabPage)this.tabSettings).Title = "Allgemein";
            // 
            // m_tabs
            // 
            this.m_tabs.Location = new System.Drawing.Point(377, 10);
            // 
            // tabAnalog
            // 
            ((System.Windows.Forms.Control)this.tabAnalog).AccessibleDescription = IOManagerResources.pqu_aggregationspecs;
            ((System.Windows.Forms.Control)this.tabAnalog).AccessibleName = IOManagerResources.pqu_aggregationspecs;
            this.tabAnalog.Title = "Analogique";
            // 
            // tabBinary
            // 
            ((System.Windows.Forms.Control)this.tabBinary).AccessibleDescription = IOManagerResources.pqu_aggregationspecs;
            ((System.Windows.Forms.Control)this.tabBinary).AccessibleName = IOManagerResources.pqu_aggregationspecs;
            this.tabBinary.Title = "Binaire";
            // 
            // PQUAggregationSubModuleControl
            // 
            this.AccessibleDescription = IOManagerResources.pqu_aggregationspecs;
            this.AccessibleName = IOManagerResources.pqu_aggregationspecs;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PQUAggregationSubModuleControl";
            this.mainTabControl.ResumeLayout(false);
            ((System.Windows.Forms.Control)this.tabSettings).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.tabSettings).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tabs)).EndInit();
            ((System.Windows.Forms.Control)this.tabAnalog).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.tabBinary).ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override void OnInitModule(object sender, object args)
        {
            // These delegates are assigned before base.OnInitModule, so they are already set while
            // the base initialization runs.
            InputWrapper.InitPropertiesDelegate = new InitPQUPropertiesDelegate(propertyGrid, this);
            AggregationWrapper.InitPropertiesDelegate = new InitPQUAggregationPropertiesDelegate(this);
            FlickerDefWrapper.InitPropertiesDelegate = new InitPQUFlickerPropertiesDelegate();
            FilterDefWrapper.InitPropertiesDelegate = new InitPQUFilterPropertiesDelegate();

            base.OnInitModule(sender, args);

            // For any other kind of argument, only the base initialization takes place and none of
            // the refresh steps below run.
            PQUAggregationInformation pItem = args as PQUAggregationInformation;
            if (pItem == null)
                return;

            pItem.UpdateGridEvent();

            //Repaint of the PropertyGrid needed to update grid labels
            propertyGrid.Refresh();

            //Update the available Inputs and Functions
            UpdateAvailableInputsAndFunctions();
            UpdateModuleView();
            ResetTabs();
            ExpandPropertyNodes();
            ExpandFlickerNode();

            // The Interval node is expanded only for a flicker interval. After an Interval change,
            // propertyGrid_PropertyValueChanged does the opposite and expands the property nodes
            // only for non-flicker intervals.
            if ((m_operationalItem as PQUAggregationInformation).Interval == PQUAggregationIntervalType.Flicker)
                ExpandIntervalNode();
        }

        protected override void ResetTabs()
        {
            // For flicker items, the info texts of both grids are cleared instead of running the
            // base tab reset.
            if (m_operationalItem is PQUFlickerInformation)
            {
                m_aggregationsGrid.SetInfoText(string.Empty);
                m_unitFlickerGrid.SetInfoText(string.Empty);
            }
            else
                base.ResetTabs();
        }

        protected override void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The base handling runs first. The item-specific steps below run only when the
            // selected object is an aggregation item whose parent is a PQUAggregationManager.
            base.propertyGrid_PropertyValueChanged(s, e);

            PQUAggregationInformation pItem = propertyGrid.SelectedObject as PQUAggregationInformation;

            if (pItem == null)
                return;

            PQUAggregationManager aggrMan = pItem.Parent as PQUAggregationManager;
            if (aggrMan == null)
                return;

            // Handle the change for the selected property
            switch (e.ChangedItem.PropertyDescriptor.Name)
            {
                case "BasedOnInformation":
                    // Refreshes the parent manager's tree node and then selects the item again.
                    IOManagerPlugin.Instance.UpdateNode(aggrMan);
                    IOManagerPlugin.Instance.SelectNode(pItem);
                    break;
                case "Interval":
                    //Repaint of the PropertyGrid needed to update grid labels
                    propertyGrid.Refresh();
                    if (pItem.Interval != PQUAggregationIntervalType.Flicker)
                        ExpandPropertyNodes();
                    UpdateModuleView();

                    IOManagerPlugin.Instance.UpdateNode(pItem);
                    break;
                case "Mode":
                    pItem.UpdateGridEvent();
                    //Repaint of the PropertyGrid needed to update grid labels
                    propertyGrid.Refresh();
                    UpdateModuleView();
                    break;
                // Only the item's tree node is refreshed. Properties not listed in this switch get
                // no handling beyond the base.
                case "CustomUnit":
                case "CustomAmount":
                    IOManagerPlugin.Instance.UpdateNode(pItem);
                    break;
                case "FlickerInput":
                    pItem.UpdateGridEvent();
                    //Repaint of the PropertyGrid needed to update grid labels
                    propertyGrid.Refresh();
                    UpdateModuleView();
                    ExpandFlickerNode();
                    break;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            //Setup grid context menu items
            IOManagerPlugin plugin = IOManagerPlugin.Instance;
            if(plugin != null)
            {
                string removeText = LanguageResources.GetString("RemoveSignals");
                // The menu item uses the first image in the plugin's image list.
                itemRemove = new ToolStripMenuItem( removeText, plugin.imageList.Images[0]);
                itemRemove.Click += new EventHandler(OnRemoveClick);
            }

            base.OnLoad(e);
        }

        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // w is null when the row is not a SignalWrapperBase, and such rows are drawn normally.
            SignalWrapperBase w = (sender as GridView).GetRow(e.RowHandle) as SignalWrapperBase;
            if (e.Column.FieldName == "Active")
            {
                if (w != null && w.Disabled)
                {
                    // no checkerbox for non-selectable signals
                    Rectangle r = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
                    e.Graphics.FillRectangle(SystemBrushes.Control, r);
                    e.Handled = true;
                }
            }
        }

        #region Aggregation GridView
        void OnValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridColumn focusedColumn = m_aggregationsGrid.GridView.FocusedColumn;

            if (focusedColumn == null)
                return;

            // Only text entered in the Order column is checked, and every other column passes
            // validation here.
            if (focusedColumn.FieldName == "Order" && e.Value is string)
            {
                OnValidationOrderEditor(e);
            }
        }

        private void OnValidationOrderEditor(BaseContainerValidateEditorEventArgs e)
        {
            int value;

            // Order must parse as an integer from 0 to Capacity - 1. With a Capacity of 8, "7" is
            // accepted, while "8", "-1" and "abc" are rejected and the error text shows 7 as the
            // limit.
            if (!int.TryParse(e.Value as string, out value) ||
                   value < 0 || value >= PQUParameterVector.Capacity)
            {
                e.Valid = false;
                e.ErrorText = string.Format(IOManagerResources.pqu_out_of_range, PQUParameterVector.Capacity - 1);
            }
        }

        void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridColumn focusedColumn = m_aggregationsGrid.GridView.FocusedColumn;

            if (focusedColumn == null)
                return;

            PQUAggregationInformation pItem = m_operationalItem as PQUAggregationInformation;

            if (pItem == null)
                return;

            int nRow = m_aggregationsGrid.GridView.FocusedRowHandle;
            PQUAggregationWrapper w = m_aggregationsGrid.GridView.GetRow(nRow) as PQUAggregationWrapper;

            if (w == null)
                return;

            // Input, function, unit and order are locked on rows that belong to a standard signal
            // group or carry a flicker index of zero or more. Other columns stay editable.
            if (focusedColumn.FieldName == "PQUFunctionWrapper"
                || focusedColumn.FieldName == "PQUInputWrapper"
                || focusedColumn.FieldName == "Unit"
                || focusedColumn.FieldName == "Order")
            {
                if (w.StandardSignalGroup != PQUStandardSignalGroup.Unknown || w.FlickerIndex >= 0)
                {
                    //Disable editing when flicker input is edited
                    //Disable editing when standard signal is edited
                    e.Cancel = true;
                }
            }
            else if (focusedColumn.FieldName == "Active")
            {
                // box can't be active. Just Ignore the editor box.
                if (w.Disabled)
                    e.Cancel = true;
            }
        }

        private void gridView_ShowingContextmenu(object sender, AllowMenuEventArgs args)
        {
            PQUAggregationInformation pItem = m_operationalItem as PQUAggregationInformation;

            // The remove entry is offered only when the item is neither read-only nor locked to
            // the IO manager.
            if (!m_operationalItem.IsReadOnly && !pItem.LockedToIOManager)
                args.MenuStrip.Items.Add(itemRemove);
        }

        private void OnRemoveClick(object sender, System.EventArgs e)
        {
            GridView activeGrid = null;

            // Deletes from the grid on the selected tab. When any other tab is selected, nothing
            // is removed.
            if (mainTabControl.SelectedTab == tabAnalog)
                activeGrid = m_aggregationsGrid.GridView;
            else if (mainTabControl.SelectedTab == tabBinary)
                activeGrid = m_unitFlickerGrid.GridView;
            else
                return;

            activeGrid.DeleteSelectedRows();
        }

        internal override void SetGridLayout()
        {
            base.SetGridLayout();

            bool metadataRequired = m_operationalItem.IsMetadataConfig();
            // Both grids are bound to the same item with the same metadata flag and differ only in
            // the second argument.
            m_aggregationsGrid.InitializeBatchEditDataSource(m_operationalItem, true, metadataRequired);
            m_unitFlickerGrid.InitializeBatchEditDataSource(m_operationalItem, false, metadataRequired);
        }

        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The combo lists are rebuilt each time the focus moves to another row.
            UpdateAvailableInputsAndFunctions();
        }

        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "Active")
            {
                PQUAggregationInformation pItem = m_operationalItem as PQUAggregationInformation;
                // In parameter mode, toggling Active can change order or unit values shown in the
                // property grid, so it is repainted and its nodes are expanded again.
                if (pItem != null && pItem.Mode == PQUAggregationMode.ParameterMode)
                {
                    // add/remove in paramater vector -> order/unit maybe changed
                    propertyGrid.Refresh();
                    ExpandPropertyNodes();
                }
            }
            // Runs after every cell change, not only changes to Active.
            UpdateAvailableInputsAndFunctions();
        }

        /// <summary>
        /// Rebuilds the choices of the input and function combo editors in the aggregation grid. It
        /// returns without changes if there is no aggregation item, buffer, focused column, input
        /// or function column, or combo editor for either column.
        /// </summary>
        private void UpdateAvailableInputsAndFunctions()
        {
            PQUAggregationInformation pItem = m_operationalItem as PQUAggregationInformation;
            if (pItem == null)
                return;

            PQUInformation buf = pItem.Buffer;
            if (buf == null)
                return;

            //Update visible inputs and functions
            if (m_aggregationsGrid.GridView.FocusedColumn == null)
                return;

            GridColumn gvcInput = m_aggregationsGrid.GridView.Columns["PQUInputWrapper"];
            if (gvcInput == null)
                return;
            GridColumn gvcFunction = m_aggregationsGrid.GridView.Columns["PQUFunctionWrapper"];
            if (gvcFunction == null)
                return;

            RepositoryItemComboBox riInput = gvcInput.ColumnEdit as RepositoryItemComboBox;
            if (riInput == null)
                return;
            RepositoryItemComboBox riFunction = gvcFunction.ColumnEdit as RepositoryItemComboBox;
            if (riFunction == null)
                return;

            // The buffer's active inputs are wrapped, sorted with PQUInputWrapper.Compare, and
            // replace the input list completely.
            PQUInput[] valInputs = buf.GetActiveInputs(true, true);
            List<PQUInputWrapper> combinedWrappedInputs = new List<PQUInputWrapper>();
            foreach (PQUInput input in valInputs)
                combinedWrappedInputs.Add(new PQUInputWrapper(input, buf));
            combinedWrappedInputs.Sort(PQUInputWrapper.Compare);

            riInput.Items.Clear();
            riInput.Items.AddRange(combinedWrappedInputs);

            List<PQUAnalogSignalFunction> funcs = PQUAggregationWrapper.GetAnalogSignalFunctions(true);

            // remove unused
            funcs.RemoveAll(asf => PQUCounterFunctions.IsCounter(asf));
            if (pItem.Mode == PQUAggregationMode.AggregationMode)
                funcs.RemoveAll(asf => PQUParameterVector.NeedsParameterMode(asf));
            funcs.RemoveAll(asf => PQUFlickerFunctions.IsFlicker(asf));
            PQUAnalogSignalFunction[] funcsArr = funcs.ToArray();

            // build list of wrappers
            List<PQUFunctionWrapper> combinedWrappedFuncs = new List<PQUFunctionWrapper>();
            // The None entry is added before sorting, so its final place in the list depends on
            // PQUFunctionWrapper.Compare.
            combinedWrappedFuncs.Add(new PQUFunctionWrapper(PQUAnalogSignalFunction.None, buf));
            foreach (PQUAnalogSignalFunction asf in funcsArr)
                combinedWrappedFuncs.Add(new PQUFunctionWrapper(asf, buf));

            combinedWrappedFuncs.Sort(PQUFunctionWrapper.Compare);

            riFunction.Items.Clear();
            riFunction.Items.AddRange(combinedWrappedFuncs);
        }

        void inputsGrid_Modified(object sender, GridModifiedEventArgs e)
        {
            // Only input and function edits start the repaint timer. Other fields are ignored
            // here.
            if (e.FieldName == "PQUInputWrapper" || e.FieldName == "PQUFunctionWrapper")
                inputFilterTimer.Enabled = true;
        }

        private void inputFilterTimer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before the repaint, so each start causes exactly one tick.
            // Invalidate(true) repaints the grid together with its child controls.
            inputFilterTimer.Enabled = false;
            m_aggregationsGrid.Invalidate(true);
        }

        public void ExpandIntervalNode()
        {
            // PropertyGrid has no public way to reach its entry tree, so the non-public
            // GetDefaultGridEntry is called through reflection. If that method cannot be found,
            // nothing is expanded.
            MethodInfo mi = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi == null)
                return;

            GridItem defaultEntry = mi.Invoke(propertyGrid, new object[0]) as GridItem;
            if (defaultEntry == null)
                return;

            GridItem root = defaultEntry;
            // Walks up from the default entry to the root, whose children are the categories.
            while (root.Parent != null)
                root = root.Parent;

            // With fewer than two top-level entries, no search is made.
            if (root.GridItems.Count < 2)
                return;

            GridItem intervalNode = null;

            foreach (GridItem cat in root.GridItems)
            {
                // Searches two levels deep (category, then property) and stops at the first
                // property named Interval.
                foreach (GridItem item in cat.GridItems)
                {
                    if (item.PropertyDescriptor != null
                        && item.PropertyDescriptor.Name == "Interval")
                    {
                        intervalNode = item;
                        break;
                    }
                }

                if (intervalNode != null)
                    break;
            }

            if (intervalNode != null)
                intervalNode.Expanded = true;
        }

        #region Flicker
        public void ExpandFlickerNode()
        {
            // Only flicker items have a FlickerInput node to expand.
            if (!(m_operationalItem is PQUFlickerInformation))
                return;

            string flickerInput = "FlickerInput";

            MethodInfo mi = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi == null)
                return;

            GridItem defaultEntry = mi.Invoke(propertyGrid, new object[0]) as GridItem;
            if (defaultEntry == null)
                return;

            GridItem currentTest = defaultEntry;
            while (currentTest.Parent != null)
                currentTest = currentTest.Parent;

            // Unlike ExpandIntervalNode, one top-level entry is enough here.
            if (currentTest.GridItems.Count < 1)
                return;

            GridItem flickerNode = null;

            foreach (GridItem cat in currentTest.GridItems)
            {
                // The inner loop does not break, so the last FlickerInput match within a category
                // wins. The outer loop stops at the first category that contains a match.
                foreach (GridItem item in cat.GridItems)
                {
                    if (item.PropertyDescriptor != null 
                        && item.PropertyDescriptor.Name == flickerInput)
                    {
                        flickerNode = item;
                    }
                }

                if (flickerNode != null)
                    break;
            }

            //Expand the node
            if (flickerNode != null)
                flickerNode.Expanded = true;
        }

        #endregion Flicker

        #endregion
    }
}
