using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Module.Common.UserControls;

namespace qualelia.Controls
{
    /// <summary>
    /// The parameter set dialog of the parameter set module page: the profile editor of the configuration's parameter set
    /// profiles for the module, whose editor is the parameter set grid (the sets of the profile and their selection);
    /// a new profile (bNew) starts with the default set.
    /// </summary>
    internal class TastenForm : ProfileEditorForm
    {
        private readonly ParameterSetGrid grid = new ParameterSetGrid { Name = "parameterSetGrid", Dock = DockStyle.Fill };

        public TastenForm(Control page, ProfileManagerBase profiles, ParameterSetModuleControlData module, bool bNew, ProfileBase selected)
            : base(ProfileBaseType.ParameterSet, null, new ProfileManagerBox(profiles), new CDeviceModuleItem { DisplayName = module.DisplayName, ImageIndex = module.iocv }, bNew, selected)
        {
            Text = iomf.ioma("ParameterSets");
            splitContainer1.Panel2.Controls.Add(grid);
            loadSignalTree(grid);
            InitButtons();
        }

        protected override Control MainControl => grid;

        protected override ProfileBase CreateNewProfile(ProfileManagerBox owner)
        {
            ParameterSetProfile profile = new ParameterSetProfile();
            profile.ProfileName = owner.Manager.GetNextProfileName("ParameterSet", ProfileBaseType.ParameterSet);
            return profile;
        }

        protected override void OnCreateNewProfile()
        {
            grid.SetProfile(null);
        }

        protected override void OnProfileToEditSet(ProfileBase toEdit)
        {
            grid.SetProfile(toEdit as ParameterSetProfile);
        }

        protected override void OnBeforeSaving()
        {
            grid.ApplyChanges();
        }
    }
}
