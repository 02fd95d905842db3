/*
 * An abstract WinForms control that draws one chart for its SlaveGraphManager and turns mouse and
 * keyboard input into zoom, marker, legend and menu actions, with most of the work passed on to
 * that manager. Each paint fills the plot plane, draws the grid, and then draws every curve twice:
 * once through GDI+ and once through raw GDI on the device context. A left button press picks a
 * mode in leftMouseMode, based on the cursor that the last hover set. That mode then steers the
 * later moves, the timer ticks, the Shift key events and the final mouse up. Marker dragging is
 * throttled by a WinForms timer whose interval adapts to how long each move took.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.Dialogs;
using qualelia.View.FFT.CsvExport;
using qualelia.View.FFT.Properties;
using qualelia.View.FFT.LayoutControls;

namespace qualelia.View.FFT
{
	/// <summary>
	/// Kept out of the designer toolbox. The constructor needs a SlaveGraphManager, and almost
	/// every member reaches its layout, resources and axes through it.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	// Base class for master's chart and slave's charts
	public abstract class SlaveChart : CustomPrintControlChild, IMouseWheelHandler
	{
		protected SlaveGraphManager slaveManager;		// the one that holds this instance
		protected ContextMenuStrip menu;
		/// <summary>
		/// Set to DateTime.Now.Ticks after each timer-driven marker move.
		/// </summary>
		protected long nbTicksForMarkerMovement;
		/// <summary>
		/// Updated at the end of every OnMouseMove and returned by GetLastMouseLocation.
		/// </summary>
		protected Point lastMouseLocation;
		/// <summary>
		/// Throttles marker moves during a drag in mode 4; OnMouseUp and OnMouseLeave stop it.
		/// </summary>
		protected System.Windows.Forms.Timer markersUpdateTimer;
		/// <summary>
		/// Base marker update period in 100 ns ticks, growing with the number of active slaves; it
		/// assumes 2 when there is no AllSlavesManager. With 2 slaves, 2*(2*100000+400000) =
		/// 1,200,000 ticks, which is 120 ms.
		/// </summary>
		protected long DeltaTicksForMarkerMovement
		{
			get
			{
				long numberSlaves = 2;
				if (slaveManager.AllSlavesManager != null)
					numberSlaves = slaveManager.AllSlavesManager.GetNumberOfActiveSlaves(false);
				long res = 2*(numberSlaves * 100000 + 400000);
				return res;
			}
		}
		/// <summary>
		/// Dividing by 10000 turns ticks into milliseconds. A non-positive argument gives the
		/// average interval. Otherwise the interval is 1.5 times the last move's cost, but never
		/// below half the average. With 2 slaves (average 120 ms), a 20 ms move gives 30, which is
		/// raised to 60; a 100 ms move gives 150, and there is no upper bound.
		/// </summary>
		protected void UpdateMarkerUpdateTimerInterval(int timeSpentPreviousTimeMs = -1)
		{
			int averageIntervalForMarkerUpdateMs = (int)(DeltaTicksForMarkerMovement / 10000);
			int newInterval;
			if (timeSpentPreviousTimeMs <= 0) // first try = average
				newInterval = averageIntervalForMarkerUpdateMs;
			else // previous try was succesfulll => adapt
			{
				newInterval = (int)(1.5 * timeSpentPreviousTimeMs);
				if (newInterval < averageIntervalForMarkerUpdateMs / 2)
					newInterval = averageIntervalForMarkerUpdateMs / 2;
			}
			markersUpdateTimer.Interval = newInterval;
		}
		/// <summary>
		/// The base receives the manager's print control. User painting with double buffering is
		/// set up here, and painting relies on it. The 100 ms timer interval is replaced by
		/// UpdateMarkerUpdateTimerInterval before the first throttled move.
		/// </summary>
		public SlaveChart(SlaveGraphManager slvSubManager)
			: base(slvSubManager.GetPrintControl())
		{
			AllowDrop = true;
			Cursor = QualeliaCursors.BlackCross;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			slaveManager = slvSubManager;

			markersUpdateTimer = new System.Windows.Forms.Timer();
			markersUpdateTimer.Interval = 100;
			markersUpdateTimer.Tick += new EventHandler(markersUpdateTimer_Tick);
		}
		/// <summary>
		/// Disposes the context menu and the timer only on explicit disposal; the Tick handler is
		/// removed before the timer is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (menu != null)
				{
					menu.Dispose();
					menu = null;
				}
				markersUpdateTimer.Tick -= new EventHandler(markersUpdateTimer_Tick);
				markersUpdateTimer.Dispose();
			}
			base.Dispose(disposing);
		}
		public SlaveGraphManager SlaveManager
		{
			get { return slaveManager; }
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			slaveManager.Legend.Update();
		}
		/// <summary>
		/// When false, DoPaint still fills the chart and draws the grid but skips the curves.
		/// </summary>
		protected bool paintData = true;
		// print and paint:
		private void FillChart(Graphics gfx)
		{
			Brush fillBrush = slaveManager.ResourceManager.ManagedBrush(slaveManager.ResourceSettings.chartColor, false);
			gfx.FillRectangle(fillBrush,
				new Rectangle(ClientRectangle.Location, slaveManager.LayoutManager.PlaneSize));
		}
		/// <summary>
		/// Horizontal lines come from the vertical tick list and vertical lines from the horizontal
		/// one, drawn in client-origin coordinates. An OverflowException is logged with both tick
		/// lists and swallowed, so the translation is still undone afterwards.
		/// </summary>
		private void PaintGrid(Graphics gfx)
		{
			SlaveLayoutManager lm = slaveManager.LayoutManager;
			Pen gridPen = slaveManager.ResourceManager.ManagedPen(slaveManager.ResourceSettings.gridColor);
			int xOffset = ClientRectangle.X, yOffset = ClientRectangle.Y;
			gfx.TranslateTransform(xOffset, yOffset);
			DoubleTickList hor = slaveManager.LayoutManager.HorTickList;
			DoubleTickList ver = slaveManager.LayoutManager.VerTickList;
			try
			{
				foreach (DoubleTick tick in ver.ticks)
					gfx.DrawLine(gridPen,
						0, tick.pos, Width, tick.pos);
				foreach (DoubleTick tick in hor.ticks)
					gfx.DrawLine(gridPen,
						tick.pos, 0, tick.pos, Height);
			}
			catch (OverflowException oe)
			{
				qualeliaLogger.Log(Level.Debug, "FFTView: Chart.PaintGrid -> OverflowException");
				qualeliaLogger.Log(Level.Debug, "HorTickList:");
				qualeliaLogger.Log(Level.Debug, hor.ToString());
				qualeliaLogger.Log(Level.Debug, "VerTickList:");
				qualeliaLogger.Log(Level.Debug, ver.ToString());
				qualeliaLogger.Log(Level.Debug, oe.StackTrace);
			}
			gfx.TranslateTransform(-xOffset, -yOffset);
		}
		private void FinishGrid(Graphics gfx)
		{
			SlaveLayoutManager lm = slaveManager.LayoutManager;
			return;
		}
		/// <summary>
		/// Each curve starts from the original transform and clip. For GDI+, the transform is
		/// shifted by plane 0's offset plus the client origin, and the clip is narrowed to the
		/// plane. For GDI, the same matrix goes into the HDC world transform. SaveDC and RestoreDC
		/// keep that change from leaking, and no Graphics call may come between GetHdc and
		/// ReleaseHdc.
		/// </summary>
		private void PaintCurves(Graphics gfx)
		{
			var oldClip = gfx.Clip.Clone();
			Matrix oldOrigin = gfx.Transform;
			SlaveLayoutManager lManager = slaveManager.LayoutManager;
			Size planeSize = lManager.PlaneSize;
			Matrix offset = oldOrigin.Clone();
			Size sz = lManager.GetPlaneOffset(0) + new Size(ClientRectangle.Location);
			offset.Translate(sz.Width, sz.Height);
			foreach (var osc in slaveManager.AcManager.Curves)
			{
				// GDI+ path
				gfx.Transform = oldOrigin;
				gfx.Clip = oldClip;
				gfx.Transform = offset;
				gfx.SetClip(new Region(new Rectangle(Point.Empty, planeSize)), CombineMode.Intersect);
				osc.Paint(gfx, 0, false);

				// GDI path
				gfx.Transform = oldOrigin;
				gfx.Clip = oldClip;
				IntPtr hdc = gfx.GetHdc();

				int savedDC = Gdi32.SaveDC(hdc);
				Gdi32.SetGraphicsMode(hdc, Gdi32.GM_ADVANCED);
				Gdi32.SetWorldTransform(hdc, offset.Elements);
				Gdi32.IntersectClipRect(hdc, 0, 0, planeSize.Width, planeSize.Height);
				osc.Paint(hdc, 0, false);
				Gdi32.RestoreDC(hdc, savedDC);
				gfx.ReleaseHdc(hdc);
			}
			// Restored before PaintExtra, so derived classes draw in plain client coordinates.
			gfx.Transform = oldOrigin;
			gfx.Clip = oldClip;
			PaintExtra(gfx);
		}
		/// <summary>
		/// Hook for derived charts; it runs after all curves with the original transform and clip.
		/// </summary>
		protected virtual void PaintExtra(Graphics gfx)
		{ }
		/// <summary>
		/// Drawing order is fill, grid, then curves, so the grid lies under the data. An inactive
		/// manager draws nothing here. Overflow during drawing is logged and ignored. Any other
		/// exception is logged and rethrown, which skips gfx.Restore.
		/// </summary>
		public virtual void DoPaint(Graphics gfx)
		{
			try
			{
				GraphicsState gs = gfx.Save();
				gfx.SmoothingMode = SmoothingMode.None;
				gfx.CompositingQuality = CompositingQuality.HighSpeed;

				if (slaveManager.Active)
				{
					try
					{
						FillChart(gfx);
						if (((GraphSlaveGeneralSettings)(slaveManager.GeneralSettings)).showGrid)
							PaintGrid(gfx);
						if (paintData)
							PaintCurves(gfx);
						FinishGrid(gfx);
					}
					catch (OverflowException oe)
					{
						qualeliaLogger.Log(Level.Debug, "FFTView: Chart.DoPaint -> OverflowException");
						qualeliaLogger.Log(Level.Debug, oe.StackTrace);
					}
				}
				gfx.Restore(gs);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Exception in paint of this slave chart " + ex.Message +
					"  Stack trace = " + System.Environment.StackTrace);
				throw;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			DoPaint(e.Graphics);
		}
		/// <summary>
		/// Paints only the invalidated clip rectangle with the chart color.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Color bkgColor = slaveManager.ResourceSettings.chartColor;
			e.Graphics.FillRectangle(
				slaveManager.ResourceManager.ManagedBrush(bkgColor, false), e.ClipRectangle);
		}
		/// <summary>
		/// No drop gives the system cursors, Copy gives the manager's drag-copy cursor, and any
		/// other effect shows an arrow.
		/// </summary>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			if (e.Effect == DragDropEffects.None)
			{
				e.UseDefaultCursors = true;
				return;
			}
			e.UseDefaultCursors = false;
			if (e.Effect == DragDropEffects.Copy)
			{
				Cursor.Current = slaveManager.ResourceManager.DragCopyCursor;
				return;
			}
			Cursor.Current = Cursors.Arrow;
		}

		/// <summary>
		/// Passes the event first to this manager's legend handling and then to the manager of all
		/// slaves. Enter is treated as a drag-over there.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			slaveManager.OnDragEnterFromLegend(drgevent);
			slaveManager.AllSlavesManager.OnDragOver(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			slaveManager.OnDragDropFromLegend(drgevent, null);
			slaveManager.AllSlavesManager.OnDragDrop(drgevent);
		}
		protected override void OnDragOver(DragEventArgs drgevenOndragOvert)
		{
			base.OnDragOver(drgevenOndragOvert);
			slaveManager.OnDragOverFromLegend(drgevenOndragOvert);
			slaveManager.AllSlavesManager.OnDragOver(drgevenOndragOvert);
		}

		// mouse handling:
		protected Point pMouseDown;
		/// <summary>
		/// 0 means a left press with no action yet, 2 a rubber-band zoom, 3 a legend drag and 4 an
		/// interactive marker move. -1 is set after every mouse up.
		/// </summary>
		protected int leftMouseMode;
		/// <summary>
		/// Captured at the left press that starts a zoom; GetZoomPoints clamps points to it.
		/// </summary>
		protected Rectangle frontPlaneBounds;
		/// <summary>
		/// Created only once a zoom drag exceeds 10 pixels. While it exists the manager is paused,
		/// and OnMouseUp unpauses it.
		/// </summary>
		RubberBand zoomRubberBand;
		/// <summary>
		/// The chart takes focus and selects its manager for any button. The left-button mode
		/// depends on the cursor that OnMouseMove set while hovering. The resize cursors start a
		/// marker move only if a MarkerManager exists. Any other cursor starts a zoom only inside
		/// the front plane.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (slaveManager.View.IsDraggingDragLine())
				return;
			if (!Focused)
				Focus();
			slaveManager.SetSelected(true);
			if (e.Button == MouseButtons.Left)
			{
				leftMouseMode = 0;
				if (Cursor == Cursors.NoMove2D)
					return;
				else if (Cursor == QualeliaCursors.DragAnalog)
				{
					if (slaveManager.Legend.WantsToHandleMouseDown(e))
					{
						leftMouseMode = 3; // dragging in the legend
						slaveManager.Legend.LeftMouseDown(e);
					}
				}
				else if (Cursor == Cursors.SizeNS || Cursor == Cursors.SizeWE)
				{
					if (slaveManager.MarkerManager == null)
						return;
					leftMouseMode = 4; // moving an interactive marker
				}
				else
				{
					frontPlaneBounds = slaveManager.LayoutManager.FrontPlaneBounds;
					if (!frontPlaneBounds.Contains(e.Location))
						return;
					leftMouseMode = 2; // zoom
					pMouseDown = e.Location;
				}
			}
		}

		/// <summary>
		/// Replays a move only if the event point falls inside the scroll panel's client area, the
		/// real cursor lies over this chart, and no drag of any kind is running.
		/// </summary>
		public void ForceOnMouseMove(MouseEventArgs e)
		{
			ManualScrollPanel scrollPanel = slaveManager.AllSlavesManager.ScrollPanel;
			if (scrollPanel == null)
				return;
			Point posOnFft = PointToScreen(e.Location);
			Point posOnScrollPanel = scrollPanel.PointToClient(posOnFft);
			if (!scrollPanel.ClientRectangle.Contains(posOnScrollPanel))
				return;
			Point posOnSlave = PointToClient(Cursor.Position);
			if (!ClientRectangle.Contains(posOnSlave))
				return;
			if (slaveManager.IsDragging() || slaveManager.AllSlavesManager.IsDragging() || slaveManager.View.IsDraggingDragLine())
				return; //don't post when dragging

			OnMouseMove(e);
		}
		/// <summary>
		/// Builds a no-button move at the current cursor position, with none of the other
		/// overload's checks.
		/// </summary>
		public void ForceOnMouseMove()
		{
			Point posOnSlave = PointToClient(Cursor.Position);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, posOnSlave.X, posOnSlave.Y, 0);
			OnMouseMove(e);
		}
		/// <summary>
		/// Proposes a cursor through newCursor and does nothing while a drag line is being dragged.
		/// On hover, checks run in this order: the legend gives DragAnalog, an interactive marker
		/// gives a resize cursor matching the base alignment, and a rotatable label gives Arrow.
		/// Otherwise the cursor stays BlackCross and the marker manager handles the move.
		/// </summary>
		protected virtual void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
		{
			if (slaveManager.View.IsDraggingDragLine())
				return;
			if (slaveManager.AllSlavesManager.draggingDragLine)
				return;
			if (slaveManager.draggingDragLine)
				return;
			if (e.Button == MouseButtons.None)
			{
				newCursor = QualeliaCursors.BlackCross;
				if (slaveManager.Legend.MouseMove(e))
				{
					newCursor = QualeliaCursors.DragAnalog;
					return;
				}
				if (slaveManager.MarkerManager != null && 
					slaveManager.MarkerManager.MouseOverInteractiveMarker(e))
				{
					newCursor = slaveManager.LayoutManager.BaseAlign == Alignment.Horizontal ?
						Cursors.SizeWE : Cursors.SizeNS;
					return;
				}
				if (slaveManager.MarkerManager != null &&
					slaveManager.View.CanRotateLabelOfInteractiveMarker() &&
					slaveManager.MarkerManager.MouseOverInteractiveMarkerLabel(e.Location))
				{
					newCursor = Cursors.Arrow;
					return;
				}
				if (slaveManager.MarkerManager != null && newCursor == QualeliaCursors.BlackCross)
					slaveManager.MarkerManager.HandleMouseMove();
			}
			else if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == 3)
				{
					slaveManager.Legend.LeftMouseDrag(e);
					return;
				}
				else if (leftMouseMode == 4)
				{
					// When the timer is idle, this move happens at once with the average interval,
					// and the tick restarts the timer. Later moves are then driven by ticks
					// reading the cursor, so events in between are dropped.
					if (!markersUpdateTimer.Enabled) // if the mouse is moving too fast, we have to ignore some move events
					{
						UpdateMarkerUpdateTimerInterval();
						markersUpdateTimer_Tick(null, null);  
					}
					return;
				}
				Point pTo, pFrom;

				// Corners are sorted into a rectangle, so a press at (50,40) dragged to (20,90)
				// gives X=20, W=30, Y=40, H=50. The rectangle is then clipped to the front plane.
				// Once the band exists, it keeps following even small rectangles.
				if(leftMouseMode == 2)
				{
					newCursor = QualeliaCursors.BlackCross;
					GetZoomPoints(out pTo, e, out pFrom, false);
					Rectangle rectZoom = Rectangle.Empty;
					if (pTo.X < pFrom.X)
					{
						rectZoom.X = pTo.X;
						rectZoom.Width = pFrom.X - pTo.X;
					}
					else
					{
						rectZoom.X = pFrom.X;
						rectZoom.Width = pTo.X - pFrom.X;
					}
					if (pTo.Y < pFrom.Y)
					{
						rectZoom.Y = pTo.Y;
						rectZoom.Height = pFrom.Y - pTo.Y;
					}
					else
					{
						rectZoom.Y = pFrom.Y;
						rectZoom.Height = pTo.Y - pFrom.Y;
					}
					rectZoom.Intersect(frontPlaneBounds);
					if (rectZoom.Width > 10 || rectZoom.Height > 10 || zoomRubberBand != null)
					{
						if (zoomRubberBand == null)
						{
							slaveManager.Pause(1);
							
							slaveManager.Legend.ChangeStallVisualUpdates(true);

							Color bcolor = slaveManager.ResourceSettings.chartColor;
							//using different colored brush for beter visibility
							Color penColor = PrintHelper.EnsureVisibility(bcolor.ToArgb() == Color.Black.ToArgb() ? 
								Color.White : Color.Black, bcolor);
							zoomRubberBand = new RubberBand(slaveManager.OlwManager,
								ClientRectangle, pMouseDown,
								penColor, 2);
						}
						zoomRubberBand.MoveTo(rectZoom);
					}
				}

			}
		}
		/// <summary>
		/// The cursor computed from the current one is applied only if both
		/// ChartBase.ShouldChangeCursor and SureToChangeCursor allow it.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Cursor c = this.Cursor;
			OnMouseMove(e, ref c);
			if (ChartBase.ShouldChangeCursor(this, slaveManager.AllSlavesManager.View))
			{
				if (SureToChangeCursor(e.Location))
					this.Cursor = c;
			}
			lastMouseLocation = e.Location;
			slaveManager.AdditionalLegend?.OnMouseMove();
		}
		/// <summary>
		/// Hook for derived charts to veto cursor changes at a position; the default always allows
		/// them.
		/// </summary>
		protected virtual bool SureToChangeCursor(Point mousePosition)
		{
			return true;
		}
		/// <summary>
		/// Only Shift, with no other modifier, makes the band span the full plane height, taking
		/// just the X values from the points. Both points are clamped into frontPlaneBounds; for
		/// example, with bounds 30..330 an X of 400 becomes 330.
		/// </summary>
		private void GetZoomPoints(out Point pTo, MouseEventArgs e, out Point pFrom, bool bToScreenCoordinates)
		{
			// Scaling specific.
			if (ModifierKeys == Keys.Shift)
			{
				pTo = new Point(e.X, frontPlaneBounds.Bottom);
				pFrom = new Point(pMouseDown.X, frontPlaneBounds.Top);
			}
			// Default scaling.
			else
			{
				pTo = e.Location; pFrom = pMouseDown;
			}
			if (bToScreenCoordinates)
			{
				pTo = PointToScreen(pTo);
				pFrom = PointToScreen(pFrom);
			}
			pTo.X = Math.Max(frontPlaneBounds.X, Math.Min(frontPlaneBounds.Right, pTo.X));
			pFrom.X = Math.Max(frontPlaneBounds.X, Math.Min(frontPlaneBounds.Right, pFrom.X));
			pTo.Y = Math.Max(frontPlaneBounds.Y, Math.Min(frontPlaneBounds.Bottom, pTo.Y));
			pFrom.Y = Math.Max(frontPlaneBounds.Y, Math.Min(frontPlaneBounds.Bottom, pFrom.Y));
		}

		/// <summary>
		/// Mode 4 stops the timer and makes a final marker move at the release point; Ctrl keeps
		/// resolution. In mode 2, a release at the press point over a marker label advances the
		/// label state. The right button rebuilds the context menu. Every release resets the mode.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (slaveManager.View.IsDraggingDragLine())
				return;
			if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == 4)
				{
					if (slaveManager.MarkerManager != null)
					{
						markersUpdateTimer.Stop();
						bool bPreserveResolution = (ModifierKeys & Keys.Control) == Keys.Control;
						slaveManager.MarkerManager.MoveMarker(e, bPreserveResolution);
						InteractiveMarkerWasMoved();
					}
				}
				else if (leftMouseMode == 2)
				{
					if (pMouseDown == e.Location && slaveManager.MarkerManager != null &&
						slaveManager.MarkerManager.MouseOverInteractiveMarkerLabel(e.Location))
					{
						slaveManager.View.AdvanceInteractiveLabelState();
					}
					// zoom
					if (zoomRubberBand != null)
					{
						zoomRubberBand.Dispose();
						zoomRubberBand = null;
						AxisBase bAxis = slaveManager.AbManager.BaseAxis;
						List<AxisValue> vAxes = slaveManager.AcManager.ValueAxes;
						Point pTo;
						// Replaces pMouseDown with its clamped form, so both zoom ends are inside
						// the plane.
						GetZoomPoints(out pTo, e, out pMouseDown, false);
						slaveManager.UnPause(1, false);

						Point plOrigin = frontPlaneBounds.Location;
						using (Graphics gfx = CreateGraphics())
						{
							// Offsets are relative to the plane origin, and an offset of 0 is
							// passed as -1. For example, with the origin at X=30, a press at X=30
							// gives -1.
							int zoomFrom = pMouseDown.X - plOrigin.X;
							if (zoomFrom == 0)
								zoomFrom = -1;
							int zoomTo = pTo.X - plOrigin.X;
							if (zoomTo == 0)
								zoomTo = -1;
							bAxis.Zoom(zoomFrom, zoomTo, true);
							slaveManager.AbManager.CalcAxes(gfx);
							// The base axis always zooms. Value axes zoom only without the
							// Shift-only band, since that band covers the full height. The later
							// layout and paint data recalculation depend on the new axes.
							if (ModifierKeys != Keys.Shift)
							{   // value axis scaling other default scaling
								// Do not zoom if scaling option Shift is on. all vertical axis are working the same way.
								foreach (AxisValue vAxis in vAxes)
									vAxis.Zoom(pMouseDown.Y - plOrigin.Y, pTo.Y - plOrigin.Y, true);
							}
							slaveManager.LayoutManager.DoLayout(gfx, new HashSet<IGraphManager>());
							if (slaveManager.MarkerManager != null)
								slaveManager.UpdateScaleDependentThings(); // directly to avoid OnResize of defer
							slaveManager.CalcPaintData(null, false);
							slaveManager.Invalidate();
						}

						slaveManager.OnRectZoom();
					}
					slaveManager.View.Invalidate(false);
					leftMouseMode = -1;
				}

			}
			else if (e.Button == MouseButtons.Right)
			{
				// The menu is created once and reused; its items are cleared and rebuilt on each
				// right click.
				if (menu == null)
				{
					menu = new ContextMenuStrip();
				}
				menu.Items.Clear();
				{
					slaveManager.Legend.AddProperties(menu, e);

					ToolStripMenuItem tsmi = new ToolStripMenuItem(Resources.ZoomUndoPopup,
						ResourceSettings.ToolbarImages.Images[3],
						slaveManager.ZoomUndo);
					tsmi.Enabled = slaveManager.IsZoomed();
					tsmi.ShortcutKeyDisplayString = "F3";
					menu.Items.Add(tsmi);

					tsmi = new ToolStripMenuItem(Resources.ZoomClearPopup,
						ResourceSettings.ToolbarImages.Images[4],
						slaveManager.ZoomClear);
					tsmi.Enabled = slaveManager.IsZoomed();
					tsmi.ShortcutKeyDisplayString = "F4";
					menu.Items.Add(tsmi);

					tsmi = new ToolStripMenuItem(Resources.AutoscalePopup, Resources.autoscale_small,
						slaveManager.AutoScale);
					tsmi.ShortcutKeyDisplayString = "F5";
					menu.Items.Add(tsmi);

					tsmi = new ToolStripMenuItem(Resources.RestoreManVertScale,
						ResourceSettings.ToolbarImages.Images[2],
						slaveManager.ManualScale);
					tsmi.Enabled = slaveManager.CanDoManualScale(true, true, true);
					menu.Items.Add(tsmi);

					menu.Items.Add(new ToolStripSeparator());

					tsmi = new ToolStripMenuItem(Resources.ShowLegend, null, new EventHandler(ShowLegendClick));
					tsmi.Checked = ((GraphSlaveGeneralSettings)(slaveManager.GeneralSettings)).showLegend;
					menu.Items.Add(tsmi);

					menu.Items.Add(new ToolStripSeparator());

					if (slaveManager.HasTableManagers)
					{
						tsmi = new ToolStripMenuItem(Resources.VisualizeTable, null, VisualizeTableClick);
						tsmi.Checked = slaveManager.TableVisible;
						menu.Items.Add(tsmi);
						if (slaveManager.TableVisible)
						{
							tsmi = new ToolStripMenuItem(Resources.VisualizeGraph, null, VisualizeGraphClick);
							tsmi.Checked = slaveManager.GraphVisible;
							menu.Items.Add(tsmi);
						}

						menu.Items.Add(new ToolStripSeparator());
					}

					tsmi = new ToolStripMenuItem(Resources.FixedSlaveHeight, null, slaveManager.FixedSlaveHeightClick);
					tsmi.Checked = (slaveManager.ForcedHeight > 0);
					menu.Items.Add(tsmi);

					tsmi = new ToolStripMenuItem(Resources.SpaceSlavesEqually, null, slaveManager.SpaceSlavesEquallyClick);
					menu.Items.Add(tsmi);

					menu.Items.Add(new ToolStripSeparator());

					AddOtherToContextMenuStrip();

					tsmi = new ToolStripMenuItem(Resources.Properties + "...", Resources.prop, slaveManager.OnShowProperties);
					//also cater for curve properties
					int curveIndex = slaveManager.Legend.RightMouseUp(e);
					if (curveIndex >= 0 && curveIndex < slaveManager.AcManager.Curves.Count)
						tsmi.Tag = slaveManager.AcManager.Curves[curveIndex];
					else
						tsmi.Tag = slaveManager;
					
					tsmi.Enabled = !slaveManager.View.IsLocked();
					menu.Items.Add(tsmi);

				}
				menu.Show(this.PointToScreen(e.Location));
			}
			leftMouseMode = -1;
		}

		/// <summary>
		/// Registers this chart as the wheel target while the mouse is over it.
		/// </summary>
		protected override void OnMouseEnter(EventArgs args)
		{
			slaveManager.MouseWheelHandler = this;
			slaveManager.OnMouseEnterChart();
			base.OnMouseEnter(args);
		}
		/// <summary>
		/// Unregisters only if this chart is still the target. It also stops the marker timer,
		/// while leftMouseMode stays as it was.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (slaveManager.MouseWheelHandler == this)
			{
				slaveManager.MouseWheelHandler = null;
			}
			markersUpdateTimer.Stop();
			slaveManager.AllSlavesManager.View.Manager.AdditionalLegend?.OnMouseMove();
			base.OnMouseLeave(e);
		}
		/// <summary>
		/// The timer is stopped while the marker moves and then restarted, so the next wait counts
		/// from the end of the move. The measured cost sets the next interval. The timer restarts
		/// even outside mode 4, and OnMouseMove also calls this directly with null arguments.
		/// </summary>
		private void markersUpdateTimer_Tick(object sender, EventArgs e)
		{
			markersUpdateTimer.Stop();
			if (leftMouseMode == 4)
			{
				Point location = PointToClient(System.Windows.Forms.Cursor.Position);
				System.Diagnostics.Stopwatch chrono = new System.Diagnostics.Stopwatch();
				chrono.Start();
				bool bPreserveResolution = (ModifierKeys & Keys.Control) == Keys.Control;
				slaveManager.MarkerManager.MoveMarker(location, bPreserveResolution);
				InteractiveMarkerWasMoved();
				int timeSpent = (int)chrono.Elapsed.TotalMilliseconds;
				UpdateMarkerUpdateTimerInterval(timeSpent);
				nbTicksForMarkerMovement = DateTime.Now.Ticks;
			}
			markersUpdateTimer.Start();
		}
		protected virtual void InteractiveMarkerWasMoved()
		{ }
		protected ToolStripMenuItem curvesToolstrip;

		/// <summary>
		/// Builds the Signals submenu with one item per available curve. Each item is colored from
		/// the color pool and checked if this chart already shows that curve. Entering the dropdown
		/// turns off AutoClose on both menus, so several curves can be toggled without the menu
		/// closing.
		/// </summary>
		protected virtual void AddOtherToContextMenuStrip()
		{
			var availableCurves = slaveManager.View.GetCurvesMetadata();

			var toolstripItemsCurves = new ToolStripMenuItem[availableCurves.Count];
			for (int i = 0; i < availableCurves.Count; i++)
			{
				var curveMetadata = availableCurves[i];
				toolstripItemsCurves[i] = new ToolStripMenuItem(curveMetadata.SignalText, null, CurveItemClicked);
				toolstripItemsCurves[i].Tag = curveMetadata;
				toolstripItemsCurves[i].ForeColor = slaveManager.ResourceSettings.colorPool[curveMetadata.ColorIndex];
				if (slaveManager.AcManager.HasCurveWithCurveId(curveMetadata.CurveId))
				{
					toolstripItemsCurves[i].Checked = true;
				}
				else
					toolstripItemsCurves[i].Checked = false;
			}

			curvesToolstrip = new ToolStripMenuItem(Resources.Signals, null, toolstripItemsCurves);
			curvesToolstrip.Enabled = true;
			menu.Items.Add(curvesToolstrip);
			curvesToolstrip.DropDown.MouseEnter += DropDown_MouseEnter;
			curvesToolstrip.DropDown.MouseLeave += DropDown_MouseLeave;

			menu.Items.Add(new ToolStripSeparator());
		}

		private void DropDown_MouseLeave(object sender, EventArgs e)
		{
			curvesToolstrip.DropDown.AutoClose = true;
			menu.AutoClose = true;
		}

		private void DropDown_MouseEnter(object sender, EventArgs e)
		{
			curvesToolstrip.DropDown.AutoClose = false;
			menu.AutoClose = false;
		}

		/// <summary>
		/// Keeps both menus open and flips the check mark before changing the chart, so the item
		/// matches the new state.
		/// </summary>
		private void CurveItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
			if (tsmi.Tag is CurveMetadata)
			{
				curvesToolstrip.DropDown.AutoClose = false;
				menu.AutoClose = false;
				tsmi.Checked = !tsmi.Checked;
				tsmi.Invalidate();
				AddOrRemoveCurve(sender, e);
			}
		}

		/// <summary>
		/// Toggles by CurveId: an absent curve is added through the manager, and a present one is
		/// removed and followed by AfterCurveRemovedOrAdded.
		/// </summary>
		private void AddOrRemoveCurve(object sender, EventArgs args)
		{
			var tsmi = sender as ToolStripMenuItem;
			if (tsmi != null)
			{
				var m = tsmi.Tag as CurveMetadata;
				if (m != null)
				{
					// add curve
					if (!slaveManager.AcManager.HasCurveWithCurveId(m.CurveId))
						slaveManager.AddCurve(m.CurveId);
					else
					{
						// remove if already existing
						slaveManager.AcManager.Remove(slaveManager.AcManager.GetCurveWithId(m.CurveId));
						slaveManager.AfterCurveRemovedOrAdded();
					}
				}
			}
		}

		private void ShowToolbarClick(object sender, EventArgs e)
		{
			slaveManager.AllSlavesManager.View.SwitchToolbarVisibility();
		}
		/// <summary>
		/// Flips the legend flag. The legend then records its follow-up work in a SettingsActions,
		/// which the manager carries out.
		/// </summary>
		private void ShowLegendClick(object sender, EventArgs e)
		{
			((GraphSlaveGeneralSettings)(slaveManager.GeneralSettings)).showLegend =
				!((GraphSlaveGeneralSettings)(slaveManager.GeneralSettings)).showLegend;
			SettingsActions sa = new SettingsActions(false, false);
			slaveManager.Legend.ApplySettings(sa);
			slaveManager.PerformActions(sa);
		}
		public void VisualizeTableClick(object sender, EventArgs e)
		{
			slaveManager.ShowSlaveTable(!slaveManager.TableVisible);
		}
		public void VisualizeGraphClick(object sender, EventArgs e)
		{
			slaveManager.ShowSlaveGraph(!slaveManager.GraphVisible);
		}

		/// <summary>
		/// The manager chain may be incomplete here, so each link is checked before selection is
		/// attempted.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (slaveManager != null && slaveManager.AllSlavesManager != null && slaveManager.AllSlavesManager.View != null)
				slaveManager.AllSlavesManager.View.TryToSelectOneGraph();
		}

		/// <summary>
		/// Acts only with Ctrl held; a positive delta goes up, a negative one down, and zero does
		/// nothing.
		/// </summary>
		public void HandleMouseWheel(int delta)
		{
			if (ModifierKeys.HasFlag(Keys.Control))
			{
				if (delta > 0)
				{
					slaveManager.MouseWheelUpWithControl();
				}
				else if (delta < 0)
				{
					slaveManager.MouseWheelDownWithControl();
				}
			}
		}

		/// <summary>
		/// Ignores key auto-repeat. The first Shift press during a zoom replays a move, so the band
		/// switches to full height without the mouse moving.
		/// </summary>
		private bool shiftWasDown;
		private bool controlWasDown;
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			bool shift = e.KeyCode == Keys.ShiftKey;
			if (!shiftWasDown && shift && leftMouseMode == 2)
			{
				Point pos = PointToClient(System.Windows.Forms.Cursor.Position);
				MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 0, pos.X, pos.Y, 0);
				OnMouseMove(me);
			}
			if (shift)
				shiftWasDown = true;
			// Repaints once when Ctrl is first pressed and once when it is released, not on
			// repeats.
			bool control = e.KeyCode == Keys.ControlKey;
			if (!controlWasDown && control)
			{
				Invalidate();
				controlWasDown = true;
			}
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Releasing Shift during a zoom replays a move so the band returns to the free
			// rectangle.
			if (e.KeyCode == Keys.ShiftKey && leftMouseMode == 2)
			{
				Point pos = PointToClient(System.Windows.Forms.Cursor.Position);
				MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 0, pos.X, pos.Y, 0);
				OnMouseMove(me);
			}
			if (e.KeyCode == Keys.ShiftKey)
				shiftWasDown = false;
			if (e.KeyCode == Keys.ControlKey)
			{
				controlWasDown = false;
				Invalidate();
			}
		}
		public Point GetLastMouseLocation()
		{
			return lastMouseLocation;
		}
	}
}
