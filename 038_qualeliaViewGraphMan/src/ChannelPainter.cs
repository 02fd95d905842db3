/*
 * Converts a channel's values to pixels and draws them on a Graphics surface as polylines or
 * filled areas, sample dots and text labels. Three y scalers do the value-to-pixel step: linear
 * ay*y+by, log10 followed by the same linear form, and a two-level mapping for digital channels.
 * BeginChannel must run first; it picks the y scaler, the fill baseline, the pixel parser for
 * orientation and layout, the pen, brushes and font. DrawPoint, DrawSample and DrawText then take
 * samples, and EndChannel draws what is still pending and frees the sample brush and any font it
 * created. A style, width or color change, or a NaN or infinite y, ends the current segment first
 * so earlier points keep the old pen.
 */
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.Logging;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// This class scales y value to pixel in linear scale.
	/// </summary>
	internal class ChannelPainterYScaler : IChannelPainterYScaler
	{
		public ChannelPainterYScaler(double ay, double by)
		{
			this.ay = ay;
			this.by = by;
		}

		/// <summary>
		/// Example: ay = -2 and by = 200 map y = 50 to pixel 100.
		/// </summary>
		public float ToPixel(double y)
		{
			return (float)(this.ay * y + this.by);
		}

		private double ay;
		private double by;
	}

	/// <summary>
	/// This class scales y value to pixel in logarithmic scale.
	/// </summary>
	internal class ChannelPainterLogYScaler : IChannelPainterYScaler
	{
		public ChannelPainterLogYScaler(double ay, double by)
		{
			this.ay = ay;
			this.by = by;
		}

		public float ToPixel(double y)
		{
			// Zero, negative and tiny values all map to the log value -9, so Log10 never gets a
			// non-positive argument; y = 1000 becomes 3 before ay*3+by.
			if (y < 0.000000001)
				y = -9.0;
			else
				y = Math.Log10(y);
			return (float)(this.ay * y + this.by);
		}

		private double ay;
		private double by;
	}

	/// <summary>
	/// This class scales y value to pixel for digital channel.
	/// </summary>
	internal class ChannelPainterDigitalYScaler : IChannelPainterYScaler
	{
		public ChannelPainterDigitalYScaler(float digYvalLow, float digYvalHigh)
		{
			this.digYvalLow = digYvalLow;
			this.digYvalHigh = digYvalHigh;
		}

		public float ToPixel(double y)
		{
			// Values of 0.5 and above map to the high level. Written as a negated test, so NaN
			// maps to the low level.
			if (!(y >= 0.5))
				return this.digYvalLow;
			else
				return this.digYvalHigh;
		}

		private float digYvalLow;
		private float digYvalHigh;
	}

	/// <summary>
	/// This class implements IChannelPainter interface.
	/// It draws one channel from a graph as polyline.
	/// </summary>
	internal class ChannelPainterLine : IChannelPainter, IPainter
	{
		public ChannelPainterLine(Graphics g, Rectangle clipRect,
			bool bHorizontal, IChannelPainterXScaler xScaler)
		{
			this.polyLine = new PolyLine(clipRect.Width * 2, bHorizontal);
			this.g = g;
			this.bHorizontal = bHorizontal;
			this.xScaler = xScaler;
		}

		/// <summary>
		/// Resets all per-channel state, so it must be called before any draw call for the channel.
		/// </summary>
		public void BeginChannel(ChannelRef channel,
			float digYvalLow, float digYvalHigh,
			float textPos, IGraphPainterIterator iterator)
		{
			var gmRef = channel.yAxis.Manager;

			this.textPos = textPos;
			this.channel = channel;
			// NaN marks that no label is drawn yet, so the channel's first label is always shown.
			prevTextCounter = 0;
			prevTextConvX = Single.NaN;
			bAllowTextOverlap = gmRef.Config.AllowTextOverlap;

			bDigital = channel.Digital;

			// smoothing mode
			polyLine.UseGdi = false;
			// GDI line drawing is used only for analog channels when not printing, smoothing is
			// not HighQuality and the pen is at most 1 wide; digital channels keep the false set
			// above.
			if (!bDigital)
			{
				g.SmoothingMode = gmRef.SmoothingMode;
				if(((CustomPrintControlBase)gmRef).Printing == false && gmRef.SmoothingMode != SmoothingMode.HighQuality && channel.PenWidth <= 1)
					polyLine.UseGdi = true;
			}

			// The pen comes from the shared Gdi array, so the width written on the next line stays
			// on that shared pen object.
			penChannel = gmRef.Gdi.penChannel[channel.ColorIndex];
			penChannel.Width = (float)channel.PenWidth;	// note: must be before SetStyle call
			fillBrush = gmRef.Gdi.fillBrush[channel.ColorIndex];

			// set up y scaling
			double ay, by;
			channel.yAxis.GetScalingFactors(out ay, out by);
			if (channel.Digital)
			{
				yScaler = new ChannelPainterDigitalYScaler(digYvalLow, digYvalHigh);
				// ZeroValue is the baseline the fill is drawn to; digital channels fill down to
				// their low level.
				polyLine.ZeroValue = digYvalLow;
			}
			else if (channel.yAxis.Config.Logarithmic)
			{
				yScaler = new ChannelPainterLogYScaler(ay, by);
				if (channel.PaintStyle == ChannelPaintStyle.FilledLineTop)
					polyLine.ZeroValue = bHorizontal ? 0 : channel.yAxis.PixelRange;
				else
					polyLine.ZeroValue = bHorizontal ? channel.yAxis.PixelRange : 0;
			}
			else
			{
				yScaler = new ChannelPainterYScaler(ay, by);
				switch (channel.PaintStyle)
				{
					case ChannelPaintStyle.FilledLineBottom:
						polyLine.ZeroValue = bHorizontal ? channel.yAxis.PixelRange : 0;
						break;
					case ChannelPaintStyle.FilledLineTop:
						polyLine.ZeroValue = bHorizontal ? 0 : channel.yAxis.PixelRange;
						break;
					default:
						// For Line and text styles the baseline is by, the pixel of y = 0 since
						// ay*0+by = by.
						polyLine.ZeroValue = (float)by;
						break;
				}
			}

			polyLine.Clear();
			// Every style other than Line is filled, text styles included.
			polyLine.Filled = (channel.PaintStyle != ChannelPaintStyle.Line);
			// Only RightToLeft horizontal and BottomToTop vertical layouts get the rounding
			// parsers.
			if (bHorizontal)
			{
				if (gmRef.LayoutType == LayoutType.RightToLeft)
					parser = new HorizontalRoundingMinMaxParser(polyLine);
				else
					parser = new HorizontalMinMaxParser(polyLine);
			}
			else
			{
				if (gmRef.LayoutType == LayoutType.BottomToTop)
					parser = new VerticalRoundingMinMaxParser(polyLine);
				else
					parser = new VerticalMinMaxParser(polyLine);
			}

			// turn off drawing single samples as dots on the graph
			iterator.DrawSingleSamples = false;
			if (!bDigital)
			{
				IChannelData data = channel.GetData();
				if (data is HdLengthChannelData hldata)
				{
					if (channel.yAxis.Graph.xAxis is HdLengthAxis lengthAxis)
					{
						int lengthbase = hldata.GetLengthbaseMin(lengthAxis.XLength, lengthAxis.YLength);
						// Dots are drawn when the visible length span divided by the smallest
						// length base is below the content width divided by 20. Both divisions are
						// integer divisions.
						iterator.DrawSingleSamples = (lengthAxis.YLength - lengthAxis.XLength) / lengthbase < ((CustomPrintControlBase)channel.yAxis.Graph.content).Width / 20;
					}
				}
				else if (data != null)
				{
					long timebase;
					TimeRange range = channel.yAxis.Graph.xAxis.Range;
					if (data is HdTimeChannelData timeData)
						timebase = timeData.GetTimebaseMin(range.Begin, range.End);
					else
						timebase = data.TimebaseL;
					// Example: content width 800 gives threshold 40; a 10 s range with a 1 s
					// timebase gives 10 < 40, so single samples get dots.
					iterator.DrawSingleSamples = range.Range.Ticks / timebase < ((CustomPrintControlBase)channel.yAxis.Graph.content).Width / 20;
				}
			}

			// prepare brush for samle dots
			if (iterator.DrawSingleSamples || channel.IsText)
				sampleBrush = new SolidBrush(penChannel.Color);

			// modify font for text data types
			textFont = gmRef.Gdi.fontText;
			bDisposeFont = false;
			if (channel.IsText)
			{
				// A new font is built only for a styled text paint style or a pen width above 1;
				// size grows by PenWidth-1, so width 3 on size 9 gives 11.
				if (channel.PaintStyle != ChannelPaintStyle.Text || channel.PenWidth > 1)
				{
					FontStyle fontStyle = textFont.Style;
					float fontSize = textFont.Size + Math.Max(0, channel.PenWidth - 1);

					switch (channel.PaintStyle)
					{
						case ChannelPaintStyle.TextBold:
							fontStyle |= FontStyle.Bold;
							break;
						case ChannelPaintStyle.TextItalic:
							fontStyle |= FontStyle.Italic;
							break;
						case ChannelPaintStyle.TextBoldItalic:
							fontStyle |= FontStyle.Bold | FontStyle.Italic;
							break;
					}

					textFont = new Font(textFont.FontFamily, fontSize, fontStyle);
					bDisposeFont = true;
				}
			}

			// initialize x scaler
			iterator.ShiftStartPoint(xScaler.StartShift);
		}

		/// <summary>
		/// Draws the pending points; the parser is not reset here, BeginChannel replaces it.
		/// Smoothing returns to Default for later drawing.
		/// </summary>
		public void EndChannel(ChannelRef channel)
		{
			// finish current line
			parser.FlushToLine();
			polyLine.EndLine(g, penChannel, fillBrush);

			g.SmoothingMode = SmoothingMode.Default;

			if (sampleBrush != null)
			{
				sampleBrush.Dispose();
				sampleBrush = null;
			}

			if (bDisposeFont && textFont != null)
			{
				textFont.Dispose();
				textFont = null;
			}
		}

		/// <summary>
		/// Color index is clamped to the brush array and width to 0..10, e.g. -3 becomes 0 and 25
		/// becomes 10. Same pen and width returns without breaking the line.
		/// </summary>
		public void SetStyle(int colorIndex, int penWidth)
		{
			GdiResources gdi = channel.yAxis.Graph.gdi;
			int newColor = Math.Max(0, Math.Min(gdi.brushChannel.Length - 1, colorIndex));
			int newWidth = Math.Max(0, Math.Min(penWidth, 10));

			if(ReferenceEquals(penChannel, gdi.penChannel[newColor]) &&
					penChannel.Width == newWidth)
				return;

			// finish current line
			parser.FlushToLine();
			parser.Reset();
			polyLine.EndLine(g, penChannel, fillBrush);

			// set new graphic resources
			penChannel = gdi.penChannel[newColor];
			penChannel.Width = (float)newWidth;
			fillBrush = gdi.fillBrush[newColor];
			if (sampleBrush != null)
			{
				sampleBrush.Dispose();
				sampleBrush = new SolidBrush(penChannel.Color);
			}
		}

		/// <summary>
		/// Changes the width on the shared pen object in place, after drawing the pending points
		/// with the old width.
		/// </summary>
		public void SetWidth(int penWidth)
		{
			int newWidth = Math.Max(0, Math.Min(penWidth, 10));
			if (penChannel.Width == newWidth) // nothing changed
				return;

			// finish current line
			parser.FlushToLine();
			parser.Reset();
			polyLine.EndLine(g, penChannel, fillBrush);

			// set new graphic resources
			penChannel.Width = (float)newWidth;
			// fillBrush not influenced by width
		}

		public void SetColor(int colorIndex)
		{
			GdiResources gdi = channel.yAxis.Graph.gdi;
			int newColor = Math.Max(0, Math.Min(gdi.brushChannel.Length - 1, colorIndex));

			if (ReferenceEquals(penChannel, gdi.penChannel[newColor]))
				return;

			// finish current line
			parser.FlushToLine();
			parser.Reset();
			polyLine.EndLine(g, penChannel, fillBrush);

			// set new graphic resources
			penChannel = gdi.penChannel[newColor];
			// The channel's own width is restored, so a width set earlier by SetWidth or SetStyle
			// is dropped.
			penChannel.Width = (float)channel.PenWidth;  // note: must be before SetStyle call
			fillBrush = gdi.fillBrush[newColor];
			if (sampleBrush != null)
			{
				sampleBrush.Dispose();
				sampleBrush = new SolidBrush(penChannel.Color);
			}
		}

		public void DrawPoint(double x, double y)
		{
			// A NaN or infinite value ends the segment, leaving a gap in the line.
			if (DoubleEx.IsNaNOrInfinity(y))
			{
				// finish current line
				parser.FlushToLine();
				parser.Reset();
				polyLine.EndLine(g, penChannel, fillBrush);
				return;
			}

			float xx = xScaler.ToPixel(x), yy = yScaler.ToPixel(y);
			if (float.IsNaN(xx) || float.IsNaN(yy))
				return;

			// Pixels are clamped to ±16384, e.g. 1e6 becomes 16384, so huge scaled values stay
			// drawable.
			xx = Math.Min(PixelLimit, Math.Max(xx, -PixelLimit));
			yy = Math.Min(PixelLimit, Math.Max(yy, -PixelLimit));

			// add the converted point to the polyline
			parser.Add(xx, yy);
		}

		/// <summary>
		/// Unlike DrawPoint, which hands (x, y) unchanged to the parser chosen for the orientation,
		/// this swaps the axes itself for vertical graphs.
		/// </summary>
		public void DrawSample(double x, double y)
		{
			if (DoubleEx.IsNaNOrInfinity(y)) return;

			float xx, yy;
			if (bHorizontal)
			{
				xx = xScaler.ToPixel(x);
				yy = yScaler.ToPixel(y);
			}
			else
			{
				xx = yScaler.ToPixel(y);
				yy = xScaler.ToPixel(x);
			}

			if (float.IsNaN(xx) || float.IsNaN(yy)) return;
			// Dots 10000 or more pixels off are skipped rather than clamped.
			if (Math.Abs(xx) >= 10000 || Math.Abs(yy) >= 10000) return;

			SmoothingMode oldSmooth = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.HighSpeed;
			
			try
			{
				// A 5-pixel dot centered on the truncated pixel; sampleBrush exists only when dots
				// or text were enabled in BeginChannel. Drawing errors are logged, not rethrown.
				g.FillEllipse(sampleBrush, (int)xx - 2.5f, (int)yy - 2.5f, 5, 5);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, ex.Message);
			}
			g.SmoothingMode = oldSmooth;

		}

		public void DrawText(double x, string text)
		{
			if (String.IsNullOrEmpty(text)) return;

			float xx = xScaler.ToPixel(x);
			if (float.IsNaN(xx) || Math.Abs(xx) >= 10000) return;

			bool bDrawText = true;

			if (bAllowTextOverlap)
			{
				// With overlap allowed, a label in a new whole-pixel column is always drawn;
				// repeats in the same column draw only when the counter modulo 50 is 0 or 1, so
				// two of every 50 repeats appear.
				bDrawText = float.IsNaN(prevTextConvX) || !Math.Floor(xx).Equals(Math.Floor(prevTextConvX));

				if (bDrawText)
					prevTextCounter = 0;
				else
					bDrawText = (prevTextCounter++ % 50) < 2;
			}
			else
			{
				// Without overlap, a label must lie more than one font height from the last drawn
				// label.
				bDrawText = float.IsNaN(prevTextConvX) ||
						xx < (prevTextConvX - this.textFont.Height) ||
						xx > (prevTextConvX + this.textFont.Height);
			}

			if (!bDrawText) return;

			// Updated only for drawn labels, so skipped labels do not move the reference.
			prevTextConvX = xx;

			// Horizontal graphs get rotated text running along the y direction.
			if (bHorizontal)
				DrawTextVertical(text, xx);
			else
				DrawTextHorizontal(text, xx);
		}

		/// <summary>
		/// Labels near the top or bottom edge are pinned inside the range, at a segment start they
		/// begin at the position, at a segment end they end there, otherwise they are centered on
		/// it.
		/// </summary>
		private void DrawTextHorizontal(string text, float position)
		{
			// check if drawing on top edge
			if (IsOnEdge(position, 0))
				g.DrawString(text, textFont, sampleBrush, textPos, 0);
			// check if drawing on bottom edge
			else if (IsOnEdge(position, xScaler.PixelRange))
				g.DrawString(text, textFont, sampleBrush, textPos, xScaler.PixelRange - textFont.Height);
			else if (xScaler.BeginSegmentPixel != 0 && IsOnEdge(position - xScaler.BeginSegmentPixel, 0)) //Draw at the left of a segment
				g.DrawString(text, textFont, sampleBrush, textPos, position);
			else if (xScaler.EndSegmentPixel != xScaler.PixelRange && xScaler.EndSegmentPixel != 0 && IsOnEdge(position, xScaler.EndSegmentPixel)) //At the right of a segment
				g.DrawString(text, textFont, sampleBrush, textPos, position - textFont.Height);
			else
				g.DrawString(text, textFont, sampleBrush, textPos, position - (textFont.Height / 2));
		}

		private void DrawTextVertical(string text, float position)
		{
			// Rotating by -90 then appending the translation puts the origin at (position,
			// textPos) in rotated space; Save/Restore keeps the transform from leaking to later
			// drawing.
			GraphicsState gs = g.Save();
			g.RotateTransform(-90f);
			g.TranslateTransform(position, textPos, MatrixOrder.Append);

			// check if drawing on top edge
			if (IsOnEdge(position, 0))
				g.DrawString(text, textFont, sampleBrush, 0, -position);
			// check if drawing on bottom edge
			else if (IsOnEdge(position, xScaler.PixelRange))
				g.DrawString(text, textFont, sampleBrush, 0, xScaler.PixelRange - position - textFont.Height);
			else if (xScaler.BeginSegmentPixel != 0 && IsOnEdge(position - xScaler.BeginSegmentPixel, 0)) //Draw at the left of a segment
				g.DrawString(text, textFont, sampleBrush, 0, 0);
			else if (xScaler.EndSegmentPixel != xScaler.PixelRange && xScaler.EndSegmentPixel != 0 && IsOnEdge(position, xScaler.EndSegmentPixel)) //At the right of a segment
				g.DrawString(text, textFont, sampleBrush, 0, xScaler.EndSegmentPixel - position - textFont.Height);
			else
				g.DrawString(text, textFont, sampleBrush, 0, -textFont.Height / 2);

			g.Restore(gs);
		}

		private bool IsOnEdge(float position, int limit)
		{
			// True when position is strictly within half a font height of limit; height 12 and
			// limit 0 accept -6 < position < 6. Height is an int, so 13 also gives 6.
			return position + (textFont.Height / 2) > limit && position < limit + (textFont.Height / 2);
		}

		// fields
		protected PolyLine polyLine;
		protected IPixelParser parser;
		protected Pen penChannel;
		protected Brush fillBrush, sampleBrush;
		protected bool bDigital, bHorizontal;
		protected Graphics g;
		protected IChannelPainterXScaler xScaler;
		protected IChannelPainterYScaler yScaler;
		protected float textPos;
		protected ChannelRef channel;
		protected Font textFont;
		protected bool bDisposeFont;
		private const float PixelLimit = 1 << 14; // 16384

		private bool bAllowTextOverlap;
		/// <summary>
		/// x pixel of the last drawn label, or NaN before the first.
		/// </summary>
		private float prevTextConvX;
		/// <summary>
		/// Counts same-column repeats for the overlap rule in DrawText.
		/// </summary>
		private int prevTextCounter;


	}
}
