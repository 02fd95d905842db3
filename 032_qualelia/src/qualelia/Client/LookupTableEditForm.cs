using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.IoConfiguration;
using qualelia.Module.Common.UserControls;

namespace qualelia.Client
{
    /// <summary>
    /// The lookup table dialog of the lookup module page: the lookup table profile editor on the configuration's profiles
    /// for the module, on a new table (reset) or on the selected one.
    /// </summary>
    internal class LookupTableEditForm : LookupTableProfileEditorForm
    {
        public LookupTableEditForm(Control page, ProfileManagerBase profiles, iocalv module, bool reset, ProfileBase selected)
            : base(new LookupTableProfileAdapter(), new ProfileManagerBox(profiles), new CDeviceModuleItem { DisplayName = module.DisplayName, ImageIndex = module.iocv }, reset, selected)
        {
        }
    }
}
