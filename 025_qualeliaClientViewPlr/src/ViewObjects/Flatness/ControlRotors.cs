/*
 * Property page for per-rotor entries (channel id, width and grid) shown in an embedded
 * ControlSignals grid. LoadProperties binds the grid to clones of the stored entries, so edits
 * stay off settings until SaveProperties copies id, width and grid back. Each time the page gets a
 * parent, the working list is resized to general.rotorCount, which ControlMain may have changed,
 * and the grid column and label checkbox follow axes.baseRelative. When the first id is a
 * dimension channel, that single id stands for the first rotors.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia.Client.Data;
using qualelia.View.Utility;


namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    class ControlRotors : UserControl, IViewPropertyControl
    {
        private Settings settings;
        private IChannelIdParser idParser;
        private ControlSignals ctrlSignals;
        /// <summary>
        /// Working copies bound to the grid; null until LoadProperties runs, which SaveProperties
        /// and the width button rely on.
        /// </summary>
        private BindingList<SettingsRotor.Entry> data;
        private Panel panel;
        private CheckBox checkGridLabels;
        private IContainer components;

        public ControlRotors(Settings settings, IViewHost host)
        {
            InitializeComponent();
            this.settings = settings;
            // The parser decides whether an id is a dimension channel and how many dimensions it
            // has.
            idParser = (IChannelIdParser)(host as IViewHost3).GetService(typeof(IChannelIdParser));
            ctrlSignals = new ControlSignals(settings, host);
            ctrlSignals.ShowWidthColumn = true;
            ctrlSignals.Dock = DockStyle.Fill;
            panel.Controls.Add(ctrlSignals);
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            // A new list is bound on each load, so earlier unsaved grid edits are discarded.
            ctrlSignals.GridControl.DataSource = data = new BindingList<SettingsRotor.Entry>();
            foreach (SettingsRotor.Entry e in settings.rotor.entries)
                data.Add(e.Clone());
            // The first dim rows show the first id and the rest are blanked, e.g. dim 3 with 5
            // rows fills rows 0 to 2 and clears rows 3 and 4.
            if (data.Count > 0 && idParser.GetChannelType(data[0].IdValue) == ChannelType.Dimension)
            {
                int dim = idParser.GetChannelDimension(data[0].IdValue);
                for (int i = 0; i < data.Count; ++i)
                    data[i].IdValue = i < dim ? data[0].IdValue : String.Empty;
            }
            checkGridLabels.Checked = settings.axes.scaleXRelGrid;
        }

        public void SaveProperties()
        {
            // Resizing first makes data match rotorCount; settings.rotor.entries must have at
            // least data.Count items for the indexing below.
            UpdateRotorCount();
            UpdateRotorMode();
            if (data.Count > 0)
            {
                // For a dimension channel only entry 0 keeps the id and later entries are stored
                // empty.
                bool scalar = idParser.GetChannelType(data[0].IdValue) == ChannelType.Dimension;
                for (int i = 0; i < data.Count; ++i)
                {
                    settings.rotor.entries[i].IdValue = scalar && i > 0 ? String.Empty : data[i].IdValue;
                    settings.rotor.entries[i].Width = data[i].Width;
                    settings.rotor.entries[i].Grid = data[i].Grid;
                }
            }
            settings.axes.scaleXRelGrid = checkGridLabels.Checked;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        /// <summary>
        /// Same trim-or-pad as ControlMain's rotor count handler, applied to the working copies.
        /// </summary>
        private void UpdateRotorCount()
        {
            int remove = data.Count - settings.general.rotorCount;
            if (remove > 0)
            {
                for (int i = 0; i < remove; i++)
                    data.RemoveAt(settings.general.rotorCount);
            }
            else if (remove < 0)
            {
                for (int i = 0; i > remove; i--)
                    data.Add(new SettingsRotor.Entry());
            }
        }

        /// <summary>
        /// Applied to every row, including rows just added by UpdateRotorCount.
        /// </summary>
        private void UpdateRotorMode()
        {
            foreach (SettingsRotor.Entry entry in data)
            {
                entry.IdMode = 0;
                entry.IdParser = idParser;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Parent is null when the page is detached; the refresh runs only when it is attached.
            if (Parent == null)
                return;
            UpdateRotorCount();
            UpdateRotorMode();
            ctrlSignals.GridView.RefreshData();
            checkGridLabels.Visible = settings.axes.baseRelative;
            ctrlSignals.ShowGridColumn = settings.axes.baseRelative;
        }

        private void btnEqualWidth_Click(object sender, EventArgs e)
        {
            // Relative axes give each rotor width 1; otherwise bandWidth is split evenly, e.g. 100
            // over 4 rotors gives 25.
            double eq = settings.axes.baseRelative ? 1 : settings.axes.bandWidth / data.Count;
            // Bracketing the loop makes the grid refresh once rather than once per row.
            ctrlSignals.GridView.BeginDataUpdate();
            foreach (SettingsRotor.Entry entry in data)
                entry.Width = eq;
            ctrlSignals.GridView.EndDataUpdate();
        }

        #region Designer generated
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlRotors));
            this.panel = new System.Windows.Forms.Panel();
            this.checkGridLabels = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // checkGridLabels
            // 
            resources.ApplyResources(this.checkGridLabels, "checkGridLabels");
            this.checkGridLabels.Name = "checkGridLabels";
            this.checkGridLabels.UseVisualStyleBackColor = true;
            // 
            // ControlRotors
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkGridLabels);
            this.Controls.Add(this.panel);
            this.Name = "ControlRotors";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
