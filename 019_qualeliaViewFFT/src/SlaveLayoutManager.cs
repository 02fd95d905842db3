/*
 * Lays out one graph pane. It places axis controls on all four sides inside the graph bounds and
 * sizes the plot area (Chart) between them, and it lines up its left edge with the other managers
 * the view reports. The public DoLayout overloads either create or accept a Graphics and choose
 * which directions get their scales recalculated, then all call InternalLayout. The field
 * oldTotalLeftWidth carries the left width from one layout to the next, so the left margin only
 * grows until ResetLeftWidth is called. When a manager set is passed in, narrower managers are
 * laid out again without recursion and added to that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;

namespace qualelia.View.FFT
{
    public class SlaveLayoutManager
    {
        /// <summary>
        /// Supplies the bounds, axes, chart, table control and view that the layout reads and
        /// writes.
        /// </summary>
        private SlaveGraphManager slaveManager;
        private SlaveLayoutSettings settings;

        /// <summary>
        /// Size of the plot area from the last layout that ran; its width and height are set
        /// separately by UpdateHorPlaneData and UpdateVertPlaneData.
        /// </summary>
        private Size planeSize;
        private SizeF planeOffset;
        private Point backPlaneOrigin;

        /// <summary>
        /// Left-side width applied in the previous layout. It is one input of a max, so later
        /// layouts never use a smaller left margin until ResetLeftWidth clears it.
        /// </summary>
        private int oldTotalLeftWidth;

        private static Size MinPlanePixSize = new Size(20, 20);

        /// <summary>
        /// Pixel margin kept inside GraphBounds on every side before any axis is placed.
        /// </summary>
        private const int SideSpace = 2;

        public SlaveLayoutManager(SlaveGraphManager subSlaveManager)
        {
            slaveManager = subSlaveManager;
            settings = new SlaveLayoutSettings();
        }

        /// <summary>
        /// Returns a copy, so callers can edit settings without changing the active ones until
        /// ApplySettings.
        /// </summary>
        public SlaveLayoutSettings CreateSettings()
        {
            return settings.Clone() as SlaveLayoutSettings;
        }

        public Alignment BaseAlign { get { return settings.BaseAlign; } }

        public Alignment ValueAlign { get { return settings.ValueAlign; } }

        public Size PlaneSize { get { return planeSize; } }

        public DoubleTickList HorTickList { get { return slaveManager.AbManager.TickList; } }

        /// <summary>
        /// Reads the first value axis, so at least one value axis must exist when this is read.
        /// </summary>
        public DoubleTickList VerTickList { get { return slaveManager.AcManager.ValueAxes[0].Layout.TickList; } } // bottom chart

        public Point BackPlaneOrigin { get { return backPlaneOrigin; } }

        public Size GetPlaneOffset(int iFromBack)
        {
            return Size.Empty;
        }

        public Size FrontPlaneOffset { get { return GetPlaneOffset(0); } }

        public Rectangle FrontPlaneBounds
        {
            get
            {
                return new Rectangle(new Point(this.GetPlaneOffset(0)), this.planeSize);
            }
        }

        public void SetBackPlaneCenter(Point pChart)
        {

        }


        /// <summary>
        /// Stores the plot width and resets the horizontal offset and origin to zero.
        /// </summary>
        private void UpdateHorPlaneData(int width)
        {
            planeSize.Width = width;
            planeOffset.Width = 0.0f;
            backPlaneOrigin.X = 0;
        }

        private void UpdateVertPlaneData(int height)
        {
            planeSize.Height = height;
            planeOffset.Height = 0.0f;
            backPlaneOrigin.Y = 0;
        }

        // Layouting

        public void DoLayoutNonRecursive()
        {
            // Passes no manager set, so this layout never lays out other managers. That is what
            // stops recursion when InternalLayout calls it on another manager. The view must be a
            // Control for CreateGraphics to run.
            using (Graphics gfx = (slaveManager.View as System.Windows.Forms.Control).CreateGraphics())
            {
                InternalLayout(gfx, true, true, null);
            }
        }

        public void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            using (Graphics gfx = (slaveManager.View as System.Windows.Forms.Control).CreateGraphics())
            {
                InternalLayout(gfx, true, true, iManagersAlsoHavingNewLayout);
            }
        }

        public void DoLayout(Graphics gfx, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            InternalLayout(gfx, true, true, iManagersAlsoHavingNewLayout);
        }

        /// <summary>
        /// Recalculates scales in one direction only. Horizontal redoes the top, bottom and base
        /// axes, and Vertical redoes the left and right axes. Axes are still positioned in both
        /// directions.
        /// </summary>
        public void DoLayout(Graphics gfx, Alignment calcAlign, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            InternalLayout(gfx, (calcAlign == Alignment.Horizontal), (calcAlign == Alignment.Vertical), iManagersAlsoHavingNewLayout);
        }

        /// <summary>
        /// Hides the table control when TableBounds has zero area (for example 300 x 0). Otherwise
        /// it shows the control and moves it to that rectangle.
        /// </summary>
        private void InternalTableLayout(Graphics gfx)
        {
            if (slaveManager.ControlWithTables == null)
                return;
            Rectangle rTable = slaveManager.TableBounds;

            if (rTable.Width * rTable.Height == 0)
            {
                slaveManager.ControlWithTables.Visible = false;
            }
            else
            {
                slaveManager.ControlWithTables.Visible = true;
                slaveManager.ControlWithTables.Bounds = rTable;
            }
        }


        private void InternalLayout(Graphics gfx, bool calcHor, bool calcVert, HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            // Skips the whole layout for an inactive, zero-height or collapsed pane, so planeSize
            // and oldTotalLeftWidth keep their previous values.
            if (!slaveManager.Active || slaveManager.Bounds.Height == 0 || slaveManager.IsCollapsed())
                return;

            // A non-null set means this call may lay out other managers and record them in the
            // set.
            bool canAdaptOther = iManagersAlsoHavingNewLayout != null;
            Dictionary<IGraphManager, int> widthOfOtherManagers = null;

            InternalTableLayout(gfx);

            // vertical axes
            List<Axis> axesTop = slaveManager.TopAxesNotHidden;
            List<Axis> axesLeft = slaveManager.LeftAxesNotHidden;
            List<Axis> axesRight = slaveManager.RightAxesNotHidden;
            List<Axis> axesBottom = slaveManager.BottomAxesNotHidden;

            // dimensions
            int topTotal = 0, leftTotal = 0, rightTotal = 0, bottomTotal = 0;
            int rTop = 0, rLeft = 0, rRight = 0, rBottom = 0;

            Rectangle bounds = slaveManager.GraphBounds;

            // Inner edges after the margin. For example, bounds at X 10 with width 400 give rLeft
            // 12 and rRight 408.
            rTop = bounds.Top + SideSpace;
            rLeft = bounds.Left + SideSpace;
            rRight = bounds.Right - SideSpace;
            rBottom = bounds.Bottom - SideSpace;

            // One axis height, reserved once for each visible top and bottom axis when the
            // vertical extent of the side axes is computed.
            int scroll_bar_width = slaveManager.HorAxisHeight(gfx, 0);

            // horizontal direction: scrollbars excluded
            topTotal = rTop + axesTop.FindAll(a => a.Control.Visible).Count * scroll_bar_width;
            bottomTotal = rBottom - axesBottom.FindAll(a => a.Control.Visible).Count * scroll_bar_width;

            UpdateVertPlaneData(bottomTotal - topTotal);

            {   // update left vertical axes
                foreach (Axis aV in axesLeft)
                {
                    // maximize dimension
                    aV.Control.Height = (bottomTotal - topTotal);

                    if (calcVert)
                    {
                        // The axis is laid out at its new height before the pixel ratio is updated
                        // from PixelMin/PixelMax, and again afterwards. The final control width
                        // therefore matches the updated scale, and GetTotalRequiredLeftWidth sums
                        // those widths next.
                        aV.Layout.DoLayout(gfx);
                        aV.CurrentScale.UpdatePixelRatio(aV.Control.PixelMin, aV.Control.PixelMax);
                        aV.Layout.DoLayout(gfx); // recalculate ShorthandText for total width
                    }
                }
            }

            // Measured after the left axes are laid out, so it uses their current widths plus the
            // gripper header.
            int requiredLeftWidth = GetTotalRequiredLeftWidth();

            int gripperWidth = 0;
            if (slaveManager.GraphVisible && slaveManager.AllSlavesManager.View.GetShowGrippers())
            {
                gripperWidth = slaveManager.AllSlavesManager.HeaderSize;
            }

            // Maps every other manager to its left width. If the map is empty, maxWidth stays at
            // -Int32.MaxValue and so does not affect the max below, and minWidth stays at
            // Int32.MaxValue, which blocks the adaptation step.
            widthOfOtherManagers = slaveManager.View.GetLeftWidthOfOtherManagers(slaveManager); // iManager, value

            int maxWidth = -Int32.MaxValue;
            foreach (IGraphManager iManager in widthOfOtherManagers.Keys)
            {
                if (widthOfOtherManagers[iManager] > maxWidth)
                    maxWidth = widthOfOtherManagers[iManager];
            }

            int minWidth = Int32.MaxValue;
            foreach (IGraphManager iManager in widthOfOtherManagers.Keys)
            {
                if (widthOfOtherManagers[iManager] < minWidth)
                    minWidth = widthOfOtherManagers[iManager];
            }

            int dimLeftShift = 0;
            // Example: old 80, required 70 and widest other 95 give a new width of 95 and a shift
            // of 25. The left axes move 25 px to the right so the plot areas of all panes line up.
            int newTotalLeftWidth = Math.Max(oldTotalLeftWidth, Math.Max(requiredLeftWidth, maxWidth));
            dimLeftShift = Math.Max(0, newTotalLeftWidth - requiredLeftWidth);

            slaveManager.Chart.Visible = true;

            // The start position swaps the actual gripper bounds width for the header width used
            // in the width total, and then adds the alignment shift.
            leftTotal = rLeft - slaveManager.GripperBounds.Width + gripperWidth + dimLeftShift;

            // position and resize left dimensions
            foreach (Axis aV in axesLeft)
            {
                // Left axes are placed side by side from left to right. leftTotal ends at the left
                // edge of the plot area.
                aV.Control.Location = new Point(leftTotal, topTotal);
                aV.Control.Visible = true;
                leftTotal += aV.Control.Width;
            }

            // position and resize right dimensions
            foreach (Axis aV in axesRight)
            {
                aV.Control.Top = topTotal;
                aV.Control.Height = (bottomTotal - topTotal);
                aV.Control.Visible = true;

                if (calcVert)
                {
                    aV.CurrentScale.UpdatePixelRatio(aV.Control.PixelMin, aV.Control.PixelMax);
                    aV.Layout.DoLayout(gfx);
                }

                aV.Control.Left = rRight - aV.Control.Width;
                rRight -= aV.Control.Width;
            }

            int left = leftTotal;
            int right = rRight;

            UpdateHorPlaneData(right - left);

            // The base tick axis spans the plot width only for horizontal base alignment with
            // horizontal recalculation on. The tick list is rebuilt after the pixel ratio changes
            // so ticks match the new width.
            if (BaseAlign == Alignment.Horizontal && calcHor)
            {
                {
                    Axis hA = slaveManager.AbManager.TickAxis;
                    hA.Control.Bounds = new Rectangle(left, hA.Control.Top, right - left, hA.Control.Height);
                    hA.CurrentScale.UpdatePixelRatio(hA.Control.PixelMin, hA.Control.PixelMax);
                    slaveManager.AbManager.UpdateTickList();
                }
            }

            // Top dimensions
            foreach (Axis dA in axesTop)
            {
                // Only visible top axes take space. Each one pushes rTop down by its height, and
                // the last value is the top of the plot area.
                if (dA.Control.Visible)
                {
                    dA.Control.Location = new Point(left, rTop);
                    dA.Control.Width = (right - left);

                    if (calcHor)
                    {
                        dA.CurrentScale.UpdatePixelRatio(dA.Control.PixelMin, dA.Control.PixelMax);
                        dA.Layout.DoLayout(gfx);
                    }

                    rTop += dA.Control.Height;
                }
            }

            // Bottom dimensions
            foreach (Axis dA in axesBottom)
            {
                if (dA.Control.Visible)
                {
                    // Bottom axes are placed one scroll bar height above rBottom, and each visible
                    // one raises rBottom by its own height.
                    dA.Control.Location = new Point(left, rBottom - scroll_bar_width);
                    dA.Control.Width = (right - left);

                    if (calcHor)
                    {
                        dA.CurrentScale.UpdatePixelRatio(dA.Control.PixelMin, dA.Control.PixelMax);
                        dA.Layout.DoLayout(gfx);
                    }

                    rBottom -= dA.Control.Height;
                }
            }

            // The chart fills whatever is left between the four axis groups.
            slaveManager.Chart.Bounds = new Rectangle(leftTotal, rTop, rRight - leftTotal, rBottom - rTop);

            if (slaveManager.MarkerManager != null)
            {
                slaveManager.MarkerManager.UpdateBounds(gfx);

                if (slaveManager.StackManager != null)
                {
                    // Uses Chart-relative coordinates (origin 0,0) and is updated only when a
                    // marker manager exists.
                    slaveManager.StackManager.Bounds = new Rectangle(new Point(0, 0), slaveManager.Chart.Bounds.Size);
                }
            }

            oldTotalLeftWidth = newTotalLeftWidth;

            // Adapts only when a set was passed and some other manager is narrower than this one.
            // Each narrower manager is laid out with DoLayoutNonRecursive, which passes no set, so
            // it cannot start more adaptation.
            if (minWidth < newTotalLeftWidth && canAdaptOther)
            {
                // layout other changed 
                foreach (IGraphManager iManager in widthOfOtherManagers.Keys)
                {
                    if (widthOfOtherManagers[iManager] < newTotalLeftWidth)
                    {
                        iManager.DoLayoutNonRecursive();
                        iManagersAlsoHavingNewLayout.Add(iManager);
                    }
                }

                // calc again because other manager may have adapt it's leftTotal to larger value
                widthOfOtherManagers = slaveManager.View.GetLeftWidthOfOtherManagers(slaveManager); // iManager, value

                // Other widths are read again because those layouts may have widened them. If one
                // now exceeds this manager's width, this manager lays itself out again, and any
                // manager still below the maximum is laid out once more.
                maxWidth = -Int32.MaxValue;
                foreach (IGraphManager iManager in widthOfOtherManagers.Keys)
                {
                    if (widthOfOtherManagers[iManager] > maxWidth)
                        maxWidth = widthOfOtherManagers[iManager];
                }

                if (maxWidth > newTotalLeftWidth)
                {
                    slaveManager.DoLayoutNonRecursive();
                }

                foreach (IGraphManager iManager in widthOfOtherManagers.Keys)
                {
                    if (widthOfOtherManagers[iManager] < maxWidth)
                    {
                        iManager.DoLayoutNonRecursive(); //recalculates ur own width
                        iManagersAlsoHavingNewLayout.Add(iManager);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when the graph is hidden. Otherwise it returns the sum of the left axis widths
        /// plus the header size when grippers are shown.
        /// </summary>
        public int GetTotalRequiredLeftWidth()
        {
            if (!this.slaveManager.GraphVisible)
                return 0;

            List<Axis> axesLeft = slaveManager.LeftAxesNotHidden;

            int left = 0;
            foreach (Axis aV in axesLeft)
            {
                left += aV.Control.Width;
            }

            if (slaveManager.AllSlavesManager.View.GetShowGrippers())
            {
                left += slaveManager.AllSlavesManager.HeaderSize;
            }

            return left;
        }

        /// <summary>
        /// Clears the remembered width so the next layout can shrink the left margin. true sets it
        /// to the current requirement, and false sets it to 0.
        /// </summary>
        public void ResetLeftWidth(bool setToRequiredLeftWidth)
        {
            this.oldTotalLeftWidth = setToRequiredLeftWidth ? this.GetTotalRequiredLeftWidth() : 0;
        }

        public int GetTotalLeftWidthInLastLayout()
        {
            return this.oldTotalLeftWidth;
        }

        /// <summary>
        /// Only stores the settings object. The new alignments take effect at the next
        /// InternalLayout.
        /// </summary>
        public void ApplySettings(SlaveLayoutSettings newSettings, SettingsActions actions)
        {
            settings = newSettings;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }
        
    }
}
