/*
 * Hosts parameter-set profile editing inside a module control: a link below the grid and a
 * drop-down editor for the profile-name property. The drop-down lists profile names sorted by name
 * plus an add entry; picking that entry opens TastenForm through AddProfile. Before the dialog,
 * AddProfile maps each module to its profile object, and afterwards OnProfileRenamed moves modules
 * to the new name of any renamed profile. A change of the name property, or a click on the link,
 * reloads the module's collections and the set panel.
 */
using qualelia.Client;
using qualelia.Controls.StringsConverters;
using qualelia.Data;
using qualelia.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Controls
{
    internal class ParameterSetModuleControl : ModuleControlBase
    {
        private ParameterSetsControl m_panel;
        protected LinkLabel linkEditTables;

        public ParameterSetModuleControl()
        {
            this.InitializeComponent();
            // The converter provider is static and set only when no instance has set it yet.
            if (ParameterSetProfileNameConverter.Provider == null)
            {
                ParameterSetProfileNameConverter.Provider = new ParameterSetProfileNameConverterProvider();
            }
            // A static event; Dispose removes the handler, otherwise the static event would keep
            // this control reachable and calling in.
            ParameterSetProfileNameEditor.EditValueHandler += this.PropertyGrid_EditParameterSetProfile;

            // The link area spans the whole text, so every part of the label is clickable.
            this.linkEditTables.LinkArea = new LinkArea(0, this.linkEditTables.Text.Length);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSetModuleControl));
            this.m_panel = new ParameterSetsControl();
            this.linkEditTables = new LinkLabel();
            moduleGridControl.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.m_moduleGrid)).BeginInit();
            this.panelEmbedded.SuspendLayout();
            this.mainSmallPanel.SuspendLayout();
            this.m_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleGridControl
            // 
            this.moduleGridControl.Controls.SetChildIndex(this.mainTableLayoutPanel, 0);
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.Controls.Add(this.m_panel);
            this.mainTableLayoutPanel.Controls.SetChildIndex(this.m_propertyGrid, 0);
            this.mainTableLayoutPanel.Controls.SetChildIndex(this.m_moduleGrid, 0);
            this.mainTableLayoutPanel.Controls.SetChildIndex(this.m_panel, 0);
            // 
            // m_propertyGrid
            // 
            resources.ApplyResources(this.m_propertyGrid, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.m_panel, "addPanel");
            this.m_panel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.m_panel.Controls.Add(this.linkEditTables);
            this.m_panel.Name = "addPanel";
            // 
            // linkEditTables
            // 
            resources.ApplyResources(this.linkEditTables, "linkEditTables");
            this.linkEditTables.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkEditTables.Name = "linkEditTables";
            this.linkEditTables.TabStop = true;
            this.linkEditTables.UseCompatibleTextRendering = true;
            this.linkEditTables.LinkClicked += this.linkEditTables_LinkClicked;
            // 
            // ParameterSetModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ParameterSetModuleControl";
            this.moduleGridControl.ResumeLayout(false);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.m_moduleGrid)).EndInit();
            this.panelEmbedded.ResumeLayout(false);
            this.mainSmallPanel.ResumeLayout(false);
            this.m_panel.ResumeLayout(false);
            this.m_panel.PerformLayout();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ParameterSetProfileNameEditor.EditValueHandler -= this.PropertyGrid_EditParameterSetProfile;
            }
            base.Dispose(disposing);
        }

        protected override void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Reloads collections and the panel for the new profile before the base handling runs.
            if (e.ChangedItem.PropertyDescriptor.Name == nameof(ParameterSetModuleControlData.ParameterSetProfileName))
            {
                (this.m_source as ParameterSetModuleControlData).UpdateCollections();
                this.FillSetPanel();
            }

            base.PropertyGrid_PropertyValueChanged(s, e);
        }

        /// <summary>
        /// Returns the unchanged value when there is no editor service, when the source is not
        /// ParameterSetModuleControlData, or when nothing is chosen.
        /// </summary>
        private object PropertyGrid_EditParameterSetProfile(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                return value;
            }
            var moduleDfa = this.m_source as ParameterSetModuleControlData;
            if (moduleDfa == null)
            {
                return value;
            }
            using (var listBox = new ParameterSetLookupControl())
            {
                listBox.BorderStyle = BorderStyle.None;
                var profiles = moduleDfa.Source.ProfileManager.GetInspectraProfiles(ProfileBaseType.ParameterSet, true).Select(a => a.Name).OrderBy(a => a).ToArray();

                listBox.Items.AddRange(profiles);
                string addCaption = IOManagerResources.iomah;
                listBox.Items.Add(addCaption);

                // Half the width of the editor service when it is a Control, otherwise 200.
                listBox.AdjustWidth(editorService as Control == null ? 200 : (editorService as Control).Width / 2);
                // Preselection happens before the SelectedValueChanged subscription, so it does
                // not close the drop-down at once.
                listBox.SelectedItem = moduleDfa.ParameterSetProfileName;
                listBox.SelectedValueChanged += (a, b) =>
                { editorService.CloseDropDown(); };

                editorService.DropDownControl(listBox);

                if (listBox.SelectedItem != null)
                {
                    // The add entry opens the dialog for a new profile, seeded with the current
                    // name, and returns whatever name that yields.
                    if (listBox.SelectedItem.ToString() == addCaption)
                        value = this.AddProfile(true, value.ToString());
                    else
                        value = listBox.SelectedItem.ToString();
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the dialog profile's name after OK with a non-null Profile, and defaultName in
        /// every other case.
        /// </summary>
        private string AddProfile(bool bNew, string defaultName)
        {
            using (TastenForm form = new TastenForm(this, this.m_source.Source.ProfileManager, this.m_source as ParameterSetModuleControlData, bNew, this.m_source.Source.ProfileManager.GetProfile(defaultName, ProfileBaseType.ParameterSet)))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                // Taken before the dialog so renames made inside it show up as a stored name that
                // differs from the profile object's Name.
                var oldNames = this.GetSignalProfilesOfModules();
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    var newProfile = form.Profile;
                    if (newProfile != null)
                        defaultName = newProfile.Name;
                    this.OnProfileRenamed(oldNames);
                }
            }

            return defaultName;
        }

        private void linkEditTables_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var moduleDfa = this.m_source as ParameterSetModuleControlData;
            // bNew false edits the current profile; the returned name is ignored here.
            this.AddProfile(false, moduleDfa.ParameterSetProfileName);
            moduleDfa.UpdateCollections();
            this.FillSetPanel();
        }

        /// <summary>
        /// Modules whose stored name resolves to no ParameterSetProfile are left out.
        /// </summary>
        private Dictionary<ParameterSetModuleControlData, ParameterSetProfile> GetSignalProfilesOfModules()
        {
            var result = new Dictionary<ParameterSetModuleControlData, ParameterSetProfile>();
            foreach (ParameterSetModuleControlData module in this.m_config.Modules.OfType<ParameterSetModuleControlData>())
            {
                var profile = this.m_config.ProfileManager.GetProfile(module.ParameterSetProfileName, ProfileBaseType.ParameterSet) as ParameterSetProfile;
                if (profile != null)
                    result[module] = profile;
            }
            return result;
        }

        private void OnProfileRenamed(Dictionary<ParameterSetModuleControlData, ParameterSetProfile> oldProfiles)
        {
            foreach (KeyValuePair<ParameterSetModuleControlData, ParameterSetProfile> pair in oldProfiles)
            {
                // If a module stores "A" and the dialog renamed that profile to "B", the names
                // differ and "B" resolves, so the module gets "B"; when "B" does not resolve, the
                // module is left unchanged.
                if (pair.Key.ParameterSetProfileName != pair.Value.Name && this.m_config.ProfileManager.GetProfile(pair.Value.Name, ProfileBaseType.ParameterSet) != null)
                    pair.Key.ParameterSetProfileName = pair.Value.Name;
            }
        }
    }
}
