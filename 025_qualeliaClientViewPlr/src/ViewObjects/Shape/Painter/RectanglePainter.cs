/*
 * Paints rectangle shapes with optional rounded corners. A grade rectangle is taken from the
 * border-corrected rectangle and filled only when it has both width and height. The outline
 * follows the full rounded path when LineWidth is above 0. Outwards grading fills a smaller
 * rounded rectangle with a brush sized to it. Otherwise the full rounded shape is filled under a
 * clip to the grade rectangle, which gives a straight cut-off edge. GetRegion returns null.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter
{
    public class RectanglePainter : Painter
    {
        public void Paint(Graphics graphics, ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            Rectangle drawingRectangle = shape.CreateBorderCorrectedRectangle(targetRectangle);
            Rectangle filledRectangle = shape.GetGradeFilledRectangle(drawingRectangle);
            using (GraphicsPath backgroundPath = CreateCornerRoundedPath(drawingRectangle, shape.CornerRadius))
            using (Pen linePen = shape.CreatePen())
            {
                // A zero width or height skips the fill, but the outline is still drawn.
                if (filledRectangle.Width != 0 && filledRectangle.Height != 0)
                {
                    if (shape.FillGradeDirection == FillGradeDirection.Outwards)
                    {
                        using (GraphicsPath fillPath = CreateCornerRoundedPath(filledRectangle, shape.CornerRadius))
                        using (Brush fillBrush = shape.CreateBrushForRectangle(filledRectangle, 0))
                        {
                            graphics.FillPath(fillBrush, fillPath);
                        }
                    }
                    else
                    {
                        // The graphics state is saved and restored so the clip does not reach the
                        // outline.
                        GraphicsState state = graphics.Save();
                        graphics.SetClip(filledRectangle);
                        using (Brush fillBrush = shape.CreateBrushForRectangle(drawingRectangle, 0))
                        {
                            graphics.FillPath(fillBrush, backgroundPath);
                        }

                        graphics.Restore(state);
                    }
                }

                if (shape.LineWidth > 0)
                {
                    graphics.DrawPath(linePen, backgroundPath);
                }
            }
        }

        /// <summary>
        /// The radius is clamped to the shorter side and used as each arc's bounding box, i.e. the
        /// corner ellipse's diameter. A 40x20 rectangle with radius 30 gets 20x20 arcs. A radius of
        /// 1 or less gives square corners.
        /// </summary>
        private static GraphicsPath CreateCornerRoundedPath(Rectangle rectangle, int cornerRadius)
        {
            cornerRadius = System.Math.Min(cornerRadius, System.Math.Min(rectangle.Width, rectangle.Height));
            GraphicsPath path = new GraphicsPath();
            if (cornerRadius > 1)
            {
                // The arcs go clockwise from top-left (180°), top-right (270°), bottom-right (0°)
                // to bottom-left (90°). The path joins them with straight segments, and
                // CloseAllFigures adds the last side.
                path.AddArc(rectangle.X, rectangle.Y, cornerRadius, cornerRadius, 180f, 90f);
                path.AddArc(rectangle.X + rectangle.Width - cornerRadius, rectangle.Y, cornerRadius, cornerRadius, 270f, 90f);
                path.AddArc(rectangle.X + rectangle.Width - cornerRadius, rectangle.Y + rectangle.Height - cornerRadius, cornerRadius, cornerRadius, 0f, 90f);
                path.AddArc(rectangle.X, rectangle.Y + rectangle.Height - cornerRadius, cornerRadius, cornerRadius, 90f, 90f);
                path.CloseAllFigures();
            }
            else
            {
                path.AddLines(new[]
                    {
                        new Point(rectangle.X, rectangle.Y),
                        new Point(rectangle.Right, rectangle.Y),
                        new Point(rectangle.Right, rectangle.Bottom),
                        new Point(rectangle.X, rectangle.Bottom)
                    });
                path.CloseAllFigures();
            }

            return path;
        }

        public Region GetRegion(ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            return null;
        }
    }
}
