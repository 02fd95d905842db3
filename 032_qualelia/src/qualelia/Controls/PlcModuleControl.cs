using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
    /// <summary>
    /// Page of a controller module read at data table addresses (the PLC-5 / SLC 500 module, CAbPlcModule): the
    /// module page's tabs (modTab) with the settings tab (moduleTab: the module's settings in the property grid
    /// and its picture) and the analog and digital signal tabs, whose grids (analogView, digitalView) list the
    /// module's signals with their addresses. Its hooks are the module page's, under the names the PLC-5 page
    /// overrides: the module shown (SetData), the tabs laid out (SetVisibleTabs), the read-only state
    /// (UpdateModuleStyle), leaving it (OnDeactivate), the diagnose provider (Diagnose) and its answers
    /// (UpdateDigitalValues).
    /// </summary>
    internal class PlcModuleControl : ModuleControl
    {
        protected new CTabControl modTab => iomcv;
        protected CTabPage moduleTab => iomcw;
        protected PictureBox pictureBox => iomcy;
        protected SignalGridControl analogView => iomdd;
        protected SignalGridControl digitalView => iomde;

        /// <summary>The module shown.</summary>
        protected CAbPlcModule m_appData => iomcz as CAbPlcModule;

        /// <summary>The read-only state of the module changed (the base makes the property grid read-only).</summary>
        protected virtual void UpdateModuleStyle() { }
        protected override void UpdateControls() { UpdateModuleStyle(); }

        /// <summary>The tabs were laid out for the module (the settings tab and the tabs of its signals).</summary>
        protected virtual void SetVisibleTabs(bool advanced) { }
        protected override void OnCreationMode(bool creationmode)
        {
            AttachOperandEditors();
            SetVisibleTabs(creationmode);
        }

        /// <summary>
        /// The grids list the module's signals (PLCProvider) with their addresses; each Address cell gets the operand
        /// button (MyBtnEdit), which opens the page's operand form for that cell.
        /// </summary>
        void AttachOperandEditors()
        {
            foreach (SignalGridControl grid in new[] { analogView, digitalView })
            {
                if (grid.gridView.Columns["Address"] == null)
                    grid.iomc(typeof(PLCProvider));
                DevExpress.XtraGrid.Columns.GridColumn column = grid.gridView.Columns["Address"];
                if (column != null)
                    column.ColumnEdit = new MyBtnEdit { Owner = grid }.Button;
            }
        }

        /// <summary>The module is left (its diagnose requests are withdrawn before).</summary>
        public virtual void OnDeactivate() { }
        public override void onDeactivated() { OnDeactivate(); }

        /// <summary>A module is shown (the data: the module, the context: the tree's item).</summary>
        public virtual void SetData(object data, object context) { }
        public override void SetModuleData(object data, object runtimeData) { SetData(data, runtimeData); }

        /// <summary>The diagnose provider (null: none) for the module's live values.</summary>
        public virtual void Diagnose(IDiagnoseProvider diagnose) { }
        public override void SetDiagnoseProvider(IDiagnoseProvider provider)
        {
            base.SetDiagnoseProvider(provider);
            Diagnose(provider);
        }

        /// <summary>An answer of the provider: the values of the module's digital signals.</summary>
        public virtual void UpdateDigitalValues(string name, int rec, object[] digitals) { }
        public override void DiagnoseResponse(string networkId, int diagId, object[] data) { UpdateDigitalValues(networkId, diagId, data); }
    }
}
