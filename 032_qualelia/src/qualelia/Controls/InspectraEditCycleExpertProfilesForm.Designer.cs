using System.Linq;
using qualelia.Client;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    using Inspectra = iomaqj;

    class InspectraEditCycleExpertProfilesForm : InspectraEditExpertProfilesFormBase
    {
        protected cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraCycleProfile profile;
        private System.Collections.Generic.Dictionary<cytaRio.Shared.Inspectra.InspectraCycleProfile, cytaRio.Shared.Inspectra.InspectraCycleProfile> copies =
            new System.Collections.Generic.Dictionary<cytaRio.Shared.Inspectra.InspectraCycleProfile, cytaRio.Shared.Inspectra.InspectraCycleProfile>();
        private System.Collections.Generic.Dictionary<cytaRio.Shared.Inspectra.InspectraCycleProfile, cytaRio.Shared.Inspectra.InspectraCycleProfile> reverseCopies =
            new System.Collections.Generic.Dictionary<cytaRio.Shared.Inspectra.InspectraCycleProfile, cytaRio.Shared.Inspectra.InspectraCycleProfile>();

        protected cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl bandsControl;
        protected cytaRio.Shared.Gui.Controls.TabPageEx tabBands;
        protected cytaRio.Shared.Gui.Controls.TabPageEx tabSettings;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        protected System.Windows.Forms.PropertyGrid propGrid;

        internal InspectraEditCycleExpertProfilesForm(EditProfileManager manager, Inspectra client,
                                                      IoConfigFile config, bool userEditProfiles, cytaRio.Shared.Inspectra.InspectraCycleProfile profileToEdit = null, TabToShow eTabToShow = TabToShow.SettingsTab)
            : base(cytaRio.Shared.ProfileBaseType.Cycle, manager, client, config, userEditProfiles, profileToEdit)
        {
            InitializeComponent();

            InitTabControl(tabControl1);

            InitListBox();

            InitPropertyGrid();

            InitTables();

            InitTabs(eTabToShow);
        }

        private void InitPropertyGrid()
        {
            profile = new cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraCycleProfile(null);
            propGrid.UseCompatibleTextRendering = true;

            SetPropertyGridParams(propGrid, 115);
        }

        private void InitTabs(TabToShow eTabToShow)
        {
            // tabs
            tabControl1.AllowDragReorder = false;
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.BackColor = System.Drawing.SystemColors.ButtonFace;

            //arrange our tabpages
            tabSettings = new cytaRio.Shared.Gui.Controls.TabPageEx(IOManagerResources.cycleExpert, propGrid);
            tabBands = new cytaRio.Shared.Gui.Controls.TabPageEx(IOManagerResources.bands, bandsControl);

            tabControl1.TabPages.Add(tabSettings);
            tabControl1.TabPages.Add(tabBands);

            if (eTabToShow == TabToShow.BandsTab)
            {
                tabControl1.SelectedIndex = 1;
                bandsControl.BandControl.UpdateColumnNames();
            }
            else
                tabControl1.SelectedIndex = 0;

            tabControl1.SelectionChanging += new Crownwood.DotNetMagic.Controls.SelectTabHandler(tabControl1_SelectedTabChanging);
        }

        protected override void SetFormIcon()
        {
            if (MainForm.ConfigFile == null)
                return;

            var list = qualelia.IoConfiguration.SignalTreeImageList.List.Images;

            const qualelia.IoConfiguration.ModuleType moduleInfoType = qualelia.IoConfiguration.ModuleType.Ipel;

            int indexOfImg = moduleInfoType.GetImageIndex();
            if (indexOfImg >= 0 && indexOfImg < list.Count)
            {
                var temp = ((System.Drawing.Bitmap)list[indexOfImg]).GetHicon();
                Icon = System.Drawing.Icon.FromHandle(temp);
            }
        }

        void InitTables()
        {
            bandsControl = new cytaRio.Shared.Gui.Inspectra.Controls.InspectraEditableBandTableControl(cytaRio.Shared.ProfileBaseType.Cycle);
            bandsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public System.Collections.Generic.IEnumerable<cytaRio.Shared.Inspectra.InspectraCycleProfile> profiles
        {
            get
            {
                if (m_listBoxProfiles != null)
                    return (m_listBoxProfiles.DataSource as System.Collections.Generic.IList<cytaRio.Shared.ProfileBase>)
                            .Cast<cytaRio.Shared.Inspectra.InspectraCycleProfile>();
                else
                    return null;
            }
        }

        IEM_FactoryManager manager { get { return m_factoryManager as IEM_FactoryManager; } } // for convenient use
        InspectraConfig inspectraConfig { get { return m_config as InspectraConfig; } } // for convenient use

        protected override void EditProfilesForm_Load(object sender, System.EventArgs e)
        {
            base.EditProfilesForm_Load(sender, e);
            propGrid.PropertyValueChanged += propGrid_PropertyValueChanged;
        }

        protected override cytaRio.Shared.ProfileBase AddAndFetchProfile(cytaRio.Shared.ProfileBase p, System.ComponentModel.BindingList<cytaRio.Shared.ProfileBase> boundPr)
        {
            var newProfile = base.AddAndFetchProfile(p, boundPr) as cytaRio.Shared.Inspectra.InspectraCycleProfile;
            copies.Add(p as cytaRio.Shared.Inspectra.InspectraCycleProfile, newProfile);
            reverseCopies.Add(newProfile, p as cytaRio.Shared.Inspectra.InspectraCycleProfile);

            var protection = m_config.ConfigFile.GetProtectionScheme(p);
            if (protection != null)
                m_manager.AddProtectedElement(newProfile, protection.Clone());

            if (p.Unlocked)
                newProfile.Unlocked = true;
            return newProfile;
        }

        protected override string PropGridDescriptionText
        {
            get { return IOManagerResources.cycleInspectraDesc; ; }
        }

        protected override void FillEmptyFields()
        {
            base.FillEmptyFields();
            bandsControl.LoadNoBands();
            propGrid.SelectedObject = null;
            propGrid.Enabled = false;
        }

        protected override void profileListBox_SelectedValueChanged(cytaRio.Shared.ProfileBase profileToBeSelected)
        {
            base.profileListBox_SelectedValueChanged(profileToBeSelected);
            cytaRio.Shared.Inspectra.InspectraCycleProfile expertprofileToBeSelected = profileToBeSelected as cytaRio.Shared.Inspectra.InspectraCycleProfile;
            if (expertprofileToBeSelected == null) return;

            profile.Profile = expertprofileToBeSelected;
            propGrid.SelectedObject = profile;
            bandsControl.LoadBands(expertprofileToBeSelected, true);
            propGrid.Enabled = true;
        }

        void tabControl1_SelectedTabChanging(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
        }

        protected override bool IsUsedInOtherModules(cytaRio.Shared.ProfileBase profileOriginal, out string message)
        {
            message = null;
            cytaRio.Shared.Inspectra.InspectraCycleProfile changedProfile = profileOriginal as cytaRio.Shared.Inspectra.InspectraCycleProfile;
            if (reverseCopies.ContainsKey(changedProfile))
            {
                var users = m_globalComposite.GetProfileUsage(reverseCopies[changedProfile]);
                if ( users.Contains(m_config) && users.Count == 1)
                    message = IOManagerResources.profileUsed1;
                else if (users.Contains(m_config) && users.Count > 1)
                    message = IOManagerResources.profileUsedMult;
                else if ( users.Count > 0)
                    message = IOManagerResources.profileUsedOther;
            }
            return message != null;
        }

        protected override void HideSettings()
        {
            profile.ProfileUpdatedOutsidePropertyGrid();
            base.HideSettings();
        }

        protected override bool CheckAndSave(ref bool cancelPressed)
        {
            var fileConf = m_config.ConfigFile;

            if (fileConf == null)
                return false;

            // set profile to view
            SetProfileToView(cancelPressed);
            //------- update profiles ------------
            System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile> addUs = new System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile>();
            System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile> newOnes = new System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile>();
            System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile> changedProfiles = new System.Collections.Generic.List<cytaRio.Shared.Inspectra.InspectraCycleProfile>();
            var filesWhereChanged = m_globalComposite.GetProfileUsage();

            var expertProfiles = m_globalComposite.PublicProfiles.FindAll(p => { return (p.ProfileType == cytaRio.Shared.ProfileBaseType.Cycle); });
            var doc = new System.Xml.XmlDocument();

            if (!cancelPressed)
            {
                for (int i = 0; i < expertProfiles.Count; i++)
                {
                    if (expertProfiles[i] is cytaRio.Shared.Inspectra.InspectraCycleProfile newProfile)
                    {
                        var originalProfile = copies[newProfile];
                        if (m_boundProfiles.Contains(originalProfile))
                        {
                            //check if different; then show confirm
                            var originalNode = originalProfile.SaveToXml(doc);
                            var newNode = newProfile.SaveToXml(doc);
                            if (originalNode.OuterXml != newNode.OuterXml)
                            {
                                bool ignore = false;
                                GetOverwriteConfirmation(ref cancelPressed, ref ignore);
                                if (!cancelPressed) return ignore;
                            }
                        }
                        else
                        {
                            bool ignore = false;
                            GetOverwriteConfirmation(ref cancelPressed, ref ignore);
                            if (!cancelPressed) return ignore;
                        }
                    }
                }

                foreach (cytaRio.Shared.Inspectra.InspectraCycleProfile profile in this.profiles)
                {
                    //any new ones
                    if (!copies.Values.Contains(profile))
                    {
                        bool ignore = false;
                        GetOverwriteConfirmation(ref cancelPressed, ref ignore);
                        if (!cancelPressed) return ignore;
                    }
                }
                if (!cancelPressed)
                    return false;
            }
            
            for (int i = 0; i < expertProfiles.Count; i++)    //go through all profiles
            {
                if (expertProfiles[i] is cytaRio.Shared.Inspectra.InspectraCycleProfile newProfile)
                {
                    var originalProfile = copies[newProfile];
                    if (m_boundProfiles.Contains(originalProfile))
                    {
                        var originalNode = originalProfile.SaveToXml(doc);
                        var newNode = newProfile.SaveToXml(doc);
                        if (originalNode.OuterXml != newNode.OuterXml)
                        {
                            newProfile.LoadFromXmlWithReuse(originalNode);
                            changedProfiles.Add(newProfile);
                        }
                        if (originalProfile.Unlocked)
                            newProfile.Unlocked = true;
                    }
                    else
                        addUs.Add(newProfile);
                }
            }
            //do we have new profiles?
            foreach (cytaRio.Shared.Inspectra.InspectraCycleProfile profile in this.profiles)
            {
                //any new ones
                if (!copies.Values.Contains(profile))
                {
                    newOnes.Add(profile);
                    var protection = m_manager.GetProtectionScheme(profile);
                    if (protection != null )
                        fileConf.AddProtectedElement(profile, protection);
                }
            }

            foreach (var f in addUs)
                m_globalComposite.RemoveProfile(f);
            foreach (var f in newOnes)
                m_globalComposite.AddProfile(f);

            //update the modifed/dirtyConfig
            foreach (var config in filesWhereChanged)
            {
                bool isDirty = false;
                foreach (var module in config.AllModules)
                {
                    if (module.IsOfType(cytaRio.Shared.ProfileBaseType.Cycle) && module.FilledProfile.Profile != null)
                        isDirty = true;
                }
                if (isDirty)
                    config.TriggerConfigReplacedEvent();
            }
            return false;
        }

        private void propGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            var profile = (propGrid.SelectedObject as cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridInspectraCycleProfile).Profile;
            var name = e.ChangedItem.PropertyDescriptor.Name;
            if (name == "NrCyclesPerCalculation" || name == "UseSubCycles" || name == "BandFunctions" || name == "BandConfigurationType")
                propGrid.Refresh();
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraEditCycleExpertProfilesForm));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.propGrid = new System.Windows.Forms.PropertyGrid();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainTable)).BeginInit();
            this.mainTable.Panel1.SuspendLayout();
            this.mainTable.Panel2.SuspendLayout();
            this.mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            // 
            // m_listBoxProfiles
            // 
            resources.ApplyResources(this.m_listBoxProfiles, "listBox1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            // 
            // mainTable.Panel2
            // 
            this.mainTable.Panel2.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.mainTable, "splitContainer1");
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            // 
            // propGrid
            // 
            resources.ApplyResources(this.propGrid, "propGrid");
            this.propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propGrid.Name = "propGrid";
            this.propGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propGrid.ToolbarVisible = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "InspectraEditCycleExpertProfilesForm";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.mainTable.Panel1.ResumeLayout(false);
            this.mainTable.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainTable)).EndInit();
            this.mainTable.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
