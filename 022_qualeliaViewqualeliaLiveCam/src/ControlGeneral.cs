/*
 * Shows the two display options as check boxes that edit the CamViewSettings object it is given.
 * LoadProperties copies the settings into the boxes, also on construction, and SaveProperties
 * copies them back; only as the preferences page does saving also write them to the registry as
 * defaults for new views.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.qualeliaLiveCam.Properties;
using qualelia.View.Utility;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>The general properties page of a camera view; as preferences page it stores the defaults in the registry.</summary>
    public class ControlGeneral : UserControl, IViewPropertyControl
    {
        readonly CamViewSettings settings;
        readonly bool preferences;
        readonly CheckBox cbShowName = new CheckBox { AutoSize = true, Location = new Point(8, 8) };
        readonly CheckBox cbAspect = new CheckBox { AutoSize = true, Location = new Point(8, 32) };

        public ControlGeneral(CamViewSettings settings, bool preferences)
        {
            this.settings = settings;
            this.preferences = preferences;
            cbShowName.Text = Resources.ShowCameraName;
            cbAspect.Text = Resources.KeepAspectRatio;
            Controls.Add(cbShowName);
            Controls.Add(cbAspect);
            LoadProperties();
        }

        public void LoadProperties()
        {
            cbShowName.Checked = settings.ShowCameraName;
            cbAspect.Checked = settings.KeepAspectRatio;
        }

        public void SaveProperties()
        {
            // Writes into the object passed to the constructor, so the caller's settings change in
            // place.
            settings.ShowCameraName = cbShowName.Checked;
            settings.KeepAspectRatio = cbAspect.Checked;
            if (preferences)
                settings.SaveToRegistry();
        }
    }
}
