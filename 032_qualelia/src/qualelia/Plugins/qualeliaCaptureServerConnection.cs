using System.Windows.Forms;
using qualelia.Capture;

namespace qualelia.Plugins
{
    /// <summary>The capture server connection line of the capture properties: shows its text; StopCaptureMode says what a stop does to the files.</summary>
    internal class qualeliaCaptureServerConnection : Label
    {
        public StopCaptureMode StopCaptureMode { get; set; }
    }
}
