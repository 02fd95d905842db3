/*
 * Turns one curve's samples into filled polygons and band rectangles, keeps one set per plane and
 * paints them through either GDI+ or native GDI. Add clips the samples to the visible X range,
 * maps them to pixels and merges samples that share a pixel column, keeping the highest value.
 * With no visible Y zones the bins become a single polygon closed at the value axis minimum.
 * Otherwise the curve is cut where it crosses zone limits, and each piece is filled in its zone's
 * colour, with the zones below it filled as rectangles. zDataPoly and zDataRect grow and shrink
 * together, so one list index addresses both sets of the same plane.
 */
using qualelia.Client.View;
using qualelia.Data;
using qualelia.Utility;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    /// <summary>
    /// Each Add call appends one polygon set and one rectangle set, and the Paint overloads pick a
    /// stored set by plane index.
    /// </summary>
    internal class CurvePainter : Painter
    {
        /// <summary>
        /// Polygon sets in the order they were added, the newest last; Add keeps it the same length
        /// as zDataRect and trims it to PlaneCount entries.
        /// </summary>
        private List<ColorPolySet> zDataPoly;
        private List<ColorRectSet> zDataRect;

        public CurvePainter(Manager manager, ItemCurve curve)
          : base(manager, curve)
        {
            this.zDataPoly = new List<ColorPolySet>();
            this.zDataRect = new List<ColorRectSet>();
        }

        /// <summary>
        /// Maps the X positions of samples iMin..iMax (both inclusive) to pixels, so element 0 of
        /// the result belongs to sample iMin.
        /// </summary>
        private int[] CalcBinPixels(CurveData cData, AxisBase bAxis, int iMin, int iMax)
        {
            int length = iMax - iMin + 1;
            return bAxis.CurrentScale.TransformToPixel(cData.SignalRelativePosition, iMin, length);
        }

        /// <summary>
        /// Returns one bin per pixel column, in sample order; a bin keeps the x of the first sample
        /// in its column and the largest y of all samples there.
        /// </summary>
        private List<PointBin> CalcVisibleBins(
          int[] binPixels,
          int iMin,
          int iMax,
          AxisBase bAxis,
          AxisValue vAxis,
          CurveData cData)
        {
            List<PointBin> pointBinList = new List<PointBin>();
            ScaleDouble currentScale = vAxis.CurrentScale;
            PointBin pointBin;
            pointBin= new PointBin();
            if (binPixels.Length != 0)
            {
                // num1 is the pixel column of the previous sample and num2 the running y of the
                // current bin; int.MinValue makes the first sample open a new bin.
                int num1 = int.MinValue;
                double num2 = double.MinValue;
                for (int index1 = iMin; index1 <= iMax; ++index1)
                {
                    int index2 = index1 - iMin;
                    double num3 = cData.SignalRelativePosition[index1];
                    double num4 = cData.SignalsData[index1];
                    int binPixel = binPixels[index2];
                    int num5 = currentScale.TransformToPixel(num4);
                    // Example: samples at pixels 10, 10, 11 with values 3, 5, 2 give the bins (10,
                    // 5) and (11, 2).
                    if (index1 == 0 || binPixel != num1)
                    {
                        pointBin.x = num3;
                        pointBin.y = num4;
                        pointBin.pxX = binPixel;
                        pointBin.pxY = num5;
                        pointBinList.Add(pointBin);
                    }
                    else if (binPixel == num1)
                    {
                        // Same column: the y and its pixel become the larger of this value and the
                        // bin so far, and the changed bin is written back into the last slot of
                        // the list.
                        pointBin.y = Math.Max(num4, num2);
                        pointBin.pxY = currentScale.TransformToPixel(pointBin.y);
                        pointBinList[pointBinList.Count - 1] = pointBin;
                    }
                    num1 = binPixel;
                    num2 = pointBin.y;
                }
            }
            return pointBinList;
        }

        /// <summary>
        /// Single-colour fill: the polygon starts and closes at vAxisMinPx below the first and last
        /// bin, so the area under the curve is enclosed; an empty list adds nothing.
        /// </summary>
        private void ApplyNoZones(List<PointBin> bins, ColorPolySet colPolySet, int vAxisMinPx)
        {
            if (bins.Count == 0)
                return;
            Color color = this.GetColor(this.curve.ColorIndex);
            colPolySet.StartPoly(bins[0].pxX, vAxisMinPx, color);
            foreach (PointBin bin in bins)
                colPolySet.Add(bin.pxX, bin.pxY);
            colPolySet.ClosePoly(bins[bins.Count - 1].pxX, vAxisMinPx);
        }

        /// <summary>
        /// Searches from the top zone down and returns the first zone whose Limit is strictly below
        /// b.y, so it relies on zones being sorted by rising Limit. Example with limits 0, 10, 20:
        /// y 15 gives 1, y 25 gives 2, y 10 gives 0, and y -5 falls through to 0.
        /// </summary>
        private int CalcZoneIndex(PointBin b)
        {
            for (int index = this.visibleZonesY.Count - 1; index >= 0; --index)
            {
                if (b.y > this.visibleZonesY[index].Limit)
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// Linear interpolation between two bins: finds the x where the segment reaches value y,
        /// and the pixel x where it reaches pixel row pxY.
        /// </summary>
        private PointBin CalcOverlapBin(PointBin binX1, PointBin binX2, double y, int pxY)
        {
            double x = binX1.x + (y - binX1.y) * (binX2.x - binX1.x) / (binX2.y - binX1.y);
            // Integer arithmetic that truncates, with a divisor of 1 when both pixel rows are
            // equal. Example: bins at pixels (100, 200) and (110, 100) with pxY 150 give 100 +
            // (-50 * 10) / -100 = 105.
            int pxX = binX1.pxX + (pxY - binX1.pxY) * (binX2.pxX - binX1.pxX) / (binX2.pxY == binX1.pxY ? 1 : binX2.pxY - binX1.pxY);
            return new PointBin(x, y, pxX, pxY);
        }

        /// <summary>
        /// Splits the bins into runs that each stay inside one zone. Where a segment crosses one or
        /// more zone limits, a crossing point is interpolated for each limit; that point ends the
        /// current chunk and starts the next one, so neighbouring polygons share an edge.
        /// </summary>
        private List<CurveZoneChunk> CalcCurveChunks(List<PointBin> bins)
        {
            List<CurveZoneChunk> curveZoneChunkList = new List<CurveZoneChunk>();
            if (bins.Count == 0)
                return curveZoneChunkList;
            // Only a capacity hint for the chunk bin lists, at least 8 or one sixty-fourth of the
            // bins.
            int num1 = Math.Max(8, bins.Count / 64);
            PointBin b1 = bins[0];
            PointBin b2;
            PointBin point;
            int px;
            double limit;
            int idx;
            int zoneIndex = this.CalcZoneIndex(b1);
            CurveZoneChunk curveZoneChunk = new CurveZoneChunk(zoneIndex, num1);
            curveZoneChunk.bins.Add(b1);
            for (int index = 1; index < bins.Count; ++index)
            {
                b2 = bins[index];
                idx = this.CalcZoneIndex(b2);
                if (zoneIndex != idx)
                {
                    // Rising segment: each limit crossed is the Limit of the zone just above; a
                    // zone that is only passed through gets a chunk holding just its two crossing
                    // points.
                    if (zoneIndex < idx)
                    {
                        for (int zoneIndex1 = zoneIndex; zoneIndex1 < idx; ++zoneIndex1)
                        {
                            // All crossings of one segment are interpolated on the same pair b1
                            // and b2, so a jump over several zones gives several points along one
                            // line.
                            limit = this.visibleZonesY[zoneIndex1 + 1].Limit;
                            px = this.visibleZonesY[zoneIndex1 + 1].Px;
                            point = this.CalcOverlapBin(b1, b2, limit, px);
                            curveZoneChunk.bins.Add(point);
                            curveZoneChunkList.Add(curveZoneChunk);
                            curveZoneChunk = new CurveZoneChunk(zoneIndex1 + 1, zoneIndex1 == idx - 1 ? num1 : 2);
                            curveZoneChunk.bins.Add(point);
                        }
                    }
                    else
                    {
                        // Falling segment: the limit crossed is the Limit of the zone being left,
                        // going down until the target zone is reached.
                        for (int zoneIndex2 = zoneIndex; zoneIndex2 > idx; --zoneIndex2)
                        {
                            limit = this.visibleZonesY[zoneIndex2].Limit;
                            px = this.visibleZonesY[zoneIndex2].Px;
                            point = this.CalcOverlapBin(b1, b2, limit, px);
                            curveZoneChunk.bins.Add(point);
                            curveZoneChunkList.Add(curveZoneChunk);
                            curveZoneChunk = new CurveZoneChunk(zoneIndex2 - 1, zoneIndex2 == idx + 1 ? num1 : 2);
                            curveZoneChunk.bins.Add(point);
                        }
                    }
                    zoneIndex = idx;
                }
                curveZoneChunk.bins.Add(b2);
                b1 = b2;
            }
            curveZoneChunkList.Add(curveZoneChunk);
            return curveZoneChunkList;
        }

        /// <summary>
        /// For each chunk, fills the area between the curve and its own zone's limit pixel in that
        /// zone's colour, then fills every lower zone across the chunk's x span as a full-height
        /// rectangle band.
        /// </summary>
        private void ApplyZonesY(
          List<CurveZoneChunk> curveChunks,
          ColorPolySet colPolySet,
          ColorRectSet colRectSet)
        {
            int num1;
            ZoneData visibleZonesY;
            PointBin point;
            PointBin point2;
            foreach (CurveZoneChunk curveChunk in curveChunks)
            {
                if (curveChunk.iZoneY >= 0 && curveChunk.bins.Count != 0)
                {
                    point = curveChunk.bins[0];
                    point2 = curveChunk.bins[curveChunk.bins.Count - 1];
                    num1 = this.visibleZonesY[curveChunk.iZoneY].Px;
                    colPolySet.StartPoly(point.pxX, num1, this.visibleZonesY[curveChunk.iZoneY].Color);
                    foreach (PointBin bin in curveChunk.bins)
                        colPolySet.Add(bin.pxX, bin.pxY);
                    colPolySet.ClosePoly(point2.pxX, num1);
                    // Band i runs from zone i's pixel to zone i+1's pixel. Example: a chunk in
                    // zone 2 adds bands for zones 0 and 1 under its polygon.
                    for (int iZoneY = 0; iZoneY < curveChunk.iZoneY; ++iZoneY)
                    {
                        int num2 = iZoneY + 1;
                        visibleZonesY = this.visibleZonesY[iZoneY];
                        colRectSet.Add(point.pxX, visibleZonesY.Px, point2.pxX, this.visibleZonesY[num2].Px, visibleZonesY.Color);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the polygon and rectangle sets for one data update. base.Add runs first, and the
        /// lists are trimmed before the caller appends the new sets.
        /// </summary>
        private void SetPolyRectSet(
          CurveData curveData,
          out ColorPolySet colPolySet,
          out ColorRectSet colRectSet)
        {
            base.Add(curveData);
            AxisValue valueAxis = this.manager.AcManager.GetValueAxis(this.curve);
            // Removes the oldest entries so that one more append gives exactly PlaneCount.
            // Example: with PlaneCount 3 and Count 3, one entry goes, leaving 2.
            if (this.zDataRect.Count >= this.manager.LayoutManager.PlaneCount)
                this.zDataRect.RemoveRange(0, this.zDataRect.Count - this.manager.LayoutManager.PlaneCount + 1);
            if (this.zDataPoly.Count >= this.manager.LayoutManager.PlaneCount)
                this.zDataPoly.RemoveRange(0, this.zDataPoly.Count - this.manager.LayoutManager.PlaneCount + 1);
            AxisBase axise = this.manager.AbManager.Axes[this.curve.CreateSettings().XAxis];
            int MinIndex;
            int MaxIndex;
            this.GetMinAndMaxIndex(curveData, axise, out MinIndex, out MaxIndex);
            // No samples fall in the visible X range, so empty sets are stored to keep this
            // plane's index in step.
            if (MinIndex > MaxIndex)
            {
                colPolySet = new ColorPolySet(0, this.manager.LayoutManager.BaseAlign);
                colRectSet = new ColorRectSet(0, this.manager.LayoutManager.BaseAlign);
            }
            else
            {
                int[] binPixel = this.CalcBinPixels(curveData, axise, MinIndex, MaxIndex);
                List<PointBin> bins = this.CalcVisibleBins(binPixel, MinIndex, MaxIndex, axise, valueAxis, curveData);
                colPolySet = new ColorPolySet(bins.Count / 8, this.manager.LayoutManager.BaseAlign);
                // Whether zones are used depends only on visibleZonesY being empty. The divisions
                // only size the sets in advance.
                if (this.visibleZonesY.Count == 0)
                {
                    colRectSet = new ColorRectSet(0, this.manager.LayoutManager.BaseAlign);
                    this.ApplyNoZones(bins, colPolySet, valueAxis.Control.PixelMin);
                }
                else
                {
                    colRectSet = new ColorRectSet(bins.Count / 32, this.manager.LayoutManager.BaseAlign);
                    this.ApplyZonesY(this.CalcCurveChunks(bins), colPolySet, colRectSet);
                }
            }
            // Both sets are finished before they are stored; the polygon set gets one flag that is
            // true for transparent fill or printing, and the rectangle set gets the two flags
            // separately.
            colPolySet.FinishAdd(this.curve.FillStyle == FillStyle.Trans || ((CustomPrintControlBase)this.manager.View).Printing);
            colRectSet.FinishAdd(this.curve.FillStyle == FillStyle.Trans, ((CustomPrintControlBase)this.manager.View).Printing);
        }

        /// <summary>
        /// Appends to both lists together; paired with RemoveLast, this keeps both lists the same
        /// length.
        /// </summary>
        public override void Add(CurveData curveData)
        {
            ColorPolySet colPolySet;
            ColorRectSet colRectSet;
            this.SetPolyRectSet(curveData, out colPolySet, out colRectSet);
            this.zDataPoly.Add(colPolySet);
            this.zDataRect.Add(colRectSet);
        }

        /// <summary>
        /// Drops the newest set from each list; on empty lists it does nothing.
        /// </summary>
        protected override void RemoveLast()
        {
            if (this.zDataPoly.Count > 0)
                this.zDataPoly.RemoveAt(this.zDataPoly.Count - 1);
            if (this.zDataRect.Count <= 0)
                return;
            this.zDataRect.RemoveAt(this.zDataRect.Count - 1);
        }

        /// <summary>
        /// GDI+ rendering of one plane: per colour group it optionally strokes each point array,
        /// then fills it unless FillStyle is None, and finally fills the zone bands.
        /// </summary>
        private void PaintPlus(
          Graphics gfx,
          ColorPolySet colPolySet,
          ColorRectSet colRectSet,
          bool drawLine)
        {
            for (int index1 = 0; index1 < colPolySet.Count; ++index1)
            {
                Color color = colPolySet.GetColor(index1);
                Point[][] polygons = colPolySet.GetPolygons(index1);
                Pen pen = (Pen)null;
                if (drawLine)
                {
                    pen = this.manager.ResManager.ManagedPen(color, this.curve.Settings.PenWidth);
                    for (int index2 = 0; index2 < polygons.Length; ++index2)
                        gfx.DrawLines(pen, polygons[index2]);
                }
                if (this.curve.FillStyle != FillStyle.None)
                {
                    // Opacity is a percentage scaled to 0..255 with integer division, for example
                    // 40 gives 102.
                    Brush brush = this.manager.ResManager.ManagedBrush(color, this.curve.FillStyle == FillStyle.Trans, this.curve.Opacity * (int)byte.MaxValue / 100);
                    foreach (Point[] points in polygons)
                        gfx.FillPolygon(brush, points);
                }
            }
            // Without fill the bands are skipped, because they only fill area.
            if (this.curve.FillStyle == FillStyle.None)
                return;
            for (int index = 0; index < colRectSet.Count; ++index)
            {
                Color color = colRectSet.GetColor(index);
                Rectangle[] rectangles = colRectSet.GetRectangles(index);
                Brush brush = this.manager.ResManager.ManagedBrush(color, this.curve.FillStyle == FillStyle.Trans, this.curve.Opacity * (int)byte.MaxValue / 100);
                gfx.FillRectangles(brush, rectangles);
            }
        }

        /// <summary>
        /// With nullBrush, each non-empty array is passed by pointer to FastGDI.Polyline with a
        /// count of Length - 2. Otherwise each array goes to Gdi32.Polygon, which outlines with the
        /// selected pen and fills with the selected brush.
        /// </summary>
        private unsafe void DrawPolys(IntPtr hdc, POINT[][] polys, bool nullBrush)
        {
            if (nullBrush)
            {
                for (int index = 0; index < polys.Length; ++index)
                {
                    if (polys[index].Length != 0)
                    {
                        // Pinning stops the array from moving during the native call; empty arrays
                        // are skipped because element 0 would not exist.
                        fixed (POINT* points = &polys[index][0])
                            FastGDI.Polyline(hdc, (IntPtr)(void*)points, 1, polys[index].Length - 2);
                    }
                }
            }
            else
            {
                for (int index = 0; index < polys.Length; ++index)
                    Gdi32.Polygon(hdc, polys[index], polys[index].Length);
            }
        }

        /// <summary>
        /// Native GDI rendering of one plane: for each colour group it selects a pen and either the
        /// stock brush or a colour brush, draws the arrays, and fills the bands only when a real
        /// brush is used.
        /// </summary>
        private unsafe void PaintGdi(
          IntPtr hdc,
          ColorPolySet colPolySet,
          ColorRectSet colRectSet,
          bool nullBrush)
        {
            if (colPolySet.Count <= 0)
                return;
            IntPtr stockObject = Gdi32.GetStockObject(5);
            Color color = colPolySet.GetColor(0);
            POINT[][] polys = colPolySet.GetPolys(0);
            // The handles returned by the first selections are the pen and brush that were on the
            // device context before, and they are selected back at the end.
            IntPtr num = Gdi32.SelectObject(hdc, (IntPtr)this.manager.ResManager.NativePen(color, this.curve.Settings.PenWidth));
            IntPtr obj = Gdi32.SelectObject(hdc, nullBrush ? stockObject : this.manager.ResManager.NativeBrush(color));
            this.DrawPolys(hdc, polys, nullBrush);
            for (int index = 1; index < colPolySet.Count; ++index)
            {
                color = colPolySet.GetColor(index);
                polys = colPolySet.GetPolys(index);
                Gdi32.SelectObject(hdc, (IntPtr)this.manager.ResManager.NativePen(color, this.curve.Settings.PenWidth));
                Gdi32.SelectObject(hdc, nullBrush ? stockObject : this.manager.ResManager.NativeBrush(color));
                this.DrawPolys(hdc, polys, nullBrush);
            }
            // Rectangles are only drawn when nullBrush is false, which is opaque fill when called
            // from Paint(IntPtr).
            if (!nullBrush)
            {
                int index = 0;
                for (; index < colRectSet.Count; ++index)
                {
                    color = colRectSet.GetColor(index);
                    RECT[] rects = colRectSet.GetRects(index);
                    Gdi32.SelectObject(hdc, (IntPtr)this.manager.ResManager.NativePen(color));
                    Gdi32.SelectObject(hdc, this.manager.ResManager.NativeBrush(color));
                    if (rects.Length != 0)
                    {
                        fixed (RECT* rects1 = &rects[0])
                            FastGDI.Rectangles(hdc, (IntPtr)(void*)rects1, rects.Length);
                    }
                }
            }
            // Restores the original brush and then the original pen, so the device context is left
            // as it was found.
            Gdi32.SelectObject(hdc, obj);
            Gdi32.SelectObject(hdc, num);
            Gdi32.DeleteObject(stockObject);
        }

        /// <summary>
        /// Plane indices are aligned to the end of zDataPoly, so the newest set is painted on the
        /// last plane.
        /// </summary>
        public override void Paint(Graphics gfx, int zIndex)
        {
            // Example: with PlaneCount 4 and two stored sets, plane 3 maps to index 1 and plane 0
            // maps to -2, which is skipped.
            zIndex += this.zDataPoly.Count - this.manager.LayoutManager.PlaneCount;
            if (!this.curve.IsActive() || zIndex < 0 || zIndex >= this.zDataPoly.Count)
                return;
            ColorPolySet colPolySet = this.zDataPoly[zIndex];
            ColorRectSet colRectSet = this.zDataRect[zIndex];
            try
            {
                // When printing, GDI+ draws both lines and fill. On screen it only adds
                // transparent fill, without lines, because Paint(IntPtr) strokes the outline
                // there.
                if (((CustomPrintControlBase)this.manager.View).Printing)
                    this.PaintPlus(gfx, colPolySet, colRectSet, true);
                else if (this.curve.FillStyle == FillStyle.Trans)
                    this.PaintPlus(gfx, colPolySet, colRectSet, false);
            }
            catch (OverflowException ex)
            {
                // An overflow is logged together with both sets, and then the manager's own
                // settings are applied again.
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, "FlexibleDiagramView: CurvePainter.Paint -> OverflowException");
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, "ColorRectSet:");
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, colRectSet.ToString());
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, "ColPolySet:");
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, colPolySet.ToString());
                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, ex.StackTrace);
                this.manager.ApplySettings(this.manager.CreateSettings());
            }
        }

        /// <summary>
        /// Draws the threshold lines once, on the last plane, in that plane's coordinates: the
        /// transform is shifted by the plane offset and drawing is clipped to the plane size.
        /// </summary>
        public override void PaintLimits(Graphics gfx, int zIndex)
        {
            Size planeOffset = this.manager.LayoutManager.GetPlaneOffset(zIndex);
            if (zIndex != this.manager.LayoutManager.PlaneCount - 1)
                return;
            zIndex += this.zDataPoly.Count - this.manager.LayoutManager.PlaneCount;
            if (!this.curve.IsActive() || zIndex < 0 || zIndex >= this.zDataPoly.Count)
                return;
            Region clip = gfx.Clip;
            System.Drawing.Drawing2D.Matrix transform = gfx.Transform;
            Size planeSize = this.manager.LayoutManager.PlaneSize;
            System.Drawing.Drawing2D.Matrix matrix = transform.Clone();
            matrix.Translate(planeOffset.Width, planeOffset.Height);
            gfx.Transform = matrix;
            gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));
            this.DrawThresholdLines(gfx);
            // Restores the caller's clip and transform so that later painting is not shifted or
            // clipped.
            gfx.Clip = clip;
            gfx.Transform = transform;
        }

        /// <summary>
        /// Screen-only native path: when printing it returns, so that only the GDI+ path paints.
        /// </summary>
        public override void Paint(IntPtr hdc, int zIndex)
        {
            zIndex += this.zDataPoly.Count - this.manager.LayoutManager.PlaneCount;
            if (!this.curve.IsActive() || zIndex < 0 || zIndex >= this.zDataPoly.Count)
                return;
            ColorPolySet colPolySet = this.zDataPoly[zIndex];
            ColorRectSet colRectSet = this.zDataRect[zIndex];
            if (((CustomPrintControlBase)this.manager.View).Printing)
                return;
            // Only opaque fill uses real brushes; transparent and unfilled curves get outlines
            // here only.
            this.PaintGdi(hdc, colPolySet, colRectSet, this.curve.FillStyle != FillStyle.Opaque);
        }

        public override CurveStyle CurveStyle
        {
            get
            {
                return CurveStyle.Curve;
            }
        }

        /// <summary>
        /// Empties both lists together, so no plane has anything left to paint.
        /// </summary>
        public override void Clear()
        {
            this.zDataPoly.Clear();
            this.zDataRect.Clear();
        }
    }
}
