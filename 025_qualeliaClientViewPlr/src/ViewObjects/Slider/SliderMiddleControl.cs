using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    /// <summary>
    /// Control for the middle section of the slider, which has the gripper
    /// </summary>
    public class SliderMiddleControl : Control
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="slider">Reference to the slider object</param>
        public SliderMiddleControl(SliderView slider)
        {
            this.slider = slider;
        }

        /// <summary>
        /// Reference to the slider object
        /// </summary>
        private SliderView slider;

        /// <summary>
        /// Overridden OnPaint of middle section
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            PaintAll(e.Graphics);
        }

        /// <summary>
        /// Paints all contents of the slider middle control
        /// </summary>
        /// <param name="g">Graphics</param>
        public void PaintAll(Graphics g)
        {
            PaintMiddle(g);
            PaintGrip(g);
        }

        /// <summary>
        /// Paints the middle line
        /// </summary>
        /// <param name="g">Graphics</param>
        protected void PaintMiddle(Graphics g)
        {
            PointF[] linePoints = this.GetSliderLine();
            if (linePoints.Length != 2)
            {
                return;
            }

            Pen blackPen = new Pen(Color.Black, 1);

            g.DrawLine(blackPen, linePoints[0], linePoints[1]);
        }

        /// <summary>
        /// Path describing the gripper
        /// </summary>
        private GraphicsPath paintedGripperPath = null;


        /// <summary>
        /// Paints the gripper
        /// </summary>
        /// <param name="g">Graphics</param>
        protected void PaintGrip(Graphics g)
        {
            // The path that was actually painted is cached, so hit-testing matches what the user
            // sees.
            GripperPainter painter = CreatePainterForGripper();
            painter.PaintGripper(g);
            this.paintedGripperPath = painter.GetGraphicsPath();
        }

        /// <summary>
        /// Returns whether a point is on the gripper control
        /// </summary>
        /// <param name="p">Client point relative to the control</param>
        /// <returns>Whether the point is on the gripper</returns>
        public bool PointOnGripper(Point p)
        {
            // Before the first paint, no point counts as being on the gripper.
            if (this.paintedGripperPath == null)
            {
                return false;
            }
            else
            {
                return this.paintedGripperPath.IsVisible(p);
            }
        }

        /// <summary>
        /// Holds whether moving the slider was initiated
        /// </summary>
        private bool bMoving;

        /// <summary>
        /// Offset where the drag initiation occurred
        /// </summary>
        private float dragOffset;

        /// <summary>
        /// OnMouseDown, start moving action
        /// </summary>
        /// <param name="e">Mouse  parameters</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The control takes focus on any click so that it can receive keyboard input.
            if (!this.Focused)
            {
                this.Focus();
            }

            Point p = e.Location;
            if (!PointOnGripper(p))
            {
                return;
            }

            this.bMoving = true;

            // The offset stores where on the gripper the press landed, relative to its centre.
            // Subtracting it while dragging stops the gripper from jumping to centre itself under
            // the cursor.
            dragOffset = (this.slider.Orientation == Orientation.Horizontal) ? p.X : (this.ClientRectangle.Bottom - p.Y);
            float pixelCenterGripper = this.slider.Layout.GetLongSizePixel(this.slider.FractionValue);
            this.dragOffset -= pixelCenterGripper;
        }

        /// <summary>
        /// OnMouseMove, do a move if move is in progress
        /// </summary>
        /// <param name="e">Mouse parameters</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!this.bMoving)
            {
                return;
            }

            Point p = e.Location;
            // For vertical sliders, y is measured up from the bottom, so the value grows upward.
            float xOry = (this.slider.Orientation == Orientation.Horizontal) ? p.X : (this.ClientRectangle.Bottom - p.Y);
            float fractionValue = this.slider.Layout.GetFractionValue(xOry - this.dragOffset);

            this.slider.FractionValue = fractionValue;
            this.Invalidate();
        }

        /// <summary>
        /// OnMouseUp, stop a possible move in progress
        /// </summary>
        /// <param name="e">Mouse parameters</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!this.bMoving)
            {
                return;
            }

            Point p = e.Location;

            // Moving is cleared before the final value is applied, so the OnMouseClick that
            // follows does not treat this as a track click.
            this.bMoving = false;

            float xOry = (this.slider.Orientation == Orientation.Horizontal) ? p.X : (this.ClientRectangle.Bottom - p.Y);
            this.slider.FractionValue = this.slider.Layout.GetFractionValue(xOry - this.dragOffset);
            this.Invalidate();
        }

        /// <summary>
        /// OnMouseClick triggers resistive movement towards the lower or higher end and value change
        /// </summary>
        /// <param name="e">Argument describing mouse parameters</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // A click that ends a drag must not also step the value.
            if (this.bMoving)
            {
                return;
            }

            SliderControl sc = this.slider.GetControl() as SliderControl;
            if (sc == null)
            {
                return;
            }

            // The point is converted to SliderControl coordinates, because MiddleRectangle is
            // expressed relative to that control rather than to this one.
            Point p = sc.PointToClient(this.PointToScreen(e.Location));

            if (PointOnGripper(e.Location))
            {
                return;
            }

            if (!this.slider.Layout.MiddleRectangle.Contains(p))
            {
                return;
            }

            float xOry = (this.slider.Orientation == Orientation.Horizontal) ? e.Location.X : (this.ClientRectangle.Bottom - e.Location.Y);
            float fractionValue = this.slider.Layout.GetFractionValue(xOry);

            float currentFractionValue = this.slider.FractionValue;

            // Clicking the track steps by one change toward the click instead of jumping there. A
            // click exactly at the current value does nothing.
            if (fractionValue < currentFractionValue)
            {
                this.slider.MoveLower(true);
            }
            else if (fractionValue > currentFractionValue)
            {
                this.slider.MoveHigher(true);
            }
        }

        /// <summary>
        /// Creates the transformed painter to paint the gripper
        /// </summary>
        /// <returns>Painter of type GripperPainter for creating GraphicsPath or for painting a graph</returns>
        public GripperPainter CreatePainterForGripper()
        {
            Matrix matrix = new Matrix();

            Rectangle middle = this.slider.Layout.MiddleRectangleLocal;
            if (this.slider.Orientation == Orientation.Vertical)
            {
                // A vertical slider reuses the horizontal gripper shape, rotated by -90 degrees
                // and shifted back into view.
                matrix.Rotate(-90);
                matrix.Translate(-middle.Height, 0);
            }

            float yOffset = SliderLayout.SliderMarginShortSize;
            // The gripper is placed so that its horizontal centre sits on the pixel for the
            // current value.
            float xOffset = this.slider.Layout.GetLongSizePixel(slider.FractionValue) - (SliderLayout.GripperWidth / 2);

            matrix.Translate(xOffset, yOffset);

            GripperPainter painter = GetGripperPaintHelp();

            painter.Transform(matrix);

            return painter;
        }

        /// <summary>
        /// Gets the middle line offset from the border in pixels
        /// The line offset is dependent on the placement of the ruler
        /// </summary>
        /// <returns>Pixel distance from border, disregarding orientation</returns>
        public float GetMiddleLineOffset()
        {
            int lineOffset;
            float gripperHeight = this.slider.Layout.GetGripperHeight();

            // The line sits at the gripper's wide part: the middle for None or Both, one third for
            // BottomRight, and two thirds otherwise.
            switch (this.slider.Settings.TickStyle)
            {
                case TickStyle.None:
                case TickStyle.Both:
                    lineOffset = (int)(SliderLayout.SliderMarginShortSize + gripperHeight / 2f);
                    break;

                case TickStyle.BottomRight:
                    lineOffset = (int)(SliderLayout.SliderMarginShortSize + gripperHeight / 3f);
                    break;

                default:
                    lineOffset = (int)(SliderLayout.SliderMarginShortSize + 2f * gripperHeight / 3f);
                    break;
            }

            return lineOffset;
        }

        /// <summary>
        /// Gets the painter with a horizontal (TL, BR) orientation, without any translations
        /// Don't call painter.Transform() yourself
        /// </summary>
        /// <returns>The painter for painting the gripper</returns>
        private GripperPainter GetGripperPaintHelp()
        {
            float gripperHeight = this.slider.Layout.GetGripperHeight();
            int xLineOffset = SliderLayout.GripperWidth / 2;

            Matrix verticalMatrix = null;
            var points = new System.Collections.Generic.List<Point>();

            if (this.slider.Settings.TickStyle == TickStyle.BottomRight ||
                this.slider.Settings.TickStyle == TickStyle.TopLeft)
            {
                // With one tick axis, the gripper is a pentagon whose point is at the bottom. For
                // TopLeft it is rotated 180 degrees so that the point faces the top/left ticks.
                points.Add(new Point(0, (int)Math.Ceiling(gripperHeight / 3f * 2f)));
                points.Add(new Point(0, 0));
                points.Add(new Point(SliderLayout.GripperWidth, 0));
                points.Add(new Point(SliderLayout.GripperWidth, (int)Math.Ceiling(gripperHeight / 3f * 2f)));
                points.Add(new Point(xLineOffset, (int)Math.Ceiling(gripperHeight)));

                if (this.slider.Settings.TickStyle == TickStyle.TopLeft)
                {
                    verticalMatrix = new Matrix();
                    verticalMatrix.Rotate(180f);
                    verticalMatrix.Translate(-SliderLayout.GripperWidth, -gripperHeight);
                }
            }
            else
            {
                // With no axes or both axes, the gripper is a symmetric hexagon with points at
                // both ends.
                points.Add(new Point(xLineOffset, (int)gripperHeight));
                points.Add(new Point(0, (int)Math.Ceiling(gripperHeight * 2f / 3f)));
                points.Add(new Point(0, (int)Math.Ceiling(gripperHeight / 3f)));
                points.Add(new Point(xLineOffset, 0));
                points.Add(new Point(SliderLayout.GripperWidth, (int)Math.Ceiling(gripperHeight / 3f)));
                points.Add(new Point(SliderLayout.GripperWidth, (int)Math.Ceiling(gripperHeight * 2f / 3f)));
            }

            GripperPainter painter = new GripperPaintArrow(points, this.slider.GripperColor);
            if (verticalMatrix != null)
            {
                painter.Transform(verticalMatrix);
            }

            return painter;
        }


        /// <summary>
        /// Gets Line constituting the slider from base of control in vertical direction
        /// </summary>
        /// <returns>Array with exactly 2 points forming the line segment</returns>
        public PointF[] GetSliderLine()
        {
            PointF p1, p2 = new PointF();

            if (this.slider.Orientation == Orientation.Horizontal)
            {
                float offsetY = this.GetMiddleLineOffset();
                p1 = new PointF(0, offsetY);
                p2 = new PointF(this.slider.Layout.MiddleRectangleLocal.Width, offsetY);
            }
            else
            {
                float offsetX = this.GetMiddleLineOffset();
                p1 = new PointF(offsetX, 0);
                p2 = new PointF(offsetX, this.slider.Layout.MiddleRectangleLocal.Height);
            }

            return new PointF[] { p1, p2 };
        }
    }
}
