using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace jallaNex
{
    /// <summary>
    /// Page of a request module (the Simadyn request module page derives from it): the module page's tabs (dataTabs)
    /// with the general page (gridGB: the module's settings in gridAD, its picture) and the analog and digital pages
    /// (gridTB, gridBB) whose grids (gridDA, gridDB) list the module's requested symbols. Its hooks, under the names
    /// the request page overrides: the module shown (UpdateModuleControls), the read-only state (SetReadOnly), the
    /// diagnose provider (SetDiagnose), the module left (DeactivateModule). The Simadyn request interface page tells
    /// it that the channel list changed (iomum.iomb): it shows the module again.
    /// </summary>
    internal class IOModuleControlplc : iomjl, iomum
    {
        protected readonly EditGridControl gridDA = new EditGridControl(true) { Dock = DockStyle.Fill, Name = "gridDA" };
        protected readonly EditGridControl gridDB = new EditGridControl(false) { Dock = DockStyle.Fill, Name = "gridDB" };

        public IOModuleControlplc()
        {
            this.gridTB.Controls.Add(this.gridDA);
            this.gridBB.Controls.Add(this.gridDB);
        }

        protected CTabControl dataTabs => iomcv;
        protected CTabPage gridGB => iomcw;
        protected PropertyGrid gridAD => iomcx;
        protected PictureBox repositoryItemCheckEdit1 => iomcy;
        protected CTabPage gridTB => iomdb;
        protected CTabPage gridBB => iomdc;

        /// <summary>The module shown.</summary>
        protected iocalv ConfigItem => iomcz;

        public override void ShowModule(object selectedObject, object module)
        {
            base.ShowModule(selectedObject, module);
            UpdateModuleControls(selectedObject, null);
        }

        /// <summary>The grids list the module's signals (analog and digital) with their symbols.</summary>
        public virtual void UpdateModuleControls(object SelectedIoItem, object ioModuleControlListBaseFunc)
        {
            this.gridDA.Fill(ConfigItem?.GetAnalogSignals(SignalFilter.All, true) as CSDReqSymbol[]);
            this.gridDB.Fill(ConfigItem?.GetDigitalSignals(SignalFilter.All, true) as CSDReqSymbol[]);
            SetReadOnly();
        }

        protected override void ionk()
        {
            base.ionk();
            SetReadOnly();
        }

        /// <summary>The grids of a read-only module take no symbols.</summary>
        protected virtual void SetReadOnly()
        {
            bool readOnly = ConfigItem == null || ConfigItem.IsReadOnly;
            this.gridDA.ReadOnly = readOnly;
            this.gridDB.ReadOnly = readOnly;
        }

        public override void ionl(qualelia.IDiagnoseProvider provider)
        {
            SetDiagnose(provider);
        }

        /// <summary>The module's diagnostics through the provider.</summary>
        public virtual void SetDiagnose(qualelia.IDiagnoseProvider diagnoseProvider)
        {
            base.ionl(diagnoseProvider);
        }

        public override void ClearModule()
        {
            DeactivateModule();
        }

        /// <summary>The module is left: its diagnose requests are withdrawn.</summary>
        public virtual void DeactivateModule()
        {
            base.ClearModule();
        }

        void iomum.iomb()
        {
            if (ConfigItem != null)
                UpdateModuleControls(ConfigItem, null);
        }
    }
}
