/*
 * Turns each incoming CurveData into small squares, one per kept sample, and stores one finished
 * rectangle set per depth plane. Add goes through CreateRectSet, which trims the plane list, thins
 * the samples in CalcVisibleDots and colors each dot either with the curve color or by the zone
 * below its value. The Graphics path paints when printing or for the Trans fill style, the hdc
 * path whenever not printing, and PaintLimits adds only threshold lines on the front plane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.Utility;

namespace FlexibleDiagram
{
	class DotPainter : Painter
	{
		/// <summary>
		/// Rectangle sets per plane, oldest first; after each Add it holds at most PlaneCount sets.
		/// </summary>
		List<ColorRectSet> zData;

		public DotPainter(Manager manager, ItemCurve curve)
			: base(manager, curve)
		{
			zData = new List<ColorRectSet>();
		}

		/// <summary>
		/// Determines the point-radius of a dot
		/// </summary>
		/// <returns>Point-radius of the dot</returns>
		public int GetDotRadius()
		{
			// Integer division: PenWidth 1 or 2 gives radius 1, 3 or 4 gives 2.
			return (curve.Settings.PenWidth + 1) / 2;
		}

		/// <summary>
		/// Determines whether duplicated points and verticals should be hidden
		/// </summary>
		/// <param name="bAxis">Considered rangeAxis is always the rangeAxis from this painter's curve</param>
		/// <param name="signalRelativePositions">List of all relative signal positions</param>
		/// <returns>TRUE if equal successive dots should be hidden</returns>
		public bool EnableDotCohesion(AxisBase bAxis, List<double> signalRelativePositions, int dotCohesion)
		{
			//Test how many dots could possibly be visible between the boarders
			ScaleDouble barScale = bAxis.CurrentScale;
			double minRel = barScale.Min;
			double maxRel = barScale.Max;
			int tempVisPossCounter = 0;
			for (int i = 0; i < signalRelativePositions.Count; i++)
			{
				double pos = signalRelativePositions[i];

				if (pos < minRel || pos > maxRel)
					continue;

				tempVisPossCounter++;
			}

			// True when the in-range samples, each given dotCohesion pixels, need more pixels than
			// the axis has; 300 samples with radius 2 need 600, more than a range of 500.
			return ((tempVisPossCounter * dotCohesion) > bAxis.Control.PixelRange);
		}

		List<PointBin> CalcVisibleDots(CurveData cData, AxisBase bAxis, AxisValue vAxis)
		{
			List<PointBin> visibleDots = new List<PointBin>();

			ScaleDouble valueScale = vAxis.CurrentScale;
			ScaleDouble barScale = bAxis.CurrentScale;
			manager.AcManager.Items.FindAll(delegate(IItem x) { return (x is ItemCurve && ((x as ItemCurve).XAxis == curve.XAxis)); });

			// Start values let the first in-range sample pass the distance test below.
			int lastX = Int32.MinValue;
			double lastY = Double.MinValue;

			PointBin point = new PointBin();
			int dotRadius = GetDotRadius();
			bool dotCohesionEnabled = EnableDotCohesion(bAxis, cData.SignalRelativePosition, dotRadius);

			//Drawing range (both axes)
            double minY = valueScale.Min;
            // Value span covered by dotRadius pixels; Math.Max avoids dividing by a zero pixel
            // range. Example: scale 0 to 100 over 500 pixels with radius 2 gives 0.4.
            double rangeY = (valueScale.Max - minY) * dotRadius / Math.Max(1, vAxis.Control.PixelRange);

			for (int i = 0; i < cData.SignalRelativePosition.Count; i++)
			{
				// A sample is skipped only when a neighbour already lies beyond the visible range,
				// so one sample just outside each edge is kept.
				double pos = cData.SignalRelativePosition[i];
				double val = cData.SignalsData[i];

				//Searching is useless for linear charts
				if ((i + 1 < cData.SignalRelativePosition.Count) && cData.SignalRelativePosition[i + 1] < barScale.Min)
					continue;
				if ((i > 0) && cData.SignalRelativePosition[i - 1] > barScale.Max)
					continue;

				int pxX = barScale.TransformToPixel(pos);

				//Ignore verticals that are too close to the previous one's
				if (!dotCohesionEnabled ||
					(pxX < (lastX - dotRadius)) || (pxX >(lastX + dotRadius)) || //x-Height
					(val < (lastY - rangeY)) || (val > (lastY + rangeY))) //y-Height
				{
					// Kept when cohesion is off or the dot lies more than dotRadius pixels or more
					// than rangeY in value from the last kept dot; dropped dots do not move that
					// reference.
					point = new PointBin(pos, val, pxX, valueScale.TransformToPixel(val));

					visibleDots.Add(point);
					lastX = pxX;
					lastY = val;
				}
			}

			return visibleDots;
		}

		/// <summary>
		/// One square of side twice the radius, centred on each dot, in the curve color.
		/// </summary>
		void ApplyNoZonesY(List<PointBin> visibleDots, ColorRectSet colRectSet)
		{
			int dotRadius = GetDotRadius();
			Color c = GetColor(curve.ColorIndex);
			foreach (PointBin dot in visibleDots)
				colRectSet.Add(dot.pxX - dotRadius, dot.pxY - dotRadius, dot.pxX + dotRadius, dot.pxY + dotRadius, c);
		}

		/// <summary>
		/// Colors each dot with the first zone, walking from the last index down, whose Limit is
		/// below its value; a dot above no Limit gets no square. Nothing is added without a value
		/// axis.
		/// </summary>
		void ApplyZonesY(List<PointBin> visibleDots, ColorRectSet colRectSet)
		{
			ScaleDouble scaleY = GetVerticalScale();
			AxisValue vAxis = manager.AcManager.GetValueAxis(curve);
			if (vAxis == null)
				return;

			int dotRadius = GetDotRadius();
			foreach (PointBin dot in visibleDots)
			{
				for (int i = visibleZonesY.Count - 1; i >= 0; i--)
				{
					if (dot.y > visibleZonesY[i].Limit)
					{
						Color c = visibleZonesY[i].Color;
						colRectSet.Add(dot.pxX - dotRadius, dot.pxY - dotRadius, dot.pxX + dotRadius, dot.pxY + dotRadius, c);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Trims zData to PlaneCount minus one sets, dropping the oldest, so the append in Add
		/// keeps at most PlaneCount.
		/// </summary>
		ColorRectSet CreateRectSet(CurveData curveData)
		{
			base.Add(curveData);

			if (zData.Count >= manager.LayoutManager.PlaneCount)
				zData.RemoveRange(0, zData.Count - (manager.LayoutManager.PlaneCount - 1));

			AxisBase bAxis = manager.AbManager.Axes[curve.CreateSettings().XAxis];
			AxisValue vAxis = manager.AcManager.GetValueAxis(curve);

			// Zones are used whenever any is visible, with no check of the dynamic color mode.
			List<PointBin> visibleDots = CalcVisibleDots(curveData, bAxis, vAxis);
			ColorRectSet colRectSet = new ColorRectSet(visibleDots.Count / 4, manager.LayoutManager.BaseAlign);
			//any of the curves has Zone Y = yes
			if (visibleZonesY.Count == 0)
			{
				ApplyNoZonesY(visibleDots, colRectSet);
			}
			else
			{
				ApplyZonesY(visibleDots, colRectSet);
			}
			colRectSet.FinishAdd(curve.FillStyle == FillStyle.Trans, ((CustomPrintControlBase)manager.View).Printing);
			return colRectSet;
		}

		public override void Add(CurveData curveData)
		{
			zData.Add(CreateRectSet(curveData));
		}

        /// <summary>
        /// Drops the newest set; an empty list is left alone.
        /// </summary>
        protected override void RemoveLast()
        {
            if (zData.Count > 0)
                zData.RemoveAt(zData.Count - 1);
        }

        /// <summary>
        /// GDI+ painting per color group: frame with the default managed pen when drawFrame is set,
        /// fill unless Transparent, alpha scaled from Opacity percent.
        /// </summary>
        void PaintPlus(Graphics gfx, ColorRectSet colRectSet, bool drawFrame)
        {
            Pen p = null;
            Brush b = null;
			for (int l = 0; l < colRectSet.Count; l++)
			{
				Color c = colRectSet.GetColor(l);
				Rectangle[] r = colRectSet.GetRectangles(l);
                if (drawFrame)
                {
                    p = manager.ResManager.ManagedPen(c);
                    gfx.DrawRectangles(p, r);
                }

                if (curve.FillStyle != FillStyle.Transparent)
                {
                    b = manager.ResManager.ManagedBrush(c, curve.FillStyle == FillStyle.Trans, curve.Opacity * 255 / 100);
                    gfx.FillRectangles(b, r);
                }
            }
		}

		/// <summary>
		/// Native GDI painting per color group, selecting the original pen and brush back at the
		/// end; with nullBrush set only outlines are drawn.
		/// </summary>
		void PaintGdi(IntPtr hdc, ColorRectSet colRectSet, bool nullBrush)
		{
			if (colRectSet.Count > 0)
			{
				IntPtr nullbrush = Gdi32.GetStockObject(5);
				Color c = colRectSet.GetColor(0);
				RECT[] r = colRectSet.GetRects(0);
				IntPtr orgpen = Gdi32.SelectObject(hdc, manager.ResManager.NativePen(c));
				IntPtr orgbrush = Gdi32.SelectObject(hdc, nullBrush ? nullbrush : manager.ResManager.NativeBrush(c));
                unsafe
                {
                    // The check keeps &r[0] from throwing on an empty group; fixed pins the array
                    // for the native call.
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
					Gdi32.SelectObject(hdc, manager.ResManager.NativePen(c));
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
			// Adding Count minus PlaneCount maps the last plane to the newest set; indexes outside
			// the list draw nothing.
			zIndex = zIndex + zData.Count - manager.LayoutManager.PlaneCount;
			if (!curve.IsActive())
				return;
            if (zIndex < 0 || zIndex >= zData.Count)
				return;

            ColorRectSet colRectSet = zData[zIndex];
           
			// Printing draws frames and fill; on screen only the Trans style is filled here, other
			// styles are left to the hdc overload.
			if (((CustomPrintControlBase)manager.View).Printing)
			{
				PaintPlus(gfx, colRectSet, true);
				return;
			}

			if (curve.FillStyle == FillStyle.Trans)
			{
				PaintPlus(gfx, colRectSet, false);
				return;
			}
        }

        /// <summary>
        /// Draws only threshold lines on the front plane, translated by its offset and clipped to
        /// its size, then restores the caller's clip and transform.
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

            Region origClip = gfx.Clip;
            Matrix origMatrix = gfx.Transform;

            //restrict region to this paneling almost but not entirely

            Size planeSize = manager.LayoutManager.PlaneSize;

            Matrix m = origMatrix.Clone();

            m.Translate(planeOffset.Width, planeOffset.Height);

            gfx.Transform = m;

            gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));

            DrawThresholdLines(gfx);

            gfx.Clip = origClip;
            gfx.Transform = origMatrix;
        }

        /// <summary>
        /// Draws only when not printing; every style but Opaque uses the null brush, so this path
        /// gives outlines only.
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
            get { return CurveStyle.Dots; }
        }

        public override void Clear()
        {
            zData.Clear();
        }
	}
}
