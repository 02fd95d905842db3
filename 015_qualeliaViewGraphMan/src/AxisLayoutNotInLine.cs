using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Layout of a single value axis beside the plot: the labels are written upright next to the
	/// ticks (not along the axis line as AxisLayoutInLine does), so the strip is as wide as the
	/// widest label plus the ticks. Labels are thinned out so that their lines do not overlap.
	/// </summary>
	public class AxisLayoutNotInLine : AxisLayout
	{
		public AxisLayoutNotInLine(Axis axis, bool bVertical, bool bAlignLeftOrTop)
			: base(axis, bVertical, bAlignLeftOrTop)
		{
		}

		public override void SetDrawingLimits(Rectangle rectOuter, Rectangle rectInner)
		{
			if (bVertical)
			{
				pixelRange = rectInner.Height - 1;
				drawingOffset = 1 + rectInner.Top - rectInner.Bottom;
			}
			else
			{
				pixelRange = rectInner.Width - 1;
				drawingOffset = 0;
			}
		}

		public override int OnLayout(Graphics gfx, Scale scale)
		{
			sizeFont = gfx.MeasureString("0", gdi.fontAxis).ToSize();
			tickSize = sizeFont.Width / 2;
			divisions = scale.CreateDivisions(axis, pixelRange, out int iStart, out double tickPercentage);

			// Along a vertical axis each label takes one text line; along a horizontal one its width.
			float maxWidth = sizeFont.Width;
			CalculateWidth(gfx, ref maxWidth);
			if (divisions.Length > 1 && scale.IsLinear)
			{
				double tickSpan = Math.Abs(pixelRange * tickPercentage);
				float needed = bVertical ? sizeFont.Height * 1.2f : maxWidth * 1.2f;
				if (tickSpan > 0)
				{
					int everyNth = (int)Math.Ceiling(needed / tickSpan);
					if (everyNth > 1)
						foreach (Scale.Division div in divisions)
							if (iStart-- % everyNth != 0)
								div.Text = string.Empty;
				}
			}
			if (bVertical)
				return (int)Math.Ceiling(maxWidth) + tickSize * 2;
			return sizeFont.Height + tickSize * 2;
		}

		public override void OnPaint(Graphics gfx, Rectangle rect)
		{
			if (rect.Width == 0 || rect.Height == 0 || divisions == null)
				return;
			Matrix oldT = gfx.Transform;
			if (rect.Left != 0 || rect.Top != 0)
			{
				Matrix newT = gfx.Transform.Clone();
				newT.Translate(rect.Left, rect.Top);
				gfx.Transform = newT;
			}
			gfx.FillRectangle(gdi.brushBackground, 0, 0, rect.Width, rect.Height);

			Brush brush = gdi.brushText;
			YAxis ya = axis as YAxis;
			if (ya != null && ya.channelRefs.Count > 0)
				brush = gdi.brushChannel[ya.channelRefs[0].ColorIndex];

			// The axis line lies on the plot side of the strip.
			int thickness = bVertical ? rect.Width : rect.Height;
			int line = bAlignLeftOrTop ? 0 : thickness - 1;
			int dir = bAlignLeftOrTop ? 1 : -1;
			using (StringFormat format = new StringFormat())
			{
				foreach (Scale.Division div in divisions)
				{
					int len = div.Text.Length > 0 || !div.Minor ? tickSize : tickSize * 2 / 3;
					int tickEnd = line + dir * len;
					if (bVertical)
						gfx.DrawLine(gdi.penAxis, line, div.Pos, tickEnd, div.Pos);
					else
						gfx.DrawLine(gdi.penAxis, div.Pos, line, div.Pos, tickEnd);
					if (div.Text.Length == 0)
						continue;
					SizeF size = gfx.MeasureString(div.Text, gdi.fontAxis);
					if (bVertical)
					{
						// Upright text beside the tick, kept inside the strip at both axis ends.
						format.Alignment = bAlignLeftOrTop ? StringAlignment.Near : StringAlignment.Far;
						format.LineAlignment = StringAlignment.Center;
						float y = Math.Max(size.Height / 2, Math.Min(pixelRange - size.Height / 2, div.Pos));
						float x = bAlignLeftOrTop ? tickEnd + 1 : tickEnd - 1;
						gfx.DrawString(div.Text, gdi.fontAxis, brush, x, y, format);
					}
					else
					{
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = bAlignLeftOrTop ? StringAlignment.Near : StringAlignment.Far;
						float x = Math.Max(size.Width / 2, Math.Min(pixelRange - size.Width / 2, div.Pos));
						gfx.DrawString(div.Text, gdi.fontAxis, brush, x, bAlignLeftOrTop ? tickEnd + 1 : tickEnd - 1, format);
					}
				}
			}
			if (bVertical)
				gfx.DrawLine(gdi.penAxis, line, 0, line, pixelRange);
			else
				gfx.DrawLine(gdi.penAxis, 0, line, pixelRange, line);
			gfx.Transform = oldT;
		}

		public override AxisLayout Clone()
		{
			return new AxisLayoutNotInLine(axis, bVertical, bAlignLeftOrTop)
			{
				drawingOffset = this.drawingOffset,
				pixelRange = this.pixelRange,
				zoomArrowIndex = this.zoomArrowIndex,
			};
		}
	}
}
