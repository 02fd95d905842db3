/*
 * Edits a parameter set profile in a three-tab editor whose tab pages come from the designer file
 * and whose hosted controls are created in InitializeTabs. The full constructor hands the profile
 * type and context to the base editor, builds the tabs, fills the list box from the tab control
 * and then loads the profile data. Whenever the selected tab's control is a ProfileParameterSet,
 * its list box is refilled on tab selection, on profile change and on master/slave change, and it
 * is cleared when its tab is left or editing ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using System.Drawing.Imaging;
using qualelia.Client.IoManager.Protection;
using qualelia.Com;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Dialog for editing a paramer set profile.
    /// </summary>
    internal partial class ParameterSetProfileEditorForm : IoProfileEditorForm
    {
        private ProfileGeneralTab tabProfileGeneral;
        private ProfileParameterTab tabDigitalParam;
        private ProfileParameterTab tabAnalogParam;

        #region ctor
        public ParameterSetProfileEditorForm()
        {
            InitializeComponent();
            InitializeTabs();
        }

        /// <summary>
        /// Normal Constructor
        /// </summary>
        /// <param name="io">The parent ioManager form.</param>
        /// <param name="itemForEdit">The profile to be edited. Null for a newly-created profile.</param>
        /// <param name="am">The associated configuration.</param>
        /// <param name="am2">The associated capture activation manager.</param>
        /// <param name="bIsMaster">Parent is master or a slave?</param>
        public ParameterSetProfileEditorForm(LorderelForm io, IoConfiguration am, CCaptureActivationManager am2, bool bIsMaster, ProfileBase itemForEdit = null)
            : base(ProfileBaseType.ParameterSet, io, am, am2, bIsMaster, itemForEdit)
        {
            InitializeComponent();
            InitializeTabs();

            // FillListbox gets the tab control, so InitializeTabs must already have attached the
            // controls and image indexes.
            FillListbox(tabControl1);
            InitializeProfileData();
        }
        #endregion

        private void InitializeTabs()
        {
            TabControlStyle.Style(tabControl1);
            tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;

            //parameter set tab
            tabProfileGeneral = new ProfileGeneralTab();
            tabProfileGeneral.Dock = DockStyle.Fill;
            tabSets.Control = tabProfileGeneral;
            // SetIconFromImage reads this same index, so the form icon follows the image chosen
            // here.
            tabSets.ImageIndex = SignalTreeImageList.GetImageIndex(qualelia.IoConfiguration.ModuleType.ParameterSet);

            //analog parameter tab
            tabAnalogParam = new ProfileParameterTab(false);
            tabAnalogParam.Dock = DockStyle.Fill;
            tabAnalog.Control = tabAnalogParam;
            tabAnalog.ImageIndex = 0; //analog module icon

            //digital parameter tab
            tabDigitalParam = new ProfileParameterTab(true);
            tabDigitalParam.Dock = DockStyle.Fill;
            tabDigital.Control = tabDigitalParam;
            tabDigital.ImageIndex = 1; //digital module icon
        }

        /// <summary>
        /// Always returns the tab control, whatever child actually has focus.
        /// </summary>
        protected override Control ActiveControl
        {
            get
            {
                return tabControl1;
            }
        }

        protected override void SetIconFromImage()
        {
            // The image at tabSets.ImageIndex must be a Bitmap, or this cast throws.
            Bitmap selectedImageBitmap = (Bitmap)tabControl1.ImageList.Images[tabSets.ImageIndex];
            IntPtr Hicon = selectedImageBitmap.GetHicon();
            Icon = System.Drawing.Icon.FromHandle(Hicon);
        }


        #region Combo

        protected override void MasterSlaveSelectionChanged()
        {
            base.MasterSlaveSelectionChanged();
            // A null result means no tab is selected or its control is not a ProfileParameterSet,
            // so nothing is refreshed.
            ProfileParameterSet prof = GetSelectedParameterSet();
            if (prof != null)
                prof.PopulateListbox(null);
        }

        /// <summary>
        /// Only the selected tab is refreshed; a profile that is not a ParameterSetProfile reaches
        /// PopulateListbox as null.
        /// </summary>
        protected override void ProfileChanged(ProfileBase profile)
        {
            ProfileParameterSet prof = GetSelectedParameterSet();
            if (prof != null)
                prof.PopulateListbox(profile as ParameterSetProfile);
        }

        private ProfileParameterSet GetSelectedParameterSet()
        {
            return tabControl1.SelectedTab?.Control as ProfileParameterSet;
        }

        /// <summary>
        /// The old tab's list is cleared before the new tab's list is filled from GetProfile, so
        /// only the visible tab's list holds entries.
        /// </summary>
        private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
        {
            (oldTab?.Control as ProfileParameterSet)?.ClearListbox();
            (newTab?.Control as ProfileParameterSet)?.PopulateListbox(GetProfile() as ParameterSetProfile);
        }
        #endregion Combo

        protected override void EndEdit()
        {
            // The base editor finishes first, and then the selected tab's list is emptied.
            base.EndEdit();
            ProfileParameterSet prof = GetSelectedParameterSet();
            if (prof != null)
                prof.ClearListbox();
        }
    }
}
