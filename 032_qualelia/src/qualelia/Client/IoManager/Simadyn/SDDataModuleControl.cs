/*
 * Specialises ModuleControl for this module type: the constructor removes the module tab after
 * designer setup. RegisterReset lets the base register the reset panel, then appends .MultiLinks
 * to the reset text when the module reset panel has more than one link. For example, two links
 * turn "X" into "X.MultiLinks", while one link leaves it unchanged.
 */
using System.Text;
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraGrid.Columns;
using qualelia.Client.Editors;
using qualelia.Client.Translations;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.Properties;


namespace qualelia.Client.IoManager.Simadyn
{
    internal class SDDataModuleControl : ModuleControl
	{
        System.ComponentModel.IContainer components;

		public SDDataModuleControl()
        {
			InitializeComponent();
            tabControl1.TabPages.Remove(modTab);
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SDDataModuleControl));
            this.tabControl1.SuspendLayout();
            this.modTab.SuspendLayout();
            this.analogTab.SuspendLayout();
            this.digitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Controls.SetChildIndex(this.modTab, 0);
            // 
            // modTab
            // 
            this.modTab.Name = "modTab";
            // 
            // propGrid
            // 
            this.propGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Name = "pictureBox1";
            // 
            // analogTab
            // 
            this.analogTab.Name = "analogTab";
            // 
            // digitalTab
            // 
            this.digitalTab.Name = "digitalTab";
            // 
            // analogGrid
            // 
            this.analogGrid.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            this.digitalGrid.Name = "digitalGrid";
            // 
            // SDDataModuleControl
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
            this.Name = "SDDataModuleControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.tabControl1.ResumeLayout(false);
            this.modTab.ResumeLayout(false);
            this.analogTab.ResumeLayout(false);
            this.digitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        protected override void RegisterReset(ResetPanel reset, IoConfigurationData data, bool areAnalogs)
        {
	        base.RegisterReset(reset, data, areAnalogs);
	        if (resetPanelModule.Links.Length > 1)
	        {
		        reset.Text += ".MultiLinks";
	        }
        }
	}
}
