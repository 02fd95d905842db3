/*
 * Turns each incoming FFT plane into sets of coloured rectangles and paints them as bars or as
 * vertical lines, one rectangle set per plane. GraphPainter.Add maps the plane's Y-zone segments
 * and the visible X zones to pixels. BarPainter and LinePainter call it first, then group bins by
 * pixel, split each bin into coloured rectangles by zone and append the result to a rolling list
 * capped at the manager's plane count. The Paint overloads map a plane index onto that list and
 * draw through GDI+ when printing, or for transparent bars, and through native GDI on screen
 * otherwise.
 */
extern alias qualeliaBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Utility;
using qualelia.Data;
using qualelia.Logging;
using System.Drawing.Design;
using System.ComponentModel.Design;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using qualelia.Controls;
using System.Windows.Forms;
using System.Diagnostics;
using qualelia.Dialogs;
using qualelia.Menus;
using qualelia.View.Utility;
using qualelia.ViewInterfaces;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using qualelia.Data.Signals;
using DevExpress.XtraGrid.Repository;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Shared base of the bar and line painters. Add fills the zone lists for the current plane,
    /// and the subclasses read them while building rectangles. Each subclass must call base.Add
    /// before its own work, because the zone pixel values depend on the axes at that moment.
    /// </summary>
    public abstract class GraphPainter : Painter
    {

        #region fields and properties

        /// <summary>
        /// Base-axis value of data index 0, taken from the last plane passed to Add; bin i sits at
        /// MinBaseValue + i * delta.
        /// </summary>
        protected double MinBaseValue = 0;
        /// <summary>
        /// X zones that overlap the visible base range, with pixel bounds filled in and sorted by
        /// ascending min, so ApplyZonesX can walk them in step with the bins.
        /// </summary>
        protected List<ZoneData> visibleZonesX;
        /// <summary>
        /// Y-zone segments of the current plane, each covering an X range up to MaxXDimension;
        /// GetZoneDataSegment binary-searches this list by MaxXDimension.
        /// </summary>
        protected List<ZoneDataSegment> visibleZoneDataSegmentsY;


        #endregion

        #region paint methods

        /// <summary>
        /// GDI+ path; zIndex is a plane position in the range 0 to plane count - 1, and the
        /// subclasses map it onto their stored planes.
        /// </summary>
        public abstract void Paint(Graphics gfx, int zIndex, bool thickerAndXORColor, bool suppressBrush);

        /// <summary>
        /// Native GDI path taking a device context handle; same zIndex meaning as the Graphics
        /// overload.
        /// </summary>
        public abstract void Paint(IntPtr hdc, int zIndex, bool thickerAndXORColor, bool suppressBrush);

        #endregion

        #region constructor

        public GraphPainter(IGraphManager manager, ICurve curve)
            : base(manager, curve)
        {
            visibleZonesX = new List<ZoneData>();
            visibleZoneDataSegmentsY = new List<ZoneDataSegment>();
        }

        #endregion

        #region other helpers

        /// <summary>
        /// Rebuilds the zone state for one plane. It replaces the Y segments, assigns each segment
        /// its list position as Index and converts every zone min/max to value-axis pixels. It then
        /// keeps only X zones that overlap the base scale, converts them to base-axis pixels and
        /// sorts them. Nothing is drawn here.
        /// </summary>
        public override void Add(ICurveData curveData, bool showInspectraXZones)
        {
            // Every later index-to-frequency conversion in the subclasses uses this value, so it
            // must be set before they compute bins.
            MinBaseValue = curveData.GetFirstBaseValue();
            visibleZonesX.Clear();
            visibleZoneDataSegmentsY.Clear();
            AxisValue valueAxis = manager.GetValueAxis(curve);
            AxisBase baseAxis = manager.GetBaseAxis();

            //filter visible zonedata segments
            visibleZoneDataSegmentsY = curveData.GetZoneSegments(manager.ColorManager, valueAxis.ScaleForPaintingColorsInWaterfall);
            // Index records the segment's position in the returned list.
            if (visibleZoneDataSegmentsY.Count > 0)
            {
                for (int i = 0; i < visibleZoneDataSegmentsY.Count; i++)
                    visibleZoneDataSegmentsY[i].Index = i;
            }

            ZoneData zd;
            foreach (ZoneDataSegment zds in visibleZoneDataSegmentsY)
            {
                // Segments without a zone array are skipped here, but the Apply methods later read
                // ZoneDataArray.Length on whichever segment the search returns.
                if (zds.ZoneDataArray == null) continue;
                for (int i = 0; i < zds.ZoneDataArray.Length; i++)
                {
                    // Pixel values are computed with the current value scale, so they are only
                    // valid until the axis is rescaled; a new Add recomputes them.
                    zds.ZoneDataArray[i].pxMax = valueAxis.CurrentScale.TransformToPixel(zds.ZoneDataArray[i].max);
                    zds.ZoneDataArray[i].pxMin = valueAxis.CurrentScale.TransformToPixel(zds.ZoneDataArray[i].min);
                }
            }

            //filter visible zonedatax
            foreach (ZoneData zoneDataX in curveData.GetZonesX(showInspectraXZones))
            {
                zd = zoneDataX;
                // Open overlap test. With a scale of 100..200, a zone 50..120 is kept, while a
                // zone 200..250 is dropped because 200 < 200 is false.
                if (zd.min < baseAxis.CurrentScale.Max && zd.max > baseAxis.CurrentScale.Min)
                {
                    zd.pxMin = baseAxis.CurrentScale.TransformToPixel(zd.min);
                    zd.pxMax = baseAxis.CurrentScale.TransformToPixel(zd.max);
                    visibleZonesX.Add(zd);
                }
            }
            // ApplyZonesX walks zones in this order and advances past each one once, so the min
            // order matters.
            visibleZonesX.Sort(CompareXZonesForPainter);

            //filter no ZoneDataY or ZoneDataX -> add infinite but transparant ZoneDatay
            if (visibleZonesX.Count > 0 && visibleZoneDataSegmentsY.Count == 0)
            {
                // When X zones exist but there are no Y segments, a single segment spanning every
                // X with no zones is added. GetZoneDataSegment then never returns null for the
                // Apply methods, and its empty array makes the height cap double.MaxValue, so no
                // bar is capped.
                ZoneDataSegment zds = new ZoneDataSegment();
                zds.MinXDimension = double.MinValue;
                zds.MaxXDimension = double.MaxValue;
                zds.ZoneDataArray = new ZoneData[0];
                visibleZoneDataSegmentsY.Add(zds);
            }
        }

        /// <summary>
        /// Rebuilds all planes from a list: clears the stored planes, then adds each entry in list
        /// order, so the last entry becomes the newest plane. The subclass Add drops any entries
        /// beyond the plane count from the front.
        /// </summary>
        public override void AddWithReuse(LinkedList<CurveData> paintData, bool showInspectraXZones)
        {
            Clear();
            foreach (CurveData cd in paintData)
                Add(cd, showInspectraXZones);
        }

        //used in Add
        private int CompareXZonesForPainter(ZoneData xZoneData1, ZoneData xZoneData2)
        {
            // Orders X zones by min only; zones with equal min compare as equal and keep no
            // guaranteed relative order, because List.Sort is not stable.
            if (xZoneData1.min < xZoneData2.min) return -1;
            else if (xZoneData1.min > xZoneData2.min) return 1;
            else return 0;
        }

        /// <summary>
        /// Returns the Y-zone segment responsible for an X value, or null when there are none.
        /// </summary>
        protected ZoneDataSegment GetZoneDataSegment(double center)
        {
            if (visibleZoneDataSegmentsY == null || visibleZoneDataSegmentsY.Count == 0) return null;

            //binary search for the first segment whose MaxXDimension is not below center
            int rangeMin = 0;
            int rangeMax = visibleZoneDataSegmentsY.Count - 1;
            int checknr = 0;

            // Caps the loop at 100 halvings, which is far more than a binary search over any list
            // that fits in memory needs.
            int ix = 100;

            // Narrows [rangeMin, rangeMax] until it is one element. Segments with MaxXDimension
            // 10, 20, 30 and center 15: check index 1 (20 is not below 15) so rangeMax = 1, then
            // check index 0 (10 < 15) so rangeMin = 1, and the segment with max 20 is returned.
            while (rangeMax != rangeMin && ix > 0)
            {
                ix--;
                checknr = (rangeMin + rangeMax) / 2;

                // The search relies on MaxXDimension rising through the list. A center beyond
                // every MaxXDimension ends at the last segment, e.g. 35 above returns the segment
                // with max 30.
                if (visibleZoneDataSegmentsY[checknr].MaxXDimension < center)
                {
                    rangeMin = checknr + 1;
                }
                else
                {
                    rangeMax = checknr;
                }
            }

            return visibleZoneDataSegmentsY[rangeMin];
        }

        /// <summary>
        /// Picks the curve's colour from the shared colour pool by the curve's colour index; this
        /// colour is used wherever no zone colour applies.
        /// </summary>
        protected Color GetMainColor()
        {
            return manager.GetResourceSettings().colorPool[curve.GetColorIndex()];
        }

        /// <summary>
        /// Lightens colours of planes other than the newest when the colour settings ask for
        /// fading. The fraction grows as the plane index falls.
        /// </summary>
        protected Color DoFading(Color c, int originalzIndex)
        {
            if (manager.ColorManager.Settings.FadeOutColorsForOldPlanes)
            {
                float fraction;
                // The newest plane (index plane count - 1) gets 0, which the formula would put at
                // 0.5. With 4 planes: index 0 gives 1 - 1/4/2 = 0.875 and index 2 gives 1 - 3/4/2
                // = 0.625.
                if (originalzIndex + 1 == manager.GetPlaneCount()) fraction = 0;
                else fraction = 1.0f - (float)(originalzIndex + 1) / (float)(manager.GetPlaneCount()) / 2.0f;

                // The float division order is ((z + 1) / count) / 2, so fractions for non-newest
                // planes stay between 0.5 and 1.
                return ColorFading.Lighten(c, fraction);
            }
            else return c;
        }

        #endregion


    }

    // **************************************************************************************************

    class BarPainter : GraphPainter
    {
        /// <summary>
        /// Bar rectangles per plane, oldest first. Add keeps the count at most the plane count, and
        /// Paint indexes it from the end so the newest plane aligns with the highest zIndex.
        /// </summary>
        private List<ColorRectSet> zData;

        #region constructor

        public BarPainter(IGraphManager manager, ICurve curve)
            : base(manager, curve)
        {
            zData = new List<ColorRectSet>();
        }


        #endregion

        public override bool MatchesCurveStyle(CurveStyle curveStyle)
        {
            return (curveStyle == CurveStyle.Bars);
        }


        #region calculate visible Bars

        /// <summary>
        /// Computes the left-edge pixel of each bin from iMin to iMax. Bin i is centred at
        /// MinBaseValue + i * delta, so its left edge is half a delta lower. The x values are built
        /// by repeated addition and converted to pixels in one batch call.
        /// </summary>
        private int[] CalcBarMinPixels(int iMin, int iMax, double delta, AxisBase bAxis)
        {
            double[] xData = new double[iMax - iMin + 1];
            double baseVal = MinBaseValue + iMin * delta - delta / 2.0;

            for (int i = 0; i < xData.Length; i++)
            {
                xData[i] = baseVal;
                baseVal += delta;
            }

            // Entry k of the result belongs to data index iMin + k; CalcVisibleBars relies on this
            // offset.
            return bAxis.CurrentScale.TransformToPixel(xData);
        }

        /// <summary>
        /// Merges consecutive bins that start on the same pixel into one bar holding their maximum
        /// value and that maximum's frequency. For example, if pixels for bins 5..8 are 10, 10, 11,
        /// 11 with values 3, 7, 2, 1, bars are emitted at frequency of bin 6 (value 7) spanning
        /// pixel 10..11, then bin 7 (value 2) starting at pixel 11.
        /// </summary>
        private List<BarBin> CalcVisibleBars(int[] binMinPixels, int iMin, int iMax, double[] values, double deltaFreq,
                                                  AxisBase bAxis, AxisValue vAxis)
        {
            ScaleDouble vScale = vAxis.CurrentScale;
            // At most one bar per distinct left pixel is produced, so the capacity is bounded by
            // both the pixel range and the bin count.
            List<BarBin> visibleBars = new List<BarBin>(Math.Min(bAxis.Control.PixelRange, binMinPixels.Length));

            if (binMinPixels.Length != 0)
            {
                int hii = 0;

                // The first bin seeds the running group; binMinPixels is non-empty here, so index
                // 0 exists.
                int binMinPixel = binMinPixels[0];
                double binValue = values[iMin];
                double binFreq = MinBaseValue + iMin * deltaFreq;

                // hi tracks i - iMin so data and pixel arrays stay aligned.
                for (int i = iMin + 1, hi = 1; i <= iMax; i++, hi++)

                    if (binMinPixel == binMinPixels[hi])
                    {
                        // A NaN value never wins this comparison, so it cannot replace an existing
                        // maximum; a NaN seed stays until a new pixel group starts.
                        if (values[i] > binValue)
                        {
                            binValue = values[i];
                            binFreq = MinBaseValue + i * deltaFreq;
                        }
                    }
                    else
                    {
                        // A pixel change closes the group: its right edge is the next group's left
                        // pixel, so adjacent bars touch without gaps.
                        visibleBars.Add(new BarBin(binFreq, binMinPixel, binMinPixels[hi], binValue,
                                                    vScale.TransformToPixel(binValue)));
                        hii = hi;
                        binMinPixel = binMinPixels[hi];
                        binValue = values[i];
                        binFreq = MinBaseValue + i * deltaFreq;
                    }
                // The last group has no following pixel, so its right edge comes from binFreq +
                // delta / 2, the right edge of the bin holding the group maximum. A NaN final
                // value emits no bar.
                if (!Double.IsNaN(binValue))
                    visibleBars.Add(new BarBin(binFreq, binMinPixel, bAxis.CurrentScale.TransformToPixel(binFreq + deltaFreq / 2.0),
                                                binValue, vScale.TransformToPixel(binValue)));
            }
            return visibleBars;
        }

        #endregion

        #region apply Zones

        /// <summary>
        /// Without zones each bar is one rectangle from its value pixel down to the bottom pixel of
        /// the value axis, in the curve colour.
        /// </summary>
        private void ApplyNoZones(List<BarBin> visibleBars, ColorRectSet colRectSet, int vAxisMinPx)
        {
            Color c = GetMainColor();

            foreach (BarBin lb in visibleBars)
                colRectSet.Add(lb.pxX1, lb.pxY, lb.pxX2, vAxisMinPx, c);
        }

        /// <summary>
        /// Splits each bar into Y-zone bands within the segment covering the bar centre. The top
        /// band runs from the bar value down to the reached zone's lower pixel, followed by one
        /// full band per zone below it.
        /// </summary>
        private void ApplyZonesY(List<BarBin> visibleBars, ColorRectSet colRectSet)
        {
            for (int i = 0; i < visibleBars.Count; i++)
            {
                BarBin bar = visibleBars[i];
                int indexClosestMatch = -1;
                // Add guarantees at least one segment whenever this method runs, so zds is not
                // null here.
                ZoneDataSegment zds = GetZoneDataSegment(bar.xCenter);
                // Scanning from the end picks the last zone whose min is at or below the bar
                // value; for entries ordered by ascending min this is the highest zone reached. A
                // value below every min adds no rectangles.
                for (int j = zds.ZoneDataArray.Length - 1; j >= 0; j--)
                {
                    if (bar.y >= zds.ZoneDataArray[j].min)
                    {
                        indexClosestMatch = j;
                        break;
                    }
                }
                if (indexClosestMatch >= 0)
                {
                    ZoneData zd = zds.ZoneDataArray[indexClosestMatch];

                    colRectSet.Add(bar.pxX1, bar.pxY, bar.pxX2, zd.pxMin, zd.color);
                    // Each lower zone contributes its full pxMax..pxMin band, so the bar is drawn
                    // as stacked zone colours from its top down to the lowest zone.
                    for (int k = indexClosestMatch - 1; k >= 0; k--)
                    {
                        zd = zds.ZoneDataArray[k];
                        colRectSet.Add(bar.pxX1, zd.pxMax, bar.pxX2, zd.pxMin, zd.color);
                    }
                }
            }
        }

        /// <summary>
        /// Colours the part of each bar below the first Y zone. The bars and the sorted X zones are
        /// walked together: bars before a zone's min get the curve colour, bars with centre before
        /// the zone's max get the zone colour, and bars after the last zone get the curve colour
        /// again.
        /// </summary>
        private void ApplyZonesX(List<BarBin> visibleBars, ColorRectSet colRectSet, AxisValue vAxis)
        {
            Color chartColor = GetMainColor();

            // Every rectangle here reaches down to the axis bottom; ApplyZonesY has already added
            // the bands above.
            int chartColorBottom = vAxis.Control.PixelMin;

            BarBin bin;
            int jj = 0, zoneIndex = 0;
            // Value of the lowest Y zone in the cached segment. A bar taller than this is capped
            // at its pixel so this colour ends where the Y bands start; double.MaxValue means no
            // cap.
            double closestMinToVisibleBarPoints = 0;
            int closestMinToVisibleBarPointsPX = 0;
            ZoneDataSegment zdsCache = null;

            // Ends when bars or zones run out; the trailing loop below handles bars after the last
            // zone.
            while (jj < visibleBars.Count && zoneIndex < visibleZonesX.Count)
            {
                // Bars whose centre lies left of the current zone get the curve colour. After
                // zoneIndex advances, this also covers bars in the gap between two zones.
                while (jj < visibleBars.Count && visibleBars[jj].xCenter < visibleZonesX[zoneIndex].min)
                {
                    // The segment is looked up again only when the bar centre passes the cached
                    // segment's MaxXDimension, which works because bars arrive in ascending x.
                    if (zdsCache == null || visibleBars[jj].xCenter > zdsCache.MaxXDimension)
                    {
                        zdsCache = GetZoneDataSegment(visibleBars[jj].xCenter);
                        closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ?
                                    double.MaxValue : zdsCache.ZoneDataArray[0].min;
                        closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                    }

                    bin = visibleBars[jj++];

                    // Example: the lowest Y zone starts at 50 and a bar has value 80, so its
                    // rectangle tops out at the pixel of 50; a bar of 30 uses its own pxY.
                    colRectSet.Add(bin.pxX1, (bin.y > closestMinToVisibleBarPoints ?
                        closestMinToVisibleBarPointsPX : bin.pxY), bin.pxX2, chartColorBottom, chartColor);
                }

                Color zoneColor = visibleZonesX[zoneIndex].color;

                // A bar centred exactly on a zone max falls outside that zone and is handled as
                // the next zone's leading bar or a trailing bar.
                while (jj < visibleBars.Count && visibleBars[jj].xCenter < visibleZonesX[zoneIndex].max)
                {
                    if (zdsCache == null || visibleBars[jj].xCenter > zdsCache.MaxXDimension)
                    {
                        zdsCache = GetZoneDataSegment(visibleBars[jj].xCenter);
                        closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ?
                                                            double.MaxValue : zdsCache.ZoneDataArray[0].min;
                        closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                    }

                    bin = visibleBars[jj++];
                    colRectSet.Add(bin.pxX1, (bin.y > closestMinToVisibleBarPoints ?
                                                closestMinToVisibleBarPointsPX : bin.pxY), bin.pxX2, chartColorBottom, zoneColor);
                }
                // Moving on even when no bar fell inside keeps the walk in step with the sorted
                // zone list.
                zoneIndex++;
            }

            // Bars right of the last zone, or all bars when no X zones are visible, get the curve
            // colour.
            while (jj < visibleBars.Count)
            {
                if (zdsCache == null || visibleBars[jj].xCenter > zdsCache.MaxXDimension)
                {
                    zdsCache = GetZoneDataSegment(visibleBars[jj].xCenter);
                    closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ?
                                                        double.MaxValue : zdsCache.ZoneDataArray[0].min;
                    closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                }

                bin = visibleBars[jj++];

                colRectSet.Add(bin.pxX1, (bin.y > closestMinToVisibleBarPoints ?
                                            closestMinToVisibleBarPointsPX : bin.pxY), bin.pxX2, chartColorBottom, chartColor);
            }
        }



        #endregion

        #region apply data

        /// <summary>
        /// Builds the rectangle set for one new plane and appends it as the newest. Before the
        /// build, the oldest planes are dropped so that after the append there are exactly
        /// plane-count sets, e.g. 5 stored with a plane count of 3 removes 3 and then appends 1.
        /// </summary>
        public override void Add(ICurveData curveData, bool showInspectraXZones)
        {
            //base code filters the visible zone data
            base.Add(curveData, showInspectraXZones);

            //delete oldest fftPlane
            if (zData.Count >= manager.GetPlaneCount())
                zData.RemoveRange(0, zData.Count - manager.GetPlaneCount() + 1);

            //prepare
            double deltaFreq = curveData.GetDeltaBase();
            // The base axis gives the visible frequency range and the value axis gives the pixel
            // mapping for this curve's values.
            AxisBase bAxis = manager.GetBaseAxis();
            AxisValue vAxis = manager.GetValueAxis(curve);

            //for this plane only
            int iMin = (int)Math.Max(0.0, (bAxis.CurrentScale.Min - MinBaseValue + deltaFreq / 2) / deltaFreq);
            // Together with iMin, selects bins whose span touches the visible range. With base 0,
            // delta 10 and scale 24..76, iMin is (int)(29 / 10) = 2 (bin 15..25) and iMax is
            // ceil(71 / 10) = 8 (bin 75..85), clamped to the last data index.
            int iMax = (int)Math.Min(GetDataLength(curveData) - 1, Math.Ceiling((bAxis.CurrentScale.Max - MinBaseValue - deltaFreq / 2) / deltaFreq));

            ColorRectSet colRectSet;
            // An empty range, e.g. a scale lying entirely above the data, still appends an empty
            // set so plane positions stay aligned.
            if (iMin > iMax)
            {
                colRectSet = new ColorRectSet(0, manager.GetBaseAlign());
            }
            else
            {
                int[] binMinPixels = CalcBarMinPixels(iMin, iMax, deltaFreq, bAxis);

                // GetData and GetDataLength come from the base Painter and supply this curve's
                // values for the plane.
                List<BarBin> visibleBars = CalcVisibleBars(binMinPixels, iMin, iMax, GetData(curveData),
                                                deltaFreq, bAxis, vAxis);
                colRectSet = new ColorRectSet(visibleBars.Count / 4, manager.GetBaseAlign());

                // The zone paths run only when some zone exists, which also ensures that
                // GetZoneDataSegment finds a segment.
                if (visibleZoneDataSegmentsY.Count == 0 && visibleZonesX.Count == 0)
                    ApplyNoZones(visibleBars, colRectSet, vAxis.Control.PixelMin);
                else
                {
                    // Y bands are added before the X-zone rectangles, so within the set the capped
                    // lower parts come after the upper bands.
                    if (visibleZoneDataSegmentsY.Count > 0)
                        ApplyZonesY(visibleBars, colRectSet);
                    // ApplyZonesX also runs when only Y zones exist, to paint the part of each bar
                    // below the lowest Y zone in the curve colour.
                    ApplyZonesX(visibleBars, colRectSet, vAxis);
                }
            }

            // FinishAdd must be called once all rectangles are added and before the set is
            // painted; the first flag is true only for transparent fill.
            colRectSet.FinishAdd(curve.GetRealFillStyle() == FillStyle.Trans, this.manager.GetPrinting());
            zData.Add(colRectSet);
        }

        /// <summary>
        /// Drops the newest plane; an empty list is left unchanged.
        /// </summary>
        protected override void RemoveLast()
        {
            if (zData.Count > 0)
                zData.RemoveAt(zData.Count - 1);
        }

        #endregion

        #region paint methods

        /// <summary>
        /// Draws one plane through GDI+. For each colour group, the colour is faded and, in XOR
        /// mode, inverted with full alpha. The rectangles are filled unless the brush is suppressed
        /// or the fill style is None without override, then framed in the unfilled colour when
        /// drawFrame is set.
        /// </summary>
        private void PaintPlus(Graphics gfx, ColorRectSet colRectSet, bool drawFrame,
                                    bool thickerAndXORColor, bool overrideBrushWithChartColor, bool suppressBrush, int originalzIndex)
        {
            Pen pen = null;
            Brush brush = null;

            Color c;
            Rectangle[] rect;
            for (int j = 0; j < colRectSet.Count; j++)
            {
                c = colRectSet.GetColor(j);
                c = DoFading(c, originalzIndex);
                // Inversion flips each channel: (200, 100, 0) becomes (55, 155, 255).
                if (thickerAndXORColor)
                    c = Color.FromArgb((int)(255),
                                            (int)(c.R ^ 255),
                                            (int)(c.G ^ 255),
                                            (int)(c.B ^ 255));
                rect = colRectSet.GetRectangles(j);
                Color PenColor = c;

                // With override, the fill uses the faded background colour while the frame keeps
                // the group colour, so hollow bars are drawn filled with background.
                if (overrideBrushWithChartColor && !suppressBrush)
                {
                    c = this.manager.GetResourceSettings().backColor;
                    c = DoFading(c, originalzIndex);
                }

                // The transparency flag passed to ManagedBrush follows the curve's fill style.
                if ((curve.GetRealFillStyle() != FillStyle.None || overrideBrushWithChartColor) && !suppressBrush)
                {
                    brush = this.manager.ResourceManager.ManagedBrush(c, curve.GetRealFillStyle() == FillStyle.Trans);
                    gfx.FillRectangles(brush, rect);
                }

                c = PenColor;
                // Frames are drawn only on the printing path; in XOR mode the pen comes from
                // ManagedSpecialPen with width argument 3.
                if (drawFrame)
                {
                    if (!thickerAndXORColor) pen = manager.ResourceManager.ManagedPen(c);
                    else pen = manager.ResourceManager.ManagedSpecialPen(c, 3, false);
                    gfx.DrawRectangles(pen, rect);

                }
            }
        }

        /// <summary>
        /// Draws one plane through native GDI in one batch call per colour group. The first group's
        /// pen and brush selections return the previous objects, which are restored at the end so
        /// the caller's device context is left as it was.
        /// </summary>
        private unsafe void PaintGdi(IntPtr hdc, ColorRectSet colRectSet, bool nullBrush, bool thickerAndXORColor,
                                        bool overrideBrushWithChartColor, bool suppressBrush, int originalzIndex)
        {
            if (colRectSet.Count > 0)
            {
                // Stock object used as the brush whenever no fill should be drawn.
                IntPtr nullbrush = Gdi32.GetStockObject(5);

                // Colour group 0 is handled apart from the loop so that the SelectObject return
                // values can be kept for restoring.
                Color c = colRectSet.GetColor(0);
                c = DoFading(c, originalzIndex);
                if (thickerAndXORColor)
                    c = Color.FromArgb((int)(255),
                                        (int)(c.R ^ 255),
                                        (int)(c.G ^ 255),
                                        (int)(c.B ^ 255));

                RECT[] rects = colRectSet.GetRects(0);

                IntPtr oldPen;
                if (!thickerAndXORColor)
                    oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                else
                    oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c));


                if (overrideBrushWithChartColor && !suppressBrush)
                {
                    c = this.manager.GetResourceSettings().backColor;
                    c = DoFading(c, originalzIndex);
                }

                // The colour brush is used only when the group should be filled: opaque style or
                // override, and no suppression. Otherwise the stock object is selected and GDI
                // draws outlines only.
                IntPtr oldBrush = Gdi32.SelectObject(hdc, ((nullBrush && (!overrideBrushWithChartColor)) || suppressBrush) ? nullbrush : manager.ResourceManager.NativeBrush(c));

                int length0 = rects.Length;
                if (length0 > 0)
                {
                    // fixed pins the RECT array so its address stays valid during the native call;
                    // the length check avoids taking the address of element 0 of an empty array.
                    fixed (RECT* rectPointer = &rects[0])
                    {
                        qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rectPointer, rects.Length);
                    }
                }

                // Remaining groups switch pen and brush without keeping the return values, since
                // only the originals from group 0 need restoring.
                for (int j = 1; j < colRectSet.Count; j++)
                {
                    c = colRectSet.GetColor(j);
                    if (thickerAndXORColor)
                        c = Color.FromArgb((int)(255),
                                                (int)(c.R ^ 255),
                                                (int)(c.G ^ 255),
                                                (int)(c.B ^ 255));
                    rects = colRectSet.GetRects(j);

                    if (!thickerAndXORColor) Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                    else Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c));

                    if (overrideBrushWithChartColor && !suppressBrush)
                    {
                        c = this.manager.GetResourceSettings().backColor;
                        c = DoFading(c, originalzIndex);
                    }
                    Gdi32.SelectObject(hdc, ((nullBrush && (!overrideBrushWithChartColor)) || suppressBrush) ? nullbrush : manager.ResourceManager.NativeBrush(c));

                    int length = rects.Length;
                    if (length > 0)
                    {
                        fixed (RECT* rectPointer = &rects[0])
                        {
                            qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rectPointer, rects.Length);
                        }
                    }
                }
                // Restores brush and pen before releasing the stock object, so no handle selected
                // by this method stays in the device context.
                Gdi32.SelectObject(hdc, oldBrush);
                Gdi32.SelectObject(hdc, oldPen);
                Gdi32.DeleteObject(nullbrush);
            }

        }

        /// <summary>
        /// Maps zIndex onto stored planes: with 5 positions and 2 stored, zIndex 3 maps to 0 and 4
        /// maps to 1, while 0..2 map below 0 and paint nothing. The original index is kept for
        /// fading.
        /// </summary>
        public override void Paint(Graphics gfx, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            zIndex += zData.Count - manager.GetPlaneCount();

            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {
                ColorRectSet colRectSet = zData[zIndex];
                try
                {
                    // Override applies only with several planes, a curve that asks for better
                    // visibility and no fill, and the brush not suppressed.
                    bool overrideBrushWithChartColor = !suppressBrush && (manager.GetPlaneCount() != 1 && curve.GetImproveVisibilityOfCurvesIfNoFill() && curve.GetRealFillStyle() == FillStyle.None);

                    // This path draws framed bars when printing and, on screen, only transparent
                    // bars without frames; other screen drawing is left to the GDI overload.
                    if (manager.GetPrinting())
                        PaintPlus(gfx, colRectSet, true, thickerAndXORColor, overrideBrushWithChartColor, suppressBrush, originalzIndex);
                    else if (curve.GetRealFillStyle() == FillStyle.Trans)
                        PaintPlus(gfx, colRectSet, false, thickerAndXORColor, overrideBrushWithChartColor, suppressBrush, originalzIndex);
                }
                catch (OverflowException ex)
                {
                    // An overflow is logged at debug level with the rectangle set and stack trace
                    // and then swallowed, so the rest of this plane is not drawn and painting
                    // continues.
                    qualeliaLogger.Log(Level.Debug, "FFTView: BarPainter.Paint -> OverflowException");
                    qualeliaLogger.Log(Level.Debug, "ColorRectSet:" );
                    qualeliaLogger.Log(Level.Debug, colRectSet.ToString() );
                    qualeliaLogger.Log(Level.Debug, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Screen-only GDI path; when printing, the Graphics overload draws instead.
        /// </summary>
        public override void Paint(IntPtr hdc, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            zIndex += zData.Count - manager.GetPlaneCount();

            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {
                ColorRectSet colRectSet = zData[zIndex];
                if (!manager.GetPrinting())
                {
                    bool overrideBrushWithChartColor = !suppressBrush && (manager.GetPlaneCount() != 1 && curve.GetImproveVisibilityOfCurvesIfNoFill() && curve.GetRealFillStyle() == FillStyle.None);
                    // nullBrush is true unless the fill style is Opaque, so on screen only opaque
                    // bars or overridden ones are filled.
                    PaintGdi(hdc, colRectSet, !(curve.GetRealFillStyle() == FillStyle.Opaque), thickerAndXORColor, overrideBrushWithChartColor, suppressBrush, originalzIndex);
                }
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Lets the owner identify this painter as the bar style, in line with MatchesCurveStyle.
        /// </summary>
        public override CurveStyle CurveStyle
        {
            get { return CurveStyle.Bars; }
        }

        #endregion

        #region cleanup methods

        /// <summary>
        /// Removes every stored plane; Paint then draws nothing until Add is called again.
        /// </summary>
        public override void Clear()
        {
            zData.Clear();
        }

        #endregion
    }

    // **************************************************************************************************

    class LinePainter : GraphPainter
    {
        /// <summary>
        /// Line rectangles per plane, oldest first, kept to at most the plane count. Each rectangle
        /// has equal left and right pixels, so it is drawn as a vertical line at the point's x.
        /// </summary>
        private List<ColorRectSet> zData;

        #region constructor
        public LinePainter(IGraphManager manager, ICurve curve)
            : base(manager, curve)
        {
            zData = new List<ColorRectSet>();
        }

        #endregion
        public override bool MatchesCurveStyle(CurveStyle curveStyle)
        {
            return (curveStyle == CurveStyle.Lines);
        }

        #region calculate visible lines

        /// <summary>
        /// Unlike bars, points sit at the bin position itself with no half-delta shift, so entry k
        /// is the pixel of MinBaseValue + (iMin + k) * delta.
        /// </summary>
        private int[] CalcLinePixels(int iMin, int iMax, double deltaFreq, AxisBase bAxis)
        {
            double[] xData = new double[iMax - iMin + 1];
            double baseVal = MinBaseValue + iMin * deltaFreq;
            for (int i = 0; i < xData.Length; i++)
            {
                xData[i] = baseVal;
                baseVal += deltaFreq;
            }
            return bAxis.CurrentScale.TransformToPixel(xData);
        }

        /// <summary>
        /// Merges consecutive points on the same pixel into one point holding their maximum and its
        /// frequency. On plots denser than the pixel grid, each column then shows its peak once.
        /// </summary>
        private List<PointBin> CalcVisibleLines(int[] binPixels, int iMin, int iMax, double[] values, double deltaFreq,
                                                  AxisBase bAxis, AxisValue vAxis)
        {
            ScaleDouble vScale = vAxis.CurrentScale;
            List<PointBin> visibleLines = new List<PointBin>(Math.Min(bAxis.Control.PixelRange, binPixels.Length));

            if (binPixels.Length != 0)
            {
                int binPixel = binPixels[0];
                double binValue = values[iMin];
                double binFreq = MinBaseValue + iMin * deltaFreq;

                for (int i = iMin + 1, hi = 1; i <= iMax; i++, hi++)
                    if (binPixel == binPixels[hi])
                    {
                        if (values[i] > binValue)
                        {
                            binValue = values[i];
                            binFreq = MinBaseValue + i * deltaFreq;
                        }
                    }
                    else
                    {
                        // A pixel change emits the finished group and starts a new one from the
                        // current point.
                        visibleLines.Add(new PointBin(binFreq, binValue, binPixel, vScale.TransformToPixel(binValue)));
                        binPixel = binPixels[hi];
                        binFreq = MinBaseValue + i * deltaFreq;
                        binValue = values[i];
                    }
                // A NaN value in the last group emits no point.
                if (!Double.IsNaN(binValue))
                    visibleLines.Add(new PointBin(binFreq, binValue, binPixel, vScale.TransformToPixel(binValue)));
            }
            return visibleLines;
        }

        #endregion

        #region apply Zones

        /// <summary>
        /// Each point becomes a zero-width rectangle from its value pixel to the value axis bottom
        /// in the curve colour.
        /// </summary>
        private void ApplyNoZones(List<PointBin> visibleLines, ColorRectSet colRectSet, int vAxisMinPx)
        {
            Color c = GetMainColor();

            foreach (PointBin lb in visibleLines)
                colRectSet.Add(lb.pxX, lb.pxY, lb.pxX, vAxisMinPx, c);
        }

        /// <summary>
        /// Same banding as the bar version, but at a single x: the reached zone's band from the
        /// point value to its lower pixel, then every lower zone's full band.
        /// </summary>
        private void ApplyZonesY(List<PointBin> visibleLines, ColorRectSet colRectSet)
        {
            foreach (PointBin bin in visibleLines)
            {
                int indexClosestMatch = -1;
                // Add guarantees a segment whenever this method runs, so zds is not null.
                ZoneDataSegment zds = GetZoneDataSegment(bin.x);
                for (int j = zds.ZoneDataArray.Length - 1; j >= 0; j--)
                {
                    if (bin.y >= zds.ZoneDataArray[j].min)
                    {
                        indexClosestMatch = j;
                        break;
                    }
                }
                if (indexClosestMatch >= 0)
                {
                    colRectSet.Add(bin.pxX, bin.pxY, bin.pxX, zds.ZoneDataArray[indexClosestMatch].pxMin, zds.ZoneDataArray[indexClosestMatch].color);
                    for (int j = indexClosestMatch - 1; j >= 0; j--)
                        colRectSet.Add(bin.pxX, zds.ZoneDataArray[j].pxMax, bin.pxX, zds.ZoneDataArray[j].pxMin, zds.ZoneDataArray[j].color);
                }
            }
        }

        /// <summary>
        /// Same merge walk as the bar version over points ordered by x: the curve colour outside X
        /// zones and the zone colour inside, each line capped at the lowest Y zone of the covering
        /// segment.
        /// </summary>
        private void ApplyZonesX(List<PointBin> visibleLines, ColorRectSet colRectSet, AxisValue vAxis)
        {
            Color chartColor = GetMainColor();

            int chartColorBottom = vAxis.Control.PixelMin;

            double closestMinToVisibleBarPoints = 0;
            int closestMinToVisibleBarPointsPX = 0;
            PointBin point;
            int jj = 0, zoneIndex = 0;
            ZoneDataSegment zdsCache = null;

            // Points at or past a zone's max fall to the next zone or to the trailing loop.
            while (jj < visibleLines.Count && zoneIndex < visibleZonesX.Count)
            {
                while (jj < visibleLines.Count && visibleLines[jj].x < visibleZonesX[zoneIndex].min)
                {
                    if (zdsCache == null || visibleLines[jj].x > zdsCache.MaxXDimension)
                    {
                        zdsCache = GetZoneDataSegment(visibleLines[jj].x);
                        closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ? double.MaxValue : zdsCache.ZoneDataArray[0].min;
                        closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                    }

                    point = visibleLines[jj++];

                    // A point above the lowest Y zone is cut at that zone's pixel, leaving the
                    // part above to the bands from ApplyZonesY.
                    colRectSet.Add(point.pxX, (point.y > closestMinToVisibleBarPoints ? closestMinToVisibleBarPointsPX : point.pxY)
                        , point.pxX, chartColorBottom, chartColor);
                }

                Color zoneColor = visibleZonesX[zoneIndex].color;

                while (jj < visibleLines.Count && visibleLines[jj].x < visibleZonesX[zoneIndex].max)
                {
                    if (zdsCache == null || visibleLines[jj].x > zdsCache.MaxXDimension)
                    {
                        zdsCache = GetZoneDataSegment(visibleLines[jj].x);
                        closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ? double.MaxValue : zdsCache.ZoneDataArray[0].min;
                        closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                    }

                    point = visibleLines[jj++];
                    colRectSet.Add(point.pxX, (point.y > closestMinToVisibleBarPoints ? closestMinToVisibleBarPointsPX : point.pxY)
                        , point.pxX, chartColorBottom, zoneColor);
                }
                zoneIndex++;
            }

            while (jj < visibleLines.Count)
            {
                if (zdsCache == null || visibleLines[jj].x > zdsCache.MaxXDimension)
                {
                    zdsCache = GetZoneDataSegment(visibleLines[jj].x);
                    closestMinToVisibleBarPoints = zdsCache.ZoneDataArray.Length == 0 ? double.MaxValue : zdsCache.ZoneDataArray[0].min;
                    closestMinToVisibleBarPointsPX = vAxis.CurrentScale.TransformToPixel(closestMinToVisibleBarPoints);
                }

                point = visibleLines[jj++];

                colRectSet.Add(point.pxX, (point.y > closestMinToVisibleBarPoints ? closestMinToVisibleBarPointsPX : point.pxY)
                    , point.pxX, chartColorBottom, chartColor);
            }
        }

        #endregion

        #region apply data

        /// <summary>
        /// Same plane-rolling flow as the bar version: zones first, oldest sets dropped, then the
        /// new plane's rectangles are appended as the newest.
        /// </summary>
        public override void Add(ICurveData curveData, bool showInspectraXZones)
        {
            //base code filters the visible zone data
            base.Add(curveData, showInspectraXZones);

            //delete oldest fftPlane
            if (zData.Count >= manager.GetPlaneCount())
                zData.RemoveRange(0, zData.Count - manager.GetPlaneCount() + 1);


            //prepare
            double deltaFreq = curveData.GetDeltaBase();
            AxisBase bAxis = manager.GetBaseAxis();
            AxisValue vAxis = manager.GetValueAxis(curve);

            //for this plane only
            int iMin = (int)Math.Max(0.0, ((bAxis.CurrentScale.Min - MinBaseValue) / deltaFreq));
            // Indices select points whose x lies in the visible range by truncation. With base 0,
            // delta 10 and scale 24..76, iMin = 2 (x = 20) and iMax = 7 (x = 70), clamped to the
            // last data index.
            int iMax = (int)Math.Min(GetDataLength(curveData) - 1, ((bAxis.CurrentScale.Max - MinBaseValue) / deltaFreq));
            ColorRectSet colRectSet;
            // An empty set is still appended so plane positions stay aligned with the plane count.
            if (iMin > iMax)
            {
                colRectSet = new ColorRectSet(0, manager.GetBaseAlign());
            }
            else
            {
                int[] binPixels = CalcLinePixels(iMin, iMax, deltaFreq, bAxis);

                List<PointBin> visibleLines = CalcVisibleLines(binPixels, iMin, iMax, GetData(curveData), deltaFreq, bAxis, vAxis);
                colRectSet = new ColorRectSet(visibleLines.Count / 4, manager.GetBaseAlign());

                if (visibleZoneDataSegmentsY.Count == 0 && visibleZonesX.Count == 0)
                    ApplyNoZones(visibleLines, colRectSet, vAxis.Control.PixelMin);
                else
                {
                    if (visibleZoneDataSegmentsY.Count > 0)
                        ApplyZonesY(visibleLines, colRectSet);
                    ApplyZonesX(visibleLines, colRectSet, vAxis);
                }
            }
            // FinishAdd must run once all rectangles are added and before painting.
            colRectSet.FinishAdd(manager.GetPrinting(), this.manager.GetPrinting());
            zData.Add(colRectSet);
        }

        protected override void RemoveLast()
        {
            if (zData.Count > 0)
                zData.RemoveAt(zData.Count - 1);
        }

        #endregion

        #region paint methods

        /// <summary>
        /// Printing path: draws each colour group's zero-width rectangles with a pen in the faded,
        /// and in XOR mode inverted, colour; no fill is drawn.
        /// </summary>
        private void PaintPlus(Graphics gfx, ColorRectSet colRectSet, bool thickerAndXORColor, bool suppressBrush, int originalzIndex)
        {
            Pen pen = null;
            Color c;
            Rectangle[] rect;
            for (int j = 0; j < colRectSet.Count; j++)
            {
                c = colRectSet.GetColor(j);
                c = DoFading(c, originalzIndex);
                if (thickerAndXORColor)
                    c = Color.FromArgb((int)(255),
                                         (int)(c.R ^ 255),
                                         (int)(c.G ^ 255),
                                         (int)(c.B ^ 255));
                rect = colRectSet.GetRectangles(j);
                // The pen comes from the manager's resource manager for each colour.
                pen = manager.ResourceManager.ManagedPen(c);
                gfx.DrawRectangles(pen, rect);
            }
        }

        /// <summary>
        /// Screen path: selects the stock object as the brush so only outlines are drawn, then
        /// draws each colour group in one batch call and restores the previous pen and brush.
        /// </summary>
        private unsafe void PaintGdi(IntPtr hdc, ColorRectSet colRectSet, bool thickerAndXORColor, bool suppressBrush, int originalzIndex)
        {
            if (colRectSet.Count > 0)
            {
                IntPtr nullbrush = Gdi32.GetStockObject(5);

                Color c = colRectSet.GetColor(0);
                c = DoFading(c, originalzIndex);
                if (thickerAndXORColor)
                    c = Color.FromArgb((int)(255),
                                        (int)(c.R ^ 255),
                                        (int)(c.G ^ 255),
                                        (int)(c.B ^ 255));
                RECT[] rects = colRectSet.GetRects(0);

                IntPtr oldPen;
                if (!thickerAndXORColor)
                    oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                else
                    oldPen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c));

                // The stock object stays selected for all groups; only the pen changes per colour.
                IntPtr oldBrush = Gdi32.SelectObject(hdc, nullbrush);

                int length = rects.Length;
                if (length > 0)
                {
                    fixed (RECT* rectPointer = &rects[0])
                    {
                        qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rectPointer, rects.Length);
                    }
                }
                // Later groups are faded but not XOR-inverted and use the normal pen.
                for (int j = 1; j < colRectSet.Count; j++)
                {
                    c = colRectSet.GetColor(j);
                    c = DoFading(c, originalzIndex);
                    rects = colRectSet.GetRects(j);

                    Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));

                    length = rects.Length;
                    if (length > 0)
                    {
                        fixed (RECT* rectPointer = &rects[0])
                        {
                            qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)rectPointer, rects.Length);
                        }
                    }
                }
                Gdi32.SelectObject(hdc, oldBrush);
                Gdi32.SelectObject(hdc, oldPen);
                Gdi32.DeleteObject(nullbrush);
            }

        }

        /// <summary>
        /// Draws only while printing; plane mapping is the same as for bars, e.g. with 5 positions
        /// and 2 stored planes only zIndex 3 and 4 draw.
        /// </summary>
        public override void Paint(Graphics gfx, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            int planeCount = manager.GetPlaneCount();
            // A negative result means this position is older than any stored plane.
            zIndex += zData.Count - planeCount;
            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {
                ColorRectSet colRectSet = zData[zIndex];
                if (manager.GetPrinting())
                    PaintPlus(gfx, colRectSet, thickerAndXORColor, suppressBrush, originalzIndex);
            }
        }

        /// <summary>
        /// Screen-only counterpart; the Graphics overload handles printing.
        /// </summary>
        public override void Paint(IntPtr hdc, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            zIndex += zData.Count - manager.GetPlaneCount();
            if (!curve.IsHidden() && zIndex >= 0 && zIndex < zData.Count)
            {
                ColorRectSet colRectSet = zData[zIndex];
                if (!manager.GetPrinting())
                    PaintGdi(hdc, colRectSet, thickerAndXORColor, suppressBrush, originalzIndex);
            }
        }

        #endregion

        #region properties

        public override CurveStyle CurveStyle
        {
            get { return CurveStyle.Lines; }
        }

        #endregion

        #region cleanup methods

        /// <summary>
        /// Removes every stored plane; later Paint calls draw nothing until Add runs.
        /// </summary>
        public override void Clear()
        {
            zData.Clear();
        }

        #endregion

    }
}
