/*
 * Lays out and paints a value axis that can carry a color bar. Before the base value layout
 * computes ticks, it asks the manager's color manager to refresh its color range. When the parent
 * axis is in color mode, the layout reserves a fixed extra band in its thickness. After the base
 * Paint has drawn the line, ticks and labels, it fills a 15-pixel strip inside that band with a
 * gradient sampled from the color manager. The strip is built as a 32-bit pixel buffer that backs
 * a Bitmap directly, and it is drawn rotated for horizontal axes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Basic color axis layout implementation.</summary>
    internal class AxisColorLayout : AxisValueLayout
    {
        /// <summary>
        /// Thickness reserved for the color band. The painted strip is only 15 pixels across, so
        /// the rest of the band stays as a gap between the strip and the axis line or the edge.
        /// </summary>
        private const int ColorBarWidth = 20;
        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the AxisColorLayout class.</summary>
        /// <param name="parent">Parent AxisColor.</param>
        /// <param name="align">Alignment.</param>
        /// <param name="pos">Position.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisColorLayout(AxisValue parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
          : base(parent, align, pos, flipped, notation, colorIndex)
        {
        }

        //-----------------------------------------------------------------------------
        /// <summary>Calculates the layout of this axis/cursor.</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <returns>True if new layout is required.</returns>
        public override bool DoLayout(Graphics gfx)
        {
            // always generate color ranges before ticks since ticks may rely
            // on having a valid values
            (Parent.Manager as Manager).ColorManager.UpdateColorRange();
            
            // The base computes ticks from the current scale, formats them and returns true when
            // the measured thickness changed, which asks the caller for another layout pass.
            return base.DoLayout(gfx);
        }

        /// <summary>
        /// InternalLayout adds this to the thickness it returns, and Paint shifts the axis line
        /// away from it, so the color bar gets its own room only in color mode.
        /// </summary>
        public override int GetAdditionalWidth()
        {
            if (!parent.ColorMode)
                return 0;
            return ColorBarWidth;
        }

        protected override void PaintExtra(Graphics gfx, Rectangle clientRectangle)
        {
            // Outside color mode nothing extra is drawn, which matches the zero width reserved for
            // it.
            if (!parent.ColorMode)
                return;
            Rectangle rect = clientRectangle;

            // Horizontal strips sit at the top of a BottomRight axis and near the bottom
            // otherwise. Vertical strips sit at the right of a TopLeft axis and 5 pixels from the
            // left otherwise. Each strip spans the full length of the client rectangle.
            if (align == Alignment.Horizontal)
            {
                if (pos == Position.BottomRight)
                {
                    rect = new Rectangle(new Point(rect.X, 0), new Size(rect.Width, 15));
                    PaintColorRectangle(gfx, rect, true);
                }
                else
                {
                    // Example: for a client rectangle 40 pixels tall at Y 0, the strip starts at
                    // 40-20-5=15 and covers Y 15 to 30.
                    rect = new Rectangle(new Point(rect.X, rect.Bottom - ColorBarWidth - 5),
                                         new Size(rect.Width, 15));
                    PaintColorRectangle(gfx, rect, true);
                }
            }
            else
            {
                if (pos == Position.TopLeft)
                {
                    rect = new Rectangle(new Point(rect.Right - ColorBarWidth, rect.Y),
                                         new Size(15, rect.Height));
                    PaintColorRectangle(gfx, rect, false);
                }
                else
                {
                    rect = new Rectangle(new Point(5, rect.Y),
                                         new Size(15, rect.Height));
                    PaintColorRectangle(gfx, rect, false);
                }
            }

        }


        /// <summary>
        /// Fills one color per row, taken from the color manager at a normalized position, and
        /// draws the result as a bitmap. Returns without drawing when the manager is not the
        /// concrete Manager type or when the rectangle has no area.
        /// </summary>
        private unsafe void PaintColorRectangle(Graphics gfx, Rectangle rect, bool bHorizontal) 
        {
            Manager man = Parent.Manager as Manager;
            if (man == null)
                return;
            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            // For horizontal bars, the drawing is rotated -90 degrees about the rectangle corner
            // and shifted by ColorBarWidth, and width and height are swapped. This lets the
            // gradient loop below always vary along bitmap rows. The saved transform is restored
            // at the end.
            Matrix originalMatrix = null;
            if (bHorizontal)
            {
                originalMatrix = gfx.Transform;
                gfx.TranslateTransform(rect.Location.X, rect.Location.Y);
                gfx.RotateTransform(-90);
                gfx.TranslateTransform(-rect.Location.X, -rect.Location.Y);
                gfx.TranslateTransform(-ColorBarWidth, 0);

                rect = new Rectangle(rect.Location, new Size(rect.Height, rect.Width));
            }

            // create integer array
            Int32[] int32 = new Int32[rect.Width * rect.Height];
            // The array is pinned while the Bitmap uses its memory directly, and the Bitmap is
            // disposed inside the fixed block, so it never outlives the pin. The stride is Width*4
            // bytes, one Int32 per pixel in premultiplied ARGB.
            fixed (Int32* bp = &int32[0])
            {
                Int32* b = bp;
                // This is the normalization divisor: each row samples (row+0.99)/(Height-1).
                // Example: with Height 101, r is 100, so row 0 samples 0.0099 and row 100 samples
                // 1.0099.
                double r = rect.Height - 1;
                // When flipped equals bHorizontal, the loop starts at the last line, so the first
                // bitmap row (its top) gets the highest sample. Otherwise the top row gets the
                // lowest. For an unflipped vertical bar, this puts high values at the top.
                if (flipped == bHorizontal)
                {
                    for (int line = rect.Height - 1; line >= 0; line--)
                    {
                        int clr = man.ColorManager.GetColor((line + 0.99) / r);
                        for (int i = 0; i < rect.Width; i++)
                        {
                            *(b++) = clr;
                        }
                    }
                }
                else
                {
                    for (int line = 0; line < rect.Height; line++)
                    {
                        int clr = man.ColorManager.GetColor((line + 0.99) / r);
                        for (int i = 0; i < rect.Width; i++)
                        {
                            *(b++) = clr;
                        }
                    }
                }

                // create unsafe bitmap with pointer. No extra storage of the integers
                using (Bitmap drawBitmap = new Bitmap(rect.Width, rect.Height, rect.Width * 4, PixelFormat.Format32bppPArgb, new IntPtr(bp)))
                {
                    // draw it
                    gfx.DrawImage(drawBitmap, rect);
                }
            }
            // Restores the transform saved for horizontal bars; vertical bars never changed it.
            if (originalMatrix != null)
                gfx.Transform = originalMatrix;
        }
    }
}
