/*
 * Shades a band on the graph whose width comes from a dynamic value, and exposes the band's extent
 * along the base axis as Min and Max, which Profile uses to restrain its curve. ApplySettings
 * configures the value and adds the box to the pane. AdvanceTime updates the value and places the
 * box again on each step, then asks the profile to rebuild its points when the curve is restrained
 * to the strip.
 */
using qualelia.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using qualelia.Graph;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
  class Strip
  {
    FlatnessView view;
    BoxObj stripBox;
    DynValue dynValue;
    double minValue, maxValue;

    public Strip(FlatnessView view)
    {
      this.view = view;
      dynValue = new DynValue();
      stripBox = new BoxObj();
      stripBox.IsVisible = false;
      stripBox.Location.Width = 0;
      stripBox.Location.Height = 0;
      stripBox.Border.IsVisible = false;
      stripBox.Fill.Type = FillType.Solid;
      stripBox.IsClippedToChartRect = true;
      // Drawn behind the chart border and clipped to the chart rectangle.
      stripBox.ZOrder = ZOrder.C_BehindChartBorder; 
    }

    public void Dispose()
    {
      // Reconfigures the dynamic value with DynValueSettings(0), replacing the configuration given
      // in ApplySettings.
      dynValue.ApplyConfiguration(new DynValueSettings(0), view.provider);
    }

    /// <summary>
    /// The strip counts as active only while its value is not NaN.
    /// </summary>
    public bool Active { get { return !double.IsNaN(dynValue.CurrentValue); } }
    public double Min { get { return minValue; } }
    public double Max { get { return maxValue; } }

    public void ApplySettings(DynValueSettings s)
    {
      dynValue.ApplyConfiguration(s, view.provider);
      if (s.IsDisabled()) stripBox.IsVisible = false;
      else
      {
        SetLocation(dynValue.CurrentValue);
        stripBox.IsVisible = true;
        // The box is added to the pane's object list on each enabled ApplySettings.
        view.gp.GraphObjList.Add(stripBox);
      }
      stripBox.Fill.Color = view.settings.color.colorStrip;
      stripBox.Border.Color = view.settings.color.colorStrip;
    }

    void SetLocation(double width)
    {
      // Only the magnitude is used as the band width.
      width = Math.Abs(width); //gives announcements without abs
      bool set = view.settings.axes.bandWidthDivided;
      bool horizontal = view.settings.general.alignment == Alignment.horizontal;
      // A divided band width centres the band on zero: width 40 gives Min -20 and Max 20,
      // otherwise 0 and 40.
      minValue = set ? -width / 2 : 0;
      maxValue = minValue + width;

      if (horizontal)
      {
        bool rotateX = view.settings.axes.flipXScale, rotateY = view.settings.axes.flipYScale;
        // Horizontal: the band spans the base (X) axis and runs the full height of the Y axis from
        // the top edge; flipping X mirrors the anchored edge.
        stripBox.Location.X = set ? (rotateX ? 1 : -1) * width / 2 : (rotateX ? width : 0);
        stripBox.Location.Width = width;
        double min, max;
        min = rotateY ? view.gp.YAxis.Scale.Min : view.gp.YAxis.Scale.Max;
        max = rotateY ? view.gp.YAxis.Scale.Max : view.gp.YAxis.Scale.Min;
        //correct rotated min/max    
        stripBox.Location.Y = min;
        // Both branches give |max - min|: 10 and -5 give 15 either way.
        if ((min < 0 && max < 0) || (min > 0 && max > 0)) stripBox.Location.Height = Math.Abs(max - min);
        else stripBox.Location.Height = Math.Abs(max) + Math.Abs(min);
      }
      else
      {
        //calculate based on current axis
        bool rotateX = view.settings.axes.flipXScale, rotateY = view.settings.axes.flipYScale;
        // Vertical: the roles swap, so the band spans the Y axis and covers the full width of the
        // X axis.
        stripBox.Location.Y = set ? (rotateX ? -1 : 1) * width / 2 : (rotateX ? 0 : width);
        stripBox.Location.Height = width;
        double min, max;
        min = rotateY ? view.gp.XAxis.Scale.Min : view.gp.XAxis.Scale.Max;
        max = rotateY ? view.gp.XAxis.Scale.Max : view.gp.XAxis.Scale.Min;
        //correct rotated min/max    
        stripBox.Location.X = max;
        if ((min < 0 && max < 0) || (min > 0 && max > 0)) stripBox.Location.Width = Math.Abs(max - min);
        else stripBox.Location.Width = Math.Abs(max) + Math.Abs(min);
      }
    }

    public bool AdvanceTime(AdvanceInfo[] advanceInfos)
    {
      bool changed = dynValue.UpdateValue(advanceInfos);
      // The location is recomputed even without a value change, so the box follows the current
      // axis scales.
      SetLocation(dynValue.CurrentValue);
      // Only a profile restrained to the strip depends on Min and Max.
      if (changed && view.settings.features.restrainProfile && view.settings.features.restrainToStrip) view.profile.CalcPoints(); //needs recalc polyfit
      return changed;
    }

    public void SetColor(Color c)
    {
      stripBox.Fill.Color = c;
      stripBox.Border.Color = c;
    }

    public void GetChannels(List<string> list)
    {
      // An empty channel id adds nothing.
      if (!string.IsNullOrEmpty(dynValue.ChannelId)) list.Add(dynValue.ChannelId);
    }
  }
}
