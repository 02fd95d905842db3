/*
 * Handles markers for the scatter graph. Besides the base marker handling, it draws per-curve
 * marker points and a nearest-point highlight on its own overlay window over the front plane.
 * UpdateSelectedMarkerValue asks the view for the configured marker's values at the selected
 * record and converts them to pixel positions. PaintSpecialMarker draws those points plus the
 * nearest one, and UpdateSpecialValueLabels shows an x, y and plane popup for whichever of them
 * lies closest to the cursor. ShowNearestMarkerValue, called on mouse moves while M is held,
 * searches every curve point for the one nearest the cursor. Harmonics, sidebands and ordinary
 * value labels are produced by overrides that add nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using belneRaDisplayComponent.SlaveGraph;
using qualelia.Utility;
using qualelia.View.FFT.Properties;

namespace qualelia.View.FFT
{
	/// <summary>
	/// Manages markers for the scatter graph.
	/// </summary>
	public class ScatterSlaveMarkerManager : SlaveMarkerManager
	{

        #region Constructor

        public ScatterSlaveMarkerManager(SlaveGraphManager manager)
            : base(manager)
        {
            // fromConstructor is true here, so the rebuilt settings are assigned directly rather
            // than applied through the manager.
            EnableInteractiveMarker(settings.Enabled, true);
            // The overlay is created with empty bounds; UpdateBounds later sizes it to the front
            // plane.
            olwSpecialMarkers = manager.OlwManager.CreateOverlayWindow(
                    Rectangle.Empty,
                    new PaintEventHandler(OnPaintSpecialMarkers),
                    1
                );
            olwSpecialMarkers.Visible = true;

        }

        #endregion


        #region Settings

        protected override void InitSettings()
        {
            settings = new ScatterSlaveMarkerSettings();
        }

        /// <summary>
        /// Applies the new markersettings.
        /// </summary>
        /// <param name="newSettings">The new markersettings to apply.</param>
        /// <param name="actions">Tells what actions need to be performed</param>
        /// <exception cref="NullReferenceException">Thrown when MarkerSettings object is null</exception>
        public override void ApplySettings(SlaveMarkerSettings newSettings, SettingsActions actions)
        {
            base.ApplySettings(newSettings, actions);
        }

        public void ApplyScatterSlaveSettings(ScatterSlaveMarkerSettings newSettings, SettingsActions actions)
        {
            // nothing
        }

        /// <summary>
        /// An empty list adds no extra areas for labels to avoid.
        /// </summary>
        protected override List<Rectangle> GetAdditionalRectanglesToAvoidOverlap()
        {
            List<Rectangle> rects = new List<Rectangle>();

            return rects;
        }

        /// <summary>
        /// Enables the interactive marker.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> the an interactive marker is created.</param>
        public void EnableInteractiveMarker(bool enable, bool fromConstructor = false)
        {
            // The argument is overwritten here, so the method always leaves the marker disabled.
            enable = false;
            // Unless exactly one marker id exists, the settings are rebuilt to hold a single
            // marker. Every parallel list is cleared and given exactly one entry so their indices
            // stay aligned.
            if (settings.Ids.Count != 1)
            {
                ScatterSlaveMarkerSettings scatterSettings = CreateSettings() as ScatterSlaveMarkerSettings;

                //clear
                scatterSettings.Ids.Clear();
                scatterSettings.sidebandOffset.Clear();
                scatterSettings.sidebandCount.Clear();
                scatterSettings.harmonicAbove.Clear();
                scatterSettings.harmonicBelow.Clear();
                scatterSettings.MarkerHarmonicsModeList.Clear();
                scatterSettings.Colors.Clear();
                scatterSettings.freq.Clear();
                scatterSettings.Names.Clear();
                scatterSettings.Collapsed.Clear();
                scatterSettings.InspectraModuleNumbers.Clear();

                //add
                scatterSettings.Ids.Add(System.Guid.NewGuid());
                // The Ids entry added just above is a fresh Guid, so each rebuild gives the marker
                // a new id.
                scatterSettings.sidebandOffset.Add(0.0);
                scatterSettings.sidebandCount.Add(0);
                scatterSettings.harmonicAbove.Add(0);
                scatterSettings.harmonicBelow.Add(0);
                scatterSettings.MarkerHarmonicsModeList.Add(MarkerHarmonicsMode.Both);
                scatterSettings.Colors.Add(manager.ResourceSettings.markerColor);
                scatterSettings.Names.Add("");
                scatterSettings.Collapsed.Add(false);
                scatterSettings.InspectraModuleNumbers.Add(-1);
                scatterSettings.freq.Add(0.0);

                scatterSettings.FirstMovable = true; // Scatter Interactive Marker is always movable


                // After construction, the new settings go through ApplySettings and the manager
                // performs the resulting actions. During construction they are assigned directly,
                // and no actions are performed.
                if (!fromConstructor)
                {
                    SettingsActions actions = new SettingsActions(false, false);
                    ApplySettings(scatterSettings, actions);
                    manager.PerformActions(actions);
                }
                else
                {
                    settings = scatterSettings;
                }
            }

            // The constructor path sets the flag on the settings object, while later calls go
            // through the Enabled property.
            if (fromConstructor)
            {
                settings.Enabled = enable;
            }
            else
            {
                Enabled = enable;
            }
        }

        protected override void GetAdditionalMarkerBoundaries(out double minBoundary, out double maxBoundary)
        {
            base.GetAdditionalMarkerBoundaries(out minBoundary, out maxBoundary);
        }
        #endregion

        #region Draw

        /// <summary>
        /// Returning true without touching the lists adds no harmonic or side markers.
        /// </summary>
        protected override bool FillHarmonicsAndSidemarkers(MarkerSettings ms, SlaveMarker m, ref List<IdAndNumberAndColor> belowList, ref List<IdAndNumberAndColor> aboveList, ref List<IdAndNumberAndColor> sideList, bool includeHarmonics, bool includeSidebands)
        {
            return true;
        }
        #endregion

        #region Precisions

        public override void GetPrecisions(out int xPrecision, out int yPrecision, SlaveCurve c)
        {
            base.GetPrecisions(out xPrecision, out yPrecision, c);
        }

        #endregion

        #region Scatter Special Drawing And Selection

        /// <summary>
        /// The special markers are drawn after the base markers with the same Graphics, so they
        /// appear on top.
        /// </summary>
        public override void PaintMarkers(Graphics gfx)
        {
            base.PaintMarkers(gfx);
            PaintSpecialMarker(gfx);
        }

        /// <summary>
        /// The special marker values are recomputed after the base update, so their pixel positions
        /// follow the current scales and selected record.
        /// </summary>
        public override void Update(Graphics gfx, bool forced)
        {
            base.Update(gfx, forced);
            UpdateSelectedMarkerValue();
        }

        protected override bool UpdateSpecialValueLabels(Graphics gfx)
        {
            // The distance is in front-plane pixels.
            const int MaxRange = 20; // distance from cursor to show popups (if valid)

            bool changes = false;
            bool pupValid = true;
            // The previous popup rectangle is kept so the method can report whether the popup
            // moved, appeared or vanished.
            Rectangle oldRText = valuePopup == null ? Rectangle.Empty : valuePopup.rText;

            valuePopup = null;
            curvePopup = null;

            Size offsetFront = manager.LayoutManager.FrontPlaneOffset;
            Rectangle frontPlane = manager.LayoutManager.FrontPlaneBounds;

            Point cursorPos = manager.Chart.PointToClient(Cursor.Position);

            if (pupValid && frontPlane.Contains(cursorPos))
            {

                int dx;
                int dy;

                // Cursor position in front plane
                cursorPos -= offsetFront;

                // Selected values are paired with curve ids by index only when the counts match;
                // otherwise the id list is cleared and only the closest value is considered. The
                // closest value is appended together with its curve id, so both stay at the same
                // index.
                int minRange = int.MaxValue; // will be the nearest marker of all curves
                List<Guid> curveGuids = manager.AcManager.GetAllCurveIds();
                List<ScatterMarkerValue> allMarkerValues = new List<ScatterMarkerValue>();
                if (curveGuids.Count == selectedMarkerValues.Count)
                {
                    allMarkerValues.AddRange(selectedMarkerValues);
                }
                else
                {
                    curveGuids.Clear();
                }
                if(closestMarkerValue != null)
                {
                    curveGuids.Add(closestMarkerValueCurveGuid);
                    allMarkerValues.Add(closestMarkerValue);
                }
                for (int k = 0; k < allMarkerValues.Count; k++)
                {
                    Guid id = curveGuids[k];
                    MarkerValue mv = allMarkerValues[k];

                    if (mv == null)
                        continue;

                    SlaveCurve curveAux = manager.AcManager.GetCurveWithId(id);
                    dx = cursorPos.X - mv.Location.X;
                    dy = cursorPos.Y - mv.Location.Y;
                    // This is the Euclidean pixel distance truncated to an int. For example, dx 3
                    // and dy 4 give 5, which is within MaxRange.
                    var range = (int)Math.Sqrt(dx * dx + dy * dy);

                    // Range only needed if several markers show popup
                    if (range < MaxRange && range < minRange)
                    {
                        minRange = range;
                        valuePopup = mv;
                        curvePopup = curveAux;
                    }
                }
            }

            if (valuePopup != null)
            {

                int precX;
                int precY;


                Axis tickAxis = manager.AbManager.TickAxis;
                AxisValue valueAxis = manager.AcManager.GetValueAxis(curvePopup);


                GetPrecisions(out precX, out precY, curvePopup);

                // The format string is built from the precision; for example, precX 2 gives "f2",
                // which prints 1.5 as 1.50.
                string label = " x = " + valuePopup.x.ToString("f" + precX);
                label += "\n y = " + valuePopup.y.ToString("f" + precY);
                valuePopup.text = AddAdditionalTextToValuePopup(label, valuePopup, precY);

                Point p = valuePopup.Location;
                Size labelSize = Utility.MeasureText(gfx, valuePopup.text, manager.ResourceSettings.fontLabel);
                // The label goes 10 px right of the point unless it would pass the front plane's
                // right edge, in which case it goes left. For example, a point at x 300 with label
                // width 120 in a 400 px plane gives 300+120+10 = 430, which is not below 400, so
                // the label starts at x 170. Vertically it goes 7 px above unless that would pass
                // the top, in which case it goes 7 px below.
                p.X += (((p.X + labelSize.Width + 10) < frontPlane.Width) ? 10 : -labelSize.Width - 10);
                p.Y += (((p.Y - labelSize.Height - 7) > 0) ? -labelSize.Height - 7 : 7);
                valuePopup.rText = new Rectangle(p, labelSize);
                // rText is stored in front-plane coordinates, while the overlay rectangle adds the
                // front-plane offset to give chart coordinates.
                Rectangle rText = new Rectangle(p + offsetFront, labelSize);
                Rectangle rValue = new Rectangle(valuePopup.Location + offsetFront, Size.Empty);

                // The popup overlay covers the label and the marker point, inflated by 1 px on
                // each side.
                olwPopup.Bounds = Rectangle.Inflate(Rectangle.Union(rText, rValue), 1, 1);
            }
            changes |= oldRText != (valuePopup == null ? Rectangle.Empty : valuePopup.rText);
            return changes;
        }

        /// <summary>
        /// No ordinary value labels are shown, so this never reports a change.
        /// </summary>
        protected override bool UpdateValueLabels(Graphics gfx)
        {
            return false;
        }

        public override void UpdateBounds(Graphics gfx)
        {
            base.UpdateBounds(gfx);
            // The special-marker overlay always takes the current front-plane bounds.
            olwSpecialMarkers.Bounds = manager.LayoutManager.FrontPlaneBounds;
        }

        public static readonly Color NearestMarkerValueColor = Color.Green;

        /// <summary>
        /// Holds one entry per non-null marker value returned by the view; painting pairs them with
        /// curves by index.
        /// </summary>
        private readonly List<ScatterMarkerValue> selectedMarkerValues = new List<ScatterMarkerValue>();
        private ScatterMarkerValue closestMarkerValue = null;
        private Guid closestMarkerValueCurveGuid = Guid.Empty;

        private OverlayWindow olwSpecialMarkers;

        private void OnPaintSpecialMarkers(object sender, PaintEventArgs e)
        {
            PaintSpecialMarker(e.Graphics);
        }

        private void PaintSpecialMarker(Graphics gfx)
        {
            List<SlaveCurve> curveList = manager.AcManager.Curves;
            ResourceSettings rs = manager.ResourceSettings;
            ResourceManager rm = manager.ResourceManager;
            // Values are paired with curves by index only when the counts match. Curves whose
            // color index lies outside the color pool are skipped.
            if (curveList.Count == selectedMarkerValues.Count)
            {
                for (int i = 0; i < selectedMarkerValues.Count; i++)
                {
                    SlaveCurve curve = curveList[i];
                    MarkerValue mv = selectedMarkerValues[i];

                    if (curve.ColorIndex < 0 ||
                        curve.ColorIndex >= rs.colorPool.Length)
                        continue;

                    // The fill uses the curve's pool color, and the outline uses the marker
                    // value's own color.
                    Brush br = rm.ManagedBrush(rs.colorPool[curve.ColorIndex], false);
                    Pen pen = rm.ManagedPen(mv.Color);

                    mv.Paint(gfx, br, pen, false);
                }
            }
            if(closestMarkerValue != null)
            {
                var curve = manager.AcManager.GetCurveWithId(closestMarkerValueCurveGuid);
                if(curve != null && curve.ColorIndex >= 0 && curve.ColorIndex < rs.colorPool.Length)
                {
                    Brush br = rm.ManagedBrush(rs.colorPool[curve.ColorIndex], false);
                    Pen pen = rm.ManagedPen(closestMarkerValue.Color);

                    closestMarkerValue.Paint(gfx, br, pen, false);
                }
            }
        }

        public void UpdateSelectedMarkerValue()
        {
            selectedMarkerValues.Clear();
            ResourceSettings rs = manager.ResourceSettings;
            ResourceManager rm = manager.ResourceManager;
            int recordNumber = manager.View.GetSelectedRecord();
            List<Guid> curveGuids = manager.AcManager.GetAllCurveIds();
            ScatterSlaveGeneralSettings settings = manager.GeneralSettings as ScatterSlaveGeneralSettings;
            Guid markerId = settings.MarkerId;
            int harmonic = settings.MarkerHarmonic;
            // If this is null, the list stays empty, so nothing is painted until the next
            // successful update.
            List<MarkerValue> markerValues = manager.View.GetMarkerValues(markerId, harmonic, curveGuids, recordNumber);
            if (markerValues == null)
                return;
            AxisValue valueAxis = manager.AcManager.GetFirstValueAxis();
            if (valueAxis == null)
                return;
            ScaleDouble xScale = manager.AbManager.BaseAxis.CurrentScale;
            ScaleDouble yScale = valueAxis.CurrentScale;

            for (int j = 0; j < markerValues.Count; j++)
            {
                MarkerValue mv1 = markerValues[j];
                if (mv1 == null)
                    continue;

                double x = mv1.x;
                double y = mv1.y;
                // Pixel positions are fixed at this moment, so they must be recomputed after a
                // scale change, which Update does.
                int xPx = xScale.TransformToPixel(x);
                int yPx = yScale.TransformToPixel(y);
                int xRecord = recordNumber;
                ScatterMarkerValue mv = new ScatterMarkerValue(x, y, xPx, yPx, xRecord, rs.markerColor, mv1.Marker);
                selectedMarkerValues.Add(mv);
            }
            // Only the special overlay is invalidated, so it repaints without a full chart paint.
            olwSpecialMarkers.Invalidate();
        }

        // can not call PaintMarkers() for special markers: we don't call slave manager's Paint() while moving the mouse (for visual smoothness)
        protected override void AddMarkerValue(List<MarkerValue> markerValues, SlaveMarker m, SlaveCurve slavecurve, ScaleDouble vScale, int offset, ScaleType scaleType)
        {
            //// nothing.
        }

        /// <summary>
        /// The plane shown is the record plus one, so record 0 is plane 1. A plane outside 1 to the
        /// plane count shows the Invalid text. Values that are not scatter values get no plane
        /// line.
        /// </summary>
        public override string AddAdditionalTextToValuePopup(string valuePopupText, MarkerValue markerValue, int precision)
        {
            var set = this.settings;
            ScatterMarkerValue scatterValue = markerValue as ScatterMarkerValue;
            if(scatterValue == null)
            {
                return valuePopupText;
            }
            var genSet = this.manager.GeneralSettings;
            int maxPlaneNumber = manager.View.GetPlaneCountSetting();
            var plane = (scatterValue.Record + 1);
            var planeString = (plane < 1 || plane > maxPlaneNumber) ? Resources.Invalid : plane.ToString();
            string planeAbbreviation = Resources.PlaneAbbreviation;
            string planeLabel = valuePopupText + "\n " + planeAbbreviation + " = " + planeString;
            return planeLabel;
        }

        public void ShowNearestMarkerValue()
        {
            Point mouse = Cursor.Position;
            Point posInChart = manager.Chart.PointToClient(mouse);
            Size offsetFront = manager.LayoutManager.FrontPlaneOffset;
            // The cursor is converted to front-plane coordinates, the same space used by the pixel
            // positions from the scales.
            Point cursorPos = posInChart - offsetFront;
            Guid resultCurveGuid;
            var nearestMarkerValue = GetNearestMarkerValue(cursorPos.X, cursorPos.Y, out resultCurveGuid);

            // If there is nothing to show and nothing shown, the method returns without a redraw.
            if(nearestMarkerValue == null && closestMarkerValue == null)
            {
                return;
            }

            // A redraw happens only when the found point differs from the shown one in null-ness,
            // values, pixel location, record or curve. When nearestMarkerValue is null, the first
            // test is already true, so no member of it is read.
            if (nearestMarkerValue == null != (closestMarkerValue == null) 
                || nearestMarkerValue.x != closestMarkerValue.x 
                || nearestMarkerValue.y != closestMarkerValue.y
                || nearestMarkerValue.Location != closestMarkerValue.Location 
                || nearestMarkerValue.Record != closestMarkerValue.Record
                || closestMarkerValueCurveGuid != resultCurveGuid)
            {
                this.closestMarkerValue = nearestMarkerValue;
                this.closestMarkerValueCurveGuid = resultCurveGuid;
                Update(true);
            }
        }

        /// <summary>
        /// The nearest value is cleared, and an update triggered, only when one is currently shown.
        /// </summary>
        public void HideNearestMarkerValue()
        {
            if (closestMarkerValue != null)
            {
                closestMarkerValue = null;
                Update(true);
            }
        }

        /// <summary>
        /// Checks every point of every curve in pixel space and compares squared distances, so no
        /// square root is needed. Points with NaN coordinates are skipped, and on a tie the first
        /// point found is kept.
        /// </summary>
        private ScatterMarkerValue GetNearestMarkerValue(int pxX, int pxY, out Guid curveGuidOfResult)
        {
            curveGuidOfResult = Guid.Empty;
            ScatterMarkerValue result = null;
            double nearestDistance = double.MaxValue;
            ScatterSlaveCurve nearestCurve = null;
            int nearestMarkerValueIndex = -1;

            AxisValue valueAxis = manager.AcManager.GetFirstValueAxis();
            if (valueAxis == null)
            {
                return result;
            }
            ScaleDouble xScale = manager.AbManager.BaseAxis.CurrentScale;
            ScaleDouble yScale = valueAxis.CurrentScale;

            List<SlaveCurve> curveList = manager.AcManager.Curves;
            double curDist = -1;
            for(int k = 0; k < curveList.Count; k++)
            {
                ScatterSlaveCurve curve = curveList[k] as ScatterSlaveCurve;
                ScatterSlaveCurveData curveData = curve.PaintData as ScatterSlaveCurveData;
                if (curveData != null)
                {
                    double[] yValues = curveData.GetData();
                    for (var j = 0; j < yValues.Length; j++)
                    {
                        double mv_x = curveData.GetValueOfTheMarker(j);
                        double mv_y = yValues[j];
                        if (double.IsNaN(mv_x) || double.IsNaN(mv_y))
                        {
                            continue;
                        }
                        var xPx = xScale.TransformToPixel(mv_x);
                        var yPx = yScale.TransformToPixel(mv_y);
                        curDist = Math.Pow((xPx - pxX), 2) + Math.Pow((yPx - pxY), 2);
                        if (curDist < nearestDistance)
                        {
                            nearestDistance = curDist;
                            nearestCurve = curve;
                            nearestMarkerValueIndex = j;
                        }
                    }
                }
            }

            if(nearestMarkerValueIndex >= 0)
            {
                ScatterSlaveCurveData curveData = nearestCurve.PaintData as ScatterSlaveCurveData;
                int maxPlaneNumber = manager.View.GetPlaneCountSetting();
                int maxDataCountForCurve = manager.View.GetNbOfRecordsWithData(nearestCurve.GetCurveId());
                // The data index is shifted by the plane count minus the number of records with
                // data. For example, 10 planes and 6 records with data map index 0 to record 4.
                int minIndexForCurve = maxPlaneNumber - maxDataCountForCurve;
                int recordOfMarkerValue = nearestMarkerValueIndex + minIndexForCurve;

                // A record outside the plane range gives null, even if other curves have points
                // further away.
                if (recordOfMarkerValue >= 0 && recordOfMarkerValue < maxPlaneNumber)
                {
                    double mv_x = curveData.GetValueOfTheMarker(nearestMarkerValueIndex);
                    double mv_y = nearestCurve.PaintData.GetData()[nearestMarkerValueIndex];
                    int xPx = xScale.TransformToPixel(mv_x);
                    int yPx = yScale.TransformToPixel(mv_y);
                    // The result has no marker attached and uses the green highlight color.
                    result = new ScatterMarkerValue(mv_x, mv_y, xPx, yPx, recordOfMarkerValue, NearestMarkerValueColor, null);
                    curveGuidOfResult = nearestCurve.GetCurveId();

                    return result;
                }
            }
            return null;
        }

        public override void HandleMouseMove()
        {
            base.HandleMouseMove();
            // remove popup + update value when pressing M (without pressing mouse button)
            ScatterManager sManager = manager as ScatterManager;
            // The nearest point is only searched for while M is held.
            if(sManager.MPressed)
            {
                ShowNearestMarkerValue();
            }
        }

        public override void InvalidateMarkersOverlayWindow()
        {
            base.InvalidateMarkersOverlayWindow();
            // The special-marker overlay is invalidated along with the base marker overlays.
            olwSpecialMarkers.Invalidate();
        }

        #endregion
    }
}
