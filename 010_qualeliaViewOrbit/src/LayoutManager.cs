using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.View.Orbit
{
    /// <summary>Base axis side as ItemCursor names it: a bottom base axis is a horizontal one.</summary>
    internal static class LayoutBaseAlign
    {
        public const Alignment Bottom = Alignment.Horizontal;
    }

    /// <summary>
    /// Positions the axes and the chart, and keeps the geometry of the stacked perspective planes
    /// (one plane per result when the planes are shown).
    /// </summary>
    internal class LayoutManager
    {
        const int SideSpace = 2;
        static readonly Size MinPlanePixSize = new Size(20, 20);

        readonly Manager manager;
        LayoutSettings settings;
        Size planeSize;
        SizeF planeOffset;
        Point backPlaneCenter;
        Point backPlaneOrigin;
        int maxValuesCycle;

        public LayoutManager(Manager manager)
        {
            this.manager = manager;
            settings = new LayoutSettings(manager.View.Mode, manager.View.PlrHost);
        }

        public LayoutSettings CreateSettings() => settings.Clone();

        public void SaveToXml(XmlTextWriter xmlOut) => settings.SaveToXml(xmlOut);

        public bool ShowPlanes => settings.showPlanes;
        public Alignment BaseAlign => settings.baseAlign;
        public Alignment ValueAlign => settings.ValueAlign;
        public ContentAlignment LegendPosition => settings.LegendPosition;

        /// <summary>With the planes hidden a single plane is drawn.</summary>
        public int PlaneCount => settings.showPlanes ? Math.Max(1, settings.planeCount) : 1;

        public bool LockPerspective
        {
            get => settings.LockPerspective;
            set => settings.LockPerspective = value;
        }

        /// <summary>Largest plane count the offline view may adapt to; in circle mode it is also bounded by the values of one cycle.</summary>
        public int GetMaxPlanecount()
        {
            return maxValuesCycle > 0 ? Math.Min(LayoutSettings.MaxPlaneCount, maxValuesCycle) : LayoutSettings.MaxPlaneCount;
        }

        public void TakeMaxNumberOfValuesIntoAccount_Cycle(int maxNumberOfValues)
        {
            maxValuesCycle = maxNumberOfValues;
        }

        public Size PlaneSize => planeSize;
        public Point BackPlaneOrigin => backPlaneOrigin;
        public Point BackPlaneCenter => backPlaneCenter;

        /// <summary>The back centre in the upper half puts the horizontal perspective side at the bottom.</summary>
        public Position PerspHorPos => settings.fctBackPlaneCenterV < 0.5 ? Position.BottomRight : Position.TopLeft;
        public Position PerspVerPos => settings.fctBackPlaneCenterH < 0.5 ? Position.BottomRight : Position.TopLeft;

        public Position GetBasePos(Position prefPos)
        {
            if (PlaneCount <= 1) return prefPos;
            return settings.baseAlign == Alignment.Vertical ? PerspVerPos : PerspHorPos;
        }

        public Position GetValuePos(Position prefPos)
        {
            if (PlaneCount <= 1) return prefPos;
            return settings.baseAlign == Alignment.Vertical ? PerspHorPos : PerspVerPos;
        }

        DoubleTickList BaseTicks()
        {
            var ticks = new DoubleTickList();
            foreach (AxisBase b in manager.AbManager.Axes)
                ticks.ticks.AddRange(b.Layout.TickList.ticks);
            return ticks;
        }

        DoubleTickList ValueTicks() => manager.AcManager.MainAxis?.Layout.TickList ?? new DoubleTickList();

        public DoubleTickList HorTickList => BaseAlign == Alignment.Horizontal ? BaseTicks() : ValueTicks();
        public DoubleTickList VerTickList => BaseAlign == Alignment.Horizontal ? ValueTicks() : BaseTicks();

        /// <summary>Offset of a plane counted from the back plane (0).</summary>
        public Size GetPlaneOffset(int iFromBack)
        {
            return PlaneCount <= 1 ? Size.Empty : Size.Round(new SizeF(
                backPlaneOrigin.X + iFromBack * planeOffset.Width,
                backPlaneOrigin.Y + iFromBack * planeOffset.Height));
        }

        public Size FrontPlaneOffset => GetPlaneOffset(PlaneCount - 1);

        public Rectangle FrontPlaneBounds => new Rectangle(new Point(FrontPlaneOffset), planeSize);

        /// <summary>Moves the back plane centre, keeping half the minimum plane size free on each side.</summary>
        public void SetBackPlaneCenter(Point p)
        {
            if (PlaneCount <= 1)
                return;
            Size size = manager.Chart.Size;
            if (size.Width <= 0 || size.Height <= 0)
                return;
            p.X = Math.Min(size.Width - MinPlanePixSize.Width / 2, Math.Max(MinPlanePixSize.Width / 2, p.X));
            p.Y = Math.Min(size.Height - MinPlanePixSize.Height / 2, Math.Max(MinPlanePixSize.Height / 2, p.Y));
            settings.fctBackPlaneCenterH = (double)p.X / size.Width;
            settings.fctBackPlaneCenterV = (double)p.Y / size.Height;
            UpdateHorPlaneData(size.Width);
            UpdateVertPlaneData(size.Height);
            manager.UpdateAxisPositions();
        }

        /// <summary>Moves the centre only across the base axis: along Y for a horizontal base axis, along X otherwise.</summary>
        public void SetBackPlaneCenterOneDegreeOfFreedom(int location)
        {
            Size size = manager.Chart.Size;
            if (BaseAlign == Alignment.Horizontal)
                SetBackPlaneCenter(new Point((int)(settings.fctBackPlaneCenterH * size.Width), location));
            else
                SetBackPlaneCenter(new Point(location, (int)(settings.fctBackPlaneCenterV * size.Height)));
        }

        void UpdateHorPlaneData(int width)
        {
            if (PlaneCount > 1)
            {
                backPlaneCenter.X = (int)(width * settings.fctBackPlaneCenterH);
                int half = Math.Min(backPlaneCenter.X, width - backPlaneCenter.X);
                backPlaneOrigin.X = backPlaneCenter.X - half;
                planeSize.Width = half * 2;
                planeOffset.Width = (float)(width - planeSize.Width) / (PlaneCount - 1) * (settings.fctBackPlaneCenterH < 0.5 ? 1 : -1);
            }
            else
            {
                planeSize.Width = width;
                planeOffset.Width = 0;
                backPlaneOrigin.X = 0;
            }
        }

        void UpdateVertPlaneData(int height)
        {
            if (PlaneCount > 1)
            {
                backPlaneCenter.Y = (int)(height * settings.fctBackPlaneCenterV);
                int half = Math.Min(backPlaneCenter.Y, height - backPlaneCenter.Y);
                backPlaneOrigin.Y = backPlaneCenter.Y - half;
                planeSize.Height = half * 2;
                planeOffset.Height = (float)(height - planeSize.Height) / (PlaneCount - 1) * (settings.fctBackPlaneCenterV < 0.5 ? 1 : -1);
            }
            else
            {
                planeSize.Height = height;
                planeOffset.Height = 0;
                backPlaneOrigin.Y = 0;
            }
        }

        /// <summary>
        /// Range a value axis autoscale computed for the base axis; the next
        /// AdaptOrbitBaseScaleToValueScale applies it.
        /// </summary>
        public AutoScaleOrbitBaseAxis AutoScaleOrbitBaseAxis { get; set; }

        /// <summary>
        /// Gives the main base axis the same units per pixel as the main value axis, from the range
        /// the last autoscale left or else from the current value scale.
        /// </summary>
        public bool AdaptOrbitBaseScaleToValueScale()
        {
            AxisValue value = manager.AcManager.MainAxis;
            AxisBase basis = manager.AbManager.MainAxis;
            if (value == null || basis == null)
                return false;
            AutoScaleOrbitBaseAxis pending = AutoScaleOrbitBaseAxis;
            AutoScaleOrbitBaseAxis = null;
            if (pending != null)
                return value.AutoScaleOrbitBaseAxis(pending.BaseScaleToUpdate, pending.ValueMin, pending.ValueMax);
            return value.AutoScaleOrbitBaseAxis(basis.CurrentScale, value.CurrentScale.Min, value.CurrentScale.Max);
        }

        public void DoLayout()
        {
            using (Graphics gfx = manager.View.CreateGraphics())
                InternalLayout(gfx, true, true);
        }

        public void DoLayout(Graphics gfx) => InternalLayout(gfx, true, true);

        public void DoLayout(Graphics gfx, Alignment calcAlign) =>
            InternalLayout(gfx, calcAlign == Alignment.Horizontal, calcAlign == Alignment.Vertical);

        /// <summary>
        /// Stacks the visible axes on the four sides of the view's bounds and gives the chart the
        /// rest. Horizontal axes share one height; vertical axes span only the front plane.
        /// </summary>
        void InternalLayout(Graphics gfx, bool calcHor, bool calcVert)
        {
            if (manager.AcManager.Items.Count == 0)
                return;
            Rectangle bounds = manager.BoundsForChart;
            int top = bounds.Top + SideSpace, left = bounds.Left + SideSpace;
            int right = bounds.Right - SideSpace, bottom = bounds.Bottom - SideSpace;
            List<Axis> topAxes = manager.TopAxes, leftAxes = manager.LeftAxes;
            List<Axis> rightAxes = manager.RightAxes, bottomAxes = manager.BottomAxes;

            int horHeight = manager.HorAxisHeight(gfx);
            foreach (Axis a in topAxes) if (a.Control.Visible && calcHor) { a.Control.Height = horHeight; a.Layout.DoLayout(gfx); }
            foreach (Axis a in bottomAxes) if (a.Control.Visible && calcHor) { a.Control.Height = horHeight; a.Layout.DoLayout(gfx); }
            int topY = top, bottomY = bottom;
            foreach (Axis a in topAxes) if (a.Control.Visible) topY += a.Control.Height;
            foreach (Axis a in bottomAxes) if (a.Control.Visible) bottomY -= a.Control.Height;

            UpdateVertPlaneData(Math.Max(1, bottomY - topY));
            int vTop = topY, vBottom = bottomY;
            if (PlaneCount > 1)
            {
                if (settings.fctBackPlaneCenterV < 0.5) vTop = vBottom - planeSize.Height;
                else vBottom = vTop + planeSize.Height;
            }

            foreach (Axis a in leftAxes)
            {
                a.Control.Bounds = new Rectangle(left, vTop, a.Control.Width, vBottom - vTop);
                if (calcVert) a.Layout.DoLayout(gfx);
                if (a.Control.Visible) left += a.Control.Width;
            }
            foreach (Axis a in rightAxes)
            {
                a.Control.Top = vTop;
                a.Control.Height = vBottom - vTop;
                if (calcVert) a.Layout.DoLayout(gfx);
                a.Control.Left = right - a.Control.Width;
                if (a.Control.Visible) right -= a.Control.Width;
            }

            UpdateHorPlaneData(Math.Max(1, right - left));
            int hLeft = left, hRight = right;
            if (PlaneCount > 1)
            {
                if (settings.fctBackPlaneCenterH < 0.5) hLeft = hRight - planeSize.Width;
                else hRight = hLeft + planeSize.Width;
            }

            int y = top;
            foreach (Axis a in topAxes)
            {
                a.Control.Bounds = new Rectangle(hLeft, y, hRight - hLeft, a.Control.Height);
                if (calcHor) a.Layout.DoLayout(gfx);
                if (a.Control.Visible) y += a.Control.Height;
            }
            y = bottom;
            foreach (Axis a in bottomAxes)
            {
                if (a.Control.Visible) y -= a.Control.Height;
                a.Control.Bounds = new Rectangle(hLeft, y, hRight - hLeft, a.Control.Height);
                if (calcHor) a.Layout.DoLayout(gfx);
            }

            manager.Chart.Bounds = new Rectangle(left, topY, Math.Max(0, right - left), Math.Max(0, bottomY - topY));
            // Scale pixels count from the plane origin, as the chart paints each plane translated.
            foreach (List<Axis> side in new[] { leftAxes, rightAxes, topAxes, bottomAxes })
                foreach (Axis a in side)
                {
                    a.Scale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                    a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                }
            manager.Legend.UpdateLocation();
        }

        /// <summary>
        /// Swapping orientation or changing the planes moves the axes, so those changes ask for a
        /// full layout. bUser marks a change made from the toolbar, which is also kept as the new
        /// registry default.
        /// </summary>
        public void ApplySettings(LayoutSettings newSettings, bool bUser, SettingsActions actions)
        {
            LayoutSettings old = settings;
            settings = newSettings;
            if (old.baseAlign != settings.baseAlign)
            {
                foreach (AxisBase b in manager.AbManager.Axes) b.Layout.Align = settings.baseAlign;
                foreach (AxisValue v in manager.AcManager.ValueAxes) v.Layout.Align = settings.ValueAlign;
                manager.UpdateAxisPositions();
                actions.FullLayout = true;
            }
            if (old.showPlanes != settings.showPlanes)
            {
                manager.UpdateAxisPositions();
                actions.FullLayout = true;
            }
            else if (settings.showPlanes && old.planeCount != settings.planeCount)
                actions.FullLayout = true;
            if (old.LegendPosition != settings.LegendPosition)
                manager.Legend.UpdateLocation();
            if (bUser)
                settings.SaveToRegistry();
            manager.View.BtnIsometryChecked = !settings.showPlanes;
            // Curves keep one result per plane; fewer planes drop the oldest results.
            foreach (IItem item in manager.AcManager.Items)
                item.ThrowAwayUnnecessaryData(PlaneCount);
        }
    }
}
