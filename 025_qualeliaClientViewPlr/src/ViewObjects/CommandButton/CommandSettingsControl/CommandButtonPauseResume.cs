/*
 * Maps a command button's AllViews flag to two radio buttons, one for all views and one for this
 * view only.
 */
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonPauseResume : UserControl, ICommandButtonSettingsControl
    {
        public CommandButtonPauseResume()
        {
            InitializeComponent();
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            // Both buttons are set explicitly so one is always checked after loading; saving reads
            // only rbAll.
            rbAll.Checked = settings.AllViews;
            rbThis.Checked = !settings.AllViews;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            settings.AllViews = rbAll.Checked;
        }

        public Control SettingsControl { get { return this; } }
    }
}
