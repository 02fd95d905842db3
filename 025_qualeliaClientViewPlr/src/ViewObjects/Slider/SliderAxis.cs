/*
 * Draws a numeric scale along one side of a slider. CalculateTicks picks a round step for the
 * range Minimum..Maximum and stores each tick's value and its pixel offset, taken from the owning
 * SliderView's layout. FormatTicks turns the values into trimmed labels in standard or scientific
 * notation. PaintAxis then draws the tick lines and those labels that fit without overlapping.
 * Painting only reads the stored list, so ticks must be rebuilt through RefreshAxis or UpdateTicks
 * whenever the range or the layout changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    public class SliderAxis
    {
        /// <summary>
        /// One scale mark: its pixel offset along the slider, its value, and its label, which stays
        /// null until FormatTicks runs.
        /// </summary>
        internal class SliderTick
        {
            public int PixelPositionRelativeToZero;
            public float Value;
            public string Text;

            public SliderTick(int pixelPosition, float value)
            {
                this.PixelPositionRelativeToZero = pixelPosition;
                this.Value = value;
            }
        }

        /// <summary>
        /// Captured once, from the culture of the thread that first uses this class. The formatters
        /// compare its decimal separator with text from ToString, which uses the calling thread's
        /// culture.
        /// </summary>
        static NumberFormatInfo nfi = Thread.CurrentThread.CurrentCulture.NumberFormat;
        /// <summary>
        /// Chooses the layout rectangle this axis draws into and the direction of its tick lines:
        /// up or left from the slider when true, down or right when false.
        /// </summary>
        bool bTopLeft;
        List<SliderTick> ticks;
        double tick;
        SliderView slider;

        public SliderAxis(SliderView slider, bool bTopLeft)
        {
            this.slider = slider;
            this.bTopLeft = bTopLeft;
            this.ticks = new List<SliderTick>();
        }

        public bool TopLeft
        {
            set
            {
                bTopLeft = value;
            }
            get
            {
                return bTopLeft;
            }
        }

        public bool Horizontal
        {
            get
            {
                return this.slider.Orientation == Orientation.Horizontal;
            }
        }

        /// <summary>
        /// An axis whose rectangle has zero area is skipped by SliderControl when painting.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (TopLeft)
                    return this.slider.Layout.TopLeftRectangle.Width * this.slider.Layout.TopLeftRectangle.Height > 0;
                return this.slider.Layout.BottomRightRectangle.Width * this.slider.Layout.BottomRightRectangle.Height > 0;
            }
        }

        public Rectangle Rectangle
        {
            get
            {
                if (TopLeft)
                    return this.slider.Layout.TopLeftRectangle;
                return this.slider.Layout.BottomRightRectangle;
            }
        }

        public Font AxisFont
        {
            get
            {
                return new Font("Arial", 8);
            }
        }

        public Pen TickPen
        {
            get
            {
                return new Pen(Color.DarkSlateGray, 1f);
            }
        }

        public int TickLineSize
        {
            get
            {
                return 4;
            }
        }

        public void PaintAxis(SliderLayout sliderLayout, Graphics g)
        {
            PointF range = new PointF();

            Rectangle bounds = this.TopLeft ? sliderLayout.TopLeftRectangle : sliderLayout.BottomRightRectangle;

            List<PointF> drawnAreas = new List<PointF>();

            // On a horizontal slider the axis runs along x from bounds.Left to bounds.Right; on a
            // vertical one it runs along y from bounds.Top to bounds.Bottom.
            int left = Horizontal ? bounds.Left : bounds.Top;
            int right = Horizontal ? bounds.Right : bounds.Bottom;

            Font font = this.AxisFont;
            Pen pen = this.TickPen;

            // paint ticks
            int letterHeight = (int)Math.Ceiling(g.MeasureString("[", this.AxisFont).Height);  // try to estimate matches for the average
            // Tick lines start at the edge that faces the slider. For the top-left axis that is
            // its bottom or right edge; for the other axis it is its top or left edge.
            int pxLineStart = Horizontal ? TopLeft ? bounds.Bottom - 1 : bounds.Top : TopLeft ? bounds.Right - 1 : bounds.Left;
            int pxLineSize = this.TickLineSize;

            // All labels are dropped when a tick line plus a label does not fit across the
            // rectangle. Tick lines are also shortened to the available depth.
            bool bDrawText = true;
            if (Horizontal)
            {
                if (letterHeight + pxLineSize > bounds.Height)
                    bDrawText = false;
                if (pxLineSize > bounds.Height)
                    pxLineSize = bounds.Height;
            }
            else
            {
                if ((int)GetLargestTicktext(g) + pxLineSize > bounds.Width)
                    bDrawText = false;
                if (pxLineSize > bounds.Width)
                    pxLineSize = bounds.Width;
            }

            foreach (SliderTick t in ticks)
            {
                if (t.Text == null)
                    continue;
                var fSize = g.MeasureString(t.Text, AxisFont);
                if (Horizontal)
                {
                    // The label span is centred on the tick, then clamped into left..right.
                    // Example: with left 0, a tick at 3 and a label 20 px wide, the span becomes
                    // 0..20 instead of -7..13.
                    range.X = Math.Min(right - fSize.Width, Math.Max(left, t.PixelPositionRelativeToZero - fSize.Width / 2));
                    range.Y = range.X + fSize.Width;
                }
                else
                {
                    range.X = Math.Min(right - letterHeight, Math.Max(left, t.PixelPositionRelativeToZero - letterHeight / 2));
                    range.Y = range.X + letterHeight;
                }

                // A label is drawn only if its span does not intersect any span drawn earlier.
                // Otherwise only the tick line is drawn, which is signalled by passing a text size
                // of zero.
                int index = drawnAreas.FindIndex(rg => (rg.X < range.Y) && (rg.Y > range.X));
                if (bDrawText && index < 0)
                {
                    if (Horizontal)
                        PaintTickHorizontally(g, t, font, pen, pxLineStart, pxLineSize, left, right, fSize.Width, letterHeight);
                    else
                        PaintTickVertically(g, t, font, pen, pxLineStart, pxLineSize, left, right, fSize.Width, letterHeight);

                    drawnAreas.Add(range);
                }
                else if (Horizontal)
                    PaintTickHorizontally(g, t, font, pen, pxLineStart, pxLineSize, left, right, 0.0f, 0);
                else
                    PaintTickVertically(g, t, font, pen, pxLineStart, pxLineSize, left, right, 0.0f, 0);
            }
        }

        void PaintTickHorizontally(Graphics g, SliderTick t, Font f, Pen p, int pxLineStart, int pxLineSize, int pxMin, int pxMax, float pxTextWidth, float pxTextHeight)
        {
            // horizontal axis
            int pos = t.PixelPositionRelativeToZero;
            int pxLineEnd = TopLeft ? pxLineStart - pxLineSize : pxLineStart + pxLineSize;
            g.DrawLine(p, new Point(pos, pxLineStart), new Point(pos, pxLineEnd));
            // A width of zero means the label was suppressed, so only the line is drawn.
            if (pxTextWidth <= 0)
                return;

            // paint tick (horizontal)
            float pxTextY = TopLeft ? pxLineEnd - pxTextHeight : pxLineEnd;

            // paint text
            float pxTextX = pos - pxTextWidth / 2;
            if (pxTextX < pxMin)
                pxTextX = pxMin;
            else if (pxTextX + pxTextWidth > pxMax)
                pxTextX = pxMax - pxTextWidth;

            g.DrawString(t.Text, f, new SolidBrush(Color.Black), pxTextX, pxTextY);
        }

        void PaintTickVertically(Graphics g, SliderTick t, Font f, Pen p, int pxLineStart, int pxLineSize, int pxMin, int pxMax, float pxTextWidth, float pxTextHeight)
        {
            // vertical axis
            int pos = pxMax - t.PixelPositionRelativeToZero;
            int pxLineEnd = TopLeft ? pxLineStart - pxLineSize : pxLineStart + pxLineSize;
            g.DrawLine(p, new Point(pxLineStart, pos), new Point(pxLineEnd, pos));
            if (pxTextWidth <= 0)
                return;

            // paint tick (vertical)
            float pxTextX = TopLeft ? pxLineEnd - pxTextWidth : pxLineEnd;

            // paint text rect
            float pxTextY = pos - pxTextHeight / 2;
            if (pxTextY < pxMin)
                pxTextY = pxMin;
            else if (pxTextY + pxTextHeight > pxMax)
                pxTextY = pxMax - pxTextHeight;

            g.DrawString(t.Text, f, new SolidBrush(Color.Black), pxTextX, pxTextY);
        }

        /// <summary>
        /// Widest label in pixels. It decides whether the labels of a vertical axis fit beside
        /// their tick lines.
        /// </summary>
        float GetLargestTicktext(Graphics g)
        {
            float width = 0.0f;

            Font font = this.AxisFont;

            foreach (SliderTick t in ticks)
                if (!string.IsNullOrEmpty(t.Text))
                    width = Math.Max(g.MeasureString(t.Text, font).Width, width);

            return (width);

        }

        #region Public Methods

        public void RefreshAxis()
        {
            CalculateTicks();
            FormatTicks();
        }

        /// <summary>
        /// The step is the power of ten of the range, scaled down by its leading factor n. Range
        /// 0..100: log is 2 and n is 1, so the step is 100 × 0.1 = 10, giving 11 ticks at 0, 10,
        /// ..., 100. A range of 3 gives a step of 0.5; a range of 7 keeps a step of 1.
        /// </summary>
        public void CalculateTicks()
        {
            ticks.Clear();
            tick = -1d;
            double diff = (slider.Maximum - slider.Minimum);

            int log = (int)Math.Floor(Math.Log10(diff));
            double n = diff / Math.Pow(10, log);

            tick = diff / n;
            if (n <= 1.25)
                tick *= 0.1;
            else if (n < 2.5)
                tick *= 0.25f;
            else if (n < 6)
                tick *= 0.5f;

            // The first tick is the smallest multiple of the step that is not below Minimum, e.g.
            // Minimum 3 with step 10 starts at 10.
            double dValue = tick * Math.Ceiling(slider.Minimum / tick);

            while (dValue <= slider.Maximum)
            {
                // The tick's fraction of the range is converted to pixels by the current layout,
                // which is why ticks must be recomputed after any layout change.
                float p = (float)((dValue - slider.Minimum) / diff);
                int xLong = (int)slider.Layout.GetLongSizePixel(p);
                ticks.Add(new SliderTick(xLong, (float)dValue));
                dValue += tick;
            }
        }

        #endregion
        #region Tick Calculation and Formatting

        public void FormatTicks()
        {
            bool scientific;
            switch (Notation.Auto)
            {
                case Notation.Standard: scientific = false; break;
                case Notation.Scientific: scientific = true; break;
                default:
                    // Scientific notation is chosen when either bound's magnitude exceeds 100000
                    // or when the range is smaller than 0.0001.
                    scientific = Math.Abs(slider.Minimum) > 100000 || Math.Abs(slider.Maximum) > 100000 || (slider.Maximum - slider.Minimum) < 0.0001;
                    break;
            }

            int nDecimalDigits;
            if (scientific)
            {
                double maxAbs = Math.Max(Math.Abs(slider.Minimum), Math.Abs(slider.Maximum));
                // Digits are counted relative to the largest magnitude. For a range of 0..1000000
                // the step is 100000, the ratio 0.1 gives one digit, and 500000 becomes 5e+5.
                nDecimalDigits = -(int)Math.Floor(Math.Log10(tick / maxAbs));
            }
            else
            {
                // Uses one digit more than the step's order needs. A step of 10 gives 0 digits; a
                // step of 0.5 gives 2, so 0.5 prints as "0.50" and is trimmed to "0.5".
                nDecimalDigits = -(int)Math.Floor(Math.Log10(tick)) + 1;
            }
            // Steps of 100 or more produce a negative count, which is raised to 0 here.
            nDecimalDigits = Math.Max(0, nDecimalDigits);

            foreach (SliderTick t in ticks)
            {
                t.Text = scientific ? FormatScientific(t.Value, nDecimalDigits) : FormatStandard(t.Value, nDecimalDigits);
            }
        }

        public static string FormatStandard(double value, int precision)
        {
            // Trailing zeros are trimmed only when a decimal separator is present, so integers
            // such as "10" keep their zeros. A trailing separator is then removed as well, e.g.
            // "1.500" becomes "1.5" and "2.000" becomes "2".
            string s = value.ToString("f" + precision);
            if (!s.Contains(nfi.NumberDecimalSeparator))
                return s;

            s = s.TrimEnd('0');
            if (s.EndsWith(nfi.NumberDecimalSeparator))
                s = s.Remove(s.Length - 1);
            return s;
        }

        public static string FormatScientific(double value, int precision)
        {
            // The "e" format gives a mantissa, a lowercase e, a sign and a zero-padded exponent,
            // e.g. "5.0e+005", which this method shortens to "5e+5". An exponent made only of
            // zeros becomes "0".
            string s = value.ToString("e" + precision);
            int eIndex = s.IndexOf('e');

            // mantisse
            string m = s.Substring(0, eIndex).TrimEnd('0');
            if (m.EndsWith(nfi.NumberDecimalSeparator))
                m = m.Remove(m.Length - 1);

            // exponent
            string e_sign = s.Substring(eIndex + 1, 1);
            string e_rest = s.Substring(eIndex + 2).TrimStart('0');

            // compose final string
            return m + "e" + e_sign + (string.IsNullOrEmpty(e_rest) ? "0" : e_rest);
        }

        public void UpdateTicks()
        {
            CalculateTicks();
            FormatTicks();
        }

        #endregion
    }
}
