/*
 * Two overlays drawn over the chart are managed here: the legend box and the pair of measurement
 * markers. Each class asks manager.OlwManager for an overlay window and paints it in its own
 * callback. The legend measures the item names to size its box. It then places the box in the
 * layout's LegendPosition corner, or where the user dragged it, and maps clicks to item rows for
 * the remove command. The markers turn values into chart pixels and back through the main base and
 * value axis scales and the front plane offset, swapping the two coordinates when the base axis is
 * vertical. Hit testing, dragging, key moves and painting all use that mapping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Utility;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Box on the chart that names every item in its colour. It sits in the corner the layout
    /// gives (LegendPosition) until the user drags it elsewhere.
    /// </summary>
    internal class Legend : ILegend, IDisposable
    {
        /// <summary>
        /// LineWidth is the length of the colour sample line; Pad is the margin inside the box and
        /// also the gap between the box and the chart edge.
        /// </summary>
        const int LineWidth = 20, Pad = 4;
        readonly Manager manager;
        readonly OverlayWindow window;
        Rectangle bounds;
        /// <summary>
        /// Set only while the left button is held down on the box; null means no drag is in
        /// progress.
        /// </summary>
        Point? dragOffset;
        /// <summary>
        /// Once a drag sets it, this location overrides the LegendPosition corner for every later
        /// placement; nothing in this class resets it.
        /// </summary>
        Point? userLocation;

        public Legend(Manager manager)
        {
            this.manager = manager;
            // The window starts with empty bounds; UpdateLocation gives it its bounds and
            // visibility.
            window = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, (g, r) => DoPaint(g, r), 3);
        }

        public Rectangle Bounds => bounds;

        /// <summary>
        /// An empty chart hides the legend even when showLegend is on.
        /// </summary>
        public bool Visible => manager.General.showLegend && manager.AcManager.Items.Count > 0;

        /// <summary>
        /// For example, a font height of 13 gives rows 15 pixels high.
        /// </summary>
        int RowHeight => manager.Res.fontAxis.Height + 2;

        public void Update()
        {
            using (Graphics g = manager.Chart.CreateGraphics())
                Update(g);
        }

        /// <summary>Measures the names and places the box again.</summary>
        public void Update(Graphics g)
        {
            // Width is that of the widest name, rounded up; a null name measures as an empty
            // string.
            int width = 0;
            foreach (IItem item in manager.AcManager.Items)
                width = Math.Max(width, (int)Math.Ceiling(g.MeasureString(item.Name ?? "", manager.Res.fontAxis).Width));
            // The three pads sit left, between the sample line and the name, and right. For
            // example, a widest name of 60 gives 60 + 20 + 12 = 92; three items with 15-pixel rows
            // give 45 + 8 = 53.
            bounds.Size = new Size(width + LineWidth + 3 * Pad, manager.AcManager.Items.Count * RowHeight + 2 * Pad);
            // Centred, right and bottom placements use the new size, so the box is placed only
            // after it has been measured.
            UpdateLocation();
        }

        public void UpdateLocation()
        {
            Rectangle r = manager.Chart.ClientRectangle;
            if (userLocation.HasValue)
                bounds.Location = userLocation.Value;
            else
            {
                ContentAlignment a = manager.LayoutManager.LegendPosition;
                // ContentAlignment values are single bits, so masking with the three left values
                // tests the column. For example, BottomRight on a 400x300 client area with a 92x53
                // box gives x = 400 - 92 - 4 = 304 and y = 300 - 53 - 4 = 243.
                int x = (a & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0 ? r.Left + Pad
                    : (a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0 ? r.Left + (r.Width - bounds.Width) / 2
                    : r.Right - bounds.Width - Pad;
                int y = (a & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? r.Top + Pad
                    : (a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0 ? r.Top + (r.Height - bounds.Height) / 2
                    : r.Bottom - bounds.Height - Pad;
                bounds.Location = new Point(x, y);
            }
            // A hidden legend gets empty bounds, so its overlay takes no space.
            window.Bounds = Visible ? bounds : Rectangle.Empty;
            window.Visible = Visible;
            manager.AdditionalLegend?.Update();
        }

        public void ApplySettings(SettingsActions actions)
        {
            UpdateLocation();
            // Only a repaint is requested; no layout change follows from legend settings here.
            actions.invalidateChart = true;
        }

        public void DoPaint(Graphics g, Rectangle r)
        {
            if (!Visible)
                return;
            var res = manager.Res;
            // The border is one pixel narrower and lower than r, so its right and bottom edges
            // fall inside the painted area.
            g.FillRectangle(manager.ResManager.ManagedBrush(res.chartColor, false), r);
            g.DrawRectangle(manager.ResManager.ManagedPen(res.foreColor), r.X, r.Y, r.Width - 1, r.Height - 1);
            int y = r.Top + Pad;
            foreach (IItem item in manager.AcManager.Items)
            {
                int ci = item.ColorIndex;
                // A colour index outside the pool falls back to the foreground colour.
                Color c = ci >= 0 && ci < res.colorPool.Length ? res.colorPool[ci] : res.foreColor;
                // The sample line is centred vertically in its row, and the name starts after it.
                int mid = y + RowHeight / 2;
                g.DrawLine(manager.ResManager.ManagedPen(c, 2), r.Left + Pad, mid, r.Left + Pad + LineWidth, mid);
                g.DrawString(item.Name ?? "", res.fontAxis, manager.ResManager.ManagedBrush(res.foreColor, false), r.Left + 2 * Pad + LineWidth, y);
                y += RowHeight;
            }
        }

        /// <summary>Index of the item whose row is under the point, or -1.</summary>
        int ItemAt(Point p)
        {
            if (!Visible || !bounds.Contains(p))
                return -1;
            // The rows match DoPaint, which starts at Top + Pad. For example, Top 100 with
            // 15-pixel rows and p.Y 125 gives (125 - 104) / 15 = 1, the second item. Integer
            // division truncates toward zero, so the top padding (p.Y 101 gives -3 / 15 = 0)
            // counts as row 0, while the bottom padding yields Count and so -1.
            int i = (p.Y - bounds.Top - Pad) / RowHeight;
            return i >= 0 && i < manager.AcManager.Items.Count ? i : -1;
        }

        /// <summary>
        /// Reports only whether the pointer is over the visible box.
        /// </summary>
        public bool MouseMove(MouseEventArgs e) => Visible && bounds.Contains(e.Location);

        public bool LeftMouseDown(MouseEventArgs e)
        {
            if (!Visible || !bounds.Contains(e.Location))
                return false;
            // Keeping the press point relative to the box corner stops the box from jumping under
            // the cursor while it is dragged.
            dragOffset = new Point(e.X - bounds.X, e.Y - bounds.Y);
            return true;
        }

        public void LeftMouseDrag(MouseEventArgs e)
        {
            if (dragOffset == null)
                return;
            Rectangle r = manager.Chart.ClientRectangle;
            // The box is clamped into the chart's client area. Since the Max with Left and Top is
            // applied last, a box larger than the chart pins to the top-left corner.
            userLocation = new Point(
                Math.Max(r.Left, Math.Min(r.Right - bounds.Width, e.X - dragOffset.Value.X)),
                Math.Max(r.Top, Math.Min(r.Bottom - bounds.Height, e.Y - dragOffset.Value.Y)));
            UpdateLocation();
        }

        public void LeftMouseUp() => dragOffset = null;

        /// <summary>
        /// Returns the row index under the pointer, or -1 when there is none.
        /// </summary>
        public int RightMouseUp(MouseEventArgs e) => ItemAt(e.Location);

        /// <summary>Over an item's row the menu gets the commands for that item.</summary>
        public void AddProperties(ContextMenuStrip menu, MouseEventArgs e)
        {
            int i = ItemAt(e.Location);
            if (i < 0)
                return;
            // The handler captures the row index found when the menu opened. It edits a fresh
            // settings copy, and the count check skips the removal if the item list has since
            // shrunk below that index.
            var item = new ToolStripMenuItem(Properties.Resources.RemoveItem, Properties.Resources.remove_small, (s, a) =>
            {
                ManagerSettings ms = manager.CreateSettings();
                if (i < ms.acSettings.ItemSettingsList.Count)
                {
                    ms.acSettings.ItemSettingsList.RemoveAt(i);
                    manager.ApplySettings(ms);
                    manager.OnCurveRemoved(true);
                }
            }) { Enabled = !manager.View.Locked };
            menu.Items.Add(item);
            menu.Items.Add(new ToolStripSeparator());
        }

        public void Dispose() => window.Close();
    }

    /// <summary>
    /// The two markers of the view: crosses at X/Y positions in orbit mode, radial lines at angles
    /// in circle mode. They are painted over the chart and dragged with the mouse or the keys.
    /// </summary>
    internal class MarkerManager : IDisposable
    {
        /// <summary>
        /// Pixel tolerance used for the cross lines and for the radial line alike.
        /// </summary>
        const int HitDistance = 4;
        readonly Manager manager;
        readonly OverlayWindow window;

        public MarkerManager(Manager manager)
        {
            this.manager = manager;
            Settings = new MarkerSettings(manager.View.Mode);
            window = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, PaintMarkers, 2);
        }

        public MarkerSettings Settings { get; private set; }

        public MarkerSettings CreateSettings() => Settings.Clone();

        public void ApplySettings(MarkerSettings newSettings, SettingsActions actions)
        {
            // The markers are repainted only when EqualsNotOverride reports a difference; the
            // stored settings are a clone of newSettings.
            if (!Settings.EqualsNotOverride(newSettings))
                actions.invalidateMarkers = true;
            Settings = newSettings.Clone();
            manager.View.UpdateMarkerButton();
            manager.AdditionalLegend?.MarkersUpdated();
        }

        /// <summary>0 for the first marker's parts, 1 for the second's.</summary>
        public static int GetMarkerNr(MarkerDraggingType mdt)
        {
            // For example, Y2 gives 1 and XY1 gives 0.
            return mdt == MarkerDraggingType.X2 || mdt == MarkerDraggingType.Y2 || mdt == MarkerDraggingType.XY2 || mdt == MarkerDraggingType.Angle2 ? 1 : 0;
        }

        /// <summary>
        /// Both scales are null when the matching main axis is missing; Ready and CenterXYMarkers
        /// check for that.
        /// </summary>
        ScaleDouble XScale => manager.AbManager.MainAxis?.CurrentScale;
        ScaleDouble YScale => manager.AcManager.MainAxis?.CurrentScale;
        bool Horizontal => manager.LayoutManager.BaseAlign == Alignment.Horizontal;

        /// <summary>Chart pixel of a value pair, with base and value swapped when the base axis is vertical.</summary>
        Point ToPixel(double x, double y)
        {
            Size o = manager.LayoutManager.FrontPlaneOffset;
            int px = XScale.TransformToPixel(x), py = YScale.TransformToPixel(y);
            // For example, base pixel 50, value pixel 120 and a front offset of (10, 5) give (60,
            // 125) with a horizontal base axis and (130, 55) with a vertical one.
            return Horizontal ? new Point(px + o.Width, py + o.Height) : new Point(py + o.Width, px + o.Height);
        }

        Point FromChart(Point p)
        {
            Size o = manager.LayoutManager.FrontPlaneOffset;
            p = new Point(p.X - o.Width, p.Y - o.Height);
            // Inverse of ToPixel: removes the front plane offset and swaps back, so X is always
            // the base pixel and Y the value pixel.
            return Horizontal ? p : new Point(p.Y, p.X);
        }

        /// <summary>End of the radial line of an angle marker: the edge of the circle of the main value axis.</summary>
        Point AngleEnd(double angle)
        {
            // Radius is the value scale maximum; the angle is in radians, measured from the
            // positive base direction through the value direction.
            double r = YScale.Max;
            return ToPixel(r * Math.Cos(angle), r * Math.Sin(angle));
        }

        bool Ready => Settings.MarkerVisible && XScale != null && YScale != null && manager.AcManager.Items.Count > 0;

        public MarkerDraggingType IsDraggingPossible(Point p)
        {
            if (!Ready || !manager.View.AllowInteraction)
                return MarkerDraggingType.None;
            // Marker 1 is tested first, so where both markers are in reach the first one is
            // picked.
            for (int nr = 0; nr < 2; nr++)
            {
                MarkerPosition mp = nr == 0 ? Settings.MarkerPosition1 : Settings.MarkerPosition2;
                if (mp is XYMarkerPosition xy)
                {
                    Point c = ToPixel(xy.X, xy.Y);
                    // Near both lines the whole cross is dragged. The vertical screen line carries
                    // the base value only when the base axis is horizontal, so it maps to X there
                    // and to Y otherwise.
                    bool onX = Math.Abs(p.X - c.X) <= HitDistance, onY = Math.Abs(p.Y - c.Y) <= HitDistance;
                    if (onX && onY) return nr == 0 ? MarkerDraggingType.XY1 : MarkerDraggingType.XY2;
                    if (onX) return Horizontal ? (nr == 0 ? MarkerDraggingType.X1 : MarkerDraggingType.X2) : (nr == 0 ? MarkerDraggingType.Y1 : MarkerDraggingType.Y2);
                    if (onY) return Horizontal ? (nr == 0 ? MarkerDraggingType.Y1 : MarkerDraggingType.Y2) : (nr == 0 ? MarkerDraggingType.X1 : MarkerDraggingType.X2);
                }
                else if (mp is AngleMarkerPosition am)
                {
                    // Radial lines start at the value origin (0, 0).
                    Point c = ToPixel(0, 0), e = AngleEnd(am.Angle);
                    if (DistanceToSegment(p, c, e) <= HitDistance)
                        return nr == 0 ? MarkerDraggingType.Angle1 : MarkerDraggingType.Angle2;
                }
            }
            return MarkerDraggingType.None;
        }

        static double DistanceToSegment(Point p, Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            // The projection factor t is clamped to [0, 1] so the nearest point lies on the
            // segment; a zero-length segment measures to its start. For example, a (0,0), b (10,0)
            // and p (15,3) give t 1.5, clamped to 1, so the distance is sqrt(25 + 9) ≈ 5.83, which
            // is no hit.
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }

        public void UpdateMarkerWhileDragging(Point p, MarkerDraggingType type)
        {
            if (!Ready || type == MarkerDraggingType.None)
                return;
            MarkerPosition mp = GetMarkerNr(type) == 0 ? Settings.MarkerPosition1 : Settings.MarkerPosition2;
            // The marker itself decides from type which coordinates follow the pointer.
            mp.UpdateDuringDragging(XScale, YScale, FromChart(p), type);
            InvalidateMarkers();
            manager.AdditionalLegend.MarkersUpdated();
        }

        /// <summary>
        /// Moves marker nr (0 or 1) by stepsize pixels (at least one) along X in orbit mode, or by
        /// stepsize degrees in circle mode.
        /// </summary>
        public void MoveInteractiveMarkerUpOrDown(bool up, int stepsize, int nr)
        {
            if (!Ready)
                return;
            int step = Math.Max(1, stepsize) * (up ? 1 : -1);
            MarkerPosition mp = nr == 0 ? Settings.MarkerPosition1 : Settings.MarkerPosition2;
            if (mp is XYMarkerPosition xy)
            {
                // Scale units covered by one pixel; the absolute value copes with pixel axes that
                // run against the values. For example, 0..100 over 200 pixels gives 0.5, so a step
                // of 3 moves X by 1.5, clamped into the scale range.
                double perPixel = Math.Abs(XScale.TransformToScale(1) - XScale.TransformToScale(0));
                xy.X = Math.Min(XScale.Max, Math.Max(XScale.Min, xy.X + step * perPixel));
            }
            else if (mp is AngleMarkerPosition am)
                am.Angle = ((am.Angle + step * Math.PI / 180) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            InvalidateMarkers();
            manager.AdditionalLegend.MarkersUpdated();
        }

        /// <summary>Puts both X/Y markers symmetric around the middle of the visible range.</summary>
        public void CenterXYMarkers()
        {
            if (XScale == null || YScale == null)
                return;
            // Each marker sits a quarter of the range from the centre. For example, X from 0 to
            // 100 puts marker 1 at 25 and marker 2 at 75.
            double cx = (XScale.Min + XScale.Max) / 2, cy = (YScale.Min + YScale.Max) / 2;
            double dx = (XScale.Max - XScale.Min) / 4, dy = (YScale.Max - YScale.Min) / 4;
            if (Settings.XYMarkerPosition1 != null) { Settings.XYMarkerPosition1.X = cx - dx; Settings.XYMarkerPosition1.Y = cy - dy; }
            if (Settings.XYMarkerPosition2 != null) { Settings.XYMarkerPosition2.X = cx + dx; Settings.XYMarkerPosition2.Y = cy + dy; }
            InvalidateMarkers();
            manager.AdditionalLegend.MarkersUpdated();
        }

        /// <summary>Distance between the two X/Y markers, or the angle between the angle markers in degrees.</summary>
        public double GetDistanceBetweenMarkers()
        {
            var a = Settings.XYMarkerPosition1;
            var b = Settings.XYMarkerPosition2;
            if (a != null && b != null)
                return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            if (Settings.AngleMarkerPosition1 != null && Settings.AngleMarkerPosition2 != null)
                return Math.Abs(Settings.AngleMarkerPosition2.Angle - Settings.AngleMarkerPosition1.Angle) * 180 / Math.PI;
            return double.NaN;
        }

        /// <summary>Value of the first circle curve at marker 2 minus its value at marker 1.</summary>
        public double GetValueDifferenceAtMarkers()
        {
            ItemCircleCurve curve = manager.AcManager.FirstCircleCurve;
            // With a circle curve, angle markers take precedence; otherwise the result is the Y
            // difference of the X/Y markers, or NaN when either is missing.
            if (curve != null && Settings.AngleMarkerPosition1 != null && Settings.AngleMarkerPosition2 != null)
                return curve.GetScaleValue(Settings.AngleMarkerPosition2.Angle - Math.PI / 2.0) - curve.GetScaleValue(Settings.AngleMarkerPosition1.Angle - Math.PI / 2.0);
            var a = Settings.XYMarkerPosition1;
            var b = Settings.XYMarkerPosition2;
            return a != null && b != null ? b.Y - a.Y : double.NaN;
        }

        public void InvalidateMarkers()
        {
            // While visible the overlay covers the whole chart client area; Invalidate has
            // PaintMarkers draw it again.
            window.Bounds = Settings.MarkerVisible ? manager.Chart.ClientRectangle : Rectangle.Empty;
            window.Visible = Settings.MarkerVisible;
            window.Invalidate();
        }

        /// <summary>Markers keep no painted history; a repaint draws them at their positions.</summary>
        public void ClearMarkerPainter() => InvalidateMarkers();

        void PaintMarkers(Graphics g, Rectangle r)
        {
            if (!Ready)
                return;
            for (int nr = 0; nr < 2; nr++)
            {
                MarkerPosition mp = nr == 0 ? Settings.MarkerPosition1 : Settings.MarkerPosition2;
                // Marker 1 is drawn in dark red and marker 2 in dark blue.
                Pen pen = manager.ResManager.ManagedPen(nr == 0 ? Color.DarkRed : Color.DarkBlue, 1);
                if (mp is XYMarkerPosition xy)
                {
                    Point c = ToPixel(xy.X, xy.Y);
                    // The cross spans the whole overlay rectangle, with the marker's number
                    // written just below and right of its centre.
                    g.DrawLine(pen, c.X, r.Top, c.X, r.Bottom);
                    g.DrawLine(pen, r.Left, c.Y, r.Right, c.Y);
                    g.DrawString((nr + 1).ToString(), manager.Res.fontAxis, pen.Brush, c.X + 2, c.Y + 2);
                }
                else if (mp is AngleMarkerPosition am)
                    g.DrawLine(pen, ToPixel(0, 0), AngleEnd(am.Angle));
            }
        }

        public static MarkerSettings LoadFromXml(OrbitView.ViewMode mode, XmlNode node)
        {
            var s = new MarkerSettings(mode);
            // A null node or a missing Markers element leaves the default settings for the mode.
            XmlNode n = node?["Markers"];
            if (n != null)
                s.LoadFromXml(n);
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // The Markers element written here is the one LoadFromXml looks for.
            xmlOut.WriteStartElement("Markers");
            Settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void Dispose() => window.Close();
    }
}
