/*
 * SlaveMarker holds the layout and style of one marker line and draws it, with optional handle
 * rectangles and a boxed text label. Paint copies the layout points into the painted points, lets
 * an optional stack layer shift them, and then draws the line. PaintLabel and PointOnMarkerLine
 * read those painted points, so they depend on Paint having run for the current layout. FlipAlign
 * transposes the layout geometry in place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    public class SlaveMarker : IMarker
    {
        /// <summary>
        /// HGAP is the distance in pixels from the label edge to the point where the connector
        /// meets the marker line.
        /// </summary>
        public const int HGAP = 5;
        public const int VGAP = 2;

        public bool movable;
        public bool Bold;
        public DashStyle DashStyle;
        public int pxFreq;
        public double baseFreq;
        public double tickFreq;

        public Point p1;
        public Point p2;

        /// <summary>
        /// Copies of p1 and p2 after any shift by the stack layer; only Paint assigns them, and the
        /// label hit test reads them.
        /// </summary>
        public Point paintedP1;
        public Point paintedP2;

        /// <summary>
        /// Paint fills these rectangles, as handles, only when movable is true.
        /// </summary>
        public Rectangle r1;
        public Rectangle r2;

        public int CenterPixel;

        public bool showText;
        public bool gapLeft;
        public string text;
        public Rectangle rText;

        public Guid Id;

        public MarkerHarmonicsMode Mode;

        public Color Color;

        public bool Collapsed;

        public int HarmonicMultiplier;
        public int OffsetFactor;

        public SlaveMarker(Guid id, bool movable, bool showText, bool collapsed)
        {
            // Both frequencies start as NaN, so any arithmetic on them yields NaN until a caller
            // assigns them.
            this.baseFreq = double.NaN;
            this.tickFreq = double.NaN;
            this.movable = movable;
            this.showText = showText;
            this.Id = id;
            this.Mode = MarkerHarmonicsMode.Both;
            this.Collapsed = collapsed;
        }

        public void FlipAlign()
        {
            // Swaps X and Y of both points and both rectangles, including width and height, so a
            // second call restores the original geometry; the painted points and rText are not
            // touched.
            p1 = new Point(p1.Y, p1.X);
            p2 = new Point(p2.Y, p2.X);
            r1 = new Rectangle(r1.Y, r1.X, r1.Height, r1.Width);
            r2 = new Rectangle(r2.Y, r2.X, r2.Height, r2.Width);
        }

        public void Paint(Graphics gfx, Brush brush, Pen pen, MarkerTriangleStackLayer markerStackLayer, out int pixelShift)
        {
            if (movable)
            {
                gfx.FillRectangle(brush, r1);
                gfx.FillRectangle(brush, r2);
            }

            // The layout points are copied first so the stack layer can shift only the drawn
            // copies while p1 and p2 stay unchanged.
            paintedP1 = p1;
            paintedP2 = p2;
            if (markerStackLayer != null && (HarmonicMultiplier >= -1 || HarmonicMultiplier <= 1))
            {
                markerStackLayer.ChangeMarkerPoints(this, 
                    ref paintedP1, ref paintedP2, 
                    out pixelShift);
            }
            else
            {
                // Without a stack layer the line is drawn at the layout points and no shift is
                // reported.
                pixelShift = 0;
            }

            gfx.DrawLine(pen, paintedP1, paintedP2);
        }

        public void PaintLabel(Graphics gfx, Brush textBrush, Brush backBrush, Pen forePen, Font font,
            bool gfxTranslated)
        {
            if (showText)
            {
                Rectangle xr;
                if (gfxTranslated)
                {
                    // For a translated Graphics the label is placed at the origin with its width
                    // and height exchanged.
                    xr = new Rectangle(0, 0, rText.Height, rText.Width);
                }
                else
                {
                    xr = rText;
                }

                int my = xr.Y + xr.Height / 2;

                Point mp;
                // The connector point lies HGAP pixels inside the label edge that faces the line,
                // at mid-height; if that height is outside the painted line's vertical span,
                // nothing is drawn.
                if (gapLeft)
                {
                    mp = new Point(xr.Left + HGAP, my);
                    if (PointOnMarkerLine(mp))
                    {
                        gfx.DrawLine(forePen, new Point(xr.Left, my + 3), mp);
                    }
                    else
                        return;
                }
                else
                {
                    mp = new Point(xr.Right - HGAP, my);
                    if (PointOnMarkerLine(mp))
                    {
                        gfx.DrawLine(forePen, mp, new Point(xr.Right, my + 3));
                    }
                    else
                        return;
                }

                // Example: rText (10,20,50,16) with gapLeft gives my = 28 and mp = (15,28); the
                // box then becomes (15,20,45,16), which leaves the 5-pixel gap on the connector
                // side.
                xr.Width -= 5;
                xr.X = xr.X + (gapLeft ? 5 : 0);

                gfx.FillRectangle(backBrush, xr);
                gfx.DrawString(text, font, textBrush, xr.Location);

                gfx.DrawRectangle(forePen, xr);
            }
        }

        public Color GetColor()
        {
            return Color;
        }

        public Point GetP1()
        {
            return p1;
        }

        public Point GetP2()
        {
            return p2;
        }

        public bool PointOnMarkerLine(Point point)
        {
            // Only the vertical span between the painted end points is tested, in either order; X
            // is ignored.
            if (paintedP1.Y < paintedP2.Y)
            {
                return point.Y >= paintedP1.Y && point.Y <= paintedP2.Y;
            }
            else
            {
                return point.Y >= paintedP2.Y && point.Y <= paintedP1.Y;
            }
        }

        public Guid GetGuid()
        {
            return Id;
        }

        public double GetHarmonicMultiplier()
        {
            return HarmonicMultiplier;
        }

        public double GetOffsetFactor()
        {
            return OffsetFactor;
        }
    }
}
