using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.View.FFT
{
    /// <summary>
    /// General management of layout settings.
    /// </summary>
    public class LayoutManager
    {
        /// <summary>
        /// Minimum number of pixels between Plane3dControl boundary and outer axis
        /// </summary>
        private const int SideSpace = 2;

        private static Size MinPlanePixSize = new Size(20, 20);

        private Manager manager;
        private LayoutSettings settings;
        private Size planeSize;
        private SizeF planeOffset;
        private Point backPlaneCenter;
        private Point backPlaneOrigin;
        private int oldTotalLeftWidth;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager"></param>
        public LayoutManager(Manager manager)
        {
            this.manager = manager;
            settings = new LayoutSettings(manager.View.Mode);
        }

        /// <summary>
        /// Creates a deep copy atom for making LayoutSettings undoable.
        /// </summary>
        /// <returns></returns>
        public LayoutSettings CreateSettings()
        {
            return settings.Clone();
        }

        //--HELP PROPERTIES

        /// <summary>
        /// Returns current layout mode.
        /// </summary>
        public LayoutMode LayoutMode
        {
            get
            {
                return settings.LayoutMode;
            }
        }

        /// <summary>
        /// Returns current layout mode, true: contour, false: waterfall/cascade.
        /// </summary>
        public bool Contour
        {
            get
            {
                return (LayoutMode == LayoutMode.Contour);
            }
        }


        public bool MainWindowInvisible
        {
            get { return settings.mainWindowInvisible; }
            set { settings.mainWindowInvisible = value; }
        }
        public bool ShowCloseButtons
        {
            get { return settings.showCloseButtons; }
        }
        /// <summary>
        /// Returns value needed to decide whether base axis should be applied to the value axis also.
        /// </summary>
        public bool ApplyBaseAlignmentToValueAxis
        {
            get
            {
                if (settings.LayoutMode == LayoutMode.Contour && settings.bApplyBaseAlignmentToValueAxis)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns the base alignment for the upcoming layout.
        /// </summary>
        public Alignment BaseAlign
        {
            get
            {
                return settings.baseAlign;
            }
        }

        /// <summary>
        /// Returns the value alignment for the upcoming layout.
        /// </summary>
        public Alignment ValueAlign
        {
            get
            {
                return settings.ValueAlign;
            }
        }

        /// <summary>
        /// Returns orientation of base axis (true: inversed orientation)
        /// </summary>
        public bool BaseFlipped
        {
            get
            {
                return settings.baseFlipped;
            }
        }

        /// <summary>
        /// Returns orientation of value axis (true: inversed orientation)
        /// </summary>
        public bool ValueFlipped
        {
            get
            {
                return settings.valueFlipped;
            }
        }

        /// <summary>
        /// Returns orientation of time axis (true: inversed orientation)
        /// </summary>
        public bool TimeFlipped
        {
            get
            {
                return settings.timeFlipped;
            }
        }

        /// <summary>
        /// Returns orientation of base axis if it is horizontal, otherwise orientation of value axis.
        /// </summary>
        public bool HorFlipped
        {
            get
            {
                if (settings.baseAlign == Alignment.Horizontal)
                    return settings.baseFlipped;

                return settings.valueFlipped;
            }
        }

        /// <summary>
        /// Returns orientation of base axis if it is vertical, otherwise orientation of value axis.
        /// </summary>
        public bool VerFlipped
        {
            get
            {
                if (settings.baseAlign == Alignment.Vertical)
                    return settings.baseFlipped;

                return settings.valueFlipped;
            }
        }

        /// <summary>
        /// Returns plane count, 1 if layout is contour.
        /// </summary>
        public int PlaneCount
        {
            get
            {
                if (LayoutMode != LayoutMode.Contour)
                    return settings.planeCount;

                else
                    return 1;
            }
        }

        /// <summary>
        /// Returns the plane count setting, not considering the contour mode. (contour mode -> PlaneCount = 1)
        /// </summary>
        public int PlaneCountSetting
        {
            get
            {
                return settings.planeCount;
            }
        }

        /// <summary>
        /// Returns size of front plane.
        /// </summary>
        public Size PlaneSize
        {
            get
            {
                return planeSize;
            }
        }

        /// <summary>
        /// Returns "TopLeft" if base axis becomes oriented horizontally, otherwise "BottomRight".
        /// </summary>
        public Position PerspHorPos
        {
            get
            {
                // The axis goes on the side opposite the back plane, so it faces the front plane.
                if (CurrentPerspective.FctBackPlaneCenterV >= 0.5)
                    return Position.TopLeft;
                else
                    return Position.BottomRight;
            }
        }

        /// <summary>
        /// Returns "TopLeft" if base axis becomes oriented vertically, otherwise "BottomRight".
        /// </summary>
        public Position PerspVerPos
        {
            get
            {
                if (CurrentPerspective.FctBackPlaneCenterH >= 0.5)
                    return Position.TopLeft;
                else
                    return Position.BottomRight;
            }
        }

        /// <summary>
        /// Returns base axis orientation concerning given preferred position PrefPos .
        /// </summary>
        /// <param name="prefPos"></param>
        /// <returns></returns>
        public Position GetBasePos(Position prefPos)
        {
            // return preferred position if perspective is off or contour layout is selected
            if (PlaneCount <= 1 || settings.LayoutMode == LayoutMode.Contour)
                return prefPos;

            if (settings.baseAlign == Alignment.Horizontal)
                return PerspHorPos;
            else
                return PerspVerPos;
        }

        /// <summary>
        /// Returns value axis orientation concerning given preferred position PrefPos .
        /// </summary>
        /// <param name="prefPos"></param>
        /// <returns></returns>
        public Position GetValuePos(Position prefPos)
        {
            // return preferred position if perspective is off or contour layout is selected
            if (PlaneCount <= 1 || settings.LayoutMode == LayoutMode.Contour)
                return prefPos;

            if (settings.baseAlign == Alignment.Horizontal)
                return PerspVerPos;
            else
                return PerspHorPos;
        }

        /// <summary>
        /// Returns tick list generating the horizontal axis. Only works after DoLayout because it can change with the TickCounts.
        /// </summary>
        public DoubleTickList HorTickList
        {
            get
            {
                if (BaseAlign == Alignment.Horizontal)
                    return manager.AbManager.TickList;

                else
                    return GetFirstNotHiddenAxisValue()?.Layout.TickList ?? new DoubleTickList();
            }
        }

        /// <summary>
        /// Returns tick list generating the vertical axis. Only works after DoLayout because it can change with the TickCounts.
        /// </summary>
        public DoubleTickList VerTickList
        {
            get
            {
                if (BaseAlign == Alignment.Vertical)
                    return manager.AbManager.TickList;

                else
                    return GetFirstNotHiddenAxisValue()?.Layout.TickList ?? new DoubleTickList();
            }
        }

        public AxisValue GetFirstNotHiddenAxisValue()
        {
            for (int i = 0; i < manager.AcManager.ValueAxes.Count; ++i)
            {
                AxisValue av = manager.AcManager.ValueAxes[i];
                if (!av.Hidden)
                    return av;
            }
            // This returns null when every value axis is hidden. The tick list properties then
            // give an empty tick list.
            return null;
        }

        /// <summary>
        /// Return top left corner of the first plane (in the background).
        /// </summary>
        public Point BackPlaneOrigin
        {
            get
            {
                return backPlaneOrigin;
            }
        }

        /// <summary>
        /// Get center of the first plane (in the background).
        /// </summary>
        public Point BackPlaneCenter
        {
            get
            {
                return backPlaneCenter;
            }
        }

        /// <summary>
        /// Returns pixel offset of the plane at given index.
        /// </summary>
        /// <param name="iFromBack"></param>
        /// <returns></returns>
        public Size GetPlaneOffset(int iFromBack)
        {
            // Contour and single-plane layouts draw at offset zero. Otherwise plane i sits i steps
            // from the back plane origin, rounded to whole pixels.
            if (PlaneCount <= 1 || this.Contour)
                return Size.Empty;

            else
                return Size.Round(new SizeF(backPlaneOrigin.X + iFromBack * planeOffset.Width, backPlaneOrigin.Y + iFromBack * planeOffset.Height));
        }

        /// <summary>
        /// Returns the pixel offset of the front plane.
        /// </summary>
        public Size FrontPlaneOffset
        {
            get
            {
                return GetPlaneOffset(PlaneCount - 1);
            }
        }

        /// <summary>
        /// Returns pixel distance between not front planes.
        /// </summary>
        /// <returns></returns>
        public SizeF GetPlaneOffset()
        {
            return planeOffset;
        }

        /// <summary>
        /// Returns boundary of the front plane.
        /// </summary>
        public Rectangle FrontPlaneBounds
        {
            get
            {
                return new Rectangle(new Point(GetPlaneOffset(PlaneCount - 1)), planeSize);
            }
        }

        /// <summary>
        /// Returns the current layout settings.
        /// </summary>
        public PerspectiveSettings CurrentPerspective
        {
            get
            {
                return settings.CurrentPerspective;
            }
        }

        /// <summary>
        /// Returns the list of all perspective layouts for undo.
        /// </summary>
        public List<PerspectiveSettings> PerspectiveList
        {
            get
            {
                return settings.PerspectiveList;
            }
        }


        public static PerspectiveSettings GetDefaultPerspective(FFTView.ViewMode mode)
        {
            PerspectiveSettings perspective = new PerspectiveSettings(mode);
            perspective.Default = true;
            return perspective;
        }

        /// <summary>
        /// Sets back plane center for current <code>PerspectiveSettings</code> item.
        /// </summary>
        /// <param name="pChart"></param>
        public void SetBackPlaneCenter(Point pChart)
        {
            if (PlaneCount > 1)
            {
                Size size = manager.Chart.Size;

                //ensure that back plane's center fits in actual Chart bounds.
                int minPlaneHalfWidth = MinPlanePixSize.Width / 2;
                int minPlaneHalfHeight = MinPlanePixSize.Height / 2;

                // The centre is clamped so at least half of MinPlanePixSize remains on each side.
                // Otherwise lowerNum could reach 0 and the planes would collapse.
                pChart.X = Math.Min(size.Width - minPlaneHalfWidth, Math.Max(minPlaneHalfWidth, pChart.X));
                pChart.Y = Math.Min(size.Height - minPlaneHalfHeight, Math.Max(minPlaneHalfHeight, pChart.Y));

                // The centre is stored as a fraction of the chart size so it still applies after
                // the chart is resized.
                settings.CurrentPerspective.FctBackPlaneCenterH = (double)pChart.X / size.Width;
                settings.CurrentPerspective.FctBackPlaneCenterV = (double)pChart.Y / size.Height;
                UpdateHorPlaneData(size.Width);
                UpdateVertPlaneData(size.Height);
                manager.UpdateAxisPositions();
            }
        }

        /// <summary>
        /// Sets back plane center (only x-value for horizontal base axes, otherwise y-value) for current <code>PerspectiveSettings</code> item.
        /// </summary>
        /// <param name="value"></param>
        public void SetBackPlaneCenterOneDegreeOfFreedom(int value)
        {
            if (PlaneCount > 1)
            {
                Size size = manager.Chart.Size;
                int minPlaneHalfWidth = MinPlanePixSize.Width / 2;
                int minPlaneHalfHeight = MinPlanePixSize.Height / 2;

                if (BaseAlign == Alignment.Horizontal)
                {
                    //--set center in vertical direction, but guarantee that BackPlane's center will really be inside the view!
                    value = Math.Min(size.Height - minPlaneHalfHeight, Math.Max(minPlaneHalfHeight, value));
                    settings.CurrentPerspective.FctBackPlaneCenterV = (double)value / size.Height;
                    // Only one axis is free. The other coordinate is pinned to the middle, so the
                    // plane keeps its full extent in that direction.
                    settings.CurrentPerspective.FctBackPlaneCenterH = 0.5;
                }
                else
                {
                    //--set center in horizontal direction, but guarantee that BackPlane's center will really be inside the view!
                    value = Math.Min(size.Width - minPlaneHalfWidth, Math.Max(minPlaneHalfWidth, value));
                    settings.CurrentPerspective.FctBackPlaneCenterV = 0.5;
                    settings.CurrentPerspective.FctBackPlaneCenterH = (double)value / size.Width;
                }

                UpdateHorPlaneData(size.Width);
                UpdateVertPlaneData(size.Height);
                manager.UpdateAxisPositions();
            }
        }

        /// <summary>
        /// Updates data for placing the planes (for horizontal base axes).
        /// </summary>
        /// <param name="width">Width of the area to place the planes.</param>
        private void UpdateHorPlaneData(int width)
        {
            if (PlaneCount > 1)
            {
                backPlaneCenter.X = (int)(width * settings.CurrentPerspective.FctBackPlaneCenterH);
                // The plane extends the same amount on both sides of the centre, limited by the
                // nearer edge. Example: width 400 with the centre at 100 gives lowerNum 100, so
                // the origin is 0 and the plane is 200 wide.
                int lowerNum = Math.Min(backPlaneCenter.X, width - backPlaneCenter.X);

                // lowerNum is smaller number, since no plane is allowed to exceed Chart
                backPlaneOrigin.X = backPlaneCenter.X - lowerNum;
                planeSize.Width = lowerNum * 2;
                // the polarity of the plane offset
                planeOffset.Width = ((float)(width - planeSize.Width) / (PlaneCount - 1)) *
                    (settings.CurrentPerspective.FctBackPlaneCenterH < 0.5 ? 1 : -1);
            }
            else
            {
                planeSize.Width = width;
                planeOffset.Width = 0;
                backPlaneOrigin.X = 0;
            }
        }

        /// <summary>
        /// Updates data for placing the planes (for vertical base axes).
        /// </summary>
        /// <param name="height">Height of the area to place the planes.</param>
        private void UpdateVertPlaneData(int height)
        {
            if (PlaneCount > 1)
            {
                backPlaneCenter.Y = (int)(height * settings.CurrentPerspective.FctBackPlaneCenterV);
                // The plane is centred vertically on the back plane centre and limited by the
                // nearer edge, so no plane leaves the chart.
                int lowerNum = Math.Min(backPlaneCenter.Y, height - backPlaneCenter.Y);

                // lowerNum is smaller number, since no plane is allowed to exceed Chart
                backPlaneOrigin.Y = backPlaneCenter.Y - lowerNum;
                planeSize.Height = lowerNum * 2;
                // the polarity of the plane offset
                planeOffset.Height = ((float)(height - planeSize.Height) / (PlaneCount - 1)) *
                    (settings.CurrentPerspective.FctBackPlaneCenterV < 0.5 ? 1 : -1);
            }
            else
            {
                planeSize.Height = height;
                planeOffset.Height = 0;
                backPlaneOrigin.Y = 0;
            }
        }

        //--LAYOUT
        /// <summary>
        /// Layout non recursive in OnResize() of View. FFTView.OnResize() most common entry point for DoLayout()
        /// -- does not notify other managers about the layout recalc.
        /// </summary>
        public void DoLayoutNonRecursive()
        {
            using (Graphics gfx = ((System.Windows.Forms.Control)manager.View).CreateGraphics())
            {
                InternalLayout(gfx, true, true, null);
            }
        }

        /// <summary>
        /// Layout on Recursive in OnResize() of View. (if you are coming from paint/layout, etc.)
        /// </summary>
        public void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            using (Graphics gfx = ((System.Windows.Forms.Control)manager.View).CreateGraphics())
            {
                InternalLayout(gfx, true, true, iManagersAlsoHavingNewLayout);
            }
        }

        /// <summary>
        /// Do layout. Recursive in OnResize() of View. (if you are coming from paint/layout, etc.)
        /// pGraphics is needed to calculate text width of axes.
        /// </summary>
        /// <param name="pGraphics"></param>
        public void DoLayout(Graphics gfx, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            InternalLayout(gfx, true, true, iManagersAlsoHavingNewLayout);
        }

        /// <summary>
        /// Do layout. Recursive in OnResize() of View. (if you are coming from paint/layout, etc.)
        /// pGraphics is needed to calculate text width of axes.
        /// </summary>
        /// <param name="pGraphics"></param>
        public void DoLayout(Graphics gfx, Alignment calcAlign, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            InternalLayout(gfx, calcAlign == Alignment.Horizontal, calcAlign == Alignment.Vertical, iManagersAlsoHavingNewLayout);
        }

        /// <summary>
        /// Does the actual "Layouting" stuff fitting related chart controls
        /// (Value axes, base axes, time axes, tick axis, chart, back plane, etc...) into View control.
        /// </summary>
        /// <param name="gfx">Used to layout axes.</param>
        /// <param name="calcHor">Recalc the horizontal axes.</param>
        /// <param name="calcVert">Recalc the vertical axes.</param>
        private void InternalLayout(Graphics gfx, bool calcHor, bool calcVert, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            // When the main window is hidden, no bounds are changed at all.
            if (manager.LayoutManager.MainWindowInvisible)
                return;

            bool bManagerSetIsOk = iManagersAlsoHavingNewLayout != null; 
            Dictionary<IGraphManager, int> layoutManagers = null;

            Rectangle clientRect = manager.Bounds;
            int top = clientRect.Top + SideSpace;
            int left = clientRect.Left + SideSpace;
            int right = clientRect.Right - SideSpace;
            int bottom = clientRect.Bottom - SideSpace;

            // help variables for efficient acces
            List<Axis> topAxes = manager.TopAxesNotHidden;
            List<Axis> leftAxes = manager.LeftAxesNotHidden;
            List<Axis> rightAxes = manager.RightAxesNotHidden;
            List<Axis> botAxes = manager.BottomAxesNotHidden;

            // get total top width
            int totalTopHeight = top;

            foreach (Axis a in topAxes.FindAll(delegate(Axis a) { return a.Control.Visible; }))
            {
                int height = manager.HorAxisHeight(gfx, a.Layout.GetAdditionalWidth());
                totalTopHeight += height;
            }

            //--GET TOTAL BOTTOM HEIGHT
            int bottomHeight = bottom;

            foreach (Axis a in botAxes.FindAll(delegate(Axis a) { return a.Control.Visible; }))
            {
                int height = manager.HorAxisHeight(gfx, a.Layout.GetAdditionalWidth());
                bottomHeight -= height;
            }

            // Update planedata for contour and waterfall modes
            UpdateVertPlaneData(bottomHeight - totalTopHeight);

            if (PlaneCount > 1 && LayoutMode == LayoutMode.Waterfall)
            {
                // place chart at the appropriate position in the background.
                if (CurrentPerspective.FctBackPlaneCenterV < 0.5)
                    totalTopHeight = bottomHeight - planeSize.Height;

                else
                    bottomHeight = totalTopHeight + planeSize.Height;
            }

            // The tick list must be rebuilt from the new axis span before the per-axis layouts
            // below read it.
            if (this.BaseAlign == Alignment.Vertical && calcVert)
            {
                //--update ticklist before updating per axis.
                Axis ax = manager.AbManager.TickAxis;
                ax.Control.Bounds = new Rectangle(ax.Control.Left, totalTopHeight, ax.Control.Width, bottomHeight - totalTopHeight);
                ax.CurrentScale.UpdatePixelRatio(ax.Control.PixelMin, ax.Control.PixelMax);
                manager.AbManager.UpdateTickList();
            }

            //--UPDATE ALL LEFT VERTICAL AXES
            foreach (Axis a in leftAxes)
            {
                a.Control.Height = bottomHeight - totalTopHeight;
                if (calcVert)
                {
                    // update scale, otherwise width used within DoLayout of right axis may not be accurate
                    a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                    a.Layout.DoLayout(gfx);
                }
            }

            /// Events elimination for even view size even if the axis are 
            /// different but have the same width
            int reqdLeftWidth = GetTotalRequiredLeftWidth();
            layoutManagers = manager.View.GetLeftWidthOfOtherManagers(manager);
            // With no other managers these stay at -Int32.MaxValue and Int32.MaxValue, so maxWidth
            // never wins and the relayout of others below is skipped.
            int maxWidth = -Int32.MaxValue;
            foreach (IGraphManager igm in layoutManagers.Keys)
            {
                if (layoutManagers[igm] > maxWidth)
                    maxWidth = layoutManagers[igm];
            }
            int minWidth = Int32.MaxValue;
            foreach (IGraphManager igm in layoutManagers.Keys)
            {
                if (layoutManagers[igm] < minWidth)
                    minWidth = layoutManagers[igm];
            }

            /// in a new selection the width is neves reset! 3 cases possible, new select (set = 0),
            /// selection changed (size remains the same), selection changed with increased width size
            /// (set = restet to required width). Note this applies to the master only @ LayoutManager
            int leftEmpty = 0;
            // The left width never shrinks below the previous layout's width or the widest
            // neighbouring view. This keeps plot areas aligned across views and avoids a jitter of
            // repeated relayouts. ResetLeftWidth is how it can be lowered.
            int totalLeftWidth = Math.Max(oldTotalLeftWidth, Math.Max(reqdLeftWidth, maxWidth));
            // The surplus is added as empty space before the first left axis, so all axes sit
            // flush against the plot.
            leftEmpty = Math.Max(0, totalLeftWidth - reqdLeftWidth);
            left += leftEmpty;

            //--PLACE LEFT VERTICAL AXIS CONTROLS (in order as in plot !)
            foreach (Axis a in leftAxes)
            {
                a.Control.Location = new Point(left, totalTopHeight);
                // Hidden-control axes are still positioned but take up no width.
                if (a.Control.Visible)
                    left += a.Control.Width;
            }

            //--PLACE RIGHT AXIS CONTROLS (in order as in plot !)
            foreach (Axis a in rightAxes)
            {
                a.Control.Top = totalTopHeight;
                a.Control.Height = bottomHeight - totalTopHeight;
                if (calcVert)
                {
                    // update scale, otherwise width of right axis may not be accurate
                    a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                    a.Layout.DoLayout(gfx);
                }
                // Right axes are placed from the right edge inward, after their own layout has
                // fixed their width.
                a.Control.Left = right - a.Control.Width;
                if (a.Control.Visible)
                    right -= a.Control.Width;
            }

            //--GET LEFT X FOR HORIZONTAL AXES
            int totalLeftWidth_ = left;
            int totalRightWidth = right;

            // Update planedata
            UpdateHorPlaneData(totalRightWidth - totalLeftWidth_);

            if (PlaneCount > 1 && LayoutMode == LayoutMode.Waterfall)
            {
                // place chart at the appropriate position in the background.
                if (CurrentPerspective.FctBackPlaneCenterH < 0.5)
                    totalLeftWidth_ = totalRightWidth - planeSize.Width;

                else
                    totalRightWidth = totalLeftWidth_ + planeSize.Width;
            }

            if (this.BaseAlign == Alignment.Horizontal && calcHor)
            {
                //--update ticklist before updating per axis.
                Axis ax = manager.AbManager.TickAxis;
                ax.Control.Bounds = new Rectangle(totalLeftWidth_, ax.Control.Top, totalRightWidth - totalLeftWidth_, ax.Control.Height);
                ax.CurrentScale.UpdatePixelRatio(ax.Control.PixelMin, ax.Control.PixelMax);
                manager.AbManager.UpdateTickList();
            }

            //--UPDATE ALL TOP HORIZONTAL AXES
            foreach (Axis a in topAxes)
            {
                a.Control.Left = totalLeftWidth_;
                a.Control.Width = totalRightWidth - totalLeftWidth_;
                if (calcHor)
                {
                    a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                    a.Layout.DoLayout(gfx);
                }
            }

            //--PLACE TOP HORIZONTAL AXIS CONTROLS.
            foreach (Axis a in topAxes)
            {
                a.Control.Top = top;
                if (a.Control.Visible)
                    top += a.Control.Height;
            }

            //--UPDATE ALL BOTTOM HORIZONTAL AXES
            foreach (Axis a in botAxes)
            {
                a.Control.Left = totalLeftWidth_;
                a.Control.Width = totalRightWidth - totalLeftWidth_;
                if (calcHor)
                {
                    a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
                    a.Layout.DoLayout(gfx);
                }
            }
            //--PLACE BOTTOM HORIZONTAL AXIS CONTROLS...
            foreach (Axis a in botAxes)
            {
                a.Control.Top = bottom - a.Control.Height;
                if (a.Control.Visible)
                    bottom -= a.Control.Height;
            }

            //--update chart
            manager.Chart.Bounds = new Rectangle(left, top, right - left, bottom - top);
            manager.MarkerManager.UpdateBounds(gfx);
            manager.StackManager.Bounds = this.FrontPlaneBounds;
            // This is stored before the neighbours are relaid out, so their query for the widest
            // view sees this view's new width.
            this.oldTotalLeftWidth = totalLeftWidth;

            // Neighbours narrower than this view are relaid out once. If one of them then becomes
            // wider, this view is relaid out non-recursively and the remaining narrow views are
            // updated again. A null set turns all of this off, which keeps DoLayoutNonRecursive
            // from recursing.
            if (minWidth < totalLeftWidth & bManagerSetIsOk)
            {
                foreach (IGraphManager gm in layoutManagers.Keys)
                {
                    if (layoutManagers[gm] < totalLeftWidth)
                    {
                        gm.DoLayoutNonRecursive();
                        iManagersAlsoHavingNewLayout.Add(gm);
                    }
                }
                layoutManagers = manager.View.GetLeftWidthOfOtherManagers(manager);
                maxWidth = -Int32.MaxValue;
                foreach (IGraphManager igm in layoutManagers.Keys)
                {
                    if (layoutManagers[igm] > maxWidth)
                        maxWidth = layoutManagers[igm];
                }
                if (maxWidth > totalLeftWidth)
                {
                    manager.DoLayoutNonRecursive();
                }
                foreach (IGraphManager gm in layoutManagers.Keys)
                {
                    if (layoutManagers[gm] < maxWidth)
                    {
                        gm.DoLayoutNonRecursive();
                        iManagersAlsoHavingNewLayout.Add(gm);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the width that is needed to display all not hidden axes.
        /// </summary>
        /// <returns></returns>
        public int GetTotalRequiredLeftWidth()
        {
            List<Axis> leftAxes = manager.LeftAxesNotHidden;
            int reqdLeftWidth = 0;
            foreach (Axis a in leftAxes)
            {
                reqdLeftWidth += a.Control.Width;
            }
            return reqdLeftWidth;
        }

        public void ResetLeftWidth(bool setToRequiredLeftWidth)
        {
            oldTotalLeftWidth = setToRequiredLeftWidth ? GetTotalRequiredLeftWidth() : 0;
        }

        public void SetTotalLeftWidthInLastLayout(int value)
        {
            oldTotalLeftWidth = value;
        }

        public int GetTotalLeftWidthInLastLayout()
        {
            return oldTotalLeftWidth;
        }

        /// <summary>
        /// Used to update/apply actions to/related to new layout. 
        /// </summary>
        /// <param name="newSettings"></param>
        /// <param name="actions"></param>
        /// <param name="managerUpdatedObject"></param>
        public void ApplySettings(LayoutSettings newSettings, SettingsActions actions, ManagerUpdatedObject managerUpdatedObject,
            bool checkPlanecount = true, bool applyAfterXmlLoad = false)
        {
            LayoutSettings settingsOld = this.settings;
            this.settings = newSettings;

            if (settingsOld.baseAlign != settings.baseAlign ||
                settingsOld.bApplyBaseAlignmentToValueAxis != settings.bApplyBaseAlignmentToValueAxis)
            {
                //--update alignment of each layout component
                actions.FullLayout = true;

                foreach (Axis a in manager.AbManager.Axes)
                {
                    a.Layout.Align = settings.baseAlign;
                }

                foreach (AxisValue a in manager.AcManager.ValueAxes)
                {
                    a.Layout.Align = settings.ValueAlign;
                }

                manager.AtManager.Axis.Layout.Align = settings.TimeAlign;

                manager.UpdateAxisPositions();
            }

            if (settingsOld.baseFlipped != settings.baseFlipped)
            {
                //--update flipping of each layout component
                actions.FullLayout = true;

                foreach (Axis a in manager.AbManager.Axes)
                {
                    a.Layout.Flipped = settings.baseFlipped;
                }
            }

            if (settingsOld.valueFlipped != settings.valueFlipped)
            {
                //--update flipping of each layout component
                actions.FullLayout = true;

                foreach (AxisValue a in manager.AcManager.ValueAxes)
                {
                    a.Layout.Flipped = settings.valueFlipped;
                }
            }

            if (settingsOld.timeFlipped != settings.timeFlipped)
            {
                actions.FullLayout = true;

                manager.AtManager.Axis.Layout.Flipped = settings.timeFlipped;
            }

            // order perspective list by name
            settings.PerspectiveList.Sort(
                delegate(PerspectiveSettings x, PerspectiveSettings y)
                {
                    return x.Name.CompareTo(y.Name);
                });

            if (settingsOld.LayoutMode != settings.LayoutMode)
            {
                actions.layoutModeChanged = true;
            }
            // change perspective -> change back plane displacement
            else if (!settingsOld.CurrentPerspective.HasEqualFactors(settings.CurrentPerspective))
            {
                actions.FullLayout = true;
                manager.UpdateAxisPositions();
            }
            // for waterfall/cascade the planecount can change
            else if (settings.LayoutMode != LayoutMode.Contour && settingsOld.planeCount != settings.planeCount)
            {
                actions.FullLayout = true;
                actions.planecountChanged = true;
            }

            if (settingsOld.showCloseButtons != settings.showCloseButtons)
            {
                managerUpdatedObject.LayoutManager = true;
            }

            // Only a rise in plane count clears all data. A fall keeps the data.
            if (settingsOld.planeCount < settings.planeCount)
            {
                actions.clearAllData = true;
            }

            //--if you get here after loading xml file, someone else will care about necessary main window visibility change! 
            if (!applyAfterXmlLoad && settingsOld.mainWindowInvisible != settings.mainWindowInvisible)
                manager.View.ShowHideMainWindow(!settings.mainWindowInvisible, true);

            //--set planecount to its maximum. (set from undo stack etc.) 
            if (checkPlanecount)
            {
                int maxPlanecount = GetMaxPlanecount();
                // The cap is applied after the change detection above. If the cap changes the
                // count, that change is still reported to AcManager below.
                if (settings.planeCount > maxPlanecount)
                {
                    settings.planeCount = maxPlanecount;
                }
            }

            //--changed planecount
            if (settingsOld.planeCount != settings.planeCount)
            {
                manager.AcManager.PlaneCountUpdated(settings.planeCount);
            }

            //--switch to waterfall when only one plane is left in an online session
            if (settings.planeCount <= 1 && settings.LayoutMode != LayoutMode.Contour && !manager.View.OfflineHost)
            {
                settings.LayoutMode = LayoutMode.Waterfall;
                actions.FullLayout = true;
                manager.UpdateAxisPositions();
            }

            manager.View.UpdateIsometricButton();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }


        public int GetMaxPlanecount()
        {
            int maxPlanecount;
            if (manager.View.Mode == FFTView.ViewMode.Spectrum)
            {
                maxPlanecount = GetMaxPlanecount_FFT(
                    AcManager.GetMaxNumberOfSamples_FFT(manager.AcManager.CreateSettings()),
                    manager.General.maxDataMemoryMegabytes, manager.View.OfflineHost);
            }
            else
            {
                maxPlanecount = GetMaxPlanecount_Cycle(
                    AcManager.GetMaxNumberOfValues_Cycle(manager.AcManager.CreateSettings()),
                    manager.General.maxDataMemoryMegabytes, manager.View.OfflineHost);
            }
            return maxPlanecount;
        }


        /// <summary>
        /// Returns a distance measure that can be used to calculate the recordnr at which was clicked.
        /// </summary>
        /// <param name="p">The point that was clicked on.</param>
        /// <returns>Distance measure.</returns>
        public Double GetContinuousRecordNr(Point p)
        {
            bool horiz = (BaseAlign == Alignment.Horizontal);
            int pMouse = horiz ? p.Y : p.X;
            int pBackPlaneOrigin = horiz ? backPlaneOrigin.Y : backPlaneOrigin.X;
            double offset = horiz ? planeOffset.Height : planeOffset.Width;
            // The distance from the back plane along the time direction is divided by the plane
            // step, which gives a fractional record index. The offset is 0 with one plane, which
            // makes the division infinite or NaN.
            return (Math.Abs(pBackPlaneOrigin - pMouse) / offset);
        }

        private void UpdatePlaneCountHelp(int maxPlanecount)
        {
            LayoutSettings settingsOld = this.CreateSettings();
            // The clone is changed and applied so that ApplySettings can detect the change against
            // the live settings.
            settingsOld.planeCount = maxPlanecount;
            SettingsActions actions = new SettingsActions(false, false);
            this.ApplySettings(settingsOld, actions, new ManagerUpdatedObject(false));
            manager.PerformActions(actions);
        }

        public void TakeMaxNumberOfSamplesIntoAccount_FFT(int maxNumberOfSamples)
        {
            int maxPlanecount = GetMaxPlanecount_FFT(maxNumberOfSamples,
                manager.General.maxDataMemoryMegabytes, manager.View.OfflineHost);
            if (settings.planeCount > maxPlanecount)
            {
                UpdatePlaneCountHelp(maxPlanecount);
            }
        }

        public void TakeMaxNumberOfValuesIntoAccount_Cycle(int maxNumberOfValues)
        {
            int maxPlanecount = GetMaxPlanecount_Cycle(maxNumberOfValues,
                manager.General.maxDataMemoryMegabytes, manager.View.OfflineHost);
            if (settings.planeCount > maxPlanecount)
            {
                UpdatePlaneCountHelp(maxPlanecount);
            }
        }
        
        /// <summary>
        /// This function calculates the RAM capacity in MBytes, 
        /// that is required by the parameter maxSamplesAllPlanes
        /// </summary>
        /// <param name="maxSamplesAllPlanes">Total number of samples in all planes.</param>
        /// <returns></returns>
        public static int GetMaxMB_FFT(int maxSamplesAllPlanes)
        {
            // 12 bytes are reserved per sample: 4 for the float value and about 8 for the
            // per-sample point data. Example: 1,000,000 samples need 12,000,000 bytes, which
            // rounds up to 12 MB.
            return (int)Math.Ceiling(maxSamplesAllPlanes * /* sizeof(float) = 4 + sizeof(v3Data) = ca. 8 */ 12.0 / 1024.0 / 1024.0);
        }

        public static int GetMaxMB_Cycle(int maxValuesAllPlanes)
        {
            // 8 bytes are reserved per cycle value. Example: 1,000,000 values need 8,000,000
            // bytes, which rounds up to 8 MB.
            return (int)Math.Ceiling(maxValuesAllPlanes * 8.0 / 1024.0 / 1024.0);
        }

        public static int GetMaxSamplesAllPlanes_FFT(int maxDataMemoryMB)
        {
            // This is the inverse of GetMaxMB_FFT at 12 bytes per sample. Example: 64 MB gives
            // 67,108,864 / 12 = 5,592,405 samples. The product is done in int, so budgets of 2048
            // MB or more overflow.
            return (int)(maxDataMemoryMB * 1024 * 1024 / 12.0);
        }

        public static int GetMaxValuesAllPlanes_Cycle(int maxDataMemoryMB)
        {
            // This is the inverse of GetMaxMB_Cycle at 8 bytes per value. Example: 64 MB gives
            // 8,388,608 values. The product is done in int, so budgets of 2048 MB or more
            // overflow.
            return maxDataMemoryMB * 1024 * 1024 / 8;
        }

        // maximum planecount for FFT mode
        public static int GetMaxPlanecount_FFT(int maxNumberOfSamples, int maxDataMemoryMB, bool qualeliaAnalyzerMode)
        {
            int maxSamplesAllPlanes = GetMaxSamplesAllPlanes_FFT(maxDataMemoryMB);

            int iCalculatedPlanecount = -1;
            // A sample count of zero or less leaves the count at -1, which LimitPlaneCount turns
            // into 1.
            if (maxNumberOfSamples > 0)
            {
                // The count rounds up, so the planes may use slightly more than the budget.
                // Example: 5,592,405 samples / 8192 per plane = 682.67, which rounds up to 683 and
                // is then capped at 500.
                iCalculatedPlanecount = (int)Math.Ceiling((double)maxSamplesAllPlanes / maxNumberOfSamples);
            }

            return LimitPlaneCount(iCalculatedPlanecount);
        }

        // maximum planecount for Cycle Values Difference mode
        public static int GetMaxPlanecount_Cycle(int maxNumberOfValues, int maxDataMemoryMB, bool qualeliaAnalyzerMode)
        {
            int maxValuesAllPlanes = GetMaxValuesAllPlanes_Cycle(maxDataMemoryMB);

            int iCalculatedPlanecount = -1;
            if (maxNumberOfValues > 0)
            {
                // The count rounds up. Example: 8,388,608 values / 100,000 per plane = 83.9, which
                // rounds up to 84 planes.
                iCalculatedPlanecount = (int)Math.Ceiling((double)maxValuesAllPlanes / maxNumberOfValues);
            }

            return LimitPlaneCount(iCalculatedPlanecount);
        }

        private static int LimitPlaneCount(int planecount)
        {
            // The plane count is always kept within 1 to 500, whatever the memory budget allows.
            if (planecount > 500)
            {
                return 500;
            }
            else if (planecount < 1)
            {
                return 1;
            }
            else
            {
                return planecount;
            }
        }

        public void ChangeLayoutMode(LayoutMode newLayoutMode, bool bBlockLayoutUpdate)
        {
            if (newLayoutMode == LayoutMode.Contour)
            {
                // In contour mode only one plane is shown, so the last record of the planes
                // becomes the selected one.
                manager.AcManager.SelectedRecord = manager.LayoutManager.PlaneCountSetting - 1;
            }

            settings.LayoutMode = newLayoutMode;

            if (!bBlockLayoutUpdate)
            {
                UpdateLayoutOnNewLayoutMode();
            }
        }

        public void UpdateLayoutOnNewLayoutMode()
        {
            //--set the correct border
            manager.ConfigureChart();

            //--calc the valueaxes range due to the possibly new layout mode.
            manager.AcManager.OnLayoutModeChanged(true);

            //--update lines in time axes
            manager.AtManager.OnLayoutModeChanged();

            //--recalculate layout
            manager.UpdateAxisPositions();
            // An empty set turns on relayout of neighbouring managers. Those managers are
            // collected here so they are repainted too.
            var bManagerSetIsOk = new HashSet<IGraphManager>();
            DoLayout(bManagerSetIsOk);
            manager.View.Invalidate(bManagerSetIsOk);

            //--finish recalculation: set the valueaxes range -> use this when new layout recalculate is finished -> updates tickList (which results in new tickCounts)
            manager.AcManager.OnLayoutModeChanged(false);
            manager.MarkerManager.Update();
            manager.View.AllSlavesManager.FrequencyMarkerMoved(false);

            //--recalculate paint data
            manager.CalcPaintData(null, false);
            manager.Invalidate();
        }
    }
}
