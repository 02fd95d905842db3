// Stand-in for the DevExpress progress bar painter; own code written from the callers.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    public class ProgressBarObjectInfoArgs : StyleObjectInfoArgs
    {
        public ProgressBarObjectInfoArgs() { }
        public ProgressBarObjectInfoArgs(AppearanceObject appearance) { SetAppearance(appearance); }
        public Color StartColor { get; set; } = Color.Empty;
        public Color EndColor { get; set; } = Color.Empty;
        /// <summary>Filled part, 0 to 1.</summary>
        public float Percent { get; set; }
    }

    public class ProgressBarObjectPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var a = (ProgressBarObjectInfoArgs)e;
            var g = e.Cache.Graphics;
            var r = e.Bounds;
            if (r.Width <= 2 || r.Height <= 2) return;
            g.FillRectangle(e.Cache.GetSolidBrush(SystemColors.Window), r);
            g.DrawRectangle(e.Cache.GetPen(SystemColors.ControlDark), r.X, r.Y, r.Width - 1, r.Height - 1);
            float p = a.Percent < 0 ? 0 : a.Percent > 1 ? 1 : a.Percent;
            var fill = new Rectangle(r.X + 1, r.Y + 1, (int)((r.Width - 2) * p), r.Height - 2);
            if (fill.Width <= 0) return;
            Color c1 = a.StartColor.IsEmpty ? SystemColors.Highlight : a.StartColor;
            Color c2 = a.EndColor.IsEmpty ? c1 : a.EndColor;
            if (c1 == c2) g.FillRectangle(e.Cache.GetSolidBrush(c1), fill);
            else g.FillRectangle(e.Cache.GetGradientBrush(fill, c1, c2, LinearGradientMode.Horizontal), fill);
        }
    }
}
