/*
 * A custom-painted horizontal meter that draws a tick scale along the top, a bar whose length is
 * the current value as a share of a maximum, and the value itself as text on the right. Resizing
 * or setting MaxValue rebuilds the bar area and its green-to-red gradient brush. Setting Value
 * only repaints. With auto scale on, the maximum is doubled or halved to fit the value, the bar is
 * solid green, and the last labelled tick shows an infinity sign instead of a number.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AnalyseStatus
{
	class LoadBar : System.Windows.Forms.Control
	{
		protected int maxValue;
		protected int currentValue;
		protected bool autoScale;

		protected System.Drawing.Drawing2D.LinearGradientBrush gradientBrush;
		protected System.Drawing.Rectangle barRectangle;
		protected System.Drawing.Font valueFont, infinityFont;

		public LoadBar()
		{
			// AllPaintingInWmPaint skips the separate background erase, so OnPaint fills the
			// background itself. Double buffering and ResizeRedraw give a flicker-free full
			// repaint on every size change.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			maxValue = 128;
			currentValue = 0;
			this.autoScale = false;

			// Besides drawing the value text, this font is used by UpdateBrush to measure how much
			// width to reserve on the right.
			valueFont = new Font(this.Font.FontFamily, 12, FontStyle.Bold);
			infinityFont = new Font("Times New Roman", 11, FontStyle.Regular);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null != this.gradientBrush)
					this.gradientBrush.Dispose();
				this.valueFont.Dispose();
				this.infinityFont.Dispose();
			}
			base.Dispose(disposing);
		}

		#region member properties

		/// <summary>
		/// Represents maximum value of scale.
		/// </summary>
		public int MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
				this.UpdateBrush();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Indicate whether the maximum value of scale should be automatically
		/// adjusted to accomodate new data.
		/// </summary>
		public bool AutoScale
		{
			get
			{
				return autoScale;
			}
			set
			{
				this.autoScale = value;
				// Reassigning the current value reruns the rescaling under the new flag and
				// repaints.
				Value = currentValue;
			}
		}

		/// <summary>
		/// Represents current value.
		/// </summary>
		public int Value
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				this.currentValue = value;
				if (autoScale)
				{
					// Growth stops once the value is strictly below the maximum, e.g. max 128 and
					// value 300 give 256 and then 512.
					while (this.currentValue >= this.maxValue)
						this.maxValue *= 2;
					// Shrinking never goes below 2048, e.g. max 8192 and value 1000 give 4096 and
					// then 2048, where the loop stops.
					while (this.currentValue < 0.25 * this.maxValue && maxValue > 2048)
						this.maxValue /= 2;
				}
				this.Invalidate();
			}
		}

		#endregion

		#region private methods

		protected void UpdateBrush()
		{
			// A zero-sized control keeps its previous brush and bar rectangle untouched.
			if (0 == this.Width || 0 == this.Height)
				return;

			if (null != this.gradientBrush)
				this.gradientBrush.Dispose();
			gradientBrush = null;
			Graphics graphics = this.CreateGraphics();
			// Measuring ten times the maximum reserves room for a number one digit longer than the
			// maximum, plus a 10 px gap.
			SizeF textSize = graphics.MeasureString((this.maxValue * 10).ToString(), this.valueFont);
			graphics.Dispose();
			this.barRectangle = this.ClientRectangle;
			this.barRectangle.Width -= (int)(textSize.Width + 10);
			this.barRectangle.Height /= 2;
			// Returning here leaves gradientBrush null, so OnPaint draws no bar with the gradient.
			if (0 == this.barRectangle.Width || 0 == this.barRectangle.Height)
				return;

			// The angle of 0 gives a left-to-right gradient. The blend turns yellow at 80% of the
			// width and red at the end.
			this.gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.barRectangle, Color.Green, Color.Red, 0.0f);
			System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend(3);
			blend.Colors[0] = Color.FromArgb(225, Color.Green);
			blend.Colors[1] = Color.FromArgb(225, Color.Yellow);
			blend.Colors[2] = Color.FromArgb(225, Color.Red);
			blend.Positions[0] = 0.0f;
			blend.Positions[1] = 0.8f;
			blend.Positions[2] = 1.0f;
			this.gradientBrush.InterpolationColors = blend;
		}

		#endregion

		#region overriden methods

		protected override void OnResize(EventArgs e)
		{
			this.UpdateBrush();

			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);

			if (this.barRectangle.Width == 0)
				return;

			Pen pen = Pens.Black;
			Brush textBrush = Brushes.Black;

			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			// Ticks come every max/32 (at least 1), and every fourth is a big labelled one. For
			// max 128 that means a tick every 4, labelled 0, 16, 32 … 128.
			int tickValue = Math.Max(1, (int)(this.maxValue / 8.0 / 4.0));
			float smallTickHeight = Height / 4.0f;
			float bigTickHeight = Height / 2.0f;
			e.Graphics.DrawLine(pen, 0, 0, this.barRectangle.Width, 0);
			float tickStep = (float)(this.barRectangle.Width * tickValue) / (float)this.maxValue;
			int tickIndex = 0;
			// x accumulates tickStep as a float and the loop runs while x is within the bar, so
			// the final tick at the full width depends on rounding.
			for (float x = 0, tickX = 0; x <= this.barRectangle.Width; tickX = x += tickStep, tickIndex++)
			{
				if (tickIndex % 4 == 0)
				{
					e.Graphics.DrawLine(pen, x, 0, x, bigTickHeight);
					// The condition is true only on the last big tick that fits before the bar
					// end.
					if (this.autoScale && x + tickStep > this.barRectangle.Width)
					{
						format.LineAlignment = StringAlignment.Center;
						e.Graphics.DrawString("∞", this.infinityFont, textBrush, this.barRectangle.Width, bigTickHeight + (Font.Height + 1) / 2, format);
					}
					else
					{
						format.LineAlignment = StringAlignment.Near;
						string label = (tickIndex * tickValue).ToString();
						SizeF labelSize = e.Graphics.MeasureString(label, this.Font);
						float labelX = x;
						// Labels that would overhang the bar are pinned to its left or right edge
						// instead of being centred on the tick.
						if (labelX - labelSize.Width / 2 < 0)
						{
							format.Alignment = StringAlignment.Near;
							labelX = 0;
						}
						else if (labelX + labelSize.Width / 2 > this.barRectangle.Width)
						{
							format.Alignment = StringAlignment.Far;
							labelX = this.barRectangle.Width;
						}
						else
						{
							format.Alignment = StringAlignment.Center;
						}
						e.Graphics.DrawString(label, this.Font, textBrush, labelX, bigTickHeight + 2, format);
					}
				}
				else
				{
					e.Graphics.DrawLine(pen, tickX, 0, tickX, smallTickHeight);
				}
			}
			// With a fixed scale the gradient may be null (see UpdateBrush), in which case the bar
			// is skipped.
			Brush barBrush = this.autoScale ? Brushes.Green : this.gradientBrush;
			if (barBrush != null)
			{
				// Values above the maximum fill the bar to its full width rather than overflowing
				// into the text area.
				float barWidth = Math.Min((float)this.currentValue / (float)this.MaxValue * this.barRectangle.Width, this.barRectangle.Width);
				e.Graphics.FillRectangle(barBrush, 0, 2, barWidth, this.barRectangle.Height);
			}

			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			// The text is red when the value exceeds the maximum.
			e.Graphics.DrawString(this.currentValue.ToString(), this.valueFont, currentValue <= maxValue ? Brushes.Green : Brushes.Red, new RectangleF(this.barRectangle.Width + 10, 0, this.Width - this.barRectangle.Width - 10, this.Height), format);
		}


		#endregion
	}
}
