using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// Page of an I/O module whose signals read controller symbols (the Simotion module): the module page's tabs
    /// (CommonTabs) with the general page (commonTabPage: the module's settings in mProperties and its picture,
    /// which the page's designer names propertyGridControl) and the analog and digital signal pages with their
    /// grids. Its hooks are the module page's, under the names the Simotion page overrides: the module shown
    /// (SetData), the tabs laid out (ProtocolAdjust), the read-only state (UpdateReadOnly), a changed setting
    /// (MProperties_PropertyValueChanged), the diagnose requests (CollectDiagnoseRequests) and answers
    /// (OnDiagnoseResponse, for the requests registered under DiagnoseId).
    /// </summary>
    public class IoModuleControl : ModuleControl
    {
        protected CTabControl CommonTabs => iomcv;
        protected CTabPage commonTabPage => iomcw;
        protected PropertyGrid mProperties => iomcx;
        protected PictureBox propertyGridControl => iomcy;
        protected CTabPage _analogSignalsPage => iomdb;
        protected CTabPage _digitalSignalsPage => iomdc;
        protected IoSignalsControl _analogSignalsCtrl => iomdd;
        protected IoSignalsControl _digitalSignalsCtrl => iomde;

        /// <summary>The module shown.</summary>
        protected iocalv Module => iomcz;

        /// <summary>The configuration the module belongs to.</summary>
        protected iocagx IoConfig => iomcz?.iocc;

        /// <summary>The id the provider gave the page's requests.</summary>
        protected int DiagnoseId => iomdh;

        /// <summary>A module was shown (config: its configuration, module: the module).</summary>
        public virtual void SetData(object config, object module) { }
        public override void SetModule(object otherConfiguratorBuddy, object module) { SetData(IoConfig, module); }

        /// <summary>Shows the module's settings again.</summary>
        public virtual void UpdateView() { mProperties.Refresh(); }
        protected override void UpdateSignalGrid() { UpdateView(); }

        /// <summary>The tabs were laid out for the module (isNewModule: the first layout for it).</summary>
        protected virtual void ProtocolAdjust(bool isNewModule) { }
        protected override void OnCreationMode(bool creationmode)
        {
            OnSignalGridsBuilt();
            ProtocolAdjust(creationmode);
        }

        /// <summary>The signal grids were built anew for the module (a page puts its cell editors in).</summary>
        protected virtual void OnSignalGridsBuilt() { }

        /// <summary>The read-only state of the module changed (the base makes the settings read-only).</summary>
        protected virtual void UpdateReadOnly() { }
        protected override void UpdateControls() { UpdateReadOnly(); }

        /// <summary>A setting of the module was changed in mProperties: the pages follow it.</summary>
        protected virtual void MProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) { base.OnPropertyValueChanged(s, e); }
        protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e) { MProperties_PropertyValueChanged(s, e); }

        /// <summary>Adds the diagnose requests of the page shown.</summary>
        protected virtual void CollectDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count) { base.AddDiagnoseRequests(provider, requests, ref count); }
        protected override void AddDiagnoseRequests(IDiagnoseProvider diag, List<DiagnoseRequest> diagRequest, ref int shorten) { CollectDiagnoseRequests(diag, diagRequest, ref shorten); }

        /// <summary>An answer of the provider to the page's requests.</summary>
        public virtual void OnDiagnoseResponse(string name, int requestId, object[] data) { }
        public override void DiagnoseResponse(string networkId, int diagId, object[] data) { OnDiagnoseResponse(networkId, diagId, data); }

        /// <summary>The signal grids show their signals' values again (their rows and focus stay).</summary>
        protected void FillPages()
        {
            _analogSignalsCtrl.iomby();
            _digitalSignalsCtrl.iomby();
        }

        /// <summary>The signal grids read the module's signals again (after their counts changed).</summary>
        protected void ReloadSignals()
        {
            _analogSignalsCtrl.FillIn();
            _digitalSignalsCtrl.FillIn();
        }

        /// <summary>The signal pages are shown or hidden for the module's signal counts.</summary>
        protected void UpdateSignalPages() { iomag(false); }

        protected void SetMinimumHeight(int height) { MinimumSize = new Size(MinimumSize.Width, height); }
    }
}
