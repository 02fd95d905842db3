using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Standard.Properties;
using qualelia.View.Utility;

namespace qualelia.View.Standard.WatchWindow
{
    /// <summary>
    /// Top page of the watch window's properties. Its only settings are the user interaction
    /// settings, which the UserInteractionPropertiesNode below this page edits and saves; the page
    /// itself names the view and points there.
    /// </summary>
    internal class WatchWindowSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly Label label;

        public WatchWindowSettingsControl(WatchWindowSettings settings, IViewHost host)
        {
            label = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40, Padding = new Padding(6) };
            Controls.Add(label);
        }

        public void LoadProperties()
        {
            label.Text = Resources.WatchWindowName;
        }

        /// <summary>Nothing to write: the user interaction node saves into settings.UserInteractionSettings itself.</summary>
        public void SaveProperties()
        {
        }
    }
}
