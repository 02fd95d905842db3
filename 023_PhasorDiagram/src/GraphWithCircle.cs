/*
 * Base control for circular diagrams. CalculateDimensions, run from a manager's DoLayout, takes
 * room for the title out of the given area and then derives the origin, radius, axis points and
 * four label boxes. OnPaint reads those fields to draw the circle grid with degree labels, then
 * the subclass content, then the title. Degrees0 to Degrees270 should be set before
 * CalculateDimensions, since their measured sizes set the label indent. DrawArrow and
 * GetPixelRatio help subclasses draw vectors scaled to the radius.
 */
using System;
using System.Drawing;
using System.Linq;
using qualelia.View.Utility;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using qualelia.Logging;

namespace PhasorDiagram
{
    abstract class GraphWithCircle : Graph
    {
        public Point Origin;
        /// <summary>
        /// Pixel radius left after the label indent is taken off; in small areas it can reach zero
        /// or go below it.
        /// </summary>
        public int Radius;
        /// <summary>
        /// The Circle* points are the axis ends on the circle; the *WithLabels points lie one
        /// indent further out, on the radius before labels.
        /// </summary>
        public Point CircleRight;
        public Point CircleTop;
        public Point CircleLeft;
        public Point CircleBottom;
        public Point RightWithLabels;
        public Point TopWithLabels;
        public Point LeftWithLabels;
        public Point BottomWithLabels;
        public Rectangle TitleRectangle;
        /// <summary>
        /// Pixels reserved beside or below the title in addition to its measured size.
        /// </summary>
        public int TitleAdditionalOffset = 35;
        protected StringFormat titleFormat;

        public Rectangle LabelRectangleRight;
        public Rectangle LabelRectangleTop;
        public Rectangle LabelRectangleLeft;
        public Rectangle LabelRectangleBottom;

        public string Degrees0;
        public string Degrees90;
        public string Degrees180;
        public string Degrees270;

        /// <summary>
        /// Share of the shorter side used as the diameter; 1.0 uses the whole side.
        /// </summary>
        public static double MarginFactor = 1.0;
        /// <summary>
        /// Gap added to the largest label size to form the indent.
        /// </summary>
        public static int AdditionalLabelOffset = 6;
        public static int ChartPenWidth = 2;
        public static int LineCapFactor = 8;

        /// <summary>
        /// Called by OnPaint between the circle grid and the title, and only when the graph type is
        /// supported.
        /// </summary>
        protected abstract void DrawContent(Graphics gfx);

        public GraphWithCircle(GraphManager graphManager) : base(graphManager)
        {
            this.AllowDrop = true;
            // OnPaint draws everything itself, double-buffered, and the control repaints whenever
            // it is resized.
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            titleFormat = new StringFormat();
            titleFormat.Alignment = StringAlignment.Center;
            titleFormat.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Bounding square of a circle around Origin; the offset and the diameter are truncated
        /// separately, so radius 26.5 gives left Origin.X-26 and diameter 53.
        /// </summary>
        private Rectangle GetCircleRectangle(double radius)
        {
            int diameter = (int)(2 * radius);

            int left = Origin.X - (int)radius;
            int top = Origin.Y - (int)radius;

            return new Rectangle(new Point(left, top), new Size(diameter, diameter));
        }

        public void CalculateDimensions(Rectangle rect)
        {
            // Keeps the full area; the title rectangle is placed in the strip cut away from it.
            Rectangle clientArea = rect;

            // to ensure other display elements are visible, we will reduce the height or width available for the chart

            // for the title and reserve some space further down
            Font fontTitle = graphManager.GridManager.Manager.ResourceSettings.fontAxis;
            SizeF sizeTitle;
            using (Graphics gfx = this.CreateGraphics())
            {
                sizeTitle = gfx.MeasureString(graphManager.Title, fontTitle);
            }

            // Room left on each axis after the title size and TitleAdditionalOffset, floored at 0.
            // For a 400x300 area and an 80x15 title: height 300-15-35=250, width 400-80-35=285.
            int heightAvailable = (int)Math.Max(0, rect.Height - sizeTitle.Height - TitleAdditionalOffset);
            int widthAvailable = (int)Math.Max(0, rect.Width - sizeTitle.Width - TitleAdditionalOffset);

            // the one with more room wins
            bool bReduceHeight = heightAvailable >= widthAvailable;

            // Only the axis with more room left is cut. In the example the width drops to 285, the
            // height stays 300 and the title goes to the right; on a tie the height is cut and the
            // title goes below.
            if (bReduceHeight)
            {
                rect = new Rectangle(rect.Location, new Size(rect.Width, Math.Max(0, heightAvailable)));
            }
            else
            {
                rect = new Rectangle(rect.Location, new Size(Math.Max(0, widthAvailable), rect.Height));
            }

            double distance1 = rect.Height * MarginFactor;
            double distance2 = rect.Width * MarginFactor;
            // The cast applies before the division, so this halves as integers: min(300,285)=285
            // gives Radius 142.
            Radius = (int)Math.Min(distance1, distance2) / 2;
            Origin = Utility.GetCenter(rect);

            RightWithLabels = new Point(Origin.X + Radius, Origin.Y);
            LeftWithLabels = new Point(Origin.X - Radius, Origin.Y);
            BottomWithLabels = new Point(Origin.X, Origin.Y + Radius);
            TopWithLabels = new Point(Origin.X, Origin.Y - Radius);

            if (bReduceHeight)
            {
                // Title below: it starts at the bottom of the outer circle, spans the full width
                // and is as tall as the strip cut from the height.
                TitleRectangle = new Rectangle(clientArea.Left, BottomWithLabels.Y, clientArea.Width, Math.Max(0, clientArea.Height - heightAvailable));
            }
            else
            {
                // Title to the right: it runs from the outer right point to clientArea's width,
                // starting at y 0 and using the full height.
                TitleRectangle = new Rectangle(RightWithLabels.X, 0, Math.Max(0, clientArea.Width - RightWithLabels.X), clientArea.Height);
            }

            ResourceSettings resource = graphManager.GridManager.Manager.ResourceSettings;

            using (Graphics gfx = this.CreateGraphics())
            {
                Font font = graphManager.GridManager.Manager.ResourceSettings.fontAxis;
                int width0 = (int)Math.Ceiling(gfx.MeasureString(Degrees0, resource.fontAxis).Width);
                int height90 = (int)Math.Ceiling(gfx.MeasureString(Degrees90, resource.fontAxis).Height);
                int width180 = (int)Math.Ceiling(gfx.MeasureString(Degrees180, resource.fontAxis).Width);
                int height270 = (int)Math.Ceiling(gfx.MeasureString(Degrees270, resource.fontAxis).Height);

                // Largest label extent plus AdditionalLabelOffset, for example 6+30=36. It is
                // taken off each axis point and off Radius, giving 142-36=106.
                int indent = AdditionalLabelOffset + (int)Math.Max(Math.Max(Math.Max(width0, width180), height90), height270);

                CircleRight = RightWithLabels;
                CircleLeft = LeftWithLabels;
                CircleBottom = BottomWithLabels;
                CircleTop = TopWithLabels;

                CircleRight.X -= indent;
                CircleLeft.X += indent;
                CircleBottom.Y -= indent;
                CircleTop.Y += indent;

                Radius -= indent;

                int halfLable = AdditionalLabelOffset / 2;
                int halfIndent = indent / 2;
                int left = 0;
                int top = 0;

                // Each label box is an indent-sized square in the ring between the circle and its
                // outer point, centred on its axis.
                left = CircleRight.X;
                top = CircleRight.Y - indent / 2;
                LabelRectangleRight = new Rectangle(left, top, indent, indent);

                left = CircleLeft.X - indent;
                top = CircleLeft.Y - indent / 2;
                LabelRectangleLeft = new Rectangle(left, top, indent, indent);

                left = CircleBottom.X - halfIndent;
                top = CircleBottom.Y;
                LabelRectangleBottom = new Rectangle(left, top, indent, indent);

                left = CircleTop.X - halfIndent;
                top = CircleTop.Y - indent;
                LabelRectangleTop = new Rectangle(left, top, indent, indent);
            }
        }

        /// <summary>
        /// Draws NrCircles evenly spaced circles and NrRadialLines spokes from Origin, labelling
        /// the spokes at 0, 90, 180 and 270 degrees. It returns at once unless the settings are
        /// GraphWithCircleSettings.
        /// </summary>
        protected void DrawCoordinateSystem(Graphics gfx)
        {
            ResourceSettings resource = graphManager.GetResourceSettings();
            ResourceManager resourceManager = graphManager.GetResourceManager();
            GraphWithCircleSettings graphSettings = graphManager.GraphSettings as GraphWithCircleSettings;

            if (graphSettings == null)
            {
                return;
            }

            resourceManager.ManagedSpecialPen(circleAndTitleColor, ChartPenWidth);

            int r = Radius;
            int nrCircles = graphSettings.NrCircles;
            int nrRadialLines = graphSettings.NrRadialLines;

            var font = resource.fontAxis;
            var brush = resourceManager.ManagedBrush(circleAndTitleColor);

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;

            Pen pen = resourceManager.ManagedPen(circleAndTitleColor);

            for (int i = 1; i <= nrCircles; i++)
            {
                // Circle i has radius r*i/n, so r=106 with 4 circles gives 26.5, 53, 79.5 and 106.
                double rc = (r * i) / (double)nrCircles;

                // arc

                Rectangle rectCircle = GetCircleRectangle(rc);
                gfx.DrawEllipse(pen, rectCircle);
            }

            // diagonals

            double delta = (Math.PI * 2) / nrRadialLines;
            // Spokes are 2π/n apart and run counterclockwise from the positive x axis. With n=12,
            // quadrant is 3, so spokes 0, 3, 6 and 9 carry the labels. With n=0 the loop does not
            // run.
            int quadrant = nrRadialLines / 4;

            for (int i = 0; i < nrRadialLines; i++)
            {
                Point pt = Origin;
                int dx = (int)(r * Math.Cos(delta * i));
                // Sine is negated because screen y grows downward, so 90 degrees points up.
                int dy = (int)(-r * Math.Sin(delta * i));

                pt.X += dx;
                pt.Y += dy;

                gfx.DrawLine(pen, Origin, pt);

                if (i == 0)
                {
                    gfx.DrawString(Degrees0, font, brush, LabelRectangleRight, stringFormat);
                }
                else if (i == quadrant)
                {
                    gfx.DrawString(Degrees90, font, brush, LabelRectangleTop, stringFormat);
                }
                else if (i == 2 * quadrant)
                {
                    gfx.DrawString(Degrees180, font, brush, LabelRectangleLeft, stringFormat);
                }
                else if (i == 3 * quadrant)
                {
                    gfx.DrawString(Degrees270, font, brush, LabelRectangleBottom, stringFormat);
                }
            }
        }

        /// <summary>
        /// Draws the title centred in TitleRectangle; it is skipped when there are no
        /// ResourceSettings.
        /// </summary>
        protected void DrawTitle(Graphics gfx)
        {
            ResourceManager resourceManager = graphManager.GridManager.GetResourceManager();
            ResourceSettings resource = graphManager.GridManager.Manager.ResourceSettings;

            if (resource == null)
            {
                return;
            }

            var font = resource.fontAxis;
            var brush = resourceManager.ManagedBrush(circleAndTitleColor);

            gfx.DrawString(graphManager.Title, font, brush, TitleRectangle, titleFormat);
        }

        /// <summary>
        /// Draws a line from A to B with an arrowhead cap at B. The style is set on a clone of the
        /// managed pen, so the managed pen itself is not changed. Any exception is logged and not
        /// rethrown.
        /// </summary>
        public static void DrawArrow(Graphics gfx, ResourceManager resourceManager, GraphGroupDisplaySettings graphGroupDisplaySettings,
            PointF A, PointF B, Color color, bool bFill, System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            try
            {
                if( A == B)
                {
                    // drawing a line with identical end points leads to an exception
                    return;
                }

                float arrowSize = graphGroupDisplaySettings.ArrowSize;
                int penWidth = graphGroupDisplaySettings.PenWidth;


                gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                var resource = resourceManager.ManagedSpecialPen(color, penWidth);

                resource = resource.Clone() as Pen;
                DashStyle dash = resource.DashStyle;

                // correction of arrow size for penWidth
                arrowSize /= penWidth;

                GraphicsPath linePath = new GraphicsPath();

                // Cap geometry is in pen-width units, hence the division above. ArrowSize 12 with
                // pen width 2 gives 6, so a filled head is 3+0.5=3.5 wide on each side and 7 long.
                float lineInset = 0.5f * arrowSize + (bFill ? 1f / penWidth : 0f);
                float dy = 2 * lineInset;
                // The path is a triangle with its tip at (0, extra) and its base at -dy; outline
                // heads are moved back by one unit.
                float extra = bFill ? 0.0f : -1f;
                PointF[] points = new PointF[] 
                {
                    new PointF(0, -dy + extra), 
                    new PointF(lineInset, -dy + extra), 
                    new PointF(lineInset, -dy + extra), 
                    new PointF(0 , 0 + extra),
                    new PointF(0, 0 + extra), 
                    new PointF(-lineInset, -dy + extra), 
                    new PointF(-lineInset, -dy + extra), 
                    new PointF(0, -dy + extra)
                };

                linePath.AddLines(points);

                CustomLineCap arrow;

                // A filled head uses the path as fill, an outline head uses it as stroke.
                if (bFill)
                {
                    // the inset was created to display the complete arrow without shifting the start point of the line
                    arrow = new CustomLineCap(linePath, null);
                }
                else
                {
                    arrow = new CustomLineCap(null, linePath);
                }

                // Pulls the line end back under the head: 6 units in the example, or 6.5 for an
                // outline head.
                arrow.BaseInset = arrowSize + (bFill ? 0 : 0.5f);
                arrow.StrokeJoin = LineJoin.Miter;

                resource.DashStyle = dashStyle;

                resource.CustomEndCap = arrow;

                gfx.DrawLine(resource, A, B);

                resource.Dispose();
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error while drawing phasor arrow", ex);
            }
        }

        /// <summary>
        /// Pixel length of a value: Radius times value over maxVal. Radius 106, max 200 and value
        /// 50 give 26.5; maxVal 0 gives infinity or NaN.
        /// </summary>
        protected double GetPixelRatio(double maxVal, double percentageOfMaxVal)
        {
            return Radius * percentageOfMaxVal / maxVal;
        }

        /// <summary>
        /// Skips painting while the grid manager refreshes. Otherwise it draws the grid, the
        /// content and then the title, so the title ends up on top, or a not-supported message over
        /// the client area. The previous smoothing mode is restored afterwards.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (graphManager.GridManager.Refreshing)
            {
                return;

            }
            try
            {
                SmoothingMode oldSmoothingMode = e.Graphics.SmoothingMode;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                if (IsSupported)
                {
                    DrawCoordinateSystem(e.Graphics);
                    DrawContent(e.Graphics);
                    DrawTitle(e.Graphics);
                }
                else
                {
                    DrawMessage(e.Graphics, ClientRectangle, PhasorDiagram.Properties.Resources.VisualizationNotSupported);
                }

                e.Graphics.SmoothingMode = oldSmoothingMode;
            }
            catch (Exception)
            {
                throw;
            }

            base.OnPaint(e);
        }
    }
}
