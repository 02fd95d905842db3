/*
 * Inserter that keeps only the last value written and an x position. x starts at 0 and moves
 * forward by timebase on each Add; with timebase 10, two Add calls give NextX 20.
 */
namespace cytaRio.Shared
{
  using qualelia.Expressions.Data;
  public class SimpleInserter : IChannelDataInserter
  {
    public int timebase;
    private long x;
    private double val;
    public SimpleInserter(int timebase)
    {
      this.timebase = timebase;
    }
    public long NextX
    {
      get
      {
        return x;
      }
    }
    public int xBase
    {
      get
      {
        return this.timebase;
      }
    }
    public void Add(double val)
    {
      this.val = val;
      x += timebase;
    }
    public void Add(bool val)
    {
      this.val = val ? 1 : 0;
      x += timebase;
    }
    /// <summary>
    /// The text is not stored. An xInsert of 0 moves x forward one step, and any other value sets x
    /// to that value.
    /// </summary>
    public void Add(string val, long xInsert)
    {
      if (xInsert == 0)
      {
        x += timebase;
      }
      else 
      {
        x = xInsert;
      }
    }

    public double Value
    {
      get { return val; }
      set { this.val = value; }
    }
    public void ChangeX(long x)
    {
      this.x = x;
    }
  }
}
