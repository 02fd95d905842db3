/*
 * Renders a vector channel as a color map: rows of pixels are colored by averaged sample values
 * through the graph's color axis. BeginPaint sizes and clears an ARGB pixel buffer, and
 * BeginChannel picks an x scaler and filters channels. PaintChannel then runs each visible vector
 * component through the shared Iterator, which calls DrawPoint to accumulate values per x pixel
 * into ZChannel rows. EndChannel averages those rows and fills the buffer, and EndPaint draws the
 * buffer, then grid lines and text channels on top. normRect holds UpdateRect in horizontal terms,
 * so accumulation code never needs to know the layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Graph Painter for Graph2D
	/// </summary>
	public class GraphPainter2D : GraphPainter, IPainter
	{
		/// <summary>
		/// Holds 3d points, adds them together and calculates sum when needed
		/// </summary>
		public struct ZPoint
		{
			/// <summary>
			/// Number of values added; zero means no data reached this pixel, and FillPixelBuffer
			/// leaves it at the background color.
			/// </summary>
			public int Count;
			/// <summary>
			/// Running sum until ZChannel.Calc divides it by Count, after which it holds the mean.
			/// </summary>
			public double Value;

			public void AddValue(double v)
			{
				++Count;
				Value += v;
			}

			public override string ToString()
			{
				if (Count == 0)
					return "-";
				return string.Format("Count={0} Value={1}", Count, Value);
			}
		}

		/// <summary>
		/// A vertical bar containing calculated Zpoints to be drawn together
		/// </summary>
		public class ZChannel
		{
			public int PixelPosition;	//holds the offset from the top of the current graph in pixels
			/// <summary>
			/// One entry per x pixel of normRect; entries are structs, so AddValue through the
			/// array index updates them in place.
			/// </summary>
			public ZPoint[] zPoints;

			public ZChannel(int dimension, int pixelPos)
			{
				PixelPosition = pixelPos;
				zPoints = new ZPoint[dimension];
			}

			/// <summary>
			/// Converts sums to means, e.g. values 1, 2 and 6 give Count=3 and Value=9, which
			/// becomes 3; it must run once, after all DrawPoint calls, because a second call would
			/// divide again.
			/// </summary>
			public void Calc()
			{
				for (int i = 0; i < zPoints.Length; ++i)
				{
					if (zPoints[i].Count > 0)
						zPoints[i].Value /= zPoints[i].Count;
				}
			}
		}

		protected XAxis xAxis;
		/// <summary>
		/// When false, x runs vertically and buffer rows and columns swap roles.
		/// </summary>
		protected bool bHorizontal;
        /// <summary>
        /// Rebuilt in BeginChannel for each channel; DrawPoint and the text painter use the latest
        /// one.
        /// </summary>
        private IChannelPainterXScaler xScaler;

		/// <summary>
		/// Must be set before painting; an empty rectangle makes BeginPaint cancel the paint.
		/// </summary>
		public Rectangle UpdateRect = new Rectangle();

		//for vectorchannels
		protected List<ZChannel> zChannels;
		/// <summary>
		/// Row currently receiving DrawPoint values; set to null per channel so the first component
		/// always starts a new row.
		/// </summary>
		protected ZChannel zChannel;
		/// <summary>
		/// Row-major pixels of UpdateRect with a stride of UpdateRect.Width.
		/// </summary>
		protected int[] pixelBuffer;
		protected Rectangle normRect;

		/// <summary>
		/// True blends linearly across gaps between sample pixels and between rows; false holds
		/// values instead.
		/// </summary>
		private bool interpolation;
		/// <summary>
		/// Pixel and value of the previous DrawPoint call; a NaN yPrev means there is no previous
		/// point, so no gap is filled.
		/// </summary>
		private int xPrev;
		private double yPrev;

		public GraphPainter2D(GraphContent content, Graphics graphics, Rectangle clip)
			: base(content, graphics, clip)
		{
			xAxis = graph.xAxis;
			bHorizontal = graph.manager.IsLayoutHorizontal;
			// The base painting loop calls back into this object.
			painter = this;
            interpolation = true;
            // Interpolation is on unless a traverse vector channel's config turns it off.
            Graph2D g2d = graph as Graph2D;
            if (g2d != null && g2d.HasTraverseChannel)
            {
                Traverse.ITraverseVectorChannelRef val = g2d.GetVectorChannel() as Traverse.ITraverseVectorChannelRef;

                if (val != null)
                {
                    this.interpolation = val.Config.Interpolation;
                }
            }
		}

		protected override bool BeginPaint()
		{
			if (UpdateRect.Width == 0 || UpdateRect.Height == 0)
				return false;

			// In vertical layout, X/Y and width/height are swapped so the rest of the code can
			// treat x as horizontal.
			normRect = bHorizontal ? UpdateRect : new Rectangle(UpdateRect.Y, UpdateRect.X, UpdateRect.Height, UpdateRect.Width);
			pixelBuffer = new int[UpdateRect.Width * UpdateRect.Height];
			//fill the bitmap with backgroung color
			int back = graph.manager.Printing ? graph.manager.PrintConfig.ChartColor.ToArgb() : graph.manager.Config.BackColor.Colors[0].ToArgb();
			for(int i=0; i<pixelBuffer.Length; ++i)
				pixelBuffer[i] = back;
			return true;
		}

		protected override bool BeginChannel(ChannelRef pChannel)
		{
            HdLengthAxis lengthAxis = xAxis as HdLengthAxis;
            // HD length axes get a dedicated scaler; other axes scale linearly through the base
            // class's ax, bx and segment pixel bounds.
            if (lengthAxis != null)
            {
                xScaler = new ChannelPainterHdLengthScaler(lengthAxis);
                xScaler.PixelRange = lengthAxis.PixelRange;
            }
            else
            {
                xScaler = new ChannelPainterXScaler(ax, bx);
                xScaler.PixelRange = xAxis.PixelRange;
                xScaler.BeginSegmentPixel = BeginSegmentPixel;
                xScaler.EndSegmentPixel = EndSegmentPixel;
            }
            // The scaler is built even when the channel is then skipped.
            return pChannel.IsVisible && pChannel.IsVector && pChannel.GetData() != null;
		}

		protected override void PaintChannel(ChannelRef pChannel)
		{
			VectorChannelRef c = pChannel as VectorChannelRef;
			int len = c.GetDimension();
			zChannels = new List<ZChannel>(len);
			zChannel = null;
			YAxis2D y1 = graph.yAxises[0] as YAxis2D;
			double first = y1.FirstZone;
			double zwidth = y1.ZoneWidth;
			// Zone index is (axis value - FirstZone) / ZoneWidth; for example FirstZone=0,
			// ZoneWidth=2, X=3, Y=9 and 10 components give start=1 and end=min(9, 1+4)=5.
			int start = Math.Max(0, (int) ((y1.X - first) / zwidth));
			int end = Math.Min(len - 1, 1 + (int) ((y1.Y - first) / zwidth));
            for (int i = start; i <= end; ++i)
            {
                int pixelPosition = (int)y1.ScaleToPixel(first + i * zwidth);
                pixelPosition -= normRect.Top;
                // Components landing on the same pixel row share one ZChannel and are averaged
                // together, so consecutive list entries always differ in position.
                if (zChannel == null || zChannel.PixelPosition != pixelPosition)
                {
                    zChannels.Add(zChannel = new ZChannel(normRect.Width, pixelPosition));
                }

                Iterator.DrawSingleSamples = false;
                if (Iterator.Init(c, i))
                {
                    // Clearing yPrev stops the previous component's last point from filling a gap
                    // into this one.
                    yPrev = double.NaN;
                    Iterator.Iterate(this);
                }
			}
		}

		protected override void EndChannel(ChannelRef pChannel)
		{
			// Means must be final before FillPixelBuffer converts them to colors.
			zChannels.ForEach(z => z.Calc());
			FillPixelBuffer();
		}

		private void FillPixelBuffer()
		{
			//dimensions (n, 1) horizontal and (1, n) vertical
			//num of x elements per pixel
			int xd, yd;
			// xd is the buffer step between successive pixel positions and yd the step between x
			// pixels; in vertical layout the position is the column and the x pixel is the row.
			if (bHorizontal)
			{
				xd = UpdateRect.Width;
				yd = 1;
			}
			else
			{
				xd = 1;
				yd = UpdateRect.Width;
			}
			//get coloraxis min, max
			ColorAxis coloraxis = (graph as Graph2D).ColorAxis;
			double coloraxismin = coloraxis.X;
			// Values are normalized as (v - X) / (Y - X), so X maps to 0 and Y to 1.
			double coloraxisrange = coloraxis.Y - coloraxis.X;
			if (zChannels.Count > 1)
			{
				if (interpolation)
				{
					//interpolate
					ZChannel left, right;
					for (int zi = 1; zi < zChannels.Count; ++zi)
					{
						// Orders each pair so left has the smaller pixel position, whichever order
						// the zones ran in.
						if (zChannels[zi].PixelPosition >= zChannels[zi - 1].PixelPosition)
						{
							left = zChannels[zi - 1];
							right = zChannels[zi];
						}
						else
						{
							left = zChannels[zi];
							right = zChannels[zi - 1];
						}

						int lpos = left.PixelPosition;
						int rpos = right.PixelPosition;
						int dy = rpos - lpos;
						// Skips pairs that lie entirely outside the painted rows.
						if (lpos >= normRect.Height || rpos < 0)
							continue;
						var lpoints = left.zPoints;
						for (int yi = 0, xi = 0; yi < lpoints.Length; ++yi, xi += yd)
						{
							var lpoint = lpoints[yi];
							// Columns where either row has no samples are left untouched.
							if (lpoint.Count == 0)
								continue;
							double lval = (lpoint.Value - coloraxismin) / coloraxisrange;
							var rpoint = right.zPoints[yi];
							if (rpoint.Count == 0)
								continue;
							double rval = (rpoint.Value - coloraxismin) / coloraxisrange;
							int l = lpos;
							double proc;
							// When lpos is off screen, l=-1 makes the blend start at row 0;
							// because the blend measures from lpos, the colors stay correct.
							if (l >= 0)
								pixelBuffer[l * xd + xi] = coloraxis.GetColor(lval);
							else
								l = -1;
							// For example lpos=10, rpos=14, lval=0.2 and rval=0.6 give proc=0.1,
							// so rows 11 to 14 get 0.3, 0.4, 0.5 and 0.6.
							proc = (rval - lval) / dy;
							int end = Math.Min(rpos, normRect.Height - 1);
							int pos;
							for (++l, pos = l * xd + xi; l <= end; ++l, pos += xd)
							{
								double v = lval + (l - lpos) * proc;
								pixelBuffer[pos] = coloraxis.GetColor(v);
							}
						}
					}
				}
				else
				{
					//simple, line by line from bottom
					ZChannel top, bott;
					for (int zi = 0; zi < zChannels.Count; ++zi)
					{
						//watch which one is on left and which one is on right (pixel pos wise)
						if (zi == 0)
						{
							if (zChannels[zi].PixelPosition >= zChannels[zi + 1].PixelPosition)
							{
								top = zChannels[zi + 1];
								bott = zChannels[zi];
							}
							else
							{
								top = zChannels[zi];
								bott = zChannels[zi + 1];
							}
						}
						else
						{
							if (zChannels[zi].PixelPosition >= zChannels[zi - 1].PixelPosition)
							{
								top = zChannels[zi - 1];
								bott = zChannels[zi];
							}
							else
							{
								top = zChannels[zi];
								bott = zChannels[zi - 1];
							}
						}
						// For positions 10 and 20, diff=5: at zi=0 rows 15 to 20 take the lower
						// entry's color; a later pair paints rows 5 to 15 with the upper entry's
						// color.
						int diff = (bott.PixelPosition - top.PixelPosition) / 2;
						int o, t;
						if (zi == 0)
						{
							o = top.PixelPosition + diff;
							t = bott.PixelPosition;
						}
						else
						{
							o = top.PixelPosition - diff;
							t = bott.PixelPosition - diff;
						}

						// Skips bands that lie entirely outside the painted rows.
						if (o >= normRect.Height || t < 0)
							continue;
						var points = top.zPoints;
						for (int yi = 0, xi = 0; yi < points.Length; ++yi, xi += yd)
						{
							ZPoint darr;
							if (zi == 0)
								darr = bott.zPoints[yi];
							else
								darr = top.zPoints[yi];

							if (darr.Count == 0)
								continue;
							double val = (darr.Value - coloraxismin) / coloraxisrange;
							int o2 = o;
							if (o2 >= 0)
								pixelBuffer[o2 * xd + xi] = coloraxis.GetColor(val);
							else
								o2 = -1;
							int end = Math.Min(t, normRect.Height - 1);
							int color = coloraxis.GetColor(val);
							int pos;
							for (++o2, pos = o2 * xd + xi; o2 <= end; ++o2, pos += xd)
							{
								pixelBuffer[pos] = color;
							}
						}
					}
				}
			}
			else if (zChannels.Count == 1)
			{
				// A single row has no neighbor, so its band runs from its own position to the
				// pixel of zone 1, one zone width, clipped to the area.
				ZChannel zCh1 = zChannels[0];
				YAxis2D y1 = graph.yAxises[0] as YAxis2D;
				double first = y1.FirstZone;
				double zwidth = y1.ZoneWidth;
				int belowPos = (int)y1.ScaleToPixel(first + 1.0 * zwidth);
				belowPos -= normRect.Top;
				int st, end;
				if (zCh1.PixelPosition < belowPos)
				{
					st = Math.Max(0, zCh1.PixelPosition);
					end = Math.Min(normRect.Height - 1, belowPos);
				}
				else
				{
					st = Math.Max(0, belowPos);
					end = Math.Min(normRect.Height - 1, zCh1.PixelPosition);
				}
				if (st >= normRect.Height || end < 0)
					return;
				// Nothing is drawn when clipping leaves no span.
				if (end - st <= 0)
					return;
				var zpoints = zCh1.zPoints;
				for (int yi = 0, xi = 0; yi < zpoints.Length; ++yi, xi += yd)
				{
					var zCh = zpoints[yi];
					if (zCh.Count == 0)
						continue;
					double val = (zCh.Value - coloraxismin) / coloraxisrange;
					int color = coloraxis.GetColor(val);
					int arpos = st * xd + xi;
					for (int k = st; k <= end; ++k, arpos += xd)
					{
						pixelBuffer[arpos] = color;
					}
				}
			}


		}


		protected override void EndPaint()
		{
			// Grid lines and text must come after the color map, or the map would cover them.
			DrawPixelBuffer();
			content.DrawGridLines(g);
			DrawTextChannels();
		}
		private void DrawPixelBuffer()
		{
            unsafe
            {
                // The bitmap reads the pinned array directly instead of copying it, so it must be
                // drawn and disposed inside the fixed block.
                fixed (int* pb = &this.pixelBuffer[0])
                {
                    using (Bitmap bmp = new Bitmap(this.UpdateRect.Width, this.UpdateRect.Height, this.UpdateRect.Width * 4, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, new IntPtr(pb)))
                    {
                        g.DrawImage(bmp, UpdateRect);
                    }
                }
            }
		}

		protected void DrawTextChannels()
		{
			// Baseline for text, 5 pixels from the bottom in horizontal layout or from the top in
			// vertical layout.
			float top = bHorizontal ? content.Height - 5 : 5;
			ChannelPainterLine textPainter = null;
			foreach (var c in graph.yAxises[0].channelRefs)
			{
				if (!c.IsText)
					continue;
				if (!Iterator.Init(c, 0))
					continue;
                if (textPainter == null)
                {
                    // Created only when a text channel is found, then reused for every text
                    // channel.
                    textPainter = new ChannelPainterLine(g, clipRectangle, bHorizontal, xScaler);
                }

				textPainter.BeginChannel(c, 0, 0, top, Iterator);
				Iterator.Iterate(textPainter);
				textPainter.EndChannel(c);
			}
		}

        public void DrawPoint(double x, double y)
        {
            // Rounds the scaled x to the nearest pixel, relative to normRect.
            int xPix = (int)(xScaler.ToPixel(x) + 0.5) - normRect.Left;
            if (!DoubleEx.IsNaNOrInfinity(y))
            {
                if (xPix >= 0)
                {
                    if (!DoubleEx.IsNaNOrInfinity(yPrev) && xPix != xPrev)
                    {
                        // Fills the pixels strictly between the previous and current points,
                        // clamped to the row; for example xPrev=3 and xPix=7 give start=4 and
                        // end=7, filling pixels 4 to 6.
                        int start = Math.Max(Math.Min(xPrev + 1, xPix + 1), 0);
                        int end = Math.Min(Math.Max(xPrev, xPix), zChannel.zPoints.Length);
                        if (interpolation)
                        {
                            if (y == yPrev)
                            {
                                for (int i = start; i < end; ++i)
                                    zChannel.zPoints[i].AddValue(y);
                            }
                            else
                            {
                                // Linear value at pixel i on the line from (xPrev, yPrev) to
                                // (xPix, y); this works in either x direction.
                                double diff = (y - yPrev) / (xPix - xPrev);
                                for (int i = start; i < end; ++i)
                                    zChannel.zPoints[i].AddValue(diff * (i - xPrev) + yPrev);
                            }
                        }
                        else
                        {
                            // Without interpolation, the gap holds the previous value.
                            for (int i = start; i < end; ++i)
                                zChannel.zPoints[i].AddValue(yPrev);
                        }
                    }
                    // Points right of the row are not stored, but the gap toward them is filled up
                    // to the last pixel.
                    if (xPix < normRect.Width)
                        zChannel.zPoints[xPix].AddValue(y);
                }
                else
                {
                    // Points left of the area are not stored, but the gap toward them is filled
                    // from pixel 0.
                    if (!DoubleEx.IsNaNOrInfinity(yPrev) && xPix != xPrev)
                    {
                        int start = Math.Max(Math.Min(xPrev + 1, xPix + 1), 0);
                        int end = Math.Min(Math.Max(xPrev, xPix), zChannel.zPoints.Length);
                        if (interpolation)
                        {
                            if (y == yPrev)
                            {
                                for (int i = start; i < end; ++i)
                                    zChannel.zPoints[i].AddValue(y);
                            }
                            else
                            {
                                double diff = (y - yPrev) / (xPix - xPrev);
                                for (int i = start; i < end; ++i)
                                    zChannel.zPoints[i].AddValue(diff * (i - xPrev) + yPrev);
                            }
                        }
                        else
                        {
                            for (int i = start; i < end; ++i)
                                zChannel.zPoints[i].AddValue(yPrev);
                        }
                    }
                }
            }

            // Updated even for invalid y, so a NaN or infinite sample stops the next point from
            // filling a gap.
            xPrev = xPix;
            yPrev = y;
        }

        /// <summary>
        /// Single samples are ignored, and PaintChannel also turns them off on the Iterator.
        /// </summary>
        public void DrawSample(double x, double y)
        {
            // x2d does not draw single samples
        }

        /// <summary>
        /// DrawPoint is the only IPainter member that does work; the others are empty.
        /// </summary>
        public void DrawText(double x, string text)
        {
        }

        public void SetStyle(int colorIndex, int penWidth)
        {
        }

        public void SetWidth(int penWidth)
        {
        }

        public void SetColor(int colorIndex)
        {
        }
	}
}
