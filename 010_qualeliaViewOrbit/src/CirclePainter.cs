/*
 * Keeps the cycle results of the newest planes and draws each one as a polar line around the data
 * origin, using each resampled value's distance from the main axis's center value as the radius.
 * Add appends a CirclePaintInfo and drops the oldest entries, so that no more than PlaneCount are
 * kept. Paint maps a plane's z-index onto that list, with the newest entry on the top plane, where
 * optional min/max circles are drawn before the curve. Pixels come from the base and value axis
 * scales, and x and y are swapped when the base axis is vertical.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Data;
using qualelia.Logging;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Paints a lines for circles
    /// </summary>
    class CirclePainter : Painter
    {
        #region Fields

        protected List<CirclePaintInfo> paintInfos;

        #endregion Fields


        #region Constructor

        public CirclePainter(Manager manager, ItemCurve curve)
            :
            base(manager, curve)
        {
            paintInfos = new List<CirclePaintInfo>();
        }

        public static CirclePainter Create(Manager manager, ItemCurve curve)
        {
            return new CirclePainter(manager, curve);
        }

        public bool ShowMinMax => manager.AcManager.MainAxis.ShowMinMax;

        #endregion Constructor

        public override void Add(CurveData curveData)
        {
            if (manager.LayoutManager.PlaneCount > 0)
            {
                // Trims to PlaneCount - 1 entries before adding, so the list never exceeds
                // PlaneCount. With a PlaneCount of 0 or less, nothing is trimmed.
                while (paintInfos.Count >= manager.LayoutManager.PlaneCount)
                    paintInfos.RemoveAt(0);
            }
            paintInfos.Add(CirclePaintInfo.Create(curveData));
        }

        public override void Clear()
        {
            paintInfos.Clear();
        }

        public override void Paint(Graphics gfx, int zIndex)
        {
            int originalzIndex = zIndex;
            // Aligns the newest entry with the top plane. Example: PlaneCount 5 with 3 stored
            // infos gives an offset of -2, so z-indices 0 and 1 draw nothing and z-index 4 draws
            // paintInfos[2].
            zIndex += paintInfos.Count - manager.LayoutManager.PlaneCount;
            if (curve.IsActive() && zIndex >= 0 && zIndex < paintInfos.Count)
            {
                try
                {
                    Paint(gfx, paintInfos[zIndex], originalzIndex);
                }
                catch (OverflowException)
                {
                    qualeliaLogger.Log(Level.Debug, "Orbit view: Painter.Paint -> OverflowException");
                }
            }
        }

        private void Paint(Graphics gfx, CirclePaintInfo info, int originalzIndex)
        {
            if (AxisValue == null || AxisBase == null) return;
            try
            {
                if (ShowOrbitOrCircle)
                {
                    // Only the top plane (z-index PlaneCount - 1) draws the min/max circles, so
                    // they appear once per repaint and underneath that plane's curve.
                    var bIsLast = manager.LayoutManager.PlaneCount - 1 == originalzIndex;
                    if (ShowMinMax && bIsLast)
                        PaintInnerOuterCircle(gfx);

                    PaintValues(gfx, info, originalzIndex);
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Exception during painting in the Circle View: {0}", ex);
            }
        }

        private void PaintInnerOuterCircle(Graphics gfx)
        {
            // Both radii are measured from the center value. The inner (min) circle is filled
            // white, and the outer one is only outlined.
            PaintCircle(gfx, manager.AcManager.MainAxis.MinCircleValueToUse - manager.AcManager.MainAxis.CenterValueToUse,
                true);
            PaintCircle(gfx, manager.AcManager.MainAxis.MaxCircleValueToUse - manager.AcManager.MainAxis.CenterValueToUse,
                false);
        }

        private void PaintCircle(Graphics gfx, double v, bool bFill)
        {
            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            // A zero or negative radius draws nothing, for example a max at or below the center
            // value.
            if (v > 0)
            {

                // The corner takes +v or -v on each axis depending on whether that axis is flipped
                // and on the orientation. The sizes are the rounded, unrounded-pixel distance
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
                // For a vertical base axis, the value axis supplies x and width, and the base axis
                // supplies y and height.
                if (manager.LayoutManager.BaseAlign == Alignment.Vertical)
                {
                    Rectangle r = new Rectangle(nValueP, nBaseP, nWidthValue, nWidthBase);
                    if (bFill)
                        gfx.FillEllipse(
                            manager.ResManager.ManagedBrush(Color.White, false), r);
                    gfx.DrawEllipse(CirclePen, r);
                }
                else
                {
                    Rectangle r = new Rectangle(nBaseP, nValueP, nWidthBase, nWidthValue);
                    if (bFill)
                        gfx.FillEllipse(
                            manager.ResManager.ManagedBrush(Color.White, false), r);
                    gfx.DrawEllipse(CirclePen, r);
                }
            }
        }

        private void PaintValues(Graphics gfx, CirclePaintInfo info, int originalzIndex)
        {
            var vals = info.ResampledValues;
            if (vals.Length == 0)
                return;
            PointF[] points = new PointF[vals.Length];

            // Samples are spread evenly over one full turn starting at 90°. Example: 4 values sit
            // at 90°, 180°, 270° and 360°, so the first lies on the positive value axis at radius
            // |v - center|.
            var circleStepAngle = 2 * Math.PI / vals.Length;

            var centervalue = manager.AcManager.MainAxis.CenterValueToUse;
            var bIsHorizontal = manager.LayoutManager.BaseAlign == Alignment.Vertical;

            for (var i = 0; i < vals.Length; i++)
            {
                var r = Math.Abs(vals[i] - centervalue);
                var angle = Math.PI / 2 + i * circleStepAngle;
                var xCircle = r * Math.Cos(angle);
                var yCircle = r * Math.Sin(angle);
                var xPixel = AxisBaseScale.TransformToPixel(xCircle);
                var yPixel = AxisValueScale.TransformToPixel(yCircle);
                // The base axis takes the cosine part and the value axis the sine part. The pair
                // is swapped when the base axis is vertical.
                points[i] = bIsHorizontal ? new PointF(yPixel, xPixel) : new PointF(xPixel, yPixel);
            }

            if (points.Length != 0)
                gfx.DrawLines(GetMainPen(originalzIndex), points);
        }

    }
}
