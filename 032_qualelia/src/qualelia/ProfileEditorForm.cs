global using LorderelForm = iomjp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Com;

namespace qualelia.Com
{
    /// <summary>The capture activation manager a profile editor is opened with (the parameter set editor hands it on; nothing reads it).</summary>
    public class CCaptureActivationManager
    {
    }

    /// <summary>The signal tree images (qualelia.IoConfiguration.SignalTreeImageList) as the profile editors look up a module type's icon.</summary>
    public static class SignalTreeImageList
    {
        public static System.Windows.Forms.ImageList List => qualelia.IoConfiguration.SignalTreeImageList.List;

        public static int GetImageIndex(qualelia.IoConfiguration.ModuleType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The profile list form the profile editors derive from (ParameterSetProfileEditorForm): on the left (listPanel) the
    /// profiles of one type that the configuration holds (listBox1), on the right (splitContainer1.Panel2) the derived
    /// editor's pages for the selected profile. Opened for a profile, that one is selected; opened for none, a new profile
    /// of the type is made and added to the configuration.
    /// </summary>
    internal class IoProfileEditorForm : Form
    {
        /// <summary>The configuration whose profiles the editor lists (the name the editors give it; their namespace finds the namespace qualelia.IoConfiguration under that name).</summary>
        public sealed class IoConfiguration
        {
            public IoConfiguration(iocagx data)
            {
                Data = data;
            }

            public iocagx Data { get; }

            public static implicit operator IoConfiguration(iocagx data)
            {
                return data == null ? null : new IoConfiguration(data);
            }
        }

        protected Panel panelSetsProfile;
        protected Panel listPanel;
        protected SplitContainer splitContainer1;
        protected ListBox listBox1;

        readonly ProfileBaseType profileType;
        readonly IoConfiguration configuration;
        readonly ProfileBase itemForEdit;
        Control pages;

        protected IoProfileEditorForm()
        {
            panelSetsProfile = new Panel { Name = "panelSetsProfile", Dock = DockStyle.Fill };
            listPanel = new Panel { Name = "listPanel", Dock = DockStyle.Fill };
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill };
            listBox1 = new ListBox { Name = "listBox1", Dock = DockStyle.Fill, IntegralHeight = false };
            listPanel.Controls.Add(listBox1);
            splitContainer1.Panel1.Controls.Add(listPanel);
            panelSetsProfile.Controls.Add(splitContainer1);
            Controls.Add(panelSetsProfile);
            listBox1.SelectedIndexChanged += (s, e) => OnProfileSelected();
            FormClosing += (s, e) => EndEdit();
        }

        protected IoProfileEditorForm(ProfileBaseType type, LorderelForm io, IoConfiguration am, CCaptureActivationManager am2, bool bIsMaster, ProfileBase itemForEdit)
            : this()
        {
            profileType = type;
            configuration = am;
            this.itemForEdit = itemForEdit;
            IsMaster = bIsMaster;
            if (io != null)
                Owner = io;
            Text = type.ToString();
        }

        /// <summary>Whether the configuration the profiles belong to is a master's (not a slave's).</summary>
        protected bool IsMaster { get; }

        ProfileManagerBase Manager => configuration?.Data?.ProfileManager;

        /// <summary>The control that gets the focus when the editor shows.</summary>
        protected new virtual Control ActiveControl => listBox1;

        /// <summary>Sets the form's icon from the image of the profile type.</summary>
        protected virtual void SetIconFromImage()
        {
        }

        /// <summary>Lists the configuration's profiles of the editor's type; pages: the editor's pages, enabled while a profile is selected.</summary>
        protected void FillListbox(Control pages)
        {
            this.pages = pages;
            object selected = listBox1.SelectedItem;
            listBox1.BeginUpdate();
            listBox1.Items.Clear();
            if (Manager != null)
                foreach (ProfileBase profile in Manager.Profiles.Where(p => p.ProfileType == profileType))
                    listBox1.Items.Add(profile);
            listBox1.EndUpdate();
            if (selected != null && listBox1.Items.Contains(selected))
                listBox1.SelectedItem = selected;
            OnProfileSelected();
        }

        /// <summary>Selects the profile the editor was opened for; opened for none, makes a new profile of the type and adds it to the configuration.</summary>
        protected void InitializeProfileData()
        {
            ProfileBase profile = itemForEdit;
            if (profile == null && Manager != null)
            {
                profile = ProfileBase.CreateProfile(true, profileType);
                profile.ProfileName = Manager.GetNextProfileName(profileType.ToString(), profileType);
                Manager.AddProfile(profile);
                FillListbox(pages);
            }
            if (profile != null && listBox1.Items.Contains(profile))
                listBox1.SelectedItem = profile;
            SetIconFromImage();
            Shown += (s, e) => ActiveControl?.Focus();
        }

        /// <summary>The configuration switched between master and slave: the list is filled again.</summary>
        protected virtual void MasterSlaveSelectionChanged()
        {
            FillListbox(pages);
        }

        /// <summary>Another profile was selected (null: none); the derived editor shows it.</summary>
        protected virtual void ProfileChanged(ProfileBase profile)
        {
        }

        /// <summary>The editor closes: the derived editor ends its edits.</summary>
        protected virtual void EndEdit()
        {
        }

        /// <summary>The selected profile, null when none is.</summary>
        protected ProfileBase GetProfile()
        {
            return listBox1.SelectedItem as ProfileBase;
        }

        void OnProfileSelected()
        {
            ProfileBase profile = GetProfile();
            if (pages != null)
                pages.Enabled = profile != null;
            ProfileChanged(profile);
        }
    }

    /// <summary>The parameter set tab of the parameter set profile editor: the profile's sets, the default set first.</summary>
    public class ProfileGeneralTab : ProfileParameterSet
    {
        public override void PopulateListbox(ParameterSetProfile profile)
        {
            listBox.Items.Clear();
            if (profile == null)
                return;
            IEnumerable<ParameterSet> sets = profile.DefaultSet == null ? profile.Sets : new[] { profile.DefaultSet }.Concat(profile.Sets);
            foreach (ParameterSet set in sets)
                listBox.Items.Add(set.Name);
        }
    }

    /// <summary>An analog (digital: false) or digital parameter tab of the parameter set profile editor: the profile's signals of that kind.</summary>
    public class ProfileParameterTab : ProfileParameterSet
    {
        readonly bool digital;

        public ProfileParameterTab(bool digital)
        {
            this.digital = digital;
        }

        public override void PopulateListbox(ParameterSetProfile profile)
        {
            listBox.Items.Clear();
            if (profile == null)
                return;
            IEnumerable<ParameterSignal> signals = digital ? profile.DigitalSignals : profile.AnalogSignals.Cast<ParameterSignal>();
            foreach (ParameterSignal signal in signals)
                listBox.Items.Add(signal.Name);
        }
    }
}
