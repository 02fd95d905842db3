/*
 * Draws the trigger point, the two trigger line markers, two base markers, two value markers and a
 * text label for the base markers as overlay windows over the scope chart, all created by one
 * OverlayWindowManager. UpdateOverlays first caches axis layout through UpdateLayout, then
 * recomputes the bounds and visibility of each group; the paint handlers draw cached images, lines
 * and strings into those bounds. Mouse handling runs InMovableOverlay to hit-test, then GetCursor
 * and GetAlign to choose a cursor and drag direction, then MoveOverlay to turn a pixel into a
 * marker fraction or trigger setting and refresh the overlays, and finally OnMouseUp. The Calc
 * methods read baseAlign, basePos and trigValuePos, so UpdateLayout must have run before they do.
 * Print replays the same paint handlers on any Graphics for output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using qualelia.Utility;
using qualelia.View.Resources;

namespace qualelia.View.selleTro
{
    /// <summary>
    /// Class that handles transparent overlay windows for selleTro.
    /// Used to show markers, the trigger level and/or point.
    /// All overlay windows belong to the same manager.
    /// </summary>
    class ScopeOverlay : IDisposable
    {
        /// <summary>
        /// Source of the chart, axes, trigger, marker settings and drawing resources used by every
        /// calculation and paint handler here.
        /// </summary>
        private ScopeManager scopeManager;				// to be able to ask for cursor when trigger is moving
        /// <summary>
        /// Creates and owns every overlay window used here, including the marker windows built
        /// inside MarkerData.
        /// </summary>
        private OverlayWindowManager overlayManager;
        /// <summary>
        /// Square window centred on the trigger position, drawn with trigImage.
        /// </summary>
        private OverlayWindow olwTrigPoint;
        /// <summary>
        /// Trigger marker on the edge along the base axis; the user drags it to change the
        /// trigger's memory position.
        /// </summary>
        private OverlayWindow olwTrigBase;
        /// <summary>
        /// Trigger marker along the value axis; the user drags it to change the trigger level.
        /// </summary>
        private OverlayWindow olwTrigValue;
        /// <summary>
        /// Index 0 and 1 match fctMarkBase1 and fctMarkBase2 in the marker settings, and
        /// markersBasePix holds the same order.
        /// </summary>
        private MarkerData[] markersBase;
        /// <summary>
        /// Index 0 and 1 match fctMarkValue1 and fctMarkValue2, with pixel results in
        /// markersValuePix.
        /// </summary>
        private MarkerData[] markersValue;
        private StringFormat textFormat;
        /// <summary>
        /// Window that shows the time span between the two base markers and the matching frequency,
        /// placed midway between them.
        /// </summary>
        private OverlayWindow olwMarkersBaseText;
        private string markerBaseTextMs;
        private string markerBaseTextHz;

        /// <summary>
        /// Image for the trigger point; its Width sets the side of the square trigger point window,
        /// so it must be non-null before CalcTriggerBounds runs.
        /// </summary>
        private Image trigImage;
        /// <summary>
        /// Images picked by CalcTriggerBounds for the two trigger markers; a different image is
        /// chosen when the trigger lies outside the clamped range.
        /// </summary>
        private Image trigMarkBaseImage;
        private Image trigMarkValueImage;

        /// <summary>
        /// Filled by CalcMarkerBaseBounds and CalcMarkerValueBounds and read by CalcMarkerBaseText;
        /// the public properties hand out these same array instances, so callers see later updates.
        /// </summary>
        private int[] markersBasePix = new int[2];
        private int[] markersValuePix = new int[2];
        /// <summary>
        /// A marker handle is 3 pixels across its line and 10 pixels along it; the marker window is
        /// also 3 pixels wide, centred on the line.
        /// </summary>
        private const int MARKER_HANDLE_WIDTH = 3;
        private const int MARKER_HANDLE_HEIGHT = 10;

        /// <summary>
        /// Set by EnterInteractionMode so that InteractionUpdate recomputes only the trigger marker
        /// of the axis being changed.
        /// </summary>
        private bool baseInteracting;
        private bool valueInteracting;

        /// <summary>
        /// Layout values cached by UpdateLayout so the bounds calculations do not query the axes
        /// each time.
        /// </summary>
        private Position basePos;
        private Alignment baseAlign;
        private Position trigValuePos;

        /// <summary>
        /// Graphics for the base axis control, created when InMovableOverlay hits the trigger base
        /// marker, passed to the axis on each drag step and disposed in OnMouseUp.
        /// </summary>
        private Graphics bAxisGfx;

        public ScopeOverlay(ScopeManager scopeManager)
        {
            this.scopeManager = scopeManager;

            // Overlay windows are attached to the chart and stay hidden until UpdateOverlays
            // decides their visibility.
            overlayManager = new OverlayWindowManager(scopeManager.Chart);

            overlayManager.Visible = false;

            //
            // trigger stuff
            //

            // trigger point
            olwTrigPoint = overlayManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(PaintOlwTrigPoint),
                0);
            // All three trigger windows start with empty bounds; CalcTriggerBounds supplies real
            // ones.
            olwTrigBase = overlayManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(PaintOlwTrigBase),
                0);
            olwTrigValue = overlayManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(PaintOlwTrigValue),
                0);

            //
            // base marker stuff
            //
            markersBase = new MarkerData[2];
            // Each MarkerData creates its own overlay window on overlayManager; base markers get
            // z-index 2, value markers 3 and the text window 1.
            markersBase[0] = new MarkerData(this, 2);
            markersBase[1] = new MarkerData(this, 2);

            // Centred alignment makes DrawString centre each line on the x passed in
            // PaintOlwBaseText, which is the middle of the text window.
            textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            // Empty strings let the text window paint nothing until CalcMarkerBaseText has run.
            markerBaseTextMs = markerBaseTextHz = "";

            olwMarkersBaseText = overlayManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(PaintOlwBaseText),
                1);

            //
            // value marker stuff
            //
            markersValue = new MarkerData[2];
            markersValue[0] = new MarkerData(this, 3);
            markersValue[1] = new MarkerData(this, 3);
        }

        /// <summary>
        /// To be called when an axis has entered interaction mode.
        /// The corresponding trigger needs updating in this case.
        /// </summary>
        public void EnterInteractionMode(Axis axis)
        {
            // Compared by reference; an axis that is neither base nor trigger axis clears both
            // flags, so InInteractionMode becomes false.
            baseInteracting = (axis == scopeManager.BaseAxis);
            valueInteracting = (axis == scopeManager.Trigger.TriggerAxis);
        }

        /// <summary>
        /// To be called when an axis leaves interaction mode.
        /// </summary>
        public void LeaveInteractionMode()
        {
            baseInteracting = valueInteracting = false;
        }

        /// <summary>
        /// Property that tells whether the overlay is in interaction mode.
        /// </summary>
        public bool InInteractionMode
        {
            get
            {
                // True while either axis is being changed.
                return baseInteracting || valueInteracting;
            }
        }

        /// <summary>
        /// To be called during interaction.
        /// The trigger overlays needs updating.
        /// </summary>
        public void InteractionUpdate()
        {
            // With both flags false only the trigger point bounds and the visibility of the
            // trigger windows are refreshed.
            UpdateTriggerOverlays(baseInteracting, valueInteracting);
        }

        /// <summary>
        /// Sets the trigger image property.
        /// </summary>
        public Image TriggerImage
        {
            set
            {
                // Passing false for both marker groups recomputes just the trigger point bounds
                // before the point is repainted.
                trigImage = value;
                UpdateTriggerOverlays(false, false);
                olwTrigPoint.Invalidate();
            }
        }

        /// <summary>
        /// Updates all overlays; visibility depends upon the manager being active and the view not being hidden.
        /// </summary>
        public void UpdateOverlays()
        {
            // Nothing is recomputed while the manager is inactive, since the overlays are hidden
            // below in that case. UpdateLayout comes first because all bounds calculations read
            // the cached layout, and the base text comes after the base markers because it reads
            // markersBasePix.
            if (scopeManager.Active)
            {
                UpdateLayout();
                UpdateTriggerOverlays(true, true);
                UpdateMarkerValueOverlays();
                UpdateMarkerBaseOverlays();
                UpdateMarkerBaseText();
            }
            // update overlayManager visibility
            overlayManager.Visible = false;
            // The manager is first hidden and then given its final state, so a visible manager
            // goes through a hide and show on every call before UpdatePosition realigns it with
            // the chart.
            overlayManager.Visible = scopeManager.Active
                                     && !scopeManager.View.Hidden;
            overlayManager.UpdatePosition();
        }

        /// <summary>
        /// Property that returns an array of the two margin positions for the base axis, in pixels.
        /// </summary>
        public int[] MarkersBasePix
        {
            get
            {
                // Index 0 is the first base marker, index 1 the second; values are chart client
                // pixels along the base axis.
                return markersBasePix;
            }
        }

        /// <summary>
        /// Property that returns an array of the two margin positions for the value axis, in pixels.
        /// </summary>
        public int[] MarkersValuePix
        {
            get
            {
                // Index 0 is the first value marker, index 1 the second; values are chart client
                // pixels across the base axis.
                return markersValuePix;
            }
        }

        /// <summary>
        /// Reads the positions of axes and triggers.
        /// </summary>
        public void UpdateLayout()
        {
            // Cached here and used by CalcTriggerBounds, the marker bounds, the text placement,
            // GetCursor, GetAlign and MoveOverlay.
            basePos = scopeManager.BaseAxis.Layout.Pos;
            baseAlign = scopeManager.BaseAxis.Layout.Align;
            trigValuePos = scopeManager.Trigger.TriggerAxis.Layout.Pos;
        }
        #region trigger overlays
        /// <summary>
        /// Updates the trigger point and trigger marker overlays.
        /// The trigger point and base marker are only shown in time mode;
        /// the markers are hidden while the base axis is zoomed.
        /// </summary>
        public void UpdateTriggerOverlays(bool baseOverlays, bool valueOverlays)
        {
            // Adopts the trigger's current image whenever it differs by reference from the cached
            // one, and repaints the point only then.
            if (trigImage != scopeManager.Trigger.TriggerImage)
            {
                trigImage = scopeManager.Trigger.TriggerImage;
                olwTrigPoint.Invalidate();
            }

            // The trigger point shows only when the base axis is in time mode.
            olwTrigPoint.Visible = scopeManager.BaseAxis.Mode == AxisBaseMode.Time;

            // Zoomed base axis hides both trigger markers; not zoomed shows the value marker, and
            // the base marker also needs time mode.
            bool updateTrigValueOverlay = !scopeManager.BaseAxis.IsZoomed;
            bool updateTrigBaseOverlay = updateTrigValueOverlay && scopeManager.BaseAxis.Mode == AxisBaseMode.Time;
            // Bounds are recomputed only while active and only for the requested groups that will
            // be visible; visibility is set regardless.
            if (scopeManager.Active)
                CalcTriggerBounds(updateTrigBaseOverlay && baseOverlays,
                                  updateTrigValueOverlay && valueOverlays);

            olwTrigBase.Visible = updateTrigBaseOverlay;
            olwTrigValue.Visible = updateTrigValueOverlay;
        }

        /// <summary>
        /// Updates the base marker overlays.
        /// </summary>
        private void UpdateMarkerBaseOverlays()
        {
            bool visible = scopeManager.MarkerSettings.showBaseMarkers;
            if (visible)
                CalcMarkerBaseBounds();
            markersBase[0].overlay.Visible = markersBase[1].overlay.Visible = visible;
        }

        /// <summary>
        /// Updates the value marker overlays.
        /// </summary>
        private void UpdateMarkerValueOverlays()
        {
            bool visible = scopeManager.MarkerSettings.showValueMarkers;
            if (visible)
                CalcMarkerValueBounds();
            markersValue[0].overlay.Visible = markersValue[1].overlay.Visible = visible;
        }

        /// <summary>
        /// Updates the base marker text overlay.
        /// </summary>
        public void UpdateMarkerBaseText()
        {

            bool visible = scopeManager.MarkerSettings.showBaseMarkers && scopeManager.BaseAxis.Mode == AxisBaseMode.Time;
            if (visible)
            {
                CalcMarkerBaseText();
                olwMarkersBaseText.Invalidate();
            }
            olwMarkersBaseText.Visible = visible;
        }
        #endregion

        /// <summary>
        /// Calculates the sizes of the trigger overlays after checking layout changes.
        /// </summary>
        private void CalcTriggerBounds(bool calcBaseMark, bool calcValueMark)
        {
            // get position of axis X1 and trigger point
            int baseLength =
                scopeManager.BaseAxis.TransformToPixel(scopeManager.Trigger.FctMemLength);
            // baseLength is the trigger's pixel along the base axis from its memory fraction,
            // valueLength the pixel of the trigger level on the trigger axis.
            int valueLength =
                scopeManager.Trigger.TriggerAxis.TransformToPixelValue(scopeManager.Trigger.Value);

            //
            // Calc trigger point
            //

            // calc image size
            int imageLength = scopeManager.Res.TrigMarkImageLength;
            // Integer division, so an odd image length such as 11 gives a half of 5.
            int imageHalf = imageLength / 2;

            // determine bounds and axis loca
            int bLow, bHigh, vLow, vHigh;
            // bLow/bHigh span the chart along the base axis and vLow/vHigh across it; which client
            // edges they use depends on the alignment.
            Rectangle r = scopeManager.Chart.ClientRectangle;
            if (baseAlign == Alignment.Horizontal)
            {
                bLow = r.Left;
                bHigh = r.Right;
                vLow = r.Top;
                vHigh = r.Bottom;

                // Square of side trigImage.Width centred on (trigger position, trigger level); the
                // vertical case below swaps the coordinates.
                olwTrigPoint.Bounds = new Rectangle(
                    baseLength - trigImage.Width / 2,
                    valueLength - trigImage.Width / 2,
                    trigImage.Width,
                    trigImage.Width);
            }
            else
            {
                bLow = r.Top;
                bHigh = r.Bottom;
                vLow = r.Left;
                vHigh = r.Right;

                olwTrigPoint.Bounds = new Rectangle(
                    valueLength - trigImage.Width / 2,
                    baseLength - trigImage.Width / 2,
                    trigImage.Width,
                    trigImage.Width);
            }

            // Reused for both markers; it selects the marker image variant for a trigger that had
            // to be clamped.
            bool outOfMargins;

            if (calcBaseMark)
            {
                // calc base mark
                outOfMargins = (baseLength < bLow + imageHalf - 2) || (baseLength > bHigh - imageHalf + 1);
                // Keeps the marker within the chart; with imageLength 10 (half 5), bLow 0 and
                // bHigh 500 the allowed range is 3 to 496, so -20 becomes 3 and outOfMargins is
                // true.
                if (baseLength < bLow + imageHalf - 2)
                    baseLength = bLow + imageHalf - 2;
                else if (baseLength > bHigh - imageHalf + 1)
                    baseLength = bHigh - imageHalf + 1;

                // Image depends on base alignment, on which edge the base axis sits and on whether
                // the position was clamped.
                trigMarkBaseImage = scopeManager.Res.GetImageTriggerMarker(baseAlign, basePos, outOfMargins);

                // determine bounds and axis locations
                if (baseAlign == Alignment.Horizontal)
                {
                    // The marker sits on the chart edge matching the base axis position: flush
                    // with vLow for TopLeft, otherwise ending at vHigh.
                    olwTrigBase.Bounds = new Rectangle(
                        baseLength - imageHalf,
                        basePos == Position.TopLeft ? vLow : vHigh - imageLength,
                        imageLength,
                        imageLength);
                }
                else
                {
                    olwTrigBase.Bounds = new Rectangle(
                        basePos == Position.TopLeft ? vLow : vHigh - imageLength,
                        baseLength - imageHalf,
                        imageLength,
                        imageLength);
                }

                // Repaint is needed because the image may have changed even when the bounds did
                // not.
                olwTrigBase.Invalidate();
            }

            if (calcValueMark)
            {
                // calc markValue
                outOfMargins = (valueLength < vLow + imageHalf - 2) || (valueLength > vHigh - imageHalf + 1);
                // Same clamp as the base marker, using the value range vLow to vHigh.
                if (valueLength < vLow + imageHalf - 2)
                    valueLength = vLow + imageHalf - 2;
                else if (valueLength > vHigh - imageHalf + 1)
                    valueLength = vHigh - imageHalf + 1;

                // The value marker runs perpendicular to the base axis, so its alignment is the
                // other value of baseAlign, computed the same way as in GetAlign.
                trigMarkValueImage = scopeManager.Res.GetImageTriggerMarker(
                                                                            (Alignment)(1 - (int)baseAlign),
                                                                            trigValuePos,
                                                                            outOfMargins);

                // determine bounds and axis locations
                if (baseAlign == Alignment.Horizontal)
                {
                    // Placed on the edge matching the trigger axis position, along the base-axis
                    // extent bLow to bHigh.
                    olwTrigValue.Bounds = new Rectangle(
                        trigValuePos == Position.TopLeft ? bLow : bHigh - imageLength,
                        valueLength - imageHalf,
                        imageLength,
                        imageLength);
                }
                else
                {
                    olwTrigValue.Bounds = new Rectangle(
                        valueLength - imageHalf,
                        trigValuePos == Position.TopLeft ? bLow : bHigh - imageLength,
                        imageLength,
                        imageLength);
                }

                // Forces the possibly new image to be drawn.
                olwTrigValue.Invalidate();
            }
        }

        /// <summary>
        /// Calculates the sizes of the base marker area's after checking layout changes.
        /// </summary>
        private void CalcMarkerBaseBounds()
        {
            // Marker positions are stored as fractions of the chart size and turned into pixels
            // here.
            ScopeMarkerSettings markers = scopeManager.MarkerSettings;

            // calc marker1 & marker2 bounds
            if (baseAlign == Alignment.Horizontal)
            {
                // A horizontal base axis means time runs left to right, so base markers are
                // vertical lines.
                markersBasePix[0] = CalcVertMarker(markersBase[0], markers.fctMarkBase1);
                markersBasePix[1] = CalcVertMarker(markersBase[1], markers.fctMarkBase2);
            }
            else
            {
                markersBasePix[0] = CalcHorMarker(markersBase[0], markers.fctMarkBase1);
                markersBasePix[1] = CalcHorMarker(markersBase[1], markers.fctMarkBase2);
            }
        }

        /// <summary>
        /// Calculates the base marker text.
        /// </summary>
        private void CalcMarkerBaseText()
        {
            // Turns both marker pixels back into base-axis times; the absolute difference is used,
            // so marker order does not matter.
            long time1 = scopeManager.BaseAxis.TransformToTime(markersBasePix[0]);
            long time2 = scopeManager.BaseAxis.TransformToTime(markersBasePix[1]);
            // Divided by 10000 to give the value labelled ms; a difference of 25000 gives 2.5 ms
            // and 400 Hz.
            float v = (time1 > time2 ? time1 - time2 : time2 - time1) / 10000.0f;
            markerBaseTextMs = v.ToString() + " ms";
            // A zero span leaves the Hz line empty instead of dividing by zero.
            markerBaseTextHz = (v == 0) ? "" : (1000.0f / v).ToString() + " Hz";

            // calc text size and bounds
            Graphics scrnGfx = scopeManager.Chart.CreateGraphics();
            // Measured on a temporary screen Graphics so the window can fit both lines.
            Size sizeMs = Size.Round(
                                     scrnGfx.MeasureString(markerBaseTextMs, scopeManager.Res.textFont));
            Size sizeHz = Size.Round(
                                     scrnGfx.MeasureString(markerBaseTextHz, scopeManager.Res.textFont));
            // The window holds the two lines stacked, so heights add and width is the larger of
            // the two.
            sizeMs.Height += sizeHz.Height;
            sizeMs.Width = System.Math.Max(sizeMs.Width, sizeHz.Width);
            // Released right after measuring since CreateGraphics gives a new object each call.
            scrnGfx.Dispose();

            // Midpoint between the markers in either order; pixels 300 and 100 give 200.
            int location = (markersBasePix[0] > markersBasePix[1]) ?
                           markersBasePix[1] + (markersBasePix[0] - markersBasePix[1]) / 2 :
                           markersBasePix[0] + (markersBasePix[1] - markersBasePix[0]) / 2;

            // The label sits MARKER_HANDLE_HEIGHT in from the top or left edge so it clears the
            // marker handles there.
            Rectangle r = scopeManager.Chart.ClientRectangle;
            if (baseAlign == Alignment.Horizontal)
                olwMarkersBaseText.Bounds = new Rectangle(location - sizeMs.Width / 2,
                                                          r.Top + MARKER_HANDLE_HEIGHT,
                                                          sizeMs.Width,
                                                          sizeMs.Height);
            else
                olwMarkersBaseText.Bounds = new Rectangle(r.Left + MARKER_HANDLE_HEIGHT,
                                                          location - sizeMs.Width / 2,
                                                          sizeMs.Width,
                                                          sizeMs.Height);

        }

        /// <summary>
        /// Calculates the sizes of the value marker area's after checking layout changes.
        /// </summary>
        private void CalcMarkerValueBounds()
        {
            // Value markers are fractions across the base axis, converted to pixels here.
            ScopeMarkerSettings markers = scopeManager.MarkerSettings;

            // calc marker1 & marker2 bounds
            if (baseAlign == Alignment.Horizontal)
            {
                // With a horizontal base axis, value markers are horizontal lines.
                markersValuePix[0] = CalcHorMarker(markersValue[0], markers.fctMarkValue1);
                markersValuePix[1] = CalcHorMarker(markersValue[1], markers.fctMarkValue2);
            }
            else
            {
                markersValuePix[0] = CalcVertMarker(markersValue[0], markers.fctMarkValue1);
                markersValuePix[1] = CalcVertMarker(markersValue[1], markers.fctMarkValue2);
            }
        }

        /// <summary>
        /// Calculates a vertical marker overlay, returns pixel value.
        /// </summary>
        private int CalcVertMarker(MarkerData md, float fctPos)
        {
            // Works in chart client pixels; the result is stored in the MarkerData and returned
            // for the pixel arrays.
            Rectangle r = scopeManager.Chart.ClientRectangle;
            // Fraction to pixel: Left 0, Width 800 and fctPos 0.25 give 200.
            int pixelPos = r.Left + (int)System.Math.Round(fctPos * r.Width);
            // The window starts one pixel left of the line so the 3-pixel-wide window is centred
            // on it; its height is r.Bottom.
            Rectangle bounds = new Rectangle(pixelPos - 1, r.Top, MARKER_HANDLE_WIDTH, r.Bottom);

            // determine bounds
            md.handles[0] = new Rectangle(bounds.X, bounds.Y, MARKER_HANDLE_WIDTH, MARKER_HANDLE_HEIGHT);
            // One handle at the top of the window and one ending at its bottom; these are the only
            // areas InMovableOverlay treats as grabbable.
            md.handles[1] = new Rectangle(bounds.X, bounds.Height - MARKER_HANDLE_HEIGHT, MARKER_HANDLE_WIDTH, MARKER_HANDLE_HEIGHT);
            // Line endpoints run from y 0 to the window height at the marker's x.
            md.line[0].X = md.line[1].X = pixelPos;
            md.line[0].Y = 0;
            md.line[1].Y = bounds.Height;
            // Setting the bounds moves the overlay window to the new marker position.
            md.overlay.Bounds = bounds;

            // Returned so callers can record the marker in markersBasePix or markersValuePix.
            return pixelPos;
        }

        /// <summary>
        /// Calculates a horizontal marker overlay, returns pixel value.
        /// </summary>
        private int CalcHorMarker(MarkerData md, float fctPos)
        {
            // Mirror of CalcVertMarker with x and y swapped: fctPos is a fraction of the chart
            // height.
            Rectangle r = scopeManager.Chart.ClientRectangle;
            // Top 0, Height 400 and fctPos 0.5 give pixel 200.
            int pixelPos = r.Top + (int)System.Math.Round(fctPos * r.Height);
            // Starts one pixel above the line for a 3-pixel-high window; its width is r.Right.
            Rectangle bounds = new Rectangle(r.Left, pixelPos - 1, r.Right, MARKER_HANDLE_WIDTH);

            // determine bounds
            md.handles[0] = new Rectangle(bounds.X, bounds.Y, MARKER_HANDLE_HEIGHT, MARKER_HANDLE_WIDTH);
            // Handles sit at the left start and right end of the line.
            md.handles[1] = new Rectangle(bounds.Width - MARKER_HANDLE_HEIGHT, bounds.Y, MARKER_HANDLE_HEIGHT, MARKER_HANDLE_WIDTH);
            // Line endpoints run from x 0 to the window width at the marker's y.
            md.line[0].Y = md.line[1].Y = pixelPos;
            md.line[0].X = 0;
            md.line[1].X = bounds.Width;
            // Setting the bounds moves this marker's overlay window.
            md.overlay.Bounds = bounds;

            // Passed back for the pixel arrays.
            return pixelPos;
        }

        //
        // Paint handlers
        //

        /// <summary>
        /// Draws the trigger point.
        /// </summary>
        private void PaintOlwTrigPoint(object sender, PaintEventArgs e)
        {
            // Draws into the overlay's own bounds, so the same handler also works for Print.
            e.Graphics.DrawImage(trigImage, olwTrigPoint.Bounds);
        }

        /// <summary>
        /// Draws the trigger base line marker.
        /// </summary>
        private void PaintOlwTrigBase(object sender, PaintEventArgs e)
        {
            // trigMarkBaseImage is set only by CalcTriggerBounds, which must have computed the
            // base marker before it is drawn.
            e.Graphics.DrawImage(trigMarkBaseImage, olwTrigBase.Bounds);
        }

        /// <summary>
        /// Draws the trigger value line marker.
        /// </summary>
        private void PaintOlwTrigValue(object sender, PaintEventArgs e)
        {
            // trigMarkValueImage likewise comes from CalcTriggerBounds.
            e.Graphics.DrawImage(trigMarkValueImage, olwTrigValue.Bounds);
        }

        /// <summary>
        /// Draws the base marker text.
        /// </summary>
        private void PaintOlwBaseText(object sender, PaintEventArgs e)
        {
            // First line (ms) starts at the window top, centred horizontally by textFormat.
            e.Graphics.DrawString(
                                  markerBaseTextMs,
                                  scopeManager.Res.textFont,
                                  scopeManager.Res.foreBrush,
                                  olwMarkersBaseText.Bounds.X + olwMarkersBaseText.Bounds.Width / 2,
                                  olwMarkersBaseText.Bounds.Y,
                                  textFormat);
            // Second line (Hz) starts halfway down, since the window height is the sum of both
            // line heights.
            e.Graphics.DrawString(
                                  markerBaseTextHz,
                                  scopeManager.Res.textFont,
                                  scopeManager.Res.foreBrush,
                                  olwMarkersBaseText.Bounds.X + olwMarkersBaseText.Bounds.Width / 2,
                                  olwMarkersBaseText.Bounds.Y + olwMarkersBaseText.Bounds.Height / 2,
                                  textFormat);
        }

        /// <summary>
        /// Needed for printing - draws all overlays on a device context.
        /// </summary>
        public void Print(Graphics gfx)
        {
            // Uses the target's clip bounds as the paint rectangle so the handlers can draw
            // straight onto the print surface.
            PaintEventArgs pea = new PaintEventArgs(gfx, Rectangle.Round(gfx.ClipBounds));

            // Only visible overlays are drawn; later calls paint over earlier ones, so the text
            // ends up on top.
            if (olwTrigPoint.Visible)
                PaintOlwTrigPoint(this, pea);

            if (olwTrigBase.Visible)
                PaintOlwTrigBase(this, pea);

            if (olwTrigValue.Visible)
                PaintOlwTrigValue(this, pea);

            // Markers reuse their window paint handler.
            foreach (MarkerData md in markersBase)
            {
                if (md.overlay.Visible)
                    md.Paint(this, pea);
            }

            foreach (MarkerData md in markersValue)
            {
                if (md.overlay.Visible)
                    md.Paint(this, pea);
            }

            // Base marker text drawn last.
            if (olwMarkersBaseText.Visible)
                PaintOlwBaseText(this, pea);
        }

        /// <summary>
        /// Gets an overlay window the contains a point that can be moved
        /// with the mouse (like markers or trigger base value).
        /// </summary>
        public OverlayWindow InMovableOverlay(Point p)
        {
            // A hidden manager means nothing can be grabbed; the result is null.
            if (overlayManager.Visible)
            {
                // check for markers
                if (scopeManager.MarkerSettings.showBaseMarkers)
                {
                    // Markers win over trigger markers, base before value; only the handle
                    // rectangles count, not the whole line.
                    foreach (MarkerData md in markersBase)
                        if (md.handles[0].Contains(p) || md.handles[1].Contains(p))
                            return md.overlay;
                }

                if (scopeManager.MarkerSettings.showValueMarkers)
                {
                    foreach (MarkerData md in markersValue)
                        if (md.handles[0].Contains(p) || md.handles[1].Contains(p))
                            return md.overlay;
                }

                // check for trigger lines
                if (olwTrigBase.Visible)
                {
                    // The base-axis Graphics is created here and kept until OnMouseUp for
                    // MoveOverlay's calls to OnBaseTriggerMoved.
                    if (olwTrigBase.Bounds.Contains(p))
                    {
                        bAxisGfx = scopeManager.BaseAxis.Control.CreateGraphics();
                        return olwTrigBase;
                    }
                }
                // The trigger level can be dragged only when the trigger allows a value change.
                if (olwTrigValue.Visible &&
                    scopeManager.Trigger.AllowValueChange)
                {
                    if (olwTrigValue.Bounds.Contains(p))
                        return olwTrigValue;
                }
            }
            // Nothing movable under the point.
            return null;
        }

        /// <summary>
        /// Gets an overlay window the contains the trigger point.
        /// </summary>
        public bool InTriggerOverlay(Point p)
        {
            // Unlike InMovableOverlay this includes the trigger point and ignores
            // AllowValueChange.
            return overlayManager.Visible
                && (olwTrigBase.Visible && olwTrigBase.Bounds.Contains(p)
                    || olwTrigValue.Visible && olwTrigValue.Bounds.Contains(p)
                    || olwTrigPoint.Visible && olwTrigPoint.Bounds.Contains(p));
        }

        /// <summary>
        /// Gets the associated cursor for the specific overlay
        /// </summary>
        public Cursor GetCursor(OverlayWindow olw)
        {
            // Null or any unrecognised overlay, such as the text window, gives a null cursor.
            if (olw != null)
            {
                // trigger lines
                if (olw == olwTrigBase)
                {
                    // The base trigger marker moves along the base axis: left/right for a
                    // horizontal axis, up/down otherwise.
                    if (baseAlign == Alignment.Horizontal)
                        return Cursors.SizeWE;

                    return Cursors.SizeNS;
                }

                // The value marker moves across the base axis, so its cursor is the reverse.
                if (olw == olwTrigValue)
                {
                    if (baseAlign == Alignment.Horizontal)
                        return Cursors.SizeNS;

                    return Cursors.SizeWE;
                }

                // markers
                if (olw == markersBase[0].overlay)
                {
                    if (baseAlign == Alignment.Horizontal)
                        return ResourcesSettings.MoveHorX1;
                    return ResourcesSettings.MoveVertX1;
                }

                if (olw == markersBase[1].overlay)
                {
                    if (baseAlign == Alignment.Horizontal)
                        return ResourcesSettings.MoveHorX2;
                    return ResourcesSettings.MoveVertX2;
                }

                if (olw == markersValue[0].overlay)
                {
                    if (baseAlign == Alignment.Horizontal)
                        return ResourcesSettings.MoveVertY1;
                    return ResourcesSettings.MoveHorY1;
                }

                if (olw == markersValue[1].overlay)
                {
                    if (baseAlign == Alignment.Horizontal)
                        return ResourcesSettings.MoveVertY2;
                    return ResourcesSettings.MoveHorY2;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the direction a drag on the overlay moves in: base markers and the base trigger
        /// marker follow the base axis, anything else, including null, gets the other alignment.
        /// </summary>
        public Alignment GetAlign(OverlayWindow olw)
        {
            if (olw == markersBase[0].overlay || olw == markersBase[1].overlay || olw == olwTrigBase)
                return baseAlign;
            else return (Alignment)(1 - (int)baseAlign);
        }

        /// <summary>
        /// Changes the margin depending on the overlay.
        /// </summary>
        public void MoveOverlay(OverlayWindow olw, int pix, Keys modifierKeys)
        {
            // Markers are kept at least this many pixels from either chart edge.
            int minimalMargin = 1;
            ScopeMarkerSettings markers = scopeManager.MarkerSettings;

            if (olw == null)
                return;

            // Base markers: pix is a position along the base axis in chart pixels.
            if (olw == markersBase[0].overlay || olw == markersBase[1].overlay)
            {
                // determine dimension of datawindow
                int dimension = baseAlign == Alignment.Horizontal ?
                                ((ScopeChart)scopeManager.Chart).Width : ((ScopeChart)scopeManager.Chart).Height;

                // limit move if inside required margins
                if (pix < minimalMargin)
                    pix = minimalMargin;
                else if (pix >= dimension - minimalMargin)
                    pix = dimension - minimalMargin - 1;

                // change marker base position
                float fctTmp;
                // The old fraction is kept so a Shift drag can move the other marker by the same
                // change.
                if (olw == markersBase[0].overlay)
                {
                    fctTmp = markers.fctMarkBase1;
                    markers.fctMarkBase1 = (float)pix / dimension;
                }
                else
                {
                    fctTmp = markers.fctMarkBase2;
                    markers.fctMarkBase2 = (float)pix / dimension;
                }

                // if shift is pressed move other margin (to complement) the same amount
                if ((modifierKeys & (Keys.Shift)) != 0)
                {
                    float fctMargin = (float)minimalMargin / dimension;
                    if (olw == markersBase[0].overlay)
                    {
                        markers.fctMarkBase2 -= fctTmp - markers.fctMarkBase1;
                        if (markers.fctMarkBase2 < fctMargin)
                        {
                            markers.fctMarkBase1 += fctMargin - markers.fctMarkBase2;
                            markers.fctMarkBase2 = fctMargin;
                        }
                        else if (markers.fctMarkBase2 > 1.0f - fctMargin)
                        {
                            markers.fctMarkBase1 -= markers.fctMarkBase2 - 1.0f + fctMargin;
                            markers.fctMarkBase2 = 1.0f - fctMargin;
                        }
                    }
                    else
                    {
                        markers.fctMarkBase1 -= fctTmp - markers.fctMarkBase2;
                        if (markers.fctMarkBase1 < fctMargin)
                        {
                            markers.fctMarkBase2 += fctMargin - markers.fctMarkBase1;
                            markers.fctMarkBase1 = fctMargin;
                        }
                        else if (markers.fctMarkBase1 > 1.0f - fctMargin)
                        {
                            markers.fctMarkBase2 -= markers.fctMarkBase1 - 1.0f + fctMargin;
                            markers.fctMarkBase1 = 1.0f - fctMargin;
                        }
                    }
                }

                // update overlay
                UpdateMarkerBaseOverlays();
                // The label follows the markers, and the signal grid refreshes its values for the
                // new base positions.
                UpdateMarkerBaseText();
                scopeManager.View.SignalGrid.UpdateBaseMarkerValues();
            }
            else if (olw == markersValue[0].overlay || olw == markersValue[1].overlay)
            {
                // determine dimension of datawindow
                int dimension = baseAlign == Alignment.Horizontal ?
                                ((ScopeChart)scopeManager.Chart).Height : ((ScopeChart)scopeManager.Chart).Width;

                // limit move if inside required margins
                if (pix < minimalMargin)
                    pix = minimalMargin;
                else if (pix > dimension - minimalMargin)
                    pix = dimension - minimalMargin;

                // change marker value position
                float fctTmp;
                // Old fraction kept for the Shift move below.
                if (olw == markersValue[0].overlay)
                {
                    fctTmp = markers.fctMarkValue1;
                    markers.fctMarkValue1 = (float)pix / dimension;
                }
                else
                {
                    fctTmp = markers.fctMarkValue2;
                    markers.fctMarkValue2 = (float)pix / dimension;
                }

                // if shift is pressed move other margin (to complement) the same amount
                if ((modifierKeys & (Keys.Shift)) != 0)
                {
                    float fctMargin = (float)minimalMargin / dimension;
                    float fctOffset = 1.0f / dimension;
                    if (olw == markersValue[0].overlay)
                    {
                        markers.fctMarkValue2 -= fctTmp - markers.fctMarkValue1;
                        if (markers.fctMarkValue2 < fctMargin)
                        {
                            markers.fctMarkValue1 += fctMargin - markers.fctMarkValue2;
                            markers.fctMarkValue2 = fctMargin;
                        }
                        else if (markers.fctMarkValue2 > 1.0f - fctMargin - fctOffset)
                        {
                            markers.fctMarkValue1 -= markers.fctMarkValue2 - 1.0f + fctMargin;
                            markers.fctMarkValue2 = 1.0f - fctMargin;
                        }
                    }
                    else
                    {
                        markers.fctMarkValue1 -= fctTmp - markers.fctMarkValue2;
                        if (markers.fctMarkValue1 < fctMargin)
                        {
                            markers.fctMarkValue2 += fctMargin - markers.fctMarkValue1;
                            markers.fctMarkValue1 = fctMargin;
                        }
                        else if (markers.fctMarkValue1 > 1.0f - fctMargin)
                        {
                            markers.fctMarkValue2 -= markers.fctMarkValue1 - 1.0f + fctMargin;
                            markers.fctMarkValue1 = 1.0f - fctMargin;
                        }
                    }
                }

                // update overlay
                UpdateMarkerValueOverlays();
                // Only the value marker windows and the grid's value columns need refreshing.
                scopeManager.View.SignalGrid.UpdateValueMarkerValues();
            }
            else if (olw == olwTrigBase)
            {
                // get trigger base value and set it in trigger class
                AxisBase axb = scopeManager.BaseAxis;
                // Time of the dragged pixel measured back from the axis maximum; the memory
                // fraction is 1 minus that over the memory length, so MemoryLength 1000 and val
                // 250 give 0.75.
                long val = axb.MaxExtreme - axb.TransformToTime(pix);
                scopeManager.Trigger.FctMemLength = 1.0f - (float)((double)val / (double)axb.MemoryLength);

                // update everything
                UpdateTriggerOverlays(true, false);
                axb.OnBaseTriggerMoved(bAxisGfx);
            }
            else if (olw == olwTrigValue)
            {
                // get trigger value
                scopeManager.Trigger.Value = (float)scopeManager.Trigger.TriggerAxis.TransformToScaleValue(pix);

                // forces a trigger overlay update:
                UpdateTriggerOverlays(false, true);
            }
        }

        /// <summary>
        /// To be called when the mouse button is released.
        /// </summary>
        public void OnMouseUp()
        {
            // Releases the Graphics held for a base trigger drag; with none held it does nothing.
            if (bAxisGfx != null)
            {
                bAxisGfx.Dispose();
                bAxisGfx = null;
            }
        }

        /// <summary>
        /// Needed by IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // Releases the overlay manager that created every overlay window here.
            overlayManager.Dispose();
        }

        /// <summary>
        /// Creates a rubberband.
        /// </summary>
        public RubberBand CreateRubberBand(Rectangle bounds, Point origin, Color backColor)
        {
            // White border on a black background, black otherwise, then adjusted against the
            // background so it stays visible.
            Color borderColor = backColor.ToArgb() == Color.Black.ToArgb() ? Color.White : Color.Black;
            borderColor = qualelia.View.Utility.PrintHelper.EnsureVisibility(borderColor, backColor);
            // The rubber band is drawn by the same overlay manager as the other overlays.
            return new RubberBand(overlayManager, bounds, origin, borderColor, 2);
        }

        /// <summary>
        /// Private class that holds the data needed for the two horizontal and
        /// two vertical markers.
        /// </summary>
        private class MarkerData
        {
            /// <summary>
            /// Owning ScopeOverlay, through which Paint reaches the drawing resources.
            /// </summary>
            private ScopeOverlay manager;
            public Point[] line;
            public Rectangle[] handles;
            public OverlayWindow overlay;

            public MarkerData(ScopeOverlay manager, int zIndex)
            {
                this.manager = manager;

                line = new Point[2];
                handles = new Rectangle[2];

                // The window is created on the owner's manager with this object's Paint as its
                // handler and the caller's z-index.
                overlay = manager.overlayManager.CreateOverlayWindow(
                    Rectangle.Empty,
                    new PaintEventHandler(Paint),
                    zIndex);
            }

            /// <summary>
            /// Draws the contents of the marker.
            /// </summary>
            public void Paint(object sender, PaintEventArgs e)
            {
                // Handles are filled solid and the line drawn dashed in the foreground colour, at
                // the positions last computed for this marker.
                Brush fore = manager.scopeManager.Res.foreBrush;
                Pen pen = manager.scopeManager.Res.forePenDashed;

                e.Graphics.FillRectangle(fore, handles[0]);
                e.Graphics.FillRectangle(fore, handles[1]);
                e.Graphics.DrawLine(pen, line[0], line[1]);
            }
        }
    }
}
