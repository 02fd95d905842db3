/*
 * Holds the look and data of a small chart: fill, border, font, line, symbol and bar specs, point
 * lists, two curve kinds and box objects. Each item draws onto a GDI+ Graphics, and it gets its
 * screen positions from the GraphPane it is given (ToScreen, BarRect, BoxRect, Chart.Rect).
 * LineItem and BarItem share CurveItem's point list and both offer Draw plus Distance, a hit test
 * measured in screen pixels. Points are read again on every draw or hit test, so points changed in
 * place show up the next time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.Graph
{
    public enum FillType { None, Solid }
    public enum BarType { Absolute }
    /// <summary>Axis the bars stand on: Axis = the X axis, Dependent = the Y axis.</summary>
    public enum BarBase { Axis, Dependent }
    public enum AxisType { Normal, Log, Ordinal }
    public enum SymbolType { Circle }
    public enum ZOrder { C_BehindChartBorder }

    public class Fill
    {
        public FillType Type = FillType.None;
        public Color Color = Color.White;

        /// <summary>
        /// A None fill draws nothing. A Solid fill paints the whole rectangle with a brush that is
        /// disposed straight after.
        /// </summary>
        internal void Draw(Graphics g, RectangleF r)
        {
            if (Type == FillType.None) return;
            using (Brush b = new SolidBrush(Color)) g.FillRectangle(b, r);
        }
    }

    public class Border
    {
        public bool IsVisible = true;
        public Color Color = Color.Black;
        public float Width = 1;
    }

    /// <summary>Text look; Family also takes the FontFamily.ToString() form "[FontFamily: Name=x]".</summary>
    public class FontSpec
    {
        public string Family = "Arial";
        public float Size = 10;
        public bool IsBold, IsItalic, IsUnderline;
        public Color FontColor = Color.Black;

        /// <summary>
        /// Builds a GDI+ font in points from the spec, with the size multiplied by scale. A null
        /// Family falls back to Arial.
        /// </summary>
        internal Font GetFont(float scale)
        {
            string name = Family ?? "Arial";
            // The FontFamily.ToString() form keeps the text after "Name=" with the closing bracket
            // trimmed, so "[FontFamily: Name=Arial]" gives "Arial". A plain name has no "Name="
            // and passes through unchanged.
            int i = name.IndexOf("Name=", StringComparison.Ordinal);
            if (i >= 0) name = name.Substring(i + 5).TrimEnd(']');
            FontStyle st = (IsBold ? FontStyle.Bold : 0) | (IsItalic ? FontStyle.Italic : 0) | (IsUnderline ? FontStyle.Underline : 0);
            // The size never drops below 1 point. For example, Size 10 at scale 0.05 would give
            // 0.5, which is raised to 1.
            return new Font(name, Math.Max(1f, Size * scale), st, GraphicsUnit.Point);
        }
    }

    public class PointPair
    {
        public double X, Y;
        public object Tag;

        public PointPair() { }
        public PointPair(double x, double y) { X = x; Y = y; }
    }

    /// <summary>Points held by reference: callers change them in place after adding.</summary>
    public class PointPairList : List<PointPair>
    {
        public PointPairList() { }
        public PointPairList(int capacity) : base(capacity) { }
        public void AddReference(PointPair p) { Add(p); }
    }

    public class LineSpec
    {
        public float Width = 1;
        public Color Color = Color.Red;
        public bool IsVisible = true, IsSmooth, IsAntiAlias, IsOptimizedDraw;
        public float SmoothTension = 0.5f;
    }

    public class Symbol
    {
        public SymbolType Type = SymbolType.Circle;
        public float Size = 7;
        public bool IsVisible = true;
        public Fill Fill = new Fill();
        public Border Border = new Border();
    }

    public class BarSpec
    {
        /// <summary>Bar width in units of the base axis.</summary>
        public float Width = 1;
        public Fill Fill = new Fill();
        public Border Border = new Border();
    }

    public abstract class CurveItem
    {
        public string Label;
        public bool IsVisible = true;
        public object Tag;
        public PointPairList Points = new PointPairList();

        protected CurveItem(string label) { Label = label; }

        public abstract Color Color { get; set; }
        internal abstract void Draw(Graphics g, GraphPane pane, bool horizontal);
        /// <summary>Screen distance of the curve to p; index gets the point nearest to it.</summary>
        internal abstract double Distance(GraphPane pane, PointF p, out int index);

        /// <summary>
        /// Projects p onto segment a-b and clamps the projection factor t to [0,1], so the nearest
        /// point never leaves the segment. A zero-length segment gives t = 0, which is the plain
        /// distance to a. For example, with a=(0,0), b=(10,0) and p=(15,3), t=150/100=1.5 is
        /// clamped to 1, so the result is the distance to (10,0): √(25+9) ≈ 5.83.
        /// </summary>
        internal static double SegmentDistance(PointF p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
    }

    public class LineItem : CurveItem
    {
        public LineSpec Line = new LineSpec();
        public Symbol Symbol = new Symbol();

        public LineItem(string label) : base(label) { }

        public override Color Color
        {
            get { return Line.Color; }
            // Setting the colour recolours the line, the symbol fill and the symbol border
            // together. Getting it reads only the line colour.
            set { Line.Color = value; Symbol.Fill.Color = value; Symbol.Border.Color = value; }
        }

        /// <summary>
        /// Converts the points to screen positions in list order. Because points are skipped, an
        /// index into the returned list can differ from the index of the same point in Points.
        /// </summary>
        List<PointF> ScreenPoints(GraphPane pane, bool horizontal)
        {
            var pts = new List<PointF>(Points.Count);
            foreach (PointPair pp in Points)
            {
                // A NaN or infinite coordinate has no screen position, so that point is left out
                // of both the line and the symbols.
                if (double.IsNaN(pp.X) || double.IsNaN(pp.Y) || double.IsInfinity(pp.X) || double.IsInfinity(pp.Y)) continue;
                PointF s = pane.ToScreen(pp.X, pp.Y);
                // Optimized: points falling on the pixel of the previous one along the base are dropped.
                if (Line.IsOptimizedDraw && pts.Count > 0 &&
                    (int)(horizontal ? s.Y : s.X) == (int)(horizontal ? pts[pts.Count - 1].Y : pts[pts.Count - 1].X))
                    continue;
                // An example of the drop: with X as the base, a previous point at 12.3 and a new
                // one at 12.9 both truncate to pixel 12, so the new one is not added.
                pts.Add(s);
            }
            return pts;
        }

        internal override void Draw(Graphics g, GraphPane pane, bool horizontal)
        {
            List<PointF> pts = ScreenPoints(pane, horizontal);
            // The caller's smoothing mode is saved here and restored at the end, so the Graphics
            // leaves this method as it came in.
            var old = g.SmoothingMode;
            g.SmoothingMode = Line.IsAntiAlias || Line.IsSmooth ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
            if (Line.IsVisible && pts.Count > 1)
                using (Pen pen = new Pen(Line.Color, Line.Width))
                {
                    // DrawCurve gets a spline only from three or more points. Two points are drawn
                    // as a straight line, and a single point gets no line, only its symbol.
                    if (Line.IsSmooth && pts.Count > 2) g.DrawCurve(pen, pts.ToArray(), Line.SmoothTension);
                    else g.DrawLines(pen, pts.ToArray());
                }
            if (Symbol.IsVisible)
            {
                float d = Symbol.Size;
                foreach (PointF s in pts)
                {
                    // Each symbol is a circle of diameter Symbol.Size centred on the point, drawn
                    // after the line so it sits on top.
                    RectangleF r = new RectangleF(s.X - d / 2, s.Y - d / 2, d, d);
                    if (Symbol.Fill.Type == FillType.Solid)
                        using (Brush b = new SolidBrush(Symbol.Fill.Color)) g.FillEllipse(b, r);
                    if (Symbol.Border.IsVisible)
                        using (Pen pen = new Pen(Symbol.Border.Color, Symbol.Border.Width)) g.DrawEllipse(pen, r);
                }
            }
            g.SmoothingMode = old;
        }

        /// <summary>
        /// Returns the smallest pixel distance from p to any point or segment, with index on the
        /// nearest point. An empty curve returns double.MaxValue with index -1. Points are taken
        /// with horizontal = false, so when IsOptimizedDraw is set the dropping runs along X here.
        /// </summary>
        internal override double Distance(GraphPane pane, PointF p, out int index)
        {
            index = -1;
            List<PointF> pts = ScreenPoints(pane, false);
            double best = double.MaxValue;
            for (int i = 0; i < pts.Count; i++)
            {
                double d = Math.Sqrt((pts[i].X - p.X) * (pts[i].X - p.X) + (pts[i].Y - p.Y) * (pts[i].Y - p.Y));
                // With symbols visible the symbol radius is subtracted, so a click anywhere inside
                // a circle counts as distance 0.
                if (Symbol.IsVisible) d = Math.Max(0, d - Symbol.Size / 2);
                if (d < best) { best = d; index = i; }
            }
            if (Line.IsVisible)
                for (int i = 1; i < pts.Count; i++)
                {
                    double d = SegmentDistance(p, pts[i - 1], pts[i]);
                    // When a segment is closest, index goes to whichever end is nearer;
                    // SegmentDistance with both ends equal is the plain point distance. For
                    // example, with ends at x=0 and x=10 and p at x=7, index is the second end.
                    if (d < best) { best = d; index = SegmentDistance(p, pts[i - 1], pts[i - 1]) <= SegmentDistance(p, pts[i], pts[i]) ? i - 1 : i; }
                }
            return best;
        }
    }

    public class BarItem : CurveItem
    {
        public BarSpec Bar = new BarSpec();

        public BarItem(string label) : base(label) { }

        public override Color Color
        {
            get { return Bar.Fill.Color; }
            set { Bar.Fill.Color = value; }
        }

        /// <summary>
        /// Each point becomes a rectangle from the pane, with Bar.Width in units of the base axis.
        /// The fill is painted first and the border drawn over it.
        /// </summary>
        internal override void Draw(Graphics g, GraphPane pane, bool horizontal)
        {
            foreach (PointPair pp in Points)
            {
                RectangleF r = pane.BarRect(pp, Bar.Width);
                // A bar whose rectangle is empty with zero width and height is skipped.
                if (r.IsEmpty && r.Width == 0 && r.Height == 0) continue;
                Bar.Fill.Draw(g, r);
                if (Bar.Border.IsVisible)
                    using (Pen pen = new Pen(Bar.Border.Color, Bar.Border.Width)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        /// <summary>
        /// The distance to a bar is the gap from p to its rectangle, and 0 inside it. For example,
        /// with Left 10, Right 20 and p.X 25, dx is 5. Here index refers straight to Points, since
        /// bars skip no points.
        /// </summary>
        internal override double Distance(GraphPane pane, PointF p, out int index)
        {
            index = -1;
            double best = double.MaxValue;
            for (int i = 0; i < Points.Count; i++)
            {
                RectangleF r = pane.BarRect(Points[i], Bar.Width);
                double dx = Math.Max(0, Math.Max(r.Left - p.X, p.X - r.Right));
                double dy = Math.Max(0, Math.Max(r.Top - p.Y, p.Y - r.Bottom));
                double d = Math.Sqrt(dx * dx + dy * dy);
                if (d < best) { best = d; index = i; }
            }
            return best;
        }
    }

    public class CurveList : List<CurveItem> { }

    public class Location
    {
        public double X, Y, Width, Height;
    }

    /// <summary>
    /// Rectangle in scale units: (X, Y) is the corner at the screen's top left, Width runs to the
    /// right and Height downwards on the screen (signs of both are ignored).
    /// </summary>
    public class BoxObj
    {
        public Location Location = new Location();
        public Border Border = new Border();
        public Fill Fill = new Fill();
        public bool IsVisible = true, IsClippedToChartRect;
        public ZOrder ZOrder = ZOrder.C_BehindChartBorder;

        /// <summary>
        /// Draws nothing when hidden. Otherwise the box is clipped to the chart area when asked,
        /// and the previous clip is put back afterwards so later drawing is not clipped.
        /// </summary>
        internal void Draw(Graphics g, GraphPane pane)
        {
            if (!IsVisible) return;
            RectangleF r = pane.BoxRect(Location);
            var clip = g.Clip;
            if (IsClippedToChartRect) g.SetClip(pane.Chart.Rect, System.Drawing.Drawing2D.CombineMode.Intersect);
            Fill.Draw(g, r);
            if (Border.IsVisible)
                using (Pen pen = new Pen(Border.Color, Border.Width)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            g.Clip = clip;
        }
    }

    public class GraphObjList : List<BoxObj> { }
}
