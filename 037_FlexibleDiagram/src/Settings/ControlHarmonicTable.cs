/*
 * Binds two checkboxes to the harmonic-table and phase-angle flags of the general settings taken
 * from the settings manager. LoadProperties copies the flags into the checkboxes. SaveProperties
 * copies them back and, when the control was created for preferences, also writes them to the
 * registry. Cancel and Close do nothing, so edits reach the settings only through SaveProperties.
 */
using qualelia.View;
using qualelia.View.Utility;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FlexibleDiagram.Settings
{
	internal class ControlHarmonicTable : UserControl, IViewPropertyControl
	{
        private System.Windows.Forms.ImageList imageList;

        private ManagerSettings         managerSettings;
        private GeneralSettings         generalSettings;
        /// <summary>
        /// When true, saving also writes the harmonic-table settings to the registry; otherwise
        /// changes stay in the in-memory settings object.
        /// </summary>
        private bool                    configurePreferences;

        private System.ComponentModel.IContainer components;
        private GroupBox gbSettings;
        private CheckBox cbShowHarmonicTable;
        private CheckBox cbShowPhaseAngles;

		public ControlHarmonicTable(ManagerSettings managerSettings, bool configurePreferences)
		{
			this.InitializeComponent();

            this.managerSettings = managerSettings;
            // Read once here; if the manager later holds a different generalSettings instance,
            // this control keeps reading and writing the one taken now.
            this.generalSettings = this.managerSettings.generalSettings;
            this.configurePreferences = configurePreferences;


        }

		#region IViewPropertyControl Members

		public void LoadProperties()
		{
            this.cbShowHarmonicTable.Checked = this.generalSettings.ShowHarmonicTable;
            this.cbShowPhaseAngles.Checked = this.generalSettings.ShowPhaseAngles;
		}

		public void SaveProperties()
		{
            this.generalSettings.ShowHarmonicTable = this.cbShowHarmonicTable.Checked;
            this.generalSettings.ShowPhaseAngles = this.cbShowPhaseAngles.Checked;
            if (this.configurePreferences)
                this.generalSettings.SaveHarmonicTableToRegistry();
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlHarmonicTable));
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.cbShowPhaseAngles = new System.Windows.Forms.CheckBox();
            this.cbShowHarmonicTable = new System.Windows.Forms.CheckBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.cbShowPhaseAngles);
            this.gbSettings.Controls.Add(this.cbShowHarmonicTable);
            resources.ApplyResources(this.gbSettings, "gbSettings");
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.TabStop = false;
            // 
            // cbShowPhaseAngles
            // 
            resources.ApplyResources(this.cbShowPhaseAngles, "cbShowPhaseAngles");
            this.cbShowPhaseAngles.Name = "cbShowPhaseAngles";
            this.cbShowPhaseAngles.UseVisualStyleBackColor = true;
            // 
            // cbShowHarmonicTable
            // 
            resources.ApplyResources(this.cbShowHarmonicTable, "cbShowHarmonicTable");
            this.cbShowHarmonicTable.Name = "cbShowHarmonicTable";
            this.cbShowHarmonicTable.UseVisualStyleBackColor = true;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // ControlHarmonicTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSettings);
            this.Name = "ControlHarmonicTable";
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion
	}
}
