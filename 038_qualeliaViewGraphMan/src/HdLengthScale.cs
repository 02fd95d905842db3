/*
 * Holds the visible length range [Start, Stop] in units of 1/Factor of the displayed unit. It
 * derives axis divisions from that range. Labels count from the start of each product range the
 * axis reports (StartRel), and CreateDivisions also builds the pixel spans between axis gaps.
 * Drag, Zoom, Goto and SetSpan move or resize the range, then ValidateSpan clamps its width
 * between minSpan and maxSpan, anchored left, right or at the center. FormatValue uses the format
 * string and precision that CreateDivisions last set.
 */
using System;
using System.Collections.Generic;
using qualelia.HD.Client.Interfaces;
using System.Xml;
using qualelia.View.GraphMan.Utility;
using System.Drawing;

namespace qualelia.View.GraphMan
{
  internal class HdLengthScale : Scale, ITimeScale
  {
    /// <summary>
    /// Scale units per displayed unit: the constructor multiplies the span by it, and labels divide
    /// by it.
    /// </summary>
    public const int Factor = 1000;
    /// <summary>
    /// Empty until CreateDivisions sets it; until then FormatValue uses the base class formatting.
    /// </summary>
    private string baseFormatString = string.Empty;
    private static string formatSpan = @"hh\:mm\:ss\.fff";
    private static string formatDate = @"HH:mm:ss.fff";
    /// <summary>
    /// Decimal places chosen by CreateDivisions for the current step size.
    /// </summary>
    private int basePrecision;
    public long Start;
    public long Stop;

    /// <summary>
    /// Replaced by the axis list on each CreateDivisions call, and cleared when no divisions can be
    /// made.
    /// </summary>
    private List<ProductRangeInfo> productRanges = new List<ProductRangeInfo>();
    /// <summary>
    /// Pixel intervals between axis gaps, rebuilt by CreateDivisions.
    /// </summary>
    private List<KeyValuePair<float, float>> noGapRangesPx = new List<KeyValuePair<float, float>>();
    /// <summary>
    /// Span bounds used by ValidateSpan; they start at 1 and long.MaxValue until ValidateSpan(int,
    /// int, HdLengthAlign) or LoadFromXml sets them.
    /// </summary>
    private long minSpan;
    private long maxSpan;

    public HdLengthScale(double span)
    {
      Start = 0;
      // Example: a span of 2.5 gives Stop = 2500.
      Stop = (long) (span * Factor);
      minSpan = 1;
      maxSpan = long.MaxValue;
    }

    public override bool IsEqualRange(Scale scale)
    {
      var tScale = scale as HdLengthScale;
      // Span limits are not compared, only direction and bounds.
      return tScale != null && tScale.bReverse == bReverse && tScale.Start == Start && tScale.Stop == Stop;
    }

    public override Scale Clone()
    {
      // The span passed here is only a starting value, since Start and Stop are copied over it
      // right after.
      return new HdLengthScale(Span/Factor)
      {
        bReverse = bReverse,
        minSpan = minSpan,
        maxSpan = maxSpan,
        Start = Start,
        Stop = Stop
      };
    }
    
    public override double X => Start;

    public override double Y => Stop;

    public long Span => (Stop - Start);

    public List<KeyValuePair<float, float>> NoGapRangesPx => noGapRangesPx;

    public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
    {
      if (string.IsNullOrEmpty(baseFormatString))
        return base.FormatValue(value, extraPrecision, forcedPrecision);
      // The first Format turns "{{0:f{0}}}" plus the unit into "{0:fN}" plus the unit, and the
      // second formats the value. For example, precision 2 and unit m turn 1.5 into 1.50m.
      return string.Format(string.Format(baseFormatString, forcedPrecision >= 0 ? forcedPrecision : basePrecision + extraPrecision), value);
    }

    public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
    {
      bReverse = axis.Reverse;
      // we need the value in seconds for the labels, but the division logic work best with an 
      // integral value, so we start by ms, divide it, and divide every division value by 1000.
      iStart = 0;
      tickPercentage = 1;
      HdLengthAxis hdAxis = axis as HdLengthAxis;
      // Without a length axis or with zero pixels, there are no divisions and no product ranges.
      if (hdAxis == null || pixelRange == 0)
      {
        iStart = 0;
        tickPercentage = 0;
        productRanges.Clear();
        return new Scale.Division[0];
      }

      double step = 1;
      // The step is the power of ten at or below the span times 0.1, 0.25, 0.5 or 1. For a span of
      // 3700 units, val is 3.7 and start is 3.7, which is below 6, so step is 0.5 and the
      // precision is 1 decimal. tickPercentage is 0.5/3.7, and the step becomes 500 units.
      double val = Span/(double) Factor;
      int order = (int) Math.Floor(Math.Log10(val));
      double start = (val/(Math.Pow(10, order)));
      step *= val/start;
      order = 1 - order;
      if (start <= 1.25)
      {
        step *= 0.1;
      }
      else
      {
        if (start < 2.5)
        {
          step *= 0.25;
          order++;
        }
        else
        {
          if (start < 6)
          {
            step *= 0.5;
          }
          else
          {
            order--;
          }
        }
      }
      // Precision never goes below zero decimals.
      order = Math.Max(0, order);
      tickPercentage = step/val;
      basePrecision = order;
      
      productRanges = hdAxis.ProductRanges;
      baseFormatString = @"{{0:f" + @"{0}}}" + hdAxis.Unit;

      string sFormat = string.Format(baseFormatString, order);
      step *= Factor;

      double tick = 0;
      double seconds = 0;
      List<Division> divisions = new List<Division>();

      if (productRanges.Count > 0)
      {
        ProductRangeInfo prod = productRanges[0];
        // Before the first range, label values count back from that range's StartRel and are
        // rounded up to a step multiple; negative values are labelled "?".
        seconds = Math.Ceiling((Start - prod.Start + prod.StartRel)/step)*step;
        tick = (prod.Start + seconds - prod.StartRel);
        while (tick <= prod.Start)
        {
          // Only ticks inside [Start, Stop] produce a division, but counting runs on so label
          // values stay aligned.
          if (tick >= Start && tick <= Stop)
          divisions.Add(new Division((int) hdAxis.LengthToPixel((long)tick, this, false),
                                     (seconds < 0 ? "?" : TextFormatter.RemoveZeros(string.Format(sFormat, seconds / Factor)))));
          seconds += step;
          tick += step;
        }

        foreach (ProductRangeInfo pri in productRanges)
        {
          // Each range restarts counting at its StartRel rounded up to a step multiple, and tick
          // maps that value back to an absolute length.
          seconds = Math.Ceiling(pri.StartRel/step)*step;
          tick = (pri.Start + seconds - pri.StartRel);
          while (tick <= pri.Stop)
          {
            if (tick >= Start && tick <= Stop)
              divisions.Add(new Division((int) hdAxis.LengthToPixel((long) tick, this, false), TextFormatter.RemoveZeros(string.Format(sFormat, seconds/Factor))));
            seconds += step;
            tick += step;
          }
        }

        // After the last range, counting continues from the last tick up to Stop.
        while (tick <= Stop)
        {
          if (tick >= Start && tick <= Stop)
          divisions.Add(new Division((int) hdAxis.LengthToPixel((long)tick, this, false), TextFormatter.RemoveZeros(string.Format(sFormat, seconds / Factor))));
          seconds += step;
          tick += step;
        }
      }

      // Without product ranges, tick and seconds are still 0, so this becomes Stop and iStart is
      // the number of steps up to Stop.
      tick = (Stop + seconds - tick);
      iStart = step != 0 ? (int)(Math.Ceiling(tick / step)) : 0;

      noGapRangesPx.Clear();
      
      if (productRanges.Count > 0)
      {
        // With no gaps there is one span from Start to Stop. Otherwise the range is split at each
        // gap, and each segment's end is pulled back by GapWidthPx, or forward when the axis is
        // flipped.
        if (hdAxis.Gaps.Count == 0)
        {
          var end = hdAxis.LengthToPixel(Stop, this);
          var begin = hdAxis.LengthToPixel(Start, this);
          noGapRangesPx.Add(new KeyValuePair<float, float>(begin, end));
        }
        else
        {
          float begin = hdAxis.LengthToPixel(Start, this);
          foreach (long gapPosition in hdAxis.Gaps)
          {
            float end = hdAxis.LengthToPixel(gapPosition, this);
            noGapRangesPx.Add(new KeyValuePair<float, float>(begin,
                                                             end + (hdAxis.Flipped ? hdAxis.GapWidthPx : -hdAxis.GapWidthPx)));
            begin = end;
          }

          var end2 = hdAxis.LengthToPixel(Stop, this);
          noGapRangesPx.Add(new KeyValuePair<float, float>(begin, end2));
        }
      }

      // The divisions are stored in reverse order of discovery.
      Division[] indexedDivs = new Division[divisions.Count];
      for (int i = 0; i < divisions.Count; i++)
        indexedDivs[indexedDivs.Length - 1 - i] = divisions[i];

      return indexedDivs;
    }

    public void HideDivisions(Graphics gfx, Axis axis, Division[] divisions)
    {
      float w1, w2;
      Division div1, div2;
      Font font = axis.gdi.fontAxis;
      HdLengthAxis hdAxis = axis as HdLengthAxis;
      // The earlier label of each adjacent pair is cleared if the two labels' measured half widths
      // overlap, with the direction of the test following Flipped; each width gets one pixel of
      // tolerance.
      for (int i = 0; i < divisions.Length - 1; i++)
      {
        div1 = divisions[i];
        div2 = divisions[i + 1];
        w1 = gfx.MeasureString(div1.Text, font).Width - 1;
        w2 = gfx.MeasureString(div2.Text, font).Width - 1;
        if (hdAxis.Flipped)
        {
          if (div1.Pos + w1 / 2 > div2.Pos - w2 / 2)
            div1.Text = string.Empty;
        }
        else if (div1.Pos - w1 / 2 < div2.Pos + w2 / 2)
          div1.Text = string.Empty;
      }

      // With fewer than two divisions there is no last pair to check.
      if (divisions.Length <= 1)
        return;

      div1 = divisions[divisions.Length - 2];
      div2 = divisions[divisions.Length - 1];
      w1 = gfx.MeasureString(div1.Text, font).Width - 1;
      w2 = gfx.MeasureString(div2.Text, font).Width - 1;
      if (hdAxis.Flipped)
      {
        if (div1.Pos + w1 / 2 > w2)
          div1.Text = string.Empty;
      }
      else if (div1.Pos - w1 / 2 < w2)
        div1.Text = string.Empty;
    }

    private void ValidateSpan(ZoomPosition position)
    {
      // Min keeps Start (Left), Max keeps Stop (Right), and anything else keeps the center.
      HdLengthAlign align = HdLengthAlign.Center;
      switch (position)
      {
        case ZoomPosition.Min:
          align = HdLengthAlign.Left;
          break;
        case ZoomPosition.Max:
          align = HdLengthAlign.Right;
          break;
      }

      ValidateSpan(align);
    }

    private void ValidateSpan(HdLengthAlign align)
    {
      // action is the span to enforce: maxSpan if the range is too wide, minSpan if too narrow,
      // and 0 if it fits.
      long action = 0;
      if (Span > maxSpan)
      {
        action = maxSpan;
      }
      else
      {
        if (Span < minSpan)
        {
          action = minSpan;
        }
      }
      if (action <= 0)
        return;

      switch (align)
      {
        case HdLengthAlign.Left:
          Stop = Start + action;
          break;
        case HdLengthAlign.Right:
          Start = Stop - action;
          break;
        default:
          // Addition binds before the shift, so this is (Start+Stop)>>1. For example, Start 0,
          // Stop 10 and minSpan 25 give center 5 and half 12, so the range becomes -7 to 17, one
          // short for an odd minimum.
          long center = Start + Stop >> 1;
          action >>= 1;
          Start = center - action;
          Stop = center + action;
          break;
      }
    }

    public bool ValidateSpan(int lbMin, int lbMax, HdLengthAlign align)
    {
      long oriSpan = Span;
      // Example: lbMin 2 and lbMax 40 give minSpan 4 and maxSpan 100000. The return value tells
      // whether clamping changed the span.
      minSpan = Math.Max(1, lbMax/10);
      maxSpan = Math.Max(100, lbMin*50000L);
      ValidateSpan(align);

      return oriSpan != Span;
    }

    public override bool Drag(int delta, int pixelRange)
    {
      if (!bReverse)
        delta *= -1;
      // The pixel shift is scaled to the span: span 1000, pixelRange 500 and delta 50 (not
      // reversed) move both bounds by -100.
      long m = (delta*(Stop - Start))/pixelRange;
      Start += m;
      Stop += m;
      return true;
    }
    
    public override void Zoom(double delta, ZoomPosition position)
    {
      // Each delta unit is 3% of the span, e.g. span 1000 and delta 2 give 60. Min extends Stop,
      // Max extends Start, and center splits the amount, with negative delta narrowing.
      long m = (long) (delta*0.03d*(Stop - Start));
      switch (position)
      {
        case ZoomPosition.Min:
          Stop += m;
          break;
        case ZoomPosition.Max:
          Start -= m;
          break;
        default:
          m >>= 1;
          Start -= m;
          Stop += m;
          break;
      }

      ValidateSpan(position);
    }
    
    public override Scale Zoom(double from, double to)
    {
      // from and to are fractions of the current span; floor and ceiling round the bounds outward.
      // This overload changes this scale in place.
      long newStart = Start + (long) Math.Floor(Span*from);
      long newStop = Start + (long) Math.Ceiling(Span*to);
      Start = newStart;
      Stop = newStop;
      ValidateSpan(ZoomPosition.Center);
      return this;
    }

    public Scale Zoom(double from, double to, ZoomPosition position)
    {
      // Unlike the overload above, this works on a clone and leaves this scale unchanged.
      var newScale = (HdLengthScale) Clone();
      long newStart = Start + (long) Math.Floor(Span*from);
      long newStop = Start + (long) Math.Ceiling(Span*to);
      newScale.Start = newStart;
      newScale.Stop = newStop;
      
      newScale.ValidateSpan(position);
      return newScale;
    }

    public void Advance(long stamp)
    {
      Goto(stamp, HdLengthAlign.Right);
    }

    public void Goto(long stamp, HdLengthAlign align)
    {
      // The width is kept and the stamp becomes the left edge, middle or right edge; the centered
      // case loses one unit on an odd span.
      long span = Span;
      switch (align)
      {
        case HdLengthAlign.Left:
          Start = stamp;
          Stop = stamp + span;
          break;
        case HdLengthAlign.Center:
          Start = stamp - (span/2);
          Stop = stamp + (span/2);
          break;
        case HdLengthAlign.Right:
          Start = stamp - span;
          Stop = stamp;
          break;
      }

      ValidateSpan(align);
    }

    public void SetSpan(long value, HdLengthAlign align)
    {
      switch (align)
      {
        case HdLengthAlign.Left:
          Stop = Start + value;
          break;
        case HdLengthAlign.Center:
          long center = (Start + Stop)/2;
          Start = center - value/2;
          Stop = center + value/2;
          break;
        case HdLengthAlign.Right:
          Start = Stop - value;
          break;
      }

      ValidateSpan(align);
    }

    public static HdLengthScale LoadFromXml(XmlNode xmlIn)
    {
      // Stop is loaded before SetSpan, so the right alignment keeps the stored Stop and derives
      // Start from the stored span.
      var scale = new HdLengthScale(Preferences.HdAxis.LengthSpan/(double) Factor);
      scale.minSpan = qualelia.View.Utility.XmlHelper.LoadElementInt64(xmlIn, "MinSpan", scale.minSpan);
      scale.maxSpan = qualelia.View.Utility.XmlHelper.LoadElementInt64(xmlIn, "MinSpan", scale.maxSpan);
      scale.Stop = qualelia.View.Utility.XmlHelper.LoadElementInt64(xmlIn, "Stop", scale.Stop);
      scale.SetSpan(qualelia.View.Utility.XmlHelper.LoadElementInt64(xmlIn, "Span", scale.Span), HdLengthAlign.Right);
      return scale;
    }

    public override void SaveToXml(XmlTextWriter xmlOut)
    {
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "Span", Span);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "minSpan", minSpan);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "maxSpan", maxSpan);
    }

    public string FormatTime(GraphManager manager, long timestamp, bool asDelta)
    {
      string sTime = string.Empty;
      if (asDelta)
      {
        // TimeSpan custom formats carry no sign, so a minus is prepended for negative deltas; a
        // day count is added beyond 24 hours.
        if (timestamp < 0)
          sTime += "-";
        sTime += new TimeSpan(timestamp).ToString((System.Math.Abs(timestamp) > TimeSpan.FromHours(24).Ticks ? @"d\ " : string.Empty) + formatSpan);
      }
      else if (timestamp > 0)
        sTime = new DateTime(ScaleTime.ServerToLocal(manager, timestamp))
                .ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + formatDate);

      return sTime;
    }

    public string FormatValue(GraphManager manager, long timestamp, double scalePos, int extraPrecision, bool asDelta, int forcedPrecision)
    {
      string sVal = string.Empty;
      if (asDelta)
      {
        if (double.IsNaN(scalePos) || double.IsInfinity(scalePos))
          sVal = "-";
        else
        {
          sVal = FormatValue(scalePos/ Factor, extraPrecision, forcedPrecision);
        }
      }
      else
      {
        // An invalid position formats the whole span instead.
        if (double.IsNaN(scalePos) || double.IsInfinity(scalePos))
          sVal = FormatValue(Span/ Factor, extraPrecision, forcedPrecision);
        else if (productRanges.Count > 0)
        {
          double sample = -1;
          // The absolute position maps to a value relative to product ranges. Before the first or
          // after the last range it is extrapolated, and between ranges it stays -1 and shows "?".
          // For example, a range starting at 1000 with StartRel 0 maps 1500 to 0.5. Without
          // product ranges the result stays empty.
          double val = Start + scalePos;
          if (val < productRanges[0].Start)
            sample = productRanges[0].StartRel - (productRanges[0].Start - val);
          else if (val > productRanges[productRanges.Count - 1].Stop)
            sample = productRanges[productRanges.Count - 1].StopRel + (val - productRanges[productRanges.Count - 1].Stop);
          else
          {
            foreach (qualelia.HD.Client.Interfaces.ProductRangeInfo pri in productRanges)
            {
              if (val >= pri.Start && val <= pri.Stop)
              {
                sample = pri.StartRel + (val - pri.Start);
                break;
              }
            }
          }

          sVal = (sample < 0.0 ? "?" : FormatValue(sample / Factor, extraPrecision, forcedPrecision));
        }
      }

      return sVal;
    }

    public DateTime GetReferenceLocalTime(GraphManager manager)
    {
      return new DateTime(
        ScaleTime.ServerToLocal(manager, ((HdLengthAxis) manager.XAxis).YTicks),
        DateTimeKind.Local);
    }

    public void SetReferenceLocalTime(GraphManager manager, DateTime val)
    {
      SetReferenceLocalTime(manager, val, HdLengthAlign.Right);
    }

    public void SetReferenceLocalTime(GraphManager manager, DateTime val, HdLengthAlign align)
    {
      // On set TimeScale from Timestamp -> we search the nearest timestamp in HD files and get its length and use this length for LengthScale
      var stamp = ScaleTime.LocalToServer(manager, val.Ticks);
      // The local time is converted to server time and then to the nearest length; a negative
      // length leaves the range unmoved.
      var length = ((HdLengthAxis) manager.XAxis).TimeToLength(stamp);
      if (length >= 0)
        Goto(length, align);
    }

  }
}
