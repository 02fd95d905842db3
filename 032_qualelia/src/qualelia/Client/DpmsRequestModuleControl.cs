// The DP master's S7 request page (qualelia/Client/qualeliaS7ModuleControl.cs) names the request page's signal
// grids by their readable names: the module's signal grid z.
global using PdaSignalGridControl = z;

using System.Windows.Forms;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client
{
    /// <summary>
    /// The request module page iomik under the names its readable request pages (DpmsS7RequestModuleControl) override
    /// and call: the tabs (_tabControlComponents = iomcv), laying out the pages (DisplayTabsWhenNecessary = iomag),
    /// a changed setting (PropertyGrid_PropertyValueChanged = iomae), showing a module (UpdateConfigurationControl =
    /// iomax: the device is the module, the PDA the node's item), the diagnose provider (RefreshDiagnoseControl = ionl)
    /// and its answers (ChangeSelected = iomac), another tab (_tabControlComponents_SelectionChanged = ionr), the
    /// extended variant (IsExtended = iomo), the signal grids (CreateSignalGrid = ionf) and the diagnose label
    /// (ShowDiagnoseLabel = iomv). The request settings are the general page's property grid.
    /// </summary>
    internal class DpmsRequestModuleControl : iomik
    {
        /// <summary>The module's request settings: the general page's property grid, its header the grid's toolbar.</summary>
        protected class RequestSettings
        {
            readonly PropertyGrid grid;

            public RequestSettings(PropertyGrid grid)
            {
                this.grid = grid;
            }

            public bool ShowHeader
            {
                get { return grid.ToolbarVisible; }
                set { grid.ToolbarVisible = value; }
            }
        }

        protected readonly RequestSettings _requestSettings;
        protected iocalv _selectedDevice;
        protected object _selectedPda;

        public DpmsRequestModuleControl()
        {
            _requestSettings = new RequestSettings(iomcx);
        }

        protected TabControl _tabControlComponents
        {
            get { return iomcv; }
        }

        public bool ShowDiagnoseLabel { get; set; } = true;

        public override bool iomv
        {
            get { return ShowDiagnoseLabel; }
        }

        public virtual bool IsExtended
        {
            get { return false; }
        }

        public override bool iomo
        {
            get { return IsExtended; }
        }

        protected override void iomag(bool p)
        {
            DisplayTabsWhenNecessary(p);
        }

        protected virtual void DisplayTabsWhenNecessary(bool show)
        {
            base.iomag(show);
        }

        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            PropertyGrid_PropertyValueChanged(sender, e);
        }

        protected virtual void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.iomae(s, e);
        }

        public override void iomax(object selectedObject, object module)
        {
            UpdateConfigurationControl(module ?? selectedObject, selectedObject);
        }

        public virtual void UpdateConfigurationControl(object device, object pda)
        {
            _selectedPda = pda;
            base.iomax(pda, device);
            _selectedDevice = iomcz;
        }

        public override void ionl(IDiagnoseProvider provider)
        {
            RefreshDiagnoseControl(provider);
        }

        public virtual void RefreshDiagnoseControl(IDiagnoseProvider provider)
        {
            base.ionl(provider);
        }

        public override void iomac(string name, int id, object[] results)
        {
            ChangeSelected(name, id, results);
        }

        public virtual void ChangeSelected(string group, int id, object[] infos)
        {
            base.iomac(group, id, infos);
        }

        protected override void ionr(TabControl tabControl, TabPage oldPage, TabPage newPage)
        {
            _tabControlComponents_SelectionChanged(tabControl, oldPage, newPage);
        }

        protected virtual void _tabControlComponents_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            base.ionr(sender, oldPage, newPage);
        }

        protected override z ionf(bool forRequests)
        {
            return CreateSignalGrid(forRequests);
        }

        /// <summary>The grid of the module's signals; the requests' grid is a request grid (the extended page locks it).</summary>
        protected virtual PdaSignalGridControl CreateSignalGrid(bool forRequests)
        {
            return forRequests ? new RequestSignalGridControl() : base.ionf(forRequests);
        }
    }

    internal static class DpmsDeviceState
    {
        /// <summary>
        /// The device is only being configured: it belongs to no configuration yet, or the window edits the
        /// configuration without a server, so no server runs it to diagnose.
        /// </summary>
        public static bool IsBeingConfigured(this iocalv device)
        {
            return device.iocc == null || iomjp.ape == null || iomjp.ape.ConfigurationMode;
        }
    }
}
