/*
 * Edits the parameter sets of one profile in a grid, with a combo box that switches between
 * numeric Min/Max columns and a text Filter column. SetProfile wraps each ParameterSet in a
 * private view model and binds a fresh list to the grid, so cell edits write straight into the
 * wrapped ParameterSet objects. ApplyChanges later rebuilds the profile's Sets list from the grid
 * rows in their current order and stores the selector mode. Moving, copying, pasting and deleting
 * rows go through a GridButtonsHandler bound to the view and the five buttons.
 */
using qualelia.Client;
using qualelia.Utility;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Controls.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Controls
{
    internal class ParameterSetGrid : UserControl, IParameterSetControl
    {
        private ParameterSetProfile m_profile;
        private EditableBindingList<ParameterSetVM> m_bindingList;
        private GridButtonsHandler<ParameterSetVM> m_buttonsHandler;

        private IContainer components;
        private Button btUp;
        private Button btDown;
        private Button btPaste;
        private Button btCopy;
        private Button btDelete;
        private GridControl grid;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private GridView gridView;
        private GridColumn colName;
        private GridColumn colMin;
        private GridColumn colMax;
        private GridColumn colFilter;
        private ComboBox cbSelectorType;
        private Label label1;
        private ToolTip toolTip;
        private Label lbHelp;
        private PictureBox picInfo;

        public ParameterSetGrid()
        {
            InitializeComponent();
            // The handler is added to components so that Dispose also disposes it.
            this.m_buttonsHandler = new GridButtonsHandler<ParameterSetVM>(this.gridView, this.btUp, this.btDown, this.btDelete, this.btCopy, this.btPaste);
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }
            this.components.Add(this.m_buttonsHandler);
            this.cbSelectorType.Items.Add(IOManagerResources.iomaku);
            this.cbSelectorType.Items.Add(IOManagerResources.iombdd);
            this.picInfo.Image = new System.Drawing.Icon(System.Drawing.SystemIcons.Information, new System.Drawing.Size(32, 32)).ToBitmap();
        }

        /// <summary>
        /// A new list is built on every call, and the handler is removed from the old list first so
        /// it no longer raises AddingNew here. With a null profile the grid shows an empty list,
        /// the control is disabled and the selector keeps its index.
        /// </summary>
        public void SetProfile(ParameterSetProfile profile)
        {
            this.m_profile = profile;
            if (this.m_bindingList != null)
            {
                this.m_bindingList.AddingNew -= this.bindingList_AddingNew;
            }
            this.m_bindingList = new EditableBindingList<ParameterSetVM>();
            this.m_bindingList.AddingNew += this.bindingList_AddingNew;
            if (profile == null)
            {
                this.grid.DataSource = this.m_bindingList;
                this.Enabled = false;
                return;
            }
            this.Enabled = true;

            foreach (ParameterSet set in profile.Sets)
            {
                this.m_bindingList.Add(new ParameterSetVM(set));
            }
            this.grid.DataSource = this.m_bindingList;
            // Index 1 means text mode; a change of index runs cbSelectorType_SelectedIndexChanged,
            // which shows the matching columns.
            this.cbSelectorType.SelectedIndex = profile.SelectorIsText ? 1 : 0;
        }

        public void ApplyChanges()
        {
            if (this.m_profile == null) return;

            // Ends any open cell edit and commits the current or new row into the binding list
            // first, or the last typed value would not be read below.
            this.gridView.CloseEditor();
            this.gridView.UpdateCurrentRow();

            this.m_profile.SelectorIsText = this.cbSelectorType.SelectedIndex == 1;
            // The profile's list is cleared and refilled, so deletions and row order in the grid
            // carry over.
            m_profile.Sets.Clear();
            var analogCount = this.m_profile.AnalogSignals.Count;
            var digitalCount = this.m_profile.DigitalSignals.Count;
            foreach (ParameterSetVM parameterSetVM in this.m_bindingList)
            {
                parameterSetVM.Set.UpdateValues(analogCount, digitalCount);
                this.m_profile.Sets.Add(parameterSetVM.Set);
            }
        }
        /// <summary>
        /// Property names must match the columns' FieldName values; every setter writes through to
        /// the wrapped ParameterSet.
        /// </summary>
        private class ParameterSetVM
        {
            public ParameterSetVM(ParameterSet set)
            {
                this.Set = set;
            }

            public ParameterSet Set { get; }

            public string Name
            {
                get => this.Set.Name;
                set => this.Set.Name = value;
            }

            public double Min
            {
                get => this.Set.NumericMinCondition;
                set => this.Set.NumericMinCondition = value;
            }

            public double Max
            {
                get => this.Set.NumericMaxCondition;
                set => this.Set.NumericMaxCondition = value;
            }

            public string Filter
            {
                get => this.Set.TextCondition;
                set => this.Set.TextCondition = value;
            }
        }

        /// <summary>
        /// Runs for the grid's new-item row; Min and Max both start at the current row count, so
        /// with 3 rows the new set gets 3 and 3.
        /// </summary>
        private void bindingList_AddingNew(object sender, AddingNewEventArgs e)
        {
            var paramVM = new ParameterSet();
            paramVM.NumericMinCondition = this.m_bindingList.Count;
            paramVM.NumericMaxCondition = this.m_bindingList.Count;
            e.NewObject = new ParameterSetVM(paramVM);
        }

        private void cbSelectorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Text mode hides Min and Max (VisibleIndex -1) and puts Filter right after Name;
            // numeric mode does the reverse and swaps the help text.
            if (this.cbSelectorType.SelectedIndex == 1)
            {
                this.colMin.VisibleIndex = -1;
                this.colMax.VisibleIndex = -1;
                this.colFilter.VisibleIndex = 1;
                this.lbHelp.Text = IOManagerResources.iomanu;
            }
            else
            {
                this.colFilter.VisibleIndex = -1;
                this.colMin.VisibleIndex = 1;
                this.colMax.VisibleIndex = 2;
                this.lbHelp.Text = IOManagerResources.iomanq;
            }
        }

        /// <summary>
        /// Only an editor opened with the left button held gets a one-time MouseUp hook, so its
        /// text is selected once the click finishes.
        /// </summary>
        private void repositoryItemTextEdit1_ShownEditor(object sender, EventArgs e)
        {
            if ((MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                this.gridView.ActiveEditor.MouseUp += repositoryItemEdit_MouseUp;
        }
        void repositoryItemEdit_MouseUp(object sender, MouseEventArgs e)
        {
            var edit = sender as BaseEdit;
            if (edit == null) return;
            // The handler removes itself, so only the first mouse-up after opening selects all.
            edit.MouseUp -= repositoryItemEdit_MouseUp;
            edit.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoPopulateColumns is off, so only the four declared columns appear;
        /// NewItemRowPosition.Bottom provides the row that raises AddingNew.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSetGrid));
            this.btUp = new Button();
            this.btDown = new Button();
            this.btPaste = new Button();
            this.btCopy = new Button();
            this.btDelete = new Button();
            this.grid = new GridControl();
            this.gridView = new GridView();
            this.colName = new GridColumn();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.colMin = new GridColumn();
            this.colMax = new GridColumn();
            this.colFilter = new GridColumn();
            this.cbSelectorType = new ComboBox();
            this.label1 = new Label();
            this.toolTip = new ToolTip(this.components);
            this.lbHelp = new Label();
            this.picInfo = new PictureBox();
            ((ISupportInitialize)(this.grid)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((ISupportInitialize)(this.picInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // btUp
            // 
            resources.ApplyResources(this.btUp, "btUp");
            this.btUp.Name = "btUp";
            // 
            // btDown
            // 
            resources.ApplyResources(this.btDown, "btDown");
            this.btDown.Name = "btDown";
            // 
            // btPaste
            // 
            resources.ApplyResources(this.btPaste, "btPaste");
            this.btPaste.Image = IOManagerResources.iomany;
            this.btPaste.Name = "btPaste";
            this.toolTip.SetToolTip(this.btPaste, resources.GetString("btPaste.ToolTip"));
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Image = IOManagerResources.iomhv;
            this.btCopy.Name = "btCopy";
            this.toolTip.SetToolTip(this.btCopy, resources.GetString("btCopy.ToolTip"));
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new RepositoryItem[] { this.repositoryItemTextEdit1 });
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView });
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = (System.Drawing.Color)resources.GetObject("gridView.Appearance.EvenRow.BackColor");
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.OddRow.BackColor = (System.Drawing.Color)resources.GetObject("gridView.Appearance.OddRow.BackColor");
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new GridColumn[] { this.colName, this.colMin, this.colMax, this.colFilter });
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.ShownEditor += new EventHandler(this.repositoryItemTextEdit1_ShownEditor);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colMin
            // 
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.ColumnEdit = this.repositoryItemTextEdit1;
            this.colMin.FieldName = "Min";
            this.colMin.Name = "colMin";
            // 
            // colMax
            // 
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.ColumnEdit = this.repositoryItemTextEdit1;
            this.colMax.FieldName = "Max";
            this.colMax.Name = "colMax";
            // 
            // colFilter
            // 
            resources.ApplyResources(this.colFilter, "colFilter");
            this.colFilter.ColumnEdit = this.repositoryItemTextEdit1;
            this.colFilter.FieldName = "Filter";
            this.colFilter.Name = "colFilter";
            // 
            // cbSelectorType
            // 
            this.cbSelectorType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSelectorType.FormattingEnabled = true;
            resources.ApplyResources(this.cbSelectorType, "cbSelectorType");
            this.cbSelectorType.Name = "cbSelectorType";
            this.cbSelectorType.SelectedIndexChanged += new EventHandler(this.cbSelectorType_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.Name = "lbHelp";
            // 
            // picInfo
            // 
            resources.ApplyResources(this.picInfo, "picInfo");
            this.picInfo.Name = "picInfo";
            this.picInfo.TabStop = false;
            // 
            // ParameterSetGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.picInfo);
            this.Controls.Add(this.lbHelp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSelectorType);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btUp);
            this.Controls.Add(this.btDown);
            this.Controls.Add(this.btPaste);
            this.Controls.Add(this.btCopy);
            this.Controls.Add(this.btDelete);
            this.Name = "ParameterSetGrid";
            ((ISupportInitialize)(this.grid)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((ISupportInitialize)(this.picInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
