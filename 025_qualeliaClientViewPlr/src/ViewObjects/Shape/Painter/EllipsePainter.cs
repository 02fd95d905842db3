/*
 * Paints an ellipse shape inside the border-corrected rectangle: the fill first, then the outline
 * when LineWidth is above 0. For Outwards grading, the ellipse is drawn into the smaller
 * grade-filled rectangle. Otherwise the full ellipse is filled but clipped to that rectangle, so
 * only part of it shows. GetRegion returns an ellipse region slightly larger than the target.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter
{
    public class EllipsePainter : Painter
    {
        public void Paint(Graphics graphics, ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            Rectangle drawingRectangle = shape.CreateBorderCorrectedRectangle(targetRectangle);
            using (Brush fillBrush = shape.CreateBrushForRectangle(drawingRectangle, 0))
            using (Pen linePen = shape.CreatePen())
            {
                if (shape.FillGradeDirection == FillGradeDirection.Outwards)
                {
                    graphics.FillEllipse(fillBrush, shape.GetGradeFilledRectangle(drawingRectangle));
                }
                else
                {
                    // The graphics state is saved and restored so the clip does not affect the
                    // outline or later drawing.
                    GraphicsState state = graphics.Save();
                    graphics.SetClip(shape.GetGradeFilledRectangle(drawingRectangle));
                    graphics.FillEllipse(fillBrush, drawingRectangle);
                    graphics.Restore(state);
                }

                if (shape.LineWidth > 0)
                {
                    graphics.DrawEllipse(linePen, drawingRectangle);
                }
            }
        }

        public Region GetRegion(ShapeDescription.ShapeDescription shape, Rectangle targetRectangle)
        {
            GraphicsPath path = new GraphicsPath();
            // Shifted one pixel up and left and one pixel larger; target (10,10,50,30) becomes
            // (9,9,51,31).
            Rectangle rect = new Rectangle(targetRectangle.X - 1, targetRectangle.Y - 1, targetRectangle.Width + 1, targetRectangle.Height + 1);
            path.AddEllipse(rect);
            return new Region(path);
        }
    }
}
