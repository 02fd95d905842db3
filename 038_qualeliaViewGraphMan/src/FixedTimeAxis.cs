using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using System.Xml;

using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
  /// <summary>
  /// Serializable class for user settable zoom buttons options for a single axis
  /// </summary>
  [Serializable]
  public class AxisZoomButtonOptions
  {
    public bool Enabled;
    public Int64 PanStep;
    public double PanFactor;
    public Int64 PanLargeStep;
    public double PanLargeFactor;
    public double ZoomFactor;

    /// <summary>
    /// A positive step means panning by a fixed amount. Zero or negative means the factor is used
    /// instead, so the default of -10 selects PanFactor.
    /// </summary>
    public bool PanAbsolute
    {
      get { return PanStep > 0; }
    }
    public bool PanLargeAbsolute
    {
      get { return PanLargeStep > 0; }
    }

    public bool IsAbsolute(bool bLarge)
    {
      return (bLarge) ? PanLargeAbsolute : PanAbsolute;
    }

    public AxisZoomButtonOptions()
    {
      Enabled = false;
      ZoomFactor = 2.0;
      PanFactor = 0.75;
      PanLargeFactor = 2;
      // Negative defaults keep both pans relative until a positive step is loaded.
      PanStep = -10;
      PanLargeStep = -60;
    }

    public void LoadFromXml(XmlNode axisNode, string name, int version)
    {
      //select axis node <LeftAxis> or <RightAxis>
      XmlNode zbNode = axisNode[name];

      // A missing element leaves every field at its current value, the defaults for a new
      // instance. The same holds for each missing child element.
      if (zbNode != null)
      {
        Enabled = XmlHelper.LoadElementBool(zbNode, "Enabled", Enabled);
        ZoomFactor = XmlHelper.LoadElementDouble(zbNode, "ZoomFactor", ZoomFactor);
        PanFactor = XmlHelper.LoadElementDouble(zbNode, "PanFactor", PanFactor);
        PanLargeFactor = XmlHelper.LoadElementDouble(zbNode, "PanLargeFactor", PanLargeFactor);
        PanStep = XmlHelper.LoadElementInt64(zbNode, "PanStep", PanStep);
        PanLargeStep = XmlHelper.LoadElementInt64(zbNode, "PanLargeStep", PanLargeStep);
      }
    }

    public void WriteToXml(XmlTextWriter xmlOut, string name)
    {
      //start writing axis element <LeftAxis> or <RightAxis>
      xmlOut.WriteStartElement(name);

      //simple settings
      XmlHelper.AddElement(xmlOut, "Enabled", Enabled);
      XmlHelper.AddElement(xmlOut, "ZoomFactor", ZoomFactor);
      XmlHelper.AddElement(xmlOut, "PanFactor", PanFactor);
      XmlHelper.AddElement(xmlOut, "PanLargeFactor", PanLargeFactor);
      XmlHelper.AddElement(xmlOut, "PanStep", PanStep);
      XmlHelper.AddElement(xmlOut, "PanLargeStep", PanLargeStep);

      xmlOut.WriteEndElement();
    }

    public AxisZoomButtonOptions Clone()
    {
      AxisZoomButtonOptions clone = new AxisZoomButtonOptions();

      clone.Enabled = Enabled;
      clone.ZoomFactor = ZoomFactor;
      clone.PanFactor = PanFactor;
      clone.PanLargeFactor = PanLargeFactor;
      clone.PanStep = PanStep;
      clone.PanLargeStep = PanLargeStep;

      return clone;
    }

    public void LoadFromRegistry(string section, string subsection)
    {
      // Settings for each axis live under their own subkey, for example "Section\LeftAxis".
      section += "\\" + subsection;

      Profiler profiler = Util.Profiler;
      Enabled = profiler.ReadProfileBool(section, "Enabled", Enabled);
      ZoomFactor = profiler.ReadProfileDouble(section, "ZoomFactor", ZoomFactor);
      // This key must stay identical to the one written in SaveToRegistry, or saved values are not
      // read back.
      PanFactor = profiler.ReadProfileDouble(section, "PanFacor", PanFactor);
      PanLargeFactor = profiler.ReadProfileDouble(section, "PanLargeFactor", PanLargeFactor);
      // Steps are stored as doubles and cast back, so any fractional part is truncated: 12.9
      // becomes 12.
      PanStep = (Int64)profiler.ReadProfileDouble(section, "PanStep", PanStep);
      PanLargeStep = (Int64)profiler.ReadProfileDouble(section, "PanLargeStep", PanLargeStep);
    }

    public void SaveToRegistry(string section, string subsection)
    {
      section += "\\" + subsection;

      Profiler profiler = Util.Profiler;
      profiler.WriteProfileBool(section, "Enabled", Enabled);
      profiler.WriteProfileDouble(section, "ZoomFactor", ZoomFactor);
      profiler.WriteProfileDouble(section, "PanFacor", PanFactor);
      profiler.WriteProfileDouble(section, "PanLargeFactor", PanLargeFactor);
      profiler.WriteProfileDouble(section, "PanStep", PanStep);
      profiler.WriteProfileDouble(section, "PanLargeStep", PanLargeStep);
    }
  } // AxisZoomButtonOptions


  /// <summary>
  /// This class defines a x-axis with graphs
  /// </summary>
  public class FixedTimeAxis : TimeAxis
  {
    /// <summary>
    /// Current Cursor time (in ticks).
    /// </summary>
    protected long cursorPos;

    public FixedTimeAxis(ScaleTime scale)
      : this(null, scale, true)
    {
    }

    /// <summary>
    /// Constructs a new time axis.
    /// </summary>
    /// <param name="manager">The manager, this axis belongs to.</param>
    /// <param name="scale">A scale defining the initial time scale used.</param>
    public FixedTimeAxis(GraphManager manager, ScaleTime scale)
      : this(manager, scale, true)
    {
    }


    /// <summary>
    /// Constructs a new time axis.
    /// </summary>
    /// <param name="manager">The manager, this axis belongs to.</param>
    /// <param name="scale">A scale defining the initial time scale used.</param>
    public FixedTimeAxis(GraphManager manager, ScaleTime scale, bool adjustScale)
      : base(manager, scale)
    {
      // Recording starts at the scale's reference, before any adjustment of the scale.
      cursorPos = scale.Reference;

      if (adjustScale)
      {
        scaleStack.Clear();
        // The reference moves forward by one span while cursorPos keeps the old reference. The
        // cursor therefore begins at the start of the visible window rather than at its end.
        scale.SetReference(scale.Reference + scale.SpanSoll.Ticks);
        scaleStack.Add(scale);
      }
    }

    public override long LastPosition
    {
      get
      {
        return cursorPos;
      }
    }

    public override AxisType AxisType
    {
      get { return AxisType.FixedTime; }
    }
    private bool UpdateDynamicRange(long timeRef)
    {
      // A changed dynamic range sets the same span on both the manual and zoomed scales and raises
      // OnChange. Callers use the true result to skip advancing in that cycle.
      if (rangeValue.UpdateValue(timeRef))
      {
        double spanSoll = ToSeconds(rangeValue.CurrentValue, dynamicScaleUnit);
        ((ScaleTime)ManualScale).SpanSoll = TimeSpan.FromSeconds(spanSoll);
        ((ScaleTime)ZoomedScale).SpanSoll = TimeSpan.FromSeconds(spanSoll);
        OnChange();
        return true;
      }
      return false;
    }

    private void AdvanceReference(long timeRef, bool forceReset)
    {
      // Recording outside the visible window, or a forced reset, moves the window instead of
      // drawing into it. The new reference is one span past timeRef, so the window starts at
      // timeRef.
      if (forceReset || timeRef > YTicks || timeRef < XTicks)
      {
        ((ScaleTime)ZoomedScale).SetReference(timeRef + ((ScaleTime)ZoomedScale).SpanSoll.Ticks);
        if (layout != null)
        {
          // Layout needs a Graphics to measure against. It is disposed right after, so none is
          // held between calls.
          System.Drawing.Graphics g = Manager.CreateGraphics();
          layout.OnLayout(g, ZoomedScale);
          g.Dispose();

          // After a jump the whole content is stale, so each visible graph is asked to redraw
          // everything (-1) rather than a span.
          foreach (Graph graph in graphs)
          {
            if (graph.Visible)
              graph.UpdateContent(-1);
          }

          foreach (AxisControl axis in controls)
          {
            axis.Invalidate();
          }
        }
      }
      else
      {
        // Only the stretch between the last drawn cursor and timeRef is new. cursorPos must be
        // updated here so the next call starts where this one ended.
        TimeRange range = new TimeRange(cursorPos, timeRef);
        cursorPos = timeRef;
        int left = (int)TimestampToPixel(range.Begin);
        int right = (int)TimestampToPixel(range.End);

        // When both ends fall on the same pixel there is nothing to draw, but signal bars may
        // still change and are refreshed if configured.
        if (left != right)
        {
          foreach (Graph graph in graphs)
          {
            if (graph.Visible)
              graph.UpdateRange(left, right);
          }
        }
        else if (Manager.Config.ShowSignalBars)
        {
          foreach (Graph graph in graphs)
          {
            if (graph.Visible)
              graph.UpdateSignalBars();
          }
        }
      }
    }

    /// <summary>
    /// Called when the zoom panel needs to be updated to reflect amount of time
    /// used to render (update) channels
    /// </summary>
    /// <param name="timeRef">The current tiem reference</param>
    public override void AdvanceTime(long timeRef)
    {
      AdvanceTime(timeRef, false);
    }

    /// <summary>
    /// Called when the zoom panel needs to be updated to reflect amount of time
    /// used to render (update) channels
    /// </summary>
    /// <param name="timeRef">The current tiem reference</param>
    public virtual void AdvanceTime(long timeRef, bool forceReset)
    {
      UpdatePaused(timeRef);

      if (isPaused)
        return;

      // Update dynamic range and return if range has changed.
      if (UpdateDynamicRange(timeRef))
        return;

      AdvanceReference(timeRef, forceReset);
      UpdateDynamicScales(timeRef, false, true);
    }

    /// <summary>
    /// Called when the zoom panel needs to be updated to reflect amount of time
    /// used to render (update) channels
    /// </summary>
    /// <param name="timeRef">The current tiem reference</param>
    public override void AdvanceLiveChannels(long timeRef)
    {
      UpdatePaused(timeRef);

      if (isPaused)
        return;

      // Update dynamic range and return if range has changed.
      UpdateDynamicRange(timeRef);

      UpdateManualScales(timeRef);
    }

    /// <summary>
    /// Called when the zoom panel needs to be updated to reflect amount of time
    /// used to render (update) channels
    /// </summary>
    /// <param name="timeRef">The current tiem reference</param>
    public override void AdvanceChannels(long timeRef)
    {
      // Pause state is not checked here, unlike the two live paths.
      AdvanceReference(timeRef, false);
      UpdateDynamicScales(timeRef, false, false);
    }

    public override XAxis Clone()
    {
      // The copy is built from the zoomed scale. Only the zoom button options are copied beyond
      // that.
      FixedTimeAxis axis = new FixedTimeAxis(Manager, Zoomed as ScaleTime);
      axis.ZoomButtonOptions = this.ZoomButtonOptions.Clone();
      return axis;
    }
  }
}
