/*
 * Shared base of the main charts. It handles mouse, cursor, context-menu and marker-drag
 * behaviour, and derived charts supply painting and their own menu items. A marker drag is
 * throttled by a timer rather than following every mouse event. Each tick reads the current cursor
 * position, moves the marker, times that work and stretches or shrinks the next interval. Painting
 * goes through the abstract DoPaint; once drawing is done, OnPaintingFinished can replay a mouse
 * move to refresh the cursor. A right button release rebuilds the menu through the virtual
 * ConfigureMenu chain and shows it only if it has items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.FFT.Properties;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Common part of the main charts (GraphChart, ContourChart): mouse modes, zoom rubber band,
    /// marker drag timer, marker tooltips and the context menu.
    /// </summary>
    public abstract class ChartBase : CustomPrintControlChild
    {
        // leftMouseMode values; -1 or 0 means no drag.
        protected const int LM_Cube = 1;
        /// <summary>
        /// Left-drag modes; the timer tick acts only for LM_MarkerOrAxisResize and
        /// LM_DragSidebandOrHarmonicMarker.
        /// </summary>
        protected const int LM_Zoom = 2;
        protected const int LM_Legend = 3;
        protected const int LM_MarkerOrAxisResize = 4;
        protected const int LM_DragSidebandOrHarmonicMarker = 5;

        /// <summary>
        /// Gives access to the view, marker manager, legend and curves used by the mouse and menu
        /// handlers.
        /// </summary>
        protected Manager manager;
        protected ContextMenuStrip menu;
        /// <summary>
        /// Starts at -1, meaning no drag is in progress.
        /// </summary>
        protected int leftMouseMode = -1;
        /// <summary>
        /// Anchor of a zoom drag; GetZoomPoints pairs it with the current mouse position.
        /// </summary>
        protected Point pMouseDown;
        /// <summary>
        /// Area in client coordinates that GetZoomPoints clamps both zoom corners into.
        /// </summary>
        protected Rectangle frontPlaneBounds;
        protected RubberBand zoomRubberBand;
        protected bool bWasPausedBeforeDragging;
        protected Timer markersUpdateTimer;
        /// <summary>
        /// DateTime ticks of the last marker move applied by the timer.
        /// </summary>
        protected long nbTicksForMarkerMovement;
        protected Point lastMouseLocation;
        protected Marker tooltipMarker;
        /// <summary>
        /// Passed by reference to the marker manager, which may replace it or set it to null during
        /// a move.
        /// </summary>
        protected Marker movingSidebandOrHarmonicMarker;
        protected ToolTip tooltipForMarker = new ToolTip();
        protected ToolTip tooltipForSidebandMarker = new ToolTip();
        /// <summary>
        /// Last shown tooltip position and text; the tooltip is redrawn only when one of them
        /// changes.
        /// </summary>
        Point tooltipForSidebandMarkerLocation = Point.Empty;
        string tooltipForSidebandMarkerText;

        /// <summary>Set when the cursor must be recomputed once the next paint has finished.</summary>
        public bool CallOnMouseMoveAfterPaint;

        protected ChartBase(Manager manager)
            : base(manager.GetPrintControl())
        {
            Cursor = QualeliaCursors.BlackCross;
            // All drawing happens in OnPaint with double buffering, and the chart is repainted on
            // resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.manager = manager;
            markersUpdateTimer = new Timer();
            // Only the starting interval; the timer is not started here, and
            // UpdateMarkerUpdateTimerInterval adjusts the interval later.
            markersUpdateTimer.Interval = 100;
            markersUpdateTimer.Tick += new EventHandler(markersUpdateTimer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (menu != null)
                {
                    menu.Dispose();
                    menu = null;
                }
                if (markersUpdateTimer != null)
                {
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method.
                    markersUpdateTimer.Tick -= new EventHandler(markersUpdateTimer_Tick);
                    markersUpdateTimer.Dispose();
                    markersUpdateTimer = null;
                }
                zoomRubberBand?.Dispose();
                zoomRubberBand = null;
                tooltipForMarker?.Dispose();
                tooltipForSidebandMarker?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Minimum time between two marker moves while dragging (ticks of 100 ns).</summary>
        protected long DeltaTicksForMarkerMovement
        {
            get
            {
                // With no slaves manager the cost assumes two slaves.
                long numberSlaves = 2;
                if (manager.View.AllSlavesManager != null)
                    numberSlaves = manager.View.AllSlavesManager.GetNumberOfActiveSlaves(false);
                // Example: 2 slaves give 2*(200000+400000) = 1,200,000 ticks = 120 ms; 0 slaves
                // give 80 ms; 5 slaves give 180 ms.
                return 2 * (numberSlaves * 100000 + 400000);
            }
        }

        /// <summary>Waits 1.5 times the last move (at least half the average) before the next slow update.</summary>
        protected void UpdateMarkerUpdateTimerInterval(int timeSpentPreviousTimeMs = -1)
        {
            // Converts ticks to milliseconds: 1,200,000 ticks become 120 ms.
            int average = (int)(DeltaTicksForMarkerMovement / TimeSpan.TicksPerMillisecond);
            // With a 120 ms average: no or zero timing gives 120; 30 ms gives max(45, 60) = 60;
            // 200 ms gives max(300, 60) = 300.
            int newInterval = timeSpentPreviousTimeMs <= 0 ? average : Math.Max((int)(1.5 * timeSpentPreviousTimeMs), average / 2);
            // Windows Forms timers reject intervals below 1, so the result is kept at 1 ms or
            // more.
            markersUpdateTimer.Interval = Math.Max(1, newInterval);
        }

        /// <summary>Applies the latest cursor position to the dragged marker; skipped intermediate moves are not replayed.</summary>
        protected void markersUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Stopping during the move keeps a slow update from stacking ticks. The timer is
            // restarted at the end in every case.
            markersUpdateTimer.Stop();
            if (leftMouseMode == LM_MarkerOrAxisResize || leftMouseMode == LM_DragSidebandOrHarmonicMarker)
            {
                // The live cursor position is used instead of a stored event, so only the latest
                // position is applied.
                Point location = PointToClient(Cursor.Position);
                var chrono = System.Diagnostics.Stopwatch.StartNew();
                if (leftMouseMode == LM_MarkerOrAxisResize)
                {
                    // Holding Ctrl disables snapping to the nearest data point.
                    bool attractToDataPoint = (ModifierKeys & Keys.Control) != Keys.Control;
                    manager.MarkerManager.MoveInteractiveMarkerBasedOnMouseLocation(location, attractToDataPoint);
                }
                else if (movingSidebandOrHarmonicMarker != null)
                {
                    // The marker may be swapped or cleared by reference; the tooltip shows the
                    // upper side when OffsetFactor is positive.
                    manager.MarkerManager.MoveSidebandOrHarmonicMarker(location, ref movingSidebandOrHarmonicMarker);
                    if (movingSidebandOrHarmonicMarker != null)
                        UpdateSidebandTooltip(location, movingSidebandOrHarmonicMarker.OffsetFactor > 0);
                }
                // The time this move took sets how long to wait before the next one.
                UpdateMarkerUpdateTimerInterval((int)chrono.Elapsed.TotalMilliseconds);
                nbTicksForMarkerMovement = DateTime.Now.Ticks;
            }
            markersUpdateTimer.Start();
        }

        /// <summary>Shows the offset of the hovered or dragged sideband marker next to the mouse.</summary>
        protected void UpdateSidebandTooltip(Point location, bool upperTrueLowerFalse)
        {
            Marker m = movingSidebandOrHarmonicMarker;
            if (m == null)
                return;
            // Multipliers of 2 or more, or -2 or less, hide the tooltip; 1, 0 and -1 go on to show
            // it.
            if (m.HarmonicMultiplier > 1 || m.HarmonicMultiplier < -1)
            {
                tooltipForSidebandMarker.Hide(this);
                return;
            }
            // Without an enabled definition of that id, the tooltip is left as it is.
            MarkerDefinition md = manager.MarkerManager.CreateSettings().AllCurrentEnabledMarkerDefintions.Find(x => x.Id == m.Id);
            if (md == null)
                return;
            // Moves the tooltip half a cursor height below the pointer: 16 px for a 32 px cursor.
            Point point = new Point(location.X, (int)(location.Y + 0.5 * Cursor.Size.Height));
            string s = manager.MarkerManager.GetSidebandTooltip(md, upperTrueLowerFalse);
            if (tooltipForSidebandMarkerLocation != point || s != tooltipForSidebandMarkerText)
            {
                tooltipForSidebandMarker.Hide(this);
                tooltipForSidebandMarker.Show(s, this, point);
                tooltipForSidebandMarkerLocation = point;
                tooltipForSidebandMarkerText = s;
            }
        }

        /// <summary>
        /// Zoom corners clamped into the front plane; with Shift held the zoom takes the full
        /// height of the plane.
        /// </summary>
        protected void GetZoomPoints(out Point pTo, MouseEventArgs e, out Point pFrom, bool bToScreenCoordinates = false)
        {
            // Requires exactly Shift; Shift together with Ctrl uses the plain corners.
            if (ModifierKeys == Keys.Shift)
            {
                pTo = new Point(e.X, frontPlaneBounds.Bottom);
                pFrom = new Point(pMouseDown.X, frontPlaneBounds.Top);
            }
            else
            {
                pTo = e.Location;
                pFrom = pMouseDown;
            }
            // Example: with the plane spanning X 50 to 450, a pointer at X 500 is clamped to 450
            // and one at X 20 to 50.
            pTo.X = Math.Max(frontPlaneBounds.X, Math.Min(frontPlaneBounds.Right, pTo.X));
            pFrom.X = Math.Max(frontPlaneBounds.X, Math.Min(frontPlaneBounds.Right, pFrom.X));
            pTo.Y = Math.Max(frontPlaneBounds.Y, Math.Min(frontPlaneBounds.Bottom, pTo.Y));
            pFrom.Y = Math.Max(frontPlaneBounds.Y, Math.Min(frontPlaneBounds.Bottom, pFrom.Y));
            // Conversion happens after clamping, so screen points stay inside the plane.
            if (bToScreenCoordinates)
            {
                pTo = PointToScreen(pTo);
                pFrom = PointToScreen(pFrom);
            }
        }

        public abstract void DoPaint(Graphics gfx);

        protected override void OnPaint(PaintEventArgs e)
        {
            DoPaint(e.Graphics);
        }

        /// <summary>Called by DoPaint when the chart is drawn; recomputes the cursor if a paint asked for it.</summary>
        protected void OnPaintingFinished()
        {
            // The flag is cleared before the synthetic move, so only one replay follows each
            // request.
            if (!CallOnMouseMoveAfterPaint)
                return;
            CallOnMouseMoveAfterPaint = false;
            Point p = PointToClient(Cursor.Position);
            // A replay happens only while the pointer is inside this chart.
            if (ClientRectangle.Contains(p))
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
        }

        public Point GetLastMouseLocation()
        {
            return lastMouseLocation;
        }

        /// <summary>A chart takes the cursor it computed only while the mouse is over it and no drag line is dragged.</summary>
        public static bool ShouldChangeCursor(Control chart, FFTView view)
        {
            // A null chart or view, or an active drag line, leaves the cursor unchanged.
            if (chart == null || view == null || view.IsDraggingDragLine())
                return false;
            return chart.ClientRectangle.Contains(chart.PointToClient(Cursor.Position));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any button press gives the chart keyboard focus.
            if (!Focused)
                Focus();
        }

        protected virtual void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
        {
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Overrides start from the current cursor and change it through the ref argument; it
            // is applied only if ShouldChangeCursor allows it.
            Cursor c = Cursor;
            OnMouseMove(e, ref c);
            if (ShouldChangeCursor(this, manager.View))
                Cursor = c;
            // Stored after the overrides ran, so during OnMouseMove GetLastMouseLocation still
            // returns the previous position.
            lastMouseLocation = e.Location;
        }

        /// <summary>A right click opens the context menu, rebuilt each time so it shows the current state.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && !manager.View.IsDraggingDragLine())
            {
                // ConfigureMenu overrides must call the base first, which creates and clears menu
                // before items are added.
                ConfigureMenu(e);
                // An empty menu is not shown.
                if (menu.Items.Count > 0)
                    menu.Show(PointToScreen(e.Location));
            }
        }

        protected virtual void ConfigureMenu(MouseEventArgs e)
        {
            // Created once and reused; clearing removes the items of the previous click.
            if (menu == null)
                menu = new ContextMenuStrip();
            menu.Items.Clear();
        }

        /// <summary>The "Properties..." entry; its tag is the curve under the legend entry clicked, if any.</summary>
        protected void ConfigureMenu_Properties(MouseEventArgs e)
        {
            ToolStripMenuItem tsmi = new ToolStripMenuItem(Resources.Properties + "...", Resources.prop, manager.GetEventHandlerOnShowProperties());
            // The tag is set only for an index inside the curve list; -1 or an out-of-range index
            // leaves Tag null.
            int curveIndex = manager.Legend.RightMouseUp(e);
            if (curveIndex >= 0 && curveIndex < manager.AcManager.Curves.Count)
                tsmi.Tag = manager.AcManager.Curves[curveIndex];
            // The entry stays visible but is disabled while the view is locked.
            tsmi.Enabled = !manager.View.IsLocked();
            menu.Items.Add(tsmi);
        }

        /// <summary>The Delete key was pressed while this chart has the focus.</summary>
        public virtual void OnDeleteDown()
        {
        }

        /// <summary>
        /// Keyboard hooks for the S key, empty unless a chart overrides them.
        /// </summary>
        public virtual void LetterSUp()
        {
        }

        public virtual void LetterSDown()
        {
        }
    }
}
