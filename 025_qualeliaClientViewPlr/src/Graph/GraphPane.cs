/*
 * Lays out and paints a chart pane with GDI+. CalcScales must run first for each size. It sets the
 * font scale, then shrinks Rect by the margins, the title and each visible axis's tic and label
 * depth to get Chart.Rect, and gives every axis scale its pixel span. Transform, ToScreen, BarRect
 * and BoxRect all depend on that span. FastDrawAll paints the background and title, then FastDraw
 * paints the clipped chart content, then DrawAxis draws each axis. FastDraw alone repaints only
 * the chart area. FindNearestPoint hit-tests curves in the same pixel space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.Graph
{
    public class Chart
    {
        public RectangleF Rect;
        public Border Border = new Border();
        public Fill Fill = new Fill();
    }

    public class BarSettings
    {
        readonly GraphPane pane;
        public float MinClusterGap = 1;
        public BarType Type = BarType.Absolute;
        public BarBase Base = BarBase.Axis;

        internal BarSettings(GraphPane pane) { this.pane = pane; }

        /// <summary>Axis the bars stand on.</summary>
        public Axis BarBaseAxis() { return Base == BarBase.Axis ? pane.XAxis : pane.YAxis; }
    }

    /// <summary>
    /// Chart pane drawn with GDI+. A point's X is plotted along the vertical axes (YAxis, Y2Axis)
    /// and its Y along the horizontal ones (XAxis at the bottom, X2Axis at the top); the view's
    /// aligned point pairs store base and value accordingly. Curves earlier in CurveList are drawn
    /// on top of later ones.
    /// </summary>
    public class GraphPane
    {
        public static class Default
        {
            /// <summary>Pixel distance within which FindNearestPoint hits a curve.</summary>
            public static double NearestTol = 7;
        }

        public RectangleF Rect = new RectangleF(0, 0, 500, 375);
        public Chart Chart = new Chart();
        public GraphLabel Title = new GraphLabel();
        public Legend Legend = new Legend();
        public Fill Fill = new Fill();
        public bool IsFontsScaled = true;
        public BarSettings BarSettings;
        public CurveList CurveList = new CurveList();
        public GraphObjList GraphObjList = new GraphObjList();
        public Axis XAxis = new Axis(true), X2Axis = new Axis(true), YAxis = new Axis(false), Y2Axis = new Axis(false);

        float fontScale = 1;
        const float Gap = 2, Margin = 8;

        public GraphPane()
        {
            // BarSettings needs this pane to find its axes, and a field initializer cannot pass
            // this, so it is created here.
            BarSettings = new BarSettings(this);
            Title.FontSpec.Size = 12;
            Title.FontSpec.IsBold = true;
            X2Axis.IsVisible = Y2Axis.IsVisible = false;
            // Until CalcScales runs, the chart fills the whole pane.
            Chart.Rect = Rect;
        }

        /// <summary>
        /// A new array is built on each call, ordered bottom, top, left, right, and this order is
        /// used for grid and axis drawing.
        /// </summary>
        Axis[] Axes { get { return new[] { XAxis, X2Axis, YAxis, Y2Axis }; } }

        internal PointF ToScreen(double x, double y)
        {
            // Only XAxis and YAxis are used; X2Axis and Y2Axis take no part in mapping data.
            return new PointF(XAxis.Scale.Transform(y), YAxis.Scale.Transform(x));
        }

        internal RectangleF BarRect(PointPair pp, float width)
        {
            bool onX = BarSettings.Base == BarBase.Axis;
            Axis baseAx = onX ? XAxis : YAxis, valAx = onX ? YAxis : XAxis;
            // Under BarBase.Axis a bar stands on XAxis at pp.Y and extends along YAxis to pp.X;
            // otherwise the roles swap.
            double pos = onX ? pp.Y : pp.X, val = onX ? pp.X : pp.Y;
            if (double.IsNaN(pos) || double.IsNaN(val)) return RectangleF.Empty;
            double lo, hi;
            valAx.Scale.GetRange(out lo, out hi);
            float b1 = baseAx.Scale.Transform(pos - width / 2.0), b2 = baseAx.Scale.Transform(pos + width / 2.0);
            // Bars start at zero clamped into the value range: for a range of 2..8 they start at
            // 2, for -3..5 at 0.
            float v1 = valAx.Scale.Transform(Math.Max(lo, Math.Min(hi, 0))), v2 = valAx.Scale.Transform(val);
            return onX ? Normalize(b1, v1, b2, v2) : Normalize(v1, b1, v2, b2);
        }

        internal RectangleF BoxRect(Location l)
        {
            double w = Math.Abs(l.Width), h = Math.Abs(l.Height);
            // Width and height are taken as absolute values. With both axes normal, the box spans
            // X..X+w on YAxis and Y-h..Y on XAxis; a reversed axis moves the span to the other
            // side of the anchor.
            double x1 = YAxis.Scale.IsReverse ? l.X - w : l.X, y1 = XAxis.Scale.IsReverse ? l.Y : l.Y - h;
            return Normalize(XAxis.Scale.Transform(y1), YAxis.Scale.Transform(x1), XAxis.Scale.Transform(y1 + h), YAxis.Scale.Transform(x1 + w));
        }

        static RectangleF Normalize(float x1, float y1, float x2, float y2)
        {
            // The corners are ordered so that reversed axes and downward pixel growth still give a
            // rectangle with non-negative size.
            return RectangleF.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
        }

        /// <summary>
        /// Axis length comes from the pane's Rect, which is known before Chart.Rect is laid out,
        /// and it drives the automatic tic count.
        /// </summary>
        float AxisLength(Axis a) { return a.IsHorizontal ? Rect.Width : Rect.Height; }

        /// <summary>Pixels an axis needs outside the chart: tics, labels and title.</summary>
        float AxisDepth(Graphics g, Axis a)
        {
            if (!a.IsVisible) return 0;
            // Only outward tics add depth. Labels add their height on horizontal axes and their
            // width on vertical ones, using the largest label.
            float depth = (a.MajorTic.IsOutside ? a.MajorTic.Size : 0) + Gap, labels = 0;
            using (Font f = a.Scale.FontSpec.GetFont(fontScale))
                foreach (var t in a.Scale.MajorTics(AxisLength(a)))
                    if (t.Value != null)
                    {
                        SizeF s = g.MeasureString(t.Value, f);
                        labels = Math.Max(labels, a.IsHorizontal ? s.Height : s.Width);
                    }
            depth += labels;
            if (a.Title.Shown)
                using (Font f = a.Title.FontSpec.GetFont(fontScale))
                    depth += Gap + g.MeasureString(a.Title.Text, f).Height;
            return depth;
        }

        /// <summary>Lays out the chart rectangle inside Rect and sets the pixel span of every axis.</summary>
        public void CalcScales(Graphics g)
        {
            // Fonts scale with the pane's smaller side divided by 300, kept within 0.5..2: a
            // 450x600 pane gives 1.5.
            fontScale = IsFontsScaled ? Math.Max(0.5f, Math.Min(2f, Math.Min(Rect.Width, Rect.Height) / 300f)) : 1f;
            float left = Rect.Left + Margin, right = Rect.Right - Margin, top = Rect.Top + Margin, bottom = Rect.Bottom - Margin;
            if (Title.Shown)
                using (Font f = Title.FontSpec.GetFont(fontScale))
                    top += g.MeasureString(Title.Text, f).Height + Gap;
            bottom -= AxisDepth(g, XAxis);
            top += AxisDepth(g, X2Axis);
            left += AxisDepth(g, YAxis);
            right -= AxisDepth(g, Y2Axis);
            // Width and height never drop below 1, even when the margins and axes take up the
            // whole pane.
            Chart.Rect = new RectangleF(left, top, Math.Max(1, right - left), Math.Max(1, bottom - top));
            foreach (Axis a in Axes)
            {
                // Vertical axes run from the bottom up, so their minPix is the larger pixel value.
                a.Scale.minPix = a.IsHorizontal ? Chart.Rect.Left : Chart.Rect.Bottom;
                a.Scale.maxPix = a.IsHorizontal ? Chart.Rect.Right : Chart.Rect.Top;
            }
        }

        /// <summary>Redraws only the chart rectangle (fill, objects, grid, curves, border).</summary>
        /// <param name="horizontal">True when the base axis runs vertically (optimized lines thin out along it).</param>
        public void FastDraw(Graphics g, bool horizontal)
        {
            Chart.Fill.Draw(g, Chart.Rect);
            GraphicsState state = g.Save();
            // Intersecting keeps any clip the caller set, and the saved state restores it after
            // the curves are drawn.
            g.SetClip(Chart.Rect, CombineMode.Intersect);
            foreach (BoxObj o in GraphObjList) o.Draw(g, this);
            foreach (Axis a in Axes) DrawGrid(g, a);
            for (int i = CurveList.Count - 1; i >= 0; i--)
                if (CurveList[i].IsVisible) CurveList[i].Draw(g, this, horizontal);
            g.Restore(state);
            // The border is drawn after the clip is restored, so its right and bottom edges, which
            // fall one pixel outside Chart.Rect, are not cut off.
            if (Chart.Border.IsVisible)
                using (Pen p = new Pen(Chart.Border.Color, Chart.Border.Width))
                    g.DrawRectangle(p, Chart.Rect.X, Chart.Rect.Y, Chart.Rect.Width, Chart.Rect.Height);
        }

        /// <summary>Draws the whole pane: background, title, chart and axes.</summary>
        public void FastDrawAll(Graphics g)
        {
            Fill.Draw(g, Rect);
            if (Title.Shown)
                using (Font f = Title.FontSpec.GetFont(fontScale))
                using (Brush b = new SolidBrush(Title.FontSpec.FontColor))
                {
                    SizeF s = g.MeasureString(Title.Text, f);
                    g.DrawString(Title.Text, f, b, Rect.Left + (Rect.Width - s.Width) / 2, Rect.Top + Margin);
                }
            // BarBase.Dependent puts the bars' base on YAxis, so curves are told that the base
            // axis runs vertically.
            FastDraw(g, BarSettings.Base == BarBase.Dependent);
            foreach (Axis a in Axes) DrawAxis(g, a);
        }

        void DrawGrid(Graphics g, Axis a)
        {
            RectangleF r = Chart.Rect;
            if (a.MajorGrid.IsVisible)
                using (Pen p = new Pen(a.MajorGrid.Color) { DashStyle = DashStyle.Dash })
                    foreach (double v in a.Scale.GridValues(AxisLength(a)))
                        GridLine(g, p, a, a.Scale.Transform(v));
            double lo, hi;
            a.Scale.GetRange(out lo, out hi);
            // The zero line is drawn in the axis colour only when 0 lies strictly inside a non-log
            // range.
            if (a.MajorGrid.IsZeroLine && a.Type != AxisType.Log && lo < 0 && hi > 0)
                using (Pen p = new Pen(a.Color))
                    GridLine(g, p, a, a.Scale.Transform(0));
        }

        void GridLine(Graphics g, Pen p, Axis a, float pix)
        {
            RectangleF r = Chart.Rect;
            // A horizontal axis gets vertical lines across the chart, and a vertical axis gets
            // horizontal ones.
            if (a.IsHorizontal) g.DrawLine(p, pix, r.Top, pix, r.Bottom);
            else g.DrawLine(p, r.Left, pix, r.Right, pix);
        }

        void DrawAxis(Graphics g, Axis a)
        {
            if (!a.IsVisible) return;
            RectangleF r = Chart.Rect;
            bool first = a == XAxis || a == YAxis;
            // edge of the chart the axis lies on, the opposite edge and the outward direction
            float edge = a.IsHorizontal ? (first ? r.Bottom : r.Top) : (first ? r.Left : r.Right);
            float opposite = a.IsHorizontal ? (first ? r.Top : r.Bottom) : (first ? r.Right : r.Left);
            // dir is +1 when outward means increasing pixels (down for XAxis, right for Y2Axis)
            // and -1 for X2Axis and YAxis.
            float dir = (a.IsHorizontal == first) ? 1 : -1;
            float len = AxisLength(a);
            using (Pen axisPen = new Pen(a.Color))
            {
                if (a.IsHorizontal) g.DrawLine(axisPen, r.Left, edge, r.Right, edge);
                else g.DrawLine(axisPen, edge, r.Top, edge, r.Bottom);
            }
            var major = a.Scale.MajorTics(len);
            // Minor tics are drawn first, so major tics are painted over them where they coincide.
            DrawTics(g, a, a.MinorTic, a.Scale.MinorTics(len), edge, opposite, dir);
            var majorValues = new List<double>();
            foreach (var t in major) majorValues.Add(t.Key);
            DrawTics(g, a, a.MajorTic, majorValues, edge, opposite, dir);

            float offset = (a.MajorTic.IsOutside ? a.MajorTic.Size : 0) + Gap, labelDepth = 0;
            using (Font f = a.Scale.FontSpec.GetFont(fontScale))
            using (Brush b = new SolidBrush(a.Scale.FontSpec.FontColor))
            {
                float lastLo = float.NaN, lastHi = float.NaN;
                foreach (var t in major)
                {
                    if (t.Value == null) continue;
                    float pix = a.Scale.Transform(t.Key);
                    // Labels whose tic falls more than half a pixel outside the chart are skipped.
                    if (a.IsHorizontal ? (pix < r.Left - 0.5f || pix > r.Right + 0.5f) : (pix < r.Top - 0.5f || pix > r.Bottom + 0.5f)) continue;
                    SizeF s = g.MeasureString(t.Value, f);
                    float along = a.IsHorizontal ? s.Width : s.Height, start = pix - along / 2;
                    // Each label is checked only against the last label drawn. If that one spans
                    // 100..130, a label starting at 131 is within Gap and is dropped.
                    if (a.Scale.IsPreventLabelOverlap && !float.IsNaN(lastLo) && start < lastHi + Gap && start + along > lastLo - Gap) continue;
                    lastLo = start;
                    lastHi = start + along;
                    labelDepth = Math.Max(labelDepth, a.IsHorizontal ? s.Height : s.Width);
                    if (a.IsHorizontal)
                        g.DrawString(t.Value, f, b, start, dir > 0 ? edge + offset : edge - offset - s.Height);
                    else
                        g.DrawString(t.Value, f, b, dir < 0 ? edge - offset - s.Width : edge + offset, start);
                }
            }
            if (!a.Title.Shown) return;
            using (Font f = a.Title.FontSpec.GetFont(fontScale))
            using (Brush b = new SolidBrush(a.Title.FontSpec.FontColor))
            {
                SizeF s = g.MeasureString(a.Title.Text, f);
                // The title sits beyond the largest label actually drawn, not the one measured
                // during layout.
                float dist = offset + labelDepth + Gap;
                if (a.IsHorizontal)
                    g.DrawString(a.Title.Text, f, b, r.Left + (r.Width - s.Width) / 2, dir > 0 ? edge + dist : edge - dist - s.Height);
                else
                {
                    GraphicsState state = g.Save();
                    // Vertical titles turn about a point at the chart's mid-height: -90 degrees on
                    // the left and 90 on the right. The rotated text's height becomes its
                    // horizontal extent, so the origin is shifted by s.Height.
                    g.TranslateTransform(dir < 0 ? edge - dist - s.Height : edge + dist + s.Height, r.Top + r.Height / 2);
                    g.RotateTransform(dir < 0 ? -90 : 90);
                    // Drawing at -s.Width/2 centres the rotated text on the chart's mid-height.
                    g.DrawString(a.Title.Text, f, b, -s.Width / 2, 0);
                    g.Restore(state);
                }
            }
        }

        void DrawTics(Graphics g, Axis a, Tic tic, List<double> values, float edge, float opposite, float dir)
        {
            if (!tic.IsOutside && !tic.IsInside && !tic.IsOpposite) return;
            RectangleF r = Chart.Rect;
            using (Pen p = new Pen(tic.Color))
                foreach (double v in values)
                {
                    float pix = a.Scale.Transform(v);
                    if (a.IsHorizontal ? (pix < r.Left - 0.5f || pix > r.Right + 0.5f) : (pix < r.Top - 0.5f || pix > r.Bottom + 0.5f)) continue;
                    // Inside tics run against dir into the chart and outside tics run along it.
                    // With both set a tic crosses the edge: size 5 at edge 200 on XAxis spans
                    // 195..205.
                    float from = edge + (tic.IsInside ? -dir * tic.Size : 0), to = edge + (tic.IsOutside ? dir * tic.Size : 0);
                    Tick(g, p, a, pix, from, to);
                    // Opposite tics start at the far edge of the chart and point into it.
                    if (tic.IsOpposite) Tick(g, p, a, pix, opposite, opposite + dir * tic.Size);
                }
        }

        static void Tick(Graphics g, Pen p, Axis a, float pix, float from, float to)
        {
            // A tic with neither inside nor outside set has zero length and is skipped.
            if (from == to) return;
            if (a.IsHorizontal) g.DrawLine(p, pix, from, pix, to);
            else g.DrawLine(p, from, pix, to, pix);
        }

        /// <summary>
        /// Finds the visible curve of list nearest to p within Default.NearestTol pixels; index is the
        /// point of that curve nearest to p. Both are reset when nothing is near.
        /// </summary>
        public bool FindNearestPoint(PointF p, CurveList list, ref CurveItem nearest, ref int index)
        {
            nearest = null;
            index = -1;
            // Starting best at the tolerance makes the tolerance the cut-off. With <=, a later
            // curve at an equal distance replaces an earlier one.
            double best = Default.NearestTol;
            foreach (CurveItem c in list)
            {
                if (c == null || !c.IsVisible) continue;
                int i;
                double d = c.Distance(this, p, out i);
                // A curve that reports a negative index offers no point to hit.
                if (i >= 0 && d <= best)
                {
                    best = d;
                    nearest = c;
                    index = i;
                }
            }
            return nearest != null;
        }
    }
}
