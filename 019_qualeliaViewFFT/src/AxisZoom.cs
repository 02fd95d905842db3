/*
 * Zoom history kept as a stack of scales: the top is the current scale, and an empty stack means
 * the base Scale is current. Zoom and ZoomByValues push a modified clone, while panning and
 * incremental zooming change the current scale in place, including the base Scale when nothing is
 * stacked. Each operation can notify ZoomInformationHandler with a ZoomInformation subtype.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
  public abstract class AxisZoom : Axis
  {
    protected List<ScaleDouble> zoomStack;
    public ZoomInformationHandler ZoomInformationHandler;

    public AxisZoom()
    {
      this.zoomStack = new List<ScaleDouble>(2);
    }

    public bool IsZoomed()
    {
      return this.zoomStack.Count > 0;
    }

    /// <summary>
    /// Returns deep copies, so a snapshot is unaffected by later in-place pans; SetZoomStack stores
    /// the given list itself.
    /// </summary>
    public List<ScaleDouble> GetZoomStack()
    {
      List<ScaleDouble> copy = new List<ScaleDouble>();
      foreach (ScaleDouble scale in this.zoomStack)
        copy.Add(scale.Clone());
      return copy;
    }

    public void SetZoomStack(List<ScaleDouble> zoomStack)
    {
      this.zoomStack = zoomStack;
    }

    public override ScaleDouble CurrentScale
    {
      get
      {
        if (this.zoomStack.Count <= 0)
          return this.Scale;
        return this.zoomStack[this.zoomStack.Count - 1];
      }
    }

    private void RaiseZoomInformation(ZoomInformation zoomInformation)
    {
      if (this.ZoomInformationHandler != null)
        this.ZoomInformationHandler.Invoke(zoomInformation);
    }

    /// <summary>
    /// Returns false without notifying when the scale reports no pan.
    /// </summary>
    public bool PanCurrentScale(int pixFrom, int pixTo, bool sendZoomInformation = true)
    {
      ScaleDouble scale = this.CurrentScale;
      if (!scale.Pan(pixFrom, pixTo))
        return false;
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationNormalZoom(scale.Min, scale.Max));
      return true;
    }

    public void Zoom(int pixFrom, int pixTo, bool sendZoomInformation = true)
    {
      ScaleDouble scale = this.CurrentScale.Clone();
      scale.Zoom(pixFrom, pixTo);
      this.zoomStack.Add(scale);
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationNormalZoom(scale.Min, scale.Max));
    }

    public bool ZoomCurrentScale(double fctZoomCenter, double fctZoom, bool sendZoomInformation = true)
    {
      ScaleDouble scale = this.CurrentScale;
      if (!scale.Zoom(fctZoomCenter, fctZoom))
        return false;
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationNormalZoom(scale.Min, scale.Max));
      return true;
    }

    public void ZoomByValues(double min, double max, bool sendZoomInformation = true)
    {
      ScaleDouble scale = this.CurrentScale.Clone();
      scale.ZoomByValues(min, max);
      this.zoomStack.Add(scale);
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationNormalZoom(scale.Min, scale.Max));
    }

    /// <summary>
    /// On an empty stack nothing happens and no notification is sent.
    /// </summary>
    public void ZoomUndo(bool sendZoomInformation = true)
    {
      if (this.zoomStack.Count <= 0)
        return;
      this.zoomStack.RemoveAt(this.zoomStack.Count - 1);
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationZoomOutOnce());
    }

    /// <summary>
    /// Notifies even when the stack was already empty.
    /// </summary>
    public void ZoomClear(bool sendZoomInformation = true)
    {
      this.zoomStack.Clear();
      if (sendZoomInformation)
        this.RaiseZoomInformation(new ZoomInformationZoomOutFull());
    }
  }

  /// <summary>
  /// Carries the new visible range after a pan or zoom.
  /// </summary>
  public class ZoomInformationNormalZoom : ZoomInformation
  {
    public double Min;
    public double Max;

    public ZoomInformationNormalZoom(double min, double max)
    {
      this.Min = min;
      this.Max = max;
    }
  }
}
