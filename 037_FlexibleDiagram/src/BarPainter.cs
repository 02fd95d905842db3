/*
 * Turns each incoming CurveData into colored bar rectangles and, for PQU harmonic curves, thin
 * threshold polygons, keeping one rectangle set and one polygon set per depth plane. Add builds
 * both sets through SetPolyRectSet. CalcVisibleBars reduces the signal to one bin per pixel span,
 * then one of three coloring routines splits each bin into rectangles. zData and pData are trimmed
 * and appended together, so the newest pair maps to the last plane. The hdc path paints whenever
 * not printing, the Graphics path when printing or for the Trans fill style, and PaintLimits
 * overlays thresholds on the front plane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.Utility;

namespace FlexibleDiagram
{
	class BarPainter : Painter
	{
		/// <summary>
		/// Rectangle sets per plane, oldest first; pData is kept in step index for index, and after
		/// each Add both hold at most PlaneCount sets.
		/// </summary>
		List<ColorRectSet> zData;
	    List<ColorPolySet> pData;
		List<double> allHorPositions;

		public BarPainter(Manager manager, ItemCurve curve)
			: base(manager, curve)
		{
			zData = new List<ColorRectSet>();
			pData = new List<ColorPolySet>();

			allHorPositions = new List<double>();
		}

        /// <summary>
        /// Keeps the bars within or next to the visible base-axis range, merging samples whose
        /// pixel span ends at the same PxHigh into one bar that keeps the largest value. Pixel
        /// spans come from BarAndPointBinHelp, built over every curve item sharing this curve's x
        /// axis.
        /// </summary>
        List<BarBin> CalcVisibleBars(CurveData cData, AxisBase bAxis, AxisValue vAxis)
        {
            List<BarBin> visibleBars = new List<BarBin>();

            ScaleDouble valueScale = vAxis.CurrentScale;
            ScaleDouble barScale = bAxis.CurrentScale;

            List<IItem> items = manager.AcManager.Items.FindAll(delegate(IItem x) { return (x is ItemCurve && ((x as ItemCurve).XAxis == curve.XAxis)); });
            List<double> allHorPositions = GetAllHorPositions(cData);

            int lastPxHigh = Int32.MinValue;
            double lastY = Double.MinValue;

            BarBin bar = new BarBin();
            BarAndPointBinHelp helper = new BarAndPointBinHelp(curve, items, bAxis, cData, allHorPositions);

            for (int i = 0; i < cData.SignalRelativePosition.Count; i++)
            {
                double pos = cData.SignalRelativePosition[i];
                double val = cData.SignalsData[i];

                // A sample is dropped only when a neighbour already lies beyond the visible range,
                // so one sample just outside each edge is kept.
                if (i + 1 < cData.SignalRelativePosition.Count && cData.SignalRelativePosition[i + 1] < barScale.Min)
                    continue;
                if (i > 0 && cData.SignalRelativePosition[i - 1] > barScale.Max)
                    continue;

                if (!helper.SetPxLowAndHigh(i))
                    continue;
                

                // Example: samples 3 and 5 whose spans both end at PxHigh 40 give one bin with y
                // 5; a sample ending at 41 then opens the next bin.
                if (lastPxHigh != helper.PxHigh)
                {
                    bar = new BarBin(pos, helper.PxLow, helper.PxHigh, val, valueScale.TransformToPixel(val));

                    visibleBars.Add(bar);
                }
                else if (i > 0)
                {
                    // Merges into the last bin with the larger value so far and writes the bin
                    // back into the last list slot.
                    bar.y = Math.Max(val, lastY);
                    bar.pxY = valueScale.TransformToPixel(bar.y);

                    visibleBars[visibleBars.Count - 1] = bar;
                }

                lastPxHigh = helper.PxHigh;
                lastY = bar.y;
            }

            return visibleBars;
        }

        void ApplyNoZonesY(List<BarBin> visibleBars, ColorRectSet colRectSet)
        {
			ScaleDouble scaleY = GetVerticalScale();

			// Baseline is the pixel of 0 when bars start from zero, otherwise the pixel of the
			// vertical scale's minimum; both other coloring routines use the same rule.
			int bottom;
			if (curve.Settings.BarsStartFromZero)
			{
				bottom = scaleY.TransformToPixel(0);
			}
			else
			{
				bottom = scaleY.TransformToPixel(scaleY.Min);
			}

			Color c = GetColor(curve.ColorIndex);
			foreach (BarBin bar in visibleBars)
			{
                colRectSet.Add(bar.pxX1, bar.pxY, bar.pxX2, bottom, c);
			}
        }

		/// <summary>
		/// Colors each bar against its harmonic limit: the part above the limit gets
		/// ColorExceededHarmonicBars and the rest the curve color. The limit comes from the tick
		/// whose RelativePosition equals the bar's truncated xCenter.
		/// </summary>
		void ApplyHarmonicLimitZonesY(CurveData curveData, List<BarBin> visibleBars, ColorRectSet colRectSet, AxisValue vAxis)
		{
			ScaleDouble scaleY = GetVerticalScale();

			bool zero = curve.Settings.BarsStartFromZero;

		    Color c1 = GetColor(curve.ColorIndex);
			Color c2 = curve.Settings.ColorExceededHarmonicBars;

			int bottom;
			if (zero)
			{
				bottom = scaleY.TransformToPixel(0);
			}
			else
			{
				bottom = scaleY.TransformToPixel(scaleY.Min);
			}

            double[] limitData = curve.GetLimits();

			// The tick search resumes after the last match, so a bar whose tick lies before that
			// point is not matched and keeps harmo at Int32.MinValue, which gives no limit.
			int from = 0;
		    for (int i = 0; i < visibleBars.Count; i++)
		    {
		        BarBin bar = visibleBars[i];
		        // Stays -1, meaning no limit, when coloring is off, limitData has no entry for the
		        // harmonic, or the THD limit is NaN.
		        double currentThreshold = -1;
				if (curve.Settings.ShowColoredExceededHarmonicBars)
				{
					int xPosition = (int)visibleBars[i].xCenter;
					int harmo = Int32.MinValue;
					for (int k = from; k < curveData.Ticklist.ticks.Count; k++)
					{
						if (curveData.Ticklist.ticks[k].RelativePosition == xPosition)
						{
							from = k + 1;
							harmo = (int)curveData.Ticklist.ticks[k].Harmonic;
							break;
						}
					}

					if (harmo >= 0)
					{
                        if (limitData != null && harmo < limitData.Length)
                        {
                            currentThreshold = limitData[harmo];
                        }
					}
					//  THD
					else if (harmo == -1)
					{
						var thdLimit = curve.GetTHDLimit();
						if (!Double.IsNaN(thdLimit))
						{
							currentThreshold = thdLimit;
						}
					}
				}

			    // Example: limit 4 and value 6 give a curve-colored part from the baseline to the
			    // pixel of 4 and an exceeded-colored part from there to the pixel of 6; a bar at
			    // or below its limit stays one piece.
			    if (currentThreshold < 0 || bar.y <= currentThreshold)
			    {
                    // up to zero or bottom
                    colRectSet.Add(bar.pxX1, bar.pxY, bar.pxX2, bottom, c1);
			    }
			    else
			    {
			        int top = scaleY.TransformToPixel(currentThreshold);
			        colRectSet.Add(bar.pxX1, top, bar.pxX2, bottom, c1);
			        colRectSet.Add(bar.pxX1, bar.pxY, bar.pxX2, top, c2);
			    }

			}
		}


        /// <summary>
        /// Splits each bar into bands from visibleZonesY, whose entries carry a Limit, its pixel Px
        /// and a Color. Zones are walked from the last index down, and each counted zone closes a
        /// band starting at the previous band edge. Nothing is added when the curve has no value
        /// axis.
        /// </summary>
        void ApplyZonesY(List<BarBin> visibleBars, ColorRectSet colRectSet)
        {
            ScaleDouble scaleY = GetVerticalScale();
            AxisValue vAxis = manager.AcManager.GetValueAxis(curve);
            if (vAxis == null)
                return;

            bool zero = curve.Settings.BarsStartFromZero;

            bool baseHorizontal = manager.LayoutManager.BaseAlign == Alignment.Horizontal;
            // Pixel direction depends on both base alignment and axis flip; the test below uses
            // them to pick Min or Max for clamping.
            bool axisFlipped = vAxis.Flipped;

            int bottom;
            if (zero)
            {
                bottom = scaleY.TransformToPixel(0);
            }
            else
            {
                bottom = scaleY.TransformToPixel(scaleY.Min);
            }

            foreach (BarBin bar in visibleBars)
            {
				// Non-negative bar: bands run from the bar top, one per zone whose Limit is below
				// the value, and a zone pixel past the baseline is clamped to it.
				if (bar.y >= 0)
                {
                    int lastPx = bar.pxY;
                    int pxZ = -1;

                    for (int i = visibleZonesY.Count - 1; i >= 0; i--)
                    {
                        if (bar.y <= visibleZonesY[i].Limit)
                            continue;

                        if (!axisFlipped == baseHorizontal)
                            pxZ = Math.Min(bottom, visibleZonesY[i].Px);
                        else
                            pxZ = Math.Max(bottom, visibleZonesY[i].Px);

                        // Equal pixels would make an empty rectangle, so none is added.
                        if (pxZ != lastPx)
                        {
                            colRectSet.Add(bar.pxX1, lastPx, bar.pxX2, pxZ, visibleZonesY[i].Color);
                        }

                        lastPx = pxZ;
                    }
                }
                else if (zero)
                {
                    // Negative bar on a zero baseline: bands start at the baseline, only zones
                    // with negative Limit count, and each is clamped to the bar's end pixel.
                    int lastPx = bottom;
                    int pxZ = -1;

                    for (int i = visibleZonesY.Count - 1; i >= 0; i--)
                    {
                        if (visibleZonesY[i].Limit >= 0)
                            continue;

                        if (!axisFlipped == baseHorizontal)
                            pxZ = Math.Min(visibleZonesY[i].Px, bar.pxY);
                        else
                            pxZ = Math.Max(visibleZonesY[i].Px, bar.pxY);

                        if (pxZ != lastPx)
                        {
                            colRectSet.Add(bar.pxX1, lastPx, bar.pxX2, pxZ, visibleZonesY[i].Color);
                        }

                        lastPx = pxZ;
                    }
                }
                else
                {
                    // Negative bar without zero baseline: bands start at the bar top and use zone
                    // pixels unclamped.
                    int lastPx = bar.pxY;
                    int pxZ = -1;

                    for (int i = visibleZonesY.Count - 1; i >= 0; i--)
                    {
                        if (visibleZonesY[i].Limit >= bar.y)
                            continue;

                        pxZ = visibleZonesY[i].Px;

                        if (pxZ != lastPx)
                        {
                            colRectSet.Add(bar.pxX1, lastPx, bar.pxX2, pxZ, visibleZonesY[i].Color);
                        }

                        lastPx = pxZ;
					}
                }
            }
        }

        /// <summary>
        /// Before building, trims zData and pData to PlaneCount minus one sets, dropping the
        /// oldest, so Add's append leaves at most PlaneCount. Example: PlaneCount 3 with 3 stored
        /// sets removes 1; PlaneCount 1 empties both lists.
        /// </summary>
        void SetPolyRectSet(CurveData curveData, ref ColorPolySet colPolySet, ref ColorRectSet colRectSet)
        {
            base.Add(curveData);

            if (zData.Count >= manager.LayoutManager.PlaneCount)
                zData.RemoveRange(0, zData.Count - (manager.LayoutManager.PlaneCount - 1));
            if (pData.Count >= manager.LayoutManager.PlaneCount)
                pData.RemoveRange(0, pData.Count - (manager.LayoutManager.PlaneCount - 1));

            AxisValue vAxis = manager.AcManager.GetValueAxis(curve);

            List<BarBin> visibleBars = CalcVisibleBars(curveData, manager.AbManager.Axes[curve.XAxis], vAxis);

            // Zone bands need the LimitsOverall mode and at least one visible zone; PQULimits gets
            // harmonic splitting plus threshold polygons; any other mode draws plain bars.
            if (curve.Settings.DynamicColors == DynamicColorType.LimitsOverall && visibleZonesY.Count != 0)
            {
                ApplyZonesY(visibleBars, colRectSet);
			}
            else
            {
				if (curve.Settings.DynamicColors == DynamicColorType.PQULimits)
                {
					ApplyHarmonicLimitZonesY(curveData, visibleBars, colRectSet, vAxis);
					
					AddHarmonicThresholds(curveData, visibleBars, vAxis, ref colPolySet);
                }
                else
                {
                    ApplyNoZonesY(visibleBars, colRectSet);
				}
            }

            // Both sets are finished before Add stores them; the rectangle set is told whether
            // fill is translucent and whether the view is printing.
            colRectSet.FinishAdd(curve.FillStyle == FillStyle.Trans, ((CustomPrintControlBase)manager.View).Printing);

            colPolySet.FinishAdd(true);
        }

        /// <summary>
        /// Adds a thin band at each bar's harmonic limit across the bar's width, only for PQU
        /// curves with a limit type and thresholds switched on.
        /// </summary>
        void AddHarmonicThresholds(CurveData curveData, IEnumerable<BarBin> visibleBars, AxisValue vAxis,  ref ColorPolySet colPolySet)
        {
            if (!curve.IsPQU)
                return;
            if (curve.Settings.PQUSettings.LimitType == PQULimitType.None)
                return;
            if (!curve.Settings.ShowHarmonicThresholds)
                return;

            ScaleDouble scaleY = vAxis.CurrentScale;
            if (scaleY == null)
                return;

            double[] limitData = curve.GetLimits();

            Color c = curve.Settings.ColorHarmonicThresholds;
            int from = 0;

            foreach (BarBin bar in visibleBars)
            {
                int xPosition = (int)bar.xCenter;
                // Starts at -1, so a bar with no matching tick takes the THD branch below.
                int harmo = -1;
                for (int k = from; k < curveData.Ticklist.ticks.Count; k++)
                {
                    if (curveData.Ticklist.ticks[k].RelativePosition == xPosition)
                    {
                        from = k + 1;
                        harmo = (int)curveData.Ticklist.ticks[k].Harmonic;
                        break;
                    }
                }

		        double y = -1;
		        if (harmo >= 0)
		        {
                    if (limitData != null && harmo < limitData.Length)
                    {
                        y = limitData[harmo];
                    }
		        }
		        //  THD
		        else if (harmo == -1)
		        {
		            var thdLimit = curve.GetTHDLimit();
		            if (!Double.IsNaN(thdLimit))
		            {
		                y = thdLimit;
		            }
		        }
                if (y < 0) continue;


                int x1 = bar.pxX1;
                int x2 = bar.pxX2;
                int pxY = scaleY.TransformToPixel(y);

                // Band runs from pxY - 1 to pxY + 1; a limit at pixel 120 gives 119 to 121 across
                // x1 to x2.
                colPolySet.StartPoly(x1, pxY - 1, c);
                colPolySet.Add(x1, pxY + 1);
                colPolySet.Add(x2, pxY + 1);
                colPolySet.Add(x2, pxY - 1);
                colPolySet.ClosePoly(x1, pxY - 1);
            }
        }


        /// <summary>
        /// Fills fresh sets, built with the current base alignment, and appends them as the newest
        /// plane.
        /// </summary>
        public override void Add(CurveData curveData)
        {
            base.Add(curveData);

            Alignment align = manager.LayoutManager.BaseAlign;

            ColorRectSet colRectSet = new ColorRectSet(0, align);
            ColorPolySet colPolySet = new ColorPolySet(0, align);

            SetPolyRectSet(curveData, ref colPolySet, ref colRectSet);

            zData.Add(colRectSet);
            pData.Add(colPolySet);
        }

        protected override void RemoveLast()
        {
            if (zData.Count > 0)
                zData.RemoveAt(zData.Count - 1);
            if (pData.Count > 0)
                pData.RemoveAt(pData.Count - 1);
        }

        /// <summary>
        /// GDI+ painting per color group: outline with a pen of the curve's PenWidth when drawFrame
        /// is set, then a fill unless the style is Transparent, with alpha scaled from Opacity
        /// percent, e.g. 100 gives 255.
        /// </summary>
        void PaintPlus(Graphics gfx, ColorRectSet colRectSet, bool drawFrame)
		{
			Pen p = null;
			Brush b = null;
			int penWidth = curve.Settings.PenWidth;
			for (int l = 0; l < colRectSet.Count; l++)
			{
				Color c = colRectSet.GetColor(l);
				Rectangle[] r = colRectSet.GetRectangles(l);
				if (drawFrame)
				{
					p = manager.ResManager.ManagedPen(c, penWidth);
					gfx.DrawRectangles(p, r);
				}

				if (curve.FillStyle != FillStyle.Transparent)
				{
					b = manager.ResManager.ManagedBrush(c, curve.FillStyle == FillStyle.Trans, curve.Opacity*255/100);
					gfx.FillRectangles(b, r);
				}
			}
		}

		/// <summary>
		/// Native GDI painting: selects a pen and a brush per color group and draws its rectangles
		/// in one FastGDI call; with nullBrush set, the stock object in nullbrush replaces the fill
		/// so only outlines appear.
		/// </summary>
		void PaintGdi(IntPtr hdc, ColorRectSet colRectSet, bool nullBrush)
		{
			if (colRectSet.Count > 0)
			{
				int penWidth = curve.Settings.PenWidth;
				IntPtr nullbrush = Gdi32.GetStockObject(5);
				Color c = colRectSet.GetColor(0);
				RECT[] r = colRectSet.GetRects(0);
				// The objects returned by the first selection are selected back at the end,
				// leaving the device context as found.
				IntPtr orgpen = Gdi32.SelectObject(hdc, manager.ResManager.NativePen(c, penWidth));
				IntPtr orgbrush = Gdi32.SelectObject(hdc, nullBrush ? nullbrush : manager.ResManager.NativeBrush(c));
                unsafe
                {
                    // &r[0] would throw on an empty array, hence the check; fixed pins the array
                    // during the native call.
                    if (r.Length != 0)
                    {
                        fixed (RECT* pR = &r[0])
                        {
                            FastGDI.Rectangles(hdc, (IntPtr)pR, r.Length);
                        }
                    }
                }
				for (int l = 1; l < colRectSet.Count; l++)
				{
					c = colRectSet.GetColor(l);
					r = colRectSet.GetRects(l);
					Gdi32.SelectObject(hdc, manager.ResManager.NativePen(c, penWidth));
					Gdi32.SelectObject(hdc, nullBrush ? nullbrush : manager.ResManager.NativeBrush(c));
                    unsafe
                    {
                        if (r.Length != 0)
                        {
                            fixed (RECT* pR = &r[0])
                            {
                                FastGDI.Rectangles(hdc, (IntPtr)pR, r.Length);
                            }
                        }
                    }
				}
				Gdi32.SelectObject(hdc, orgbrush);
				Gdi32.SelectObject(hdc, orgpen);
				Gdi32.DeleteObject(nullbrush);
			}
		}

        public override void Paint(Graphics gfx, int zIndex)
        {
			// Maps planes to stored sets: with PlaneCount 3 and 2 sets, plane 2 gives set 1, the
			// newest, and plane 0 gives -1, which draws nothing.
			zIndex = zIndex + zData.Count - manager.LayoutManager.PlaneCount;
			if (!curve.IsActive())
				return;

			if (zIndex < 0 || zIndex >= zData.Count)
				return;

            ColorRectSet colRectSet = zData[zIndex];

            try
            {
                // On screen this path handles only Trans fill, without frames; the hdc overload
                // draws the rest when not printing.
                if (((CustomPrintControlBase)manager.View).Printing)
                {
                    PaintPlus(gfx, colRectSet, true);
                }
                else if (curve.FillStyle == FillStyle.Trans)
                {
                    // No Frame
                    PaintPlus(gfx, colRectSet, false);
                }
            }
            catch (OverflowException oe)
            {
                // Logs the rectangle set and stack trace at debug level, then the manager applies
                // a freshly created settings object.
                qualeliaLogger.Log(Level.Debug, "FlexibleDiagramView: BarPainter.Paint -> OverflowException");
                qualeliaLogger.Log(Level.Debug, "ColorRectSet:");
                qualeliaLogger.Log(Level.Debug, colRectSet.ToString());
                qualeliaLogger.Log(Level.Debug, oe.StackTrace);
                //Request new settings
                manager.ApplySettings(manager.CreateSettings());
            }
        }

        /// <summary>
        /// Overlays threshold lines and filled threshold polygons on the front plane only, in that
        /// plane's coordinates; the offset is read before the index is remapped.
        /// </summary>
        public override void PaintLimits(Graphics gfx, int zIndex)
        {
            Size planeOffset = manager.LayoutManager.GetPlaneOffset(zIndex);

            if (zIndex != (manager.LayoutManager.PlaneCount - 1))
                return;

            zIndex = zIndex + zData.Count - manager.LayoutManager.PlaneCount;
            if (!curve.IsActive())
                return;
            if (zIndex < 0 || zIndex >= zData.Count)
                return;

            // Saved and restored at the end so later painting is not left shifted and clipped to
            // this plane.
            Region origClip = gfx.Clip;
            Matrix origMatrix = gfx.Transform;

            //restrict region to this paneling almost but not entirely

            Size planeSize = manager.LayoutManager.PlaneSize;

            Matrix m = origMatrix.Clone();

            m.Translate(planeOffset.Width, planeOffset.Height);

            gfx.Transform = m;

            gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));

            DrawThresholdLines(gfx);

            ColorPolySet colPolySet = pData[zIndex];

            for (int l = 0; l < colPolySet.Count; l++)
            {
                Color c = colPolySet.GetColor(l);
                Point[][] p = colPolySet.GetPolygons(l);

				if (curve.FillStyle != FillStyle.Transparent)
				{
					Brush b = manager.ResManager.ManagedBrush(c, false);

					foreach (Point[] p2 in p)
						gfx.FillPolygon(b, p2);
				}
            }

            gfx.Clip = origClip;
            gfx.Transform = origMatrix;
        }



		/// <summary>
		/// Draws only when not printing; every style but Opaque uses the null brush, so Trans bars
		/// get outlines here and their translucent fill from the Graphics overload.
		/// </summary>
		public override void Paint(IntPtr hdc, int zIndex)
		{
            zIndex = zIndex + zData.Count - manager.LayoutManager.PlaneCount;
            if (!curve.IsActive())
				return;
            if (zIndex < 0 || zIndex >= zData.Count)
				return;

			ColorRectSet colRectSet = zData[zIndex];

            if (!((CustomPrintControlBase)manager.View).Printing)
            {
			    PaintGdi(hdc, colRectSet, !(curve.FillStyle == FillStyle.Opaque));
            }
        }

        public override CurveStyle CurveStyle
        {
            get { return CurveStyle.Bars; }
        }

        public override void Clear()
        {
            zData.Clear();
            pData.Clear();
        }
	}
}
