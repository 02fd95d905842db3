/*
 * Draws a chart made of one or more stacked planes, and turns mouse, key, drag and context-menu
 * input into perspective moves, rubber-band zooms, marker drags and legend drags. Each paint goes
 * through DoPaint. CalcBoxPoints fills the shared corner-point fields, and FillChart,
 * PaintCircleCross and FinishGrid read them, so it must run first; curves are drawn per plane
 * between the fill and the grid. Mouse handling is a state machine held in leftMouseMode: button
 * down sets it, move advances it, button up finishes it. Two timers defer work: one brings curve
 * painting back after the perspective stops moving, the other repeats marker updates during a
 * drag.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Orbit.Properties;
using qualelia.View.Utility;
using cytaRio.Shared.Inspectra;

#endregion Using Directives

namespace qualelia.View.Orbit
{
	/// <summary>
	/// Displays the chart. This is where all the action happens.
	/// </summary>
	[ToolboxItem(false)]
	internal class Chart : CustomPrintControlChild
	{
		/// <summary>
		/// Owner of every collaborator the chart uses: layout, axes, items, legend, markers,
		/// resources and the hosting view.
		/// </summary>
		private Manager manager;
		/// <summary>
		/// One-shot 500 ms timer. While the perspective is being moved, curves are not painted; on
		/// its tick the paint data is recalculated and the curves come back.
		/// </summary>
		private Timer perspectiveTimer;
		/// <summary>
		/// 125 ms timer that repeats marker updates while a marker is dragged. Its tick stops and
		/// restarts it, so the interval counts from the end of each update.
		/// </summary>
		private Timer markersUpdateTimer;
		/// <summary>
		/// Context menu created on the first right-click, then cleared and refilled on every later
		/// one.
		/// </summary>
		private ContextMenuStrip menu;
		/// <summary>
		/// Corner points of the back and front planes. CalcBoxPoints writes them and the painting
		/// methods read them. They only change when more than one plane is shown.
		/// </summary>
		private Point pBack;
		private Point pBackLeft;
		private Point pBackRight;
		private Point pBackFar;
		private Point pFront;
		private Point pFrontLeft;
		private Point pFrontRight;
		private Point pFrontFar;
		private Point pFrontClose;
		/// <summary>
		/// Holds whether the manager was already paused when a rubber-band zoom began, so mouse up
		/// only unpauses what the zoom itself paused.
		/// </summary>
		private bool bMouseDown;
		/// <summary>
		/// Start corner of a rubber-band zoom. Mouse up for a vertical base swaps its X and Y in
		/// place, and the value stays swapped until the next zoom press sets it again.
		/// </summary>
		private Point pMouseDown;
		/// <summary>
		/// Current left-button gesture: 1 perspective move, 2 rubber-band zoom, 3 legend drag, 4
		/// marker drag, 5 set for the resize cursors, 0 for no gesture on press, and -1 after a
		/// perspective move ends.
		/// </summary>
		private int leftMouseMode;
		/// <summary>
		/// Front-plane rectangle captured when a zoom starts; the zoom rectangle is clipped to it
		/// and zoom positions are measured from its corner.
		/// </summary>
		private Rectangle frontPlaneBounds;
		private RubberBand zoomRubberBand;
		private MarkerDraggingType currentMarkerDraggingType;
		/// <summary>
		/// Cleared during a perspective move so that only the plane box and grid are drawn, which
		/// keeps dragging responsive.
		/// </summary>
		private bool paintData = true;

		public Chart(Manager manager)
			: base(manager.View)
		{
			this.AllowDrop = true;
			this.Cursor = QualeliaCursors.BlackCross;

			// User painting with double buffering and all painting in WM_PAINT avoids flicker
			// during perspective drags and rubber-band moves; ResizeRedraw repaints the whole
			// chart on resize.
			this.SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			this.manager = manager;

			// Both timers start disabled; mouse and key handlers start them.
			this.perspectiveTimer = new Timer();
			this.perspectiveTimer.Interval = 500;
			this.perspectiveTimer.Enabled = false;
			this.perspectiveTimer.Tick += new EventHandler(this.perspectiveTimer_Tick);

			this.markersUpdateTimer = new Timer();
			this.markersUpdateTimer.Interval = 125;
			this.markersUpdateTimer.Enabled = false;
			this.markersUpdateTimer.Tick += new EventHandler(this.MarkersUpdateTimer_Tick);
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
				// Handlers are detached before the timers are disposed, so a pending tick cannot
				// reach a disposed chart.
				if (perspectiveTimer != null)
				{
					perspectiveTimer.Tick -= new EventHandler(this.perspectiveTimer_Tick);
					perspectiveTimer.Dispose();
					perspectiveTimer = null;
				}
				if (markersUpdateTimer != null)
				{
					markersUpdateTimer.Tick -= new EventHandler(this.MarkersUpdateTimer_Tick);
					markersUpdateTimer.Dispose();
					markersUpdateTimer = null;
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The legend sits inside the chart, so its position is recomputed whenever the chart
			// size changes.
			manager.Legend.UpdateLocation();
		}

		/// <summary>
		/// Calcs the points of the chart's corners, used for drawing the plane and 
		/// its perspective lines.
		/// At the moment we know maximal three values are enough, but in the next versions 
		/// this might be changed, so we always calc all four corner points.
		/// </summary>
		private void CalcBoxPoints()
		{
			// With a single plane nothing is computed and the points keep their last values;
			// FillChart and FinishGrid do not use them in that case.
			LayoutManager lm = manager.LayoutManager;

			if (lm.PlaneCount > 1)
			{
				// One pixel is subtracted so the corners land on the last drawable pixel, not one
				// past it. Example: a 101x51 plane gives offsets of 100 and 50.
				Size size = lm.PlaneSize - new Size(1, 1);

				this.pBack = lm.BackPlaneOrigin;

				this.pFront = new Point(lm.FrontPlaneOffset);

				// Every derived corner starts at its plane origin, and the position checks below
				// push it right or down by the plane size.
				this.pBackLeft =
					this.pBackFar = pBack;

				this.pFrontLeft =
					this.pFrontFar =
					this.pFrontClose = pFront;

				this.pBackRight = this.pBack + new Size(size.Width, 0);

				this.pFrontRight = this.pFront + new Size(size.Width, 0);

				// PerspVerPos picks the column of the far corners; the close front corner takes
				// the opposite column. Example: Left with width 100 puts pBackFar.X at pBack.X+100
				// while pFrontClose.X stays at pFront.X.
				if (lm.PerspVerPos == Position.Left)
				{
					pBackFar.X += size.Width;
					pFrontFar.X += size.Width;
				}
				else
					pFrontClose.X += size.Width;

				// PerspHorPos does the same for rows: Left moves the far corners down by the
				// height, otherwise the close front corner moves down.
				if (lm.PerspHorPos == Position.Left)
				{
					pBackFar.Y += size.Height;
					pFrontFar.Y += size.Height;
				}
				else
					pFrontClose.Y += size.Height;

				 // When both positions match, the left outer corners drop to the bottom edge; when
				 // they differ, the right outer corners drop instead. Either way these are the two
				 // silhouette corners other than the far and close ones.
				 if (lm.PerspHorPos == lm.PerspVerPos)
				{
					pBackLeft.Y += size.Height;
					pFrontLeft.Y += size.Height;
				}

				if (lm.PerspHorPos != lm.PerspVerPos)
				{
					pBackRight.Y  += size.Height;
					pFrontRight.Y += size.Height;
				}
			}
		}

		private void FillChart(Graphics gfx)
		{
			Brush backBrush = manager.ResManager.ManagedBrush(manager.Res.chartColor, false);
			// With several planes, the six-point polygon follows the outline of the back plane,
			// the front plane and the area joining them; a single plane just fills its rectangle
			// at the origin.
			if (manager.LayoutManager.PlaneCount > 1)
				gfx.FillPolygon(
					backBrush,
					new Point[]{pBackLeft, pBackFar, pBackRight, pFrontRight, pFrontClose, pFrontLeft});
			else
				gfx.FillRectangle(
					backBrush,
					new Rectangle(Point.Empty, manager.LayoutManager.PlaneSize));
		}

		private void FinishGrid(Graphics gfx)
		{
			LayoutManager lm = manager.LayoutManager;
			if (lm.PlaneCount > 1)
			{
				Pen pmasu = manager.ResManager.ManagedPen(manager.Res.gridColor);
				// A small 7-pixel X marks the back plane center, which is the handle for dragging
				// the perspective; it is hidden while the perspective is locked.
				if (!lm.LockPerspective)
				{
					Point c = lm.BackPlaneCenter;
					gfx.DrawLine(pmasu,
						c.X - 3, c.Y - 3,
						c.X + 3, c.Y + 3);
					gfx.DrawLine(pmasu,
						c.X + 3, c.Y - 3,
						c.X - 3, c.Y + 3);
				}
				Size size = lm.PlaneSize - new Size(1, 1);
				Pen fore = manager.ResManager.ManagedPen(manager.Res.foreColor);
				// These four lines pass through the far corner of each plane, one horizontal and
				// one vertical per plane, followed by the three edges that join matching corners
				// of the back and front planes.
				gfx.DrawLine(fore,
					pBack.X, pBackFar.Y,
					pBack.X + size.Width, pBackFar.Y);
				gfx.DrawLine(fore,
					pFront.X, pFrontFar.Y,
					pFront.X + size.Width, pFrontFar.Y);
				gfx.DrawLine(fore,
					pBackFar.X, pBack.Y,
					pBackFar.X, pBack.Y + size.Height);
				gfx.DrawLine(fore,
					pFrontFar.X, pFront.Y,
					pFrontFar.X, pFront.Y + size.Height);
				gfx.DrawLine(fore, pBackLeft, pFrontLeft);
				gfx.DrawLine(fore, pBackRight, pFrontRight);
				gfx.DrawLine(fore, pBackFar, pFrontFar);
			}
		}

		private void PaintCurves(Graphics gfx, List<IItem> itemList)
		{
			// The incoming clip and transform are kept so every item can start from them, and they
			// are restored at the end.
			Region clip = gfx.Clip;
			Matrix matrix0 = gfx.Transform;
			Matrix matrix;
			Size shift;
			Size size =  manager.LayoutManager.PlaneSize;
			// Each plane gets its own translated clone of the base transform and a clip of exactly
			// the plane size, so items draw in plane-local coordinates with the plane index passed
			// through.
			for (int i = 0; i < manager.LayoutManager.PlaneCount; i++)
			{
				matrix = matrix0.Clone();
				shift = manager.LayoutManager.GetPlaneOffset(i);
				matrix.Translate(shift.Width, shift.Height);
				foreach (IItem item in itemList)
				{
					gfx.Transform = matrix;
					gfx.Clip = new Region(new Rectangle(Point.Empty, size));
					// Region items are painted only when there is at most one plane; with several
					// planes they are skipped.
					if (!(item is ItemRegion) || manager.LayoutManager.PlaneCount <= 1)
					{
						item.Paint(gfx, i);
						gfx.Clip = clip;
						gfx.Transform = matrix0;
					}
				}
			}
			gfx.Clip = clip;
			gfx.Transform = matrix0;
		}

		/// <summary>
		/// Does the painting of the complete diagram. Given a Graphics object,
		/// draws the grid, the axes and the curves.
		/// </summary>
		/// <param name="gfx">A Graphics object that we can paint on.</param>
		public void DoPaint(Graphics gfx)
		{
			// Smoothing and compositing settings are changed for speed; the saved state undoes
			// them at the end, even after an overflow.
			GraphicsState state = gfx.Save();
			gfx.SmoothingMode = SmoothingMode.None;
			gfx.CompositingQuality = CompositingQuality.HighSpeed;

			if (manager.AcManager.Items.Count > 0)
			{
				try
				{
					// Items with a negative DrawPosition are painted first, so they lie under the
					// others.
					List<IItem> list0 = manager.AcManager.Items.FindAll(delegate(IItem a) { return a.DrawPosition < 0; });
					List<IItem> list1 = manager.AcManager.Items.FindAll(delegate(IItem a) { return a.DrawPosition >= 0; });

					CalcBoxPoints();
					FillChart(gfx);
					if (manager.View.Mode == OrbitView.ViewMode.Circle)
						PaintCircleCross(gfx);
					if (paintData)
						PaintCurves(gfx, list0);
					if (paintData)
						PaintCurves(gfx, list1);
					FinishGrid(gfx);
				}
				catch (OverflowException e)
				{
					qualeliaLogger.Log(Level.Debug, "FlexibleDiagramView: Chart.DoPaint -> OverflowException");
					qualeliaLogger.Log(Level.Debug, e.StackTrace);

					manager.ApplySettings(manager.CreateSettings());
				}
			}

			gfx.Restore(state);
		}

		private void PaintCircleCross(Graphics gfx)
		{
			// The multi-plane branch uses the front-plane corner fields, which CalcBoxPoints must
			// have filled first in DoPaint.
			Chart chart = manager.Chart;
			LayoutManager layout = manager.LayoutManager;

			Pen p = manager.ResManager.ManagedPen(manager.Res.gridColor);
			DoubleTickList lstHor = manager.LayoutManager.HorTickList;
			DoubleTickList lstVert = manager.LayoutManager.VerTickList;

			// Pixel positions of value zero on the two main axes; the cross lines run through
			// them.
			int nullPositionHor = manager.AcManager.MainAxis.CurrentScale.TransformToPixel(0);
			int nullPositionVert = manager.AbManager.MainAxis.CurrentScale.TransformToPixel(0);

			try
			{
				// Rings are limited to tick values no larger than this span between the axis
				// center and its maximum circle value.
				double maxCircleValue = manager.AcManager.MainAxis.MaxCircleValueToUse - manager.AcManager.MainAxis.CenterValueToUse;

				List<double> values = new List<double>();
				DoubleTickList relevantList = layout.ValueAlign == Alignment.Vertical ? lstVert : lstHor;
				// Ticks come from the list on the value side. Their absolute relative positions
				// are kept when nonzero and inside the limit, and each one becomes a ring.
				foreach (DoubleTick tick in relevantList.ticks)
				{
					double temp = Math.Abs(tick.RelativePosition);
					if (temp > 0 && tick.RelativePosition != 0 && temp <= maxCircleValue)
						values.Add(temp);
				}
				bool predictSpecialArrow = false;
				// With at least two rings, a value midway between the last two is added and later
				// drawn as a clockwise arrow instead of a ring. Example: rings 1, 2, 3 add 2.5.
				if (values.Count > 1)
				{
					double d1 = values[values.Count - 1];
					double d2 = values[values.Count - 2];
					double d3 = (d1 + d2) / 2.0;
					values.Add(d3);
					predictSpecialArrow = true;
				}


				if (layout.PlaneCount > 1)
				{
					Size planeSize = layout.PlaneSize;

					Position hor = layout.PerspHorPos;
					Position vert = layout.PerspVerPos;

					// The drawing origin is the front-plane corner chosen by the perspective
					// positions, and the clip keeps all drawing inside the plane rectangle that
					// ends at that corner.
					int x = (vert == Position.Left) ? pFront.X : pFront.X + planeSize.Width;
					int y = (hor == Position.Left) ? pFront.Y : pFront.Y + planeSize.Height;

					Region oldClip = gfx.Clip.Clone();
					gfx.IntersectClip(new Rectangle(x, y - planeSize.Height, planeSize.Width, planeSize.Height));

					if (layout.ValueAlign == Alignment.Vertical)
					{
						gfx.DrawLine(p, x, pFront.Y + nullPositionHor, x + planeSize.Width, pFront.Y + nullPositionHor);
						gfx.DrawLine(p, x + nullPositionVert, y, x + nullPositionVert, y - planeSize.Height);
					}
					else
					{
						gfx.DrawLine(p, x, pFront.Y + nullPositionVert, x + planeSize.Width, pFront.Y + nullPositionVert);
						gfx.DrawLine(p, x + nullPositionHor, y, x + nullPositionHor, y - planeSize.Height);
					}


					if (manager.General.showAllCircles)
						for (int i = 0; i < values.Count; i++)
						{
							double value = values[i];
							// For vertical value alignment the value is negated before mapping.
							// Each ring's box is the pixel span between the value and its negative
							// on both main axes. Example: pixels 80 and 120 give a start of 80 and
							// a width of 40.
							double realValue = layout.ValueAlign == Alignment.Vertical ? -value : value;

							int d = manager.AbManager.MainAxis.CurrentScale.TransformToPixel(realValue);
							int e = manager.AcManager.MainAxis.CurrentScale.TransformToPixel(-realValue);
							int w = Math.Abs(manager.AbManager.MainAxis.CurrentScale.TransformToPixel(-realValue) - d);
							int h = Math.Abs(manager.AcManager.MainAxis.CurrentScale.TransformToPixel(realValue) - e);

							// A failure on one ring is swallowed so the remaining rings and the
							// arrow still draw.
							try
							{
								if (i != values.Count - 1 || !predictSpecialArrow)
								{
									if (layout.ValueAlign == Alignment.Vertical)
										gfx.DrawEllipse(p, new Rectangle(x + d, y - planeSize.Height + e, w, h));
									else
										gfx.DrawEllipse(p, new Rectangle(x + e, y - planeSize.Height + d, h, w));
								}
								else
								{
									if (layout.ValueAlign == Alignment.Vertical)
									ArrowPainter.PaintArrow(gfx, OrbitDirection.Clockwise,
										new Rectangle(x + d, y - planeSize.Height + e, w, h), p);
								else
									ArrowPainter.PaintArrow(gfx, OrbitDirection.Clockwise,
										new Rectangle(x + e, y - planeSize.Height + d, h, w), p);
								}
							}
							catch (Exception)
							{ }
						}

					gfx.Clip = oldClip;
				}
				else
				{
					// With a single plane the cross spans the whole chart, with no offset and no
					// extra clip.
					if (layout.ValueAlign == Alignment.Vertical)
					{
						gfx.DrawLine(p, 0, nullPositionHor, chart.Width, nullPositionHor);
						gfx.DrawLine(p, nullPositionVert, 0, nullPositionVert, chart.Height);
					}
					else
					{
						gfx.DrawLine(p, nullPositionHor, 0, nullPositionHor, chart.Height);
						gfx.DrawLine(p, 0, nullPositionVert, chart.Width, nullPositionVert);
					}

					if (manager.General.showAllCircles)
						for (int i = 0; i < values.Count; i++)
						{
							double value = values[i];
							double realValue = layout.ValueAlign == Alignment.Vertical ? -value : value;

							int d = manager.AbManager.MainAxis.CurrentScale.TransformToPixel(realValue);
							int e = manager.AcManager.MainAxis.CurrentScale.TransformToPixel(-realValue);
							int w = Math.Abs(manager.AbManager.MainAxis.CurrentScale.TransformToPixel(-realValue) - d);
							int h = Math.Abs(manager.AcManager.MainAxis.CurrentScale.TransformToPixel(realValue) - e);

							try
							{
								if (i != values.Count - 1 || !predictSpecialArrow)
								{
									if (layout.ValueAlign == Alignment.Vertical)
										gfx.DrawEllipse(p, new Rectangle(d, e, w, h));
									else
										gfx.DrawEllipse(p, new Rectangle(e, d, h, w));
								}
								else
								{
									if (layout.ValueAlign == Alignment.Vertical)
										ArrowPainter.PaintArrow(gfx, OrbitDirection.Clockwise, new Rectangle(d, e, w, h), p);
									else
										ArrowPainter.PaintArrow(gfx, OrbitDirection.Clockwise, new Rectangle(e, d, h, w), p);
								}
							}
							catch (Exception)
							{ }
						}
				}
			}
			catch(OverflowException e)
			{
				qualeliaLogger.Log(Level.Debug, "Orbit/circle view: Chart.PaintGrid -> OverflowException");

				qualeliaLogger.Log(Level.Debug, "HorTickList:");
				qualeliaLogger.Log(Level.Debug, lstHor.ToString());
				qualeliaLogger.Log(Level.Debug, "VerTickList:");
				qualeliaLogger.Log(Level.Debug, lstVert.ToString());
				qualeliaLogger.Log(Level.Debug, e.StackTrace);

				manager.ApplySettings(manager.CreateSettings());
			}
		}


		#region Events

		protected override void OnPaint(PaintEventArgs e)
		{
			DoPaint(e.Graphics);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// With several planes, the area outside the box uses the background color and the box
			// is filled later. A single plane fills the whole chart, so the chart color is used.
			Color brClearColor = manager.LayoutManager.PlaneCount > 1 ?
				manager.Res.backColor : manager.Res.chartColor;
			e.Graphics.FillRectangle(manager.ResManager.ManagedBrush(brClearColor, false),
				e.ClipRectangle);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			manager.SetDragStrings(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// The flag and the manager timer are set before the dropped image is handled.
			manager.bDropCurve = true;
			manager.dropCurveTimer.Start();
			manager.DropImage(manager.droppedImagePath);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			manager.ProcessKeyUpFKeys(e);
			// When Ctrl is released outside a perspective move, the cursor shows the move cursor
			// only if it is strictly within 10 pixels of the back plane center.
			if (e.KeyCode == Keys.ControlKey)
				if (leftMouseMode != 1)
				{
					Point p = manager.LayoutManager.BackPlaneCenter;
					Point m = PointToClient(Cursor.Position);
					if (p.X-10 < m.X && m.X < p.X+10 && p.Y-10 < m.Y && m.Y < p.Y+10)
						this.Cursor = Cursors.NoMove2D;
					else
						this.Cursor = QualeliaCursors.BlackCross;
				}
			// Releasing Shift during a perspective move runs the update again, now with both
			// directions free.
			if (e.KeyCode == Keys.ShiftKey)
				if (leftMouseMode == 1)
					UpdateMovingPerspective(PointToClient(Cursor.Position));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			bool bControl = e.KeyCode == Keys.ControlKey;
			bool bShift = e.KeyCode == Keys.ShiftKey;
			// Pressing Ctrl with planes shown turns on the move cursor, unless it is already
			// shown, a zoom is running, or the split cursor is active.
			if (bControl)
				if (manager.LayoutManager.ShowPlanes)
					if (this.Cursor != Cursors.NoMove2D)
						if (leftMouseMode != 2)
							if (this.Cursor != Cursors.VSplit)
								this.Cursor = Cursors.NoMove2D;

			// Only one key code is pressed at a time, so this runs the update exactly when Ctrl or
			// Shift is pressed during a perspective move; the position is then recomputed under
			// the new constraint.
			if ((bControl && leftMouseMode == 1)
				|| (bShift && leftMouseMode == 1 | bControl))
					UpdateMovingPerspective(PointToClient(Cursor.Position));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is needed so the Ctrl and Shift key handlers receive key events.
			if (!Focused)
				Focus();

			if (!manager.View.AllowInteraction)
				return;

			// Starts a perspective move: curves are hidden, and the timer brings them back if no
			// further movement follows.
			if (Control.ModifierKeys == Keys.ControlKey)
			{
				Cursor = Cursors.NoMove2D;
				leftMouseMode = 1;
				perspectiveTimer.Start();
				paintData = false;
				Invalidate();
			}

			if (e.Button == MouseButtons.Left)
			{
				// The cursor set during hover shows what lies under the mouse, so the gesture is
				// chosen by comparing the current cursor.
				leftMouseMode = 0;
				if (this.Cursor == QualeliaCursors.DragAnalog)
				{
					if (manager.Legend.LeftMouseDown(e))
					{
						leftMouseMode = 3;
						Cursor = Cursors.Arrow;
						return;
					}
				}
				else if (Cursor == Cursors.VSplit
					|| Cursor == Cursors.HSplit
					|| Cursor == ResourceManager.CursorX1
					|| Cursor == ResourceManager.CursorX2
					|| Cursor == Cursors.NoMove2D)
				{
					// A marker under the pointer takes priority. Otherwise the press starts a
					// perspective move, and the cursor jumps to the back plane center so later
					// moves set that center directly.
					currentMarkerDraggingType = manager.MarkerManager.IsDraggingPossible(e.Location);
					if (currentMarkerDraggingType == MarkerDraggingType.None)
					{
						Cursor = Cursors.NoMove2D;
						leftMouseMode = 1;
						perspectiveTimer.Start();
						paintData = false;
						Invalidate();
						Cursor.Position = PointToScreen(manager.LayoutManager.BackPlaneCenter);
					}
					else
					{
						leftMouseMode = 4;
						// The first marker update runs at once, and the timer then continues the
						// updates every 125 ms.
						if (!markersUpdateTimer.Enabled)
						{
							this.MarkersUpdateTimer_Tick(null, null);
							markersUpdateTimer.Start();
						}
					}
				}
				else if (Cursor == Cursors.SizeNS || Cursor == Cursors.SizeWE)
				{
					leftMouseMode = 5;
				}
				else
				{
					// A plain press starts a zoom only inside the front plane; anywhere else the
					// mode stays 0.
					frontPlaneBounds = manager.LayoutManager.FrontPlaneBounds;
					if (this.frontPlaneBounds.Contains(e.Location))
					{
						leftMouseMode = 2;
						pMouseDown = e.Location;
					}
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!manager.View.AllowInteraction)
				return;

			// On hover with no button pressed, the cursor is chosen in this order: legend, then
			// Ctrl with several planes, then a marker, then closeness to the back plane center
			// while the perspective is unlocked.
			if (e.Button == MouseButtons.None)
			{
				Cursor cur = QualeliaCursors.BlackCross;
				if (manager.Legend.MouseMove(e))
				{
					cur = QualeliaCursors.DragAnalog;
				}
				else if (manager.LayoutManager.PlaneCount > 1
					&& Control.ModifierKeys == Keys.Control)
				{
					cur = Cursors.NoMove2D;
				}
				else
				{
					MarkerDraggingType info = manager.MarkerManager.IsDraggingPossible(e.Location);
					if (info != MarkerDraggingType.None)
					{
						cur = manager.MarkerManager.Settings.GetTooltipCursor(info);
					}
					else
					{
						if (!manager.LayoutManager.LockPerspective
							&& manager.LayoutManager.PlaneCount > 1)
							{
								Point p = manager.LayoutManager.BackPlaneCenter;
								if (p.X-10 < e.X && e.X < p.X+10 && p.Y-10 < e.Y && e.Y < p.Y+10)
								{
									cur = Cursors.NoMove2D;
								}
							}
					}
				}
				this.Cursor = cur;
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == 3)
				{
					manager.Legend.LeftMouseDrag(e);
				}
				else if (leftMouseMode == 4)
				{
					// When the marker timer is stopped, a move runs one update directly, and that
					// update starts the timer again.
					if (!markersUpdateTimer.Enabled)
					{
						this.MarkersUpdateTimer_Tick(null, null);
						return;
					}
				}
				else if (leftMouseMode == 1)
				{
					UpdateMovingPerspective(e.Location);
				}
				else if (leftMouseMode == 2)
				{
					Point next;
					Point pMouseDown = this.pMouseDown;
					// Shift keeps the zoom rectangle at the axis scale ratio, using the larger
					// drag direction. Example: dy=40, dx=10 and ratio 1.5 give a width of 60 on
					// the side of dx. With a vertical base the corner is pinned to the plane's
					// right edge.
					if (Control.ModifierKeys == Keys.Shift)
					{
						if (Math.Abs(this.pMouseDown.X - e.X) < Math.Abs(this.pMouseDown.Y - e.Y))
						{
							int widthOrHeight = (int)(Math.Abs(this.pMouseDown.Y - e.Y) * manager.GetMainAxisScaleRatio());
							if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
								next = new Point(pMouseDown.X + Math.Sign(e.X - this.pMouseDown.X) * widthOrHeight, e.Y);
							else
								next = new Point(frontPlaneBounds.Right, e.Y);
						}
						else
						{
							int widthOrHeight = (int)(Math.Abs(this.pMouseDown.X - e.X) / manager.GetMainAxisScaleRatio());
							if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
								next = new Point(e.X, pMouseDown.Y + Math.Sign(e.Y - this.pMouseDown.Y) * widthOrHeight);
							else
								next = new Point(frontPlaneBounds.Right, e.Y);
						}
					}
					else
						next = e.Location;


					// The rectangle is normalized from the two corners, so it works for a drag in
					// any direction, and then clipped to the front plane.
					Rectangle currentBounds = Rectangle.Empty;
					currentBounds.X = pMouseDown.X < next.X ? pMouseDown.X : next.X;
					currentBounds.Y = pMouseDown.Y < next.Y ? pMouseDown.Y : next.Y;
					currentBounds.Width = Math.Abs(next.X - pMouseDown.X);
					currentBounds.Height = Math.Abs(next.Y - pMouseDown.Y);

					currentBounds.Intersect(frontPlaneBounds);

					// The rubber band only appears after the drag exceeds 10 pixels; once shown,
					// it follows every move, even back below that size.
					if (currentBounds.Height > 10 || currentBounds.Width > 10 || zoomRubberBand != null)
					{
						if (zoomRubberBand == null)
						{
							// The old pause state is stored before pausing, so data does not
							// scroll during the zoom.
							bMouseDown = manager.Paused;
							manager.Paused = true;
							manager.View.DisablePlayPauseButtons();

							Color chartColor = manager.Res.chartColor;
							// The band is white on a black chart and black otherwise, and is then
							// adjusted against the chart color so it stays visible.
							Color fillColor = chartColor.ToArgb() == Color.Black.ToArgb() ? Color.White : Color.Black;
							Color clColorNew = PrintHelper.EnsureVisibility(fillColor, chartColor);
							zoomRubberBand = new RubberBand(manager.OlwManager, this.ClientRectangle, this.pMouseDown, clColorNew, 2);
						}
						zoomRubberBand.MoveTo(currentBounds);
					}
				}
			}
		}

		private void UpdateMovingPerspective(Point location)
		{
			paintData = false;
			// Restarting the timer on every move means curves reappear only 500 ms after the last
			// movement.
			perspectiveTimer.Stop();
			perspectiveTimer.Start();
			Rectangle oldRect = this.Bounds;

			// With Shift held, the center moves along one axis only: Y for a horizontal base, X
			// otherwise.
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
					manager.LayoutManager.SetBackPlaneCenterOneDegreeOfFreedom(location.Y);
				else
					manager.LayoutManager.SetBackPlaneCenterOneDegreeOfFreedom(location.X);
			}
			else
			{
				manager.LayoutManager.SetBackPlaneCenter(location);
			}

			manager.LayoutManager.DoLayout();
			// Layout can move the chart itself. The cursor is then shifted by the same amount so
			// it keeps its place relative to the chart, and the axis controls are redrawn at once.
			if (oldRect != this.Bounds)
			{
				Cursor.Position += new Size(
					this.Bounds.Location.X - oldRect.Location.X,
					this.Bounds.Location.Y - oldRect.Location.Y);

				foreach (AxisBase axis in manager.AbManager.Axes)
				{
					axis.Control.Update();
				}
				foreach (AxisValue axis in manager.AcManager.ValueAxes)
				{
					axis.Control.Update();
				}
			}
			manager.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!manager.View.AllowInteraction)
				return;

			if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == 3)
				{
					manager.Legend.LeftMouseUp();
				}
				else if (leftMouseMode == 4)
				{
					// The timer is stopped before the final update at the release position, so no
					// later tick moves the marker again.
					markersUpdateTimer.Stop();
					Point pos = this.PointToClient(Cursor.Position);
					manager.MarkerManager.UpdateMarkerWhileDragging(pos, currentMarkerDraggingType);
					currentMarkerDraggingType = MarkerDraggingType.None;
				}
				else if (leftMouseMode == 1)
				{
					// Ending a perspective move before the timer fires recalculates and shows the
					// curves immediately.
					if (!paintData)
					{
						perspectiveTimer.Stop();
						paintData = true;
						manager.CalcPaintData(null);
						Invalidate();
					}
					leftMouseMode = -1;
				}
				else if (leftMouseMode == 2)
				{
					// A press and release without exceeding the 10-pixel threshold creates no
					// band, so no zoom happens.
					if (zoomRubberBand != null)
					{
						zoomRubberBand.Dispose();
						zoomRubberBand = null;

						Point pMouseUp, pCurrent;
						List<AxisValue> valueAxes = manager.AcManager.ValueAxes;
						pMouseUp = e.Location;
						pCurrent = frontPlaneBounds.Location;
						// The release point goes through the same Shift constraint as the rubber
						// band, so the zoom matches what was shown.
						if (Control.ModifierKeys == Keys.Shift)
						{
							if (Math.Abs(pMouseDown.X - e.X) < Math.Abs(pMouseDown.Y - e.Y))
							{
								int width = (int)(Math.Abs(pMouseDown.Y - e.Y) * manager.GetMainAxisScaleRatio());
								if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
									pMouseUp = new Point(pMouseDown.X + Math.Sign(e.X - this.pMouseDown.X) * width, e.Y);
								else
									pMouseUp = new Point(frontPlaneBounds.Right, e.Y);
							}
							else
							{
								int height = (int)(Math.Abs(pMouseDown.X - e.X) / manager.GetMainAxisScaleRatio());
								if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
									pMouseUp = new Point(e.X, pMouseDown.Y + Math.Sign(e.Y - this.pMouseDown.Y) * height);
								else
									pMouseUp = new Point(frontPlaneBounds.Right, e.Y);
							}
						}

						// For a vertical base, X and Y are swapped in all three points, so value
						// axes always zoom on the Y part and base axes on the X part.
						if (manager.LayoutManager.BaseAlign == Alignment.Vertical)
						{
							pMouseUp = new Point(pMouseUp.Y, pMouseUp.X);
							pMouseDown = new Point(pMouseDown.Y, pMouseDown.X);
							pCurrent = new Point(pCurrent.Y, pCurrent.X);
						}

						// The manager is unpaused only if it was running before the zoom began.
						if (!bMouseDown)
							manager.UnPause(false);

						using (Graphics gfx = CreateGraphics())
						{
							// Zoom ranges are pixel distances from the front plane corner; layout,
							// paint data and repaint follow, in that order.
							foreach (AxisValue axis in valueAxes)
								axis.Zoom(pMouseDown.Y - pCurrent.Y, pMouseUp.Y - pCurrent.Y);
							foreach (AxisBase axis in manager.AbManager.Axes)
								axis.Zoom(pMouseDown.X - pCurrent.X, pMouseUp.X - pCurrent.X);
							manager.LayoutManager.DoLayout(gfx);

							manager.CalcPaintData(null);

							manager.Invalidate();
						}
						manager.View.OnRectZoom();
					}
					manager.View.Invalidate(false);
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// The menu is rebuilt on every right-click so checked and enabled states reflect
				// the current settings; the legend adds its own entries first.
				if (menu == null)
					menu = new ContextMenuStrip();

				menu.Items.Clear();
				manager.Legend.AddProperties(menu, e);

				ToolStripMenuItem item;
				item = new ToolStripMenuItem(Resources.ZoomUndoPopup, ResourceSettings.ToolbarImages.Images[2],
					new EventHandler(manager.View.BtnZoomUndoClick));
				item.ShortcutKeyDisplayString = "F3";
				// Undo and clear zoom are enabled only while some axis is zoomed.
				item.Enabled = manager.IsZoomed();
				menu.Items.Add(item);

				item = new ToolStripMenuItem(Resources.ZoomClearPopup, ResourceSettings.ToolbarImages.Images[3],
					new EventHandler(manager.View.BtnZoomClearClick));
				item.ShortcutKeyDisplayString = "F4";
				item.Enabled = manager.IsZoomed();
				menu.Items.Add(item);

				item = new ToolStripMenuItem(Resources.AutoscalePopup, Resources.autoscale_small,
					new EventHandler(manager.View.BtnAutoScaleAllClick));
				item.ShortcutKeyDisplayString = "F5";
				menu.Items.Add(item);

				menu.Items.Add(new ToolStripSeparator());

				item = new ToolStripMenuItem(Resources.ShowToolbar, null,
					new EventHandler(ShowToolbarClick));
				item.Checked = manager.View.ShowToolbar;
				menu.Items.Add(item);

				item = new ToolStripMenuItem(Resources.ShowLegend, null,
					new EventHandler(ShowLegendClick));
				item.Checked = manager.Legend.Visible;
				menu.Items.Add(item);

				item = new ToolStripMenuItem(Resources.ShowAdditionalLegend, null,
					new EventHandler(ShowAdditionalLegendClick));
				item.Checked = manager.AdditionalLegend.Enabled;
				menu.Items.Add(item);

				menu.Items.Add(new ToolStripSeparator());

				item = new ToolStripMenuItem(Resources.ShowMarkers, null,
					new EventHandler(ShowMarkersClick));
				item.Checked = manager.MarkerManager.Settings.MarkerVisible;
				menu.Items.Add(item);

				// Perspective presets and the lock appear only when planes are shown.
				if (manager.LayoutManager.ShowPlanes)
				{
					ToolStripMenuItem item2 = new ToolStripMenuItem(Resources.Perspective);

					item = new ToolStripMenuItem(Resources.Default, null,
						new EventHandler(SetPerspectiveDefault));
					item2.DropDownItems.Add(item);

					item = new ToolStripMenuItem(Resources.Front, null,
						new EventHandler(SetPerspectiveFront));
					item2.DropDownItems.Add(item);

					item = new ToolStripMenuItem(Resources.Side, null,
						new EventHandler(SetPerspectiveSide));
					item2.DropDownItems.Add(item);

					item2.DropDownItems.Add(new ToolStripSeparator());

					item = new ToolStripMenuItem(Resources.Locked, null,
						new EventHandler(LockPerspective));
					item.Checked = manager.LayoutManager.LockPerspective;
					item2.DropDownItems.Add(item);

					menu.Items.Add(item2);
				}

				// Add a speed step reset function when it's an orbit view.
				if (manager.AcManager.FirstCurve != null)
					if ((manager.AcManager.FirstCurve.Settings.SpecificSettings as SpecificOrbitSettings)?.EnableSpeedSteps ?? false)
					{
						menu.Items.Add(new ToolStripSeparator());
						item = new ToolStripMenuItem(Resources.ResetSpeedSteps, null,
							new EventHandler(this.ResetSpeedSteps));
						menu.Items.Add(item);
					}


				menu.Items.Add(new ToolStripSeparator());
				item = new ToolStripMenuItem(Resources.Properties + "...", Resources.prop,
					new EventHandler(manager.View.OnShowProperties));
				// The legend reports which item was right-clicked; a negative index leaves the
				// properties item without a target.
				int pos = manager.Legend.RightMouseUp(e);
				item.Tag = pos < 0 ? null : manager.AcManager.Items[pos];
				item.Enabled = !manager.View.Locked;
				menu.Items.Add(item);

				menu.Show(PointToScreen(e.Location));
			}
		}

		#endregion Events


		#region Menu functions

		void MarkersUpdateTimer_Tick(object sender, EventArgs e)
		{
			// Position is read from the cursor, not from event arguments, so the mouse handlers
			// can call this with null arguments.
			markersUpdateTimer.Stop();
			Point pos = this.PointToClient(Cursor.Position);
			manager.MarkerManager.UpdateMarkerWhileDragging(pos, currentMarkerDraggingType);
			bool horizontal = manager.LayoutManager.BaseAlign == Alignment.Horizontal;
			this.Cursor = manager.MarkerManager.Settings.GetMoveCursor(currentMarkerDraggingType, horizontal);
			markersUpdateTimer.Start();
		}

		void ShowToolbarClick(object sender, EventArgs e)
		{
			manager.View.ShowToolbar = !manager.View.ShowToolbar;
		}

		void ShowLegendClick(object sender, EventArgs e)
		{
			// Flipping the setting alone changes nothing; the legend records the needed actions
			// and the manager then performs them. The marker and extra legend toggles below follow
			// the same pattern on a settings copy.
			manager.General.showLegend = !manager.General.showLegend;
			SettingsActions toDos = new SettingsActions(false);
			manager.Legend.ApplySettings(toDos);
			manager.PerformActions(toDos);
		}

		void ShowMarkersClick(object sender, EventArgs e)
		{
			SettingsActions toDos = new SettingsActions(false);
			MarkerSettings settings = manager.MarkerManager.CreateSettings();
			settings.MarkerVisible = !settings.MarkerVisible;
			manager.MarkerManager.ApplySettings(settings, toDos);
			manager.PerformActions(toDos);
		}

		void ShowAdditionalLegendClick(object sender, EventArgs e)
		{
			SettingsActions toDos = new SettingsActions(false);
			AdditionalLegendSettings settings = manager.AdditionalLegend.CreateSettings();
			settings.Enabled = !settings.Enabled;
			manager.AdditionalLegend.ApplySettings(settings, toDos);
			manager.PerformActions(toDos);
		}

		void LockPerspective(object sender, EventArgs e)
		{
			manager.LayoutManager.LockPerspective = !manager.LayoutManager.LockPerspective;
			Invalidate();
		}

		void SetPerspectiveFront(object sender, EventArgs e)
		{
			// Putting the back plane center at the middle of the chart lines both planes up into a
			// straight front view.
			manager.LayoutManager.SetBackPlaneCenter(
				new Point(Bounds.Width / 2, Bounds.Height / 2));
			manager.LayoutManager.DoLayout();
		}

		void SetPerspectiveSide(object sender, EventArgs e)
		{
			// The center on the right edge, halfway down, gives a side view.
			manager.LayoutManager.SetBackPlaneCenter(
				new Point(Bounds.Width, Bounds.Height / 2));
			manager.LayoutManager.DoLayout();
		}

		void SetPerspectiveDefault(object sender, EventArgs e)
		{
			// The default places the center at 75% of the width and 25% of the height. Example: a
			// 400x200 chart gives (300, 50).
			manager.LayoutManager.SetBackPlaneCenter(
				new Point((int)(Bounds.Width * 0.75), (int)(Bounds.Height * 0.25)));
			manager.LayoutManager.DoLayout();
		}

		void perspectiveTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the tick one-shot; the paint data is rebuilt before painting is
			// turned back on.
			perspectiveTimer.Stop();
			manager.CalcPaintData(null);
			paintData = true;
			Invalidate();
		}

		void ResetSpeedSteps(object sender, EventArgs e)
		{
			// Every orbit curve is reset, even after one has reported a change, and a repaint
			// happens only if any curve returned true.
			bool isBeyondPercentage = false;

			// Get the orbit curves on all axis.
			foreach (ItemOrbitCurve curve in manager.AcManager.AllOrbitCurves)
				isBeyondPercentage |= curve.ResetSpeedSteps();

			// Redraw, if needed.
			if (isBeyondPercentage)
				Invalidate();
		}

		#endregion Menu functions

	}
}
