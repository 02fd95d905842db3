using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// One label and grid mark on the waterfall time axis, for one plane record.
    /// </summary>
    public class GenericTick
    {
        public Point LabelLocation;
        public Point TickLocation;
        public string Text;
        /// <summary>
        /// Even during paint, do not paint text (Text is not set in this case).
        /// </summary>
        public bool PaintGridHookOnly;
        /// <summary>
        /// Plane index this tick belongs to; it is matched against the selected record to draw that
        /// tick thicker.
        /// </summary>
        public int RecordNumber;
    }
}
