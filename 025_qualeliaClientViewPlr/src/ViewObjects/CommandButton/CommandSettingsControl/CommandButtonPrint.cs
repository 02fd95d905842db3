/*
 * Copies a command button's print options, whether print setup is shown and the print title,
 * between its settings and a check box and text box.
 */
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonPrint : UserControl, ICommandButtonSettingsControl
    {
        public CommandButtonPrint()
        {
            InitializeComponent();
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            ckShowPrintSetup.Checked = settings.ShowPrintSetup;
            tbTitle.Text = settings.PrintTitle;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            // Values are saved exactly as shown, so an empty text box stores an empty title.
            settings.ShowPrintSetup = ckShowPrintSetup.Checked;
            settings.PrintTitle = tbTitle.Text;
        }

        public Control SettingsControl { get { return this; } }
    }
}
