/*
 * Edits whether the graph and the table are visible. Selected loads the two checkboxes from the
 * settings, and UnSelected writes them back, saving to the registry when the dialog's Preferences
 * flag is set. ApplyToPreferences writes the same values into a new settings object for the view
 * mode and saves them, but only if the controls were filled at least once.
 */
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.View.Utility;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.View.FFT.Dialogs
{
    public class ControlTimeSlave : UserControl, IViewPropertyControl2, IApplyToPreferencesControl
    {
        private ControlDialogInfo info;
        private GraphSlaveGeneralSettings settings;

        private bool selected = false;

        /// <summary>
        /// Indicates whether the controls have been loaded from the settings at least once.
        /// </summary>
        private bool loaded;

        private System.ComponentModel.IContainer components;
        private GroupBox gbVisiblity;
        private CheckBox cbShowGraph;
        private CheckBox cbShowTable;

        #region Constructors
        public ControlTimeSlave(ControlDialogInfo info, GraphSlaveGeneralSettings settings)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.info = info;
            this.settings = settings;
        }
        #endregion

        #region IViewPropertyControl2 Member

        public void Selected()
        {
            this.selected = true;
            LoadProperties();
        }

        public void UnSelected()
        {
            // Saving has to come before the flag is cleared, because the save is skipped when the
            // page is not selected.
            SaveProperties(info.Preferences, settings);
            this.selected = false;
        }

        public void LoadProperties()
        {
            if (!selected)
                return;
            loaded = true;
            this.cbShowGraph.Checked = settings.GraphVisible;
            this.cbShowTable.Checked = settings.TableVisible;
        }

        public void SaveProperties()
        {
            SaveProperties(info.Preferences, settings);
        }

        public void SaveProperties(bool bSaveToPreferences, GraphSlaveGeneralSettings gs)
        {
            if (!selected)
                return;
            gs.GraphVisible = cbShowGraph.Checked;
            gs.TableVisible = cbShowTable.Checked;
            // When the flag is false, only the object passed in is changed.
            if (bSaveToPreferences)
                gs.SaveVisiblityToRegistry();
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion

        public void ApplyToPreferences()
        {
            bool wasSelected = selected;
            // Treats the page as selected for this call if it was ever loaded, so its checkbox
            // values are applied even while another page is showing; if it was never loaded, the
            // guard skips the save and the unfilled checkboxes are not written.
            selected = loaded;
            try
            {
                SaveProperties(true, new GraphSlaveGeneralSettings(info.ViewMode, typeof(TimeManager)));
            }
            finally
            {
                // Restoring the flag in finally keeps the selected state intact even if saving
                // throws.
                selected = wasSelected;
            }
        }

        public bool CanApplyToPreferences()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTimeSlave));
            this.gbVisiblity = new System.Windows.Forms.GroupBox();
            this.cbShowTable = new System.Windows.Forms.CheckBox();
            this.cbShowGraph = new System.Windows.Forms.CheckBox();
            this.gbVisiblity.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbVisiblity
            // 
            resources.ApplyResources(this.gbVisiblity, "gbVisiblity");
            this.gbVisiblity.Controls.Add(this.cbShowTable);
            this.gbVisiblity.Controls.Add(this.cbShowGraph);
            this.gbVisiblity.Name = "gbVisiblity";
            this.gbVisiblity.TabStop = false;
            // 
            // cbShowTable
            // 
            resources.ApplyResources(this.cbShowTable, "cbShowTable");
            this.cbShowTable.Name = "cbShowTable";
            this.cbShowTable.UseVisualStyleBackColor = true;
            // 
            // cbShowGraph
            // 
            resources.ApplyResources(this.cbShowGraph, "cbShowGraph");
            this.cbShowGraph.Name = "cbShowGraph";
            this.cbShowGraph.UseVisualStyleBackColor = true;
            // 
            // ControlTimeSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbVisiblity);
            this.Name = "ControlTimeSlave";
            this.gbVisiblity.ResumeLayout(false);
            this.gbVisiblity.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
