using System.Windows.Forms;

namespace qualelia.Utility.Controls
{
    public enum Direction
    {
        /// <summary>
        /// Vertical
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal
        /// </summary>
        Horizontal
    }

    /// <summary>
    /// Values are fixed at 0–3, so stored or cast numbers keep their meaning if the members are
    /// reordered.
    /// </summary>
    public enum ArrowGlyph
    {
        /// <summary>
        /// Up Arrow
        /// </summary>
        Up = 0,

        /// <summary>
        /// Down Arrow
        /// </summary>
        Down = 1,

        /// <summary>
        /// Left Arrow
        /// </summary>
        Left = 2,

        /// <summary>
        /// Right Arrow
        /// </summary>
        Right = 3
    }
}
