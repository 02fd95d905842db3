using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    /// <summary>
    /// Base class, drawing a gripper for the slider.
    /// Paints a gipper and holds a pen and a brush to be used in graphics context.
    /// 
    /// May be extended to provide client specific drawings.
    /// </summary>
    public abstract class GripperPainter
    {
        /// <summary>
        /// Accumulated transform; Transform prepends new matrices so the latest one is applied to
        /// path points first.
        /// </summary>
        protected Matrix transformation;
        protected Color fillColor;
        private GraphicsState state;

        /// <summary>
        /// Get the gripper path. Total bounding box will be used as matrix center.
        /// </summary>
        /// <returns>The graphics path representing a gripper.</returns>
        public abstract GraphicsPath GetGraphicsPath();
        protected abstract void PaintGripperInternal(Graphics g);

        protected GripperPainter(Color fillColor)
        {
            this.transformation = new Matrix();
            this.fillColor = fillColor;
        }

        public Pen Pen
        {
            get
            {
                return new Pen(new SolidBrush(fillColor), 1f);
            }
        }

        public SolidBrush Brush
        {
            get
            {
                return new SolidBrush(this.fillColor);
            }
        }

        public Matrix Transformation
        {
            get
            {
                return this.transformation;
            }
        }

        /// <summary>
        /// Prepends m to the current transform and then keeps m itself as the stored matrix, so the
        /// caller's matrix object is changed and must not be reused or disposed afterwards.
        /// </summary>
        public void Transform(Matrix m)
        {
            m.Multiply(transformation);
            transformation = m;
        }

        /// <summary>
        /// Apply and restore wrap the subclass drawing so the gripper transform never leaks into
        /// later painting on the same Graphics.
        /// </summary>
        public void PaintGripper(Graphics g)
        {
            ApplyTransformation(g);
            PaintGripperInternal(g);
            RestoreTransformation(g);
        }

        protected void ApplyTransformation(Graphics g)
        {
            state = g.Save();
            g.MultiplyTransform(this.Transformation);
        }

        protected void RestoreTransformation(Graphics g)
        {
            // Restoring twice or without a prior save is a no-op, because the saved state is
            // cleared after use.
            if (state == null)
                return;
            g.Restore(state);
            state = null;
        }
    }

    /// <summary>
    /// This is the standard arrow gripper.
    /// </summary>
    public class GripperPaintArrow : GripperPainter
    {
        List<Point> points;

        public GripperPaintArrow(List<Point> points, Color fillColor)
            : base(fillColor)
        {
            this.points = points;
        }

        protected override void PaintGripperInternal(Graphics g)
        {
            var oldSmoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // FillPolygon is given float points so that anti-aliasing can work on them.
            PointF[] r = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                r[i] = new PointF(points[i].X, points[i].Y);
            }
            g.FillPolygon(this.Brush, r);

            g.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// Returns the outline already transformed, in the same coordinates the painted gripper
        /// uses, so it can be used for hit testing.
        /// </summary>
        public override GraphicsPath GetGraphicsPath()
        {
            var gr = new GraphicsPath();
            gr.StartFigure();
            gr.AddLines(points.ToArray());
            gr.CloseFigure();
            gr.Transform(this.Transformation);

            return gr;
        }
    }
}
