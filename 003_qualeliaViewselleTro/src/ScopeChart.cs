/*
 * Chart control that paints the background, optional gridlines and every curve, and turns mouse
 * input into overlay moves, rubber-band zooms and a context menu. A left press decides the mode:
 * over a movable overlay it drags that overlay, elsewhere it records pMouseDown for a zoom. Moves
 * then update the overlay or the rubber band, and the release applies the zoom to the base and
 * value axes, recomputes curve paint data and repaints. The mouse fields carry this state between
 * the three handlers.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Utility;
using System;

namespace qualelia.View.selleTro
{
	[ToolboxItem(false)]
	class ScopeChart : CustomPrintControlChild
	{
		private AvCManager manager;
		
		/// <summary>
		/// Target rectangle for the background image when useChartImgRect is set; otherwise the
		/// image fills the client area.
		/// </summary>
		public Rectangle ImageRect; 

		#region mouse vars
		Alignment align;

		Point pMouseDown;

		/// <summary>
		/// 1 means dragging the overlay in olw, 2 means rubber-band zoom; set on each left press.
		/// </summary>
		private int leftMouseMode = 0;

		/// <summary>
		/// Created once a zoom drag grows past 10 pixels, and disposed on release.
		/// </summary>
		RubberBand zoomRubberBand = null;

		bool trigEnableBeforeZoomRect = false;
		OverlayWindow olw;
		#endregion

        /// <summary>
        /// Built on the first right click and reused; disposed together with the control.
        /// </summary>
        private ContextMenuStrip menu;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public ScopeChart(AvCManager manager)
			: base(manager.ScopeManager)
		{
			AllowDrop = true;  
			Cursor = QualeliaCursors.BlackCross;
			// The control paints itself, repaints on resize and double-buffers, with background
			// and content both painted during WM_PAINT.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |	
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);
			ImageRect = Rectangle.Empty;
			this.manager = manager;
		}

		protected override void Dispose(bool disposing)
		{
			if (menu != null)
			{
				menu.Dispose();
				menu = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// draws the curves an the grid
		/// </summary>
		public void DoPaint(Graphics gfx)
		{
			// With no curves nothing is drawn, gridlines included. Gridlines go first so curves
			// lie on top; printing uses PaintPlus, which draws through Graphics only, while the
			// screen uses the GDI polylines of Paint.
			if (manager.Curves.Count > 0)
			{
				if (manager.ScopeManager.GeneralSettings.showGridlines)
				{
					//Paint gridlines on top of chart brush, bottom of curves
					manager.ScopeManager.BaseAxis.PaintGridLines(gfx);
					manager.ScopeManager.Trigger.TriggerAxis.PaintGridLines(gfx);
				}
				if (manager.ScopeManager.Printing)
					foreach (Curve c in manager.Curves)
						c.PaintPlus(gfx);
				else
					foreach (Curve c in manager.Curves)
						c.Paint(gfx);
			}
		}

		/// <summary>
		/// Overriding the Paint method.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			DoPaint(e.Graphics);
		}

		/// <summary>
		/// Overriding the PaintBackground method.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			ResourcesSettings s = manager.ScopeManager.Res.Settings;

			e.Graphics.FillRectangle(manager.Res.chartBrush, e.ClipRectangle);

			// The image is drawn only when the base axis is in Value mode.
			if ( s.useChartImg && s.chartImg != null && manager.ScopeManager.BaseAxis.Mode == AxisBaseMode.Value)
			{
				if (s.useChartImgRect)
					e.Graphics.DrawImage(s.chartImg, ImageRect);
				else
					e.Graphics.DrawImage(s.chartImg, ClientRectangle);
			}
		}

		protected override void OnPrint(PaintEventArgs e)
		{
			base.OnPrint(e);
		}

		/// <summary>
		/// Overriding OnDragEnter.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			manager.ScopeManager.SetDragStrings(drgevent);
		}

		/// <summary>
		/// Overriding OnDragDrop.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			manager.ScopeManager.DropCurve(null);
		}

		/// <summary>
		/// Overriding OnMouseDown.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{			
			// Focus is taken before the interaction check, so the chart gets focus even when
			// interaction is off.
			if (!Focused) 
				Focus();
			if (!manager.ScopeManager.View.AllowInteraction)
				return;
			if (e.Button == MouseButtons.Left)
			{
				// A movable overlay under the cursor takes priority over zooming; its alignment
				// picks which coordinate moves it.
				olw = manager.ScopeManager.OverlayManager.InMovableOverlay(e.Location);
				if (olw != null)
				{
					leftMouseMode = 1;
					align = manager.ScopeManager.OverlayManager.GetAlign(olw);
				}
				else
				{
					leftMouseMode = 2;
					align = manager.ScopeManager.BaseAxis.Layout.Align;
					pMouseDown = e.Location;
				}
			}
		}

		/// <summary>
		/// Overriding OnMouseMove.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!manager.ScopeManager.View.AllowInteraction)
				return;
			if (e.Button == MouseButtons.Left)
			{
				if (leftMouseMode == 1)
				{	
					if (align == Alignment.Horizontal)
						manager.ScopeManager.OverlayManager.MoveOverlay(olw, e.X, ModifierKeys);
					else
						manager.ScopeManager.OverlayManager.MoveOverlay(olw, e.Y, ModifierKeys);
				}
				else if (leftMouseMode == 2)
				{
					Point pStart;
					Point pMouseMove;
					// Shift stretches the band across the whole value direction. Example:
					// horizontal, press at (40, 70), move to (120, 90), Height 300: the band spans
					// (40, 0) to (120, 300).
					if (ModifierKeys == Keys.Shift)
					{
						if (align == Alignment.Horizontal)
						{
							pStart = new Point(pMouseDown.X,0);
							pMouseMove = new Point(e.X, Height);
						}
						else
						{
							pStart = new Point(0, pMouseDown.Y);
							pMouseMove = new Point(Width, e.Y);
						}
					}
					else
					{
						pStart = pMouseDown;
						pMouseMove = e.Location;
					}

					
					// Ordering the corners keeps width and height positive whichever way the mouse
					// moves; the result is then clipped to the client area.
					Rectangle rcRubberBand = Rectangle.Empty;
					if (pStart.X < pMouseMove.X)
					{
						rcRubberBand.X = pStart.X;
						rcRubberBand.Width = pMouseMove.X - pStart.X;
					}
					else
					{
						rcRubberBand.X = pMouseMove.X;
						rcRubberBand.Width = pStart.X - pMouseMove.X;
					}
					if (pStart.Y < pMouseMove.Y)
					{
						rcRubberBand.Y = pStart.Y;
						rcRubberBand.Height = pMouseMove.Y - pStart.Y;
					}
					else
					{
						rcRubberBand.Y = pMouseMove.Y;
						rcRubberBand.Height = pStart.Y - pMouseMove.Y;
					}
					rcRubberBand.Intersect(ClientRectangle);

					// Moves of 10 pixels or less draw nothing, but once the band exists it follows
					// the mouse even if it shrinks again.
					if (rcRubberBand.Width > 10 || rcRubberBand.Height > 10 || zoomRubberBand != null)
					{
						if (zoomRubberBand == null)
						{
							zoomRubberBand 
								= manager.ScopeManager.OverlayManager.CreateRubberBand(ClientRectangle, pMouseDown, manager.Res.ChartColor);
							trigEnableBeforeZoomRect 
								= manager.ScopeManager.OnRectZoomDrawn();
						}
						zoomRubberBand.MoveTo(rcRubberBand);
					}
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				// Without a button pressed only the cursor changes, to the overlay's cursor or
				// back to the cross.
				OverlayWindow olw = manager.ScopeManager.OverlayManager.InMovableOverlay(e.Location);
				if (olw != null)
					Cursor = manager.ScopeManager.OverlayManager.GetCursor(olw);
				else if (Cursor != QualeliaCursors.BlackCross)
					Cursor = QualeliaCursors.BlackCross;
			}

		}

		/// <summary>
		/// Overriding OnMouseUp.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!manager.ScopeManager.View.AllowInteraction)
				return;
			if (e.Button == MouseButtons.Left)
			{
				// A zoom press that never grew a rubber band is released without zooming.
				if (leftMouseMode == 1)
					manager.ScopeManager.OverlayManager.OnMouseUp();
				else if (leftMouseMode == 2 && zoomRubberBand != null)
				{
					zoomRubberBand.Dispose();
					zoomRubberBand = null;

					Point pMouseUp;

					//Exportiere Zoom in andere Richtung bei Shift
					if (ModifierKeys == Keys.Shift)
					{
						// Shift widens the rectangle as during the drag, here by rewriting
						// pMouseDown.
						if (align == Alignment.Horizontal)
						{
							pMouseDown = new Point(pMouseDown.X, 0);
							pMouseUp = new Point(e.X, Height); 
						}
						else
						{
							pMouseDown = new Point(0, pMouseDown.Y);
							pMouseUp = new Point(Width, e.Y);
						}
					}
					else
					{
						pMouseUp = e.Location;
					}

					//Dies ist ernsthaft ziemliches krankes design.
					//Achsen sollten nie einander Vorschreiben, wie sie zu zoomen haben
					System.Collections.Generic.List<AxisValue> values = manager.ValueAxes;
					AxisBase a = manager.ScopeManager.BaseAxis;
					// The base axis zooms along its own direction and each value axis along the
					// other coordinate, so with Shift the value axes get the full control extent.
					if (align == Alignment.Horizontal)
					{
						a.Zoom(pMouseDown.X, pMouseUp.X);
						foreach (AxisValue av in values)
							av.Zoom(pMouseDown.Y, pMouseUp.Y);
					}
					else
					{
						a.Zoom(pMouseDown.Y, pMouseUp.Y);
						foreach (AxisValue av in values)
							av.Zoom(pMouseDown.X, pMouseUp.X);
					}
					
					Graphics g = a.Control.CreateGraphics();
					// A new layout width on any axis means the whole scope must be laid out again
					// and fully invalidated; otherwise repainting the axes and the chart is
					// enough.
					bool parentSizeInvalid = a.Layout.DoLayout(g, a.CurrentScale) != a.Control.LocalWidth;
					g.Dispose();

					foreach (AxisValue av in values)
					{
						g = av.Control.CreateGraphics();
						parentSizeInvalid = parentSizeInvalid || av.Layout.DoLayout(g, av.CurrentScale) != av.Control.LocalWidth;
						g.Dispose();
					}

					// Paint data is recomputed before either repaint, so Paint draws the zoomed
					// points.
					manager.ScopeManager.CalcCurvePaintData(null, false);
					if (parentSizeInvalid)
					{
						manager.ScopeManager.DoLayout();
						manager.ScopeManager.Invalidate(true);
					}
					else
					{
						a.Control.Invalidate();
						foreach (AxisValue av in values)
							av.Control.Invalidate();
						Invalidate();
					}

					manager.ScopeManager.OnRectZoom();
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
                if (menu == null)
                    menu = new ContextMenuStrip();
                // Items are rebuilt on each right click, so the menu holds a single entry.
                menu.Items.Clear();
				ToolStripMenuItem item = new ToolStripMenuItem(
					Properties.Resources.Properties + "...",
					Properties.Resources.properties_small,
					new EventHandler(manager.ScopeManager.View.OnShowProperties));
				// The Tag carries the trigger when the click is inside the trigger overlay,
				// otherwise null.
				item.Tag = manager.ScopeManager.OverlayManager.InTriggerOverlay(e.Location) ?
					manager.ScopeManager.Trigger : null;
				item.Enabled = !manager.ScopeManager.View.Locked;
                menu.Items.Add(item);
                menu.Show(PointToScreen(e.Location));
			}
		}

		/// <summary>
		/// Overriding OnResize.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Curve points and overlays are recomputed for the new client area.
			manager.ScopeManager.CalcCurvePaintData(null, false);
			manager.ScopeManager.OverlayManager.UpdateOverlays();
		}

		#region control methods
		/// <summary>
		/// Clears the buffer.
		/// </summary>
		public void Clear()
		{
			// With points cleared, Paint and PaintPlus on each curve return early until paint data
			// is calculated again.
			foreach (Curve c in manager.Curves)
				c.ClearPaintData();
			Invalidate();
		}
		#endregion
	}
}
