/*
 * A WinForms control that draws a scale from 0 to a maximum along its top edge, fills a bar in
 * proportion to the current value, and shows the value in bold text to the right of the bar.
 * UpdateBar computes the layout (barRect) and the gradient brush from the client size and the
 * widest number. OnPaint only reads that layout, so UpdateBar must run after any change to size,
 * maximum or overflow; OnResize and the property setters call it before repainting. With AutoMax
 * on, the value setter moves the maximum by factors of two, the bar is filled with solid green,
 * and an infinity sign replaces the maximum label.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Bar with a scale that shows a value against a maximum.
    /// </summary>
    public class IOMonitorBarPanel : Control
    {
        /// <summary>
        /// Represents the maximum value of the scale
        /// </summary>
        protected int maxValue;

        /// <summary>
        /// Represents the current value
        /// </summary>
        protected int currentValue;

        /// <summary>
        /// True if the maximum adapts to the value
        /// </summary>
        protected bool autoMax;

        /// <summary>
        /// Represents the brush to draw the bar
        /// </summary>
        protected LinearGradientBrush barBrush;

        /// <summary>
        /// Represents the rectangle of the bar
        /// </summary>
        protected Rectangle barRect;

        /// <summary>
        /// The font to use to draw text
        /// </summary>
        protected Font valueFont;

        /// <summary>
        /// The font to use to draw the infinity-sign
        /// </summary>
        protected Font infinityFont;

        /// <summary>
        /// Set by UpdateBar when the value exceeded the maximum. The value setter checks it so the
        /// layout is rebuilt once more when the value drops back into range, which narrows the text
        /// column again.
        /// </summary>
        private bool overflow;

        public IOMonitorBarPanel()
        {
            // OnPaint draws the whole surface itself into an off-screen buffer. ResizeRedraw
            // repaints everything on resize, because the scale and the bar depend on the full
            // width.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.maxValue = 128;
            this.currentValue = 0;
            this.autoMax = false;

            // The family is taken from the control's Font at construction, so later changes to
            // Font do not affect the value text.
            this.valueFont = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            this.infinityFont = new Font("Times New Roman", 11f, FontStyle.Regular);
        }

        /// <summary>
        /// Both fonts are created in the constructor and always exist here. The brush can still be
        /// null if UpdateBar never saw a non-empty size.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.barBrush != null)
                {
                    this.barBrush.Dispose();
                }
                this.valueFont.Dispose();
                this.infinityFont.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The maximum value of the components scale.
        /// </summary>
        /// <value>The max.</value>
        ///
        public int Max
        {
            get { return this.maxValue; }
            set
            {
                if (this.maxValue == value)
                {
                    return;
                }

                this.maxValue = value;
                // The layout is rebuilt before the repaint because the text column width depends
                // on the digits of the maximum.
                this.UpdateBar();
                Invalidate();
            }
        }

        /// <summary>
        /// Should the maximum value be adapted automatically to the current value.<br/>
        /// The maximum is doubled while the value reaches it and halved while the value<br/>
        /// is smaller than 25% of the scale and the maximum is above 2048.
        /// </summary>
        public bool AutoMax
        {
            get { return this.autoMax; }
            set
            {
                if (this.autoMax == value)
                {
                    return;
                }

                this.autoMax = value;
                this.IOMonitorBarPanel_Value = this.currentValue;
            }
        }

        /// <summary>
        /// The displayed current progress.
        /// </summary>
        /// <value>The value.</value>
        ///
        public int IOMonitorBarPanel_Value
        {
            get { return this.currentValue; }
            set
            {
                if (this.currentValue == value)
                {
                    return;
                }

                this.currentValue = value;

                if (this.autoMax)
                {
                    int tempMax = this.maxValue;
                    // Doubling stops only once the value is below the maximum. Example: max 128,
                    // value 300 gives 256, then 512. A maximum of 0 or below cannot grow by
                    // doubling, so it is left as it is.
                    while (this.currentValue >= this.maxValue && this.maxValue > 0)
                    {
                        this.maxValue *= 2;
                    }
                    // After doubling, the value is already below the maximum, so halving only runs
                    // when the value is under a quarter of it. Example: max 8192 and value 1000
                    // give 4096, then 2048, and halving stops because 2048 is not above 2048.
                    while (this.currentValue < 0.25 * this.maxValue && this.maxValue > 2048)
                    {
                        this.maxValue /= 2;
                    }
                    // Only a changed maximum alters the width of the text column, so the layout is
                    // not rebuilt otherwise.
                    if (tempMax != this.maxValue)
                    {
                        this.UpdateBar();
                    }
                }
                else
                    if (this.overflow || this.currentValue > this.maxValue)
                        this.UpdateBar();

                Invalidate();
            }
        }

        /// <summary>
        /// The text column is sized to fit the larger of value and maximum times ten, which is one
        /// extra digit (max 128 is measured as "1280"), plus a 10 px gap. The bar takes the
        /// remaining width and the top half of the height, and its brush fades from green through
        /// yellow at 80% to red, with alpha 225.
        /// </summary>
        protected void UpdateBar()
        {
            // With no size there is nothing to measure against, and barRect and the brush stay as
            // they were.
            if (Width == 0 || Height == 0)
                return;

            if (this.barBrush != null)
                this.barBrush.Dispose();
            this.barBrush = null;

            // The Graphics object is created only to measure the string and is disposed right
            // after.
            Graphics G = CreateGraphics();
            this.overflow = this.currentValue > this.maxValue;
            int v = (overflow == true) ? this.currentValue : this.maxValue;
            SizeF s = G.MeasureString((v * 10).ToString(), this.valueFont);

            G.Dispose();

            this.barRect = ClientRectangle;
            this.barRect.Width -= (int)(s.Width + 10);
            this.barRect.Height /= 2;

            // The brush is left null here, and OnPaint stops before drawing when barRect has no
            // width.
            if (this.barRect.Width == 0 || this.barRect.Height == 0)
                return;

            // The brush rectangle equals barRect, so the blend positions are fractions of the bar
            // width; an angle of 0 makes the gradient horizontal.
            this.barBrush = new LinearGradientBrush(this.barRect, Color.Green, Color.Red, 0f);
            ColorBlend ctrl_cb = new ColorBlend(3);
            ctrl_cb.Colors[0] = Color.FromArgb(225, Color.Green);
            ctrl_cb.Colors[1] = Color.FromArgb(225, Color.Yellow);
            ctrl_cb.Colors[2] = Color.FromArgb(225, Color.Red);
            ctrl_cb.Positions[0] = 0.0f;
            ctrl_cb.Positions[1] = 0.8f;
            ctrl_cb.Positions[2] = 1.0f;

            this.barBrush.InterpolationColors = ctrl_cb;
        }

        protected override void OnResize(EventArgs e)
        {
            this.UpdateBar();
            base.OnResize(e);
        }

        /// <summary>
        /// Paints the scale, the bar and the current value.
        /// </summary>
        /// <param name="e">Supplies the information needed for the
        /// Paint event.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the clip area is cleared, to the system control color, before the scale is
            // redrawn.
            e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);
            if (this.barRect.Width == 0)
                return;

            Pen classicPen = Pens.Black;
            Brush textBrush = Brushes.Black;
            StringFormat textStringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();

            // The width kept free at the right end of the scale for the end label. Tick numbers
            // that would reach into it are skipped; with AutoMax only half the width of the
            // infinity sign is kept.
            int textSize_RightShift;
            if (this.autoMax)
            {
                SizeF infinitySize = e.Graphics.MeasureString("∞", this.infinityFont);
                textSize_RightShift = (int)Math.Ceiling(infinitySize.Width / 2f);
            }
            else
                textSize_RightShift = (int)Math.Ceiling(e.Graphics.MeasureString(this.maxValue.ToString(), this.Font).Width);

            if (this.maxValue != 0)
            {
                int drawNumbersAfter_mod;
                // The label step is about a eighth of the maximum. It is rounded up when the
                // remainder exceeds 3, or when step+1 divides the maximum exactly. Examples: 128
                // gives 16, 100 gives 13 (remainder 4), 10 gives 2 (10 % 2 == 0). For any nonzero
                // maximum the step is at least 1.
                int drawNumbersAfter = Math.DivRem(this.maxValue, 8, out drawNumbersAfter_mod);
                if (drawNumbersAfter_mod != 0)
                {
                    if (this.maxValue % (drawNumbersAfter + 1) == 0)
                        drawNumbersAfter++;
                    else if (drawNumbersAfter_mod > 3)
                        drawNumbersAfter++;
                }

                // The step is split into the largest of 4, 3 or 2 that divides it, so minor ticks
                // fall on whole units. A prime step such as 13 gets no minor ticks.
                int numbersBeforeLine;
                if (drawNumbersAfter % 4 == 0)
                    numbersBeforeLine = 4;
                else if (drawNumbersAfter % 3 == 0)
                    numbersBeforeLine = 3;
                else if (drawNumbersAfter % 2 == 0)
                    numbersBeforeLine = 2;
                else
                    numbersBeforeLine = 1;

                // The number of value units between two adjacent ticks. It is at least 1, because
                // numbersBeforeLine always divides drawNumbersAfter.
                int unitsOnOneLine = drawNumbersAfter / numbersBeforeLine;

                float smallLineHeight = Height / 4f;
                float bigLineHeight = Height / 2f;

                e.Graphics.DrawLine(classicPen, 0, 0, this.barRect.Width, 0);

                // The pixel distance between ticks. maxUnits is the maximum divided by the tick
                // spacing, rounded up. Example: max 128 with 4 units per tick gives 32 ticks at 0,
                // 4, ... 124, with long labelled ticks at 0, 16, ... 112. The end tick is drawn
                // separately after the loop.
                float lineDist = (this.barRect.Width * unitsOnOneLine) / (float)this.maxValue;
                int maxUnits = (this.maxValue + unitsOnOneLine - 1) / unitsOnOneLine;
                for (int unit = 0; unit < maxUnits; unit++)
                {
                    float lineX = unit * lineDist;
                    if (unit % numbersBeforeLine == 0)
                    {
                        e.Graphics.DrawLine(classicPen, lineX, 0f, lineX, bigLineHeight);
                        textStringFormat.LineAlignment = StringAlignment.Near;
                        string text = (unit * unitsOnOneLine).ToString();
                        SizeF textSize = e.Graphics.MeasureString(text, this.Font);
                        float textX = lineX;
                        // A label that would stick out past the left edge is anchored at x 0
                        // instead of centered. A label that would reach the reserved right zone is
                        // skipped, but its long tick is already drawn.
                        if (textX - textSize.Width / 2f < 0f)
                        {
                            textStringFormat.Alignment = StringAlignment.Near;
                            textX = 0f;
                        }
                        else
                        {
                            if (textX + textSize.Width / 2f > this.barRect.Width - textSize_RightShift)
                                continue;
                            textStringFormat.Alignment = StringAlignment.Center;
                        }

                        e.Graphics.DrawString(text, this.Font, textBrush, textX, bigLineHeight + 2f, textStringFormat);
                    }
                    else
                        e.Graphics.DrawLine(classicPen, lineX, 0f, lineX, smallLineHeight);
                }
                e.Graphics.DrawLine(classicPen, this.barRect.Width, 0f, this.barRect.Width, bigLineHeight);
                if (this.autoMax)
                {
                    textStringFormat.LineAlignment = StringAlignment.Center;
                    // The infinity sign is centered vertically about half a text line below the
                    // long ticks.
                    e.Graphics.DrawString("∞", this.infinityFont, textBrush, this.barRect.Width, bigLineHeight + (this.Font.Height + 1) / 2, textStringFormat);
                }
                else
                {
                    textStringFormat.Alignment = StringAlignment.Far;
                    // The maximum is right-aligned so it ends exactly at the scale's end tick.
                    e.Graphics.DrawString(this.maxValue.ToString(), this.Font, textBrush, this.barRect.Width, bigLineHeight + 2f, textStringFormat);
                }
                // AutoMax fills the bar in plain green. Otherwise the gradient from UpdateBar is
                // used, which is null when the last layout had no size.
                Brush colorBar_brush = (this.autoMax) ? Brushes.Green : this.barBrush;
                if (colorBar_brush != null)
                {
                    // The fill width is value / Max times the bar width, capped at the bar width.
                    // Example: value 64, max 128 and a 200 px bar give 100 px. The fill starts at
                    // x 1 and y 2, just below the scale line.
                    float nextStep = Math.Min((float)this.currentValue / (float)this.Max * this.barRect.Width, this.barRect.Width);
                    e.Graphics.FillRectangle(colorBar_brush, 1.0f, 2.0f, nextStep - 1.0f, this.barRect.Height);
                }

            }
            else
            {
                // With a maximum of 0 there are no ticks, only both ends labelled "0". Any
                // positive value fills the whole bar.
                float bigLineHeight = Height / 2f;
                e.Graphics.DrawLine(classicPen, 0, 0, this.barRect.Width, 0);
                e.Graphics.DrawLine(classicPen, 0f, 0f, 0f, bigLineHeight);
                textStringFormat.LineAlignment = StringAlignment.Near;
                textStringFormat.Alignment = StringAlignment.Near;
                e.Graphics.DrawString("0", this.Font, textBrush, 0f, bigLineHeight + 2f, textStringFormat);
                e.Graphics.DrawLine(classicPen, this.barRect.Width, 0f, this.barRect.Width, bigLineHeight);
                textStringFormat.Alignment = StringAlignment.Far;
                e.Graphics.DrawString("0", this.Font, textBrush, this.barRect.Width, bigLineHeight + 2f, textStringFormat);
                if (this.currentValue > this.maxValue)
                {
                    e.Graphics.FillRectangle(this.barBrush, 1, 2, this.barRect.Width - 1, this.barRect.Height);
                }
            }
            textStringFormat.Alignment = StringAlignment.Center;
            textStringFormat.LineAlignment = StringAlignment.Center;
            // The value is centered in the column to the right of the bar and the 10 px gap. It is
            // green within the maximum and red above it.
            e.Graphics.DrawString(this.currentValue.ToString(), this.valueFont, (this.currentValue <= this.maxValue) ? Brushes.Green : Brushes.Red, new RectangleF(this.barRect.Width + 10, 0, Width - this.barRect.Width - 10, Height), textStringFormat);
        }
    }
}
