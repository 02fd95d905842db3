/*
 * Settings editor for a command button: loads a command's settings into its control and saves them
 * back.
 */
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal interface ICommandButtonSettingsControl
    {
        void LoadSettings(CommandButtonCommand settings);
        void SaveSettings(CommandButtonCommand settings);
        Control SettingsControl { get; }
    }
}
