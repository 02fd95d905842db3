using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.Model;
using qualelia.Utility;
using qualelia.View.FFT.Properties;
using qualelia.View.Utility;
using Log = qualelia.Logging.qualeliaLogger;

namespace qualelia.View.FFT
{
	public class GraphChart : ChartBase
	{
		/// <summary>
		/// One-shot delay timer, restarted on every perspective change; its Tick recalculates paint
		/// data and turns curve painting back on.
		/// </summary>
		private Timer perspectiveTimer;
		/// <summary>
		/// Corners of the back plane in client pixels, written by CalcBoxPoints. They are only
		/// recomputed when more than one plane is laid out, so in single-plane mode they keep their
		/// last values.
		/// </summary>
		private Point pBack;
		private Point pBackLeft;
		private Point pBackRight;
		private Point pBackFar;
		/// <summary>
		/// Corners of the front plane, set in step with the back-plane corners. pFrontClose is the
		/// corner opposite the far corner and is used only for the filled outline.
		/// </summary>
		private Point pFront;
		private Point pFrontLeft;
		private Point pFrontRight;
		private Point pFrontFar;
		private Point pFrontClose;
		/// <summary>
		/// When false, DoPaint skips PaintCurves so the empty box can follow the mouse quickly
		/// during rotation.
		/// </summary>
		private bool paintData = true;
		/// <summary>
		/// Remembers that Shift is already down, so key auto-repeat does not replay a zoom mouse
		/// move again on every repeat.
		/// </summary>
		private bool shiftWasDown = false;
		private object updateMovingPerspectiveLockObject = new object();

		public GraphChart(Manager manager)
			: base(manager)
		{
			// 500 ms after the last perspective update the curves are recalculated and painted
			// again; the timer stays off until a rotation starts.
			perspectiveTimer = new Timer();
			perspectiveTimer.Interval = 500;
			perspectiveTimer.Enabled = false;
			perspectiveTimer.Tick += new EventHandler(perspectiveTimer_Tick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (perspectiveTimer != null)
				{
					// Unsubscribed before disposal and set to null, so a second Dispose call skips
					// this block.
					perspectiveTimer.Tick -= new EventHandler(perspectiveTimer_Tick);
					perspectiveTimer.Dispose();
					perspectiveTimer = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Derives the eight box corners from the back-plane origin, the front-plane offset and the
		/// two perspective positions. One is subtracted from the plane size because the last pixel
		/// column or row sits at origin + size - 1, e.g. a 200x100 plane at X=10 has its right edge
		/// at X=209.
		/// </summary>
		private void CalcBoxPoints()
		{
			LayoutManager lManager = manager.LayoutManager;
			if (lManager.PlaneCount > 1)
			{
				Size planeSize = lManager.PlaneSize - new Size(1, 1);
				pBack = lManager.BackPlaneOrigin;
				pFront = new Point(lManager.FrontPlaneOffset);

				// All corners start at the plane's top-left and are then moved right or down. The
				// far and close corners always end up on opposite sides both horizontally and
				// vertically.
				pBackLeft = pBackFar = pBack;
				pFrontLeft = pFrontFar = pFrontClose = pFront;
				pBackRight = pBack + new Size(planeSize.Width, 0);
				pFrontRight = pFront + new Size(planeSize.Width, 0);
				if (lManager.PerspVerPos == Position.Close)
				{
					pBackFar.X += planeSize.Width;
					pFrontFar.X += planeSize.Width;
				}
				else
				{
					pFrontClose.X += planeSize.Width;
				}
				if (lManager.PerspHorPos == Position.Close)
				{
					pBackFar.Y += planeSize.Height;
					pFrontFar.Y += planeSize.Height;
				}
				else
				{
					pFrontClose.Y += planeSize.Height;
				}
				// Exactly one of these two branches runs, so exactly one of the left/right corner
				// pairs is moved to the bottom edge. That makes the six points in FillChart form a
				// closed outline.
				if (lManager.PerspHorPos == lManager.PerspVerPos)
				{
					pBackLeft.Y += planeSize.Height;
					pFrontLeft.Y += planeSize.Height;
				}
				if (lManager.PerspHorPos != lManager.PerspVerPos)
				{
					pBackRight.Y += planeSize.Height;
					pFrontRight.Y += planeSize.Height;
				}

				// The waterfall axis is refreshed only after all corners are assigned, so it sees
				// the new box.
				manager.WaterfallAxisManager.Update();
			}
		}

		private void FillChart(Graphics gfx)
		{
			Brush br = manager.ResourceManager.ManagedBrush(manager.Res.chartColor);
			if (manager.LayoutManager.PlaneCount > 1)
			{
				// Six-point outline that runs over the back plane, the front plane and the side
				// faces between them.
				gfx.FillPolygon(br, new Point[] { pBackLeft, pBackFar, 
						pBackRight, pFrontRight, pFrontClose, pFrontLeft });
			}
			else
			{
				// In single-plane mode the chart area is the plane rectangle at the client origin.
				gfx.FillRectangle(br, new Rectangle(Point.Empty, manager.LayoutManager.PlaneSize));
			}
		}

		private void PaintGrid(Graphics gfx)
		{
			// In waterfall mode, if any visible curve asks for better visibility without fill,
			// only the waterfall axis is drawn, in light mode, and every grid line is skipped.
			if (manager.LayoutManager.LayoutMode == LayoutMode.Waterfall)
			{
				foreach (var curve in manager.AcManager.Curves)
				{
					if (!curve.Hidden && curve.CreateSettings().ImproveVisibilityOfCurvesIfNoFill)
					{
						PaintWaterfallAxis(gfx, true);
						return;
					}
				}
			}

			LayoutManager lManager = manager.LayoutManager;
			Pen gridPen = manager.ResourceManager.ManagedPen(manager.Res.gridColor);

			DoubleTickList horTl = manager.LayoutManager.HorTickList;
			DoubleTickList verTl = manager.LayoutManager.VerTickList;
			try
			{
				if (lManager.PlaneCount > 1)
				{
					Size planeSize = lManager.PlaneSize;
					Position phPos = lManager.PerspHorPos;
					Position pvPos = lManager.PerspVerPos;
					// Each grid line runs from the front plane's far edge to the back plane's far
					// edge. Which side counts as far depends on the perspective positions: with
					// Close the plane's origin edge is used, otherwise the opposite edge
					// plane-size away.
					int right = (pvPos == Position.Close) ? pBack.X : pBack.X + planeSize.Width;
					int bottom = (phPos == Position.Close) ? pBack.Y : pBack.Y + planeSize.Height;
					int left = (pvPos == Position.Close) ? pFront.X : pFront.X + planeSize.Width;
					int top = (phPos == Position.Close) ? pFront.Y : pFront.Y + planeSize.Height;

					//horizontal lines
					foreach (DoubleTick tick in verTl.ticks)
					{
						// Horizontal lines use the vertical tick list; each tick's pos is an
						// offset from the top of each plane, so the line slopes with the
						// perspective.
						if (tick.drawTick)
							gfx.DrawLine(gridPen, left, pFront.Y + tick.pos, right, pBack.Y + tick.pos);
					}


					//vertical lines
					foreach (DoubleTick tick in horTl.ticks)
					{
						if (tick.drawTick)
							gfx.DrawLine(gridPen, pFront.X + tick.pos, top, pBack.X + tick.pos, bottom);
					}


					//axis
					PaintWaterfallAxis(gfx);
					// The back plane's border is drawn last, over the grid lines.
					gfx.DrawRectangle(gridPen, pBack.X, pBack.Y, planeSize.Width - 1, planeSize.Height - 1);
				}
				else
				{
					// Single-plane grid lines span the whole control rather than just the plane.
					foreach (DoubleTick tick in verTl.ticks)
					{
						if (tick.drawTick)
							gfx.DrawLine(gridPen, 0, tick.pos, this.Width, tick.pos);
					}

					foreach (DoubleTick tick in horTl.ticks)
					{
						if (tick.drawTick)
							gfx.DrawLine(gridPen, tick.pos, 0, tick.pos, this.Height);
					}
				}
			}
			catch (OverflowException e)
			{
				// A tick position that overflows ends grid painting; both tick lists are logged so
				// the values can be inspected, and the rest of the paint continues.
				Log.Log(Level.Debug, "FFTView: Chart.PaintGrid -> OverflowException");
				Log.Log(Level.Debug, "HorTickList:");
				Log.Log(Level.Debug, horTl.ToString());
				Log.Log(Level.Debug, "VerTickList:");
				Log.Log(Level.Debug, verTl.ToString());
				Log.Log(Level.Debug, e.StackTrace);
			}
		}

		private void PaintWaterfallAxis(Graphics gfx, bool lightMode = false)
		{
			// lightMode is passed through to the waterfall axis manager; PaintGrid sets it when
			// curves are drawn without fill.
			manager.WaterfallAxisManager.Paint(gfx, lightMode);
		}

		/// <summary>
		/// Draws the handle and the box edges over the curves, which is why DoPaint calls it after
		/// PaintCurves. Nothing is drawn in single-plane mode.
		/// </summary>
		private void FinishGrid(Graphics gfx)
		{
			LayoutManager lManager = manager.LayoutManager;
			if (lManager.PlaneCount > 1)
			{
				// A 7x7 pixel X marks the back-plane center, the point the user grabs to rotate
				// the cube.
				Point bp = lManager.BackPlaneCenter;
				Pen p = manager.ResourceManager.ManagedPen(manager.Res.gridColor);
				gfx.DrawLine(p, bp.X - 3, bp.Y - 3,
								bp.X + 3, bp.Y + 3);
				gfx.DrawLine(p, bp.X + 3, bp.Y - 3,
								bp.X - 3, bp.Y + 3);

				Size planeSize = lManager.PlaneSize - new Size(1, 1);
				p = manager.ResourceManager.ManagedPen(manager.Res.foreColor);
				// Far edges of both planes in the fore color: a horizontal line at the far
				// corner's Y and a vertical line at the far corner's X on each plane.
				gfx.DrawLine(p, pBack.X, pBackFar.Y,
								pBack.X + planeSize.Width, pBackFar.Y);
				gfx.DrawLine(p, pFront.X, pFrontFar.Y,
								pFront.X + planeSize.Width, pFrontFar.Y);
				gfx.DrawLine(p, pBackFar.X, pBack.Y,
								pBackFar.X, pBack.Y + planeSize.Height);
				gfx.DrawLine(p, pFrontFar.X, pFront.Y,
								pFrontFar.X, pFront.Y + planeSize.Height);
				// Three connecting edges join each plane's left, right and far corners.
				gfx.DrawLine(p, pBackLeft, pFrontLeft);
				gfx.DrawLine(p, pBackRight, pFrontRight);
				gfx.DrawLine(p, pBackFar, pFrontFar);
			}
		}

		/// <summary>
		/// Paints every curve on every plane, using the plane's offset as a translation. Each curve
		/// is painted twice with the same transform and clip: once through GDI+ for detailed
		/// drawing and once through a raw GDI device context for simple drawing.
		/// </summary>
		private void PaintCurves(Graphics gfx)
		{
			Region originalRegion = gfx.Clip;
			Matrix originalMatrix = gfx.Transform;

			Size planeSize = manager.LayoutManager.PlaneSize;

			// Stays -1 in single-plane mode; otherwise it holds the selected record so that plane
			// can be repainted on top with highlighting.
			int chosenRecord = -1;
			for (int record = 0; record < manager.LayoutManager.PlaneCount; record++)
			{
				if (manager.LayoutManager.PlaneCount > 1 &&
					 manager.AcManager.SelectedRecord == record)
				{
					chosenRecord = record;
				}

				//transform to local axis units
				Matrix m = originalMatrix.Clone();
				Size offset = manager.LayoutManager.GetPlaneOffset(record);
				m.Translate(offset.Width, offset.Height);

				//draw curves
				foreach (Curve curve in manager.AcManager.Curves)
				{
					//GDI+ full detail
					gfx.Transform = m;
					// Clip to the plane rectangle in local units, so a curve cannot spill into
					// neighbouring planes.
					gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));
					curve.Paint(gfx, record, false, false);

					// The GDI+ clip and transform are restored before GetHdc, because the Graphics
					// object cannot be used while its device context is held; the GDI path sets
					// its own transform and clip instead.
					gfx.Clip = originalRegion;
					gfx.Transform = originalMatrix;

					//GDI simple
					IntPtr hDC = gfx.GetHdc();
					// SaveDC/RestoreDC bracket the GDI state, so the world transform and clip
					// rectangle set here do not leak into later curves or back into GDI+.
					int iState = Gdi32.SaveDC(hDC);
					// The graphics mode is set before SetWorldTransform so the GDI path gets the
					// same plane-offset matrix (m.Elements) as the GDI+ path.
					Gdi32.SetGraphicsMode(hDC, 2);
					Gdi32.SetWorldTransform(hDC, m.Elements);
					Gdi32.IntersectClipRect(hDC, 0, 0, planeSize.Width, planeSize.Height);
					curve.Paint(hDC, record, false, false);
					Gdi32.RestoreDC(hDC, iState);
					gfx.ReleaseHdc(hDC);
				}
			}

			//paint highlighted Records with filling
			if (chosenRecord != -1)
			{
				// Second pass for the selected plane only. The highlight flag is true, and the
				// fill flag is true only for curves whose own fill style is None.
				int record = chosenRecord;

				//transform to local axis units
				Matrix m = originalMatrix.Clone();
				Size offset = manager.LayoutManager.GetPlaneOffset(record);
				m.Translate(offset.Width, offset.Height);

				//draw curves
				foreach (Curve curve in manager.AcManager.Curves)
				{
					//GDI+ full detail
					gfx.Transform = m;
					gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));
					curve.Paint(gfx, record, true, curve.GetFillStyle() == FillStyle.None);

					gfx.Clip = originalRegion;
					gfx.Transform = originalMatrix;

					//GDI simple
					IntPtr hDC = gfx.GetHdc();
					int iState = Gdi32.SaveDC(hDC);
					Gdi32.SetGraphicsMode(hDC, 2);
					Gdi32.SetWorldTransform(hDC, m.Elements);
					Gdi32.IntersectClipRect(hDC, 0, 0, planeSize.Width, planeSize.Height);
					curve.Paint(hDC, record, true, curve.GetFillStyle() == FillStyle.None);
					Gdi32.RestoreDC(hDC, iState);
					gfx.ReleaseHdc(hDC);
				}
			}

			// The record label is drawn last so nothing covers it. It uses the selected plane's
			// transform but keeps the original clip.
			if (chosenRecord != -1)
			{
				//transform to local axis units
				Matrix m = originalMatrix.Clone();
				Size offset = manager.LayoutManager.GetPlaneOffset(chosenRecord);
				m.Translate(offset.Width, offset.Height);

				gfx.Transform = m;
				PaintRecordNumber(gfx, chosenRecord);
				gfx.Transform = originalMatrix;
			}

			//restore original settings
			gfx.Transform = originalMatrix;
			gfx.Clip = originalRegion;
		}

		/// <summary>
		/// Draws a boxed label with the 1-based record number, plus the synchronization curve's
		/// time when available, next to the curves' highest visible point. For more than one curve,
		/// dotted arrows are drawn from the label to each curve's point. Negative record numbers,
		/// or no curve point inside the clip bounds, draw nothing.
		/// </summary>
		public void PaintRecordNumber(Graphics gfx, int zeroBasedRecordNumber)
		{
			if (zeroBasedRecordNumber < 0)
				return;
			Region clipRegion = gfx.Clip;
			Point p = new Point();
			// Running extremes: overallX is the largest frequency, overallMinYX is the pixel of
			// the highest value, and overallMaxY is the pixel of the lowest value.
			double overallX = -int.MaxValue;
			double overallY = -int.MaxValue;
			double overallMinY = int.MaxValue;
			double overallMinYX = -int.MaxValue;
			double overallMaxY = int.MaxValue;
			int visibleCurvesCount = 0;

			foreach (Curve curve in manager.AcManager.Curves)
			{
				if (curve.Hidden)
					continue;
				// Skips curves with no data or no point inside the value range on this record.
				if (!GetHighestVisibleXAndY(curve, zeroBasedRecordNumber, out double curveX, out double curveY))
					continue; //visibility of point already checked.
				double curveUnitY = manager.AcManager.GetValueAxis(curve).CurrentScale.TransformToPixel(curveY);
				double curveUnitX = manager.AbManager.BaseAxis.CurrentScale.TransformToPixel(curveX);

				try
				{
					// A negative pixel is only logged with a stack trace; the curve is still
					// processed.
					if (curveUnitY < 0 || curveUnitX < 0)
						throw new Exception("Fault in paint record value implementation");
				}
				catch (Exception ex)
				{
					Log.DebugFormat("Exception" + ex.StackTrace);
				}

				PointF finalPixelData = new PointF();
				// With a vertical base axis the screen X and Y roles swap, so the pixel pair is
				// swapped before the clip test.
				if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
				{
					finalPixelData.X = (float)(int)curveUnitX;
					finalPixelData.Y = (float)(int)curveUnitY;
				}
				else
				{
					finalPixelData.X = (float)(int)curveUnitY;
					finalPixelData.Y = (float)(int)curveUnitX;
				}
				// Points outside the clip bounds do not count toward the extremes or toward
				// visibleCurvesCount.
				if (!clipRegion.GetBounds(gfx).Contains(finalPixelData))
					continue;
				if (curveX > overallX)
					overallX = curveX;
				if (curveY > overallY)
				{
					overallMinYX = curveUnitY;
					overallY = curveY;
				}
				if (curveY < overallMinY)
				{
					overallMinY = curveY;
					overallMaxY = curveUnitY;
				}
				visibleCurvesCount++;
			}

			if (visibleCurvesCount == 0)
				return;


			// Record numbers are shown 1-based, e.g. record 0 is labelled "1".
			string text = (zeroBasedRecordNumber + 1).ToString();
			Curve CSCurve = manager.AcManager.GetSynchronizationCurve();
			if (CSCurve != null)
			{
				CurveData data = CSCurve.GetCurveData(zeroBasedRecordNumber);
				if (data != null)
					text += ": " + WaterfallAxisManager.ConvertToTime(((IViewHost)manager.View.ViewHost3).TimeSynchronizer, data.TimeRange.Begin);
			}
			// The label sits at the largest visible frequency on the base axis and, on the value
			// axis, midway between the highest and lowest curve pixels. The cast applies before
			// the division, e.g. 40.6 + 120.2 gives 160, then 80.
			double centerAlignedPixel = manager.AbManager.BaseAxis.CurrentScale.TransformToPixel(overallX);
			if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
			{
				p.X = (int)(centerAlignedPixel);
				p.Y = (int)(overallMinYX + overallMaxY) / 2;
			}
			else
			{
				p.Y = (int)(centerAlignedPixel);
				p.X = (int)(overallMinYX + overallMaxY) / 2;
			}

			Font font = manager.Res.fontAxis;
			SizeF tSize = gfx.MeasureString(text, font);
			RectangleF tRect = new RectangleF(p.X - tSize.Width / 2, p.Y - tSize.Height / 2, tSize.Width, tSize.Height);

			// refPos is the pixel of the base scale's maximum. The label is shifted half its width
			// plus 3 px away from its anchor, toward the base maximum, but no further than refPos.
			double refPos = manager.AbManager.BaseAxis.CurrentScale.TransformToPixel(manager.AbManager.BaseAxis.CurrentScale.Max);
			double temporarySize = tSize.Width / 2 + 3;
			if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
			{
				if (manager.LayoutManager.HorFlipped)
				{
					if (tRect.Location.X - temporarySize < refPos)
						tRect.X = (float)refPos;
					else
						tRect.X -= (float)temporarySize;
				}
				else
				{
					if (tRect.Location.X + temporarySize + tSize.Width > refPos)
						tRect.X = (float)(refPos - tSize.Width);
					else
						tRect.X += (float)temporarySize;
				}
			}
			else
			{
				if (manager.LayoutManager.VerFlipped)
				{
					if (tRect.Location.Y + temporarySize + tSize.Width > refPos)
					{
						tRect.Y = (float)refPos - tSize.Height;
					}
					else
						tRect.Y = (float)(tRect.Location.Y + temporarySize);
				}
				else
				{
					if (tRect.Location.Y - temporarySize < refPos)
						tRect.Y = (float)refPos;
					else
						tRect.Y -= (float)temporarySize;
				}
			}


			// The label is kept inside the pixel span of the first unhidden value axis. min holds
			// the pixel of the scale maximum and max the pixel of the minimum, because the value
			// axis grows opposite to pixel coordinates.
			AxisValue axisValue = manager.AcManager.NotHiddenValueAxes[0];
			int min = axisValue.CurrentScale.TransformToPixel(axisValue.CurrentScale.Max);
			int max = axisValue.CurrentScale.TransformToPixel(axisValue.CurrentScale.Min);
			if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
			{
				if (manager.LayoutManager.VerFlipped)
				{
					if (tRect.Bottom > min)
						tRect.Y = min - tRect.Height;
					if (tRect.Y < max)
						tRect.Y = (float)max;
				}
				else
				{
					if (tRect.Y < min)
						tRect.Y = (float)min;
					if (tRect.Bottom > max)
						tRect.Y = max - tRect.Height;
				}
			}
			else
			{
				if (manager.LayoutManager.HorFlipped)
				{
					if (tRect.X < min)
					{
						tRect.X = (float)min;
					}
					if (tRect.Right > max)
						tRect.X = max - tRect.Width;
				}
				else
				{
					if (tRect.X < max)
						tRect.X = (float)max;
					if (tRect.X + tRect.Width > min)
						tRect.X = min - tRect.Width;
				}
			}

			// With a single curve the label sits next to its point, so arrows are only needed when
			// several curves share the label.
			if (visibleCurvesCount > 1)
			{
				//compensate signal range end lines to point point center. Otherwise we would display blanks.
				PointF pTextRectCenter = new PointF(tRect.X + (tRect.Width / 2), tRect.Y + (tRect.Height / 2));
				foreach (Curve curve in manager.AcManager.Curves)
				{
					if (curve.Hidden)
						continue;
					int i = curve.ColorIndex;
					if (!GetHighestVisibleXAndY(curve, zeroBasedRecordNumber, out double curveX, out double curveY))
						continue;
					double valuePixel = manager.AcManager.GetValueAxis(curve).CurrentScale.TransformToPixel(curveY);
					double basePixel = manager.AbManager.BaseAxis.CurrentScale.TransformToPixel(curveX);
					PointF pTestPoint = manager.LayoutManager.BaseAlign == Alignment.Horizontal
						? new PointF((float)basePixel, (float)valuePixel)
						: new PointF((float)valuePixel, (float)basePixel);
					Color curveColor = manager.Res.colorPool[i];
					// XOR with 255 inverts each channel, e.g. (200, 30, 0) becomes (55, 225, 255),
					// so the arrow contrasts with the curve color.
					Color inverseColor = Color.FromArgb(255, curveColor.R ^ 255, curveColor.G ^ 255, curveColor.B ^ 255);
					// The pen is cloned so the dash, width and cap changes do not touch the
					// resource manager's pen; the clone is disposed right after use.
					Pen arrowPen = manager.GetResourceManager().ManagedPen(inverseColor).Clone() as Pen;
					arrowPen.DashStyle = DashStyle.Dot;
					arrowPen.Width += 1;
					arrowPen.EndCap = LineCap.ArrowAnchor;
					// An arrow is drawn only when both the label center and the curve point lie
					// inside the clip bounds.
					if (clipRegion.GetBounds(gfx).Contains(pTextRectCenter) && clipRegion.GetBounds(gfx).Contains(pTestPoint))
						gfx.DrawLine(arrowPen, Point.Round(pTextRectCenter), Point.Round(pTestPoint));
					arrowPen.Dispose();
				}
			}

			// Background fill and black border make the text readable over curves and grid.
			SolidBrush br = new SolidBrush(manager.Res.backColor);
			SolidBrush fBr = new SolidBrush(manager.Res.foreColor);
			gfx.FillRectangle(br, tRect);
			gfx.DrawRectangle(manager.GetResourceManager().ManagedPen(Color.Black), Rectangle.Round(tRect));
			br.Dispose();
			br = new SolidBrush(manager.Res.foreColor);
			gfx.DrawString(text, font, new SolidBrush(manager.Res.foreColor), tRect);
			br.Dispose();
			fBr.Dispose();
		}

		/// <summary>
		/// Finds the highest base-axis position, at most the base scale maximum, where the curve's
		/// visible value lies inside its value axis range. If the value at that position is out of
		/// range, it walks back bin by bin to the first in-range bin and interpolates linearly to
		/// where the curve crosses the range edge. Returns false with NaN outputs when no such
		/// point exists or it lies below the base scale minimum.
		/// </summary>
		private bool GetHighestVisibleXAndY(Curve c, int zeroBasedRecordNumber, out double maxFreq, out double curveValueAtMaxFreq)
		{
			maxFreq = 0;
			curveValueAtMaxFreq = 0;
			CurveData data = c.GetCurveData(zeroBasedRecordNumber);
			if (data == null)
				return false;
			double[] values = data.GetData(manager.BandSpectrum, c.BandCurveFunction, c.BandFunctionDifferenceConfig, c.EventMode, c.TeachReferenceForLimits);
			if (values == null || values.Length == 0)
				return false;

			double deltaBase = data.GetDeltaBase();

			ScaleDouble baseScale = manager.AbManager.BaseAxis.CurrentScale;
			ScaleType axisType = baseScale.Type;

			// Starts at the base scale maximum, or at the last real data bin if the data ends
			// earlier.
			maxFreq = baseScale.Max;

			if (deltaBase * (values.Length - 1) < maxFreq)
			{
				maxFreq = deltaBase * (values.Length - 1); //LENGTH - 1 because we added an additional point at the end to draw centerline correctly, which breaks our calculation here
			}													  //Everything should still fit correctly though.

			AxisValue curveAxis = manager.AcManager.GetValueAxis(c);
			double maxRange = curveAxis.CurrentScale.Max;
			double minRange = curveAxis.CurrentScale.Min;
			double curveValue = c.VisibleValueAt(maxFreq, zeroBasedRecordNumber, axisType);

			// Value above range: step down from floor(maxFreq/deltaBase). The decrement follows
			// each evaluation, so the ++ after the loop points back to the bin that was in range.
			// Reaching bin -1 without success means the whole curve is above range.
			if (curveValue > maxRange)
			{
				int freqBin = (int)Math.Floor(maxFreq / deltaBase);
				while (curveValue > maxRange)
				{
					if (freqBin < 0)
					{
						maxFreq = Double.NaN;
						curveValueAtMaxFreq = double.NaN;
						return false;
					}
					curveValue = c.VisibleValueAt(freqBin * deltaBase, zeroBasedRecordNumber, axisType);
					freqBin--;
				}
				freqBin++;
				maxFreq = deltaBase * freqBin;
				// Interpolation needs a next bin. A positive slope means the curve rises toward
				// the top edge between the two bins, e.g. deltaBase 10, value 90 at 70 and 110 at
				// 80, max 100: slope 20, needed delta 10*10/20 = 5, giving 75.
				if (freqBin + 1 < values.Length)
				{
					double slope = c.VisibleValueAt(maxFreq + deltaBase, zeroBasedRecordNumber, axisType)
						- c.VisibleValueAt(maxFreq, zeroBasedRecordNumber, baseScale.Type);
					if (slope > 0)
					{
						double neededDelta = (maxRange - curveValue) * deltaBase / slope;

						curveValue = c.VisibleValueAt(maxFreq + neededDelta, zeroBasedRecordNumber, axisType);
						maxFreq += neededDelta;
					}
					else
					{
						// A non-rising slope would give no crossing ahead of the bin, so the
						// search gives up.
						maxFreq = Double.NaN;
						curveValueAtMaxFreq = double.NaN;
						return false;
					}
				}
			}

			// Mirror of the upper case for values below the range; here slope is the drop from the
			// bin to the next one, so positive means falling toward the bottom edge.
			if (curveValue < minRange)
			{
				int freqBin = (int)Math.Floor(maxFreq / deltaBase);
				while (curveValue < minRange)
				{
					if (freqBin < 0)
					{
						maxFreq = Double.NaN;
						curveValueAtMaxFreq = double.NaN;
						return false;
					}
					curveValue = c.VisibleValueAt(freqBin * deltaBase, zeroBasedRecordNumber, axisType);
					freqBin--;
				}
				freqBin++;
				maxFreq = deltaBase * freqBin;
				if (freqBin + 1 < values.Length)
				{
					double slope = c.VisibleValueAt(maxFreq, zeroBasedRecordNumber, axisType) -
							c.VisibleValueAt(maxFreq + deltaBase, zeroBasedRecordNumber, axisType);
					if (slope > 0)
					{
						double neededDelta = (curveValue - minRange) * deltaBase / slope;

						curveValue = c.VisibleValueAt(maxFreq + neededDelta, zeroBasedRecordNumber, axisType);
						maxFreq += neededDelta;
					}
					else
					{
						maxFreq = double.NaN;
						curveValueAtMaxFreq = double.NaN;
						return false;
					}
				}
			}

			// Interpolation can return NaN, and walking back can leave the visible base range;
			// both count as nothing to show.
			if (double.IsNaN(curveValue) || maxFreq < baseScale.Min)
			{
				maxFreq = Double.NaN;
				curveValueAtMaxFreq = double.NaN;
				return false;
			}

			// Interpolation may step past the base maximum; the position is capped and the value
			// read again there.
			if (maxFreq > baseScale.Max)
			{
				maxFreq = baseScale.Max;
				curveValue = c.VisibleValueAt(maxFreq, zeroBasedRecordNumber, axisType);
			}
			// The returned value is clamped into the value range, so its pixel stays on the plane.
			if (curveValue > maxRange)
			{
				curveValue = maxRange;
			}
			else if (curveValue < minRange)
			{
				curveValue = minRange;
			}
			curveValueAtMaxFreq = curveValue;

			return true;
		}

		/// <summary>
		/// The graphics state is saved and restored around painting, so the smoothing and
		/// compositing settings here do not affect later painting. Without curves only the
		/// background is shown.
		/// </summary>
		public override void DoPaint(Graphics gfx)
		{
			GraphicsState state = gfx.Save();
			gfx.SmoothingMode = SmoothingMode.None;
			gfx.CompositingQuality = CompositingQuality.HighSpeed;

			if (manager.AcManager.Curves.Count > 0)
			{
				try
				{
					// Corner points must be computed first; the fill, grid and finishing edges all
					// read them.
					CalcBoxPoints();
					FillChart(gfx);
					if (manager.General.showGrid)
					{
						PaintGrid(gfx);
					}

					if (paintData)
					{
						PaintCurves(gfx);
					}

					FinishGrid(gfx);

					MarkerManager mManager = manager.MarkerManager;
					// Markers are painted into the chart only when no overlay window draws them.
					if (mManager.Enabled && !mManager.UseOverlay)
					{
						mManager.PaintMarkers(gfx);
					}

					// Reached only when painting finished without an overflow.
					OnPaintingFinished();
				}
				catch (OverflowException e)
				{
					Log.Log(Level.Debug, "FFTView: Chart.DoPaint -> OverflowException");
					Log.Log(Level.Debug, e.StackTrace);
				}
			}

			gfx.Restore(state);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//draw background (with chart color as that's easiest for multi plane waterfall)
			//but clip region to speed up drawing
			Color color = (manager.LayoutManager.PlaneCount > 1) ? manager.Res.backColor : manager.Res.chartColor;
			// Only the invalidated rectangle is filled.
			e.Graphics.FillRectangle(manager.ResourceManager.ManagedBrush(color), e.ClipRectangle);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			//Custom mouse down event

			//Check if ctrl is pressed
			// * ctrl will rotate the cube
			base.OnMouseDown(e);
			// An active drag line takes the mouse, so chart modes are not changed.
			if (manager.View.IsDraggingDragLine())
				return;
			if (Control.ModifierKeys == Keys.ControlKey)
			{
				Cursor = Cursors.NoMove2D;
				leftMouseMode = LM_Cube;
				perspectiveTimer.Start();
				paintData = false;
				this.Invalidate();
			}
			//Left mousebutton handling
			if (e.Button == MouseButtons.Left)
			{
				leftMouseMode = 0;

				//Cube rotation mode
				if (manager.LayoutManager.LayoutMode == LayoutMode.Waterfall &&
					(Cursor == Cursors.NoMove2D || Control.ModifierKeys == Keys.Control)
					 && Cursor != Cursors.VSplit)
				{
					Cursor = Cursors.NoMove2D;
					leftMouseMode = LM_Cube;

					// Markers and their popup are hidden while rotating, because their positions
					// would be stale until paint data is recalculated on mouse up.
					manager.MarkerManager.HideTemporarily = true;
					manager.MarkerManager.TemporarilyHidePopup(true);
					perspectiveTimer.Start();
					paintData = false;
					this.Invalidate();
					if (manager.MarkerManager.UseOverlay)
						manager.MarkerManager.InvalidateMarkersOverlayWindow();

					// Warps the pointer onto the back-plane center, so the first drag move does
					// not make the center jump to wherever the user clicked.
					Cursor.Position = PointToScreen(manager.LayoutManager.BackPlaneCenter);
				}
				else if (Cursor == QualeliaCursors.DragAnalog) //drag legend
				{
					if (manager.Legend.WantsToHandleMouseDown(e))
					{
						leftMouseMode = LM_Legend;
						manager.Legend.LeftMouseDown(e);
						leftMouseMode = -1;
					}
				}
				//Resize and move markers
				else if (Cursor == Cursors.SizeNS || Cursor == Cursors.SizeWE)
				{
					leftMouseMode = LM_MarkerOrAxisResize;
				}
				else if (Cursor == Cursors.HSplit || Cursor == Cursors.VSplit)
				{
					leftMouseMode = LM_DragSidebandOrHarmonicMarker;
					// Data updates are paused while a sideband or harmonic marker is dragged;
					// OnMouseUp unpauses only if the view was running before.
					bWasPausedBeforeDragging = manager.Paused;
					if (!bWasPausedBeforeDragging)
						manager.Pause();
				}
				//Zoom selection mode
				else
				{
					// Zoom starts only inside the front plane; the press point and bounds are kept
					// for the rubber band and the final zoom.
					frontPlaneBounds = manager.LayoutManager.FrontPlaneBounds;
					if (frontPlaneBounds.Contains(e.Location))
					{
						leftMouseMode = LM_Zoom;
						pMouseDown = e.Location;
					}
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			bool ctrlIsPressed = e.KeyCode == Keys.ControlKey;
			bool shiftIsPressed = e.KeyCode == Keys.ShiftKey;
			// Pressing Ctrl in waterfall mode shows the rotation cursor, except during a zoom drag
			// or over a split cursor.
			if (ctrlIsPressed && manager.LayoutManager.LayoutMode == LayoutMode.Waterfall &&
				Cursor != Cursors.NoMove2D && leftMouseMode != LM_Zoom &&
				Cursor != Cursors.VSplit)
				Cursor = Cursors.NoMove2D;

			// During rotation, pressing Ctrl or Shift reapplies the pointer position, so the
			// switch to or from the one-axis Shift mode shows at once.
			if ((ctrlIsPressed && leftMouseMode == LM_Cube) || (shiftIsPressed && leftMouseMode == LM_Cube) || (ctrlIsPressed && shiftIsPressed))
			{
				UpdateMovingPerspective(PointToClient(Cursor.Position));
			}
			// The first Shift press during a zoom drag replays a mouse move, so the rubber band is
			// recomputed for the new modifier state without waiting for the pointer to move.
			if (!shiftWasDown && shiftIsPressed && leftMouseMode == LM_Zoom)
			{
				Point mouseLocation = PointToClient(Cursor.Position);
				MouseEventArgs tmpE = new MouseEventArgs(MouseButtons.Left, 0, mouseLocation.X, mouseLocation.Y, 0);
				OnMouseMove(tmpE);
			}

			if (shiftIsPressed)
			{
				shiftWasDown = shiftIsPressed;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			//Keypress Control -> Change cursor
			if (e.KeyCode == Keys.Control && leftMouseMode != LM_Cube)
			{
				Point cubeCenter = manager.LayoutManager.BackPlaneCenter;
				Point pt = PointToClient(Cursor.Position);
				if (cubeCenter.X - 10 < pt.X && pt.X < cubeCenter.X + 10 && cubeCenter.Y - 10 < pt.Y && pt.Y < cubeCenter.Y + 10)
				{
					Cursor = Cursors.NoMove2D;
				}
				else
				{
					Cursor = QualeliaCursors.BlackCross;
				}
			}

			// Releasing Shift during rotation reapplies the position with both degrees of freedom.
			if (e.KeyCode == Keys.ShiftKey && leftMouseMode == LM_Cube)
			{
				UpdateMovingPerspective(PointToClient(Cursor.Position));
			}
			if (e.KeyCode == Keys.ShiftKey && leftMouseMode == LM_Zoom)
			{
				Point mouseLocation = PointToClient(Cursor.Position);
				MouseEventArgs tmpE = new MouseEventArgs(MouseButtons.Left, 0, mouseLocation.X, mouseLocation.Y, 0);
				OnMouseMove(tmpE);
			}

			// Cleared here so the next Shift press during zoom replays the mouse move again.
			if (e.KeyCode == Keys.ShiftKey)
			{
				shiftWasDown = false;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
		{
			//Mouse move
			//Handles mouse cursor changes

			if (manager.View.IsDraggingDragLine())
				return;
			// These flags record whether a tooltip was kept on this move; if not, the matching
			// tooltip state is cleared below.
			bool bTooltipForMarkerWasShown = false;
			bool bTooltipForSidebandMarkerWasShown = false;
			// With no button pressed, the cursor is chosen by priority: interactive marker,
			// rotatable marker label, legend, collapsed-marker highlight, sideband or harmonic
			// marker, Ctrl rotation, then the area around the cube handle.
			if (e.Button == MouseButtons.None)
			{
				Cursor tmpCursor = QualeliaCursors.BlackCross;
				//If we're above a marker, we always are allowed to see the tooltip
				//even if we are close to the edge of the chart
				if (manager.MarkerManager.MouseOverInteractiveMarker(e))
				{
					// Resize cursor matches the base axis direction: left-right for a horizontal
					// base, up-down otherwise.
					tmpCursor = manager.LayoutManager.BaseAlign == Alignment.Horizontal ? Cursors.SizeWE : Cursors.SizeNS;
				}
				else if (manager.MarkerManager.CanRotateLabelOfInteractiveMarker() && manager.MarkerManager.MouseOverInteractiveMarkerLabel(e.Location))
				{
					tmpCursor = Cursors.Arrow;
				}
				else if (manager.Legend.MouseMove(e))
				{
					tmpCursor = QualeliaCursors.DragAnalog;
				}
				else if (manager.MarkerManager.EnableCollapsedMarkers && manager.MarkerManager.UpdateHighlightedMarkers(e, 
					out bool highlightedMarkersChanged, out bool collapsedMarkersChanged))
				{
					tmpCursor = Cursors.Arrow;
					Marker newTooltipMarker = null;
					List<Guid> highlighted = manager.MarkerManager.GetHighlightedMarkers();
					if (highlighted.Count > 0)
					{
						newTooltipMarker = manager.MarkerManager.GetCurrentMarkerWithId(highlighted[0]);
					}
					// The tooltip is shown only when the highlighted marker changes, half a cursor
					// height below the pointer, so it does not flicker on every move.
					if (newTooltipMarker != null && tooltipMarker != newTooltipMarker)
					{
						MarkerDefinition tooltipDefintion = manager.MarkerManager.CreateSettings().AllCurrentEnabledMarkerDefintions.Find(x => x.Id == newTooltipMarker.Id);
						Point pToolTip = new Point(PointToClient(MousePosition).X, (int)(PointToClient(MousePosition).Y + 0.5 * Cursor.Size.Height));
						if (tooltipDefintion != null)
							tooltipForMarker.Show(manager.MarkerManager.GetMarkerTooltip(tooltipDefintion), this, pToolTip);
					}
					tooltipMarker = newTooltipMarker;
					bTooltipForMarkerWasShown = true;
				}
				//We're not above a marker
				//Check if we shall be displaying the SplitCursor instead of the regular cursor
				//We only do this if we're above a curve
				else if (manager.MarkerManager.MouseOverSidebandOrHarmonic(e) != null)
				{
					Marker draggedMarker = manager.MarkerManager.MouseOverSidebandOrHarmonic(e);
					if (draggedMarker != null)
					{
						//Cursor should indicate that marker can be moved
						if (manager.LayoutManager.ValueAlign == Alignment.Vertical)
						{
							tmpCursor = Cursors.VSplit;
						}
						else
						{
							tmpCursor = Cursors.HSplit;
						}
						// The marker under the pointer is kept so a following press can drag it
						// and the tooltip can follow it.
						movingSidebandOrHarmonicMarker = draggedMarker;
						if (movingSidebandOrHarmonicMarker != null) { UpdateSidebandTooltip(e.Location, movingSidebandOrHarmonicMarker.OffsetFactor > 0); }
						bTooltipForSidebandMarkerWasShown = true;
					}
				}
				else if (manager.LayoutManager.LayoutMode == LayoutMode.Waterfall &&
					Control.ModifierKeys == Keys.Control)
				{
					tmpCursor = Cursors.NoMove2D;
				}
				else if (manager.LayoutManager.PlaneCount > 1)
				{
					Point pCube = manager.LayoutManager.BackPlaneCenter;
					// Within 10 px of the back-plane center (a 19x19 box, edges excluded) the
					// rotation cursor is offered even without Ctrl.
					if (pCube.X - 10 < e.X && e.X < pCube.X + 10 && pCube.Y - 10 < e.Y && e.Y < pCube.Y + 10)
					{
						tmpCursor = Cursors.NoMove2D;
					}
				}

				// Value labels are updated only when the plain cross cursor is shown, i.e. when
				// nothing interactive is under the pointer.
				if (tmpCursor == QualeliaCursors.BlackCross)
					manager.MarkerManager.UpdateValueLabels();
				if (manager.MarkerManager.EnableCollapsedMarkers && !bTooltipForMarkerWasShown) 
					tooltipMarker = null;
				if (!bTooltipForSidebandMarkerWasShown) 
					movingSidebandOrHarmonicMarker = null;

				// The chosen cursor is handed back to the caller rather than set here.
				newCursor = tmpCursor;
			}
			else if (e.Button == MouseButtons.Left)  //Some mousebutton is pressed
			{
				if (leftMouseMode == LM_Legend)
				{
					manager.Legend.LeftMouseDrag(e.Location);
				}
				else if (leftMouseMode == LM_MarkerOrAxisResize)
				{
					// Marker resizing runs the timer's handler directly when the timer is idle, so
					// the first move takes effect at once.
					if (!markersUpdateTimer.Enabled)
					{
						UpdateMarkerUpdateTimerInterval(-1);
						//use actual method instead of firing event to bypass typing overhead
						markersUpdateTimer_Tick(null, null);
					}
				}
				else if (leftMouseMode == LM_DragSidebandOrHarmonicMarker)
				{
					//If we are still moving much, stop calculations and wait for a bit for the calculation here
					if (nbTicksForMarkerMovement < DateTime.Now.Ticks - DeltaTicksForMarkerMovement)
					{
						markersUpdateTimer.Stop();
						//move the marker. We update all of the slave views as we need to update the color and other stuff (This could influence state of master view and curve settings!)
						if (movingSidebandOrHarmonicMarker != null)
							manager.MarkerManager.MoveSidebandOrHarmonicMarker(e, ref movingSidebandOrHarmonicMarker);
						nbTicksForMarkerMovement = DateTime.Now.Ticks;
						// Slave views are notified on every applied move, not just on release.
						manager.View.AllSlavesManager.FrequencyMarkerMoved(false);
						if (movingSidebandOrHarmonicMarker != null) { UpdateSidebandTooltip(e.Location, movingSidebandOrHarmonicMarker.OffsetFactor > 0); }
					}
					else
					{
						UpdateMarkerUpdateTimerInterval(-1);
						markersUpdateTimer.Start();
					}
				}
				else if (leftMouseMode == LM_Cube)
				{
					UpdateMovingPerspective(e.Location);
				}
				else if (leftMouseMode == LM_Zoom)
				{
					Point tmpMouseLocation;
					GetZoomPoints(out Point p1, e, out tmpMouseLocation);

					//create rect of zoomselection
					Rectangle rect = Rectangle.Empty;

					// Builds a rectangle with positive width and height whatever direction the
					// drag goes, then limits it to the front plane.
					if (tmpMouseLocation.X < p1.X)
					{
						rect.X = tmpMouseLocation.X;
						rect.Width = p1.X - tmpMouseLocation.X;
					}
					else
					{
						rect.X = p1.X;
						rect.Width = tmpMouseLocation.X - p1.X;
					}
					if (tmpMouseLocation.Y < p1.Y)
					{
						rect.Y = tmpMouseLocation.Y;
						rect.Height = p1.Y - tmpMouseLocation.Y;
					}
					else
					{
						rect.Y = p1.Y;
						rect.Height = tmpMouseLocation.Y - p1.Y;
					}

					//clip rect to rear plane
					rect.Intersect(frontPlaneBounds);

					// The rubber band appears only once the drag exceeds 10 px in either
					// direction, e.g. 12x3 starts it but 5x8 does not. Once it exists it keeps
					// following even small rectangles.
					if (rect.Width > 10 || rect.Height > 10 || zoomRubberBand != null)
					{
						if (zoomRubberBand == null)
						{
							//Freeze display for zooming and stall legend updates
							bWasPausedBeforeDragging = manager.Paused;
							// The display is paused and legend updates stalled while zooming;
							// OnMouseUp undoes both.
							manager.Pause();
							manager.Legend.StallVisualUpdates(true);

							//Initiate rubberband with a color that won't negate the background color
							Color background = manager.Res.chartColor;
							// Black or white is picked against the chart color and then passed
							// through EnsureVisibility, so the band stays visible on the
							// background.
							Color rubberBandColor = PrintHelper.EnsureVisibility((background.ToArgb() == Color.Black.ToArgb()) ? Color.White :
																							Color.Black, background);
							zoomRubberBand = new RubberBand(manager.OlwManager, ClientRectangle, pMouseDown, rubberBandColor, 2);
						}
						//This immediately triggers the rubberband to redraw itself the the new area
						zoomRubberBand.MoveTo(rect);
					}
				}
			}

			//Hide the tooltip if we don't have a valid marker beneath the cursor
			if (tooltipMarker == null)
				tooltipForMarker.Hide(this);
			// Tooltips are hidden whenever no marker is tracked after this move, including during
			// drags.
			if (movingSidebandOrHarmonicMarker == null)
				tooltipForSidebandMarker.Hide(this);
		}

		/// <summary>
		/// Moves the perspective handle to the pointer and relays out the chart. Each call restarts
		/// the timer, so curves are painted again only after 500 ms without movement.
		/// </summary>
		private void UpdateMovingPerspective(Point location)
		{
			lock (updateMovingPerspectiveLockObject)
			{
				paintData = false;
				perspectiveTimer.Stop();
				perspectiveTimer.Start();

				//calculate new chart size
				Rectangle oldBounds = Bounds;
				// With Shift only one coordinate is used: Y for a horizontal base axis, X
				// otherwise.
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
						manager.LayoutManager.SetBackPlaneCenterOneDegreeOfFreedom(location.Y);
					else
						manager.LayoutManager.SetBackPlaneCenterOneDegreeOfFreedom(location.X);
				}
				else
					manager.LayoutManager.SetBackPlaneCenter(location);

				// DoLayout fills this set, which is then passed to the view's invalidation.
				HashSet<IGraphManager> tmpHidden = new HashSet<IGraphManager>();
				//redo layout and other calculations
				manager.LayoutManager.DoLayout(tmpHidden);

				//perhaps the app resized
				if (oldBounds != Bounds)
				{
					//update cursor pos
					Cursor.Position += new Size(Bounds.Location.X - oldBounds.Location.X, Bounds.Location.Y - oldBounds.Location.Y);
					//update axes
					foreach (Axis axis in manager.AbManager.Axes)
						axis.Control.Update();
					foreach (AxisValue axis in manager.AcManager.ValueAxes)
						axis.Control.Update();
				}

				manager.Invalidate();
				manager.View.Invalidate(tmpHidden);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			//mouse up event

			//if we are dragging return
			base.OnMouseUp(e);
			if (manager.View.IsDraggingDragLine())
				return;
			if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == LM_Legend)
				{
					manager.Legend.LeftMouseUp();
					return;
				}
				else if (leftMouseMode == LM_MarkerOrAxisResize)
				{
					// Stops pending throttled updates before the final move. Holding Ctrl on
					// release forces the interaction.
					markersUpdateTimer.Stop();
					//determining if we have resized by marker or by axis is already done in marker class
					//because it has a better interface for determining if the marker has actually been
					//hit by the user (hello margins)
					bool bForceInteraction = (Control.ModifierKeys & Keys.Control) == Keys.Control;
					manager.MarkerManager.MoveInteractiveMarker(e, bForceInteraction);
					manager.View.AllSlavesManager.FrequencyMarkerMoved(false);
					return;
				}
				else if (leftMouseMode == LM_DragSidebandOrHarmonicMarker)
				{
					markersUpdateTimer.Stop();
					if (movingSidebandOrHarmonicMarker != null)
						manager.MarkerManager.MoveSidebandOrHarmonicMarker(e, ref movingSidebandOrHarmonicMarker);
					manager.View.AllSlavesManager.FrequencyMarkerMoved(false);
					if (movingSidebandOrHarmonicMarker != null) { UpdateSidebandTooltip(e.Location, movingSidebandOrHarmonicMarker.OffsetFactor > 0); }
					if (!bWasPausedBeforeDragging)
						manager.UnPause(false);
					return;
				}

				//cube mousemove
				//Check if the cube needs to be updated
				if (leftMouseMode == LM_Cube)
				{
					// If the timer has not fired yet, paint data is recalculated now instead of
					// waiting for it.
					if (!paintData)
					{
						perspectiveTimer.Stop();
						//Realign the markers to their data points
						paintData = true;
						manager.CalcPaintData(null, false);
					}
					manager.MarkerManager.HideTemporarily = false;
					manager.MarkerManager.TemporarilyHidePopup(false);
					manager.MarkerManager.Update();
					Invalidate();
					leftMouseMode = -1;
				}
				//Zoom mode
				else
				if (leftMouseMode == LM_Zoom)
				{
					// A release at the exact press point is a click: it advances a marker label
					// under the pointer or, with collapsed markers, toggles the last hovered
					// marker.
					if (pMouseDown == e.Location)
					{
						if (manager.MarkerManager.MouseOverInteractiveMarkerLabel(e.Location))  //Changes marker label, if a marker is near the user has clicked
							manager.MarkerManager.AdvanceInteractiveLabelState();
						else if (manager.MarkerManager.EnableCollapsedMarkers)
						{
							List<Guid> previouslyHighlightedMarkers = new List<Guid>();
							manager.MarkerManager.GetHoveredMarkers(e.Location, previouslyHighlightedMarkers, true, true);
							if (previouslyHighlightedMarkers.Count > 0)
							{
								Guid markerId = previouslyHighlightedMarkers[previouslyHighlightedMarkers.Count - 1];
								manager.MarkerManager.ChangeMarkerCollapsedState(markerId);
							}
						}
					}


					//zoom
					if (zoomRubberBand != null)
					{
						zoomRubberBand.Dispose();
						zoomRubberBand = null;

						AxisBase baseXAxis = manager.AbManager.BaseAxis; //x axis
						List<AxisValue> yAxisList = manager.AcManager.ValueAxes; //y axis

						// pMouseDown is overwritten here with the zoom start point.
						GetZoomPoints(out Point p1, e, out pMouseDown);

						Point frontPlaneUpperLeftCorner = frontPlaneBounds.Location;

						//Switch coordinates back, so they match the screen coordinates
						if (manager.LayoutManager.BaseAlign == Alignment.Vertical)
						{
							p1 = new Point(p1.Y, p1.X);
							pMouseDown = new Point(pMouseDown.Y, pMouseDown.X);
							frontPlaneUpperLeftCorner = new Point(frontPlaneUpperLeftCorner.Y, frontPlaneUpperLeftCorner.X);
						}
						if (!bWasPausedBeforeDragging)
						{
							manager.UnPause(false);
						}
						manager.Legend.StallVisualUpdates(false);

						// Offsets are taken from the front plane's upper-left corner; the existing
						// comments explain why 0 becomes -1.
						using (Graphics gfx = CreateGraphics())
						{
							int p = pMouseDown.X - frontPlaneUpperLeftCorner.X;
							if (p == 0)
								p = -1; //minimal zoom.
							int pp = p1.X - frontPlaneUpperLeftCorner.X;
							if (pp == 0)
								pp = -1; //minimal zoom.
							baseXAxis.Zoom(p, pp, true);
							// Axes are recalculated after the base zoom and before the value-axis
							// zoom.
							manager.AbManager.CalcAxes(gfx);
							// Holding Shift zooms only the base axis.
							if (Control.ModifierKeys != Keys.Shift)
							{
								//Shift allows us to move one dimensional
								foreach (AxisValue yAxis in yAxisList)
								{
									yAxis.Zoom(pMouseDown.Y - frontPlaneUpperLeftCorner.Y, //upper left corner
												   p1.Y - frontPlaneUpperLeftCorner.Y, true); //end zoom mouse pos 
								}
							}

							HashSet<IGraphManager> tmpHidden = new HashSet<IGraphManager>();
							//new layout and other calculations
							manager.LayoutManager.DoLayout(gfx, tmpHidden);

							//Update marker behavior
							manager.MarkerManager.Update();

							manager.CalcPaintData(null, false);
							manager.Invalidate();
							manager.View.Invalidate(tmpHidden);
						}
						manager.OnRectZoom();
					}

					//Ensure that our mouseup results in an overall repaint check
					manager.View.Invalidate(false);

					//reset mode
					leftMouseMode = -1;
				}
			}
		}

		protected override void ConfigureMenu(MouseEventArgs e)
		{
			base.ConfigureMenu(e);

			// Perspective items follow the base menu after a separator.
			menu.Items.Add(new ToolStripSeparator());
			ConfigureMenu_Perspectives(e);
			ConfigureMenu_Properties(e);
		}

		/// <summary>
		/// Adds a save item and a Perspectives submenu holding the default perspective, each saved
		/// perspective and a manage item. Every entry whose factors equal the current perspective
		/// is checked, so more than one can be checked.
		/// </summary>
		private void ConfigureMenu_Perspectives(MouseEventArgs e)
		{
			ToolStripMenuItem tsmiPerspectives = new ToolStripMenuItem(Resources.SavePerspective, null,
				 new EventHandler(OnSavePerspectiveSettings));
			menu.Items.Add(tsmiPerspectives);

			tsmiPerspectives = new ToolStripMenuItem(Resources.Perspectives);
			menu.Items.Add(tsmiPerspectives);

			ToolStripMenuItem tsmi = new ToolStripMenuItem(Resources.DefaultPerspective, null, new
				 EventHandler(OnChoosePerspective));
			PerspectiveSettings tmpPersp = LayoutManager.GetDefaultPerspective(manager.View.Mode);
			// The default is requested twice: tmpPersp is only compared, while the tag gets the
			// object that a click will apply.
			tsmi.Tag = LayoutManager.GetDefaultPerspective(manager.View.Mode);

			tsmiPerspectives.DropDownItems.Add(tsmi);
			if (manager.LayoutManager.CurrentPerspective.HasEqualFactors(tmpPersp))
			{
				tsmi.Checked = true;
			}

			foreach (PerspectiveSettings persp in manager.LayoutManager.PerspectiveList)
			{
				ToolStripMenuItem tsPerspectives = new ToolStripMenuItem(persp.ToString(), null,
					 new EventHandler(OnChoosePerspective));
				tsPerspectives.Tag = persp;
				if (manager.LayoutManager.CurrentPerspective.HasEqualFactors(persp))
				{
					tsPerspectives.Checked = true;
				}
				tsmiPerspectives.DropDownItems.Add(tsPerspectives);
			}
			ToolStripMenuItem tsPerspectiveSettings = new ToolStripMenuItem(Resources.ManagePerspectives, null,
				 new EventHandler(OnGoToPerspectiveSettings));


			tsmiPerspectives.DropDownItems.Add(tsPerspectiveSettings);
		}

		/// <summary>
		/// Leaving the chart stops pending marker updates and clears highlights and tooltips. The
		/// mode is kept during a legend drag, so that drag can continue outside the control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs args)
		{
			markersUpdateTimer.Stop();
			manager.MarkerManager.ClearMarkersToHighlight();
			tooltipForMarker.Hide(this);
			tooltipForSidebandMarker.Hide(this);
			tooltipMarker = null;
			movingSidebandOrHarmonicMarker = null;
			if (!manager.Legend.Dragging)
				leftMouseMode = -1;
			//Call base class on exit
			base.OnMouseLeave(args);
		}

		/// <summary>
		/// Menu click handler; ignores senders without a perspective tag and perspectives equal to
		/// the current one.
		/// </summary>
		private void OnChoosePerspective(object sender, EventArgs e)
		{
			ToolStripMenuItem ts = sender as ToolStripMenuItem;
			if (ts == null)
				return;
			PerspectiveSettings p = ts.Tag as PerspectiveSettings;
			if (p == null)
				return;

			if (manager.LayoutManager.CurrentPerspective.HasEqualFactors(p))
				return;
			// The change goes through a settings copy and ApplySettings; the collected actions are
			// then performed by the manager.
			LayoutSettings s = manager.LayoutManager.CreateSettings();
			s.UpdateCurrentPerspective(p);
			SettingsActions applyActions = new SettingsActions(false, false);

			manager.LayoutManager.ApplySettings(s, applyActions, new ManagerUpdatedObject(false), true, false);
			manager.PerformActions(applyActions);
		}

		private void OnGoToPerspectiveSettings(object sender, EventArgs e)
		{
			//Go to properties window
			manager.OnShowProperties(sender, new EventArgs());
		}

		private void OnSavePerspectiveSettings(object sender, EventArgs e)
		{
			// The current perspective is cloned before the dialog opens, so saving stores the view
			// as it was when the item was clicked.
			PerspectiveSettings currentPerspectiveSetting = manager.LayoutManager.CurrentPerspective.Clone();
			PerspectiveNameForm pForm = new PerspectiveNameForm(manager.LayoutManager);
			pForm.StartPosition = FormStartPosition.CenterParent;
			pForm.ShowDialog(this);
			string name = pForm.PerspectiveName;
			// An empty name leaves the list unchanged.
			if (!String.IsNullOrEmpty(name))
			{
				currentPerspectiveSetting.Name = name;
				if (pForm.Overwrite)
				{
					// Overwrite removes only the first entry with that name before adding; without
					// it, same-named entries can pile up.
					PerspectiveSettings sameName = manager.LayoutManager.PerspectiveList.Find(x => x.name == name);
					if (sameName != null)
					{
						manager.LayoutManager.PerspectiveList.Remove(sameName);
					}
				}
				manager.LayoutManager.PerspectiveList.Add(currentPerspectiveSetting);
			}
			pForm.Dispose();
		}

		/// <summary>
		/// Stops itself so it fires once per pause in movement, and recalculates paint data before
		/// painting is turned back on.
		/// </summary>
		private void perspectiveTimer_Tick(object sender, EventArgs e)
		{
			perspectiveTimer.Stop();
			manager.CalcPaintData(null, false);
			paintData = true;
			this.Invalidate();
		}

		/// <summary>
		/// Disables the marker at the end of the highlighted list. Returns false when collapsed
		/// markers are off or nothing is highlighted.
		/// </summary>
		public bool DisableFirstHighlightedMarker()
		{
			if (!manager.MarkerManager.EnableCollapsedMarkers)
				return false;
			List<Guid> highlighted = manager.MarkerManager.GetHighlightedMarkers();
			if (highlighted.Count == 0)
				return false;
			Guid firstHighlightedMarkerId = highlighted[highlighted.Count - 1];
			manager.MarkerManager.ChangeMarkerEnabledState(firstHighlightedMarkerId, false);
			return true;
		}

		/// <summary>
		/// Chooses the box edge for the waterfall axis from the corners of the last paint. The
		/// right edge pair is used when the front-right corner is not right of the back-right
		/// corner, otherwise the left pair. side tells which way the edge runs, e.g. front (100,y)
		/// to back (150,y) gives Right.
		/// </summary>
		public void GetWaterfallAxisLocations(out Point startPoint, out Point endPoint, out Side side)
		{
			if (pFrontRight.X <= pBackRight.X)
			{
				startPoint = pFrontRight;
				endPoint = pBackRight;
			}
			else
			{
				startPoint = pFrontLeft;
				endPoint = pBackLeft;
			}

			if (startPoint.X < endPoint.X)
				side = Side.Right;
			else
				side = Side.Left;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The legend is updated after the base resize, so it uses the new size.
			manager.Legend.Update();
		}

		public override void OnDeleteDown()
		{
			// Delete acts only while the pointer is over the chart's client area.
			if (ClientRectangle.Contains(PointToClient(Cursor.Position)))
				DisableFirstHighlightedMarker();
		}
	}
}
