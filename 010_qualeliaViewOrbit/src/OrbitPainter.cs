/*
 * Draws orbit results per plane: the shaft path from the resampled X/Y values, plus optional
 * reference and housing circles, a direction arrow, the path of orbit centers, a keyphasor dot,
 * interpolated speed-step markers with RPM labels, and sensor marks. Add keeps at most PlaneCount
 * OrbitPaintInfo entries, and Paint maps a plane's z-index onto them so that the newest entry
 * lands on the top plane. Within a plane, circles come first, then the orbit, then the overlays.
 * Settings are re-read from SpecificOrbitSettings on every call, and x and y are swapped when the
 * base axis is vertical.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Data;
using qualelia.Logging;
using qualelia.View.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Paints a lines representing orbits.
    /// </summary>
    class OrbitPainter : Painter
    {
        #region Fields

        /// <summary>
        /// Per-plane orbit infos, oldest first. Add keeps at most PlaneCount of them when
        /// PlaneCount is positive.
        /// </summary>
        protected List<OrbitPaintInfo> paintInfos;

        /// <summary>
        /// These are radius multiples for the sensor marks. The X and Y lines run from 1.04 to 1.2
        /// times the orbit radius. The keyphasor tick runs from 1.0 to 1.05 times. Example: a
        /// diameter of 20 gives radius 10, so the X/Y lines span 10.4 to 12 and the tick spans 10
        /// to 10.5 in axis units.
        /// </summary>
        private const float sensorXYKFactorStart = 1.04f;
        private const float sensorXYFactorEnd = 1.2f;
        private const float sensorKFactorEnd = 1.05f;
        #endregion Fields

        #region Constructor

        public OrbitPainter(Manager manager, ItemCurve curve)
            :
            base(manager, curve)
        {
            paintInfos = new List<OrbitPaintInfo>();
        }

        public static OrbitPainter Create(Manager manager, ItemCurve curve)
        {
            return new OrbitPainter(manager, curve);
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets the specific orbit settings from the curve settings
        /// </summary>
        protected SpecificOrbitSettings SpecificOrbitSettings =>  curve.Settings.SpecificSettings as SpecificOrbitSettings;
 


        /// <summary>
        /// Method to add a new curvedata
        /// </summary>
        /// <param name="curveData">curvedata to add</param>
        public override void Add(CurveData curveData)
        {
            if (manager.LayoutManager.PlaneCount > 0)
            {
                // Trims to PlaneCount - 1 entries before appending, so the list never exceeds
                // PlaneCount.
                while (paintInfos.Count >= manager.LayoutManager.PlaneCount)
                    paintInfos.RemoveAt(0);
            }
            paintInfos.Add(OrbitPaintInfo.Create(curveData));
        }

        /// <summary>
        /// Clears the info cached.
        /// </summary>
        public override void Clear()
        {
            paintInfos.Clear();
        }

        /// <summary>
        /// gets if the centerline is to be shown
        /// </summary>
        protected bool ShowCenterline => this.SpecificOrbitSettings.ShowCenterline;

        /// <summary>
        /// gets if the keyphasor is to be shown
        /// </summary>
        protected bool ShowKeyphasor
        {
            get
            {
                // The Full1260 averaging type turns the keyphasor off whatever the setting says. A
                // null anywhere in this chain leaves the decision to the setting.
                if ((curve?.ClientInfo as OrbitClientInfo)?.OrbitInfo?.CalculationProperties?.AveragingType == InspectraAveragingType.Full1260)
                    return false;

                return this.SpecificOrbitSettings.ShowKeyphasor;
            }
        }

        /// <summary>
        /// gets if speed steps are to be shown
        /// </summary>
        protected bool ShowSpeedSteps => this.SpecificOrbitSettings.EnableSpeedSteps && SpeedStepBuffer != null;

        /// <summary>
        /// gets if speed step labels are to be shown
        /// </summary>
        protected bool ShowSpeedStepLabels => this.SpecificOrbitSettings.ShowSpeedStepLabels && SpeedStepBuffer != null;

        /// <summary>
        /// gets the speed step buffer
        /// </summary>
        protected List<SpeedStepPoint> SpeedStepBuffer
        {
            get
            {
                var orbitCurve = curve as ItemOrbitCurve;
                // Curves that are not an ItemOrbitCurve get a new empty list. So ShowSpeedSteps
                // and ShowSpeedStepLabels see null only when an ItemOrbitCurve's own buffer is
                // null.
                return orbitCurve != null ? orbitCurve.SpeedStepBuffer : new List<SpeedStepPoint>();
            }
        }

        /// <summary>
        /// gets if the sensors are to be shown
        /// </summary>
        protected bool ShowSensors => this.SpecificOrbitSettings.ShowSensors;

        /// <summary>
        /// Gets the pen that should be used to draw the center line.
        /// </summary>
        protected Pen CenterlinePen => manager.ResManager.ManagedPen(CenterlineColor, CenterlinePenWidth);

        /// <summary>
        /// Gets the brush that should be used to draw the centerline labels.
        /// </summary>
        protected Brush CenterlineBrush => manager.ResManager.ManagedBrush(CenterlineColor, false, 0);

        /// <summary>
        /// Gets the brush that should be used to draw the inverted centerline.
        /// </summary>
        protected Brush CenterlineInvertedBrush
        {
            get
            {
                // Each color channel is XORed with 255, which gives its complement at full
                // opacity. For example, red (255, 0, 0) becomes cyan (0, 255, 255).
                var invertedColor = Color.FromArgb(255, CenterlineColor.R ^ 255,
                    CenterlineColor.G ^ 255, CenterlineColor.B ^ 255);
                return manager.ResManager.ManagedBrush(invertedColor, false, 0);
            }
        }

        /// <summary>
        /// Gets the brush that should be used to draw the keyphasor.
        /// </summary>
        protected Brush KeyphasorBrush => manager.ResManager.ManagedBrush(KeyphasorColor, false, 0);

        /// <summary>
        /// Gets the brush that should be used to draw the speedstep labels.
        /// </summary>
        protected Brush SpeedStepBrush => manager.ResManager.ManagedBrush(SpeedStepColor, false, 0);


        /// <summary>
        /// Gets the pen that is used to draw the speedsteps.
        /// </summary>
        protected Pen SpeedStepPen => manager.ResManager.ManagedPen(SpeedStepColor, SpeedStepPenWidth);

        /// <summary>
        /// Gets the pen that should be used to draw the sensors.
        /// </summary>
        protected Pen SensorPen => manager.ResManager.ManagedPen(Color.Black, 11);

        /// <summary>
        /// Gets the brush that should be used to draw the sensors.
        /// </summary>
        protected Brush SensorBrush => manager.ResManager.ManagedBrush(Color.Black, false);

        /// <summary>
        /// Gets the pen that should be used to draw the background circles.
        /// </summary>
        protected Pen BackgroundCirclePen => manager.ResManager.ManagedPen(Color.Black.Lighten(), 1);

        /// <summary>
        /// Gets the color that should be used to draw the center line.
        /// </summary>
        protected Color CenterlineColor
        {
            get
            {
                var idx = SpecificOrbitSettings.ColorIndexCenterline;
                // Returns black when the curve's own color index is negative or the centerline
                // index lies past the color pool. Otherwise it returns the pool entry at the
                // centerline index.
                if (curve.ColorIndex < 0 || idx >= manager.Res.colorPool.Length)
                    return Color.Black;
                else
                    return manager.Res.colorPool[idx];
            }
        }

        /// <summary>
        /// returns the pen width of the center line
        /// </summary>
        protected int CenterlinePenWidth => this.SpecificOrbitSettings.PenWidthCenterline;

        /// <summary>
        /// Gets the color that should be used to draw the keyphasor.
        /// </summary>
        protected Color KeyphasorColor
        {
            get
            {
                var idx = SpecificOrbitSettings.ColorIndexKeyphasor;
                // Same rule as CenterlineColor, using the keyphasor color index.
                if (curve.ColorIndex < 0 || idx >= manager.Res.colorPool.Length)
                    return Color.Black;
                else
                    return manager.Res.colorPool[idx];
            }
        }

        /// <summary>
        /// returns the pen width of the keyphasor
        /// </summary>
        protected int KeyphasorPenWidth => this.SpecificOrbitSettings.PenWidthKeyphasor;

 
        /// <summary>
        /// returns the pen width of the speedsteps
        /// </summary>
        protected int SpeedStepPenWidth => this.SpecificOrbitSettings.PenwidthSpeedsteps;

    
        /// <summary>
        /// Gets the color that should be used to draw the speed steps.
        /// </summary>
        protected Color SpeedStepColor
        {
            get
            {
                var idx = SpecificOrbitSettings.ColorIndexSpeedSteps;
                // Same rule as CenterlineColor, using the speed-step color index.
                if (curve.ColorIndex < 0 || idx >= manager.Res.colorPool.Length)
                    return Color.Black;
                else
                    return manager.Res.colorPool[idx];
            }
        }
        #endregion Properties

        public override void Paint(Graphics gfx, int zIndex)
        {
            int originalzIndex = zIndex;
            // Aligns the newest entry with the top plane. Example: PlaneCount 4 with 2 stored
            // infos gives an offset of -2, so z-index 3 draws paintInfos[1] and z-indices 0 and 1
            // draw nothing.
            zIndex += paintInfos.Count - manager.LayoutManager.PlaneCount;
            if (curve.IsActive() && zIndex >= 0 && zIndex < paintInfos.Count)
            {
                try
                {
                    Paint(gfx, paintInfos[zIndex], originalzIndex);
                }
                catch (OverflowException)
                {
                    // An OverflowException is logged at debug level and only this plane is
                    // skipped.
                    qualeliaLogger.Log(Level.Debug, "Orbit view: Painter.Paint -> OverflowException");
                }
            }
        }

        private void Paint(Graphics gfx, OrbitPaintInfo info, int originalzIndex)
        {
            if (AxisValue == null || AxisBase == null) return;
            try
            {
                // The plane with z-index PlaneCount - 1 gets the circles and the centerline once
                // per repaint.
                var bIsTop = manager.LayoutManager.PlaneCount - 1 == originalzIndex;

                // Circles are drawn first, so the orbit and all overlays land on top of them.
                if (bIsTop)
                    PaintCircles(gfx, info.Diameter, info.Direction, manager.General.showAllCircles);

                if (ShowOrbitOrCircle)
                    PaintOrbit(gfx, info, originalzIndex);

                // The centerline is built from the whole curve buffer rather than this plane's
                // info, so it is drawn only on the top plane.
                if (bIsTop && ShowCenterline)
                    PaintCenterline(gfx, curve.Buffer);

                // Keyphasor, speed steps and sensors are drawn for every plane that reaches here,
                // not only the top one.
                if (ShowKeyphasor)
                    PaintKeyphasor(gfx, info);

                if (ShowSpeedSteps)
                {
                    // Labels are drawn before the dots, so the dots lie over the label text.
                    if (ShowSpeedStepLabels)
                        PaintSpeedLabels(gfx, SpeedStepBuffer);
                    PaintSpeedSteps(gfx, SpeedStepBuffer);
                }

                if (ShowSensors)
                    PaintSensors(gfx, info);
            }
            catch(Exception ex)
            {
                qualeliaLogger.DebugFormat("Exception during painting in the Orbit View: {0}", ex);
            }
        }
        private void PaintCircles(Graphics gfx, double diameter, OrbitDirection direction, bool bShowAllCircles)
        {
            bool bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;
            // Circle radii are multiples of half the clearance diameter. Example: diameter 10
            // gives radius 5, so circles are at 5, 3.75, 2.5 and 1.25, the housing at 6.25 and the
            // arrow at 5.625.
            double radius = diameter / 2.0;

            for (var iFactor = 0; iFactor < circleFactors.Length; iFactor++)
            {
                double v = circleFactors[iFactor] * radius;

                // The corner takes +v or -v on each axis depending on whether that axis is flipped
                // and on the orientation. The widths come from the unrounded pixel distance
                // between -v and +v.
                int nValueP = AxisValueScale.TransformToPixel(AxisValue.Flipped == bIsHorizontal ? v : -v);
                int nBaseP = AxisBaseScale.TransformToPixel(AxisBase.Flipped == bIsHorizontal ? -v : v);
                int nWidthBase =
                    (int)
                        (Math.Round(
                            Math.Abs(AxisBaseScale.TransformToContinuousPixel(v) - AxisBaseScale.TransformToContinuousPixel(-v))));
                int nWidthValue =
                    (int)
                        (Math.Round(
                            Math.Abs(AxisValueScale.TransformToContinuousPixel(v) - AxisValueScale.TransformToContinuousPixel(-v))));

                Rectangle r;
                // With a horizontal base axis the base axis supplies x and width. Otherwise the
                // two axes trade places.
                if (!bIsHorizontal)
                    r = new Rectangle(nBaseP, nValueP, nWidthBase, nWidthValue);
                else
                    r = new Rectangle(nValueP, nBaseP, nWidthValue, nWidthBase);

                // draw normal background circles
                if (iFactor != 5)
                {
                    // Index 0 (factor 1.0) is always drawn, using the heavier CirclePen. Indices 1
                    // to 4 are drawn only when showAllCircles is set, and empty rectangles are
                    // skipped.
                    var bDraw100 = iFactor == 0;
                    if (bShowAllCircles || bDraw100) // don't draw all circles unless allowed to, always draw 100%
                    {
                        if (r.Width > 0 && r.Height > 0)
                            gfx.DrawEllipse((bDraw100) ? CirclePen : BackgroundCirclePen, r);
                    }
                }
                else
                {
                    // draw arrow indicating orbit direction
                    ArrowPainter.PaintArrow(gfx, direction, r, BackgroundCirclePen);
                }

                // The housing lines are drawn whether or not the 1.25 circle itself is shown.
                if (iFactor == 4)
                {
                    // The lines pass through the pixel position of the data origin.
                    int x = AxisBaseScale.TransformToPixel(0);
                    int y = AxisValueScale.TransformToPixel(0);

                    // draw housing
                    for (int iLine = 0; iLine < 6; iLine++)
                    {
                        // Draws six lines at 0°, 30°, …, 150°. Each runs from the origin minus to
                        // the origin plus (nWidthBase·cos, nWidthValue·sin), which is a full
                        // housing diameter on each side. Example: at 0° the line runs horizontally
                        // from x - nWidthBase to x + nWidthBase.
                        double angle = Math.PI * iLine * 30.0 / 180.0;
                        int xHalf = (int)(nWidthBase * Math.Cos(angle));
                        int yHalf = (int)(nWidthValue * Math.Sin(angle));
                        int xa = xHalf + x;
                        int ya = yHalf + y;
                        int xb = -xHalf + x;
                        int yb = -yHalf + y;
                        if (!bIsHorizontal)
                            gfx.DrawLine(BackgroundCirclePen, new Point(xa, ya), new Point(xb, yb));
                        else
                            gfx.DrawLine(BackgroundCirclePen, new Point(ya, xa), new Point(yb, xb));
                    }
                }
            }
        }

        private void PaintOrbit(Graphics gfx, OrbitPaintInfo info, int originalzIndex)
        {
            double[] XVals = info.XValues;
            double[] YVals = info.YValues;
            // Nothing is drawn for an empty orbit or for X/Y arrays of different lengths.
            if ((XVals.Length == 0) || (XVals.Length != YVals.Length))
                return;
            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;
            PointF[] points;

            // With the keyphasor shown, the last sample is left out and the line stays open.
            // Otherwise the first sample is repeated at the end to close the loop. Example: 4
            // samples give indices 0, 1, 2 or 0, 1, 2, 3, 0.
            if (ShowKeyphasor)
            {
                // A single sample gives an empty array here, and the length check below then skips
                // drawing.
                points = new PointF[XVals.Length - 1];
                for (int iVal = 0; iVal < XVals.Length - 1; iVal++)
                {
                    int x = AxisBaseScale.TransformToPixel(XVals[iVal]);
                    int y = AxisValueScale.TransformToPixel(YVals[iVal]);
                    points[iVal] = bIsHorizontal ? new PointF(y, x) : new PointF((float)x, (float)y);
                }
            }
            else
            {
                points = new PointF[XVals.Length + 1];
                for (int iVal = 0; iVal < XVals.Length + 1; iVal++)
                {
                    // The modulo wraps the extra index n back to sample 0.
                    int x = AxisBaseScale.TransformToPixel(XVals[iVal % XVals.Length]);
                    int y = AxisValueScale.TransformToPixel(YVals[iVal % YVals.Length]);
                    points[iVal] = bIsHorizontal ? new PointF((float)y, (float)x) : new PointF((float)x, (float)y);
                }
            }

            if (points.Length != 0)
                gfx.DrawLines(GetMainPen(originalzIndex), points);
        }

        private void PaintCenterline(Graphics gfx, LinkedList<CurveData> list)
        {
            if (list.Count == 0)
                return;

            bool bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            // paint Centerline
            PointF[] points = new PointF[list.Count];
            int iPoint = 0;
            foreach (CurveData cd in list)
            {
                // Each buffered CurveData's result is read as an InspectraOrbitResult, and its
                // CenterX/CenterY becomes one point, in buffer order.
                int x = AxisBaseScale.TransformToPixel((cd.Result as InspectraOrbitResult).CenterX);
                int y = AxisValueScale.TransformToPixel((cd.Result as InspectraOrbitResult).CenterY);
                points[iPoint] = bIsHorizontal ? new PointF(y, x) : new PointF((float)x, (float)y);
                iPoint++;
            }

            // A polyline needs two points. With a single point, only the marker below is drawn.
            if (points.Length > 1)
                gfx.DrawLines(CenterlinePen, points);

            // mark the latest point of the Centerline
            int px = CenterlinePenWidth + 1;

            // The last point in the buffer gets a dot of diameter 2·(pen width + 1), centered on
            // it, in the inverted centerline color. For example, pen width 2 gives a 6×6 dot.
            Point p = new Point((int)points[points.Length - 1].X, (int)points[points.Length - 1].Y);
            p.Offset(-px, -px);
            gfx.FillEllipse(CenterlineInvertedBrush, new Rectangle(p, new Size(2 * px, 2 * px)));
        }

        private void PaintKeyphasor(Graphics gfx, OrbitPaintInfo info)
        {
            if (info.XValues.Length != info.YValues.Length)
                return;
            // Both checks leave the plane without a keyphasor dot instead of indexing past an
            // array.
            if (info.XValues.Length == 0)
                return;

            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            // pixel distance to draw = KeyphasorWidth / 2
            int px = (int)Math.Ceiling(KeyphasorPenWidth / 2.0);

            // The dot marks sample 0 with diameter 2·ceil(pen width / 2). For example, width 5
            // gives px 3 and a 6×6 dot centered on the sample.
            int x = AxisBaseScale.TransformToPixel(info.XValues[0]);
            int y = AxisValueScale.TransformToPixel(info.YValues[0]);
            var p = bIsHorizontal ? new Point(y, x) : new Point(x, y);
            p.Offset(-px, -px);
            gfx.FillEllipse(KeyphasorBrush, new Rectangle(p, new Size(2 * px, 2 * px)));
        }

        private void PaintSpeedSteps(Graphics gfx, List<SpeedStepPoint> points)
        {
            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            // pixel distance to draw = SpeedStepWidth / 2
            int nDist = (int)Math.Ceiling(SpeedStepPenWidth / 2.0);

            for (int i = 0; i < points.Count; i++)
            {
                var speedStepPoint = points[i];
                // Speed steps missing either neighbouring result are skipped.
                if (speedStepPoint.LowerResult != null && speedStepPoint.UpperResult != null)
                {
                    // interpolate between center bits
                    double fraction = speedStepPoint.Fraction;
                    double x1 = speedStepPoint.LowerResult.CenterX;
                    double y1 = speedStepPoint.LowerResult.CenterY;
                    double x2 = speedStepPoint.UpperResult.CenterX;
                    double y2 = speedStepPoint.UpperResult.CenterY;
                    // Linear interpolation between the two centers: fraction 0 gives the lower
                    // result and 1 gives the upper. For example, fraction 0.25 between x1 = 0 and
                    // x2 = 4 gives 1.
                    var xInterpolated = (float)(fraction * x2 + (1.0 - fraction) * x1);
                    var yInterpolated = (float)(fraction * y2 + (1.0 - fraction) * y1);

                    int xPixel = AxisBaseScale.TransformToPixel(xInterpolated);
                    int yPixel = AxisValueScale.TransformToPixel(yInterpolated);
                    var p = bIsHorizontal ? new Point(yPixel, xPixel) : new Point(xPixel, yPixel);
                    // Shifting up-left by nDist centers the square bounding box on the
                    // interpolated point.
                    p.Offset(-nDist, -nDist);
                    gfx.FillEllipse(SpeedStepBrush, new Rectangle(p, new Size(2 * nDist, 2 * nDist)));
                }
            }
        }

        private void PaintSpeedLabels(Graphics gfx, List<SpeedStepPoint> points)
        {
            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            // pixel distance to draw = SpeedStepWidth / 2
            int nDist = (int)Math.Ceiling(SpeedStepPenWidth / 2.0);
            // One font is created per call, shared by all labels and disposed after the loop.
            System.Drawing.Font font = new System.Drawing.Font("Arial", 10);

            for (int i = 0; i < points.Count; i++)
            {
                var speedStepPoint = points[i];
                if (speedStepPoint.LowerResult != null && speedStepPoint.UpperResult != null)
                {
                    // interpolate between center bits
                    double fraction = speedStepPoint.Fraction;
                    double x1 = speedStepPoint.LowerResult.CenterX;
                    double y1 = speedStepPoint.LowerResult.CenterY;
                    double x2 = speedStepPoint.UpperResult.CenterX;
                    double y2 = speedStepPoint.UpperResult.CenterY;
                    var xInterpolated = (float)(fraction * x2 + (1.0 - fraction) * x1);
                    var yInterpolated = (float)(fraction * y2 + (1.0 - fraction) * y1);

                    int xPixel = AxisBaseScale.TransformToPixel(xInterpolated);
                    int yPixel = AxisValueScale.TransformToPixel(yInterpolated);
                    // The label anchor sits 6 px to the right of the marker on screen, then is
                    // shifted up-left by nDist like the dot.
                    var p = bIsHorizontal ? new Point(yPixel + 6, xPixel) : new Point(xPixel + 6, yPixel);

                    p.Offset(-nDist, -nDist);
                    // The speed is shown with two decimals in the current culture. For example,
                    // 1500 becomes 1500.00 followed by RPM.
                    string label = speedStepPoint.Speed.ToString("f2") +" RPM";

                    gfx.DrawString(label, font, SpeedStepBrush, p);

                }
            }
            font.Dispose();
        }

        private void PaintSensors(Graphics gfx, OrbitPaintInfo info)
        {
            // Sensor distances are multiples of the clearance radius. The X and Y lines share one
            // range, and the keyphasor uses its own.
            double radius = info.Diameter / 2.0;

            // draw X+
            double srange = sensorXYKFactorStart * radius;
            double erange = sensorXYFactorEnd * radius;
            // X is drawn at its own angle, while Y and the keyphasor get 90° added. The keyphasor
            // line starts on the orbit circle and is drawn as a tick without text.
            PaintSensor(gfx, info.AngleX, srange, erange, false, "X");

            // draw Y+
            PaintSensor(gfx, info.AngleY + 90.0, srange, erange, false, "Y");

            // Keyphasor
            double erange2 = sensorKFactorEnd * radius;
            PaintSensor(gfx, info.AngleKeyPhasor + 90.0, radius, erange2, true, "");
        }

        private void PaintSensor(Graphics gfx, double angle, double startRadius, double endRadius, bool bTick, string text)
        {
            // Converts degrees to radians and removes one full turn above 2π, so 450° becomes π/2.
            // Negative angles are kept as they are.
            angle = angle * Math.PI / 180.0;
            if (angle > 2 * Math.PI)
                angle -= 2 * Math.PI;
            double startx = Math.Cos(angle) * startRadius;
            double starty = Math.Sin(angle) * startRadius;
            // Start and end are computed in axis units along the ray and then mapped separately
            // through each axis scale.
            float xp0 = AxisBaseScale.TransformToPixel(startx);
            float yp0 = AxisValueScale.TransformToPixel(starty);

            double endx = Math.Cos(angle) * endRadius;
            double endy = Math.Sin(angle) * endRadius;
            float xp1 = AxisBaseScale.TransformToPixel(endx);
            float yp1 = AxisValueScale.TransformToPixel(endy);
            var p = SensorPen;
            // The width of the pen returned by SensorPen is changed only for this line and
            // restored after DrawLine, so the change doesn't remain on that pen object.
            float width = p.Width;
            if (bTick)
            {
                // For the tick, the pen width is twice the line's pixel length, clamped to 1…300,
                // so the short segment becomes a block wider than it is long. For example, a 5 px
                // line gets width 10.
                double dx = Math.Sqrt(Math.Pow(xp0 - xp1, 2) + Math.Pow(yp0 - yp1, 2));
                p.Width = (float)Math.Min(300, Math.Max(1, 2 * dx));
            }
            gfx.DrawLine(p, xp0, yp0, xp1, yp1);
            p.Width = width;

            if (! string.IsNullOrEmpty(text))
            {
                Font font = new Font("Arial", 15);
                SizeF size = gfx.MeasureString(text, font);
                RectangleF rect;
                // Places the label by the angle's range. From π/4 to 3π/4 it is centered 5 px
                // above the end point, from -π/4 to π/4 it sits 5 px to the right, and from 3π/4
                // to 5π/4 5 px to the left. Anything else is centered 5 px below. Example: AngleY
                // 0 becomes 90°, so the Y label goes above.
                if (angle >= (Math.PI / 4) && angle <= (3 * Math.PI / 4))
                    rect = new RectangleF(xp1 - size.Width / 2, yp1 - 5 - size.Height, size.Width, size.Height);
                else if (angle >= (-Math.PI / 4) && angle <= (Math.PI / 4))
                    rect = new RectangleF(xp1 + 5, yp1 - size.Height / 2, size.Width, size.Height);
                else if (angle >= (3 * Math.PI / 4) && angle <= (5 * Math.PI / 4))
                    rect = new RectangleF(xp1 - 5 - size.Width, yp1 - size.Height / 2, size.Width, size.Height);
                else
                    rect = new RectangleF(xp1 - size.Width / 2, yp1 + 5, size.Width, size.Height);
                gfx.DrawString(text, font, SensorBrush, rect);
                font.Dispose();
            }
        }

        /// <summary>
        /// These are the radius multiples used by PaintCircles, which relies on their positions.
        /// Index 0 is always drawn, index 4 also draws the housing lines, and index 5 is used only
        /// for the direction arrow.
        /// </summary>
        static float[] circleFactors = new float[]
        {
            1.0f, // mandatory
            0.75f,
            0.5f,
            0.25f,
            1.25f, // housing
            1.125f, // arrow
        };
    }
}
