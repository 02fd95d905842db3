/*
 * Property page for the group's dialog: a PropertyBinder loads the shared GroupSettings instance
 * into the page and saves edits back into that same instance, which Group then applies when the
 * dialog saves. Cancel and close do nothing.
 */
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Group
{
    public partial class GroupSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly GroupSettings settings;
        private readonly PropertyBinder propertyBinder;

        public GroupSettingsControl(IViewHost3 viewHost3, GroupSettings settings)
        {
            InitializeComponent();
            this.settings = settings;
            propertyBinder = new PropertyBinder(viewHost3);
        }

        public void LoadProperties()
        {
            propertyBinder.LoadSettings(settings);
        }

        public void SaveProperties()
        {
            propertyBinder.SaveSettings(settings);
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
    }
}
