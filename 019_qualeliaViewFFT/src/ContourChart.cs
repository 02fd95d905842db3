/*
 * Draws a contour chart of the synchronization curve and turns mouse input on it into legend
 * drags, marker moves and rubber-band zooms. Hovering in OnMouseMove picks a cursor and hands it
 * back through newCursor. OnMouseDown then reads the control's Cursor to choose leftMouseMode: 3
 * for the legend, 4 for an interactive marker, 5 for a sideband or harmonic marker, or 2 for zoom
 * inside the plot. Later moves and the release act on that mode. The handlers share inherited
 * state: leftMouseMode, pMouseDown, frontPlaneBounds, bWasPausedBeforeDragging, zoomRubberBand and
 * movingSidebandOrHarmonicMarker. A flag for the S key gates plane selection on single clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WControl = System.Windows.Forms.Control;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ContourChart : ChartBase
    {
        /// <summary>
        /// Set by LetterSDown and cleared by LetterSUp; while it is true, a single left click
        /// selects a plane in OnMouseClick.
        /// </summary>
        private bool bSDown;

        #region Member Functions

        public ContourChart(Manager manager)
            : base(manager)
        {

        }

        /// <summary>
        /// Draws nothing when there is no synchronization curve. Markers are painted after the
        /// bitmap so they sit on top of it, and only when they are not drawn on an overlay.
        /// </summary>
        public override void DoPaint(Graphics gfx)
        {
            Curve curve = manager.AcManager.GetSynchronizationCurve();
            if (curve == null)
            {
                return;
            }

            // need to use a cast here to be able to call ContourPainter specific function
            ContourPainter painter = (ContourPainter)curve.painter;
            painter.PaintContourBitmap(gfx);
            MarkerManager mm = manager.MarkerManager;
            if (mm.Enabled && !mm.UseOverlay)
            {
                mm.PaintMarkers(gfx);
            }
        }

        protected override void ConfigureMenu(MouseEventArgs e)
        {
            // The base menu entries are configured before the properties entries are added.
            base.ConfigureMenu(e);

            ConfigureMenu_Properties(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // if mouse over drag block => drag block can't be moved over chart
            if (manager.View.IsDraggingDragLine()) return;

            if (e.Button == MouseButtons.Left)
            {
                // Mode 0 matches none of the branches in OnMouseMove or OnMouseUp, so a press that
                // starts no action leaves later moves and the release inert.
                leftMouseMode = 0;
                if (Cursor == QualeliaCursors.DragAnalog)
                {
                    //start dragging the legend
                    if (manager.Legend.WantsToHandleMouseDown(e))
                    {
                        leftMouseMode = 3;
                        manager.Legend.LeftMouseDown(e);
                        leftMouseMode = -1;
                        return;
                    }
                }
                else if (Cursor == Cursors.SizeNS || Cursor == Cursors.SizeWE)
                {
                    // The marker is not moved here; moves happen through the update timer while
                    // dragging and once more on release.
                    leftMouseMode = 4;	// start dragging anyMarker marker!
                    return;
                }
                else if (Cursor == Cursors.HSplit || Cursor == Cursors.VSplit)
                {
                    // start dragging the modulation or harmonic markers
                    leftMouseMode = 5;
                    // The earlier pause state is kept so that OnMouseUp unpauses only a view that
                    // was running when the drag began.
                    bWasPausedBeforeDragging = manager.Paused;
                    if (! bWasPausedBeforeDragging)
                    {
                        manager.Pause();
                    }
                    return;
                }
                else
                {
                    // start drag zooming the axis
                    frontPlaneBounds = manager.Chart.DisplayRectangle;
                    if (frontPlaneBounds.Contains(e.Location))
                    {
                        leftMouseMode = 2;
                        pMouseDown = e.Location;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the event when the mouse gets moved over the ContourChart.
        /// If the mouse is hovering over a marker, the mouse cursor has to be adjusted.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="newCursor"></param>
        protected override void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
        {
            //no mousedown : indicate that we are mouse-overing a marker with cursor change
            if (e.Button == MouseButtons.None)
            {
                bool sidebandOrModulationHovering = false;
                bool dragLineHovering = false;
                Cursor cursor = QualeliaCursors.BlackCross;
                if (manager.Legend.MouseMove(e))
                {
                    cursor = QualeliaCursors.DragAnalog;
                }
                else if (manager.MarkerManager.MouseOverInteractiveMarker(e))
                {
                    // A horizontal base axis gets a west-east sizing cursor, and a vertical one
                    // gets north-south.
                    cursor = (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
                                 ? Cursors.SizeWE
                                 : Cursors.SizeNS;
                }
                else
                {
                    // move sideband or harmonic
                    if (manager.MarkerManager.MouseOverSidebandOrHarmonic(e) != null)
                    {
                        Marker moduMarker = manager.MarkerManager.MouseOverSidebandOrHarmonic(e);
                        if (moduMarker != null)
                        {
                            if (manager.LayoutManager.ValueAlign == Alignment.Vertical)
                            {
                                cursor = Cursors.VSplit;
                            }
                            else{
                                cursor = Cursors.HSplit;
                            }
                            // The hovered marker is stored here because OnMouseDown does not pick
                            // it again, so this is the marker that mode 5 drags.
                            movingSidebandOrHarmonicMarker = moduMarker;
                            if (movingSidebandOrHarmonicMarker != null)
                                UpdateSidebandTooltip(e.Location, (movingSidebandOrHarmonicMarker.OffsetFactor > 0));
                            sidebandOrModulationHovering = true;
                        }
                    }
                }

                // Value labels are refreshed only when the pointer is over nothing interactive.
                if (cursor == QualeliaCursors.BlackCross)
                {
                    manager.MarkerManager.UpdateValueLabels();
                }


                //hide tooltip for overlapping markers when mouse leaves valid location
                if (manager.MarkerManager.EnableCollapsedMarkers && !dragLineHovering)
                    tooltipMarker = null;

                //clear mouse over moduMarker
                if (!sidebandOrModulationHovering)
                    movingSidebandOrHarmonicMarker = null;

                newCursor = cursor;
            }

            // dragging mouse
            else if (e.Button == MouseButtons.Left)
            {
                if (leftMouseMode == 3)
                {
                    manager.Legend.LeftMouseDrag(e.Location);
                }
                else if (leftMouseMode == 4)
                {
                    // MOVE ANYMARKER MARKER
                    if (!markersUpdateTimer.Enabled)
                    {
                        // user triggered
                        UpdateMarkerUpdateTimerInterval(-1);
                        // When the timer is idle, one tick runs at once with the interval reset;
                        // while the timer stays enabled, further moves add nothing here.
                        markersUpdateTimer_Tick(null, null);
                    }
                }
                else if (leftMouseMode == 5)
                {
                    // MOVE SIDEBAND OR HARMONIC MANAGER MARKERS
                    if (nbTicksForMarkerMovement < DateTime.Now.Ticks - DeltaTicksForMarkerMovement)
                    {
                        markersUpdateTimer.Stop(); // disable slow updates

                        if (movingSidebandOrHarmonicMarker != null)
                        {
                            // The marker is passed by ref, so the move may replace the object held
                            // in movingSidebandOrHarmonicMarker.
                            manager.MarkerManager.MoveSidebandOrHarmonicMarker(e, ref movingSidebandOrHarmonicMarker);
                        }

                        // restart to avoid high frequency move updates
                        nbTicksForMarkerMovement = DateTime.Now.Ticks;
                        manager.View.AllSlavesManager.FrequencyMarkerMoved(false);

                        if (movingSidebandOrHarmonicMarker != null)
                            UpdateSidebandTooltip(e.Location, (movingSidebandOrHarmonicMarker.OffsetFactor > 0));
                    }
                    else
                    {
                        UpdateMarkerUpdateTimerInterval(-1);
                        markersUpdateTimer.Start();
                    }
                }
                else if (leftMouseMode == 2)
                {
                    // zooming
                    Point p1, p2;
                    // The two zoom points are normalized into a rectangle with positive size
                    // whichever way the drag goes. For example, p1 (50,40) and p2 (20,100) give X
                    // 20, Width 30, Y 40 and Height 60.
                    GetZoomPoints(out p1, e, out p2, false);
                    Rectangle zoomR = Rectangle.Empty;
                    if (p2.X < p1.X)
                    {
                        zoomR.X = p2.X;
                        zoomR.Width = p1.X - p2.X;
                    }
                    else
                    {
                        zoomR.X = p1.X;
                        zoomR.Width = p2.X - p1.X;
                    }
                    if (p2.Y < p1.Y)
                    {
                        zoomR.Y = p2.Y;
                        zoomR.Height = p1.Y - p2.Y;
                    }
                    else
                    {
                        zoomR.Y = p1.Y;
                        zoomR.Height = p2.Y - p1.Y;
                    }
                    // The band is clipped to the plot area captured at mouse down.
                    zoomR.Intersect(frontPlaneBounds);
                    // The band appears only once the drag is more than 10 px in either direction;
                    // after it exists, it follows every move, however small.
                    if ((zoomR.Width > 10 || zoomR.Height > 10) || (zoomRubberBand != null))
                    {
	                    if (zoomRubberBand == null)
	                    {
		                    // The view is paused whatever its earlier state, and that state is
		                    // recorded so OnMouseUp can restore it.
		                    bWasPausedBeforeDragging = manager.Paused;
		                    manager.Pause();

		                    // disable updates of legend to prevent screen garbling
		                    manager.Legend.StallVisualUpdates(true);

		                    Color gridColor = manager.Res.chartColor;

		                    // The band is black unless the grid colour is black, in which case it
		                    // is white; EnsureVisibility then adjusts it against the grid colour.
		                    Color c = PrintHelper.EnsureVisibility((gridColor.ToArgb() != Color.Black.ToArgb()) ? Color.Black : Color.White, gridColor);

		                    zoomRubberBand = new RubberBand(manager.OlwManager, ClientRectangle, pMouseDown, c, 2);
	                    }

	                    zoomRubberBand.MoveTo(zoomR);
                    }
                }
            }

            // hide marker tooltips (EANA-140 issues)
            if (tooltipMarker == null)
            {
                // Tooltips are hidden whenever no marker is being hovered or dragged, in every
                // mouse state.
                tooltipForMarker.Hide(this);
            }
            if (movingSidebandOrHarmonicMarker == null)
            {
                tooltipForSidebandMarker.Hide(this);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // if mouse over drag block => drag block can't be moved over chart
            if (manager.View.IsDraggingDragLine()) return;

            if (e.Button == MouseButtons.Left)
            {
	            if (leftMouseMode == 3)
                {
                    // end dragging the legend
                    manager.Legend.LeftMouseUp();
                }
                else if (leftMouseMode == 4)
                {
                    // MOVE ANYMARKER MARKER

                    markersUpdateTimer.Stop();
                    // Holding the Control key is what gets passed as shiftInvert.
                    bool shiftInvert = ((ModifierKeys & Keys.Control) == Keys.Control);
                    manager.MarkerManager.MoveInteractiveMarker(e, shiftInvert);
                    manager.View.AllSlavesManager.FrequencyMarkerMoved(false);
                }
                else if (leftMouseMode == 5)
                {
                    // MOVE SIDEBAND OR HARMONIC MANAGER MARKERS

                    markersUpdateTimer.Stop();
                    if (movingSidebandOrHarmonicMarker != null)
                        manager.MarkerManager.MoveSidebandOrHarmonicMarker(e, ref movingSidebandOrHarmonicMarker);
                    manager.View.AllSlavesManager.FrequencyMarkerMoved(false);

                    if (movingSidebandOrHarmonicMarker != null)
                        UpdateSidebandTooltip(e.Location, (movingSidebandOrHarmonicMarker.OffsetFactor > 0));

                    // Only a view that was running before the sideband drag is resumed.
                    if (!bWasPausedBeforeDragging)
                    {
                        manager.UnPause(false);
                    }
                }
                else if (leftMouseMode == 2)
                {
                    // ZOOM
                    if (zoomRubberBand != null)
                    {
                        // The band is disposed before the zoom is applied, and the null resets the
                        // size check for the next drag.
                        zoomRubberBand.Dispose();
                        zoomRubberBand = null;

                        AxisBase axB = manager.AbManager.BaseAxis;
                        AxisTime axT = manager.AtManager.Axis;
                        Point p1;
                        // GetZoomPoints overwrites pMouseDown, so p1 and pMouseDown become the two
                        // corners of the zoom.
                        GetZoomPoints(out p1, e, out pMouseDown, false);
                        Point o = frontPlaneBounds.Location;
                        // After the swap, X always refers to the base axis and Y to the time axis,
                        // whatever the layout.
                        if (manager.LayoutManager.BaseAlign == Alignment.Vertical)
                        {
                            //roles of x & y are swaped
                            p1 = new Point(p1.Y, p1.X);
                            pMouseDown = new Point(pMouseDown.Y, pMouseDown.X);
                            o = new Point(o.Y, o.X);
                        }
                        // The legend, stalled when the band was created, is resumed in either case;
                        // updates are resumed only if the view was running before the drag.
                        manager.Legend.StallVisualUpdates(false);
                        if (!bWasPausedBeforeDragging)
                        {
                            manager.UnPause(false);
                        }
                        using (Graphics gfx = CreateGraphics())
                        {
                            // Offsets are measured from the plot origin, and a zero offset becomes
                            // -1 before it reaches axB.Zoom. For example, a press exactly at o.X
                            // gives z1 = -1.
                            int z1 = pMouseDown.X - o.X;
                            if (z1 == 0)
                                z1 = -1;
                            int z2 = p1.X - o.X;
                            if (z2 == 0)
                                z2 = -1;
                            axB.Zoom(z1, z2, true);

                            // The axes are recalculated after the base-axis zoom and before the
                            // time axis is zoomed.
                            manager.AbManager.CalcAxes(gfx);
                            // The time axis is left unchanged only when Shift is the sole modifier
                            // held; Shift with Control still zooms it.
                            if (ModifierKeys != Keys.Shift)
                            {
                                axT.Zoom(pMouseDown.Y - o.Y, p1.Y - o.Y, true);
                            }

                            // update layout coordinates for new zoom factor
                            var invalidate = new System.Collections.Generic.HashSet<IGraphManager>();
                            // Order matters here: layout coordinates, then markers, then paint
                            // data, all before invalidating.
                            manager.LayoutManager.DoLayout(gfx, invalidate);
                            manager.MarkerManager.Update();
                            manager.CalcPaintData(null, false);

                            manager.Invalidate();
                            manager.View.Invalidate(invalidate);
                        }
                        manager.OnRectZoom();
                    }
                    ((WControl)manager.View).Invalidate(false);
                    leftMouseMode = -1;
                }
            }
        }

		/// <summary>
		/// Overrides mouse click. Triggers update of selected plane on single left click
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only a single left click while S is held selects a plane; a double click reports
            // Clicks as 2 and is skipped.
            if (bSDown && e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                manager.AtManager.UpdateSelectedPlane(new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Disable bSDown.
        /// </summary>
        public override void LetterSUp()
        {
            if (bSDown)
            {
                bSDown = false;
            }
        }

        /// <summary>
        /// Enable bSDown.
        /// </summary>
        public override void LetterSDown()
        {
            if (!bSDown)
            {
                bSDown = true;
            }
        }
        #endregion
    }
}
