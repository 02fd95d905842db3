// Stand-in for Crownwood.DotNetMagic.Common.ColorDetails: own code written from the callers in this tree.
using System.Drawing;

namespace Crownwood.DotNetMagic.Common
{
    /// <summary>The colours a visual style paints with; DarkBaseColor is the darker shade of the control colour.</summary>
    public class ColorDetails
    {
        public VisualStyle Style { get; set; } = VisualStyle.IDE2005;

        public Color DarkBaseColor
        {
            get { return Style == VisualStyle.Plain ? SystemColors.ControlDark : System.Windows.Forms.ControlPaint.Dark(SystemColors.Control, 0.1f); }
        }
    }
}
