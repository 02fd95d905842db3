/*
 * Holds one grid row: a curve's item index and name plus the marker tick the row is read at.
 * XLabel and X are computed from the tick on each read, so assigning Tick updates them; Y and
 * Phase are stored values set by MarkerGrid.UpdateValues.
 */
using System;

namespace FlexibleDiagram
{
  class MarkerGridRow
  {
    int itemIndex;
    String curveName;

    DoubleTick tick;

    double val;
    double phase;

    qualelia.Client.View.IViewHost3 host;

    public MarkerGridRow(int itemIndex, DoubleTick tick, String curveName, qualelia.Client.View.IViewHost3 host)
    {
      this.itemIndex = itemIndex;
      this.tick = tick;
      this.curveName = curveName;
      this.host = host;
      // NaN leaves the Phase cell blank until a PQU update sets it; Y starts at 0.
      this.phase = Double.NaN;
    }

    public DoubleTick Tick
    {
      set { tick = value; }
      get { return tick; }
    }

    public int ItemIndex
    {
      get { return itemIndex; }
    }

    public String CurveName
    {
      get { return curveName; }
    }

    public String XLabel
    {
      get { return tick.Label.GetDisplayString(host); }
    }

    public double X
    {
      get { return tick.RelativePosition; }
    }

    public double Y
    {
      get { return val; }
      set { val = value; }
    }

    public double Phase
    {
      get { return phase; }
      set { phase = value; }
    }
  }
}
