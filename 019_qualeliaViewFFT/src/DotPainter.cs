/*
 * Turns curve data into small colored squares, one per dot shown, and paints them for the dot
 * curve style. Add computes the visible dots for the current axis scales, colors them by Y and X
 * zones or the main color, and appends the result to zData, which is trimmed so it never holds
 * more sets than the manager has planes once the new set is added. Both Paint overloads map a
 * plane index onto zData. Printing and translucent fills go through Graphics, while the screen
 * path uses native GDI with a null brush unless the fill is opaque.
 */
extern alias qualeliaBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    class DotPainter : GraphPainter
    {
        /// <summary>
        /// Half the side of each dot square: a dot at pixel (x, y) becomes the rectangle from x-2,
        /// y-2 to x+2, y+2.
        /// </summary>
        private const int dotRadius = 2;   // pixels
        /// <summary>
        /// Horizontal pixel tolerance: in CalcVisibleDots, a bin within this many pixels of the
        /// current run's first dot, and near its value, is merged into that dot.
        /// </summary>
        private const int dotCohesion = 2; // pixels
        /// <summary>
        /// One ColorRectSet per Add call, oldest first; Paint indexes it relative to the manager's
        /// plane count.
        /// </summary>
        private List<ColorRectSet> zData;
        /// <summary>
        /// Selects the Add path: when true, x comes from ScatterSlaveCurveData markers instead of
        /// evenly spaced bins.
        /// </summary>
        private bool scatterMode;

        public DotPainter(IGraphManager manager, ICurve curve)
            : base(manager, curve)
        {
            zData = new List<ColorRectSet>();
        }

        public override bool MatchesCurveStyle(CurveStyle curveStyle)
        {
            return curveStyle == CurveStyle.Dots;
        }
        public bool ScatterMode
        {
            get { return scatterMode; }
            set { scatterMode = value; }
        }

        /// <summary>
        /// Calculates the pixels of all relevant data points with the current scaling
        /// Calculates all values without looking whether all are shown.
        /// </summary>
        /// <param name="iMin">first base coordinates</param>
        /// <param name="iMax">last base coordinates</param>
        /// <param name="deltaFreq">distances of frequencies</param>
        /// <param name="bAxis"></param>
        /// <returns></returns>
        private int[] CalcDotPixels(int iMin, int iMax, double deltaFreq, AxisBase bAxis)
        {

            // Holds one entry per bin from iMin to iMax inclusive; for example, MinBaseValue 0,
            // deltaFreq 0.5 and iMin 4 give base values 2.0, 2.5 and so on.
            double[] dotCoords = new double[iMax - iMin + 1];
            // calculate all frequencies
            double freq = MinBaseValue + iMin * deltaFreq;
            for (int ii = 0; ii < dotCoords.Length; ii++)
            {
                // Accumulating by addition rather than multiplying each index keeps one pass, so
                // element k equals MinBaseValue + (iMin + k) * deltaFreq up to rounding.
                dotCoords[ii] = freq;
                freq += deltaFreq;
            }
            // transform the frequencies to pixels
            return bAxis.CurrentScale.TransformToPixel(dotCoords);
        }

        // Dots that lie in close proximity to each other should be discarded.
        private List<PointBin> CalcVisibleDots(int[] binPixels, int iMin, int iMax, double[] values, double deltaFreq, AxisBase bAxis, AxisValue vAxis)
        {
            ScaleDouble vScale = vAxis.CurrentScale;
            // Capacity is only a hint: at most one dot per pixel or per bin, whichever is smaller.
            List<PointBin> results = new List<PointBin>(Math.Min(bAxis.Control.PixelRange, binPixels.Length));
            if (binPixels.Length == 0) return results;

            // yPixelDist is the value span of two vertical pixels; a scale from 0 to 100 over 200
            // pixels gives 2 * 100 / 200 = 1.0. Math.Max guards against a zero pixel range.
            double minValue = vScale.Min, yPixelDist = (vScale.Max - minValue) * 2.0 / Math.Max(1, vAxis.Control.PixelRange);

            // dotStart and yRef describe the first bin of the current run; later bins are compared
            // against it, not against their neighbor, so a slow drift still starts a new dot once
            // it moves more than dotCohesion pixels or yPixelDist from the start.
            int dotStart = binPixels[0];
            double yRef = values[iMin];

            double firstFreq = MinBaseValue + iMin * deltaFreq;

            // ii indexes the data while ibp indexes binPixels, which starts at iMin, so
            // binPixels[ibp] always belongs to values[ii].
            int ii = iMin + 1;
            int ibp = 1;
            while (ii <= iMax)
            {
                //Check if the value is close to the previous, if not put the previous into the visibleDots list
                if (binPixels[ibp] < dotStart - dotCohesion || binPixels[ibp] > dotStart + dotCohesion ||
                        values[ii] < yRef - yPixelDist || values[ii] > yRef + yPixelDist)
                {
                    // The run's representative is emitted only when a bin leaves its tolerance
                    // window, and that bin then starts a new run.
                    results.Add(new PointBin(firstFreq, yRef, dotStart, vScale.TransformToPixel(yRef)));
                    dotStart = binPixels[ibp];
                    firstFreq = MinBaseValue + ii * deltaFreq;
                    yRef = values[ii];
                }
                ii++; ibp++;
            }
            // Add the final dot to the list.
            if (!double.IsNaN(yRef))
                results.Add(new PointBin(firstFreq, yRef, dotStart, vScale.TransformToPixel(yRef)));
            // The result is ordered by ascending x, which ApplyZonesX depends on.
            return results;
        }

        /// <summary>
        /// Scatter variant: no merging, just keeps points whose x and y lie within the current base
        /// and value scale limits, inclusive, and transforms each to pixels.
        /// </summary>
        private List<PointBin> CalcVisibleDots(double[] xValues, double[] yValues, AxisBase bAxis, AxisValue vAxis)
        {

            int capacity = Math.Min(bAxis.Control.PixelRange, xValues.Length);
            ScaleDouble vScale = vAxis.CurrentScale, bScale = bAxis.CurrentScale;
            List<PointBin> results = new List<PointBin>(capacity);

            double min_x = bScale.Min, max_x = bScale.Max; 
            double min_y = vScale.Min, max_y = vScale.Max; 

            for (int ii = 0; ii < xValues.Length; ii++)
            {
                if (xValues[ii] < min_x) continue;
                if (xValues[ii] > max_x) continue;
                if (yValues[ii] < min_y) continue;
                if (yValues[ii] > max_y) continue;

                results.Add(new PointBin(xValues[ii], yValues[ii], bScale.TransformToPixel(xValues[ii]), vScale.TransformToPixel(yValues[ii])));
            }
            return results;
        }

        /// <summary>
        /// Draws every dot in the curve's main color; used when no zones are visible and always in
        /// scatter mode.
        /// </summary>
        private void ApplyNoZones(List<PointBin> visibleDots, ColorRectSet colRectSet)
        {
            Color mainColor = GetMainColor();
            foreach (PointBin p in visibleDots)
            {
                colRectSet.Add(p.pxX - dotRadius, p.pxY - dotRadius, p.pxX + dotRadius, p.pxY + dotRadius, mainColor);
            }
        }

        /// <summary>
        /// For each dot, fetches the zone segment covering its x and walks the zone entries from
        /// the last down, taking the first one whose min is at or below the dot's y. A dot below
        /// every entry's min gets no rectangle here and is left to ApplyZonesX.
        /// </summary>
        private void ApplyZonesY(List<PointBin> visibleDots, ColorRectSet colRectSet)
        {
            foreach (PointBin p in visibleDots)
            {
                int zoneToUse = -1;
                ZoneDataSegment segment = GetZoneDataSegment(p.x);
                for (int ii = segment.ZoneDataArray.Length - 1; ii >= 0; ii--)
                {
                    if (p.y >= segment.ZoneDataArray[ii].min)
                    {
                        zoneToUse = ii;
                        break;
                    }
                }
                if (zoneToUse != -1)
                    colRectSet.Add(p.pxX - dotRadius, p.pxY - dotRadius, p.pxX + dotRadius, p.pxY + dotRadius, segment.ZoneDataArray[zoneToUse].color);
            }
        }

        /// <summary>
        /// Walks the x-sorted dots once alongside visibleZonesX, which it treats as ordered by min.
        /// Dots before a zone's min get the main color, dots from min up to but excluding max get
        /// that zone's color, and dots after the last zone get the main color. In every phase, only
        /// dots with y below the first zone entry's min of their segment are drawn, so they do not
        /// overlap the Y-zone coloring.
        /// </summary>
        private void ApplyZonesX(List<PointBin> visibleDots, ColorRectSet colRectSet)
        {
            Color mainColor = GetMainColor();
            int dotIndex = 0;
            ZoneDataSegment segment = null;
            double minValue = double.MaxValue;

            for (int iZone = 0; iZone < visibleZonesX.Count; iZone++)
            {
                while (dotIndex < visibleDots.Count && visibleDots[dotIndex].x < visibleZonesX[iZone].min)
                {
                    //
                    // DOT
                    //

                    PointBin p = visibleDots[dotIndex];

                    // The segment is cached and only refetched once a dot passes its
                    // MaxXDimension. An empty zone array yields double.MaxValue, so every dot in
                    // that segment is drawn.
                    if (segment == null || visibleDots[dotIndex].x > segment.MaxXDimension)
                    {
                        segment = GetZoneDataSegment(visibleDots[dotIndex].x);
                        minValue = segment.ZoneDataArray.Length > 0 ? segment.ZoneDataArray[0].min : double.MaxValue;
                    }

                    if (p.y < minValue)
                        colRectSet.Add(p.pxX - dotRadius, p.pxY - dotRadius, p.pxX + dotRadius, p.pxY + dotRadius, mainColor);
                    dotIndex++;
                }

                // inside zone
                Color zoneColor = visibleZonesX[iZone].color;
                while (dotIndex < visibleDots.Count && visibleDots[dotIndex].x < visibleZonesX[iZone].max)
                {
                    //
                    // DOT
                    //

                    PointBin p = visibleDots[dotIndex];

                    if (segment == null || visibleDots[dotIndex].x > segment.MaxXDimension)
                    {
                        segment = GetZoneDataSegment(visibleDots[dotIndex].x);
                        minValue = segment.ZoneDataArray.Length > 0 ? segment.ZoneDataArray[0].min : double.MaxValue;
                    }

                    if (p.y < minValue)
                        colRectSet.Add(p.pxX - dotRadius, p.pxY - dotRadius, p.pxX + dotRadius, p.pxY + dotRadius, zoneColor);

                    dotIndex++;

                }
            }
            // Remaining dots lie beyond the last X zone.
            while (dotIndex < visibleDots.Count)
            {
                //
                // DOT
                //

                PointBin p = visibleDots[dotIndex];

                if (segment == null || visibleDots[dotIndex].x > segment.MaxXDimension)
                {
                    segment = GetZoneDataSegment(visibleDots[dotIndex].x);
                    minValue = segment.ZoneDataArray.Length > 0 ? segment.ZoneDataArray[0].min : double.MaxValue;
                }

                if (p.y < minValue)
                    colRectSet.Add(p.pxX - dotRadius, p.pxY - dotRadius, p.pxX + dotRadius, p.pxY + dotRadius, mainColor);
                dotIndex++;
            }

        }

        public override void Add(ICurveData curveData, bool showInspectraXZones)
        {
            base.Add(curveData, showInspectraXZones);

            // Drops the oldest sets so that, after this call appends one, the count equals the
            // plane count. For example, with 3 planes and 5 sets, 3 are removed and the new one
            // makes 3.
            if (zData.Count >= manager.GetPlaneCount()) zData.RemoveRange(0, (zData.Count - manager.GetPlaneCount() + 1));

            ColorRectSet colRectSet = null;
            AxisBase bAxis = manager.GetBaseAxis();
            AxisValue vAxis = manager.GetValueAxis(curve);
            if (!scatterMode)
            {
                double deltaFreq = curveData.GetDeltaBase();
                // the maximal frequency shown on the screen
                int iMin = (int)Math.Max(0, (bAxis.CurrentScale.Min - MinBaseValue) / deltaFreq);
                int iMax = (int)Math.Min(GetDataLength(curveData) - 1, (bAxis.CurrentScale.Max - MinBaseValue) / deltaFreq);

                // The view lies completely outside the data, so an empty set is stored; this keeps
                // zData aligned with the planes.
                if (iMin > iMax)
                {
                    colRectSet = new ColorRectSet(0, manager.GetBaseAlign());
                }
                else
                {
                    // calculate the pixels for all relevant values
                    int[] pixelsOfBins = CalcDotPixels(iMin, iMax, deltaFreq, bAxis);
                    List<PointBin> visibleDots = CalcVisibleDots(pixelsOfBins, iMin, iMax, GetData(curveData), deltaFreq, bAxis, vAxis);
                    // visibleDots.Count / 4 is only an initial size for the set.
                    colRectSet = new ColorRectSet(visibleDots.Count / 4, manager.GetBaseAlign());
                    if (visibleZoneDataSegmentsY.Count == 0 && visibleZonesX.Count == 0)
                    {
                        ApplyNoZones(visibleDots, colRectSet);
                    }
                    else
                    {
                        // The Y pass colors dots at or above a zone minimum. The X pass then
                        // always runs, covering the dots below it.
                        if (visibleZoneDataSegmentsY.Count > 0)
                        {
                            ApplyZonesY(visibleDots, colRectSet);
                        }
                        ApplyZonesX(visibleDots, colRectSet);
                    }
                }
            }
            else
            {
                ScatterSlaveCurveData ssdCurveData = curveData as ScatterSlaveCurveData;
                // Any other data type leaves colRectSet null, so nothing is appended for this
                // call.
                if (ssdCurveData != null)
                {
                    double[] values = GetData(ssdCurveData);
                    double[] xValues = new double[values.Length];
                    for (int ii = 0; ii < values.Length; ii++)
                    {

                        // Each sample's x position comes from the marker value with the same
                        // index.
                        xValues[ii] = ssdCurveData.GetValueOfTheMarker(ii);
                    }
                    List<PointBin> visibleDots = CalcVisibleDots(xValues, values, bAxis, vAxis);
                    colRectSet = new ColorRectSet(visibleDots.Count / 4, manager.GetBaseAlign());
                    ApplyNoZones(visibleDots, colRectSet);
                }

            }
            if (colRectSet != null)
            {
                // Finalizes the rectangles using the transparency and printing flags before the
                // set becomes visible to Paint.
                colRectSet.FinishAdd(curve.GetRealFillStyle() == FillStyle.Trans, manager.GetPrinting());
                zData.Add(colRectSet);
            }
        }

        /// <summary>
        /// Discards the newest set, undoing the last Add.
        /// </summary>
        protected override void RemoveLast()
        {
            if (zData.Count > 0)
            {
                zData.RemoveAt(zData.Count - 1);
            }
        }

        /// <summary>
        /// Graphics-based drawing. For each color group, it optionally outlines the rectangles with
        /// a normal pen or a width-3 pen, then fills them unless the fill style is None or the
        /// brush is suppressed. Fading uses the caller's plane index, not the shifted zData index.
        /// </summary>
        private void PaintPlus(Graphics gfx, ColorRectSet colRectSet, bool drawFrame, bool thicker, bool suppressBrush, int originalzIndex)
        {
            Pen pen = null;
            Brush brush = null;
            for (int ii = 0; ii < colRectSet.Count; ii++)
            {
                Color col = colRectSet.GetColor(ii);
                col = DoFading(col, originalzIndex);

                Rectangle[] rects = colRectSet.GetRectangles(ii);
                if (drawFrame)
                {
                    if (!thicker) pen = manager.ResourceManager.ManagedPen(col);
                    else pen = manager.ResourceManager.ManagedSpecialPen(col, 3, false);
                    gfx.DrawRectangles(pen, rects);
                }
                if (curve.GetRealFillStyle() != FillStyle.None && !suppressBrush)
                {
                    brush = manager.ResourceManager.ManagedBrush(col, curve.GetRealFillStyle() == FillStyle.Trans);
                    gfx.FillRectangles(brush, rects);
                }

            }
        }

        /// <summary>
        /// Native GDI drawing. The first color group selects the pen and brush and saves the
        /// previous objects, later groups only swap them, and the saved objects are restored at the
        /// end. nullBrush or suppressBrush selects the stock null object instead of a color brush,
        /// so only outlines appear.
        /// </summary>
        private void PaintGdi(IntPtr hdc, ColorRectSet colRectSet, bool nullBrush, bool thicker, bool suppressBrush, int originalzIndex)
        {
            if (colRectSet.Count > 0)
            {
                IntPtr nullPen = Gdi32.GetStockObject((int)GdiObject.NullBrush);

                Color col = colRectSet.GetColor(0);
                col = DoFading(col, originalzIndex);

                RECT[] recsArr = colRectSet.GetRects(0);
                IntPtr oldPen;
                if (!thicker) oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(col));
                else oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(col));
                IntPtr oldBrush = Gdi32.SelectObject(hdc, ((nullBrush || suppressBrush) ? nullPen : manager.ResourceManager.NativeBrush(col)));
                // The empty check is needed because taking the address of element 0 of an empty
                // array throws. fixed pins the array while the native call reads it.
                if (recsArr.Length > 0) unsafe
                    {
                        fixed (RECT* rects = &recsArr[0])
                        {
                            qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rects, recsArr.Length);
                        }
                    }

                for (int ii = 1; ii < colRectSet.Count; ii++)
                {
                    col = colRectSet.GetColor(ii);
                    col = DoFading(col, originalzIndex);
                    recsArr = colRectSet.GetRects(ii);
                    if (!thicker) Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(col));
                    else Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(col));
                    Gdi32.SelectObject(hdc, ((nullBrush || suppressBrush) ? nullPen : manager.ResourceManager.NativeBrush(col)));
                    if (recsArr.Length > 0) unsafe
                        {
                            fixed (RECT* rects = &recsArr[0])
                            {
                                qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rects, recsArr.Length);
                            }
                        }
                }

                Gdi32.SelectObject(hdc, oldBrush);
                Gdi32.SelectObject(hdc, oldPen);
                Gdi32.DeleteObject(nullPen);
            }
        }

        public override void Paint(Graphics gfx, int zIndex, bool thicker, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            // Shifts the plane index so the last plane maps to the newest set. With 4 planes and 2
            // sets, planes 0 and 1 become -2 and -1 and are skipped.
            zIndex += zData.Count - manager.GetPlaneCount();
            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {

                ColorRectSet colRectSet = zData[zIndex];
                // When printing, outlines and fills go through Graphics. On screen this overload
                // only handles translucent fills, without outlines, because the hdc overload draws
                // the outlines.
                if (manager.GetPrinting())
                {
                    PaintPlus(gfx, colRectSet, true, thicker, suppressBrush, originalzIndex);
                }
                else
                {
                    if (curve.GetRealFillStyle() == FillStyle.Trans)
                    {
                        PaintPlus(gfx, colRectSet, false, thicker, suppressBrush, originalzIndex);
                    }
                }
            }
        }

        public override void Paint(IntPtr hdc, int zIndex, bool thicker, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            zIndex += zData.Count - manager.GetPlaneCount();
            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {
                ColorRectSet colRect = zData[zIndex];
                // This path is for the screen only. Every fill style except Opaque is drawn here
                // with a null brush, leaving translucent fills to the Graphics overload.
                if (!manager.GetPrinting())
                {
                    PaintGdi(hdc, colRect, curve.GetRealFillStyle() != FillStyle.Opaque, thicker, suppressBrush, originalzIndex);
                }
            }
        }

        public override CurveStyle CurveStyle
        {
            get { return CurveStyle.Dots; }
        }


        public override void Clear()
        {
            zData.Clear();
        }
    }

    /// <summary>
    /// Groups PointBins together with a Y zone index and a segment index; the bin list is created
    /// with the given capacity.
    /// </summary>
    class CurveZoneChunk
    {
        public int iZoneY;
        public List<PointBin> bins;
        public int iSegment;

        public CurveZoneChunk(int iZoneY, int iSegment, int capacity)
        {
            this.iZoneY = iZoneY;
            this.iSegment = iSegment;
            bins = new List<PointBin>(capacity);
        }
    }
}
