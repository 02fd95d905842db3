/*
 * Turns one curve's sampled values, spaced evenly along the base axis, into polygon and rectangle
 * sets for the visible range, one pair per plane, and later paints a chosen plane through either
 * GDI+ or native GDI. Add drives the pipeline: CalcBinPixels maps sample positions to pixels,
 * CalcVisibleBins reduces samples that share a pixel column to a few extreme points, and
 * CheckPixelLimits pulls coordinates into ±16000. The result is then either filled plainly
 * (ApplyNoZones) or cut into per-zone chunks (CalcCurveChunks) and colored by value-axis zones
 * (ApplyZonesY) and base-axis zones (ApplyZonesX). The two stored lists zDataPoly and zDataRect
 * are kept in step and read by both Paint overloads, which also use the zone lists
 * visibleZoneDataSegmentsY and visibleZonesX held by GraphPainter.
 */
extern alias qualeliaBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;
using System.Diagnostics;
using qualelia.Utility;
using qualelia.Logging;
namespace qualelia.View.FFT
{
    /// <summary>
    /// Painter for CurveStyle.Curve: fills the area between the curve and the value axis baseline,
    /// optionally split into colored zones, and can also draw the curve outline and sample dots.
    /// </summary>
    class CurvePainter : GraphPainter
    {
        
        /// <summary>
        /// Polygon sets per plane, oldest first; Add trims the front and appends, RemoveLast drops
        /// the newest, and both Paint overloads index it by plane.
        /// </summary>
        private List<ColorPolySet> zDataPoly;
        /// <summary>
        /// Rectangle sets per plane, kept parallel to zDataPoly: every Add, RemoveLast and Clear
        /// changes both lists, so the same index selects matching polygon and rectangle data.
        /// </summary>
        private List<ColorRectSet> zDataRect;
        
        public CurvePainter(IGraphManager manager, ICurve curve)
            : base(manager, curve)
        {
            zDataPoly = new List<ColorPolySet>();
            zDataRect = new List<ColorRectSet>();
        }

        public override bool MatchesCurveStyle(CurveStyle curveStyle)
        {
            return curveStyle == CurveStyle.Curve;
        }

        #region conversion
      
        // calculates the horizontal pixel of each bin (as reference at which the seperate paintings will be done)
        private int[] CalcBinPixels(int iMin, int iMax, double deltaFreq, AxisBase bAxis)
        {
           
            int[] binpixels = {}; 
            try
            {
                // One entry per sample index from iMin to iMax inclusive; for example iMin 2, iMax
                // 4, deltaFreq 0.5 and MinBaseValue 0 give the positions 1.0, 1.5 and 2.0.
                double[] binfreq = new double[iMax - iMin + 1];
                // Positions are built by repeated addition from the first index rather than by
                // multiplying each index.
                double f = MinBaseValue + iMin * deltaFreq;
                for (int i = 0; i < binfreq.Length; i++)
                {
                    binfreq[i] = f;
                    f += deltaFreq;
                }

                // The transform is not clamped, so far zoomed-in scales can give very large pixel
                // values; CheckPixelLimits deals with those after decimation.
                binpixels = bAxis.CurrentScale.TransformToPixelWithoutLimit(binfreq);
            }
            catch(Exception e)
            {
                // The arguments are logged for diagnosis and the exception is rethrown, so Add
                // gets no partial pixel array.
                qualeliaLogger.DebugFormat("CalcBinPixels: exception " + e.StackTrace + e.Message + " iMin = "+ iMin.ToString() + " iMax = " + iMax.ToString() + " deltafreq = " + deltaFreq.ToString());
                throw;
            }
            return binpixels;
        }
                
        
        /// <summary>
        /// Reduces samples iMin..iMax to the points worth drawing: consecutive samples whose pixel
        /// x is equal form one column, and each column is replaced by at most four points (its
        /// first value, minimum, maximum and last value) in an order that keeps the curve's shape.
        /// binPixels[k] must be the pixel of sample iMin + k, as CalcBinPixels produces it. The
        /// points are returned with value-axis pixels and are clamped by CheckPixelLimits.
        /// </summary>
        private List<PointBin> CalcVisibleBins(int[] binPixels, int iMin, int iMax, double[] values, double deltaFreq, AxisBase bAxis, AxisValue vAxis)
        {
            
            ScaleDouble vScale = vAxis.CurrentScale;
            // Capacity guess: when there are more samples than horizontal pixels, about three
            // points per pixel are expected, otherwise one per sample.
            List<PointBin> bins = new List<PointBin>(binPixels.Length > bAxis.Control.PixelRange ? bAxis.Control.PixelRange * 3 : binPixels.Length);
            if (binPixels.Length > 0)
            {
                int pxCurX = binPixels[0];
                double curX = iMin * deltaFreq;
                double curY = values[iMin];
                double minY = curY;
                double maxY = curY;
                // maxY0pt5 keeps the first value of the current column (it is only reset when a
                // new column starts), while curY trails one sample behind and holds the column's
                // last value when the column is closed.
                double maxY0pt5 = curY;
                int listIndex = 1;
                for (int i = iMin + 1; i <= iMax; i++)
                {
                    // Same pixel column as the previous sample: only the running extremes are
                    // updated, nothing is emitted yet.
                    if (pxCurX == binPixels[listIndex])
                    {
                        if (values[i] < minY)
                            minY = values[i];
                        if (values[i] > maxY)
                            maxY = values[i];
                    }
                    else //add new Bin
                    {
                        
                        // The column just ended is emitted. A flat column gives one point.
                        // Otherwise the first value and the last value are compared with the
                        // extremes, so that no value is emitted twice and the first point comes
                        // first and the last point comes last.
                        if(minY==maxY)
                        {
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                        }
                        else if(maxY0pt5 == minY)
                        {
                            // The column started at its minimum: minimum then maximum are emitted,
                            // plus the last value when that differs from the maximum.
                            if(curY == maxY)
                            {
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY))); 
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                        }
                            else
                            {
                                bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY)));
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                          bins.Add(new PointBin(curX, curY, pxCurX, vScale.TransformToPixelWithoutLimit(curY)));
                          
                            }
                        }
                        else if(maxY0pt5 == maxY)
                        {
                            // The column started at its maximum: this mirrors the branch above,
                            // with maximum then minimum.
                            if(curY == minY)
                            {
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY)));
                            }
                            else
                            {
                                bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY)));
                          bins.Add(new PointBin(curX, curY, pxCurX, vScale.TransformToPixelWithoutLimit(curY)));
                            }
                        }
                        else if(curY == maxY)
                        {
                            // The first value is neither extreme but the column ends at its
                            // maximum, so three points are enough: first, minimum, maximum.
                            bins.Add(new PointBin(curX, maxY0pt5, pxCurX, vScale.TransformToPixelWithoutLimit(maxY0pt5)));
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY))); 
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                        }
                        else if(curY == minY)
                        {
                            bins.Add(new PointBin(curX, maxY0pt5, pxCurX, vScale.TransformToPixelWithoutLimit(maxY0pt5)));
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY))); 
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY)));
                        }
                        else
                        {
                            // General case with four distinct roles; for example values 3, 7, 1, 5
                            // in one column emit 3, 7, 1, 5 at the same pixel x.
                            bins.Add(new PointBin(curX, maxY0pt5, pxCurX, vScale.TransformToPixelWithoutLimit(maxY0pt5)));
                          bins.Add(new PointBin(curX, maxY, pxCurX, vScale.TransformToPixelWithoutLimit(maxY)));
                          bins.Add(new PointBin(curX, minY, pxCurX, vScale.TransformToPixelWithoutLimit(minY)));
                          bins.Add(new PointBin(curX, curY, pxCurX, vScale.TransformToPixelWithoutLimit(curY)));
                        }
                        // The current sample opens the new column and is the first value, minimum
                        // and maximum of that column.
                        minY = values[i];
                        maxY = minY;
                        maxY0pt5 = minY;
                    }
                    // After this step curY, curX and pxCurX describe sample i, so when the next
                    // column is closed they refer to the last sample of the old column; every
                    // point of a column gets that sample's x.
                    curY = values[i];
                    curX += deltaFreq;
                    pxCurX = binPixels[listIndex];
                    listIndex++;
                }
                //add last bin
                bins.Add(new PointBin(curX, curY, pxCurX, vScale.TransformToPixelWithoutLimit(curY)));
            }
            // The final column contributes only its last sample (added just above); after that
            // every coordinate is brought into ±16000.
            CheckPixelLimits(bins);
            return bins;
        }
        
        /// <summary>
        /// Walks adjacent pairs (bins[i - 1], bins[i]) and, when any coordinate of the pair lies
        /// outside ±16000, moves the offending ends along the segment joining them onto the limit,
        /// so the drawn line keeps its direction. Expects at least one bin, because the closing
        /// clamp reads the last element.
        /// </summary>
        public static void CheckPixelLimits(List<PointBin> bins)
        {
            int valMax = 16000;
            int valMin = -16000;
     
            
            for (int i = 1; i < bins.Count; i++)
            {
                PointBin b1 = bins[i];
                PointBin b2 = bins[i - 1];
                // A flag is true when that coordinate lies outside [-16000, 16000].
                bool x1neg = b1.pxX > valMax || b1.pxX < valMin;
                bool x2neg = b2.pxX > valMax || b2.pxX < valMin;
                bool y1neg = b1.pxY > valMax || b1.pxY < valMin;
                bool y2neg = b2.pxY > valMax || b2.pxY < valMin;
                if (x1neg || x2neg || y1neg || y2neg)
                {
                    //first do the interpolation when x exceeds the valuemax or min, because the y value might be altered by this interpolation and the checking afterwards shoukld be done correctly
                    if (x1neg || x2neg)
                    {
                        LimitByInterpolationX(ref b1, ref b2);
                    }
                    if (y1neg || y2neg)
                    {
                        LimitByInterpolationY(ref b1, ref b2);
                    }
                    //shouldn't be necessary: but for safety
                    b2.pxX = Math.Max(Math.Min(b2.pxX, valMax), valMin);
                    b2.pxY = Math.Max(Math.Min(b2.pxY, valMax), valMin);
                    // The pair was handled as copies, so the adjusted values must be written back
                    // into the list; the next pass then starts from the adjusted bins[i].
                    bins[i] = b1;
                    bins[i - 1] = b2;
                }
               
            }
            // Inside the loop only the earlier element of each pair gets the hard clamp, so the
            // last element is clamped here on its own.
            int lastelementX = Math.Max(Math.Min(bins[bins.Count - 1].pxX, valMax), valMin);
            int lastelementY = Math.Max(Math.Min(bins[bins.Count - 1].pxY, valMax), valMin);
            if (lastelementX != bins[bins.Count - 1].pxX || lastelementY != bins[bins.Count - 1].pxY)
            {
                PointBin b2 = bins[bins.Count - 1];
                b2.pxX = lastelementX;
                b2.pxY = lastelementY;
                bins[bins.Count - 1] = b2;
            }

        } 
        /// <summary>
        /// Moves a pair's x coordinates that lie outside ±16000 onto the limit and recomputes y on
        /// the straight line through both points. Example: bin1 (-20000, 0) and bin2 (0, 100) give
        /// slope 100 / 20000 = 0.005, so bin1 becomes (-16000, 0.005 * 4000) = (-16000, 20).
        /// </summary>
        public static void LimitByInterpolationX(ref PointBin bin1, ref PointBin bin2)
        {
            int valMax = 16000;
            int valMin = -16000;
            double deltaPx_Y = bin2.pxY - bin1.pxY;
            double deltaPx_X = bin2.pxX - bin1.pxX;
            // A vertical or horizontal segment has no usable slope for this interpolation, so the
            // pair is returned unchanged.
            if (deltaPx_Y == 0 || deltaPx_X == 0)
            {
                return;
            }
            double M = deltaPx_Y / deltaPx_X;
            PointBin b1 = bin1;
            PointBin b2 = bin2;
            // All new y values are computed from the untouched bin1 and the slope M, so the order
            // of the adjustments below does not affect the results.
            if (bin1.pxX < valMin)
            {
                //bin2.pxX also is outside range, but maybe not too far outside the range.
                if (bin2.pxX > valMin)
                {
                    //interpolate new bin1 between old bin1 and old bin2, because old bin2 is between valmin and valmax while the old bin1 is not.
                    b1.pxX = valMin;
                    b1.pxY = (int)(M * (valMin - bin1.pxX) + bin1.pxY);
                }
                //we have nothing more to do because in other other cases the axis scaling is half or x2 or more of current. So the y will be sufficient outside range to do the clipping. This goes well until the maximum axixcontrol length and then delta Y can be too small for the painter in winforms to operate normally. (and doubles and floats will have overflow or other error). But such high and narrow bins are of no use in any case, because when these are send to the axispainter (horizontally painting) they will be clipped by the clipping rectangle if these bins are outside the maximum form area size.
                //so we also have nothing to do, because then the bins will be positioned just outside the clipping region and not visible.
            }
            else if (bin1.pxX > valMax && bin2.pxX < valMin)
            {
                // bin1 lies beyond the right limit while bin2 lies beyond the left limit, so bin1
                // is pulled back to +16000 on the same line.
                b1.pxX = valMax;
                b1.pxY = (int)(M * (valMax - bin1.pxX) + bin1.pxY);
            }

            // bin2 beyond the left limit with bin1 inside it: bin2 is placed at -16000, with y
            // extrapolated from bin1.
            if (bin2.pxX < valMin)
            {
                if (bin1.pxX > valMin)
                {
                    b2.pxX = valMin;
                    b2.pxY = (int)(M * (valMin - bin1.pxX) + bin1.pxY);
                }
            }
            else if (bin2.pxX > valMax && bin2.pxX < valMax)
            {
                b2.pxX = valMax;
                b2.pxY = (int)(M * (valMax - bin1.pxX) + bin1.pxY);
            }
            // The results are only written through the ref parameters at the end, after all of
            // them are computed from the original values.
            bin1 = b1;
            bin2 = b2;
        }
        /// <summary>
        /// Same idea as LimitByInterpolationX for the vertical axis: an out-of-range y is set to
        /// the limit and x is solved from x = (yLimit - y1) / M + x1. Example: bin1 (0, -20000) and
        /// bin2 (100, 0) give M = 200, so bin1 becomes ((-16000 + 20000) / 200, -16000) = (20,
        /// -16000).
        /// </summary>
        public static void LimitByInterpolationY(ref PointBin bin1, ref PointBin bin2)
        {
            int valMax = 16000;
            int valMin = -16000;
            double deltaPx_Y = bin2.pxY - bin1.pxY;
            double deltaPx_X = bin2.pxX - bin1.pxX;
            if (deltaPx_Y == 0 || deltaPx_X == 0)
            {
                return;
            }
            double M = deltaPx_Y / deltaPx_X;
            PointBin b1 = bin1;
            PointBin b2 = bin2;
            // Each end is checked against both limits separately, so a segment that crosses the
            // whole range gets both ends moved.
            if (bin1.pxY < valMin)
            {
                b1.pxY = valMin;
                b1.pxX = (int)((valMin - bin1.pxY) / M + bin1.pxX);
            }
            else if (bin1.pxY > valMax)
            {
                b1.pxY = valMax;
                b1.pxX = (int)((valMax - bin1.pxY) / M + bin1.pxX);
            }

            // bin1's original coordinates are used as the anchor here too, never the adjusted b1.
            if (bin2.pxY < valMin)
            {
                b2.pxY = valMin;
                b2.pxX = (int)((valMin - bin1.pxY) / M + bin1.pxX);
            }
            else if (bin2.pxY > valMax)
            {
                b2.pxY = valMax;
                b2.pxX = (int)((valMax - bin1.pxY) / M + bin1.pxX);
            }
            bin1 = b1;
            bin2 = b2;
        }
        #endregion conversion
        #region painting
        #region y-Zones

        /// <summary>
        /// Without zones the whole visible curve becomes one polygon in the main color: it starts
        /// at the baseline below the first point, follows every bin and closes at the baseline
        /// below the last point. An empty list adds nothing.
        /// </summary>
        private void ApplyNoZones(List<PointBin> bins, ColorPolySet colPolySet, int vAxisMinPx)
        {
            if (bins.Count == 0)
                return;
            Color curveColorNoIndex = GetMainColor();
            colPolySet.StartPoly(bins[0].pxX, vAxisMinPx, curveColorNoIndex);
            foreach (PointBin b in bins)
            {

                colPolySet.Add(b.pxX, b.pxY);
            }
            colPolySet.ClosePoly(bins[bins.Count - 1].pxX, vAxisMinPx);
        }
        /// <summary>
        /// Finds the x segment that holds b.x (MinXDimension inclusive, MaxXDimension exclusive)
        /// and, within it, the highest zone whose min is strictly below b.y. Zones are scanned from
        /// the last index down, which treats a higher index as a higher value range.
        /// </summary>
        private void CalcZoneAndSegmentIndex(PointBin b, out int zoneIndex, out int segmentIndex)
        {
            for (int j = 0; j < visibleZoneDataSegmentsY.Count; j++)
            {
                if ((visibleZoneDataSegmentsY[j].MinXDimension <= b.x && b.x < visibleZoneDataSegmentsY[j].MaxXDimension))
                {
                    for (int i = visibleZoneDataSegmentsY[j].ZoneDataArray.Length - 1; i >= 0; i--)
                    {
                        // Strict comparison: a value exactly equal to a zone's min counts as
                        // belonging to the zone below it, or to -1 for the lowest zone.
                        if (b.y > visibleZoneDataSegmentsY[j].ZoneDataArray[i].min)
                        {
                            zoneIndex = i;
                            segmentIndex = j;
                            return;
                        }
                    }
                    // The segment matched but the value is at or below every zone, so -1 marks
                    // "below all zones"; callers treat -1 as the unzoned area.
                    zoneIndex = -1;
                    segmentIndex = j;
                    return;
                    
                }
            }
            //normal flow can never reach this point, because the bins contain only valid x segments during calculation, therefor the segment also should be found above (and then calc and return the zone and segment index)
            zoneIndex = -1;
            // No segment contains b.x; CalcCurveChunks checks for the negative segment index and
            // skips the bin.
            segmentIndex = -1;
        }
        /// <summary>
        /// Unlike CalcZoneAndSegmentIndex this uses &gt;=, so a value equal to a zone's min falls
        /// inside that zone; used for points computed exactly on segment borders.
        /// </summary>
        private int GetZoneIndex(double y, int segmentIndex)
        {
            ZoneDataSegment zoneSegment = visibleZoneDataSegmentsY[segmentIndex];
            for (int i = zoneSegment.ZoneDataArray.Length - 1; i >= 0; i--)
            {
                if (y >= zoneSegment.ZoneDataArray[i].min)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the point where the segment binX1-binX2 reaches value y, interpolating x in data
        /// units and in pixels separately. Example: binX1 (x 10, y 0, px 100/200) and binX2 (x 20,
        /// y 10, px 110/100) with y 5 and pxY 150 give x 15 and pxX 100 + (-50 * 10) / (-100) =
        /// 105.
        /// </summary>
        private PointBin CalcOverlapBin(PointBin binX1, PointBin binX2, double y, int pxY)
        {
            double xValue = binX1.x + (y - binX1.y) * (binX2.x - binX1.x) / (binX2.y - binX1.y);
            // Integer arithmetic, so the pixel x is truncated; a flat pixel segment divides by 1
            // instead of 0.
            int pxXValue = binX1.pxX + (pxY - binX1.pxY) * (binX2.pxX - binX1.pxX) / (binX2.pxY == binX1.pxY ? 1 : binX2.pxY - binX1.pxY);
            return new PointBin(xValue, y, pxXValue, pxY);
        }
        /// <summary>
        /// Looks up zone iZone of x segment iSegment in the visible zone layout, with no range
        /// check.
        /// </summary>
        public ZoneData GetYZoneData(int iZone, int iSegment)
        {
        // this is only valid when the vertical zone axiscontrol hasn't changed its zones after creation of the CurvePainter
            return visibleZoneDataSegmentsY[iSegment].ZoneDataArray[iZone];
        }
        /// <summary>
        /// Splits the decimated curve into chunks that each lie in one value zone of one x segment.
        /// Wherever the line between two consecutive bins crosses a zone border or a segment
        /// border, an interpolated point is added that ends one chunk and starts the next, so
        /// neighbouring polygons meet exactly.
        /// </summary>
        private List<CurveZoneChunk> CalcCurveChunks(List<PointBin> bins)
        {
            List<CurveZoneChunk> curveChunks = new List<CurveZoneChunk>();
            if (bins.Count == 0)
                return curveChunks;
            // Initial capacity per chunk: at least 8 bins, or 1/64 of all bins for long curves.
            int chunkBinsCount = Math.Max(8, bins.Count / 64);
            PointBin b1 = bins[0];
            PointBin b2;
            PointBin b3;
            int pxY;
            double v;
            int nextZone;
            int nextSegment;
            int prevSegment;
            int prevZone;
            // The first bin opens the first chunk; every later bin is compared with the zone and
            // segment of the bin before it.
            CalcZoneAndSegmentIndex(b1, out prevZone, out prevSegment);
            CurveZoneChunk chunk = new CurveZoneChunk(prevZone, prevSegment, chunkBinsCount);
            chunk.bins.Add(b1);
            for (int i = 1; i < bins.Count; i++)
            {
                b2 = bins[i];
                CalcZoneAndSegmentIndex(b2, out nextZone, out nextSegment);
                // A bin outside every segment is skipped entirely; b1 is kept, so the next bin is
                // joined to the last valid one.
                if(nextSegment<0)
                {
                    qualeliaLogger.DebugFormat("Error: Segment index is negative in painter while calculating curve chunks, the painting will be disturbed");
                    continue;
                }
                //if in the same segment and in the same zone, add bin in existing chunk, else split over next...
                if (nextSegment >= 0 && (prevZone != nextZone || prevSegment != nextSegment))
                {
                    if (prevSegment == nextSegment)
                    {
                        if (prevZone < nextZone)
                        {
                            // Rising through one or more zones in the same segment: one crossing
                            // point is added per border passed, and each closes the current chunk
                            // and opens the chunk of the next zone.
                            for (int zoneIndex = prevZone; zoneIndex < nextZone; zoneIndex++)
                            {
                                // The border above zone index k is that zone's max; for -1 (below
                                // all zones) it is the min of zone 0.
                                v = (zoneIndex < 0) ? GetYZoneData(0, nextSegment).min : GetYZoneData(zoneIndex, nextSegment).max;
                                pxY = (zoneIndex < 0) ? GetYZoneData(0, nextSegment).pxMin : GetYZoneData(zoneIndex, nextSegment).pxMax;
                                b3 = CalcOverlapBin(b1, b2, v, pxY);
                                chunk.bins.Add(b3);
                                curveChunks.Add(chunk);
                                // Chunks that only span a zone which the line crosses completely
                                // get just the two crossing points, so capacity 2 is enough; only
                                // the chunk of the final zone gets the normal size.
                                chunk = new CurveZoneChunk(zoneIndex + 1, nextSegment, (zoneIndex == nextZone - 1) ? chunkBinsCount : 2);
                                chunk.bins.Add(b3);
                            }
                        }
                        else
                        {
                            // when prevZone > nextZone
                            for (int zoneIndex = prevZone; zoneIndex > nextZone; zoneIndex--)
                            {
                                // Falling: the border left behind is the min of the zone being
                                // left.
                                v = GetYZoneData(zoneIndex, nextSegment).min;
                                pxY = GetYZoneData(zoneIndex, nextSegment).pxMin;
                                b3 = CalcOverlapBin(b1, b2, v, pxY);
                                chunk.bins.Add(b3);
                                curveChunks.Add(chunk);
                                chunk = new CurveZoneChunk(zoneIndex - 1, nextSegment, (zoneIndex == nextZone + 1) ? chunkBinsCount : 2);
                                chunk.bins.Add(b3);
                            }
                        }
                    }
                    else
                    {
                        //b1 lies in xza and b2 in xzb with a < b
                        PointBin lowX,  highX;
                        lowX = new PointBin();
                        highX = new PointBin();
                        if (b1.x > b2.x)
                        {
                            // Segments are visited from prevSegment up to nextSegment, which needs
                            // increasing x; a bin order that goes backwards throws.
                            throw new Exception("ERROR in CalcCurveChunks: prevBin.x > curBin.x ");
                        }
                        
                        // Each segment the line passes gets its own sub-line from lowX to highX,
                        // clipped to that segment's x range, and is then split by zone like the
                        // same-segment case.
                        for (int j = prevSegment; j <= nextSegment; j++)
                        {
                            // In the first segment the sub-line starts at b1 and ends at the
                            // segment's right edge, in the last one it starts at the left edge and
                            // ends at b2, and in segments in between both ends lie on the edges.
                            if (j == prevSegment)
                            {
                                lowX.x = b1.x;
                                lowX.y = b1.y;
                                lowX.pxX = b1.pxX;
                                lowX.pxY = b1.pxY;
                                highX.x = visibleZoneDataSegmentsY[j].MaxXDimension;
                                GetYOnLine(b1, b2, highX.x, out highX.y, out highX.pxX, out highX.pxY);
                            }
                            else if (j == nextSegment)
                            {
                                lowX.x = visibleZoneDataSegmentsY[j].MinXDimension;
                                GetYOnLine(b1, b2, lowX.x, out lowX.y, out lowX.pxX, out lowX.pxY);
                                highX.x = b2.x;
                                highX.y = b2.y;
                                highX.pxX = b2.pxX;
                                highX.pxY = b2.pxY;
                            }
                            else
                            {
                                lowX.x = visibleZoneDataSegmentsY[j].MinXDimension;
                                GetYOnLine(b1, b2, lowX.x, out lowX.y, out lowX.pxX, out lowX.pxY);
                                highX.x = visibleZoneDataSegmentsY[j].MaxXDimension;
                                GetYOnLine(b1, b2, highX.x, out highX.y, out highX.pxX, out highX.pxY);
                            }
                            // Zones are judged at the two clipped ends within segment j, whose
                            // zone table can differ from the neighbouring segments.
                            int minYZoneIndex = GetZoneIndex(lowX.y, j);
                            int maxYZoneIndex = GetZoneIndex(highX.y, j);
                            if (minYZoneIndex == maxYZoneIndex)
                            {
                                // Still in b1's chunk: extend it to the segment edge.
                                if (j == prevSegment)
                                {
                                    chunk.bins.Add(highX);
                                }
                                else if (j == nextSegment)
                                {
                                    // Entering the last segment: the previous chunk is closed and
                                    // a chunk of this segment's zone starts at the left edge; b2
                                    // is appended later.
                                    curveChunks.Add(chunk);
                                    chunk = new CurveZoneChunk(minYZoneIndex, j, chunkBinsCount);
                                    chunk.bins.Add(lowX);
                                }
                                else
                                {
                                    curveChunks.Add(chunk);
                                    chunk = new CurveZoneChunk(minYZoneIndex, j, chunkBinsCount);
                                    chunk.bins.Add(lowX);
                                    chunk.bins.Add(highX);
                                }
                            }
                            else if (minYZoneIndex < maxYZoneIndex)
                            {
                                //split over border
                                for (int zoneIndex = minYZoneIndex; zoneIndex < maxYZoneIndex; zoneIndex++)
                                {
                                    // Same border choice as the same-segment rising case, read
                                    // from segment j.
                                    v = (zoneIndex < 0) ? GetYZoneData(0, j).min : GetYZoneData(zoneIndex, j).max;
                                    pxY = (zoneIndex < 0) ? GetYZoneData(0, j).pxMin : GetYZoneData(zoneIndex, j).pxMax;
                                    b3 = CalcOverlapBin(lowX, highX, v, pxY);
                                    chunk.bins.Add(b3);
                                    curveChunks.Add(chunk);
                                    chunk = new CurveZoneChunk(zoneIndex + 1, j, chunkBinsCount);
                                    chunk.bins.Add(b3);
                                }
                            }
                            else
                            {
                                //split over border
                                for (int zoneIndex = minYZoneIndex; zoneIndex > maxYZoneIndex; zoneIndex--)
                                {
                                    // Falling within segment j: cut at the min of each zone left
                                    // behind.
                                    v = GetYZoneData(zoneIndex, j).min;
                                    pxY = GetYZoneData(zoneIndex, j).pxMin;
                                    b3 = CalcOverlapBin(lowX, highX, v, pxY);
                                    chunk.bins.Add(b3);
                                    curveChunks.Add(chunk);
                                    chunk = new CurveZoneChunk(zoneIndex - 1, j, chunkBinsCount);
                                    chunk.bins.Add(b3);
                                }
                            }
                            // Ends the sub-line of segment j in whichever chunk is now current.
                            chunk.bins.Add(highX);
                        }

                    }
                    // The new zone and segment become the reference for the next bin only after a
                    // split.
                    prevZone = nextZone;
                    prevSegment = nextSegment;
                } // if (nextSegment >= 0 && (prevZone != nextZone || prevSegment != nextSegment))
                
                // Every valid bin ends up in the current chunk, split or not.
                chunk.bins.Add(b2);
                b1 = b2;
            }
            // The chunk still open after the last bin is added here; an empty input returns an
            // empty list earlier.
            curveChunks.Add(chunk);
            return curveChunks;
        }
        /// <summary>
        /// Builds a readable dump of every visible segment with its x range and its zones' min and
        /// max, one zone per line.
        /// </summary>
        private string GetDebugStringOfYSegmentsAndZones()
        {
            string retval = "";
            foreach (ZoneDataSegment x in this.visibleZoneDataSegmentsY)
            {
                retval += "Segment with index = " + x.Index.ToString() + " min= " + x.MinXDimension.ToString() + " max= " + x.MaxXDimension.ToString();
                if (x.ZoneDataArray != null)
                {
                    if (x.ZoneDataArray.Length > 0)
                    {
                        for (int i = 0; i < x.ZoneDataArray.Length; i++)
                        {
                            retval += "    Zone  with index = " + i.ToString() + " has min = " + x.ZoneDataArray[i].min.ToString() + " and has max = " + x.ZoneDataArray[i].max.ToString();
                            retval += "\n";
                        }
                    }
                }
                retval += "\n";
            }
            return retval;
        }

        /// <summary>
        /// Distance function to prevent double to int conversion problems. By calculating all different distances we check for points further or closer to the p2 point and safeguard for division by zero.
        /// </summary>
        private void GetYOnLine(PointBin p1, PointBin p2, double xValue, out double y, out int xPixel, out int yPixel)
        {
            // Straight-line y at xValue. Pixels are placed by the fraction of the distance from p2
            // instead of a fresh transform. Example: p1 (x 0, y 0, px 0/100), p2 (x 10, y 20, px
            // 50/0), xValue 5 give y 10, yd = xd = 0.5, pixel (25, 50).
            y = ((p2.y - p1.y) / (p2.x - p1.x)) * (xValue - p1.x) + p1.y;
            double xd,yd;
            if (p2.y - p1.y != 0)
            {
                yd = ((p2.y - y) / (p2.y - p1.y));
            }
            else
            {
                yd = 0;
            }
            if (p2.x - p1.x != 0)
            {
                xd = ((p2.x - xValue) / (p2.x - p1.x));
            }
            else
            {
                xd = 0;
            }
            // A negative fraction would put the pixel beyond p2, so it is clamped to 0, which
            // means p2's own pixel.
            if (yd < 0)
            {
                yd = 0;
            }
            if (xd < 0)
            {
                xd = 0;
            }
            // When the denominator was zero the fraction is 0 and the result is exactly p2's
            // pixel.
            yPixel = (int)Math.Round(p2.pxY - (p2.pxY - p1.pxY) * yd);
            xPixel = (int)Math.Round(p2.pxX - (p2.pxX - p1.pxX) * xd);
        }



        /// <summary>
        /// For each chunk inside a value zone, fills from the zone's lower pixel edge up to the
        /// curve in the zone's color, and fills every lower-index zone over the chunk's full x
        /// width as a rectangle, since the curve lies above all of them there. Chunks below all
        /// zones (-1) are left to ApplyZonesX.
        /// </summary>
        private void ApplyZonesY(List<CurveZoneChunk> curveChunks, ColorPolySet colPolySet, ColorRectSet colRectSet)
        {
            foreach (CurveZoneChunk chunk in curveChunks)
            {
                if (chunk.iZoneY < 0)
                    continue;
                if (chunk.bins.Count == 0)
                    continue;
                PointBin firstBin = chunk.bins[0];
                PointBin lastBin = chunk.bins[chunk.bins.Count - 1];

                //paint Polygon with curExternal/curTopping
                int y = visibleZoneDataSegmentsY[chunk.iSegment].ZoneDataArray[chunk.iZoneY].pxMin;
                // The polygon base is this zone's pxMin, not the axis baseline; the area under it
                // is covered by the rectangles below.
                colPolySet.StartPoly(firstBin.pxX, y, visibleZoneDataSegmentsY[chunk.iSegment].ZoneDataArray[chunk.iZoneY].color);

                foreach (PointBin b in chunk.bins)
                {
                    colPolySet.Add(b.pxX, b.pxY);
                }
                colPolySet.ClosePoly(lastBin.pxX, y);

                //paint filled Rectangles of curExternal/curTopping for other Zones
                for (int iZoneAbove = 0; iZoneAbove < chunk.iZoneY; iZoneAbove++)
                {
                    // Zone indices lower than the chunk's zone cover the value ranges the curve
                    // has fully passed in this x span.
                    ZoneData zone = visibleZoneDataSegmentsY[chunk.iSegment].ZoneDataArray[iZoneAbove];

                    colRectSet.Add(firstBin.pxX, zone.pxMin, lastBin.pxX, zone.pxMax, zone.color);
                }
            }
        }
        #endregion
        #region x-Zones
        /// <summary>
        /// Walks the bins once against the x zones in order: bins before a zone's min are filled in
        /// the main color, bins up to the zone's max in the zone's color, and bins past the last
        /// zone in the main color again. Every polygon is closed down to vMin.
        /// </summary>
        private void ApplyPolyX(List<PointBin> bins, ColorPolySet colPolySet, int vMin)
        {
            if (bins.Count == 0)
                return;
            Color cCurve = GetMainColor();//curEmb

            int iBin = 0;   // der gerade aktuelle bin
            int iZone = 0;  // die aktuelle Zone

            PointBin b = bins[0];
            while ((iBin < bins.Count) && (iZone < visibleZonesX.Count))
            {//compare zone.min of the current internal zone with bins of span above lastextremevalue
                // The test uses <, but the inner loop takes bins while x <= min, so a bin exactly
                // on the border belongs to the polygon before the zone.
                if ((iBin < bins.Count) && (bins[iBin].x < visibleZonesX[iZone].min))
                {//color area under the curve in curCurve until zone.min, create a poly and use that also for the printing
                    colPolySet.StartPoly(bins[iBin].pxX, vMin, cCurve);

                    while ((iBin < bins.Count) && (bins[iBin].x <= visibleZonesX[iZone].min))
                    {
                        b = bins[iBin++];
                        colPolySet.Add(b.pxX, b.pxY);
                    }
                    colPolySet.ClosePoly(b.pxX, vMin);
                    // Step back one bin so the next polygon starts on the last point of this one
                    // and the filled areas join without a gap.
                    if (iBin < bins.Count)
                        iBin--;
                }

                //color area under the curve in curZone until zone.max
                if ((iBin < bins.Count) && (bins[iBin].x < visibleZonesX[iZone].max))
                {//if data are present in this zone, color the space underneath these extrema

                    // Zones lying wholly to the left of the current bin fail this test and are
                    // passed over by iZone++.
                    colPolySet.StartPoly(bins[iBin].pxX, vMin, visibleZonesX[iZone].color); //now color the zone with color

                    while ((iBin < bins.Count) && (bins[iBin].x <= visibleZonesX[iZone].max))
                    {
                        b = bins[iBin++];
                        colPolySet.Add(b.pxX, b.pxY);
                    }
                    colPolySet.ClosePoly(b.pxX, vMin);
                    if (iBin < bins.Count)
                        iBin--;
                }
                iZone++;
            }

            // Bins remaining after the last zone, or every bin when there are no x zones, get the
            // main color.
            if (iBin < bins.Count) //there are data above the highest zone
            {
                colPolySet.StartPoly(bins[iBin].pxX, vMin, cCurve);
                while (iBin < bins.Count)
                {
                    b = bins[iBin++];
                    colPolySet.Add(b.pxX, b.pxY);
                }
                colPolySet.ClosePoly(b.pxX, vMin);
            }
        }

        /// <summary>
        /// Same walk as ApplyPolyX, but each x range becomes one rectangle from pxMin to pxMax
        /// instead of a polygon, covering a band of constant height.
        /// </summary>
        private void ApplyRectX(List<PointBin> bins, ColorRectSet colRectSet, int pxMin, int pxMax)
        {
            Color cCurve = GetMainColor();//curEmb

            int pxLeft = 0;
            int iBin = 0;   // der gerade aktuelle bin
            int iZone = 0;  // die aktuelle Zone

            while ((iBin < bins.Count) && (iZone < visibleZonesX.Count))
            {//compare zone.min of the current internal zone with bins of span above lastextremevalue
                if ((iBin < bins.Count) && (bins[iBin].x < visibleZonesX[iZone].min))
                {//color area under the curve in curCurve until zone.min
                    pxLeft = bins[iBin].pxX;
                    while ((iBin < bins.Count) && (bins[iBin].x <= visibleZonesX[iZone].min))
                    {
                        iBin++;
                    }
                    // iBin - 1 is the last bin taken in the range, so the rectangle runs from the
                    // range's first pixel to its last.
                    colRectSet.Add(pxLeft, pxMin, bins[iBin - 1].pxX, pxMax, cCurve);
                    if (iBin < bins.Count)
                        iBin--;
                }

                //color area under the curve in curZone until zone.max
                if ((iBin < bins.Count) && (bins[iBin].x < visibleZonesX[iZone].max))
                {//if data are present in this zone, color the space underneath these extrema
                    pxLeft = bins[iBin].pxX;
                    while ((iBin < bins.Count) && (bins[iBin].x <= visibleZonesX[iZone].max))
                    {
                        iBin++;
                    }
                    colRectSet.Add(pxLeft, pxMin, bins[iBin - 1].pxX, pxMax, visibleZonesX[iZone].color);
                    if (iBin < bins.Count)
                        iBin--;
                }
                iZone++;
            }

            if (iBin < bins.Count)
            {
                // Everything after the last zone becomes one main-colored rectangle up to the
                // final bin.
                colRectSet.Add(bins[iBin].pxX, pxMin, bins[bins.Count - 1].pxX, pxMax, cCurve);
            }
        }

        /// <summary>
        /// Adds base-axis zone coloring to every chunk: chunks below all value zones are filled as
        /// polygons down to the value axis's minimum pixel, and chunks inside a value zone get
        /// rectangles from that pixel up to the lowest value zone's lower edge, under the colors
        /// added by ApplyZonesY.
        /// </summary>
        private void ApplyZonesX(List<CurveZoneChunk> curveChunks, ColorPolySet colPolySet, ColorRectSet colRectSet, AxisValue vAxis)
        {
            int basePxMin = vAxis.Control.PixelMin;
            foreach (CurveZoneChunk chunk in curveChunks)
            {
                // The band top is the pixel of the segment's lowest zone min; with no zones in the
                // segment double.MaxValue is passed to the transform.
                int pxMax = vAxis.CurrentScale.TransformToPixel((visibleZoneDataSegmentsY[chunk.iSegment].ZoneDataArray.Length > 0) ? visibleZoneDataSegmentsY[chunk.iSegment].ZoneDataArray[0].min : double.MaxValue);
                
                if (chunk.iZoneY == -1)
                {
                    ApplyPolyX(chunk.bins, colPolySet, basePxMin);
                }
                else
                {
                    ApplyRectX(chunk.bins, colRectSet, basePxMin, pxMax);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the drawable data for one new plane and appends it. Apart from the early return
        /// when the sample spacing is not positive, a polygon set and a rectangle set are always
        /// appended, even when nothing is visible, so the plane indexing in Paint stays aligned.
        /// </summary>
        public override void Add(ICurveData curveData, bool showInspectraXZones)
        {
            base.Add(curveData, showInspectraXZones);

            // Both lists are trimmed from the oldest end to one less than the plane count so the
            // append below restores the limit; for example 3 planes and 3 entries remove 1, then
            // the append brings it back to 3.
            if (zDataPoly.Count >= manager.GetPlaneCount())
                zDataPoly.RemoveRange(0, zDataPoly.Count - manager.GetPlaneCount() + 1);
            if (zDataRect.Count >= manager.GetPlaneCount())
                zDataRect.RemoveRange(0, zDataRect.Count - manager.GetPlaneCount() + 1);

            double deltaFreq = curveData.GetDeltaBase();
            // Without a positive spacing no index range can be computed; the method returns before
            // anything is appended.
            if (deltaFreq <= 0)
                return;

            AxisBase bAxis = manager.GetBaseAxis();
            AxisValue vAxis = manager.GetValueAxis(curve);

            int bMin = 0;
            int bMax = 0;
            try
            {
                // First visible sample index, floored and never below 0. Example: MinBaseValue 0,
                // delta 2, visible 10..50 and 100 samples give bMin 5 and bMax min(99, ceil(50.5 /
                // 2)) = 26.
                bMin = (int)Math.Max(0, (bAxis.CurrentScale.Min - MinBaseValue)
                   / deltaFreq);

                //afgeronding omhoog
                bMax = (int)Math.Min(GetDataLength(curveData) - 1,
                    Math.Ceiling((bAxis.CurrentScale.Max - MinBaseValue + 0.5) / deltaFreq));
            }
            catch (Exception e)
            {
                // On failure the exception is logged and bMin and bMax stay 0, so only sample 0 is
                // processed when data exists.
                qualeliaLogger.DebugFormat(e.StackTrace);
            }

            // Empty data returns before CalcBinPixels would read past the end of the values.
            if (GetDataLength(curveData) == 0)
                return;

            ColorPolySet colPolySet;
            ColorRectSet colRectSet;
            // Nothing in view: empty sets still take the plane's slot.
            if (bMin > bMax)
            {
                colPolySet = new ColorPolySet(0, manager.GetBaseAlign());
                colRectSet = new ColorRectSet(0, manager.GetBaseAlign());                
            }
            else
            {
                // Pixels, decimation and clamping run in this order, so the zone code only sees
                // points clamped to ±16000.
                int[] binPixels = CalcBinPixels(bMin, bMax, deltaFreq, bAxis);
                List<PointBin> bins = CalcVisibleBins(binPixels, bMin, bMax, GetData(curveData),
                    deltaFreq, bAxis, vAxis);
                colPolySet = new ColorPolySet(bins.Count / 8, manager.GetBaseAlign());
                // Only when neither value zones nor base zones are visible is the curve filled as
                // a single plain polygon.
                if (visibleZoneDataSegmentsY.Count == 0 && visibleZonesX.Count == 0)
                {
                    colRectSet = new ColorRectSet(0, manager.GetBaseAlign());                    
                    ApplyNoZones(bins, colPolySet, vAxis.Control.PixelMin);
                }
                else  //apply zones
                {
                    colRectSet = new ColorRectSet(bins.Count / 32, manager.GetBaseAlign());
                    
                    List<CurveZoneChunk> curveChunks = CalcCurveChunks(bins);
                    // Value-zone coloring runs only when at least one segment has zones; base-zone
                    // coloring always runs on the chunks.
                    if (GetMinimumOfSmallestZone() != double.MaxValue)
                        ApplyZonesY(curveChunks, colPolySet, colRectSet);
                    ApplyZonesX(curveChunks, colPolySet, colRectSet, vAxis);
                }
            }
            // The polygon set is flagged for transparent fill, printing or sample dots; the
            // rectangle set gets transparency and printing as separate flags.
            colPolySet.FinishAdd(curve.GetRealFillStyle()==FillStyle.Trans ||manager.GetPrinting() || DrawingSamplesRequired());
            colRectSet.FinishAdd(curve.GetRealFillStyle()==FillStyle.Trans, manager.GetPrinting());
            zDataPoly.Add(colPolySet);
            zDataRect.Add(colRectSet);
        }

        /// <summary>
        /// Lowest zone min over all visible segments, reading index 0 of each as the lowest;
        /// double.MaxValue when no segment has zones.
        /// </summary>
        private double GetMinimumOfSmallestZone()
        {
            double min = double.MaxValue;
            foreach (ZoneDataSegment z in visibleZoneDataSegmentsY)
                if (z.ZoneDataArray.Length > 0)
                    if (z.ZoneDataArray[0].min < min)
                        min = z.ZoneDataArray[0].min;
            return min;
        }
        #region paint

        /// <summary>
        /// Drops the newest plane from both lists; empty lists are left as they are.
        /// </summary>
        protected override void RemoveLast()
        {
            if (zDataPoly.Count > 0)
                zDataPoly.RemoveAt(zDataPoly.Count - 1);
            if (zDataRect.Count > 0)
                zDataRect.RemoveAt(zDataRect.Count - 1);
        }
               
        /// <summary>
        /// GDI+ drawing of one plane: filled rectangles first, then per polygon set the filled
        /// polygons and, if drawLine is set, the outline. Each color is faded for originalzIndex
        /// and, in XOR mode, inverted. With chartColorBrushOverrule every fill uses the settings'
        /// chartColor instead of the zone color.
        /// </summary>
        private void PaintPlus(Graphics gfx, ColorPolySet lineWithRectOnUnder, ColorRectSet rects, bool drawLine, bool thickerAndXORColor, bool chartColorBrushOverrule, bool suppressBrush, int originalzIndex)
        {
            try
            {
                Color c;

                System.Drawing.Point[][] polys;
                Rectangle[] Calcedrects;
                Pen p = null;
                
                Brush b = null;
                // Polygon fill is on for any fill style but None, or when the chart color
                // overrules.
                bool useFill = curve.GetRealFillStyle() != FillStyle.None || chartColorBrushOverrule;
                //filled rectangles
                if (curve.GetRealFillStyle() != FillStyle.None || chartColorBrushOverrule && !suppressBrush)
                {
                    // Because && binds tighter than ||, the rectangles above are filled for any
                    // fill style but None regardless of suppressBrush; suppressBrush only matters
                    // for the chart color case.
                    for (int i = 0; i < rects.Count; i++)
                    {
                        c = rects.GetColor(i);
                        c = DoFading(c,originalzIndex);
                        if (thickerAndXORColor)
                        {
                            // Inversion keeps full alpha and flips each channel, for example (10,
                            // 200, 255) becomes (245, 55, 0).
                            c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                        }
                        Calcedrects = rects.GetRectangles(i);
                        if (chartColorBrushOverrule)
                            b = manager.ResourceManager.ManagedBrush(manager.GetResourceSettings().chartColor ,false);
                        else
                            b = manager.ResourceManager.ManagedBrush(c, curve.GetRealFillStyle() == FillStyle.Trans);
                        if (Calcedrects.Length > 0)
                            gfx.FillRectangles(b, Calcedrects);
                    }
                }

                // Every polygon set may have its own color, so the color and brush are chosen per
                // set.
                for (int i = 0; i < lineWithRectOnUnder.Count; i++)
                {
                    c = lineWithRectOnUnder.GetColor(i);
                    c = DoFading(c, originalzIndex);
                    if (thickerAndXORColor)
                    {
                        c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                    }
                    polys = lineWithRectOnUnder.GetPolygons(i);
                    //filled Polygons
                    if (useFill==true && suppressBrush == false)
                    {
                        // For transparent fill ManagedBrush is asked for a transparent variant;
                        // the chart color brush is always opaque.
                        if (chartColorBrushOverrule)
                            b = manager.ResourceManager.ManagedBrush(manager.GetResourceSettings().chartColor,false);
                        else
                            b = manager.ResourceManager.ManagedBrush(c, curve.GetRealFillStyle()==FillStyle.Trans);
                        foreach (System.Drawing.Point[] p2 in polys)
                        {
                            gfx.FillPolygon(b, p2);
                        }
                    }
                    if (drawLine)
                    {
                        if (thickerAndXORColor)
                        {
                            p = manager.ResourceManager.ManagedSpecialPen(c, 3, false);
                        }
                        else
                        {
                            p = manager.ResourceManager.ManagedPen(c);
                        }

                        for (int i2 = 0; i2 < polys.Length; i2++)
                        {
                            // The first and last point of each polygon are the baseline corners,
                            // so copying from index 1 with length minus 2 leaves only the curve
                            // itself to stroke.
                            Point[] myArray = new Point[polys[i2].Length - 2];
                            Array.Copy( polys[i2], 1, myArray,0, myArray.Length);
                            // DrawLines needs at least two points; shorter outlines are skipped.
                            if (myArray.Length > 1)
                            gfx.DrawLines(p, myArray);
                          }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Sample dots are wanted when the visible base range covers at most 20 sample spacings;
        /// for example range 0..100 with spacing 5 gives 20 (dots), with spacing 4 gives 25 (no
        /// dots). A zero spacing gives none.
        /// </summary>
        private bool DrawingSamplesRequired()
        {
            double deltaFreq = curve.GetDeltaBase();
            if (deltaFreq == 0)
                return false;
            ScaleDouble bScale = manager.GetBaseAxis().CurrentScale;
            return (bScale.Max - bScale.Min) / deltaFreq <= 20;
        }

        // GDI-code
        #region GDI


        private unsafe void DrawPolys(IntPtr hdc, POINT[][] polys, bool nullBrush) 
        {
            // With nullBrush each polygon is stroked as a polyline through the pinned point array,
            // with a count of length minus 2 as in the GDI+ path, which leaves the baseline
            // corners out of the outline; otherwise it is drawn as a closed polygon with the brush
            // selected in hdc.
            if (nullBrush)
            {
                for (int i = 0; i < polys.Length; i++)
                {
                    if (polys[i].Length > 0)
                        fixed (POINT* pp = &polys[i][0])
                        {
                            qualeliaBase::qualelia.Utility.FastGDI.Polyline(hdc, (IntPtr)pp, 1, polys[i].Length - 2);
                        }
                }
            }
            else
            {
                for (int i = 0; i < polys.Length; i++)
                {
                    // Polygon fills with the brush and outlines with the pen already selected into
                    // hdc by the caller.
                    Gdi32.Polygon(hdc, polys[i], polys[i].Length);
                }
            }
        }

        /// <summary>
        /// Native GDI drawing of one plane, used when not printing. Rectangles are drawn first with
        /// a matching pen and brush, then each polygon set with its own pen and brush. The pen and
        /// brush selected before the first set are saved and restored at the end, so hdc leaves in
        /// its original state.
        /// </summary>
        private unsafe void PaintGdi(IntPtr hdc, ColorPolySet lineWithRectOnUnder, ColorRectSet rects, bool nullBrush, bool thickerAndXORColor, bool chartColorBrushOverrule, bool suppressBrush, int originalzIndex)
        {
            if (lineWithRectOnUnder.Count > 0)
            {
                Color c;
                IntPtr nullBr;
                POINT[][] polys;
                IntPtr oldpen; 
                IntPtr oldbrush;
                
                // | and && group as (filled or chart color) and not suppressed, so suppressBrush
                // turns off the rectangles in every case here.
                if (!nullBrush | chartColorBrushOverrule && !suppressBrush)
                { 
                    //filled rectangles
                    RECT[] calcedrects;
                    for (int i = 0; i < rects.Count; i++)
                    {
                        c = rects.GetColor(i);
                        c = DoFading(c,originalzIndex);
                        if (chartColorBrushOverrule)
                        {
                            if (thickerAndXORColor)
                            {
                                c = manager.GetResourceSettings().chartColor;
                                c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                            }
                            else
                            { c = manager.GetResourceSettings().chartColor; }
                        }
                        else if (thickerAndXORColor)
                        {
                            c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                        }
                        calcedrects = rects.GetRects(i);
                        // Pen and brush get the same color so the rectangle border does not stand
                        // out from its fill.
                        Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                        Gdi32.SelectObject(hdc, manager.ResourceManager.NativeBrush(c));
                        if (calcedrects.Length > 0)
                            fixed (RECT* pr = &calcedrects[0])
                            {
                                qualeliaBase::qualelia.Utility.FastGDI.Rectangles(hdc, (IntPtr)pr, calcedrects.Length);
                            }
                    }
                }

                // nullBr is used below wherever no fill is wanted, and is deleted when painting
                // ends.
                nullBr = Gdi32.GetStockObject(5);
                c = lineWithRectOnUnder.GetColor(0);
                c = DoFading(c, originalzIndex);
                if (thickerAndXORColor)
                {
                    c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                }
                polys = lineWithRectOnUnder.GetPolys(0);
                // The first set is handled outside the loop so the SelectObject results, the
                // objects hdc held before, can be stored for restoring.
                if (!thickerAndXORColor)
                    oldpen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                else
                    oldpen = Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c)); 
                // Without the chart color this picks nullBr when nullBrush or suppressBrush is
                // set; with the chart color only suppressBrush selects nullBr.
                if (!chartColorBrushOverrule)
                    oldbrush = Gdi32.SelectObject(hdc, (nullBrush && !chartColorBrushOverrule) | suppressBrush ? nullBr : manager.ResourceManager.NativeBrush(c));
                else
                    oldbrush = Gdi32.SelectObject(hdc, (nullBrush && !chartColorBrushOverrule) | suppressBrush ? nullBr : manager.ResourceManager.NativeBrush(manager.GetResourceSettings().chartColor));

                PaintGdiHelpDrawPolys(chartColorBrushOverrule, hdc, ref polys, nullBrush, thickerAndXORColor, c,suppressBrush);

                // The other sets repeat the first set's selection without keeping the returned
                // objects.
                for (int i = 1; i < lineWithRectOnUnder.Count; i++)
                {
                    c = lineWithRectOnUnder.GetColor(i);
                    c = DoFading(c, originalzIndex);
                    if (thickerAndXORColor)
                    {
                        c = Color.FromArgb(255, c.R ^ 255, c.G ^ 255, c.B ^ 255);
                    }
                    polys = lineWithRectOnUnder.GetPolys(i);

                    if (!thickerAndXORColor)
                        Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                    else
                        Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c));
                    if (!chartColorBrushOverrule)
                        Gdi32.SelectObject(hdc, (nullBrush && !chartColorBrushOverrule) | suppressBrush ? nullBr : manager.ResourceManager.NativeBrush(c));
                    else
                        Gdi32.SelectObject(hdc, (nullBrush && !chartColorBrushOverrule) | suppressBrush ? nullBr : manager.ResourceManager.NativeBrush(manager.GetResourceSettings().chartColor));

                    PaintGdiHelpDrawPolys(chartColorBrushOverrule, hdc, ref polys, nullBrush, thickerAndXORColor, c, suppressBrush);
                }

                // The original brush and pen go back into hdc before nullBr is deleted.
                Gdi32.SelectObject(hdc, oldbrush);
                Gdi32.SelectObject(hdc, oldpen);
                Gdi32.DeleteObject(nullBr);
            }
        }

        /// <summary>
        /// Without the chart color the polygons go straight to DrawPolys. With it, they are first
        /// drawn as filled polygons with a chart-colored pen and the selected brush, then stroked
        /// again in the curve color c so the curve line keeps its own color over the chart-colored
        /// area.
        /// </summary>
        private unsafe void PaintGdiHelpDrawPolys(bool chartColorBrushOverrule, IntPtr hdc, ref POINT[][] polys, bool nullBrush, bool thickerAndXORColor, Color c, bool suppressBrush)
        {
            if (!chartColorBrushOverrule)
            {
                DrawPolys(hdc, polys, nullBrush);
            }
            else
            {
                Color cclr = manager.GetResourceSettings().chartColor;

                if (!thickerAndXORColor)
                    Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(cclr));
                else
                    Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(cclr));
                // Polygon uses whatever brush PaintGdi selected: the chart color brush, or nullBr
                // when suppressed.
                for (int i = 0; i < polys.Length; i++)
                {
                    Gdi32.Polygon(hdc, polys[i], polys[i].Length);
                }
                // The curve's pen is selected again before the outline pass so the line is drawn
                // in the faded or inverted curve color.
                if (!thickerAndXORColor)
                    Gdi32.SelectObject(hdc, manager.ResourceManager.NativePen(c));
                else
                    Gdi32.SelectObject(hdc, manager.ResourceManager.NativeThickPen(c));
                for (int i = 0; i < polys.Length; i++)
                {
                    if (polys[i].Length > 0)
                        fixed (POINT* pp = &polys[i][0])
                        {
                            qualeliaBase::qualelia.Utility.FastGDI.Polyline(hdc, (IntPtr)pp, 1, polys[i].Length - 2);
                        }
                }
            }
        }

        #endregion

        /// <summary>
        /// GDI+ entry point. Printing draws fill and outlines; on screen, only transparent fill is
        /// painted here, without outlines, and other fill styles are left to the native GDI
        /// overload. Sample dots are added only when a single plane is shown.
        /// </summary>
        public override void Paint(Graphics gfx, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            int originalzIndex = zIndex;
            int usedPlanes = manager.GetPlaneCount();
            // zIndex counts planes up to the plane count, but fewer sets may be stored, so it is
            // shifted to line the newest set up with the highest plane. Example: 4 planes and 2
            // stored sets map zIndex 3 to 1 and zIndex 0 or 1 to negative values, which draw
            // nothing.
            zIndex += zDataPoly.Count - usedPlanes;
            if (!curve.IsHidden())
                if (zIndex >= 0 && zIndex < zDataPoly.Count) 
                {
                    ColorPolySet lineWithRectOnUnder = zDataPoly[zIndex];
                    ColorRectSet rects = zDataRect[zIndex];

                    try
                    {
                        bool chartColorBrushOverrule = false;
                        // The chart color overrule applies only with several planes, the
                        // visibility option on and no fill, and never when brushes are suppressed.
                        if (!suppressBrush)
                            chartColorBrushOverrule = manager.GetPlaneCount() != 1 && curve.GetImproveVisibilityOfCurvesIfNoFill() && curve.GetRealFillStyle() == FillStyle.None;

                        // Printing always strokes outlines since this path is the only one used
                        // then.
                        if(manager.GetPrinting())
                        {
                            PaintPlus(gfx, lineWithRectOnUnder, rects, true, thickerAndXORColor, chartColorBrushOverrule, suppressBrush, originalzIndex);
                        }
                        else if (curve.GetRealFillStyle() == FillStyle.Trans)
                            PaintPlus(gfx, lineWithRectOnUnder, rects, false, thickerAndXORColor, chartColorBrushOverrule, suppressBrush, originalzIndex);
                        // DrawSamples does its own check of whether the zoom shows few enough
                        // samples.
                        if (usedPlanes == 1)
                        {
                            DrawSamples(gfx, lineWithRectOnUnder);
                        }
                    }
                    catch (OverflowException e)
                    {
                        // Overflow while drawing is logged with both sets dumped and then
                        // swallowed, so this plane is left out and painting goes on.
                        qualeliaLogger.Log(Level.Debug, "FFTView: CurvePainter.Paint -> OverflowException");
                        qualeliaLogger.Log(Level.Debug, "ColorRectSet:");
                        qualeliaLogger.Log(Level.Debug, rects.ToString());
                        qualeliaLogger.Log(Level.Debug, "ColPolySet:");
                        qualeliaLogger.Log(Level.Debug, lineWithRectOnUnder.ToString());
                        qualeliaLogger.Log(Level.Debug, e.StackTrace);
                    }
                }
        }

        /// <summary>
        /// method for the gdi paint code - see <see cref="Paint(Graphics, int, bool, bool)"/>.
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="zIndex"></param>
        /// <param name="thickerAndXORColor"></param>
        /// <param name="suppressBrush"></param>
        public override void Paint(IntPtr hdc, int zIndex, bool thickerAndXORColor, bool suppressBrush)
        {
            // Same plane mapping as the GDI+ overload (zIndex shifted by stored count minus plane
            // count).
            int originalzIndex = zIndex;
            int usedPlanes = manager.GetPlaneCount();
            zIndex += zDataPoly.Count - usedPlanes;
            if (!curve.IsHidden())
                if (zIndex >= 0 && zIndex < zDataPoly.Count) 
                {
                    ColorPolySet lineWithRectOnUnder = zDataPoly[zIndex];
                    ColorRectSet rects = zDataRect[zIndex];
                    // During printing the GDI+ overload does all the drawing, so this path draws
                    // nothing.
                    if (!manager.GetPrinting())
                    {
                        bool chartColorBrushOverrule = false;
                        if (!suppressBrush)
                            chartColorBrushOverrule = manager.GetPlaneCount() != 1 && curve.GetImproveVisibilityOfCurvesIfNoFill() && curve.GetRealFillStyle() == FillStyle.None;

                        // Only an opaque fill style uses real brushes here; transparent and none
                        // are drawn with the null brush, which leaves transparent fills to the
                        // GDI+ path.
                        PaintGdi(hdc, lineWithRectOnUnder, rects, !(curve.GetRealFillStyle() == FillStyle.Opaque), thickerAndXORColor, chartColorBrushOverrule, suppressBrush, originalzIndex);
                        

                    }
                }
        }

        #endregion

        public override CurveStyle CurveStyle
        {
            get {return CurveStyle.Curve ; }
        }

        /// <summary>
        /// Clears both lists, so Paint draws nothing until Add runs again.
        /// </summary>
        public override void Clear()
        {
            zDataPoly.Clear();
            zDataRect.Clear();
        }

        /// <summary>
        /// Marks every data point of the given polygon sets with a small dot in the main color,
        /// only when DrawingSamplesRequired says the zoom shows few enough samples.
        /// </summary>
        public void DrawSamples(Graphics gfx, ColorPolySet colPolySet)
        {
            if (!DrawingSamplesRequired())
                return;
            Color rcLineColor = GetMainColor();
            Brush sampleBrush = manager.ResourceManager.ManagedBrush(rcLineColor , false); 

            ScaleDouble scale = manager.GetBaseAxis().CurrentScale;

            // The caller's smoothing mode is saved and restored around the dots.
            SmoothingMode oldMode = gfx.SmoothingMode;
            gfx.SmoothingMode = SmoothingMode.HighSpeed;
            for (int iPoly = 0; iPoly < colPolySet.Count; iPoly++)
            {
                System.Drawing.Point[][] lines = colPolySet.GetPolygons(iPoly);
                for (int iLine = 0; iLine < lines.Length; iLine++)
                {//ignore first and last point, the first and last points are used special to draw a polygon between the axis and lineCoords
                    // Indices 1 to length minus 2 leave out the two baseline corners that open and
                    // close every polygon.
                    for (int iPoint = 1; iPoint < lines[iLine].Length - 1; iPoint++)
                    {
                        DrawSample(gfx, sampleBrush, scale, lines[iLine][iPoint]);
                    }
                }
            }
            gfx.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Fills a 5 by 5 pixel circle centred on p; drawing errors are logged and ignored, so one
        /// bad point does not stop the rest.
        /// </summary>
        public void DrawSample(Graphics g, Brush sampleBrush,
           ScaleDouble scale, Point p)
        {
            try
            {
                g.FillEllipse(sampleBrush, p.X - 2.5f, p.Y - 2.5f, 5, 5);
            }
            catch(Exception e)
            {
                qualeliaLogger.Log(Level.Exception, e.Message);
            }
        }
        /// <summary>
        /// Overload for native POINT values: converts to a System.Drawing.Point and uses a brush in
        /// the main color.
        /// </summary>
        public void DrawSample(Graphics gfx, ScaleDouble scale, POINT p)
        {
            Point point = new Point(p.x, p.y);

            DrawSample(gfx, manager.ResourceManager.ManagedBrush(GetMainColor(), false), scale, point);

        }
        #endregion
    }
}
