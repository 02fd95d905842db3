/*
 * Backs the editor dialog for cycle AI (ONNX) profiles: a property grid and an ONNX model view,
 * one per tab, show whichever profile is selected in the inherited list. Each profile passed to
 * AddProfileInternal is paired with the object the base class puts in the editor list, and the
 * pairing is stored both ways. On save, SaveEditedProfiles walks the manager's public cycle AI
 * profiles through that pairing. It copies edited state back into them by XML, removes the ones
 * the editor dropped and adds the ones it created. It then resyncs profile groups whose extras
 * reference a cycle AI profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using qualelia;
using qualelia.Client;
using qualelia.Data;
using cytaRioPluginInterface;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Gui.Inspectra.Controls;

namespace qualelia.Data
{
    partial class InspectraEditAICycleProfilesForm : EditProfilesBaseForm
    {
        /// <summary>
        /// Single wrapper shown in the property grid; OnSelectedIndexChanged swaps its Profile
        /// instead of creating a new wrapper per selection.
        /// </summary>
        protected PropertyGridInspectraCycleProfile m_propGridProfile;
        /// <summary>
        /// Maps each profile passed into AddProfileInternal to the object returned for the editor
        /// list; SaveEditedProfiles looks up manager profiles here and uses Values to tell
        /// editor-created profiles from pre-existing ones.
        /// </summary>
        private Dictionary<InspectraCycleAIProfile, InspectraCycleAIProfile> m_dProfileFromBackup;
        /// <summary>
        /// Reverse of m_dProfileFromBackup, from the editor object back to the profile it came
        /// from; CanRemove uses it to ask the manager who uses that profile.
        /// </summary>
        private Dictionary<InspectraCycleAIProfile, InspectraCycleAIProfile> m_dBackupFromProfile;
        protected ONNXControl onnxControl;
        protected cytaRio.Shared.Gui.Controls.TabPageEx onnxTab; 
        protected cytaRio.Shared.Gui.Controls.TabPageEx statsTab;

        /// <summary>
        /// The group is passed to the base as its AidContext, which later supplies the protection
        /// scheme and identifies this element in CanRemove.
        /// </summary>
        internal InspectraEditAICycleProfilesForm(InspectraModelsDialogContext context, IoProfileManager manager, InspectraPropProfiles group, bool bSaveImmediately, InspectraCycleAIProfile selectedProfile = null, ProfileEditorStartMode startmode = ProfileEditorStartMode.profiles)
            : base(ProfileBaseType.CycleAI, context, manager, (AidContext)group, bSaveImmediately, selectedProfile)
        {
            //memorize the profiles being edited, because we want to determine the ones being added, changed or removed
            m_dProfileFromBackup = new Dictionary<InspectraCycleAIProfile, InspectraCycleAIProfile>();
            m_dBackupFromProfile = new Dictionary<InspectraCycleAIProfile, InspectraCycleAIProfile>();

            // The designer controls must exist before the base controller and the setup helpers
            // touch tabControl1 and propGrid.
            InitializeComponent();

            InitializeProfileControllerForm(tabControl1);
            TranslateStrings();

            SetupPropGrid();
            // SetupOnnx has to run before SetupTabControl, because the ONNX tab page is built
            // around onnxControl and would otherwise receive null.
            SetupOnnx();
            SetupTabControl(startmode);
        }

        private void SetupPropGrid()
        {
            // Created with no profile; one is assigned only when a cycle AI profile gets selected.
            m_propGridProfile = new PropertyGridInspectraCycleProfile(null);
            this.propGrid.UseCompatibleTextRendering = true;
            FlatProperties(this.propGrid, 115);
        }

        private void SetupTabControl(ProfileEditorStartMode startMode)
        {
            tabControl1.AllowDragReorder = false;
            TabControlStyle.Style(tabControl1);
            tabControl1.BackColor = System.Drawing.SystemColors.ButtonFace;

            // Tab order matters: the property tab is index 0 and the ONNX tab index 1, which
            // SelectedIndex below relies on.
            statsTab = new cytaRio.Shared.Gui.Controls.TabPageEx(IOManagerResources.propetyTitle, propGrid, -1);
            onnxTab = new cytaRio.Shared.Gui.Controls.TabPageEx("ONNX", onnxControl, -1);
            tabControl1.TabPages.Add(statsTab);
            tabControl1.TabPages.Add(onnxTab);

            // Order start mode opens on the ONNX tab; every other mode opens on the property tab.
            if (startMode == ProfileEditorStartMode.order)
            {
                tabControl1.SelectedIndex = 1;
            }
            else
            {
                tabControl1.SelectedIndex = 0;
            }

            tabControl1.SelectionChanging += tabControl1_SelectionChanging;
        }

        /// <summary>
        /// Setup code for the new tab on the form which displays information about the selected ONNX Filed Profile.
        /// </summary>
        private void SetupOnnx()
        {
            this.onnxControl = new ONNXControl();
            this.onnxControl.Dock = DockStyle.Fill;
        }

        protected override void SetIcon()
        {
            // Without an editor environment the form keeps its default icon.
            if (ProfileEditorEnvironment.Instance == null)
                return;

            ImageList.ImageCollection il = IoConfiguration.SignalTreeImageList.List.Images;
            int imageindex = IconList.GetIconIndex(IoConfiguration.ModuleType.ONNXMODEL);
            // The index is range-checked because GetIconIndex can return a negative value or one
            // past the image list.
            if (imageindex >= 0 && imageindex < il.Count)
            {
                IntPtr pIcon = ((Bitmap)il[imageindex]).GetHicon();
                this.Icon = System.Drawing.Icon.FromHandle(pIcon);
            }
        }

        /// <summary>
        /// Returns the ONNX Fitted Profiles currently present
        /// </summary>
        public IEnumerable<InspectraCycleAIProfile> ONNXProfiles
        {
            get
            {
                // Returns null while listBox1 is null; otherwise the inherited list's data source
                // is viewed lazily as cycle AI profiles, so every item in it must be of that type
                // when enumerated.
                if (listBox1 != null)
                {
                    return (listBox1.DataSource as IList<ProfileBase>).Cast<InspectraCycleAIProfile>();
                }
                else
                    return null;
            }
        }

        private InspectraEditAICycleProfilesFormContext EditFilledProfilesContext => context as InspectraEditAICycleProfilesFormContext;
        private IProtectedAidContext ProtectableElement => aidContext as IProtectedAidContext;


        protected override void ListBox1DoubleClick(object sender, EventArgs e)
        {
            base.ListBox1DoubleClick(sender, e);
            propGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropGridPropertyValueChanged);
        }

        protected override ProfileBase AddProfileInternal(ProfileBase p, BindingList<ProfileBase> list)
        {
            // The base returns the object that goes into the editor list; p stays the manager's
            // profile, and both directions are recorded. Adding the same p twice makes
            // Dictionary.Add throw.
            InspectraCycleAIProfile fp = base.AddProfileInternal(p, list) as InspectraCycleAIProfile;

            m_dProfileFromBackup.Add(p as InspectraCycleAIProfile, fp);
            m_dBackupFromProfile.Add(fp, p as InspectraCycleAIProfile);

            // The protection of the manager's profile is cloned onto the editor object in
            // editProtectionScheme, so edits there leave aidContext.Scheme untouched until
            // SaveEditedProfiles copies it back for new profiles.
            var protection = aidContext.Scheme.GetProtectionScheme(p);
            if (protection != null)
                editProtectionScheme.AddProtectedElement(fp, protection.Clone());

            // Only an unlocked state is carried over; a locked p leaves fp as the base returned
            // it.
            if (p.Unlocked)
                fp.Unlocked = true;

            return fp;
        }


        protected override string MsgAvailableProfile => IOManagerResources.measProfilesOpenAvailable;

        protected override void OnCleared()
        {
            base.OnCleared();

            // After clearing, the ONNX view is emptied and the grid disabled so nothing stale can
            // be edited.
            onnxControl.LoadModelWithMetadata(null);
            propGrid.SelectedObject = null;
            propGrid.Enabled = false;
        }

        protected override void OnSelectedIndexChanged(ProfileBase p)
        {
            base.OnSelectedIndexChanged(p);

            InspectraCycleAIProfile fp = p as InspectraCycleAIProfile;
            // A selection that is not a cycle AI profile returns early and leaves the grid and
            // ONNX view showing the previous profile.
            if (fp == null)
                return;
            m_propGridProfile.Profile = fp;
            // Reassigning SelectedObject makes the grid re-read the wrapper after its Profile
            // changed.
            propGrid.SelectedObject = m_propGridProfile;

            onnxControl.LoadModelWithMetadata(fp);

            propGrid.Enabled = true;
        }

        private void tabControl1_SelectionChanging(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
        }

        protected override bool CanRemove(ProfileBase p, out string error)
        {
            error = null;
            InspectraCycleAIProfile fp = p as InspectraCycleAIProfile;
            // Profiles created in this editor session are not in the map, so they produce no error
            // and CanRemove returns false for them.
            if (m_dBackupFromProfile.ContainsKey(fp))
            {
                List<AidContext> elements = profileManager.GetElementsUsingProfile(m_dBackupFromProfile[fp]);
                // Example: if the manager reports [aidContext] the first message is chosen, for
                // [aidContext, other] the second, and for [other] alone the third; an empty list
                // leaves error null.
                if (elements.Contains(aidContext)
                    && elements.Count == 1
                    )
                {
                    error = IOManagerResources.fiterOnlyUsedByThisProfile;
                }
                else if (elements.Contains(aidContext)
                    && elements.Count > 1)
                {
                    error = IOManagerResources.fiterUsedByProfilesThisProfileIncluded;
                }
                else if (elements.Count > 0)
                {
                    error = IOManagerResources.fiterUsedByProfiles;
                }
            }
            // The result is whether a message was produced, not whether removal is permitted.
            return error != null;
        }

        protected override void OnProfileEditorClosing()
        {
            // The wrapper is told about the profile before the base closing logic runs.
            m_propGridProfile.ProfileUpdatedOutsidePropertyGrid();

            base.OnProfileEditorClosing();
        }

        protected override bool SaveEditedProfiles(ref bool modified)
        {
            ProtectionSchemeManager incc = aidContext.Scheme;
            // Without a protection scheme nothing is saved and false is returned.
            if (incc == null)
            {
                return false;
            }

            SaveProfilesIfAsked(modified);

            List<InspectraCycleAIProfile> lAdd = new List<InspectraCycleAIProfile>();
            List<InspectraCycleAIProfile> lRemove = new List<InspectraCycleAIProfile>();
            List<InspectraCycleAIProfile> lMod = new List<InspectraCycleAIProfile>();
            IEnumerable<InspectraPropProfiles> groups = profileManager.GetProfileGroups();

            // Manager-side profiles of cycle AI type; each must have gone through
            // AddProfileInternal, or the map lookups below throw KeyNotFoundException.
            var availableProfiles = profileManager.PublicProfiles.FindAll(p => p.ProfileType == ProfileBaseType.CycleAI);

            XmlDocument doc = new XmlDocument();

            // When the caller has not already flagged a modification, this pass only looks for the
            // first difference (changed, removed or added profile) and lets CheckModifiedProfile
            // decide whether to go on; if it leaves modified false, its cancel flag is returned.
            if (!modified)
            {
                // check modified profiles
                for (int i = 0; i < availableProfiles.Count; i++)
                {
                    InspectraCycleAIProfile fpCurrent = availableProfiles[i] as InspectraCycleAIProfile;
                    if (fpCurrent != null)
                    {
                        InspectraCycleAIProfile fpOriginal = m_dProfileFromBackup[fpCurrent];
                        if (EditedProfiles.Contains(fpOriginal))
                        {
                            //Contains in both -> check modified
                            XmlElement elementFP = fpOriginal.SaveToXml(doc);
                            XmlElement elementP = fpCurrent.SaveToXml(doc);
                            // Equality is judged by comparing the serialized XML of both objects,
                            // so any property that SaveToXml writes counts as a change.
                            if (elementFP.OuterXml != elementP.OuterXml)
                            {
                                bool cancel = false;
                                CheckModifiedProfile(ref modified, ref cancel);
                                if (modified == false)
                                    return cancel;
                            }
                        }
                        else
                        {
                            //Contains in current but not in editor profiles -> removed
                            bool cancel = false;
                            CheckModifiedProfile(ref modified, ref cancel);
                            if (modified == false)
                                return cancel;
                        }
                    }
                }
                //Contains in editor profiles but not in current -> new
                foreach (InspectraCycleAIProfile fp in ONNXProfiles)
                {
                    if (!m_dProfileFromBackup.Values.Contains(fp))
                    {
                        bool cancel = false;
                        CheckModifiedProfile(ref modified, ref cancel);
                        if (modified == false)
                            return cancel;
                    }
                }

                // No change was found at all, so the apply step below is skipped.
                if (modified == false) //no need to save if nothing modified
                    return false;
            }

            //3 scenario's: remove, change, add
            for (int i = 0; i < availableProfiles.Count; i++)
            {
                InspectraCycleAIProfile fpCurrent = availableProfiles[i] as InspectraCycleAIProfile;
                if (fpCurrent != null)
                {
                    InspectraCycleAIProfile fpOriginal = m_dProfileFromBackup[fpCurrent];
                    if (EditedProfiles.Contains(fpOriginal))
                    {
                        //Contains in both -> update current from edited profile
                        XmlElement elementOriginal = fpOriginal.SaveToXml(doc);
                        XmlElement elementEdited = fpCurrent.SaveToXml(doc);
                        if (elementOriginal.OuterXml != elementEdited.OuterXml)
                        {
                            // The editor object's XML is loaded into the manager's own instance,
                            // so existing references to that instance see the edits.
                            fpCurrent.LoadFromXmlWithReuse(elementOriginal);
                            lMod.Add(fpCurrent);
                        }

                        // Unlocking is applied forward only; a manager profile is never re-locked
                        // here.
                        if (fpOriginal.Unlocked)
                            fpCurrent.Unlocked = true;
                    }
                    else
                    {
                        //Contains in current but not in editor profiles -> removed
                        lRemove.Add(fpCurrent);
                    }
                }
            }
            //Contains in editor profiles but not in current -> new
            foreach (InspectraCycleAIProfile fp in ONNXProfiles)
            {
                // An editor object that is not a value in the map was created during this session
                // and is new to the manager.
                if (!m_dProfileFromBackup.Values.Contains(fp))
                {
                    lAdd.Add(fp);
                    // The protection set up in the editor's scheme is attached to the real scheme
                    // only for these new profiles.
                    var protection = editProtectionScheme.GetProtectionScheme(fp);
                    if (protection != null)
                        incc.AddProtectedElement(fp, protection);                  

                }
            }
            //do the changes
            foreach (InspectraCycleAIProfile fp in lRemove)
            {
                // Removals are applied before additions.
                profileManager.RemoveProfile(fp);
            }
            foreach (InspectraCycleAIProfile fp in lAdd)
                profileManager.AddProfile(fp);

            // resync the groups whose extras use an ONNX profile
            foreach (InspectraPropProfiles group in groups)
            {
                bool iHaveAFilterChanged = false;
                foreach (InspectraExtra extra in group.Inspectra)
                {
                    // A group is resynced when at least one of its extras has a cycle AI profile
                    // with a non-null filled profile.
                    if (extra.HasProfile(ProfileBaseType.CycleAI)
                        && extra.FilledProfile.Profile != null)
                        iHaveAFilterChanged = true;
                }
                if (iHaveAFilterChanged)
                {
                    group.SyncProfilesFromData();
                }
            }

            // Reaching the end of a save returns false.
            return false;
        }

        private void PropGridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            InspectraCycleProfile ip = (propGrid.SelectedObject as PropertyGridInspectraCycleProfile).Profile;
            string label = e.ChangedItem.PropertyDescriptor.Name;
            // Only changes to these four property names trigger a grid refresh; other edits keep
            // the grid as it is.
            if (label == "NrCyclesPerCalculation" || label == "UseSubCycles" || label == "BandFunctions" || label == "BandConfigurationType")
            {
                propGrid.Refresh();
            }
        }
    }
}
