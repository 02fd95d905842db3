using System.Drawing;
using System.Windows.Forms;
using qualelia.CaptureCAM;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>
    /// One camera of a camera view: its name above the camera player, which is given the camera
    /// server and the camera (and shows its own notice where it cannot play).
    /// </summary>
    public class CamControl : UserControl
    {
        readonly Label title = new Label { Dock = DockStyle.Top, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        readonly EmbeddedPlayer player = new EmbeddedPlayer { Dock = DockStyle.Fill };

        public CamControl(string channelId)
        {
            ChannelId = channelId;
            Controls.Add(player);
            Controls.Add(title);
        }

        public string ChannelId { get; private set; }

        /// <summary>Address of the camera server; the view's monitor watches each server once.</summary>
        public string Server
        {
            get { return player.ServerAddress; }
            set { player.ServerAddress = value ?? string.Empty; }
        }

        public string Camera
        {
            get { return player.SourceName; }
            set
            {
                player.SourceName = value ?? string.Empty;
                player.Command = CCPlayerCommand.Live;
            }
        }

        public string CameraName
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public EmbeddedPlayer Player => player;

        public void ApplySettings(CamViewSettings settings)
        {
            title.Visible = settings.ShowCameraName;
            player.KeepAspectRatio = settings.KeepAspectRatio;
        }
    }
}
