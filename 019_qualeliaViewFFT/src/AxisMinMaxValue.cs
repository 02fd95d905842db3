/*
 * Manual min/max for the value axis, with a default of -1 to 1, that can apply its last manual
 * range to the axis's current scale.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
  public class AxisMinMaxValue : AxisMinMax
  {
    public AxisMinMaxValue(IAxisMinMaxInfoValue info, IGraphManager graphManager)
      : base(info, graphManager)
    {
    }

    public IAxisMinMaxInfoValue Info
    {
      get
      {
        return this.info as IAxisMinMaxInfoValue;
      }
    }

    public override double GetDefaultMin()
    {
      return -1.0;
    }

    public override double GetDefaultMax()
    {
      return 1.0;
    }

    public bool ManualScale()
    {
      return this.ManualScale(this.LastManualMin, this.LastManualMax);
    }

    /// <summary>
    /// Applies the range only when manual scaling is on, the range differs from the scale and both
    /// bounds are finite; returns whether Min or Max differ after SetRange.
    /// </summary>
    public bool ManualScale(double min, double max)
    {
      if (!this.CanManualScale(min, max) || DoubleEx.IsNaNOrInfinity(min) || DoubleEx.IsNaNOrInfinity(max))
        return false;
      ScaleDouble currentScale = this.Info.CurrentScale;
      double min1 = currentScale.Min;
      double max1 = currentScale.Max;
      currentScale.SetRange(min, max);
      return min1 != currentScale.Min || max1 != currentScale.Max;
    }

    public bool CanManualScale(double min, double max)
    {
      if (this.info.IsManualScale && (min != this.Info.CurrentScale.Min || max != this.Info.CurrentScale.Max))
        return true;
      return false;
    }

    public bool CanManualScale()
    {
      return this.CanManualScale(this.LastManualMin, this.LastManualMax);
    }
  }
}
