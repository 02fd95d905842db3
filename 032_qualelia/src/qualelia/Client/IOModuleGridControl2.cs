// The signal grids of the module page under the names the symbol module pages use: ctrlEditor is the grid, IsAnalog
// whether it shows the analog signals.
global using ctrlEditor = z;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;


public partial class z
{
    public bool IsAnalog => this.ioma;
}

namespace qualelia.Client
{
    /// <summary>
    /// The module page of a symbol module with an input and an output signal grid (the TCnet symbol module page
    /// derives from it): the generic module page (ModuleControl) under the names that page uses. Its general page
    /// (panProperties) holds the property grid and, beside it, the module picture (splitProperties); its analog
    /// page is the input page (tabInputs, grid dgvInput: the analog signals of the module's input link), its digital
    /// page the output page (tabOutputs, grid dgvOutput: the analog signals of the output link). The Symbol column of
    /// both grids shows the symbol of each signal (its source); on a page that proposes symbols
    /// (SymbolProposalProvider) the column's button opens the symbol picker (TCNetSymbolGridEditor).
    /// </summary>
    internal class IOModuleGridControl2 : ModuleControl
    {
        CTabPage initialTab;

        public IOModuleGridControl2()
        {
            this.tabInputs.Title = iomf.ioma("Inputs");
            this.tabOutputs.Title = iomf.ioma("Outputs");
            // The tab control fills the page now, not at its first layout: the derived page's designer code lays out
            // the tab control (SetChildIndex) and anchors its controls to the general page's bottom, which must
            // have its designed size then.
            this.PerformLayout();
        }

        protected CTabControl m_tabControl => iomcv;
        protected CTabPage panProperties => iomcw;
        /// <summary>The right part of the general page, beside the property grid: the module picture.</summary>
        protected PictureBox splitProperties => iomcy;
        protected CTabPage tabInputs => iomdb;
        protected CTabPage tabOutputs => iomdc;
        protected ctrlEditor dgvInput => iomdd;
        protected ctrlEditor dgvOutput => iomde;

        /// <summary>The module shown.</summary>
        protected iocalv m_ioModule => iomcz;

        /// <summary>The property grid's description area gets the height (pixels).</summary>
        protected void ScaleVertical(int height) => iomi(height);

        /// <summary>Shows the module: its properties, then the configuration document's (none is handed here).</summary>
        public override void Initialize(object obj, object obj2)
        {
            base.Initialize(obj, obj2);
            OnSetIOModuleProperties(iomcz, null);
        }

        /// <summary>The module's properties (modProp) and those of its configuration document (docProp) are shown.</summary>
        public virtual void OnSetIOModuleProperties(object modProp, object docProp)
        {
            ShowIOModProperties();
        }

        /// <summary>The property grid shows the module's values again.</summary>
        protected virtual void ShowIOModProperties()
        {
            this.propGrid.Refresh();
        }

        /// <summary>
        /// Lays out the pages: the input grid shows the analog signals of the input link, the output grid those of
        /// the output link, each page only when it has signals; then the page to show first is chosen.
        /// </summary>
        protected override void UpdateTabPages(bool force)
        {
            base.UpdateTabPages(force);
            bool firstInit = this.initialTab == null;
            this.dgvInput.iombv(iomcz, true, true, iocahb.Input);
            this.dgvOutput.iombv(iomcz, true, true, iocahb.Output);
            ShowTab(this.tabInputs, iomcz != null && iomcz.iocj(iocahb.Input, true).Length > 0);
            ShowTab(this.tabOutputs, iomcz != null && iomcz.iocj(iocahb.Output, true).Length > 0);
            AddSymbolColumn(this.dgvInput);
            AddSymbolColumn(this.dgvOutput);
            SelectInitialGridTab(firstInit);
            if (this.initialTab != null && this.m_tabControl.TabPages.Contains(this.initialTab))
                this.m_tabControl.SelectedTab = this.initialTab;
        }

        void ShowTab(CTabPage page, bool show)
        {
            if (!show)
                this.m_tabControl.TabPages.Remove(page);
            else if (!this.m_tabControl.TabPages.Contains(page))
                this.m_tabControl.TabPages.Add(page);
        }

        /// <summary>
        /// Decides which page is shown first (it is selected after this returns): the general page when the page is
        /// laid out the first time, else the page shown.
        /// </summary>
        protected virtual void SelectInitialGridTab(bool bFirstInit)
        {
            this.initialTab = bFirstInit || this.m_tabControl.SelectedTab == null ? this.panProperties : this.m_tabControl.SelectedTab;
        }

        /// <summary>The input and output pages are laid out again (a grid appears when its count becomes non-zero).</summary>
        protected void AddInputOutputTabs() => iomag();

        /// <summary>The grids read the module's signals again.</summary>
        protected void RebindGridData() => iomm(true);

        /// <summary>The grids and the property grid show the module's values again.</summary>
        protected void SynchronizeView() => iomm(false);

        void AddSymbolColumn(ctrlEditor grid)
        {
            if (grid.GridView.Columns["Symbol"] != null)
                return;
            DevExpress.XtraGrid.Columns.GridColumn column = grid.GridView.Columns.AddField("Symbol");
            column.Caption = iomf.ioma("Symbol");
            column.UnboundType = DevExpress.Data.UnboundColumnType.String;
            column.Visible = true;
            column.VisibleIndex = 1;
            if (this is SymbolProposalProvider)
                column.ColumnEdit = new TCNetSymbolGridEditor { grid = grid }.RepositoryItemButtonEdit;
            grid.GridView.CustomUnboundColumnData -= this.OnSymbolData; // the columns are made again when the module is shown anew
            grid.GridView.CustomUnboundColumnData += this.OnSymbolData;
        }

        void OnSymbolData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.Column.FieldName != "Symbol" || !(e.Row is IOSignalGridRow row))
                return;
            if (e.IsGetData)
                e.Value = row.Symbol;
            else
                row.Symbol = e.Value as string ?? "";
        }
    }
}
