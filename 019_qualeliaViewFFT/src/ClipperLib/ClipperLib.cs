using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace ClipperLib
{
  using Path = List<IntPoint>;
  using Paths = List<List<IntPoint>>;

  /// <summary>
  /// Boolean operation applied between subject and clip polygons.
  /// </summary>
  public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
  public enum PolyType { ptSubject, ptClip };
  //By far the most widely used winding rules for polygon filling are EvenOdd and NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
  //Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
  //see http://glprogramming.com/red/chapter11.html
  public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

  public enum JoinType { jtSquare, jtRound, jtMiter };

  internal enum Direction { dRightToLeft, dLeftToRight };

  /// <summary>
  /// Flags: esBoth combines left and right, so test sides with bitwise AND.
  /// </summary>
  [Flags]
  internal enum EdgeSide { esNeither = 0, esLeft = 1, esRight = 2, esBoth = esLeft | esRight };

  [Flags]
  internal enum Protects { ipNone = 0, ipLeft = 1, ipRight = 2, ipBoth = ipLeft | ipRight };

  /// <summary>
  /// A polygon with holes: outer is the boundary and holes lists the inner paths cut out of it.
  /// </summary>
  public struct ExPolygon
  {
    public Path outer;
    public Paths holes;
  };
} //ClipperLib namespace
