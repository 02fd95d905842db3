/*
 * Extends the generic module editor with a check box that mirrors the selected module's IsAdvanced
 * flag. Selecting a module loads the flag into the box, and the property grid, the box and the two
 * link grids each trigger a refresh of the links, data-item enablers, combo-box text and converter
 * box. Raw-data link modes lock the module into advanced mode. The box only writes back to the
 * module after confirmation when the fast mode would become invalid.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;

using qualelia.IO;
using qualelia.IO.Pdo;
using qualelia.IO.ControlDescription;
using Bus;

namespace qualelia.Client
{
    class FobFastModuleControl : GenericModuleControl
    {
        #region fields
        private CheckBox ckAdvanced;
		
		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components;
		#endregion fields

		protected override void Dispose( bool disposing )
		{
		    if( disposing && (null != this.components) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region constructor
        public FobFastModuleControl()
		{
					//
			// Required for Windows Form Designer support
			//

			InitializeComponent();

            // Both link grids share one handler, so address or bit edits in either grid refresh
            // the converter box.
            this.moduleEditAnalog.RowPropertyChanged += new RowPropertyChangedHandler(this.moduleEdit_RowPropertyChanged);
            this.moduleEditDigital.RowPropertyChanged += new RowPropertyChangedHandler(this.moduleEdit_RowPropertyChanged);
		}
        #endregion constructor

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobFastModuleControl));
            this.ckAdvanced = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            this.groupModule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureModule)).BeginInit();
            this.panelLinks.SuspendLayout();
            this.panelSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.SetChildIndex(this.groupModule, 0);
            // 
            // groupModule
            // 
            this.groupModule.Controls.Add(this.ckAdvanced);
            this.groupModule.Controls.SetChildIndex(this.ckAdvanced, 0);
            this.groupModule.Controls.SetChildIndex(this.moduleProperties, 0);
            this.groupModule.Controls.SetChildIndex(this.pictureModule, 0);
            // 
            // ckAdvanced
            // 
            resources.ApplyResources(this.ckAdvanced, "ckAdvanced");
            this.ckAdvanced.Name = "ckAdvanced";
            this.ckAdvanced.CheckedChanged += new System.EventHandler(this.checkAdvanced_Changed);
            // 
            // FobFastModuleControl
            // 
            this.AccessibleDescription = qualelia.Client.IOManagerResources.FobFastModuleIsAdvanced;
            this.AccessibleName = qualelia.Client.IOManagerResources.FobFastModuleIsAdvanced;
            resources.ApplyResources(this, "$this");
            this.Name = "FobFastModuleControl";
            this.panelMain.ResumeLayout(false);
            this.groupModule.ResumeLayout(false);
            this.groupModule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureModule)).EndInit();
            this.panelLinks.ResumeLayout(false);
            this.panelSignals.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion

        #region OnModuleSelected
        public override void OnModuleSelected(object sender, object e)
        {
            base.OnModuleSelected(sender, e);

            FobFastModule fastModule = this.module as FobFastModule;

            if (fastModule != null)
            {
                ckAdvanced.Checked = fastModule.IsAdvanced;

                // The box is locked only for the two raw-data modes, and only when the module is
                // already advanced; every other case leaves the box editable.
                if (fastModule.IsAdvanced)
                {
                    if (fastModule.FastLinkMode == FastLinkMode.RawData16bit
                        || fastModule.FastLinkMode == FastLinkMode.RawData24bit)
                    {
                        this.ckAdvanced.Enabled = false;
                    }
                    else
                        this.ckAdvanced.Enabled = true;
                }
                else
                    this.ckAdvanced.Enabled = true;

            }

            //init dataitmenablers
            MainForm.Instance.InitDataItemEnablers(this.module.Links[0].DataItem as ControlDataItem);
        }
        #endregion

        protected override void tb_ValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.PropertyDescriptor.Name == "FastLinkMode")
            {
                // Links are regenerated first so that the Links[0] data item read next reflects
                // the new mode.
                this.module.Owner.UpdateLinks(false);

                MainForm.Instance.InitDataItemEnablers(this.module.Links[0].DataItem as ControlDataItem);

                FobFastModule fastModule = this.module as FobFastModule;

                if (fastModule != null
                    && (fastModule.FastLinkMode == FastLinkMode.RawData16bit
                        || fastModule.FastLinkMode == FastLinkMode.RawData24bit))
                {
                    // Setting Checked raises checkAdvanced_Changed, which copies true into
                    // IsAdvanced if it differs, so choosing a raw-data mode switches the module to
                    // advanced.
                    this.ckAdvanced.Checked = true;
                    this.ckAdvanced.Enabled = false;
                }
                else
                    this.ckAdvanced.Enabled = true;

                setTextInComboBoxes();
                setDisableConverterBox();
                // Returning here skips the base handler for FastLinkMode and DigitalAccess
                // changes.
                return;
            }
            else if (e.ChangedItem.PropertyDescriptor.Name == "DigitalAccess")
            {
                //renew links grid
                if (this.moduleEditDigital != null) this.moduleEditDigital.RenewGrid();

                //renew di enablers
                setDisableConverterBox();

                return;
            }

            // Any other property change falls through to the generic handling.
            base.tb_ValueChanged(sender, e);
        }
        
        #region EVENTS checkAdvanced
        void checkAdvanced_Changed(object sender, EventArgs e)
        {
            FobFastModule fastModule = this.module as FobFastModule;

            if (fastModule == null) return;

            // The guard stops feedback when Checked is set from the module's own state, and when
            // the box is reverted further down (re-entry sees true on both sides and returns).
            if (fastModule.IsAdvanced == ckAdvanced.Checked) return;

            //when revert to simple => if not valid link => set default => warn/ask
            if (!ckAdvanced.Checked && !fastModule.FastModeIsValid())
            {
                // Only leaving advanced mode with an invalid fast mode asks for confirmation. No
                // is the default button, and any answer other than Yes restores the box and keeps
                // the module unchanged.
                if (MessageBox.Show(
                    MainForm.Instance,
                    qualelia.Utility.RM.GetString("FobFastModuleSwitchToDefault"),
                    MainForm.Instance.Text,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                {
                    ckAdvanced.Checked = true;
                    return;
                }
            }

            fastModule.IsAdvanced = ckAdvanced.Checked;

            // The property grid is refreshed because the visible properties depend on IsAdvanced.
            this.moduleProperties.Refresh();

            this.EnableGridEditingIfLinked();
            setTextInComboBoxes();
            setDisableConverterBox();
        }
        #endregion EVENTS checkAdvanced

        protected override void PrepareControlContext(ControlDataItemContext context, HelpItem helpItem, bool isLinked)
        {
            base.PrepareControlContext(context, helpItem, isLinked);

            FobFastModule fastModule = this.module as FobFastModule;

            // The suffix selects context and help: an advanced module gets ".Advanced"; a simple,
            // linked module in a real-valued mode gets ".Real"; otherwise the base prefix stays
            // unchanged.
            if (fastModule.IsAdvanced)
            {
                context.Prefix += ".Advanced";
            }
            else
            {
                if (isLinked && FastLinkModeInfo.IsReal(fastModule.FastLinkMode))
                    context.Prefix += ".Real";
            }
        }

        // renew link informations after changes in extended grid
        protected void moduleEdit_RowPropertyChanged(object sender, RowPropertyChangedArgs e)
        {
            // Only these four grid columns affect the converter box; edits to other columns are
            // ignored.
            if (e.PropertyName == "Address" || e.PropertyName == "Address2" || e.PropertyName == "RawDataTypeString" || e.PropertyName == "BitNr")
                this.refreshConverterBox(true);
        }
    }
}
