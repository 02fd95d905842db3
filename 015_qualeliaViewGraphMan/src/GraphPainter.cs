using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;

	/// <summary>
	/// Paints the channels of one graph content: BeginPaint, then per X range (the whole axis, or
	/// each scale segment of a segmented axis) BeginChannel / PaintChannel / EndChannel for every
	/// channel, and EndPaint. ax and bx map x values to content pixels (pixel = ax * x + bx) for the
	/// range being painted; the iterator walks the channel data of that range.
	/// </summary>
	public abstract class GraphPainter
	{
		protected readonly GraphContent content;
		protected readonly Graph graph;
		protected readonly Graphics g;
		protected readonly Rectangle clipRectangle;
		protected IPainter painter;
		protected double ax = 1.0, bx;
		protected int BeginSegmentPixel;
		protected int EndSegmentPixel;
		protected IGraphPainterIterator Iterator;

		protected GraphPainter(GraphContent content, Graphics graphics, Rectangle clip)
		{
			this.content = content;
			graph = content.Graph;
			g = graphics;
			clipRectangle = clip;
			if (graph.xAxis is HdLengthAxis)
				Iterator = new GraphPainterIteratorHdLength(graph);
			else
				Iterator = new GraphPainterIterator(graph);
		}

		public void Paint()
		{
			XAxis axis = graph.xAxis;
			if (axis == null || axis.PixelRange <= 0 || !BeginPaint())
				return;
			bool bHorizontal = graph.manager.IsLayoutHorizontal;
			int clipBegin = bHorizontal ? clipRectangle.Left : clipRectangle.Top;
			int clipEnd = bHorizontal ? clipRectangle.Right : clipRectangle.Bottom;

			PlrLengthAxis lengthAxis = axis as PlrLengthAxis;
			if (lengthAxis != null)
			{
				PaintLengthSegments(lengthAxis, clipBegin, clipEnd);
				EndPaint();
				return;
			}

			ISegmentedAxis segmented = axis as ISegmentedAxis;
			List<ScaleSegment> segments = segmented != null && segmented.HasSegments ? segmented.GetScaleSegments() : null;
			if (segments != null && segments.Count > 0)
			{
				foreach (ScaleSegment s in segments)
				{
					if (s.xEnd <= s.xBegin)
						continue;
					double p1 = axis.TimestampToPixel(s.xBegin);
					double p2 = axis.TimestampToPixel(s.xEnd);
					BeginSegmentPixel = (int)Math.Min(p1, p2);
					EndSegmentPixel = (int)Math.Ceiling(Math.Max(p1, p2));
					if (EndSegmentPixel < clipBegin || BeginSegmentPixel > clipEnd)
						continue;
					ax = (p2 - p1) / (s.xEnd - s.xBegin);
					bx = p1 - ax * s.xBegin;
					Iterator.HardRange = s.HardRange;
					Iterator.InvalidRange = new TimeRange(s.xBegin, s.xEnd);
					PaintChannels();
				}
			}
			else
			{
				long x1 = axis.XTicks, x2 = axis.YTicks;
				if (x2 > x1)
				{
					double p1 = axis.TimestampToPixel(x1);
					double p2 = axis.TimestampToPixel(x2);
					ax = (p2 - p1) / (x2 - x1);
					bx = p1 - ax * x1;
				}
				BeginSegmentPixel = 0;
				EndSegmentPixel = axis.PixelRange;
				long t1 = axis.PixelToTimestamp(clipBegin), t2 = axis.PixelToTimestamp(clipEnd);
				Iterator.HardRange = new TimeRange(long.MinValue, long.MaxValue);
				Iterator.XReference = axis.LastPosition;
				Iterator.InvalidRange = new TimeRange(Math.Min(t1, t2), Math.Max(t1, t2));
				PaintChannels();
			}
			EndPaint();
		}

		/// <summary>On a PLR length axis the cached length/value pairs of each length segment are painted, x being the length.</summary>
		private void PaintLengthSegments(PlrLengthAxis axis, int clipBegin, int clipEnd)
		{
			IGraphPainterIterator timeIterator = Iterator;
			foreach (ScaleSegment ss in axis.GetScaleSegments())
			{
				LengthScaleSegment ls = ss as LengthScaleSegment;
				if (ls == null || ls.xSegment == null || ls.lengthEnd <= ls.lengthBegin)
					continue;
				BeginSegmentPixel = Math.Min(ls.pixelBegin, ls.pixelEnd);
				EndSegmentPixel = Math.Max(ls.pixelBegin, ls.pixelEnd);
				if (EndSegmentPixel < clipBegin || BeginSegmentPixel > clipEnd)
					continue;
				ax = (ls.pixelEnd - ls.pixelBegin) / (ls.lengthEnd - ls.lengthBegin);
				bx = ls.pixelBegin - ax * ls.lengthBegin;
				Iterator = new GraphPainterIteratorLength(axis, ls);
				PaintChannels();
			}
			Iterator = timeIterator;
		}

		private void PaintChannels()
		{
			BeginRange();
			foreach (YAxis y in graph.yAxises)
				foreach (ChannelRef c in y.channelRefs)
					if (BeginChannel(c))
					{
						PaintChannel(c);
						EndChannel(c);
					}
		}

		protected virtual bool BeginPaint()
		{
			return true;
		}

		/// <summary>Called before the channels of each X range are painted.</summary>
		protected virtual void BeginRange()
		{
		}

		protected virtual bool BeginChannel(ChannelRef pChannel)
		{
			return pChannel.IsVisible;
		}

		protected abstract void PaintChannel(ChannelRef pChannel);

		protected virtual void EndChannel(ChannelRef pChannel)
		{
		}

		protected virtual void EndPaint()
		{
		}
	}

	/// <summary>
	/// Painter of the YT graphs: each channel as a polyline (ChannelPainterLine), digital channels
	/// stacked in bands over the plot, text channels written along the bottom (left) edge.
	/// </summary>
	internal class GraphPainterLine : GraphPainter
	{
		private readonly bool bHorizontal;
		private ChannelPainterLine channelPainter;
		private int nrDigital;
		private int digitalIndex;

		public GraphPainterLine(GraphContent content, Graphics graphics, Rectangle clip)
			: base(content, graphics, clip)
		{
			bHorizontal = graph.manager.IsLayoutHorizontal;
		}

		protected override bool BeginPaint()
		{
			nrDigital = 0;
			foreach (YAxis y in graph.yAxises)
				nrDigital += y.NrDigital;
			return true;
		}

		protected override bool BeginChannel(ChannelRef pChannel)
		{
			if (!pChannel.IsVisible || pChannel.yAxis == null)
				return false;
			IChannelPainterXScaler xScaler;
			HdLengthAxis lengthAxis = graph.xAxis as HdLengthAxis;
			if (lengthAxis != null)
				xScaler = new ChannelPainterHdLengthScaler(lengthAxis);
			else
				xScaler = new ChannelPainterXScaler(ax, bx);
			xScaler.PixelRange = graph.xAxis.PixelRange;
			xScaler.BeginSegmentPixel = BeginSegmentPixel;
			xScaler.EndSegmentPixel = EndSegmentPixel;
			channelPainter = new ChannelPainterLine(g, clipRectangle, bHorizontal, xScaler);
			painter = channelPainter;
			return true;
		}

		protected override void BeginRange()
		{
			digitalIndex = 0;
		}

		protected override void PaintChannel(ChannelRef pChannel)
		{
			float low = 0, high = 0;
			if (pChannel.Digital && nrDigital > 0)
			{
				// Each digital channel gets an equal band across the value axis, low level at the
				// band's far side, with a small margin to the next band.
				float extent = bHorizontal ? content.Height : content.Width;
				float band = extent / nrDigital;
				float margin = Math.Min(3f, band / 4);
				float start = digitalIndex * band;
				if (bHorizontal)
				{
					low = start + band - margin;
					high = start + margin;
				}
				else
				{
					low = start + margin;
					high = start + band - margin;
				}
				digitalIndex++;
			}
			float textPos = bHorizontal ? content.Height - 5 : 5;
			channelPainter.BeginChannel(pChannel, low, high, textPos, Iterator);
			if (Iterator.Init(pChannel, 0))
				Iterator.Iterate(channelPainter);
			channelPainter.EndChannel(pChannel);
		}
	}

	/// <summary>
	/// Walks the time based data of a channel in the invalid range (widened at the start by the
	/// shift the painter asks for, so the line enters the range from outside) and hands the points,
	/// samples and texts to a painter, switching colour and width where dynamic style channels change.
	/// </summary>
	internal class GraphPainterIterator : IGraphPainterIterator
	{
		private readonly Graph graph;
		private TimeRange invalidRange;
		private TimeRange hardRange = new TimeRange(long.MinValue, long.MaxValue);
		private long xReference = long.MaxValue;
		private bool drawSamples;
		private long startShift;

		private IChannelDataIterator itValue;
		private ITextChannelDataIterator itText;
		private IChannelData colorData;
		private IChannelData widthData;

		public GraphPainterIterator(Graph graph)
		{
			this.graph = graph;
		}

		public TimeRange InvalidRange
		{
			get { return invalidRange; }
			set { invalidRange = value; }
		}

		public TimeRange HardRange
		{
			get { return hardRange; }
			set { hardRange = value; }
		}

		public long XReference
		{
			get { return xReference; }
			set { xReference = value; }
		}

		public bool DrawSingleSamples
		{
			get { return drawSamples; }
			set { drawSamples = value; }
		}

		public void ShiftStartPoint(double xSize)
		{
			startShift = double.IsNaN(xSize) || double.IsInfinity(xSize) ? 0 : (long)Math.Min(xSize, long.MaxValue / 4);
		}

		private long EndX
		{
			get { return Math.Min(hardRange.End, xReference); }
		}

		public bool Init(ChannelRef chanRef, int dimIndex)
		{
			itValue = null;
			itText = null;
			TimeRange range = invalidRange;
			if (range.Begin > long.MinValue + startShift)
				range.Begin -= startShift;
			if (range.Begin < hardRange.Begin)
				range.Begin = hardRange.Begin;
			if (range.End > hardRange.End)
				range.End = hardRange.End;
			if (range.IsEmpty)
				return false;

			if (chanRef.IsText)
			{
				ITextChannelData text = chanRef.GetTextData();
				if (text != null)
					itText = text.Read(range);
			}
			else
			{
				VectorChannelRef vector = chanRef as VectorChannelRef;
				IChannelData data = vector != null ? vector.GetData(dimIndex) : chanRef.GetData();
				if (data != null)
				{
					TimeRange r = range;
					itValue = data.Read(ref r);
					if (r.IsEmpty)
						itValue = null;
				}
			}
			colorData = chanRef.GetDynamicColorData();
			widthData = chanRef.GetDynamicWidthData();
			return itValue != null || itText != null;
		}

		public void Iterate(IPainter painter)
		{
			long end = EndX;
			if (itText != null)
			{
				while (!itText.IsEob() && itText.CurrentX <= end)
				{
					if (colorData != null)
						SetColor(painter, itText.CurrentX);
					painter.DrawText(itText.CurrentX, itText.CurrentValue);
					itText.Next();
				}
				return;
			}
			if (itValue == null)
				return;

			long start = itValue.CurrentX;
			int color = -1, width = -1;
			while (!itValue.IsEob())
			{
				long x = itValue.CurrentX;
				double y = itValue.CurrentDouble;
				if (x > end)
				{
					// The line is closed at the end of the range with the value found there.
					if (end != long.MaxValue)
						painter.DrawPoint(end, y);
					break;
				}
				int newColor = StyleAt(colorData, x, color);
				int newWidth = StyleAt(widthData, x, width);
				if (newColor != color || newWidth != width)
				{
					// The point is drawn with the old style and again with the new one, so both
					// parts of the line meet without a gap.
					if (color >= 0 || width >= 0)
						painter.DrawPoint(x, y);
					if (newColor != color && newWidth != width)
						painter.SetStyle(newColor, newWidth);
					else if (newColor != color)
						painter.SetColor(newColor);
					else
						painter.SetWidth(newWidth);
					color = newColor;
					width = newWidth;
				}
				painter.DrawPoint(x, y);
				itValue.NextPoint();
			}

			if (!drawSamples)
				return;
			itValue.GotoX(start);
			while (!itValue.IsEob() && itValue.CurrentX <= end)
			{
				if (colorData != null)
					SetColor(painter, itValue.CurrentX);
				painter.DrawSample(itValue.CurrentX, itValue.CurrentDouble);
				itValue.Next();
			}
		}

		private static int StyleAt(IChannelData data, long x, int current)
		{
			if (data == null)
				return current;
			double v = data.GetDouble(x);
			return double.IsNaN(v) ? current : (int)v;
		}

		private void SetColor(IPainter painter, long x)
		{
			double v = colorData.GetDouble(x);
			if (!double.IsNaN(v))
				painter.SetColor((int)v);
		}
	}

	/// <summary>
	/// Walks the length based cache (CachedXYData) of a channel in one length segment of a PLR
	/// length axis; the x values handed to the painter are lengths.
	/// </summary>
	internal class GraphPainterIteratorLength : IGraphPainterIterator
	{
		private readonly PlrLengthAxis axis;
		private readonly LengthScaleSegment segment;
		private bool drawSamples;
		private double startShift;
		private IXYDataIterator it;

		public GraphPainterIteratorLength(PlrLengthAxis axis, LengthScaleSegment segment)
		{
			this.axis = axis;
			this.segment = segment;
		}

		public TimeRange InvalidRange
		{
			get { return new TimeRange(segment.xBegin, segment.xEnd); }
			set { }
		}

		public TimeRange HardRange
		{
			get { return segment.HardRange; }
			set { }
		}

		public long XReference
		{
			get { return segment.xEnd; }
			set { }
		}

		public bool DrawSingleSamples
		{
			get { return drawSamples; }
			set { drawSamples = value; }
		}

		public void ShiftStartPoint(double xSize)
		{
			startShift = double.IsNaN(xSize) || double.IsInfinity(xSize) ? 0 : xSize;
		}

		public bool Init(ChannelRef chanRef, int dimIndex)
		{
			it = null;
			CachedXYData data = axis.GetLengthBasedChannelData(chanRef, segment.xSegment.Begin)
				?? axis.GetLengthBasedChannelData(chanRef, segment.xEnd);
			if (data != null)
				it = data.CreateIterator(segment.lengthBegin - startShift, segment.lengthEnd, dimIndex);
			return it != null;
		}

		public void Iterate(IPainter painter)
		{
			IXTextDataIterator text = it as IXTextDataIterator;
			IXYStyledDataIterator styled = it as IXYStyledDataIterator;
			int color = -1, width = -1;
			while (!it.IsEob())
			{
				if (text != null)
				{
					if (text.CurrentColor != color)
						painter.SetColor(color = text.CurrentColor);
					painter.DrawText(it.CurrentX, text.CurrentText);
				}
				else
				{
					if (styled != null && (styled.CurrentColor != color || styled.CurrentWidth != width))
					{
						if (color >= 0)
							painter.DrawPoint(it.CurrentX, it.CurrentY);
						color = styled.CurrentColor;
						width = styled.CurrentWidth;
						painter.SetStyle(color, width);
					}
					painter.DrawPoint(it.CurrentX, it.CurrentY);
					if (drawSamples)
						painter.DrawSample(it.CurrentX, it.CurrentY);
				}
				it.Next();
			}
		}
	}
}
