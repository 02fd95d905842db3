/*
 * Paints polygon shapes from unit-square control points. The polygon is rotated by Rotation
 * degrees about its centre and scaled onto the target rectangle. Outwards grading fills a copy
 * shrunk by FillGrade about the centre, clipped to the grade rectangle. Otherwise the whole
 * polygon is filled, clipped to the grade rectangle turned with the shape, so the partial fill
 * follows the rotation. GetRegion gives the same polygon inflated by half the line width plus one
 * pixel; with no control points, nothing is painted and the region is empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using qualelia.Client.View.Plr.QualeliaMath;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;
using qualelia.Client.View.Plr.ViewObjects.Shape.Painter.Internal;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter
{
    public class PolygonPainter : Painter
    {
        public void Paint(Graphics graphics, ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            if (shape.ControlPoints.Count == 0)
            {
                return;
            }

            Polygon polygon = CreatePolygonFromControlPoints(shape.ControlPoints);
            Rectangle drawingRectangle = shape.CreateBorderCorrectedRectangle(targetRectangle);

            // Degrees become radians, so 90 gives π/2. The path is scaled onto targetRectangle,
            // while the brush and clip use the border-corrected rectangle.
            using (GraphicsPath path = polygon.Rotate(2 * System.Math.PI * shape.Rotation / 360).ScaleOnRectangle(targetRectangle).GetPath())
            using (Brush fillBrush = shape.CreateBrushForRectangle(drawingRectangle, shape.Rotation))
            using (Pen linePen = shape.CreatePen())
            {
                if (shape.FillGradeDirection == FillGradeDirection.Outwards)
                {
                    using (GraphicsPath gradedPath = polygon.Rotate((2 * System.Math.PI * shape.Rotation) / 360).Scale(shape.FillGrade).ScaleOnRectangle(targetRectangle).GetPath())
                    {
                        GraphicsState state = graphics.Save();
                        graphics.SetClip(shape.GetGradeFilledRectangle(drawingRectangle));
                        graphics.FillPath(fillBrush, gradedPath);
                        graphics.Restore(state);
                    }
                }
                else
                {
                    GraphicsState state = graphics.Save();
                    Rectangle clippingRectangle = shape.GetGradeFilledRectangle(drawingRectangle);
                    // Integer division truncates the centre: width 101 at X=0 gives 50.
                    PointF rotationCenter = new PointF(drawingRectangle.X + drawingRectangle.Width / 2, drawingRectangle.Y + drawingRectangle.Height / 2);

                    // The clip region is rotated about the centre by the same number of degrees,
                    // which Matrix.RotateAt takes directly.
                    Region clippingRegion = new Region(clippingRectangle);
                    if (shape.Rotation != 0.0)
                    {
                        Matrix matrix = new Matrix();
                        matrix.RotateAt(shape.Rotation, rotationCenter);
                        clippingRegion.Transform(matrix);
                    }

                    graphics.Clip = clippingRegion;
                    graphics.FillPath(fillBrush, path);
                    graphics.Restore(state);
                }

                if (shape.LineWidth > 0)
                {
                    graphics.DrawPath(linePen, path);
                }
            }
        }

        public Region GetRegion(ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            // LineWidth 5 gives 5/2+1 = 3 pixels of inflation.
            int moveAmount = shape.LineWidth / 2 + 1;
            if (shape.ControlPoints.Count == 0)
            {
                return new Region(Rectangle.Empty);
            }
            return new Region(CreatePolygonFromControlPoints(shape.ControlPoints).Rotate((2 * System.Math.PI * shape.Rotation) / 360).ScaleOnRectangle(targetRectangle).Inflate(moveAmount).GetPath());
        }

        private Polygon CreatePolygonFromControlPoints(List<PointF> points)
        {
            return new Polygon(points.Select(point => new Vector(point.X, point.Y)).ToList());
        }
    }
}
