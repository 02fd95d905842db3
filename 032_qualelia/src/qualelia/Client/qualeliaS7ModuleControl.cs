/*
 * Adds a Diagnostics tab with a DpmsDiagnoseControl to the request module control for S7 devices.
 * The tab is created once, when the base class shows its tabs. The diagnose control is refilled
 * from the selected device and PDA when the configuration control updates or the CPUName property
 * changes. Diagnose data from the engine's provider is loaded only while the Diagnostics tab is
 * selected; otherwise the provider's requests are cleared. The extended variant reports IsExtended
 * and makes its request grid read-only.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IOManager;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client
{
    class DpmsS7RequestModuleControl : DpmsRequestModuleControl
    {
        private System.ComponentModel.IContainer components;
        private TabPage _diagnoseTab;
        private DpmsDiagnoseControl _diagnoseControl;

        public DpmsS7RequestModuleControl()
        {
            InitializeComponent();

            // The diagnose control is created here but is only placed in the Diagnostics tab
            // later, in DisplayTabsWhenNecessary.
            this._diagnoseControl = new DpmsDiagnoseControl( false, true );
            this._diagnoseControl.Dock = DockStyle.Fill;

            this._requestSettings.ShowHeader = false;
            this.ShowDiagnoseLabel = false;

            AutoScaleMode = AutoScaleMode.None;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // DpmsS7RequestModuleControl
            //  
            this.Name = "DpmsS7RequestModuleControl";
            this.ResumeLayout(false);

        }

        protected override void DisplayTabsWhenNecessary( bool show )
        {
            base.DisplayTabsWhenNecessary( show );
            // The null check means repeated calls add the Diagnostics tab only once.
            if ( this._diagnoseTab == null )
            {
                this._diagnoseTab = new TabPage( Localizer.Translate( "Diagnostics" ), this._diagnoseControl, this._tabControlComponents.ImageList, 56 );
                this._tabControlComponents.TabPages.Add( this._diagnoseTab );
            }
        }

        protected override void PropertyGrid_PropertyValueChanged( object s, PropertyValueChangedEventArgs e )
        {
            base.PropertyGrid_PropertyValueChanged( s, e );
            
            // Only a CPU name change refills the diagnose control; other property edits leave it
            // as it is.
            if( e.ChangedItem.PropertyDescriptor.Name == "CPUName")
            {
                this._diagnoseControl.Fill( this._selectedDevice, this._selectedPda );
            }

        }

        public override void UpdateConfigurationControl( object device, object pda )
        {
            base.UpdateConfigurationControl( device, pda );
            this._diagnoseControl.Fill( this._selectedDevice, this._selectedPda );
           
        }

        public override void RefreshDiagnoseControl( IDiagnoseProvider provider )
        {
            DisplayDiagnoseCONTROL( provider );
            
        }
        public override void ChangeSelected( string group, int id, object[] infos )
        {
            if( this._diagnoseTab.Selected )
                this._diagnoseControl.ChangeSelected( group, id, infos );
        }

        protected void UpdateDiagnoseClient()
        {
            IDiagnoseProvider provider = Program.Engine.GetProvider( false );
            DisplayDiagnoseCONTROL( provider );
        }

        protected void DisplayDiagnoseCONTROL( IDiagnoseProvider provider )
        {
            // Nothing is done without a provider or a selected device, or while the device is
            // being configured.
            if( provider == null || this._selectedDevice == null || _selectedDevice.IsBeingConfigured() )
                return;

            try
            {
                // The provider is used only while the Diagnostics tab is visible. Otherwise its
                // pending requests are cleared.
                if ( this._diagnoseTab.Selected )
                    this._diagnoseControl.Fill( provider );
                else
                    provider.ClearRequests();
            }
            catch( Exception )
            {
            }
            

        }

        protected override void _tabControlComponents_SelectionChanged( TabControl sender, TabPage oldPage, TabPage newPage )
        {
            // Diagnose data is refreshed before the base class handles the tab change.
            if( newPage != null )
                UpdateDiagnoseClient();

            base._tabControlComponents_SelectionChanged( sender, oldPage, newPage );
        }

    }

    class DpmsS7RequestExtendedModuleControl : DpmsS7RequestModuleControl
    {
        public DpmsS7RequestExtendedModuleControl()
        {
        }

        public override bool IsExtended
        {
            get { return true; }
        }

        protected override PdaSignalGridControl CreateSignalGrid( bool forRequests )
        {
            // Grids created for anything other than requests stay as the base class made them.
            if( !forRequests )
                return base.CreateSignalGrid( forRequests );

            RequestSignalGridControl grid = base.CreateSignalGrid( forRequests ) as RequestSignalGridControl;
            grid.AllowEdit = false;
            return grid;
        }
    }
}
