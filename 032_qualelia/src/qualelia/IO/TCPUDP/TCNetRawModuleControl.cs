/*
 * Extends the base network raw-module control so it reacts to three kinds of change. Edits to
 * Address, RawDataTypeString or BitNr on the raw input or output signals refresh the mode box. A
 * ScanBlock edit in the property grid updates the module settings, and selecting the settings tab
 * refreshes the property grid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IO.TCPUDP;
using qualelia.Plugins;

namespace qualelia.IO.TCPUDP
{
    internal class TCNetRawModuleControl : NetRawModuleControlBase
    {
        public TCNetRawModuleControl()
        {
            InitializeComponent();
            // Both signal collections share one handler, so a change on either side takes the same
            // path.
            this.rawInputSignals.PropertyChanged += new PropertyEventHandler(this.Parent_RawSignals_PropertyChanged);
            this.rawOutputSignals.PropertyChanged += new PropertyEventHandler(this.Parent_RawSignals_PropertyChanged);
        }

        protected override void propertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // The base handling runs before the ScanBlock check, so its reaction happens first.
            base.propertyGrid_PropertyValueChanged(sender, e);
            if (e.ChangedItem.PropertyDescriptor.Name == "ScanBlock")
            {
                UpdateModuleSettings();
            }
        }

        /// <summary>
        /// Handles the RawSignals_PropertyChanged event of the Parent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="qualelia.Plugins.PropertyEventArgs" /> instance containing the event data.</param>
        protected void Parent_RawSignals_PropertyChanged(object sender, qualelia.Plugins.PropertyEventArgs e)
        {
            // Any other property name is ignored and leaves the mode box untouched.
            if (e.Property == "Address" || e.Property == "RawDataTypeString" || e.Property == "BitNr")
                UpdateModeBox(true);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabMain.SuspendLayout();
            this.tabPageSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTriggerNetIoParams)).BeginInit();
            this.tabPageRawChannels.SuspendLayout();
            this.tabPageRawChannelFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabPageChanged);
            this.tabMain.Controls.SetChildIndex(this.tabPageSetting, 0);
            // TCNetRawModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "TCNetRawModuleControl";
            this.tabMain.ResumeLayout(false);
            this.tabPageSetting.ResumeLayout(false);
            this.tabPageSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTriggerNetIoParams)).EndInit();
            this.tabPageRawChannels.ResumeLayout(false);
            this.tabPageRawChannelFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        protected void OnTabPageChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Only the settings page triggers a refresh; switching to any other page does nothing
            // here.
            if (newPage == tabPageSetting)
                propertyGrid.Refresh();
        }
    }
}
