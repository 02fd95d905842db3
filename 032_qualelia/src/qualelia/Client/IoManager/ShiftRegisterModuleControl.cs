/*
 * Extends CameraOrShiftModuleControl for shift-register modules. The designer code only renames
 * and re-titles the inherited tabs and grids from resources. ShowModule sets the IO manager's
 * shift-register flag, and an extra analog-grid handler ties each signal's Active state to whether
 * it has source signals.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Base;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.Client.IoManager
{
	internal class ShiftRegisterModuleControl : CameraOrShiftModuleControl
	{
        private System.ComponentModel.IContainer components = null;

		public ShiftRegisterModuleControl()
		{
            InitializeComponent();

            //add handler for extra processing of events
            analogGrid.PropertyValueChanged += new GridPropertyValueChangedEventHandler(shiftPropertyGrid_PropertyValueChanged);
		}

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShiftRegisterModuleControl));
            tabControl1.SuspendLayout();
            this.modTab.SuspendLayout();
            analogTab.SuspendLayout();
            digitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Name = "tabControl1";
            tabControl1.Controls.SetChildIndex(modTab, 0);
            // 
            // modTab
            // 
            this.modTab.Name = "modTab";
            this.modTab.Title = resources.GetString("modTab.Title");
            // 
            // propGrid
            // 
            propGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            pictureBox1.Name = "pictureBox1";
            // 
            // analogTab
            // 
            analogTab.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
            analogTab.AccessibleName = resources.GetString("analogTab.AccessibleName");
            analogTab.Name = "analogTab";
            analogTab.Title = resources.GetString("analogTab.Title");
            // 
            // digitalTab
            // 
            digitalTab.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
            digitalTab.AccessibleName = resources.GetString("digitalTab.AccessibleName");
            digitalTab.Name = "digitalTab";
            digitalTab.Title = resources.GetString("digitalTab.Title");
            // 
            // analogGrid
            // 
            analogGrid.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            digitalGrid.Name = "digitalGrid";
            // 
            // ShiftRegisterModuleControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ShiftRegisterModuleControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            tabControl1.ResumeLayout(false);
            this.modTab.ResumeLayout(false);
            analogTab.ResumeLayout(false);
            digitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public override void ShowModule(object module, object module_type)
        {
            // The flag is set before the base call, so everything the base display does runs with
            // it already true.
            iOManager.doShiftRegisterActions = true;
            base.ShowModule(module, module_type);
        }

        protected void shiftPropertyGrid_PropertyValueChanged(object s, GridPropertyValueChangedEventArgs e)
        {
            // Entering source signals activates the signal and clearing them deactivates it; null
            // and an empty string both count as cleared.
            if (e.PropertyName == "SourceSignalsAsString")
            {
                string newstring = e.NewValue as string;
                e.Signal.Active = !String.IsNullOrEmpty(newstring);
            }
        }

	}
}
