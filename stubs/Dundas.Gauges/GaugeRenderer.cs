// Stand-in for the Dundas gauge control: plain GDI+ drawing of frames, scales with tick marks
// and labels, ranges, pointers (needle, marker, bar, thermometer) and numeric indicators.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Dundas.Gauges.WinControl
{
    internal static class GaugeRenderer
    {
        /// <summary>Where points of a scale lie: a fraction along the scale and an offset across it.</summary>
        private sealed class Geometry
        {
            public ScaleBase Scale;
            public float Unit;
            public int Samples;
            public PointF Pivot;
            public float Radius;
            public Func<double, PointF> Normal;
            public Func<double, PointF> Origin;

            public float Px(float percent) => percent * Unit / 100f;

            /// <summary>Point at fraction f, d pixels off the scale's centre line (positive = outside).</summary>
            public PointF At(double f, float d)
            {
                PointF o = Origin(f), n = Normal(f);
                return new PointF(o.X + n.X * d, o.Y + n.Y * d);
            }
        }

        public static void Draw(GaugeContainer gc, Graphics g, RectangleF area, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            AntiAliasing aa = gc.AntiAliasing;
            g.SmoothingMode = aa == AntiAliasing.Graphics || aa == AntiAliasing.High ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.TextRenderingHint = aa == AntiAliasing.Text || aa == AntiAliasing.High ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
            DrawFrame(g, gc.BackFrame, area).Dispose();

            var elements = new List<PlacedElement>();
            elements.AddRange(gc.CircularGauges.Cast<PlacedElement>());
            elements.AddRange(gc.LinearGauges.Cast<PlacedElement>());
            elements.AddRange(gc.NumericIndicators.Cast<PlacedElement>());
            foreach (PlacedElement e in elements.Select((e, i) => new { e, i }).OrderBy(x => x.e.ZOrder).ThenBy(x => Depth(x.e)).ThenBy(x => x.i).Select(x => x.e))
            {
                RectangleF r = gc.BoundsOf(e, area);
                if (r.Width < 1 || r.Height < 1) continue;
                if (e is NumericIndicator)
                    DrawIndicator(g, gc, (NumericIndicator)e, r, hits);
                else
                    DrawGauge(g, (GaugeBase)e, r, hits);
                if (e.Selected)
                    using (var pen = new Pen(Color.Blue) { DashStyle = DashStyle.Dash })
                        g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }

        private static int Depth(PlacedElement e)
        {
            int d = 0;
            for (NamedElement p = e.ParentObject; p is PlacedElement && d < 8; p = ((PlacedElement)p).ParentObject) d++;
            return d;
        }

        private static void AddHit(List<KeyValuePair<object, GraphicsPath>> hits, object o, GraphicsPath path)
        {
            if (hits != null) hits.Add(new KeyValuePair<object, GraphicsPath>(o, (GraphicsPath)path.Clone()));
        }

        #region frame and fills

        private static GraphicsPath ShapePath(BackFrameShape shape, RectangleF r)
        {
            var p = new GraphicsPath();
            float d = Math.Min(r.Width, r.Height);
            if (shape == BackFrameShape.Circular)
                p.AddEllipse(r.X + (r.Width - d) / 2, r.Y + (r.Height - d) / 2, d, d);
            else if (shape == BackFrameShape.Rectangular && d >= 8)
            {
                float c = d * 0.16f;
                p.AddArc(r.X, r.Y, c, c, 180, 90);
                p.AddArc(r.Right - c, r.Y, c, c, 270, 90);
                p.AddArc(r.Right - c, r.Bottom - c, c, c, 0, 90);
                p.AddArc(r.X, r.Bottom - c, c, c, 90, 90);
                p.CloseFigure();
            }
            else
                p.AddRectangle(r);
            return p;
        }

        /// <summary>Draws shadow, frame ring, background and border; returns the outer shape.</summary>
        private static GraphicsPath DrawFrame(Graphics g, BackFrame f, RectangleF r)
        {
            GraphicsPath outer = ShapePath(f.FrameShape, r);
            Color back = f.BackColor;
            if (back.A == 0) return outer;
            Shadow(g, outer, f.ShadowOffset);
            float fw = f.FrameStyle == BackFrameStyle.None ? 0 : f.FrameWidth * Math.Min(r.Width, r.Height) / 100f;
            if (fw > 0)
                using (Brush b = f.FrameStyle == BackFrameStyle.Edged
                    ? (Brush)new LinearGradientBrush(r, ControlPaint.Light(back), ControlPaint.Dark(back), 45f)
                    : new SolidBrush(ControlPaint.Dark(back)))
                    g.FillPath(b, outer);
            RectangleF inner = RectangleF.Inflate(r, -fw, -fw);
            if (inner.Width > 0 && inner.Height > 0)
                using (GraphicsPath ip = ShapePath(f.FrameShape, inner))
                using (Brush b = MakeBrush(f.BackGradientType, back, f.BackGradientEndColor, ip.GetBounds()))
                    g.FillPath(b, ip);
            if (f.BorderWidth > 0)
                using (var pen = new Pen(ControlPaint.Dark(back), f.BorderWidth))
                    g.DrawPath(pen, outer);
            return outer;
        }

        private static Brush MakeBrush(GradientType type, Color c1, Color c2, RectangleF r)
        {
            if (type == GradientType.None || r.Width < 1 || r.Height < 1) return new SolidBrush(c1);
            if (type == GradientType.Center)
            {
                using (var p = new GraphicsPath())
                {
                    p.AddEllipse(RectangleF.Inflate(r, r.Width * 0.2f, r.Height * 0.2f));
                    return new PathGradientBrush(p) { CenterColor = c1, SurroundColors = new[] { c2 } };
                }
            }
            float angle = type == GradientType.LeftRight || type == GradientType.VerticalCenter ? 0
                : type == GradientType.DiagonalLeft ? 45 : type == GradientType.DiagonalRight ? 135 : 90;
            var lb = new LinearGradientBrush(RectangleF.Inflate(r, 1, 1), c1, c2, angle);
            if (type == GradientType.HorizontalCenter || type == GradientType.VerticalCenter) lb.SetBlendTriangularShape(0.5f);
            return lb;
        }

        private static void Shadow(Graphics g, GraphicsPath path, float offset)
        {
            if (offset <= 0) return;
            using (var p = (GraphicsPath)path.Clone())
            using (var m = new Matrix())
            using (var b = new SolidBrush(Color.FromArgb(60, Color.Black)))
            {
                m.Translate(offset, offset);
                p.Transform(m);
                g.FillPath(b, p);
            }
        }

        /// <summary>Shadow, gradient fill and border of a part.</summary>
        private static void FillPart(Graphics g, GraphicsPath path, GradientType type, Color c1, Color c2, Color border, int borderWidth, float shadow)
        {
            Shadow(g, path, shadow);
            using (Brush b = MakeBrush(type, c1, c2, path.GetBounds()))
                g.FillPath(b, path);
            if (borderWidth > 0)
                using (var pen = new Pen(border, borderWidth))
                    g.DrawPath(pen, path);
        }

        private static void Outline(Graphics g, GraphicsPath path, bool selected)
        {
            if (!selected) return;
            RectangleF b = path.GetBounds();
            using (var pen = new Pen(Color.Blue) { DashStyle = DashStyle.Dash })
                g.DrawRectangle(pen, b.X - 2, b.Y - 2, b.Width + 4, b.Height + 4);
        }

        #endregion

        #region gauges

        private static void DrawGauge(Graphics g, GaugeBase gauge, RectangleF r, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            using (GraphicsPath frame = DrawFrame(g, gauge.BackFrame, r))
                AddHit(hits, gauge, frame);
            float unit = Math.Min(r.Width, r.Height);
            var geometries = new Dictionary<ScaleBase, Geometry>();
            IEnumerable<ScaleBase> scales;
            IEnumerable<RangeBase> ranges;
            IEnumerable<PointerBase> pointers;
            var cg = gauge as CircularGauge;
            if (cg != null)
            {
                scales = cg.Scales.Cast<ScaleBase>();
                ranges = cg.Ranges.Cast<RangeBase>();
                pointers = cg.Pointers.Cast<PointerBase>();
                foreach (CircularScale s in cg.Scales) geometries[s] = Circular(s, r, unit);
            }
            else
            {
                var lg = (LinearGauge)gauge;
                scales = lg.Scales.Cast<ScaleBase>();
                ranges = lg.Ranges.Cast<RangeBase>();
                pointers = lg.Pointers.Cast<PointerBase>();
                foreach (LinearScale s in lg.Scales) geometries[s] = Linear(s, r, unit);
            }
            if (geometries.Count == 0) return;
            Func<string, Geometry> scaleOf = name => geometries.Values.FirstOrDefault(x => x.Scale.Name == name) ?? geometries.Values.First();

            foreach (Geometry geo in geometries.Values)
            {
                DrawScaleBand(g, geo, hits);
                if (!geo.Scale.TickMarksOnTop) DrawTicks(g, geo);
            }
            foreach (RangeBase rg in ranges)
                DrawRange(g, scaleOf(rg.ScaleName), rg, hits);
            foreach (Geometry geo in geometries.Values)
                if (geo.Scale.TickMarksOnTop) DrawTicks(g, geo);
            foreach (PointerBase p in pointers)
                DrawPointer(g, scaleOf(p.ScaleName), p, hits);
        }

        private static Geometry Circular(CircularScale s, RectangleF r, float unit)
        {
            var geo = new Geometry { Scale = s, Unit = unit, Samples = Math.Max(2, (int)Math.Abs(s.SweepAngle / 3)) };
            geo.Pivot = new PointF(r.X + s.GaugePivotPoint.X * r.Width / 100f, r.Y + s.GaugePivotPoint.Y * r.Height / 100f);
            geo.Radius = geo.Px(s.Radius);
            float start = s.StartAngle, sweep = s.SweepAngle;
            geo.Normal = f =>
            {
                double a = (90 + start + f * sweep) * Math.PI / 180;
                return new PointF((float)Math.Cos(a), (float)Math.Sin(a));
            };
            geo.Origin = f =>
            {
                PointF n = geo.Normal(f);
                return new PointF(geo.Pivot.X + n.X * geo.Radius, geo.Pivot.Y + n.Y * geo.Radius);
            };
            return geo;
        }

        /// <summary>Vertical when the gauge is taller than wide, values growing upwards; otherwise left to right.</summary>
        private static Geometry Linear(LinearScale s, RectangleF r, float unit)
        {
            var geo = new Geometry { Scale = s, Unit = unit, Samples = 2 };
            bool vertical = r.Height >= r.Width;
            float length = vertical ? r.Height : r.Width;
            float s0 = length * s.StartMargin / 100f, s1 = length * (1 - s.EndMargin / 100f);
            if (vertical)
            {
                float x = r.X + r.Width * s.Position / 100f;
                geo.Normal = f => new PointF(-1, 0);
                geo.Origin = f => new PointF(x, (float)(r.Bottom - (s0 + f * (s1 - s0))));
            }
            else
            {
                float y = r.Y + r.Height * s.Position / 100f;
                geo.Normal = f => new PointF(0, -1);
                geo.Origin = f => new PointF((float)(r.X + s0 + f * (s1 - s0)), y);
            }
            return geo;
        }

        /// <summary>Offsets from the scale's centre line: near is the side facing the scale.</summary>
        private static void Place(Placement placement, float halfBand, float dist, float length, out float near, out float far)
        {
            switch (placement)
            {
                case Placement.Inside: near = -(halfBand + dist); far = near - length; break;
                case Placement.Outside: near = halfBand + dist; far = near + length; break;
                default: near = dist - length / 2; far = dist + length / 2; break;
            }
        }

        /// <summary>The area between two offset curves from fraction f1 to f2.</summary>
        private static GraphicsPath Band(Geometry geo, double f1, double f2, Func<double, float> a, Func<double, float> b)
        {
            int n = Math.Max(1, (int)Math.Ceiling(geo.Samples * Math.Abs(f2 - f1)));
            var pts = new PointF[2 * (n + 1)];
            for (int i = 0; i <= n; i++)
            {
                double f = f1 + (f2 - f1) * i / n;
                pts[i] = geo.At(f, b(f));
                pts[2 * n + 1 - i] = geo.At(f, a(f));
            }
            var p = new GraphicsPath();
            p.AddPolygon(pts);
            return p;
        }

        private static float HalfBand(Geometry geo) => geo.Px(geo.Scale.Width) / 2;

        private static void DrawScaleBand(Graphics g, Geometry geo, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            ScaleBase s = geo.Scale;
            float hw = HalfBand(geo);
            if (hw <= 0) return;
            using (GraphicsPath p = Band(geo, 0, 1, f => -hw, f => hw))
            {
                FillPart(g, p, s.FillGradientType, s.FillColor, s.FillGradientEndColor, s.BorderColor, 1, s.ShadowOffset);
                AddHit(hits, s, p);
                Outline(g, p, s.Selected);
            }
        }

        #endregion

        #region tick marks and labels

        private static readonly Dictionary<MarkerStyle, PointF[]> shapes = new Dictionary<MarkerStyle, PointF[]>
        {
            { MarkerStyle.Rectangle, Pts(0, -.5f, 1, -.5f, 1, .5f, 0, .5f) },
            { MarkerStyle.Triangle, Pts(0, 0, 1, -.5f, 1, .5f) },
            { MarkerStyle.InvertedTriangle, Pts(0, -.5f, 1, 0, 0, .5f) },
            { MarkerStyle.Diamond, Pts(0, 0, .5f, -.5f, 1, 0, .5f, .5f) },
            { MarkerStyle.Circle, Star(16, .5f, .5f) },
            { MarkerStyle.Trapezoid, Pts(0, -.25f, 1, -.5f, 1, .5f, 0, .25f) },
            { MarkerStyle.InvertedTrapezoid, Pts(0, -.5f, 1, -.25f, 1, .25f, 0, .5f) },
            { MarkerStyle.Star, Star(10, .5f, .2f) },
            { MarkerStyle.Wedge, Pts(0, 0, 1, -.5f, .7f, 0, 1, .5f) },
        };

        private static PointF[] Pts(params float[] xy)
        {
            var p = new PointF[xy.Length / 2];
            for (int i = 0; i < p.Length; i++) p[i] = new PointF(xy[2 * i], xy[2 * i + 1]);
            return p;
        }

        /// <summary>Points around the centre (0.5, 0), alternating between two radii.</summary>
        private static PointF[] Star(int count, float r1, float r2)
        {
            var p = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                double a = Math.PI * 2 * i / count;
                float r = i % 2 == 0 ? r1 : r2;
                p[i] = new PointF(.5f + r * (float)Math.Cos(a), r * (float)Math.Sin(a));
            }
            return p;
        }

        /// <summary>A marker shape at fraction f, from offset near (its tip) to far, width pixels wide.</summary>
        private static GraphicsPath Shape(Geometry geo, MarkerStyle style, double f, float near, float far, float width)
        {
            PointF o = geo.Origin(f), n = geo.Normal(f), t = new PointF(-n.Y, n.X);
            PointF[] pts = shapes[style].Select(u =>
            {
                float d = near + u.X * (far - near), w = u.Y * width;
                return new PointF(o.X + n.X * d + t.X * w, o.Y + n.Y * d + t.Y * w);
            }).ToArray();
            var p = new GraphicsPath();
            p.AddPolygon(pts);
            return p;
        }

        private static double NiceStep(double x)
        {
            if (!(x > 0)) return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(x))), m = x / e;
            return (m <= 1 ? 1 : m <= 2 ? 2 : m <= 5 ? 5 : 10) * e;
        }

        /// <summary>Values of the major (or minor) marks; a NaN interval chooses about ten major steps, five minor per major.</summary>
        private static List<double> TickValues(ScaleBase s, double interval, bool major)
        {
            double lo = Math.Min(s.Minimum, s.Maximum), hi = Math.Max(s.Minimum, s.Maximum);
            var list = new List<double>();
            if (s.Logarithmic && lo > 0)
            {
                for (int k = (int)Math.Floor(Math.Log10(lo)); k <= (int)Math.Ceiling(Math.Log10(hi)); k++)
                    for (int m = major ? 1 : 2; m <= (major ? 1 : 9); m++)
                    {
                        double v = m * Math.Pow(10, k);
                        if (v >= lo && v <= hi) list.Add(v);
                    }
                return list;
            }
            double step = interval > 0 ? interval : major ? NiceStep((hi - lo) / 10) : NiceStep((hi - lo) / 10) / 5;
            if (!(hi > lo)) return list;
            step = Math.Max(step, (hi - lo) / 1000);
            for (double i = Math.Ceiling(lo / step - 1e-9); i * step <= hi + step * 1e-9; i++)
                list.Add(i * step);
            return list;
        }

        private static void DrawTicks(Graphics g, Geometry geo)
        {
            ScaleBase s = geo.Scale;
            float hw = HalfBand(geo);
            TickMark major = s.MajorTicks, minor = s.MinorTicks;
            List<double> majors = TickValues(s, major.Interval, true);
            if (minor.Visible)
                foreach (double v in TickValues(s, minor.Interval, false))
                    if (!majors.Any(m => Math.Abs(m - v) < 1e-9 * Math.Max(1, Math.Abs(v))))
                        DrawMark(g, geo, minor, v, hw);
            if (major.Visible)
                foreach (double v in majors)
                    DrawMark(g, geo, major, v, hw);

            LabelStyle ls = s.Labels;
            Font font = ls.Font;
            Font scaled = ls.FontUnit == FontUnit.Percent ? new Font(font.FontFamily, Math.Max(1f, geo.Px(font.Size)), font.Style, GraphicsUnit.Pixel) : null;
            try
            {
                for (int i = 0; i < majors.Count; i++)
                    if (ls.ShowEndLabels || (i > 0 && i < majors.Count - 1))
                        DrawLabel(g, geo, ls, majors[i], hw, scaled ?? font);
            }
            finally
            {
                scaled?.Dispose();
            }
        }

        private static void DrawMark(Graphics g, Geometry geo, TickMark tm, double v, float hw)
        {
            float near, far;
            Place(tm.Placement, hw, geo.Px(tm.DistanceFromScale), geo.Px(tm.Length), out near, out far);
            using (GraphicsPath p = Shape(geo, tm.Shape, geo.Scale.Fraction(v), near, far, Math.Max(1f, geo.Px(tm.Width))))
                FillPart(g, p, GradientType.None, tm.FillColor, tm.FillColor, tm.BorderColor, tm.BorderWidth, 0);
        }

        private static void DrawLabel(Graphics g, Geometry geo, LabelStyle ls, double v, float hw, Font font)
        {
            string text = v.ToString(string.IsNullOrEmpty(ls.FormatString) ? "G" : ls.FormatString, CultureInfo.CurrentCulture);
            SizeF size = g.MeasureString(text, font);
            double f = geo.Scale.Fraction(v);
            PointF n = geo.Normal(f);
            var cls = ls as CircularLabelStyle;
            bool rotate = cls != null && cls.RotateLabels;
            float ext = rotate ? size.Height : Math.Abs(n.X) * size.Width + Math.Abs(n.Y) * size.Height;
            float dist = geo.Px(ls.DistanceFromScale);
            float off = ls.Placement == Placement.Inside ? -(hw + dist + ext / 2) : ls.Placement == Placement.Outside ? hw + dist + ext / 2 : dist;
            PointF c = geo.At(f, off);
            float angle = ls.FontAngle;
            if (rotate)
            {
                float a = (float)(Math.Atan2(n.Y, n.X) * 180 / Math.PI) + 90;
                a = (a % 360 + 360) % 360;
                if (!cls.AllowUpsideDown && a > 90 && a < 270) a += 180;
                angle += a;
            }
            GraphicsState state = g.Save();
            g.TranslateTransform(c.X, c.Y);
            g.RotateTransform(angle);
            using (var b = new SolidBrush(ls.TextColor))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(text, font, b, 0, 0, sf);
            g.Restore(state);
        }

        #endregion

        #region ranges and pointers

        private static void DrawRange(Graphics g, Geometry geo, RangeBase rg, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            ScaleBase s = geo.Scale;
            double f1 = s.Fraction(rg.StartValue), f2 = s.Fraction(rg.EndValue);
            float w1 = geo.Px(rg.StartWidth), w2 = geo.Px(rg.EndWidth), hw = HalfBand(geo), dist = geo.Px(rg.DistanceFromScale);
            Func<double, float> width = f => f1 == f2 ? w1 : (float)(w1 + (w2 - w1) * (f - f1) / (f2 - f1));
            Func<double, float> a = f => { float n, r; Place(rg.Placement, hw, dist, width(f), out n, out r); return Math.Min(n, r); };
            Func<double, float> b = f => { float n, r; Place(rg.Placement, hw, dist, width(f), out n, out r); return Math.Max(n, r); };
            using (GraphicsPath p = Band(geo, f1, f2, a, b))
            using (var brush = new SolidBrush(rg.FillColor))
            {
                g.FillPath(brush, p);
                AddHit(hits, rg, p);
                Outline(g, p, rg.Selected);
            }
        }

        private static void DrawPointer(Graphics g, Geometry geo, PointerBase p, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            ScaleBase s = geo.Scale;
            double v = p.CurrentValue;
            double f = s.Fraction(double.IsNaN(v) ? s.Minimum : v);
            float hw = HalfBand(geo), dist = geo.Px(p.DistanceFromScale), width = geo.Px(p.Width), near, far;
            var cp = p as CircularPointer;
            var lp = p as LinearPointer;
            bool needle = cp != null && cp.Type == CircularPointerType.Needle;
            bool marker = cp != null ? cp.Type == CircularPointerType.Marker : lp.Type == LinearPointerType.Marker;
            bool thermometer = lp != null && lp.Type == LinearPointerType.Thermometer;

            if (needle && cp.CapVisible && !cp.CapOnTop) DrawCap(g, geo, cp);
            var path = new GraphicsPath();
            if (needle)
            {
                PointF c = geo.Pivot, n = geo.Normal(f), t = new PointF(-n.Y, n.X);
                float len = geo.Radius + dist, tail = len * 0.2f;
                Func<float, float, PointF> at = (x, y) => new PointF(c.X + n.X * x + t.X * y, c.Y + n.Y * x + t.Y * y);
                switch (cp.NeedleStyle)
                {
                    case NeedleStyle.Rectangular:
                        path.AddPolygon(new[] { at(-tail, -width / 4), at(len, -width / 4), at(len, width / 4), at(-tail, width / 4) });
                        break;
                    case NeedleStyle.Arrow:
                        float head = Math.Min(len / 2, width * 2);
                        path.AddPolygon(new[] { at(-tail, -width / 6), at(len - head, -width / 6), at(len - head, -width / 2), at(len, 0),
                            at(len - head, width / 2), at(len - head, width / 6), at(-tail, width / 6) });
                        break;
                    default:
                        path.AddPolygon(new[] { at(-tail, -width / 2), at(len, 0), at(-tail, width / 2) });
                        break;
                }
            }
            else if (marker)
            {
                Place(p.Placement, hw, dist, geo.Px(p.MarkerLength), out near, out far);
                path.Dispose();
                path = Shape(geo, p.MarkerStyle, f, near, far, width);
            }
            else
            {
                Place(p.Placement, hw, dist, width, out near, out far);
                float a = Math.Min(near, far), b = Math.Max(near, far);
                double f0 = s.Fraction(thermometer || p.BarStart == BarStart.InnerEnd ? s.Minimum : 0);
                path.Dispose();
                path = Band(geo, f0, f, x => a, x => b);
                if (thermometer)
                {
                    float rb = geo.Px(lp.ThermometerBulbSize) / 2;
                    PointF o = geo.At(f0, (a + b) / 2), n = geo.Normal(f0), t = new PointF(-n.Y, n.X);
                    float back = geo.Px(lp.ThermometerBulbOffset) + rb;
                    var bulb = new RectangleF(o.X - t.X * back - rb, o.Y - t.Y * back - rb, 2 * rb, 2 * rb);
                    if (lp.ThermometerStyle == ThermometerStyle.Flask) path.AddRectangle(bulb); else path.AddEllipse(bulb);
                    path.FillMode = FillMode.Winding;
                }
            }
            FillPart(g, path, p.FillGradientType, p.FillColor, p.FillGradientEndColor, p.BorderColor, p.BorderWidth, p.ShadowOffset);
            AddHit(hits, p, path);
            Outline(g, path, p.Selected);
            path.Dispose();
            if (needle && cp.CapVisible && cp.CapOnTop) DrawCap(g, geo, cp);
        }

        private static void DrawCap(Graphics g, Geometry geo, CircularPointer cp)
        {
            float r = geo.Px(cp.CapWidth) / 2;
            if (r <= 0) return;
            var rect = new RectangleF(geo.Pivot.X - r, geo.Pivot.Y - r, 2 * r, 2 * r);
            using (var b = new SolidBrush(ControlPaint.Dark(cp.FillColor)))
                g.FillEllipse(b, rect);
            if (cp.CapReflection && r >= 2)
                using (var b = new LinearGradientBrush(rect, Color.FromArgb(160, Color.White), Color.FromArgb(0, Color.White), 90f))
                    g.FillEllipse(b, rect.X + r * 0.2f, rect.Y + r * 0.1f, r * 1.6f, r);
        }

        #endregion

        #region numeric indicator

        /// <summary>The text the indicator shows and how many of its last digits are decimals.</summary>
        private static string IndicatorText(GaugeContainer gc, NumericIndicator ni, out int decimals)
        {
            decimals = 0;
            InputValue input = string.IsNullOrEmpty(ni.ValueSource) ? null : gc.Values.GetByName(ni.ValueSource) as InputValue;
            double v = input != null ? input.Value : ni.Value;
            if (ni.IndicatorStyle == NumericIndicatorStyle.LedDisplay || double.IsNaN(v)) return ni.OffString ?? string.Empty;
            if (v > ni.Maximum || v < ni.Minimum || double.IsInfinity(v)) return ni.OutOfRangeString ?? string.Empty;
            int dec = Math.Max(0, Math.Min(15, ni.Decimals));
            string[] parts = Math.Abs(v).ToString("F" + dec, CultureInfo.InvariantCulture).Split('.');
            int intDigits = Math.Max(1, ni.Digits - dec);
            string intPart = ni.ShowLeadingZeros ? parts[0].PadLeft(intDigits, '0') : parts[0];
            if (intPart.Length > intDigits) return ni.OutOfRangeString ?? string.Empty;
            string sign = ni.ShowSign == ShowSign.Both ? (v < 0 ? "-" : "+") : ni.ShowSign == ShowSign.NegativeOnly && v < 0 ? "-" : string.Empty;
            decimals = dec;
            return sign + intPart + (dec > 0 ? (ni.ShowDecimalPoint ? "." : string.Empty) + parts[1] : string.Empty);
        }

        private static void DrawIndicator(Graphics g, GaugeContainer gc, NumericIndicator ni, RectangleF r, List<KeyValuePair<object, GraphicsPath>> hits)
        {
            using (var frame = new GraphicsPath())
            {
                frame.AddRectangle(r);
                Shadow(g, frame, ni.ShadowOffset);
                if (ni.BackColor.A > 0)
                    using (Brush b = MakeBrush(ni.BackGradientType, ni.BackColor, ni.BackGradientEndColor, r))
                        g.FillRectangle(b, r);
                if (ni.BorderWidth > 0)
                    using (var pen = new Pen(ni.BorderColor, ni.BorderWidth) { Alignment = PenAlignment.Inset })
                        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                AddHit(hits, ni, frame);
            }
            RectangleF inner = RectangleF.Inflate(r, -ni.BorderWidth - 1, -ni.BorderWidth - 1);
            bool led = ni.IndicatorStyle == NumericIndicatorStyle.LedDisplay;
            int cells = Math.Max(1, ni.Digits + (!led && ni.ShowSign != ShowSign.None ? 1 : 0));
            float cw = inner.Width / cells, ch = inner.Height;
            if (ni.ResizeMode == ResizeMode.MaintainAspectRatio)
            {
                cw = Math.Min(cw, ch * 0.6f);
                ch = Math.Min(ch, cw / 0.6f);
            }
            if (cw < 1 || ch < 1) return;
            float x0 = inner.X + (inner.Width - cw * cells) / 2, y0 = inner.Y + (inner.Height - ch) / 2;

            // one cell per character; a decimal point sits in the corner of the digit before it
            int decimals;
            string text = IndicatorText(gc, ni, out decimals);
            var chars = new List<char>();
            var dots = new List<bool>();
            foreach (char c in text)
            {
                if (c == '.' && !led && chars.Count > 0) dots[dots.Count - 1] = true;
                else { chars.Add(c); dots.Add(false); }
            }
            int first = led ? 0 : cells - chars.Count;
            int skip = Math.Max(0, -first);

            using (var font = new Font(ni.Font.FontFamily, ch * 0.8f, ni.Font.Style, GraphicsUnit.Pixel))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var digit = new SolidBrush(ni.DigitColor))
            using (var dec = new SolidBrush(ni.DecimalColor))
            {
                for (int i = 0; i < cells; i++)
                {
                    var cell = new RectangleF(x0 + i * cw, y0, cw, ch);
                    if (ni.IndicatorStyle == NumericIndicatorStyle.Mechanical)
                    {
                        if (i > 0 && ni.SeparatorWidth > 0)
                            using (var pen = new Pen(ni.SeparatorColor, ni.SeparatorWidth))
                                g.DrawLine(pen, cell.X, cell.Y, cell.X, cell.Bottom);
                    }
                    else if (!led && ni.LedDimColor.A > 0)
                        using (var dim = new SolidBrush(ni.LedDimColor))
                            g.DrawString("8", font, dim, cell, sf);
                    int k = i - first;
                    if (k < skip || k >= chars.Count) continue;
                    Brush b = k >= chars.Count - decimals ? dec : digit;
                    g.DrawString(chars[k].ToString(), font, b, cell, sf);
                    if (dots[k])
                        g.FillRectangle(dec, cell.Right - ch * 0.1f, cell.Bottom - ch * 0.18f, ch * 0.08f, ch * 0.08f);
                }
            }
        }

        #endregion
    }
}
