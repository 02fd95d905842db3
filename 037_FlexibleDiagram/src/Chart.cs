/*
 * Paints a chart's plot area, either as one flat plane or as a perspective box made of several
 * planes, and turns mouse input into perspective changes, legend drags, rubber-band zoom, marker
 * moves and a context menu. DoPaint works in a fixed order: CalcBoxPoints fills the corner-point
 * fields, then the fill, the curves drawn under the grid, the grid, the curves drawn over it, and
 * the box edges, which read those points. Mouse handling is a small state machine. OnMouseMove
 * picks the cursor while no button is held, OnMouseDown turns that cursor into leftMouseMode, and
 * later moves and OnMouseUp act on that mode. During a perspective drag, data painting is switched
 * off and perspectiveTimer switches it back on once the mouse has been still for a while.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using FlexibleDiagram.Properties;

using qualelia.Runtime;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	[ToolboxItem(false)]
	class Chart: CustomPrintControlChild
	{
		#region Construction
		/// <summary>
		/// Source of layout, items, axes, legend, resources and settings for everything this
		/// control paints or changes.
		/// </summary>
		private Manager manager;
		/// <summary>
		/// One-shot delay: it is restarted on every perspective-drag move, so it ticks only 500 ms
		/// after the last move.
		/// </summary>
		private Timer perspectiveTimer;
		/// <summary>
		/// Created on the first right-click, rebuilt on every right-click, and disposed in Dispose.
		/// </summary>
		private ContextMenuStrip menu;
		
		/// <summary>
		/// Corner points of the back and front planes, written by CalcBoxPoints and read by
		/// FillChart, PaintGrid and FinishGrid. They are updated only when PlaneCount &gt; 1.
		/// </summary>
		Point pBack, pBackLeft, pBackRight, pBackFar;
		Point pFront, pFrontLeft, pFrontRight, pFrontFar, pFrontClose;
		/// <summary>
		/// Holds the manager's Paused state from the moment the zoom rubber band appears; OnMouseUp
		/// unpauses only if this was false.
		/// </summary>
		private bool bMouseDown;
		private Point pMouseDown;
		/// <summary>
		/// Mode of the current left drag: 0 none, 1 perspective, 2 zoom rectangle, 3 legend drag, 4
		/// set when a size cursor is active.
		/// </summary>
		private int leftMouseMode;
		/// <summary>
		/// Captured at mouse down; it clips the zoom rectangle and is the origin that zoom offsets
		/// are measured from.
		/// </summary>
		private Rectangle frontPlaneBounds;
		/// <summary>
		/// While false, DoPaint skips PaintCurves so a perspective drag only redraws the box and
		/// grid.
		/// </summary>
		private bool paintData = true;
		/// <summary>
		/// Non-null only while a zoom drag has grown past the 10 px threshold and not yet been
		/// released.
		/// </summary>
		private qualelia.Utility.RubberBand zoomRubberBand;
		
		public Chart(Manager manager)
			:base(manager.View)
		{
			// Focus is taken on mouse down so OnKeyUp can reach the manager.
			this.AllowDrop = true;
			this.Cursor = QualeliaCursors.BlackCross;
			
			// Double-buffered user painting with a full redraw on resize, so every paint goes
			// through OnPaintBackground and DoPaint.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);

			this.manager = manager;
			perspectiveTimer = new Timer();
			// The timer starts disabled; only OnMouseDown and OnMouseMove start it.
			perspectiveTimer.Interval = 500;
			perspectiveTimer.Enabled = false;
			perspectiveTimer.Tick += new EventHandler(perspectiveTimer_Tick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (menu != null)
				{
					menu.Dispose();
					menu = null;
				}
				if (perspectiveTimer != null)
				{
					// The tick handler is unhooked before disposal so a pending tick cannot reach
					// a disposed chart.
					perspectiveTimer.Tick -= new EventHandler(perspectiveTimer_Tick);
					perspectiveTimer.Dispose();
					perspectiveTimer = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Overrides

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// The legend is repositioned after every resize, after the base class has applied the
			// new size.
			manager.Legend.UpdateLocation();
		}

		#endregion
		#region Paint

		/// <summary>
		/// Only in perspective mode does this set each box corner from the back-plane origin, the
		/// front-plane offset and the two perspective sides. Example: PlaneSize 201x101, back
		/// origin (50,10), front offset (0,40), both sides Left gives pBackFar (250,110), pFrontFar
		/// (200,140), pFrontClose (0,40), pBackLeft (50,110), pFrontLeft (0,140), pBackRight
		/// (250,10) and pFrontRight (200,40).
		/// </summary>
		private void CalcBoxPoints()
		{
			LayoutManager layout = manager.LayoutManager;

			if (layout.PlaneCount > 1)
			{
		        // One pixel is subtracted so the right and bottom corners fall on the last pixel
		        // of the plane and not one past it.
		        Size planeSizeOne = layout.PlaneSize - new Size(1,1);
		        pBack      = layout.BackPlaneOrigin;
		        pFront     = new Point(layout.FrontPlaneOffset);
		        pBackLeft  = pBackFar = pBack;
		        pFrontLeft = pFrontFar = pFrontClose = pFront;
		        pBackRight = pBack + new Size(planeSizeOne.Width, 0);
		        pFrontRight = pFront + new Size(planeSizeOne.Width, 0);

				// PerspVerPos decides whether the far corners or the close front corner take the
				// right-hand x.
				if (layout.PerspVerPos == Position.Left)
				{
					pBackFar.X += planeSizeOne.Width;
					pFrontFar.X += planeSizeOne.Width;
				}
				else
					pFrontClose.X += planeSizeOne.Width;
				
				// PerspHorPos decides the same for the bottom y.
				if (layout.PerspHorPos == Position.Left)
				{
					pBackFar.Y += planeSizeOne.Height;
					pFrontFar.Y += planeSizeOne.Height;
				}
				else
					pFrontClose.Y += planeSizeOne.Height;
				
				// Exactly one of these two blocks runs. The Left points drop to the bottom edge
				// when both perspective sides match; otherwise the Right points do.
				if (layout.PerspHorPos == layout.PerspVerPos)
				{
					pBackLeft.Y += planeSizeOne.Height;
					pFrontLeft.Y += planeSizeOne.Height;
				}
				if (layout.PerspHorPos != layout.PerspVerPos)
				{
					pBackRight.Y += planeSizeOne.Height;
					pFrontRight.Y += planeSizeOne.Height;
				}
			}
		}

		/// <summary>
		/// Needs CalcBoxPoints to have run. In perspective mode it fills the six-corner outline of
		/// the whole box; otherwise it fills one plane-sized rectangle at the origin.
		/// </summary>
		private void FillChart(Graphics gfx)
		{
			Brush b = manager.ResManager.ManagedBrush(manager.Res.chartColor, false);
			if (manager.LayoutManager.PlaneCount > 1)
				gfx.FillPolygon(b, new Point[] {pBackLeft,  pBackFar, pBackRight,
				                   pFrontRight, pFrontClose, pFrontLeft });
			else
				gfx.FillRectangle(b, new Rectangle(Point.Empty, manager.LayoutManager.PlaneSize));
		}
		
		/// <summary>
		/// Draws one line per tick. In perspective mode each line runs from the front plane to the
		/// back plane, along the wall or floor picked by the perspective sides, and then the back
		/// plane is outlined. In flat mode the lines span the whole control at each tick offset.
		/// </summary>
		private void PaintGrid(Graphics gfx)
		{
			Chart chart     = manager.Chart;
			LayoutManager layout = manager.LayoutManager;
			Pen pen = manager.ResManager.ManagedPen(manager.Res.gridColor);
			DoubleTickList scaleListHor = manager.LayoutManager.HorTickList;
			DoubleTickList scaleListVer = manager.LayoutManager.VerTickList;

			try
			{
				if (layout.PlaneCount > 1)
				{
					Size planeSize = layout.PlaneSize;
					Position horPos = layout.PerspHorPos;
					Position verPos = layout.PerspVerPos;
					// For each axis this picks which edge of the back and front planes holds the
					// connecting lines, following the same side rule as CalcBoxPoints.
					int backX = verPos == Position.Left ? pBack.X : pBack.X + planeSize.Width;
					int backY = horPos == Position.Left ? pBack.Y : pBack.Y + planeSize.Height;
					int frontX = verPos == Position.Left ? pFront.X : pFront.X + planeSize.Width;
					int frontY = horPos == Position.Left ? pFront.Y : pFront.Y + planeSize.Height;
					foreach (DoubleTick ticker in scaleListVer.ticks)
						gfx.DrawLine(pen, frontX, pFront.Y + ticker.pos, backX, pBack.Y + ticker.pos);
					foreach(DoubleTick ticker in scaleListHor.ticks)
						gfx.DrawLine(pen, pFront.X + ticker.pos, frontY, pBack.X + ticker.pos, backY);
					gfx.DrawRectangle(pen, pBack.X, pBack.Y, planeSize.Width-1, planeSize.Height-1);
				}
				else
				{
					foreach (DoubleTick ticker in scaleListVer.ticks)
						gfx.DrawLine(pen, 0, ticker.pos, chart.Width, ticker.pos);
					foreach(DoubleTick ticker in scaleListHor.ticks)
						gfx.DrawLine(pen, ticker.pos, 0, ticker.pos, chart.Height);
				}
			}
			catch (OverflowException ex)
			{
				// An overflow here is logged with both tick lists, then the manager's current
				// settings are applied again.
				qualeliaLogger.Log(Level.Debug, "FlexibleDiagramView: Chart.PaintGrid -> OverflowException");
				qualeliaLogger.Log(Level.Debug, "HorTickList:");
				qualeliaLogger.Log(Level.Debug, scaleListHor.ToString());
				qualeliaLogger.Log(Level.Debug, "VerTickList:");
				qualeliaLogger.Log(Level.Debug, scaleListVer.ToString());
				qualeliaLogger.Log(Level.Debug, ex.StackTrace);
				manager.ApplySettings(manager.CreateSettings());
			}
		}
		
		/// <summary>
		/// Paints the frame that goes over the grid and the curves. While the perspective is
		/// unlocked, it first draws a small cross at the back-plane center, which is the drag
		/// handle that OnMouseMove detects. Then, in the fore color, it draws the far edges of both
		/// planes and the three box edges that join back to front.
		/// </summary>
		private void FinishGrid(Graphics gfx)
		{
			Chart chart = manager.Chart;
			LayoutManager layout = manager.LayoutManager;
			Pen pen;

			if (layout.PlaneCount > 1)
			{
				pen = manager.ResManager.ManagedPen(manager.Res.gridColor);
				if (!layout.LockPerspective)
				{
					Point center = layout.BackPlaneCenter;
					gfx.DrawLine(pen, center.X-3, center.Y-3, center.X+3, center.Y+3);
					gfx.DrawLine(pen, center.X+3, center.Y-3, center.X-3, center.Y+3);
				}

				Size planeSize = layout.PlaneSize - new Size(1,1);
				pen = manager.ResManager.ManagedPen(manager.Res.foreColor);
				gfx.DrawLine(pen, pBack.X, pBackFar.Y, pBack.X + planeSize.Width, pBackFar.Y);
				gfx.DrawLine(pen, pFront.X, pFrontFar.Y, pFront.X + planeSize.Width, pFrontFar.Y);
				gfx.DrawLine(pen, pBackFar.X, pBack.Y, pBackFar.X, pBack.Y + planeSize.Height);
				gfx.DrawLine(pen, pFrontFar.X, pFront.Y, pFrontFar.X, pFront.Y + planeSize.Height);
				gfx.DrawLine(pen, pBackLeft, pFrontLeft);
				gfx.DrawLine(pen, pBackRight, pFrontRight);
				gfx.DrawLine(pen, pBackFar, pFrontFar);
			}
		}

		/// <summary>
		/// Paints the given items once for each plane, translating by that plane's offset and
		/// clipping to a plane-sized rectangle at the origin. In multi-plane mode, ItemRegion items
		/// are skipped here.
		/// </summary>
		private void PaintCurves(Graphics gfx, List<IItem> itemList)
		{
			Region clip;
			Matrix transformBase, transformPlane;
			IntPtr hDC;
			int savedState;
			Size planeSize;
			clip = gfx.Clip;
			transformBase = gfx.Transform;

			planeSize = manager.LayoutManager.PlaneSize;
			for (int i = 0; i < manager.LayoutManager.PlaneCount; i++)
			{
				// The base matrix is cloned so that the translation for one plane does not build
				// up in the next.
				transformPlane = (Matrix) transformBase.Clone();
				Size planeDisplacement = manager.LayoutManager.GetPlaneOffset(i);
				transformPlane.Translate(planeDisplacement.Width, planeDisplacement.Height);
				
				foreach (IItem item in itemList)
				{
					// The transform and clip are set again for every item, because the previous
					// item left the base values in place.
					gfx.Transform = transformPlane;
					gfx.Clip = new Region(new Rectangle(Point.Empty, planeSize));

					// Line items are drawn directly on the clipped graphics
					if (item as ItemRegion == null || manager.LayoutManager.PlaneCount <= 1)
					{
						item.Paint(gfx, i);

						// GetHdc must follow a return to the base state. The HDC does not carry
						// the Graphics transform or clip, so the plane transform and clip are set
						// again through GDI for the HDC-based Paint.
						gfx.Clip = clip;
						gfx.Transform = transformBase;

						hDC = gfx.GetHdc();
						savedState = Gdi32.SaveDC(hDC);

						Gdi32.SetGraphicsMode(hDC, Gdi32.GM_ADVANCED);
						Gdi32.SetWorldTransform(hDC, transformPlane.Elements);
						Gdi32.IntersectClipRect(hDC, 0, 0, planeSize.Width, planeSize.Height);
						item.Paint(hDC, i);

						// RestoreDC undoes the GDI mode, transform and clip before the HDC goes
						// back to the Graphics.
						Gdi32.RestoreDC(hDC, savedState);
						gfx.ReleaseHdc(hDC);
						
						// Curve limits are painted with the Graphics only after the HDC has been
						// released.
						if (item as ItemCurve != null)
							(item as ItemCurve).PaintLimits(gfx, i);
					}
				}
			}
			// Leaves the Graphics as it was found, so later paint steps use unshifted coordinates.
			gfx.Clip = clip;
			gfx.Transform = transformBase;
		}
		/// <summary>
		/// With no items, nothing is painted over the background. Items with DrawPosition below
		/// zero go under the grid, and those at zero or above go over it. FindAll keeps list order,
		/// so the order inside each group is kept.
		/// </summary>
		public void DoPaint(Graphics gfx)
		{
			GraphicsState gfxState = gfx.Save();
			gfx.SmoothingMode = SmoothingMode.None;
			gfx.CompositingQuality = CompositingQuality.HighSpeed;

			if (manager.AcManager.Items.Count > 0)
			{
				try
				{
					List<IItem> itemsBefore = manager.AcManager.Items.FindAll(delegate(IItem item) { return item.DrawPosition < 0; });
					List<IItem> itemsAfter = manager.AcManager.Items.FindAll(delegate(IItem item) { return item.DrawPosition >= 0; });

					CalcBoxPoints();
					FillChart(gfx);
					if (paintData)
						PaintCurves(gfx, itemsBefore);
					if (manager.General.showGrid)
						PaintGrid(gfx);
					if (paintData)
						PaintCurves(gfx, itemsAfter);
					FinishGrid(gfx);
				}
				catch (OverflowException e)
				{
					// An overflow anywhere in the sequence drops the rest of this paint, logs it
					// and applies the current settings again.
					qualeliaLogger.Log(Level.Debug, "FlexibleDiagramView: Chart.DoPaint -> OverflowException");
					qualeliaLogger.Log(Level.Debug, e.StackTrace);
					manager.ApplySettings(manager.CreateSettings());
				}
			}
			gfx.Restore(gfxState);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DoPaint(e.Graphics);
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// In perspective mode the area around the box shows the back color; in flat mode the
			// chart color fills the whole control.
			Color bg = manager.LayoutManager.PlaneCount > 1 ? manager.Res.backColor : manager.Res.chartColor;
			e.Graphics.FillRectangle(manager.ResManager.ManagedBrush(bg, false), e.ClipRectangle);
		}

		#endregion
		#region Drag & Drop

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			// The manager reads the drag data on entry, before any drop.
			manager.SetDragStrings(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// timer is necessary because of curve dialog box
			manager.bDropCurve = true;
			manager.dropCurveTimer.Start();
			// The drop only sets the manager's flag and starts its timer; the image comes from the
			// manager's droppedImagePath.
			manager.DropImage(manager.droppedImagePath);
		}
		
		#endregion
		#region Mouse UI

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// The base handler runs first, then the manager handles the key.
			manager.ProcessKeyUp(e);
		}

		/// <summary>
		/// The drag mode comes from the cursor that OnMouseMove last set. The back-plane handle
		/// means perspective, the legend cursor means a legend drag (only if the legend accepts
		/// it), and a size cursor means mode 4. Any other press inside the front plane starts a
		/// zoom; a press outside leaves mode 0.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Focused)
				Focus();
			if (!manager.View.AllowInteraction)
				return;
			if (e.Button == MouseButtons.Left)
			{
				leftMouseMode = 0;
				if (this.Cursor == Cursors.NoMove2D)
				{
					leftMouseMode = 1;
					perspectiveTimer.Start();
					// Data painting stops at once, so the first repaint already shows only the
					// box.
					paintData = false;
					this.Invalidate();
				}
				else if (this.Cursor == QualeliaCursors.DragAnalog)
				{
					if (manager.Legend.LeftMouseDown(e))
					{
						leftMouseMode = 3;
						this.Cursor = Cursors.Arrow;
					}
				}
				else if (this.Cursor == Cursors.SizeNS || this.Cursor == Cursors.SizeWE)
				{
					leftMouseMode = 4;
				}
				else
				{
					frontPlaneBounds = manager.LayoutManager.FrontPlaneBounds;
					if (frontPlaneBounds.Contains(e.Location))
					{
						leftMouseMode = 2;
						pMouseDown = e.Location;
					}
				}
			}
		}
		/// <summary>
		/// With no button held, this only picks the hover cursor; with the left button held, it
		/// carries on the mode chosen at mouse down.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!manager.View.AllowInteraction)
				return;
			if (e.Button == MouseButtons.None )
			{
				Cursor cur = QualeliaCursors.BlackCross;
				// A hit on the legend wins over the perspective handle.
				if (manager.Legend.MouseMove(e))
				{
					cur = QualeliaCursors.DragAnalog;
				}
				else if (!manager.LayoutManager.LockPerspective && manager.LayoutManager.PlaneCount > 1)
				{
					Point center = manager.LayoutManager.BackPlaneCenter;
					// The handle zone is strict on both sides: for center (300,100), x from 291 to
					// 309 and y from 91 to 109 count as a hit.
					if (center.X - 10 < e.X && e.X < center.X + 10 && 
						center.Y - 10 < e.Y && e.Y < center.Y + 10 )
					{
						cur = Cursors.NoMove2D;
					}
				}
				this.Cursor = cur;
			}
			else if (e.Button == MouseButtons.Left )
			{
				if (leftMouseMode == 3)
				{
					manager.Legend.LeftMouseDrag(e);
				}
				else if (leftMouseMode == 1)
				{
					paintData = false;
					// Stop then Start restarts the 500 ms countdown, so data is recalculated only
					// after the drag pauses.
					perspectiveTimer.Stop();
					perspectiveTimer.Start();
					
					Rectangle rectBefore = this.Bounds;
					manager.LayoutManager.SetBackPlaneCenter(e.Location);
					manager.LayoutManager.DoLayout();
				
					// valueaxis control can change size within dolayout due to ticks displayed or not:
					// if eventual size change of control, then this can cause mouse cursor to move out of legend area
					// quick fix to put cursor back on mouse down point if that happens:
					Rectangle after = this.Bounds;
					if (rectBefore != after)
					{
						Cursor.Position += new Size(
							this.Bounds.Location.X-rectBefore.Location.X,
							this.Bounds.Location.Y-rectBefore.Location.Y);

						//workaround for NET2 bug
						foreach (AxisBase axisBase in manager.AbManager.Axes)
							axisBase.Control.Update();
						foreach (AxisValue axisValue in manager.AcManager.ValueAxes)
							axisValue.Control.Update();
					}

					// to have cursor change visible when filled in by addons
					// e.g. background color was black and chart color white
					// now set to background is white => cursor should be visible
					manager.Invalidate();
				}
				else if (leftMouseMode == 2)
				{
					Point p1, p2;
					p1 = pMouseDown;
					// With Shift held, the rectangle covers the whole extent of the non-base axis
					// and follows the drag only along the base axis.
					if (ModifierKeys == Keys.Shift)
					{
						// zoom to maximum size on other axis
						if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
						{
							p1 = new Point(pMouseDown.X, ClientRectangle.Top+1);
							p2 = new Point(e.X, frontPlaneBounds.Bottom);
						}
						else
						{
							p1 = new Point(ClientRectangle.Left+1, pMouseDown.Y);
							p2 = new Point(frontPlaneBounds.Right, e.Y);
						}
					}
					else
					{
						p2 = e.Location;
					}
				
					// The rectangle is built from the two corners in either order. Example: p1
					// (100,50) and p2 (40,80) give X 40, Y 50, width 60 and height 30.
					Rectangle rect = Rectangle.Empty;
					rect.X = (p1.X<p2.X ? p1.X : p2.X);
					rect.Y = (p1.Y<p2.Y ? p1.Y : p2.Y);
					rect.Width = Math.Abs(p2.X-p1.X);
					rect.Height = Math.Abs(p2.Y-p1.Y);
				
					rect.Intersect(frontPlaneBounds);
					// The band appears once either side passes 10 px. After that it keeps
					// following the mouse, even if the rectangle shrinks again.
					if (rect.Height > 10 || rect.Width > 10 || zoomRubberBand!=null)
					{
						if (zoomRubberBand == null)
						{
							// stop plaing while rubberbanding zoom
							bMouseDown = manager.Paused;
							manager.Paused = true;
							manager.View.DisablePlayPauseButtons();
				
							Color color = manager.Res.chartColor;
							// The band color is white on a black chart and black otherwise, then
							// adjusted for contrast against the chart color.
							Color rectColor = color.ToArgb() == Color.Black.ToArgb() ? Color.White : Color.Black;
							rectColor = PrintHelper.EnsureVisibility(rectColor, color);
							zoomRubberBand = new qualelia.Utility.RubberBand(
								manager.OlwManager, ClientRectangle, pMouseDown, rectColor, 2);
						}
						zoomRubberBand.MoveTo(rect);
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			bool enable = manager.View.AllowInteraction;
			if ( (e.Button == MouseButtons.Left) && enable)
			{
				if (leftMouseMode == 3)
				{
					manager.Legend.LeftMouseUp();
				}
				else if (leftMouseMode == 1)
				{
					// If the timer has not yet fired, its work is done at once here.
					if (!paintData)
					{
						perspectiveTimer.Stop();
						paintData = true;
						manager.CalcPaintData(null);
						this.Invalidate();
					}
				}
				else if (leftMouseMode == 2)
				{
					// A zoom is applied only if the rubber band was shown; a short click just
					// invalidates the view.
					if (zoomRubberBand != null)
					{
						zoomRubberBand.Dispose();
						zoomRubberBand = null;

						List<AxisValue> axisValueList = manager.AcManager.ValueAxes;
						Point newPoint, oldPoint;
						newPoint = e.Location;
						oldPoint = frontPlaneBounds.Location;
						// This recomputes the Shift rectangle as in OnMouseMove, but on the exact
						// client edge, without the 1 px inset.
						if (ModifierKeys == Keys.Shift)
						{
							// zoom to maximum size on other axis
							if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
							{
								pMouseDown = new Point(pMouseDown.X, ClientRectangle.Top);
								newPoint = new Point(e.X, frontPlaneBounds.Bottom);
							}
							else
							{
								pMouseDown = new Point(ClientRectangle.Left, pMouseDown.Y);
								newPoint = new Point(frontPlaneBounds.Right, e.Y);
							}
						}
		
						// After the swap, X always belongs to the base axes and Y to the value
						// axes.
						if (manager.LayoutManager.BaseAlign == Alignment.Vertical)
						{
							// swap x and y points if base align is vertical
							newPoint = new Point(newPoint.Y, newPoint.X);
							pMouseDown = new Point(pMouseDown.Y, pMouseDown.X);
							oldPoint = new Point(oldPoint.Y, oldPoint.X);
						}
		
						if (!bMouseDown)
						{
							// resume playing, but don't call dovisualisation...
							manager.UnPause(false);
						}

						using (Graphics gfx = CreateGraphics())
						{
							foreach (AxisValue axisValue in axisValueList)
								axisValue.Zoom(pMouseDown.Y - oldPoint.Y, newPoint.Y - oldPoint.Y);
							foreach (AxisBase axisBase in manager.AbManager.Axes)
								axisBase.Zoom(pMouseDown.X - oldPoint.X, newPoint.X - oldPoint.X);
							// Layout, paint data and repaint run only after every axis has its new
							// range.
							manager.LayoutManager.DoLayout(gfx);
							manager.CalcPaintData(null);
							manager.Invalidate();
						}
						manager.View.OnRectZoom();
					}
					// invalidate the view itself so there is no ui corruption by the zoom
					manager.View.Invalidate(false);
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (menu == null)
					menu = new ContextMenuStrip();

				// The menu is rebuilt on every right-click, with the legend's entries first. This
				// branch runs even when interaction is off; entries are disabled to match.
				menu.Items.Clear();
				manager.Legend.AddProperties(menu, e);
				ToolStripMenuItem titem;

				//Zoom Undo
				titem = new ToolStripMenuItem(Resources.ZoomUndoPopup,
					 ResourceSettings.ToolbarImages.Images[2], manager.View.BtnZoomUndoClick);
				titem.ShortcutKeyDisplayString = "F3";
				// Zoom undo and zoom clear need both interaction and an active zoom.
				titem.Enabled = enable && manager.IsZoomed();
				menu.Items.Add(titem);

				//Zoom Clear
				titem = new ToolStripMenuItem(Resources.ZoomClearPopup, 
					ResourceSettings.ToolbarImages.Images[3], manager.View.BtnZoomClearClick);
				titem.ShortcutKeyDisplayString = "F4";
				titem.Enabled = enable && manager.IsZoomed();
				menu.Items.Add(titem);

				//Autoscale
				titem = new ToolStripMenuItem(Resources.AutoscalePopup, Resources.autoscale_small, manager.View.BtnAutoScaleAllClick);
				titem.ShortcutKeyDisplayString = "F5";
				titem.Enabled = enable;
				menu.Items.Add(titem);

				menu.Items.Add(new ToolStripSeparator());
				//Show Toolbar
				titem = new ToolStripMenuItem(Resources.ShowToolbar, null ,new EventHandler(ShowToolbarClick));
				titem.Checked = manager.View.ShowToolbar;
				// The toolbar and legend toggles depend only on the view being unlocked, not on
				// interaction.
				titem.Enabled = !manager.View.Locked;
				menu.Items.Add(titem);

				//Show Legend
				titem = new ToolStripMenuItem(Resources.ShowLegend, null, new EventHandler(ShowLegendClick));
				titem.Checked = manager.Legend.Visible;
				titem.Enabled = !manager.View.Locked;
				menu.Items.Add(titem);

				//perspective options only when plane mode view
				if (manager.LayoutManager.ShowPlanes)
				{
					ToolStripMenuItem perspMenu = new ToolStripMenuItem(Resources.Perspective);
					titem = new ToolStripMenuItem(Resources.Default, null ,new EventHandler(SetPerspectiveDefault));
					titem.Enabled = enable;
					perspMenu.DropDownItems.Add(titem);
					titem = new ToolStripMenuItem(Resources.Front, null ,new EventHandler(SetPerspectiveFront));
					titem.Enabled = enable;
					perspMenu.DropDownItems.Add(titem);
					titem = new ToolStripMenuItem(Resources.Side, null ,new EventHandler(SetPerspectiveSide));
					titem.Enabled = enable;
					perspMenu.DropDownItems.Add(titem);
					perspMenu.DropDownItems.Add(new ToolStripSeparator());
					titem = new ToolStripMenuItem(Resources.Locked, null ,new EventHandler(LockPerspective));
					titem.Enabled = enable;
					titem.Checked = manager.LayoutManager.LockPerspective;
					perspMenu.DropDownItems.Add(titem);
					menu.Items.Add(perspMenu);
				}
				menu.Items.Add(new ToolStripSeparator());
				//Properties of curve or axisvalue
				titem = new ToolStripMenuItem(Resources.Properties + "...", Resources.prop,
					new EventHandler(this.manager.View.OnShowProperties));
				// The legend returns an index into AcManager.Items; a negative index leaves the
				// Tag null.
				int axisvaluenr = manager.Legend.RightMouseUp(e);
				titem.Tag = axisvaluenr>=0 ? manager.AcManager.Items[axisvaluenr] : null;
				titem.Enabled = !manager.View.Locked;
				menu.Items.Add(titem);

				menu.Show(this.PointToScreen(e.Location));
			}
		}

		/// <summary>
		/// On a left click with an active main marker, this converts the click's base-axis
		/// coordinate (X or Y, depending on BaseAlign) to a scale value. It then moves the marker
		/// to the tick whose RelativePosition is nearest that value. Example: ticks at 0, 10 and 20
		/// with pos 13 give index 1. The strict comparison keeps the first tick on ties, and an
		/// empty list moves nothing.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button != MouseButtons.Left)
				return;

			// if markers are enabled and there is one main marker then move this main marker to the nearest tick
			if (manager.MarkerManager.Enabled)
			{
				ItemCursor cursor = manager.MarkerManager.GetMainMarker();
				if (cursor != null)
				{
					AxisBase horAxis = manager.AbManager.GetBaseAxis(cursor);
					double pos;
					if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
						pos = horAxis.CurrentScale.TransformToScale(e.Location.X);
					else
						pos = horAxis.CurrentScale.TransformToScale(e.Location.Y);
					// Get tick nearest to selected point
					List<DoubleTick> ticks = horAxis.CreateSettings().TickList.ticks;
					int pointIndex = -1;
					double diff = Double.MaxValue;
					for (int i = 0; i < ticks.Count; i++)
					{
						double newDiff = Math.Abs(ticks[i].RelativePosition - pos);
						if (newDiff < diff)
						{
							pointIndex = i;
							diff = newDiff;
						}
					}
					if (pointIndex >= 0)
						manager.MarkerManager.MoveMainMarker(pointIndex);
				}
			}
		}

		#endregion
		#region Menu Callbacks

		private void ShowToolbarClick(object sender, EventArgs e)
		{
			manager.View.ShowToolbar = !manager.View.ShowToolbar;
		}

		private void ShowLegendClick(object sender, EventArgs e)
		{
			// The flag is flipped first; the legend then records the follow-up work in a
			// SettingsActions collection, which the manager carries out.
			manager.General.showLegend = !manager.General.showLegend;
			SettingsActions actions = new SettingsActions(false);
			manager.Legend.ApplySettings( actions );
			manager.PerformActions(actions);
		}
		
		private void LockPerspective(object sender, EventArgs e)
		{
			manager.LayoutManager.LockPerspective = !manager.LayoutManager.LockPerspective;
			// A repaint shows or hides the back-plane cross that FinishGrid draws.
			this.Invalidate();
		}
		
		private void SetPerspectiveFront(object sender, EventArgs e)
		{
			// Puts the back-plane center at the middle of the control.
			manager.LayoutManager.SetBackPlaneCenter(new Point(Bounds.Width/2, Bounds.Height/2));
			manager.LayoutManager.DoLayout();
		}
		
		private void SetPerspectiveSide(object sender, EventArgs e)
		{
			// Puts the back-plane center on the right edge, at half the height.
			manager.LayoutManager.SetBackPlaneCenter(new Point(Bounds.Width, Bounds.Height/2));
			manager.LayoutManager.DoLayout();
		}

		private void SetPerspectiveDefault(object sender, EventArgs e)
		{
			// Puts the back-plane center at 75% of the width and 25% of the height, for example
			// (300,50) on a 400x200 control.
			manager.LayoutManager.SetBackPlaneCenter(new Point((int)(Bounds.Width*.75), (int)(Bounds.Height*.25)));
			manager.LayoutManager.DoLayout();
		}

		#endregion
		#region Update Perspective

		/// <summary>
		/// Fires once per pause in a perspective drag: it stops itself, recalculates the paint
		/// data, switches data painting back on and repaints.
		/// </summary>
		private void perspectiveTimer_Tick(object sender, EventArgs e)
		{
			perspectiveTimer.Stop();
			manager.CalcPaintData(null);
			paintData = true;
			Invalidate();
		}
		#endregion
	}
}
