/*
 * Feeds a painter with the points of a length-based channel. Init clears the previous iterators
 * and reads a value iterator (numeric or text) over invalidRange, moved back by the shift set in
 * ShiftStartPoint, plus optional dynamic color and width iterators. Iterate then picks one drawing
 * routine based on which iterators exist. The numeric routines draw points up to the axis
 * LengthReference and redraw at each length where the integer color or width changes. When
 * DrawSingleSamples is set, they rewind and draw samples as well. Text entries are mapped from
 * time to length through the axis.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Client.ChannelData;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
  /// <summary>
  /// Provides iteration over data values in a length data channel to be painted.
  /// </summary>
	internal class GraphPainterIteratorHdLength: IGraphPainterIterator
	{
		/// <summary>
		/// May be null: numeric routines then draw without a length limit, and IterateText draws
		/// nothing.
		/// </summary>
		private Graph graph;
		private bool drawSamples;

    /// <summary>
    /// Number of length units Init steps back from the range start before reading; set by
    /// ShiftStartPoint.
    /// </summary>
    private long startShiftLength;
    private TimeRange invalidRange;

    /// <summary>
    /// Set by Init; the color and width iterators carry their style value in CurrentDouble, which
    /// the routines cast to int.
    /// </summary>
    private HdLengthIterator itValue;
    private HdLengthIterator itColor;
    private HdLengthIterator itWidth;

    private HdTextIterator itTextValue;

		public GraphPainterIteratorHdLength(Graph graph)
		{
			this.graph = graph;
		}

    /// <summary>
    /// Returns the range of invalid values in all data which has been provided to this iterator
    /// until the last call to method Init.
    /// </summary>
    /// <remarks> <see cref="Init"/> method and <see cref="IGraphPainterIterator.DrawSingleSamples"/> method.</remarks>
    public TimeRange InvalidRange
    {
      get { return invalidRange; }
      set
      {
        invalidRange.Begin = value.Begin;
        // End is kept at least one millisecond (10,000 ticks) after Begin, e.g. Begin = End = 500
        // gives End = 10,500.
        invalidRange.End = Math.Max(value.End, value.Begin + TimeSpan.FromMilliseconds(1.0).Ticks);
      }
    }

    public bool DrawSingleSamples
    {
      get { return drawSamples; }
      set { drawSamples = value; }
    }

    public TimeRange HardRange
    {
      // Reports the full long range; assignments are ignored.
      get { return new TimeRange(long.MinValue, long.MaxValue); }
      set { }
    }

    public long XReference
    {
      // Always long.MaxValue; assignments are ignored.
      get { return long.MaxValue; }
      set { }
    }

    public void ShiftStartPoint(double xSize)
    {
      // The cast truncates toward zero, e.g. 12.9 becomes 12.
      startShiftLength = (long) xSize;
    }

    /// <summary>
    /// Provides data to be iterated over for drawing.
    /// </summary>
    /// <param name="chanRef">the channel reference that provides the data</param>
    /// <param name="dimIndex">the index of the dimension in the data. Scalar references ignore it.</param>
    /// <remarks><see cref="Iterate"/> method</remarks>
    public bool Init(ChannelRef chanRef, int dimIndex)
    {
	    // All iterators are cleared first, so a failed read cannot leave an iterator from an
	    // earlier call.
	    itValue = null;
	    itColor = null;
	    itWidth = null;
	    itTextValue = null;
	    // The reads below take this range and not invalidRange, so adjusting it leaves the stored
	    // invalid range unchanged.
	    TimeRange extRange = new TimeRange(invalidRange.Begin, invalidRange.End);
	    IChannelData iCD;

      // A text result is kept only if it is an HdTextIterator; otherwise itTextValue stays null.
      if (chanRef.IsText)
      {
        ITextChannelData itCD = chanRef.GetTextData();
        if (itCD != null)
          itTextValue = itCD.Read(extRange) as HdTextIterator;
      }
      else
      {
        // Vector references read the requested dimension; anything that is not HdLengthChannelData
        // leaves tChan null and no value iterator.
        HdLengthChannelData tChan =
          (chanRef.IsVector ? ((HdVectorChannelRef) chanRef).GetData(dimIndex) : chanRef.GetData()) as
          HdLengthChannelData;
        IHdLengthIterator itCD = tChan?.HdLengthIterator;
        if (itCD != null)
        {
          // avoid rounding errors
          itCD.GotoX(extRange.Begin);
          // Steps back startShiftLength length units from the range start and takes the X found
          // there as the new read start, so drawing begins before the visible start.
          itCD.GotoL(itCD.L - startShiftLength);
          extRange.Begin = itCD.X;
          // Read takes the range by ref and may change it; the color read below uses the range as
          // changed here.
          itValue = tChan.Read(ref extRange) as HdLengthIterator;
        }
      }

    TimeRange extRangeColor = extRange;
    iCD = chanRef.GetDynamicColorData();
    if (iCD != null)
      itColor = iCD.Read( ref extRange) as HdLengthIterator;

		// Width reads from extRangeColor, the value taken before the color read, and not from
		// extRange after it.
		TimeRange extRangeWidth = extRangeColor;
    iCD = chanRef.GetDynamicWidthData();
    if (iCD != null)
      itWidth = iCD.Read(ref extRangeWidth) as HdLengthIterator;

		// Only a value or text iterator counts as success; color or width data alone returns
		// false.
		return itValue != null || itTextValue != null;
	}

    /// <summary>
    /// Iterates over initialized data applying data point filtering.
    /// </summary>
    public void Iterate(IPainter painter)
    {
      // Numeric data takes priority over text. Among the numeric routines, having both style
      // iterators selects the combined routine, then width alone, then color alone, then plain
      // drawing.
      if (itValue != null)
      {
        if (itColor != null && itWidth != null)
          IterateNumericDynStyle(painter);
        else if (itWidth != null)
          IterateNumericDynWidth(painter);
        else if (itColor != null)
          IterateNumericDynColor(painter);
        else
          IterateNumeric(painter);
      }
      else if (itTextValue != null)
      {
        if (itColor == null)
          IterateText(painter);
        else
        {
          IterateTextDynColor(painter);
        }
      }
    }

    private void IterateNumeric(IPainter painter)
    {
      // Without a graph or axis there is no limit; otherwise the limit is the length axis
      // LengthReference, and the cast requires an HdLengthAxis.
      long xAxisMax_L = long.MaxValue;
      if (graph?.xAxis != null)
        xAxisMax_L = ((HdLengthAxis) graph.xAxis).LengthReference;
      // Saved so the sample pass can rewind to the same start.
      long itValue_startValue_X = itValue.CurrentX;
      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        painter.DrawPoint(itValue.CurrentLong, itValue.CurrentDouble);
        itValue.NextPoint();
      }
      // The first point past the limit is drawn at the limit, e.g. limit 1000 and next point 1200
      // with value 3.5 draws (1000, 3.5), so the line reaches the axis end.
      if (itValue.CurrentLong > xAxisMax_L)
        painter.DrawPoint(xAxisMax_L, itValue.CurrentDouble);
      if (!drawSamples)
        return;
      // The sample pass steps with Next, while the point pass steps with NextPoint.
      itValue.GotoX(itValue_startValue_X);
      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        painter.DrawSample(itValue.CurrentLong, itValue.CurrentDouble);
        itValue.Next();
      }
    }
    /// <summary>
    /// Iterate over a channel with dynamic color and dynamic width
    /// </summary>
    private void IterateNumericDynStyle(IPainter painter)
    {
      long xAxisMax = long.MaxValue;
      if (graph?.xAxis != null)
        xAxisMax = ((HdLengthAxis)graph.xAxis).LengthReference;

      // Saved so the sample pass can rewind all three iterators to this X.
      long itValueStart = itValue.CurrentX;
      
      // Both flags start true so the first handled change moves both style iterators past their
      // first entry.
      bool colorChanged = true, widthChanged = true;
      int cColor = (int)itColor.CurrentDouble;
      int cWidth = (int)itWidth.CurrentDouble;
      painter.SetStyle(cColor, cWidth);
      // curLength is the length of the next style change; it starts at the earlier of the two
      // style positions.
      long curLength = Math.Min(itColor.CurrentLong, itWidth.CurrentLong);
      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax))
      {
        // Every style change at or before the current value's length is handled before that value
        // is drawn.
        while (itValue.CurrentLong >= curLength)
        {
          // A change less than one Lengthbase before the point is snapped onto it: with Lengthbase
          // 10 and a point at 100, a change at 95 is drawn at 100, while one at 85 stays at 85.
          if (curLength > itValue.CurrentLong - itValue.Lengthbase)
            curLength = itValue.CurrentLong;

          // The same spot is drawn with the old style, the style is switched, and the spot is
          // drawn again, so the old segment ends there and the new one starts there.
          painter.DrawPoint(curLength, itValue.CurrentDouble);
				  painter.SetStyle(cColor, cWidth);
          painter.DrawPoint(curLength, itValue.CurrentDouble);
          // Only the iterator whose change was just applied is advanced.
          if (colorChanged)
          {
            colorChanged = false;
            itColor.NextPoint();
          }
          if (widthChanged)
          {
            widthChanged = false;
            itWidth.NextPoint();
          }
          // MaxValue means no further change was found, which ends the inner loop for this value.
          curLength = long.MaxValue;
          while (!itColor.IsEob() || !itWidth.IsEob())
          {
            // Width entries up to the current colour position, or all of them once colour has
            // ended, are consumed. Scanning stops at the first one that changes the width.
            while (!itWidth.IsEob() && (itColor.IsEob() || itColor.CurrentLong >= itWidth.CurrentLong))
            {
              if ((int)itWidth.CurrentDouble != cWidth)
              {
                widthChanged = true;
                break;
              }

              itWidth.NextPoint();
            }
            // A color entry counts as a change only if its integer value differs from the current
            // color.
            colorChanged = !itColor.IsEob() && ((int) itColor.CurrentDouble != cColor);
            // If both change, the earlier one is applied and the other flag is cleared so it is
            // found again later. For example, color at 300 and width at 250 applies width at 250.
            // Equal positions apply both at once.
            if (colorChanged && widthChanged)
            {
              if (itColor.CurrentLong < itWidth.CurrentLong) widthChanged = false;
              else
              {
                if (itColor.CurrentLong > itWidth.CurrentLong) colorChanged = false;
                else
                {
                  curLength = itColor.CurrentLong;
                  cColor = (int)itColor.CurrentDouble;
                  cWidth = (int)itWidth.CurrentDouble;
                  break;
                }
              }
            }
            if (colorChanged)
            {
              curLength = itColor.CurrentLong;
              cColor = (int) itColor.CurrentDouble;
              break;
            }
            if (widthChanged)
            {
              curLength = itWidth.CurrentLong;
              cWidth = (int) itWidth.CurrentDouble;
              break;
            }
            // A color entry equal to the current color is skipped, and the search continues.
            itColor.NextPoint();
          }
        }

        // After any style changes, the value point itself is drawn in the current style.
        painter.DrawPoint(itValue.CurrentLong, itValue.CurrentDouble);
        itValue.NextPoint();
      }

      if (itValue.CurrentLong > xAxisMax)
				painter.DrawPoint(xAxisMax, itValue.CurrentDouble);

      if (!drawSamples)
        return;

      itValue.GotoX(itValueStart);
      itColor.GotoX(itValueStart);
      itWidth.GotoX(itValueStart);

      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax))
      {
        // Each sample looks up its style by moving both style iterators to its X; an iterator that
        // is at its end leaves that attribute as it is.
        itColor.GotoX(itValue.CurrentX);
        itWidth.GotoX(itValue.CurrentX);
        if (!itColor.IsEob() && !itWidth.IsEob())
          painter.SetStyle((int)itColor.CurrentDouble, (int)itWidth.CurrentDouble);
        else if (!itColor.IsEob())
          painter.SetColor((int)itColor.CurrentDouble);
        else if (!itWidth.IsEob())
          painter.SetWidth((int)itWidth.CurrentDouble);

        painter.DrawSample(itValue.CurrentLong, itValue.CurrentDouble);

        // goto to next point
        itValue.Next();
      }
    }
    /// <summary>
    /// Iterate over a channel with a dynamic width
    /// </summary>
    private void IterateNumericDynWidth(IPainter painter)
    {
      long xAxisMax_L = long.MaxValue;
      if (graph?.xAxis != null)
        xAxisMax_L = ((HdLengthAxis) graph.xAxis).LengthReference;

      long itValue_startValue_X = itValue.CurrentX;
      
      // Same scheme as IterateNumericDynStyle with width only: curLength marks the next width
      // change, and entries with an unchanged integer width are skipped.
      long curLength = itWidth.CurrentLong;
      int cWidth = (int)itWidth.CurrentDouble;
      painter.SetWidth(cWidth);
      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        while (itValue.CurrentLong >= curLength)
        {
          if (curLength > itValue.CurrentLong - itValue.Lengthbase)
            curLength = itValue.CurrentLong;

          painter.DrawPoint(curLength, itValue.CurrentDouble);
          painter.SetWidth((int) cWidth);
          painter.DrawPoint(curLength, itValue.CurrentDouble);

          // Moves past the entry just applied, then searches for the next entry whose integer
          // width differs.
          itWidth.NextPoint();
          curLength = long.MaxValue;
          while (!itWidth.IsEob())
          {
            if ((int)itWidth.CurrentDouble != cWidth)
            {
              curLength = itWidth.CurrentLong;
              cWidth = (int) itWidth.CurrentDouble;
              break;
            }
            itWidth.NextPoint();
          }
        }

        painter.DrawPoint(itValue.CurrentLong, itValue.CurrentDouble);
        itValue.NextPoint();
      }

      if (itValue.CurrentLong > xAxisMax_L)
        painter.DrawPoint(xAxisMax_L, itValue.CurrentDouble);

      if (!drawSamples)
        return;

      itValue.GotoX(itValue_startValue_X);
      itWidth.GotoX(itValue_startValue_X);

      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        itWidth.GotoX(itValue.CurrentX);
        if (!itWidth.IsEob())
          painter.SetWidth((int)itWidth.CurrentDouble);

        painter.DrawSample(itValue.CurrentLong, itValue.CurrentDouble);

        // goto to next point
        itValue.Next();
      }
    }

    /// <summary>
    /// Iterate over a channel with a dynamic color
    /// </summary>
    private void IterateNumericDynColor(IPainter painter)
    {
      long xAxisMax_L = long.MaxValue;
      if (graph?.xAxis != null)
        xAxisMax_L = ((HdLengthAxis) graph.xAxis).LengthReference;
      long itValue_startValue_X = itValue.CurrentX;
      
      // Same scheme with color only: curLength marks the next color change, and entries with an
      // unchanged integer color are skipped.
      long curLength = itColor.CurrentLong;
      int cColor = (int)itColor.CurrentDouble;
      painter.SetColor(cColor);
      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        while (itValue.CurrentLong >= curLength)
        {
          if (curLength > itValue.CurrentLong - itValue.Lengthbase)
            curLength = itValue.CurrentLong;

          painter.DrawPoint(curLength, itValue.CurrentDouble);
          painter.SetColor((int) cColor);
          painter.DrawPoint(curLength, itValue.CurrentDouble);

          itColor.NextPoint();
          curLength = long.MaxValue;
          while (!itColor.IsEob())
          {
            if ((int) itColor.CurrentDouble != cColor)
            {
              curLength = itColor.CurrentLong;
              cColor = (int) itColor.CurrentDouble;
              break;
            }

            itColor.NextPoint();
          }
        }

        painter.DrawPoint(itValue.CurrentLong, itValue.CurrentDouble);
        itValue.NextPoint();
      }

      if (itValue.CurrentLong > xAxisMax_L)
        painter.DrawPoint(xAxisMax_L, itValue.CurrentDouble);

      if (!drawSamples)
        return;

      itValue.GotoX(itValue_startValue_X);
      itColor.GotoX(itValue_startValue_X);

      while (!itValue.IsEob() && (itValue.CurrentLong <= xAxisMax_L))
      {
        itColor.GotoX(itValue.CurrentX);
        if (!itColor.IsEob())
          painter.SetColor((int)itColor.CurrentDouble);
        
        painter.DrawSample(itValue.CurrentLong, itValue.CurrentDouble);

        // goto to next point
        itValue.Next();
      }
    }

    private void IterateText(IPainter painter)
    {
      // Text positions are times, so a length axis is needed to place them; without one, nothing
      // is drawn.
      HdLengthAxis lengthXAxis = graph == null ? null : graph.xAxis as HdLengthAxis;
      if (lengthXAxis == null)
        return;
      while (!itTextValue.IsEob())
      {
        // A negative length means the time has no length position, and that entry is skipped.
        long l = lengthXAxis.TimeToLength(itTextValue.CurrentX);
        if (l >= 0)
          painter.DrawText(l, itTextValue.CurrentValue);
        itTextValue.Next();
      }
    }

    private void IterateTextDynColor(IPainter painter)
    {
    }
  }
}
