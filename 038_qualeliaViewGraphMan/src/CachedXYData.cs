/*
 * Caches samples from channel data over a time range, so a painter can look values up by x and
 * iterate over them. UpdateData reads the x channel from where the last call stopped up to the
 * range end. It pairs each accepted x value with the y channel at the same time and drops points
 * closer than LengthResolution to the previous one. Point lookups and the iterators find positions
 * with FindIndex over the ascending xValues list. Subclasses add per-sample color and width,
 * several y components, or text entries with colors.
 */
using System;
using qualelia.Client.Data;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
	class CachedXYData
	{
		protected long beginTime;
		protected long endTime;
		/// <summary>
		/// Parallel to yValues, so entry i of each list is one sample. Within one range begin, the
		/// x values strictly ascend for a positive LengthResolution, because each accepted x must
		/// reach nextX, which lies above the previous x.
		/// </summary>
		protected FastList<double> xValues;
		protected FastList<double> yValues;
		/// <summary>
		/// Smallest x the next sample may have. It is kept across UpdateData calls so thinning
		/// continues where the last read stopped, and it is reset to 0 when a new range begin
		/// restarts the cache.
		/// </summary>
		protected double nextX;

		public CachedXYData()
		{
			beginTime = 0;
			endTime = 0;
			nextX = 0;

			xValues = new FastList<double>(2048);
			yValues = new FastList<double>(2048);
		}

		/// <summary>
		/// A capacity of 0 or less leaves that list null.
		/// </summary>
		protected CachedXYData(int capacityX, int capacityY)
		{
			beginTime = 0;
			endTime = 0;
			nextX = 0;

			if (capacityX > 0)
				xValues = new FastList<double>(capacityX);
			if (capacityY > 0)
				yValues = new FastList<double>(capacityY);
		}

		public long BeginTime
		{
			get { return beginTime; }
		}

		public long EndTime
		{
			get { return endTime; }
		}

		public double LastX
		{
			get {
				if (xValues.Count <= 0)
					return 0;
				return Math.Max(VirtualEndLength, xValues[xValues.Count - 1]); 
			}
		}

		/// <summary>
		/// An x position past the last sample that LastX, CreateIterator and the iterators treat as
		/// the end of the data; an iterator can emit one extra point there with the last y value.
		/// </summary>
		public double VirtualEndLength
		{
			get; set;
		}

		/// <summary>
		/// FindIndex gives the sample at or before x, or Count past the last sample. Inside the
		/// data the result is a step value, or with bInterpolate a straight line to the next
		/// sample: xs 0,1,2 and ys 10,20,40 at x 1.5 give 20 + 20/1*0.5 = 30. An x before the first
		/// sample gets the first y. Past the end, x above LastX but below nextX gets the last y,
		/// and anything else, an empty cache included, gives NaN.
		/// </summary>
		public virtual double GetYValue(double x, bool bInterpolate)
		{
			int index = FindIndex(x);
			if (index < yValues.Count)
            {
				if (bInterpolate && xValues[index] < x && index + 1 < yValues.Count) 
				{
					double x1 = xValues[index];
					double x2 = xValues[index + 1];
					double y1 = yValues[index];
					double y2 = yValues[index + 1];
					return y1 + (y2 - y1) / (x2 - x1) * (x - x1);
				}
				return yValues[index];
			}

			if (index > 0 && x > LastX && x < nextX)
				return yValues[yValues.Count - 1];

			return Double.NaN;
		}

		/// <summary>
		/// Linear scan over samples with xBegin &lt;= x &lt;= xEnd. With no such sample, min stays
		/// Double.MaxValue and max Double.MinValue, so min &gt; max marks an empty window. NaN y
		/// values fail both comparisons and are ignored.
		/// </summary>
		public virtual void GetMinMax(double xBegin, double xEnd, out double min, out double max)
		{
			int index = 0;
			min = Double.MaxValue;
			max = Double.MinValue;
			while (index < xValues.Count && xValues[index] < xBegin)
				++index;

			while (index < xValues.Count && xValues[index] <= xEnd)
			{
				double yValue = yValues[index];
				if (yValue < min)
					min = yValue;
				if (yValue > max)
					max = yValue;
				++index;
			}
		}

		/// <summary>
		/// Mean over the same closed window as GetMinMax: ys 2 and 4 give 3. An empty window gives
		/// Double.MaxValue, and any NaN y makes the result NaN.
		/// </summary>
		public virtual double GetAverage(double xBegin, double xEnd)
		{
			double sum = 0, yValue;
			int n = 0, index = 0;
			while (index < xValues.Count && xValues[index] < xBegin)
				++index;

			while (index < xValues.Count && xValues[index] <= xEnd)
			{
				yValue = yValues[index];
				sum += yValue;
				++n;
				++index;
			}

			if (n == 0)
				return Double.MaxValue;
			return sum / n;
		}

		/// <summary>
		/// Only the lists are emptied; beginTime, endTime and nextX keep their values, so a later
		/// UpdateData with the same range begin continues from endTime.
		/// </summary>
		public virtual void Clear()
		{
			xValues.Clear();
			yValues.Clear();
		}

		/// <summary>
		/// Guesses a position as if the x values were evenly spaced, then walks linearly to the
		/// index of an exact match, or else of the last x below the target. It returns 0 below the
		/// first x or for an empty list, and Count above the last x. Example: xs 0,1,2,3 give a
		/// step of 3/4 = 0.75. Target 2.5 guesses index 3, but xValues[3] = 3 is too large, so the
		/// walk down stops at 2.
		/// </summary>
		protected int FindIndex(double xValue)
		{
			if (xValues.Count == 0)
				return 0;

			int maxIndex = xValues.Count - 1;
			double minValue = xValues[0];
			double lengthInterval = (xValues[maxIndex] - minValue) / (maxIndex + 1);
			int index = Math.Max(0, Math.Min(maxIndex, (int)(xValue / lengthInterval)));
			// if we are lucky
			if (xValues[index] == xValue)
				return index;

			if (xValue > xValues[maxIndex])
				return maxIndex + 1;

			if (xValues[index] < xValue)
			{
				while (index < maxIndex)
				{
					++index;
					if (xValues[index] == xValue)
						return index;
					if (xValues[index] > xValue)
						return index - 1;
				}
				return maxIndex;
			}

			while (index > 0)
			{
				--index;
				if (xValues[index] <= xValue)
					return index;
			}
			return 0;
		}

		/// <summary>
		/// A new range begin empties the cache and restarts from that time; the same begin
		/// continues from endTime, and an end equal to endTime returns at once. Each x point that
		/// reaches nextX moves the y iterator to the same time. If y has run out, the loop breaks
		/// and endTime becomes that x point's time.
		/// </summary>
		public virtual void UpdateData(TimeRange range, IChannelData xData, ChannelRef channel)
		{
			if (beginTime != range.Begin)
			{
				xValues.Clear();
				yValues.Clear();
				beginTime = range.Begin;
				endTime = beginTime;
				nextX = 0;
			}
			else if (endTime == range.End)
				return; // nothing to be done

			if (xData == null)
				return;

			float interval = channel.LengthResolution;
			TimeRange xDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator xDit = xData.Read(ref xDataRange);
			if (xDit == null || xDataRange.IsEmpty)
				return;

			IChannelData yData = channel.GetData();
			if (yData == null)
				return;

			TimeRange yDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator yDit = yData.Read(ref yDataRange);
			if (yDit == null || yDataRange.IsEmpty)
				return;

			while (!xDit.IsEob())
			{
				if (xDit.CurrentDouble >= nextX)
				{
					yDit.NextX(xDit.CurrentX);
					if (yDit.IsEob())
						break;
					xValues.Add(xDit.CurrentDouble);
					yValues.Add(yDit.CurrentDouble);
					// Next multiple of interval at or beyond x + interval: with interval 0.5, x
					// 1.2 gives ceil(3.4) * 0.5 = 2.0, and x 1.0 gives 1.5.
					nextX = Math.Ceiling((xDit.CurrentDouble + interval) / interval) * interval;
				}
				xDit.NextPoint();
			}
			endTime = xDit.CurrentX;
		}

		/// <summary>
		/// Appends with no ordering check, so callers must add ascending x values for FindIndex to
		/// stay correct. Returns the previous last x, or x itself for the first sample.
		/// </summary>
		public double AddData(double x, double y)
		{
			xValues.Add(x); yValues.Add(y);
			return xValues.Count > 1 ? xValues[xValues.Count - 2] : x;
		}

		/// <summary>
		/// Null when empty or when xBegin lies beyond both the last x and VirtualEndLength.
		/// </summary>
		public virtual IXYDataIterator CreateIterator(double xBegin, double xEnd, int dimIndex)
		{
			if (xValues.Count == 0)
				return null;

			if (xBegin > Math.Max(VirtualEndLength, xValues[xValues.Count - 1]))
				return null;

			return InternalCreateIterator(xBegin, xEnd, dimIndex);
		}

		protected virtual IXYDataIterator InternalCreateIterator(double xBegin, double xEnd, int dimIndex)
		{
			return new CachedXYDataIterator(this, yValues, xBegin, xEnd);
		}

		/// <summary>
		/// Holds the cache's lists by reference and walks them by index, so changes to the cache
		/// show through while it is in use.
		/// </summary>
		protected class CachedXYDataIterator : IXYDataIterator
		{
			protected CachedXYData data;
			protected FastList<double> yValues;
			protected int endIndex;
			protected int currentIndex;
			private bool bEob;
			private bool bInVirtualPoint;

			public CachedXYDataIterator(CachedXYData data, FastList<double> yValues, double xBegin, double xEnd)
			{
				this.data = data;
				this.yValues = yValues;

				// Includes one sample beyond xEnd: xs 0,1,2,3 with xEnd 1.5 give FindIndex 1 and
				// endIndex 2.
				int maxIndex = data.xValues.Count - 1;
				if (xEnd >= data.xValues[maxIndex])
					endIndex = maxIndex;
				else
					endIndex = Math.Min(maxIndex, data.FindIndex(xEnd) + 1);

				GotoX(xBegin);
			}

			/// <summary>
			/// Starts at the sample at or before x, so the first point can lie left of x. An x past
			/// the last sample but within VirtualEndLength starts on the last sample; beyond that
			/// the iterator is at its end.
			/// </summary>
			public void GotoX(double x)
			{
				this.currentIndex = data.FindIndex(x);
				if (this.currentIndex < data.xValues.Count)
				{
					bEob = false;
					bInVirtualPoint = false;
				}
				else if (x <= data.VirtualEndLength)
				{
					bEob = false;
					this.currentIndex = data.xValues.Count - 1;
					bInVirtualPoint = false;
				}
				else
				{
					bEob = true;
					bInVirtualPoint = true;
				}
			}

			/// <summary>
			/// After endIndex, one virtual point follows when the window reaches the last sample
			/// and VirtualEndLength is positive; the next call then ends iteration.
			/// </summary>
			public void Next()
			{
				++currentIndex;
				if (currentIndex > endIndex)
				{
					if (!bInVirtualPoint && data.VirtualEndLength > 0 && endIndex == data.xValues.Count - 1)
						bInVirtualPoint = true;
					else
						bEob = true;  
				}
			}

			public void Prev()
			{
				--currentIndex;
				bEob = currentIndex > endIndex;
			}

			public bool IsEob()
			{
				return bEob;
			}

			public double CurrentX
			{
				get { return bInVirtualPoint ? data.VirtualEndLength : data.xValues[currentIndex]; }
			}

			public double CurrentY
			{
				// At the virtual point currentIndex equals the sample count, so the value comes
				// from the last sample.
				get { return bInVirtualPoint ? yValues[currentIndex - 1] : yValues[currentIndex]; }
			}
		}
	}

	class CachedXYStyledData : CachedXYData
	{
		protected FastList<int> colorValues;
		protected FastList<int> widthValues;

		public CachedXYStyledData()
		{
			colorValues = new FastList<int>(2048);
			widthValues = new FastList<int>(2048);
		}

		public override void Clear()
		{
			base.Clear();
			colorValues.Clear();
			widthValues.Clear();
		}

		/// <summary>
		/// Each sample's color and width start from the channel's ColorIndex and PenWidth. Where a
		/// dynamic channel exists, its value at the sample time replaces them. When that channel
		/// has no value there, the previous one carries over, so every sample gets one color and
		/// one width.
		/// </summary>
		public override void UpdateData(TimeRange range, IChannelData xData, ChannelRef channel)
		{
			if (beginTime != range.Begin)
			{
				xValues.Clear();
				yValues.Clear();
				colorValues.Clear();
				widthValues.Clear();
				beginTime = range.Begin;
				endTime = beginTime;
				nextX = 0;
			}
			else if (endTime == range.End)
				return; // nothing to be done

			if (xData == null)
				return;

			float interval = channel.LengthResolution;
			TimeRange xDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator xDit = xData.Read(ref xDataRange);
			if (xDit == null || xDataRange.IsEmpty)
				return;

			IChannelData yData = channel.GetData();
			if (yData == null)
				return;

			TimeRange yDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator yDit = yData.Read(ref yDataRange);
			if (yDit == null || yDataRange.IsEmpty)
				return;

			TimeRange colorDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator colorDit = channel.GetDynamicColorData() == null ? null : channel.GetDynamicColorData().Read(ref colorDataRange);
			int startColor = channel.ColorIndex;

			TimeRange widthDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator widthDit = channel.GetDynamicWidthData() == null ? null : channel.GetDynamicWidthData().Read(ref widthDataRange);
			int startWidth = channel.PenWidth;

			while (!xDit.IsEob())
			{
				if (xDit.CurrentDouble >= nextX)
				{
					yDit.NextX(xDit.CurrentX);
					if (yDit.IsEob())
						break;
					xValues.Add(xDit.CurrentDouble);
					yValues.Add(yDit.CurrentDouble);
					if (colorDit != null)
					{
						colorDit.NextX(xDit.CurrentX);
						if(!colorDit.IsEob())
							startColor= (int)colorDit.CurrentDouble;
					}
					colorValues.Add(startColor);
					if (widthDit != null)
					{
						widthDit.NextX(xDit.CurrentX);
						if (!widthDit.IsEob())
							startWidth = (int)widthDit.CurrentDouble;
					}
					widthValues.Add(startWidth);
					nextX = Math.Ceiling((xDit.CurrentDouble + interval) / interval) * interval;
                }
				xDit.NextPoint();
			}
			endTime = xDit.CurrentX;
		}

		protected override IXYDataIterator InternalCreateIterator(double xBegin, double xEnd, int dimIndex)
		{
			return new CachedXYStyledDataIterator(this, yValues, xBegin, xEnd, colorValues, widthValues);
		}

		protected class CachedXYStyledDataIterator : CachedXYDataIterator, IXYStyledDataIterator
		{
			FastList<int> colorValues;
			FastList<int> widthValues;

			public CachedXYStyledDataIterator(
				CachedXYStyledData data,
				FastList<double> yValues,
				double xBegin,
				double xEnd,
				FastList<int> colorValues,
				FastList<int> widthValues) : base(data, yValues, xBegin, xEnd)
			{
				this.colorValues = colorValues;
				this.widthValues = widthValues;
			}

			/// <summary>
			/// Clamped to the last entry, which covers the virtual point.
			/// </summary>
			public int CurrentColor
			{ get { return colorValues[Math.Min(currentIndex, colorValues.Count - 1)]; } }

			public int CurrentWidth
			{ get { return widthValues[Math.Min(currentIndex, widthValues.Count - 1)]; } }
        }
	}

	/// <summary>
	/// Component 0 is the base yValues list, so GetYValue, GetMinMax and GetAverage see that
	/// component.
	/// </summary>
	class CachedXYVectorData : CachedXYData
	{
		protected FastList<double>[] yVectorValues;

		public CachedXYVectorData(int dimension)
		{
			if (dimension < 1)
				dimension = 1;
			yVectorValues = new FastList<double>[dimension];
			yVectorValues[0] = yValues;
			for (int i = 1; i < yVectorValues.Length; ++i)
				yVectorValues[i] = new FastList<double>(2048);
		}

		public int Dimension
		{ get { return yVectorValues.Length; } }

		public override void Clear()
		{
			base.Clear();
			foreach (FastList<double> yVector in yVectorValues)
				yVector.Clear();
		}

		/// <summary>
		/// The channel must be a VectorChannelRef. The graph's BeginZone and EndZone data, when
		/// present, give a window of component indices per sample. Components outside it, or with
		/// no readable data, get NaN, so every list gains one entry per accepted x and stays
		/// aligned with xValues.
		/// </summary>
		public override void UpdateData(TimeRange range, IChannelData xData, ChannelRef channel)
		{
			if (beginTime != range.Begin)
			{
				xValues.Clear();
				foreach (FastList<double> yVector in yVectorValues)
					yVector.Clear();
				beginTime = range.Begin;
				endTime = beginTime;
				nextX = 0;
			}
			else if (endTime == range.End)
				return; // nothing to be done

			if (xData == null)
				return;

			float interval = channel.LengthResolution;
			TimeRange xDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator xDit = xData.Read(ref xDataRange);
			if (xDit == null || xDataRange.IsEmpty)
				return;

			VectorChannelRef vChannel = channel as VectorChannelRef;
			IChannelDataIterator[] yDit = new IChannelDataIterator[yVectorValues.Length];
			for (int i = 0; i < yVectorValues.Length; ++i)
			{
				IChannelData yData = vChannel.GetData(i);
				if (yData == null)
					continue;
				TimeRange yDataRange = new TimeRange(endTime, range.End);
				IChannelDataIterator dit = yData.Read(ref yDataRange);
				if (dit == null || yDataRange.IsEmpty)
					continue;
				yDit[i] = dit;
			}

			IChannelDataIterator yWindowDitMin = null;
			IChannelDataIterator yWindowDitMax = null;
			if (channel.yAxis != null)
			{
				Graph2D g = channel.yAxis.Graph as Graph2D;
				if (g.BeginZone?.Data != null)
				{
					TimeRange beginRange = new TimeRange(endTime, range.End);
					yWindowDitMin = g.BeginZone.Data.Read(ref beginRange);
					if (beginRange.IsEmpty)
						yWindowDitMin = null;
				}

				if (g.EndZone?.Data != null)
				{
					TimeRange endRange = new TimeRange(endTime, range.End);
					yWindowDitMax = g.EndZone.Data.Read(ref endRange);
					if (endRange.IsEmpty)
						yWindowDitMax = null;
                }
			}

			while (!xDit.IsEob())
			{
				if (xDit.CurrentDouble >= nextX)
				{
					int iBeginNaN = 0;
					if (yWindowDitMin != null)
					{
						yWindowDitMin.NextX(xDit.CurrentX);
						if (!yWindowDitMin.IsEob())
							iBeginNaN = Math.Min(yVectorValues.Length, Math.Max(0, (int)yWindowDitMin.CurrentDouble));
					}

					// The end value is inclusive, hence + 1: with dimension 8, begin 2 and end 5
					// give iBeginNaN 2 and iEndNaN 6, so components 0, 1, 6 and 7 get NaN.
					int iEndNaN = yVectorValues.Length;
					if (yWindowDitMax != null)
					{
						yWindowDitMax.NextX(xDit.CurrentX);
						if (!yWindowDitMax.IsEob())
							iEndNaN = Math.Min(yVectorValues.Length, Math.Max(0, (int)yWindowDitMax.CurrentDouble + 1));
					}

					// Stops at the first component that runs out of data, before any list has
					// grown in this sample.
					for (int i = iBeginNaN; i < iEndNaN; ++i)
					{
						if (yDit[i] == null)
							continue;
						yDit[i].NextX(xDit.CurrentX);
						if (yDit[i].IsEob())
						{
							// Setting endTime to this sample's time rather than range.End makes
							// the next call read from here.
							endTime = xDit.CurrentX;
							return;
						}
					}

					for (int i = 0; i < iBeginNaN; ++i)
						yVectorValues[i].Add(Double.NaN);
					// Math.Max stops a component from getting two NaN entries in an inverted
					// window: begin 5 and end 2 give iEndNaN 3, so the first loop covers 0 to 4
					// and this one 5 to 7.
					for (int i = Math.Max(iBeginNaN, iEndNaN); i < yVectorValues.Length; ++i)
						yVectorValues[i].Add(Double.NaN);
					for (int i = iBeginNaN; i < iEndNaN; ++i)
					{
						IChannelDataIterator dit = yDit[i];
						if (dit == null)
						{
							yVectorValues[i].Add(Double.NaN);
							continue;
						}
						yVectorValues[i].Add(dit.CurrentDouble);
                    }
					xValues.Add(xDit.CurrentDouble);
					nextX = Math.Ceiling((xDit.CurrentDouble + interval) / interval) * interval;
				}
				xDit.NextPoint();
			}
			endTime = xDit.CurrentX;
		}

		protected override IXYDataIterator InternalCreateIterator(double xBegin, double xEnd, int dimIndex)
		{
			if (dimIndex >= yVectorValues.Length)
				return null;
			return new CachedXYDataIterator(this, yVectorValues[dimIndex], xBegin, xEnd);
		}
	}

	class CachedXTextColorData : CachedXYData
	{
		protected FastList<string> textValues;
		protected FastList<int> colorValues;

		public CachedXTextColorData() : base(16, 0)
		{
			textValues = new FastList<string>(16);
			colorValues = new FastList<int>(16);
        }

		/// <summary>
		/// Skips base.Clear, which would call Clear on the unallocated yValues list.
		/// </summary>
		public override void Clear()
		{
			xValues.Clear();
			textValues.Clear();
			colorValues.Clear();
		}

		/// <summary>
		/// For each text entry not earlier than the x iterator's time, moves the x iterator to that
		/// time minus Timebase. It then steps forward until the x value rises above the one found
		/// there, and stores that x with the text and current color. Past the input checks, endTime
		/// always ends at range.End.
		/// </summary>
		public override void UpdateData(TimeRange range, IChannelData xData, ChannelRef channel)
		{
			if (beginTime != range.Begin)
			{
				xValues.Clear();
				textValues.Clear();
				colorValues.Clear();
				beginTime = range.Begin;
				endTime = beginTime;
			}
			else if (endTime == range.End)
				return; // nothing to be done

			if (xData == null)
				return;

			TimeRange xDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator xDit = xData.Read(ref xDataRange);
			if (xDit == null || xDataRange.IsEmpty)
				return;

			ITextChannelData yData = channel.GetTextData();
			if (yData == null)
				return;

			TimeRange yDataRange = new TimeRange(endTime, range.End);
			ITextChannelDataIterator yDit = yData.Read(yDataRange);
			if (yDit == null)
				return;

			TimeRange colorDataRange = new TimeRange(endTime, range.End);
			IChannelDataIterator colorDit = channel.GetDynamicColorData() == null ? null : channel.GetDynamicColorData().Read(ref colorDataRange);
			int startColor = channel.ColorIndex;

			// we need to skip the irrelevant text values
			while (!yDit.IsEob())
			{
				if (yDit.CurrentX >= xDit.CurrentX)
				{
					xDit.NextX(yDit.CurrentX - xDit.Timebase);
					if (xDit.IsEob())
						break;

					double lastX = xDit.CurrentDouble;
					double currentX = lastX;
					do 
                    {
						xDit.NextPoint();
						if (xDit.IsEob())
						{
							endTime = range.End;
							return;
						}
						currentX = xDit.CurrentDouble;
					} while (!Double.IsNaN(currentX) &&  currentX <= lastX);
						
					xValues.Add(currentX);
					textValues.Add(yDit.CurrentValue);
					if (colorDit != null)
					{
						colorDit.NextX(xDit.CurrentX);
						if (!colorDit.IsEob())
							startColor = (int)colorDit.CurrentDouble;
					}
					colorValues.Add(startColor);
				}
				yDit.Next();
			}
			endTime = range.End;
		}

		/// <summary>
		/// Text of the entry at or before x, or the last text past the end. Returns null when
		/// nothing is stored or x lies before the first entry.
		/// </summary>
		public virtual String GetTextValue(double x)
		{
			if (textValues.Count == 0)
				return null;
			int index = FindIndex(x);
			if (index == 0 && xValues[0] > x)
				return null;
			if (index < textValues.Count)
				return textValues[index];
			return textValues[textValues.Count - 1];
		}

		/// <summary>
		/// Unlike the base version, it ignores xBegin and VirtualEndLength.
		/// </summary>
		public override IXYDataIterator CreateIterator(double xBegin, double xEnd, int dimIndex)
		{
			if (xValues.Count == 0)
				return null;
			return new CachedXTextColorDataIterator(this, textValues, colorValues, xBegin, xEnd);
		}

		protected class CachedXTextColorDataIterator : CachedXYDataIterator, IXTextDataIterator
		{
			FastList<string> textValues;
			FastList<int> colorValues;

			public CachedXTextColorDataIterator(CachedXTextColorData data,
				FastList<string> textValues,
				FastList<int> colorValues,
				double xBegin,
				double xEnd) : base(data, null, xBegin, xEnd)
			{
				this.textValues = textValues;
				this.colorValues = colorValues;
			}

			public string CurrentText
			{ get { return textValues[Math.Min(currentIndex, textValues.Count - 1)]; } }

			public int CurrentColor
			{ get { return colorValues[Math.Min(currentIndex, colorValues.Count - 1)]; } }
		}
	}
}
