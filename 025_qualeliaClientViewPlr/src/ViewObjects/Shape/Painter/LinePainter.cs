/*
 * Draws line shapes. With two or more control points, it draws a polyline through them, mapped
 * from unit coordinates into the target rectangle. With fewer, it draws one straight line through
 * the middle of the rectangle along its longer side. Nothing is drawn when LineWidth is below 1,
 * and GetRegion returns null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter
{
    public class LinePainter : Painter
    {
        public void Paint(Graphics graphics, ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            if (shape.LineWidth < 1)
            {
                return;
            }

            using (Pen linePen = shape.CreatePen())
            {
                if (shape.ControlPoints.Count >= 2)
                {
                    List<Point> linePoints = new List<Point>();
                    foreach (PointF controlPoint in shape.ControlPoints)
                    {
                        // Target (0,0,200,100) maps the control point (0.25,0.5) to (50,50); the
                        // int casts truncate.
                        linePoints.Add(new Point(targetRectangle.X + (int) (controlPoint.X * targetRectangle.Width), targetRectangle.Y + (int) (controlPoint.Y * targetRectangle.Height)));
                    }

                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddLines(linePoints.ToArray());
                        graphics.DrawPath(linePen, path);
                    }
                }
                else
                {
                    // If Width > Height the line is horizontal through the vertical middle;
                    // otherwise, including squares, it is vertical. For (0,0,100,40) it runs from
                    // (0,20) to (100,20).
                    Point p1 = targetRectangle.Width > targetRectangle.Height ? new Point(targetRectangle.X, targetRectangle.Top + targetRectangle.Height / 2) : new Point(targetRectangle.X + targetRectangle.Width / 2, targetRectangle.Top);
                    Point p2 = targetRectangle.Width > targetRectangle.Height ? new Point(targetRectangle.X + targetRectangle.Width, targetRectangle.Top + targetRectangle.Height / 2) : new Point(targetRectangle.X + targetRectangle.Width / 2, targetRectangle.Top + targetRectangle.Height);
                    graphics.DrawLine(linePen, p1, p2);
                }
            }
        }

        public Region GetRegion(ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            return null;
        }
    }
}
