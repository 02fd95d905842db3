/*
 * Edits the server connection part of a command button's settings. LoadSettings fills the address,
 * port, user name and password boxes from a CommandButtonCommand, and SaveSettings writes them
 * back with surrounding spaces trimmed.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    partial class CommandButtonConnectToServer : UserControl, ICommandButtonSettingsControl
    {
        public CommandButtonConnectToServer()
        {
            InitializeComponent();

            toolTip.SetToolTip(lbAddress, Resources.CueServerAddress);
            toolTip.SetToolTip(tbAddress, Resources.CueServerAddress);

            toolTip.SetToolTip(lbUserName, Resources.CueServerUserName);
            toolTip.SetToolTip(tbUserName, Resources.CueServerUserName);
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            tbAddress.Text = settings.ServerAddress;
            // Clamps the stored port to the spin box range of 1 to 65535 before assigning it. For
            // example, a stored 0 shows as 1 and 70000 shows as 65535.
            spPortNr.Value = Math.Max(spPortNr.Minimum, Math.Min(spPortNr.Maximum, settings.ServerPort));
            tbUserName.Text = settings.ServerUserName;
            // The real password is never shown. When one is stored, the box holds the fixed text
            // "dummyPass".
            tbPassword.Text = !string.IsNullOrEmpty(settings.ServerPassword) ? "dummyPass" : string.Empty;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            settings.ServerAddress = tbAddress.Text.Trim();
            settings.ServerPort = Convert.ToInt32(spPortNr.Value);
            settings.ServerUserName = tbUserName.Text.Trim();
            // If the box still reads "dummyPass", the stored password stays untouched. Clearing
            // the box saves an empty password.
            if (tbPassword.Text != "dummyPass")
            {
                settings.ServerPassword = tbPassword.Text.Trim();
            }
        }

        public Control SettingsControl
        {
            get { return this; }
        }
    }
}
