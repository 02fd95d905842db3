/*
 * Draws a short arc across the top of an ellipse's bounding rectangle, from its 80° point on the
 * upper right to its 100° point on the upper left. It then draws a two-line arrowhead at one end
 * of the arc. For clockwise the tip sits at the right end and points right. For any other
 * direction it sits at the left end and points left.
 */
using System;
using System.Drawing;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Helper class to paint an arrow indicating orbit direction
    /// </summary>
    class ArrowPainter
    {
        internal static void PaintArrow(Graphics gfx, OrbitDirection direction, Rectangle rectangle, Pen p)
        {
            // The arc is skipped for an empty or inverted rectangle, but the arrowhead below is
            // still drawn.
            if (rectangle.Width > 0 && rectangle.Height > 0)
                gfx.DrawArc(p, rectangle, -80, -20);


            // These are the offsets of the arc's ends from the rectangle center, and Width / 2 is
            // integer division. Example: a 200×100 rectangle at the origin gives dx ≈ 17.4 and dy
            // ≈ 49.2, so the clockwise tip lands near (117.4, 0.8).
            float dx = (float)(rectangle.Width / 2 * Math.Cos(80.0 * Math.PI / 180));
            float dy = (float)(rectangle.Height / 2 * Math.Sin(80.0 * Math.PI / 180));

            float arrowLength = 10;


            if (direction == OrbitDirection.Clockwise)
            {
                PointF p1 = new PointF(rectangle.Left + rectangle.Width / 2 + dx, rectangle.Top + rectangle.Height / 2 - dy);
                // The two head lines leave the tip 10 px long, at 40° above and 20° below the
                // horizontal, toward the arc.
                PointF p2 = new PointF(p1.X - (float)(arrowLength * Math.Cos(40.0 * Math.PI / 180)),
                    p1.Y - (float)(arrowLength * Math.Sin(40.0 * Math.PI / 180)));
                gfx.DrawLine(p, p1, p2);


                PointF p3 = new PointF(p1.X - (float)(arrowLength * Math.Cos(20.0 * Math.PI / 180)),
                   p1.Y + (float)(arrowLength * Math.Sin(20.0 * Math.PI / 180)));
                gfx.DrawLine(p, p1, p3);
            }
            else
            {
                PointF p1 = new PointF(rectangle.Left + rectangle.Width / 2 - dx, rectangle.Top + rectangle.Height / 2 - dy);
                PointF p2 = new PointF(p1.X + (float)(arrowLength * Math.Cos(40.0 * Math.PI / 180)),
                   p1.Y - (float)(arrowLength * Math.Sin(40.0 * Math.PI / 180)));
                gfx.DrawLine(p, p1, p2);


                PointF p3 = new PointF(p1.X + (float)(arrowLength * Math.Cos(20.0 * Math.PI / 180)),
                   p1.Y + (float)(arrowLength * Math.Sin(20.0 * Math.PI / 180)));
                gfx.DrawLine(p, p1, p3);
            }
        }
    }
}
