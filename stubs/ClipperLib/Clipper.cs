// Stand-in for ClipperLib (polygon clipping and offsetting): the members part 019 calls,
// handing the work on to the Clipper2 package. The enums come from 019's own ClipperLib.cs.
using System.Collections.Generic;
using Clipper2Lib;

namespace ClipperLib
{
  using Path = List<IntPoint>;
  using Paths = List<List<IntPoint>>;

  public struct IntPoint
  {
    public long X;
    public long Y;

    public IntPoint(long X, long Y)
    {
      this.X = X;
      this.Y = Y;
    }
  }

  public class Clipper
  {
    private readonly Paths64 subjects = new Paths64();
    private readonly Paths64 clips = new Paths64();

    public bool AddPolygons(Paths ppg, PolyType polyType)
    {
      Paths64 target = polyType == PolyType.ptSubject ? subjects : clips;
      foreach (Path pg in ppg)
        target.Add(ToPath64(pg));
      return ppg.Count > 0;
    }

    /// <summary>Runs the operation on the polygons added so far (even-odd filling) and fills solution.</summary>
    public bool Execute(ClipType clipType, Paths solution)
    {
      var clipper = new Clipper64();
      clipper.AddSubject(subjects);
      clipper.AddClip(clips);
      var result = new Paths64();
      bool ok = clipper.Execute(ToClipType(clipType), FillRule.EvenOdd, result);
      solution.Clear();
      foreach (Path64 p in result)
        solution.Add(FromPath64(p));
      return ok;
    }

    /// <summary>Signed area; outer polygons of a solution are positive.</summary>
    public static double Area(Path poly)
    {
      return Clipper2Lib.Clipper.Area(ToPath64(poly));
    }

    /// <summary>
    /// Grows the polygons by delta with square corners. A path of fewer than three points has no
    /// inside: it is thickened as a line with squared ends, giving a rectangle around it.
    /// </summary>
    public static Paths OffsetPolygons(Paths poly, double delta)
    {
      var closed = new Paths64();
      var lines = new Paths64();
      foreach (Path pg in poly)
        (pg.Count < 3 ? lines : closed).Add(ToPath64(pg));
      var result = new Paths();
      if (closed.Count > 0)
        foreach (Path64 p in Clipper2Lib.Clipper.InflatePaths(closed, delta, Clipper2Lib.JoinType.Square, EndType.Polygon))
          result.Add(FromPath64(p));
      if (lines.Count > 0)
        foreach (Path64 p in Clipper2Lib.Clipper.InflatePaths(lines, delta, Clipper2Lib.JoinType.Square, EndType.Square))
          result.Add(FromPath64(p));
      return result;
    }

    private static Clipper2Lib.ClipType ToClipType(ClipType clipType)
    {
      switch (clipType)
      {
        case ClipType.ctIntersection: return Clipper2Lib.ClipType.Intersection;
        case ClipType.ctUnion: return Clipper2Lib.ClipType.Union;
        case ClipType.ctDifference: return Clipper2Lib.ClipType.Difference;
        default: return Clipper2Lib.ClipType.Xor;
      }
    }

    private static Path64 ToPath64(Path pg)
    {
      var p = new Path64(pg.Count);
      foreach (IntPoint ip in pg)
        p.Add(new Point64(ip.X, ip.Y));
      return p;
    }

    private static Path FromPath64(Path64 p)
    {
      var pg = new Path(p.Count);
      foreach (Point64 pt in p)
        pg.Add(new IntPoint(pt.X, pt.Y));
      return pg;
    }
  }
}
