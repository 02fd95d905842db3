/*
 * Editor for an analog submodule. Its analog grid shows only AnalogSignal rows whose Disabled
 * column is false. The grids are first bound with no module configuration; UpdateConfigTabPage
 * later binds both the analog and binary grids to the real configuration. A change to the
 * FlickerInput property updates the submodule, refreshes the property grid, editors and tabs, and
 * expands that property again. LoadGridLayout installs a SubModuleEditHandler for the property
 * grid before the base layout runs, then also expands FlickerInput.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// UI for editing a PQU or Spectrum submodule
    /// </summary>
    internal class PQUSpectrumSubModuleControl : BaseModuleControl
    {
        private System.ComponentModel.IContainer components = null;

        //################################################################################
        // implementation

        public PQUSpectrumSubModuleControl()
        {
            InitializeComponent();

            // A row filter expression: only rows whose Disabled column is false stay visible.
            string analogOutputsOnly = "[Disabled] = false";
            m_ListGridBase.AddDataFilter(analogOutputsOnly);
            m_ListGridBase.LoadAllGridViews(typeof(AnalogSignal));
            // The grid is bound with no module configuration at first; UpdateConfigTabPage binds
            // the real one.
            m_ListGridBase.SetModuleConfig(null, true, false);

            m_ListGridBase.AddEditType = false;
            m_ListGridBase.FocusedGridView.OptionsSelection.MultiSelect = true;

            tabControl1.TabPages.Add(tabPageAnalog);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.tabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageAnalog.SuspendLayout();
            this.tabPageBinary.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.SetChildIndex(this.tabPageGeneral, 0);
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Title = "Allgemein";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(377, 10);
            // 
            // tabPageAnalog
            // 
            this.tabPageAnalog.AccessibleDescription = IOManagerResources.TabEditAnalog;
            this.tabPageAnalog.AccessibleName = IOManagerResources.TabEditAnalog;
            this.tabPageAnalog.Title = "Analogique";
            // 
            // tabPageBinary
            // 
            this.tabPageBinary.AccessibleDescription = IOManagerResources.TabEditAnalog;
            this.tabPageBinary.AccessibleName = IOManagerResources.TabEditAnalog;
            this.tabPageBinary.Title = "Binaire";
            // 
            // PQUSpectrumSubModuleControl
            // 
            this.AccessibleDescription = IOManagerResources.TabEditAnalog;
            this.AccessibleName = IOManagerResources.TabEditAnalog;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PQUSpectrumSubModuleControl";
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageAnalog.ResumeLayout(false);
            this.tabPageBinary.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        //################################################################################
        // attributes

        public SubModuleAnalog   SelectedAnalogSubModule
        {
            get { return this.ModuleConfiguration as SubModuleAnalog; }
        }

        //################################################################################
        // event handling

        protected override void PropertiesOnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The base handling runs first; the rest applies only when the selected object is a
            // SubModuleAnalog.
            base.PropertiesOnPropertyValueChanged(s, e);
            var subModule = this.properties.SelectedObject as SubModuleAnalog;
            if (subModule == null)
                return;

            if (e.ChangedItem.PropertyDescriptor.Name == "FlickerInput")
            {
                // Order matters here: the submodule is updated first, then the property grid is
                // refreshed to show the new values, and only after that are editors, tabs and
                // expansion rebuilt.
                subModule.UpdateFlickerInput();
                this.properties.Refresh();
                base.UpdateGridEditors();
                UpdateConfigTabPage();
                this.properties.ExpandAllGridItems();
            }
        }

        public override void LoadGridLayout(object sender, object e)
        {
            // The edit handler is assigned before base.LoadGridLayout runs, so it is in place
            // during the base layout.
            SubModuleEditorHelper.EditHandler = new SubModuleEditHandler(this.properties, this);
            base.LoadGridLayout(sender, e);
            base.UpdateGridEditors();
            ExpandFlickerInput();
        }

        internal override void UpdateConfigTabPage()
        {
            base.UpdateConfigTabPage();
            // The same type-zero-only flag is passed to the analog grid and the binary grid, so
            // both filter alike.
            bool showTypeZeroOnly = ModuleConfiguration.IsTypeZeroOnly();

            m_ListGridBase.SetModuleConfig(ModuleConfiguration, true, showTypeZeroOnly);
            m_ListGridBaseBinary.SetModuleConfig(ModuleConfiguration, false, showTypeZeroOnly);
        }

        /// <summary>
        /// expand the flicker input entry in the property grid
        /// </summary>
        public void ExpandFlickerInput()
        {
            if (!(ModuleConfiguration is SubModuleAnalog))
                return;

            string propertyName = "FlickerInput";

            // PropertyGrid has no public access to its entries, so a non-public method is found by
            // reflection. If the method is not found, nothing is expanded.
            MethodInfo getDefaultEntry = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
            if (getDefaultEntry == null)
                return;

            GridItem entry = getDefaultEntry.Invoke(this.properties, new object[0]) as GridItem;
            if (entry == null)
                return;

            // walk up to the root entry
            GridItem root = entry;
            // Climbs from the default entry to the root, so the search starts from the top
            // whatever entry is selected.
            while (root.Parent != null)
                root = root.Parent;

            if (root.GridItems.Count < 1)
                return;

            GridItem found = null;
            // Searches only two levels: top-level categories and their direct children. Within a
            // category the last match wins, and the search stops after the first category that has
            // one.
            foreach (GridItem category in root.GridItems)
            {
                foreach (GridItem item in category.GridItems)
                {
                    if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == propertyName)
                        found = item;
                }

                if (found != null)
                    break;
            }

            if (found != null)
                found.Expanded = true;
        }
    }
}
