/*
 * Manual min/max for the base axis, with a default range of 0 to 500; the static strings name the
 * manual min and max ids.
 */
using System.Runtime.CompilerServices;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.FFT
{
  public class AxisMinMaxBase : AxisMinMax
  {
    public static string ManualMinId = "manualMinBase";
    public static string ManualMaxId = "manualMaxBase";

    public AxisMinMaxBase(IAxisMinMaxInfo info, IGraphManager graphManager)
      : base(info, graphManager)
    {
    }

    public override double GetDefaultMin()
    {
      return 0.0;
    }

    public override double GetDefaultMax()
    {
      return 500.0;
    }
  }
}
