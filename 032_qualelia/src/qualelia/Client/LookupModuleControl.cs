/*
 * Module editor for a lookup module: it shows the module's ProjectSignal grid and lets the user
 * choose or edit the lookup table profile the module uses. The constructor subscribes to grid data
 * changes and to EditorHelper.LookupTableEdit, and Dispose removes the EditorHelper subscription.
 * Both the property grid dropdown and the link label reach LookupTableEditForm through
 * AddLookupTable. Before the form opens, GetLookupTables records each lookup module's current
 * profile. After OK, SaveLookupTables points modules at the new name of their recorded profile.
 * Editing a KeySelector cell sets the signal's Active flag and refreshes the tab and data source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;

using cytaRio.Shared;

namespace qualelia.Client
{
    internal class LookupModuleControl : LORDERELBaseControl
    {
        private BorderPanel addPanel;
        protected LinkLabel m_linkTables;

        //################################################################################
        // implementation

        public LookupModuleControl()
        {
            InitializeComponent();

            // Grid columns and rows are built for ProjectSignal items.
            m_ListGridBase.LoadAllGridViews(typeof(ProjectSignal));
            m_ListGridBase.LocalDataModified += OnGridDataModified;

            m_ListGridBase.AddEditType = false;

            tabControl1.TabPages.Add(tabPageAnalog);

            // This handler is undone in Dispose; without that, EditorHelper would keep referencing
            // and calling this control after disposal.
            EditorHelper.LookupTableEdit += EditorHelper_LookupTableEdit;

            // Makes the whole label text clickable, whatever length the localized text has.
            m_linkTables.LinkArea = new LinkArea(0, m_linkTables.Text.Length);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookupModuleControl));
            this.addPanel = new BorderPanel();
            this.m_linkTables = new System.Windows.Forms.LinkLabel();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageAnalog.SuspendLayout();
            this.tabPageBinary.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.SetChildIndex(this.tabPageGeneral, 0);
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.addPanel);
            this.tabPageGeneral.Controls.SetChildIndex(this.properties, 0);
            this.tabPageGeneral.Controls.SetChildIndex(this.pictureBox1, 0);
            this.tabPageGeneral.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // propGrid
            // 
            resources.ApplyResources(this.properties, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.m_linkTables);
            this.addPanel.Name = "addPanel";
            // 
            // linkEditTables
            // 
            resources.ApplyResources(this.m_linkTables, "linkEditTables");
            this.m_linkTables.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_linkTables.Name = "linkEditTables";
            this.m_linkTables.TabStop = true;
            this.m_linkTables.UseCompatibleTextRendering = true;
            this.m_linkTables.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkTablesClicked);
            // 
            // LookupModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "LookupModuleControl";
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageAnalog.ResumeLayout(false);
            this.tabPageBinary.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EditorHelper.LookupTableEdit -= EditorHelper_LookupTableEdit;
            }

            base.Dispose(disposing);
        }

        protected override void PropertiesOnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // A new table profile name changes what the view shows, so it is redrawn before the
            // base handling runs.
            if (e.ChangedItem.PropertyDescriptor.Name == nameof(ModuleLookup.LookupTableProfileName))
            {
                RefreshView();
            }

            base.PropertiesOnPropertyValueChanged(s, e);
        }

        /// <summary>
        /// Type-editor callback that shows a dropdown of lookup table profile names plus one
        /// reset-and-add entry. It returns the chosen name, or the name coming back from the edit
        /// form. If the editor service or a ModuleLookup configuration is missing, or nothing is
        /// selected, the incoming value is returned unchanged.
        /// </summary>
        private object EditorHelper_LookupTableEdit(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // retrieve messy interfaces
            var wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (wfes == null) return value;

            var config = ModuleConfiguration as ModuleLookup;
            if (config == null) return value;

            using (var lb = new HelperDropdownListBox())
            {
                lb.BorderStyle = BorderStyle.None;
                // sort filesystem profiles alphabetical
                string[] fsProfiles = ((ProfileManagerBase)ModuleConfiguration.Configuration.Profiles).GetInspectraProfiles(ProfileBaseType.LookupTable, true)
                    .Select(p => p.Name)
                    .OrderBy(p => p)
                    .ToArray();

                lb.Items.AddRange(fsProfiles);

                string strAddReset = IOManagerResources.TableResetAndAdd;
                lb.Items.Add(strAddReset);

                // The width is half the editor service's width when the service is a Control,
                // otherwise 200. For example, a 600-pixel service control gives a 300-pixel list.
                lb.AutoSizeInDropdownControl(wfes as Control != null ? ((Control)wfes).Width / 2 : 200);

                lb.SelectedItem = config.LookupTableProfileName;

                // DropDownControl blocks until the dropdown closes, so closing it on the first
                // selection change lets the code below read the choice.
                lb.SelectedValueChanged += (s, e) => wfes.CloseDropDown();
                wfes.DropDownControl(lb);

                if (lb.SelectedItem != null)
                {
                    if (lb.SelectedItem.ToString() == strAddReset)
                    {
                        // The reset entry opens the edit form in reset mode, starting from the
                        // profile named by the current value.
                        value = AddLookupTable(true, value.ToString());
                    }
                    else value = lb.SelectedItem.ToString();
                }
            }

            return value;
        }

        /// <summary>
        /// Opens the table edit form for the profile named selected. On OK it returns the form's
        /// profile name, or the input name if the form has no profile; on cancel it returns the
        /// input name.
        /// </summary>
        private string AddLookupTable(bool reset, string selected)
        {
            using (LookupTableEditForm frm = new LookupTableEditForm(this, ModuleConfiguration.Configuration.Profiles, ModuleConfiguration, reset, ((ProfileManagerBase)ModuleConfiguration.Configuration.Profiles).GetProfile(selected, ProfileBaseType.LookupTable)))
            {
                frm.StartPosition = FormStartPosition.CenterParent;

                // The snapshot is taken before the dialog so that renames made inside the form can
                // be applied to the modules afterwards.
                var tablesBefore = GetLookupTables();

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // those tables changed - save them
                    ProfileBase profile = frm.Profile;
                    if (profile != null)
                    {
                        selected = profile.Name;
                    }
                    SaveLookupTables(tablesBefore);
                }
            }

            return selected;
        }

        /// <summary>
        /// Remembers the module's current profile object, opens the form without reset, and then
        /// moves the module to that object's name if it changed. The name returned by
        /// AddLookupTable is not used here.
        /// </summary>
        private void OnLinkTablesClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var config = ModuleConfiguration as ModuleLookup;
            LookupTableProfile profile = config.GetProfile() as LookupTableProfile;
            AddLookupTable(false, config.LookupTableProfileName);
            if (profile != null && profile.Name != config.LookupTableProfileName)
            {
                config.LookupTableProfileName = profile.Name;
            }

            RefreshView();
        }

        /// <summary>
        /// Maps each ModuleLookup in the local configuration to the profile its name currently
        /// resolves to. Modules whose name resolves to no LookupTableProfile are left out.
        /// </summary>
        private Dictionary<ModuleLookup, LookupTableProfile> GetLookupTables()
        {
            Dictionary<ModuleLookup, LookupTableProfile> result = new Dictionary<ModuleLookup, LookupTableProfile>();
            foreach (ModuleLookup module in m_LocalConfig.ModuleConfigurations.OfType<ModuleLookup>())
            {
                LookupTableProfile profile = m_LocalConfig.Profiles.GetProfile(module.LookupTableProfileName, ProfileBaseType.LookupTable) as LookupTableProfile;
                if (profile != null)
                {
                    result[module] = profile;
                }
            }

            return result;
        }

        private void SaveLookupTables(Dictionary<ModuleLookup, LookupTableProfile> backups)
        {
            // write back changed tables in case
            foreach (KeyValuePair<ModuleLookup, LookupTableProfile> pair in backups)
            {
                // A module is only repointed when its recorded profile now has a different name
                // and that name still resolves in the local profiles.
                if (pair.Key.LookupTableProfileName != pair.Value.Name && m_LocalConfig.Profiles.GetProfile(pair.Value.Name, ProfileBaseType.LookupTable) != null)
                {
                    pair.Key.LookupTableProfileName = pair.Value.Name;
                }
            }
        }

        //################################################################################
        // additional control handling


        public override void LoadGridLayout(object sender, object e)
        {
            base.LoadGridLayout(sender, e);
            // The KeySelector editor is looked up by name; if it is absent or of another type, the
            // layout is kept as the base class built it.
            RepositoryItemProjectSelect select = m_ListGridBase.GridControlForFocusedView.RepositoryItems[GridEditType.KeySelector.ToString()] as RepositoryItemProjectSelect;
            if (select != null)
            {
                select.EditBand.Config = m_LocalConfig.CreateConfiguration();
                // Each row takes exactly one signal key, so multi-selection is turned off.
                select.EditBand.MultiSelect = false;
                GridView view = m_ListGridBase.GridControlForFocusedView.FocusedView as GridView;
                if (view != null)
                {
                    view.Columns["KeySelector"].ColumnEdit = select;
                }
            }
        }

        public override void OnGridLayoutChanged(string gridType, int index, object[] addInfos)
        {
            base.OnGridLayoutChanged(gridType, index, addInfos);
            // Rebinds the grid data after every layout change so that the new layout shows current
            // rows.
            UpdateDataSource();
        }

        /// <summary>
        /// Only edits in the KeySelector column are handled; every other column change is ignored
        /// here.
        /// </summary>
        private void OnGridDataModified(object sender, GridDataModifiedEventArgs e)
        {
            if (e.ColumnName == "KeySelector")
            {
                GridView view = m_ListGridBase.GridControlForFocusedView.FocusedView as GridView;
                if (view != null)
                {
                    ProjectSignal signal = view.GetRow(e.RowHandle) as ProjectSignal;
                    if (signal != null)
                    {
                        RepositoryItemProjectSelect select =
                            m_ListGridBase.GridControlForFocusedView.RepositoryItems[GridEditType.KeySelector.ToString()] as RepositoryItemProjectSelect;
                        if (select != null)
                        {
                            // Active follows the key: a signal is active exactly when its
                            // KeySelector is not SignalId.Unassigned.
                            signal.Active = signal.KeySelector != SignalId.Unassigned;
                            // A default name is only filled in when none exists, so names the user
                            // already entered are kept.
                            if (signal.Active && string.IsNullOrEmpty(signal.Name))
                            {
                                // initiale Einstellungen
                                signal.Name = signal.KeySelector.ToString();
                            }

                            UpdateConfigTabPage();
                            UpdateDataSource();
                        }
                    }
                }
            }
        }

    }
}
