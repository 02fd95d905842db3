/*
 * Paints a vertical gradient behind the panel, BackColor at top and bottom and InnerGradientColor
 * at mid-height, repainting whenever the inner colour changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace cytaRio.Shared.Gui.UCO
{
    /// <summary>
    /// Panel whose background runs from its BackColor at the edges to InnerGradientColor in the
    /// middle (top to bottom), for the hint bars of the Inspectra dialogs.
    /// </summary>
    public class NestedGradientPanel : Panel
    {
        private Color innerGradientColor = SystemColors.ControlDark;

        public NestedGradientPanel()
        {
            // ResizeRedraw repaints the whole panel on resize, so the gradient stretches to the
            // new height instead of only the exposed strip being drawn.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [DefaultValue(typeof(Color), "ControlDark")]
        public Color InnerGradientColor
        {
            get { return innerGradientColor; }
            set { innerGradientColor = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle rc = ClientRectangle;
            // A brush cannot be built over an empty rectangle, so a collapsed panel falls back to
            // the base painter.
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (var brush = new LinearGradientBrush(rc, BackColor, BackColor, LinearGradientMode.Vertical))
            {
                // This blend overrides the brush's two constructor colours; on a 40-pixel-high
                // panel the inner colour peaks at row 20.
                var blend = new ColorBlend(3);
                blend.Colors = new[] { BackColor, innerGradientColor, BackColor };
                blend.Positions = new[] { 0f, 0.5f, 1f };
                brush.InterpolationColors = blend;
                e.Graphics.FillRectangle(brush, rc);
            }
        }
    }
}
