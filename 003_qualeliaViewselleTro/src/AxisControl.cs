/*
 * Axis strip of a scope view: it paints the axis through its layout, shows zoom buttons while the
 * pointer is over the button area, pans the axis scale on left-drag, and offers a right-click
 * menu. Mouse down decides between a button press (ZoomDown, which sets the pressed flags and
 * zooming) and a pan (panning, pixFrom, panGfx). Mouse move then either pans incrementally or
 * toggles button visibility, and mouse up either runs the button action (ZoomUp) or finishes the
 * pan. Every scale change ends by re-measuring the axis thickness with DoLayout; if it differs
 * from LocalWidth, the whole scope is laid out and repainted. The zoom timer and the mouse wheel
 * both reach the scale through HandleMouseWheel and CenterZoom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.View.Utility;
using qualelia.Utility;
using qualelia.View.selleTro.Properties;

namespace qualelia.View.selleTro
{
    [ToolboxItem(false)]
    class AxisControl : CustomPrintControlChild, IMouseWheelHandler
    {
        /// <summary>
        /// Image lists shared by every instance. The static constructor rebuilds each one from a
        /// resource strip of four equal frames.
        /// </summary>
        static ImageList zoom_ar_hor = new ImageList();
        static ImageList zoom_ar_ver;
        static ImageList zoom_x2_ver;
        static ImageList zoom_x2_hor;
        static ImageList zoom_center;

        static AxisControl()
        {
            zoom_ar_hor = new ImageList();
            zoom_ar_ver = new ImageList();
            zoom_x2_hor = new ImageList();
            zoom_x2_ver = new ImageList();
            zoom_center = new ImageList();

            zoom_ar_hor.Tag = Resources.zoom_ar_hor;
            zoom_ar_ver.Tag = Resources.zoom_ar_ver;
            zoom_x2_hor.Tag = Resources.zoom_x2_hor;
            zoom_x2_ver.Tag = Resources.zoom_x2_ver;
            zoom_center.Tag = Resources.zoom_center;

            // Each resource image is a horizontal strip of four frames, so one frame is a quarter
            // of the strip's width; a 64x16 strip gives 16x16 frames. Tag only carries the image
            // into this loop and is cleared afterwards.
            foreach (ImageList il in new ImageList[] { zoom_ar_hor, zoom_ar_ver, zoom_x2_ver, zoom_x2_hor, zoom_center })
            {
                il.ColorDepth = ColorDepth.Depth32Bit;
                Image i = (Image)il.Tag;
                il.Tag = null;
                // ImageSize has to be set before AddStrip, because AddStrip cuts the strip into
                // pieces of that width.
                il.ImageSize = new Size(i.Width / 4, i.Height);
                il.Images.AddStrip(i);
            }
        }

        /// <summary>
        /// Double-buffered user painting avoids flicker while panning repaints on every move. The
        /// timer drives repeated zooming while a zoom-in or zoom-out button is held.
        /// </summary>
        public AxisControl(Axis parentAxis) : base(parentAxis.ScopeManager)
        {
            AllowDrop = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.parentAxis = parentAxis;
            zoomTimer = new Timer();
            // Each tick applies one 0.9 or 1/0.9 zoom step, so holding a button gives about 13
            // steps per second.
            zoomTimer.Interval = 75;
            zoomTimer.Tick += new EventHandler(zoomTimer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu is created lazily on the first right-click and reused, so it is
            // disposed only here.
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pixel at the minimum of the axis,
        /// i.e. left or bottom. PixelMax is the other pixel.
        /// </summary>
        public int PixelMin
        {
            // In a vertical axis that is not flipped, the minimum lies at the bottom. For a
            // 200-pixel-wide horizontal axis that is not flipped, PixelMin is 0 and PixelMax is
            // 199; flipping swaps them.
            get
            {
                if (parentAxis.Layout.Align == Alignment.Horizontal)
                {
                    if (!parentAxis.Layout.Flipped)
                        return ClientRectangle.Left;
                    else
                        return ClientRectangle.Right - 1;
                }
                else
                {
                    if (!parentAxis.Layout.Flipped)
                        return ClientRectangle.Bottom - 1;
                    else
                        return ClientRectangle.Top;
                }
            }
        }

        public int PixelMax
        {
            get
            {
                if (parentAxis.Layout.Align == Alignment.Horizontal)
                {
                    if (!parentAxis.Layout.Flipped)
                        return ClientRectangle.Right - 1;
                    else
                        return ClientRectangle.Left;
                }
                else
                {
                    if (!parentAxis.Layout.Flipped)
                        return ClientRectangle.Top;
                    else
                        return ClientRectangle.Bottom - 1;
                }
            }
        }

        /// <summary>
        /// The absolute value keeps the range independent of flipping: 199 in both cases for a
        /// 200-pixel axis.
        /// </summary>
        public int PixelRange { get { return Math.Abs(PixelMax - PixelMin); } }

        /// <summary>
        /// width in pixels of control depending on orientation
        /// </summary>
        public int LocalWidth
        {
            // Returns the thickness across the axis, not its length. It is compared with the value
            // returned by Layout.DoLayout to detect whether the axis needs a different size.
            get
            {
                if (parentAxis.Layout.Align == Alignment.Horizontal)
                    return ClientRectangle.Height;
                else
                    return ClientRectangle.Width;
            }
        }

        // Zoom
        Rectangle rZoom, rAuto, rDiv2, rMul2, rZoomIn, rZoomOut;
        /// <summary>
        /// bZoom is true while the pointer is over rZoom, which shows the buttons. The other flags
        /// record which button was pressed at mouse down and select the pressed frame when
        /// painting.
        /// </summary>
        bool bZoom, bZoomIn, bZoomOut, bDiv2, bMul2, bAuto;
        /// <summary>
        /// Set when the re-measured axis thickness differs from LocalWidth. During a pan, the full
        /// scope layout is deferred until mouse up.
        /// </summary>
        bool fullLayoutRequired = false;

        /// <summary>
        /// Created when a left press starts a pan and used to measure layout on each move; mouse up
        /// disposes it at the end of a pan.
        /// </summary>
        private Graphics panGfx = null;
        private bool panning = false;
        private bool zooming = false;
        /// <summary>
        /// Pointer positions along the axis direction: X for horizontal axes, Y for vertical ones.
        /// </summary>
        private int pixFrom;
        private int pixTo;
        public bool IsPanning { get { return panning; } }

        Axis parentAxis;
        private Timer zoomTimer;
        ImageList lZoom, lX2;
        ContextMenuStrip menu;

        /// <summary>
        /// The axis itself is always painted; the buttons are drawn on top only while bZoom is set.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;

            parentAxis.Layout.Paint(gfx, ClientRectangle);

            if (bZoom)
            {
                lZoom = (parentAxis.Layout.Align == Alignment.Horizontal) ? zoom_ar_hor : zoom_ar_ver;
                lX2 = (parentAxis.Layout.Align == Alignment.Horizontal) ? zoom_x2_hor : zoom_x2_ver;
                // zoom_center holds horizontal frames at indices 0 and 1 and vertical frames at 2
                // and 3. In every list, the second frame of a pair is the pressed look.
                int i = (parentAxis.Layout.Align == Alignment.Horizontal) ? 0 : 2;

                // In the x2 lists, frames 0/1 belong to the halving button and frames 2/3 to the
                // doubling button. In the arrow lists, 0/1 are zoom-out and 2/3 are zoom-in.
                gfx.DrawImageUnscaled(lX2.Images[bDiv2 ? 1 : 0], rDiv2.Location);
                gfx.DrawImageUnscaled(lZoom.Images[bZoomOut ? 1 : 0], rZoomOut.Location);
                gfx.DrawImageUnscaled(lZoom.Images[bZoomIn ? 3 : 2], rZoomIn.Location);
                gfx.DrawImageUnscaled(lX2.Images[bMul2 ? 3 : 2], rMul2.Location);
                // The auto button appears only for auto-scaleable axes; ZoomDown ignores its
                // rectangle in the same case.
                if (parentAxis.IsAutoScaleable())
                    gfx.DrawImageUnscaled(zoom_center.Images[bAuto ? (i + 1) : i], rAuto.Location);
            }
        }

        /// <summary>
        /// Button rectangles are recomputed on each resize so that OnPaint and the hit tests share
        /// the same geometry.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (parentAxis.Layout.Align == Alignment.Horizontal)
            {
                // Total row width is two arrow frames, two x2 frames and one centre frame plus
                // four 1-pixel gaps. With 16-pixel frames, x = 84, and the row starts at Width -
                // 86, leaving a 2-pixel right margin.
                int x = 2 * zoom_ar_hor.ImageSize.Width + 2 * zoom_x2_hor.ImageSize.Width + zoom_center.ImageSize.Width + 4;
                rZoom = new Rectangle(Width - (x + 2), (Height - zoom_ar_hor.ImageSize.Height) / 2, x, zoom_ar_hor.ImageSize.Height);

                rDiv2 = new Rectangle(rZoom.X, rZoom.Y, zoom_x2_hor.ImageSize.Width, zoom_x2_hor.ImageSize.Height);
                rZoomOut = new Rectangle(rDiv2.Right + 1, rZoom.Y, zoom_ar_hor.ImageSize.Width, zoom_ar_hor.ImageSize.Height);
                // The centre button may be smaller than the others, so it is centred vertically
                // inside the row.
                rAuto = new Rectangle(rZoomOut.Right + 1, rZoom.Y + (rZoom.Height - zoom_center.ImageSize.Height) / 2, zoom_center.ImageSize.Width, zoom_center.ImageSize.Height);
                rZoomIn = new Rectangle(rAuto.Right + 1, rZoom.Y, rZoomOut.Width, rZoomOut.Height);
                rMul2 = new Rectangle(rZoomIn.Right + 1, rZoom.Y, rDiv2.Width, rDiv2.Height);

                // The button rectangles stay as placed. The hover area rZoom is stretched to the
                // full strip height so that the buttons appear anywhere across the axis thickness.
                rZoom.Y = 0;
                rZoom.Height = Height;
            }
            else
            {
                // A vertical axis stacks the buttons 2 pixels below the top in reverse order
                // (doubling and zoom-in first), using frame heights and four 1-pixel gaps.
                int x = 2 * zoom_ar_ver.ImageSize.Height + 2 * zoom_x2_ver.ImageSize.Height + zoom_center.ImageSize.Height + 4;
                rZoom = new Rectangle((Width - zoom_ar_ver.ImageSize.Width) / 2, 2, zoom_ar_ver.ImageSize.Width, x);

                rMul2 = new Rectangle(rZoom.X, rZoom.Y, zoom_x2_ver.ImageSize.Width, zoom_x2_ver.ImageSize.Height);
                rZoomIn = new Rectangle(rZoom.X, rMul2.Bottom + 1, zoom_ar_ver.ImageSize.Width, zoom_ar_ver.ImageSize.Height);
                rAuto = new Rectangle(rZoom.X + (rZoom.Width - zoom_center.ImageSize.Width) / 2, rZoomIn.Bottom + 1, zoom_center.ImageSize.Width, zoom_center.ImageSize.Height);
                rZoomOut = new Rectangle(rZoom.X, rAuto.Bottom + 1, rZoomIn.Width, rZoomIn.Height);
                rDiv2 = new Rectangle(rZoom.X, rZoomOut.Bottom + 1, rMul2.Width, rMul2.Height);

                // The hover area is widened to the full strip width, mirroring the horizontal
                // case.
                rZoom.X = 0;
                rZoom.Width = Width;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Returns false when no button is hit; the caller then starts a pan instead. Only zoom-in
        /// and zoom-out repeat, so only they start the timer.
        /// </summary>
        bool ZoomDown(Point location)
        {
            bZoomOut = rZoomOut.Contains(location);
            bZoomIn = rZoomIn.Contains(location);
            bDiv2 = rDiv2.Contains(location);
            bMul2 = rMul2.Contains(location);
            bAuto = parentAxis.IsAutoScaleable() && rAuto.Contains(location);
            if (bZoomIn || bZoomOut)
                zoomTimer.Start();
            return (bZoomOut || bZoomIn || bDiv2 || bMul2 || bAuto);
        }

        /// <summary>
        /// Timer ticks have already applied zoom-in and zoom-out, so here they only stop. A timer
        /// fires first after its interval, so a press shorter than 75 ms produces no step. Auto,
        /// halving and doubling act only if the release is still inside the pressed button; moving
        /// off cancels them.
        /// </summary>
        void ZoomUp(Point location)
        {
            zooming = false;

            if (bZoomIn || bZoomOut)
                zoomTimer.Stop();
            if (parentAxis.AllowMouseEvents)
            {
                if (bAuto && rAuto.Contains(location))
                    OnAutoScale(this, new EventArgs());
                else if (bMul2 && rMul2.Contains(location))
                    CenterZoom(0.5f);
                else if (bDiv2 && rDiv2.Contains(location))
                    CenterZoom(2.0f);
            }
            // Clearing the flags makes the next paint use the unpressed frames.
            bZoomOut = bZoomIn = bDiv2 = bMul2 = bAuto = false;
            this.Invalidate();
        }

        /// <summary>
        /// Zoom-in maps to a negative wheel delta and therefore the 0.9 factor; zoom-out maps to
        /// 1/0.9.
        /// </summary>
        private void zoomTimer_Tick(object sender, EventArgs e)
        {
            if (parentAxis.AllowMouseEvents)
            {
                if (bZoomIn)
                    this.HandleMouseWheel(-1);
                else if (bZoomOut)
                    this.HandleMouseWheel(1);
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // The scope manager records the dragged data on enter. The drop handler then adds the
            // curve to this axis.
            parentAxis.ScopeManager.SetDragStrings(drgevent);
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            parentAxis.ScopeManager.DropCurve(parentAxis);
            base.OnDragDrop(drgevent);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Wheel input is routed by the scope manager to the control last registered. On leave,
            // the handler is cleared only if it is still this control, so a control that already
            // took over is kept.
            parentAxis.ScopeManager.MouseWheelHandler = this;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (parentAxis.ScopeManager.MouseWheelHandler == this)
                parentAxis.ScopeManager.MouseWheelHandler = null;
            // Leaving hides the buttons, with a repaint only if they were showing.
            if (bZoom)
            {
                bZoom = false;
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken first so that later keyboard and wheel input is directed to this
            // control.
            if (!Focused)
                Focus();
            if (parentAxis.ScopeManager.View.AllowInteraction)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (bZoom && ZoomDown(e.Location))
                    {
                        zooming = true;
                        Invalidate();
                    }
                    else
                    {
                        // panGfx is created even when the axis refuses mouse events. Cursor change
                        // and interaction mode apply only to a real pan.
                        panning = parentAxis.AllowMouseEvents;
                        panGfx = CreateGraphics();
                        if (panning)
                        {
                            if (parentAxis.Layout.Align == Alignment.Horizontal)
                            {
                                Cursor = QualeliaCursors.DragAxisHorz;
                                pixFrom = e.X;
                            }
                            else
                            {
                                Cursor = QualeliaCursors.DragAxisVert;
                                pixFrom = e.Y;
                            }
                            // Interaction mode stays active for the whole drag and is left in
                            // OnMouseUp.
                            parentAxis.ScopeManager.OverlayManager.EnterInteractionMode(parentAxis);
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (panning)
            {
                if (parentAxis.Layout.Align == Alignment.Horizontal)
                    pixTo = e.X;
                else
                    pixTo = e.Y;
                // Pan returns whether the scale changed; layout, repaint and marker updates run
                // only then. Base axes update base markers and the overview memory, while value
                // axes update only value markers.
                if (parentAxis.CurrentScale.Pan(pixFrom, pixTo))
                {
                    fullLayoutRequired = (parentAxis.Layout.DoLayout(panGfx, parentAxis.CurrentScale) != LocalWidth);
                    Invalidate();
                    if (parentAxis is AxisBase)
                    {
                        parentAxis.ScopeManager.View.SignalGrid.UpdateBaseMarkerValues();
                        parentAxis.ScopeManager.View.Overview.CalcMem(true);
                    }
                    else
                        parentAxis.ScopeManager.View.SignalGrid.UpdateValueMarkerValues();
                }
                // The start is moved to the current point so that each move pans only by its own
                // delta: 100→104 pans 4 pixels, and the next move starts from 104.
                pixFrom = pixTo;
            }
            else
            {
                // bZoom is toggled only when the hover state changes, which avoids a repaint on
                // every move. It stays fixed while a button is held, so the buttons do not vanish
                // mid-press.
                if ((!zooming) && (rZoom.Contains(e.Location) != bZoom))
                {
                    bZoom = !bZoom;
                    Invalidate();
                }
                if (parentAxis.ScopeManager.View.AllowInteraction)
                {
                    if (Cursor != QualeliaCursors.Axis)
                        Cursor = QualeliaCursors.Axis;

                }
                else
                {
                    if (Cursor != Cursors.Arrow)
                        Cursor = Cursors.Arrow;
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (zooming)
                    ZoomUp(e.Location);
                else if (panning)
                {
                    // The pan is finished in order: full layout (if the thickness changed), then
                    // curve data recalculation, then overlay release, then a repaint of either the
                    // whole scope or just the chart.
                    if (fullLayoutRequired)
                        parentAxis.ScopeManager.DoLayout();
                    parentAxis.ScopeManager.CalcCurvePaintData(parentAxis, false);
                    parentAxis.ScopeManager.OverlayManager.LeaveInteractionMode();
                    if (fullLayoutRequired)
                        parentAxis.ScopeManager.Invalidate(true);
                    else
                        parentAxis.ScopeManager.Chart.Invalidate();
                    panning = false;
                    panGfx.Dispose();
                    Cursor = (parentAxis.ScopeManager.View.AllowInteraction ? QualeliaCursors.Axis : Cursors.Arrow);

                    fullLayoutRequired = false;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // The menu is rebuilt on each right-click so that item states reflect the current
                // axis and view.
                if (menu == null)
                    menu = new ContextMenuStrip();
                menu.Items.Clear();

                if (parentAxis is AxisBase)
                {
                    AxisBase axis = parentAxis as AxisBase;

                    // The XY item is checked when the base axis is in Value mode. Switching into
                    // Value mode is allowed only when a channel id is set, and neither direction
                    // is allowed while the view is locked.
                    var miMode = new ToolStripMenuItem(Resources.XYMode, null, OnBaseAxisChange);
                    miMode.CheckState = (axis.Mode == AxisBaseMode.Value) ? CheckState.Checked : CheckState.Unchecked;
                    if (!miMode.Checked)
                        miMode.Enabled = !String.IsNullOrEmpty(axis.Settings.channelId);
                    miMode.Enabled = miMode.Enabled && !axis.ScopeManager.View.Locked;
                    menu.Items.Add(miMode);

                    menu.Items.Add(new ToolStripSeparator());
                }

                var item1 = new ToolStripMenuItem(Resources.AutoScale, Resources.autoscale_small, OnAutoScale);
                item1.Enabled = parentAxis.ScopeManager.View.AllowInteraction && parentAxis.IsAutoScaleable() && parentAxis.AllowMouseEvents;
                menu.Items.Add(item1);

                var item2 = new ToolStripMenuItem(Resources.RemoveAxis, Resources.remove_small, OnRemoveAxis);
                item2.Enabled = parentAxis.ScopeManager.AllowChangeSignals;
                menu.Items.Add(item2);

                menu.Items.Add(new ToolStripSeparator());

                // The Tag tells the shared properties handler which axis to edit.
                var item3 = new ToolStripMenuItem(Resources.Properties + "...", Resources.properties_small, parentAxis.ScopeManager.View.OnShowProperties);
                item3.Enabled = !parentAxis.ScopeManager.View.Locked;
                
                item3.Tag = parentAxis;
                menu.Items.Add(item3);
                menu.Show(PointToScreen(e.Location));

            }
            else if (e.Button == MouseButtons.Middle)
            {
                // A middle click auto-scales value axes, and base axes only in Value mode.
                if (parentAxis is AxisValue)
                {
                    if (parentAxis.AllowMouseEvents)
                        OnAutoScale(this, new EventArgs());
                }
                else if ((parentAxis is AxisBase) && ((parentAxis as AxisBase).Mode == AxisBaseMode.Value))
                {
                    if ((parentAxis as AxisBase).AllowMouseEvents)
                        OnAutoScale(this, new EventArgs());
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A value axis removes only itself. Any other axis clears the axis-curve manager
        /// completely.
        /// </summary>
        void OnRemoveAxis(object sender, EventArgs e)
        {
            AxisValue av = parentAxis as AxisValue;
            if (av != null)
                parentAxis.ScopeManager.AxisCurveManager.Remove(av);
            else
                parentAxis.ScopeManager.AxisCurveManager.Clear();
        }

        /// <summary>
        /// AutoScale returns whether the scale changed, so nothing is recomputed or repainted when
        /// it did not. After recalculation, the thickness is re-measured to choose between a full
        /// scope layout and a local repaint.
        /// </summary>
        public void OnAutoScale(Object sender, EventArgs e)
        {
            if (parentAxis is AxisValue)
            {
                AxisValue axisValue = parentAxis as AxisValue;
                if (axisValue.AutoScale())
                {
                    parentAxis.ScopeManager.OverlayManager.EnterInteractionMode(axisValue);
                    axisValue.ScopeManager.CalcCurvePaintData(axisValue, false);
                    parentAxis.ScopeManager.OverlayManager.LeaveInteractionMode();

                    using (Graphics gfx = CreateGraphics())
                    {
                        if (LocalWidth != axisValue.Layout.DoLayout(gfx, axisValue.CurrentScale))
                        {
                            axisValue.ScopeManager.DoLayout();
                            axisValue.ScopeManager.Invalidate(true);
                        }
                        else
                        {
                            this.Invalidate();
                            axisValue.ScopeManager.Chart.Invalidate();
                        }
                    }
                    parentAxis.ScopeManager.View.SignalGrid.UpdateValueMarkerValues();
                }
            }
            else if ((parentAxis is AxisBase) && ((parentAxis as AxisBase).AutoScale()))
            {
                AxisBase axisBase = parentAxis as AxisBase;
                axisBase.ScopeManager.CalcCurvePaintData(null, false);

                using (Graphics gfx = CreateGraphics())
                {
                    if (LocalWidth != axisBase.Layout.DoLayout(gfx, axisBase.CurrentScale))
                    {
                        axisBase.ScopeManager.DoLayout();
                        axisBase.ScopeManager.Invalidate(true);
                    }
                    else
                    {
                        this.Invalidate();
                        axisBase.ScopeManager.Chart.Invalidate();
                    }
                }
                parentAxis.ScopeManager.View.SignalGrid.UpdateBaseMarkerValues();
            }
        }

        /// <summary>
        /// Toggles the base axis between Value and Time mode. The change goes through a cloned
        /// settings object and an action list that the scope manager applies, so current settings
        /// are not altered directly.
        /// </summary>
        private void OnBaseAxisChange(object sender, EventArgs e)
        {
            ScopeSettingsActions actions = new ScopeSettingsActions();
            AxisBase baseAxis = parentAxis.ScopeManager.BaseAxis;
            AxisBaseSettings newSettings = baseAxis.Settings.Clone();
            newSettings.baseMode = newSettings.baseMode == AxisBaseMode.Value ? AxisBaseMode.Time : AxisBaseMode.Value;
            baseAxis.ApplySettings(newSettings, actions);
            baseAxis.ScopeManager.ApplyActions(actions);
        }

        /// <summary>
        /// Nothing happens if mouse events are disabled or Zoom reports no change. Otherwise the
        /// order matches the end of a pan: layout, curve data, markers, then repaint.
        /// </summary>
        void CenterZoom(float factor)
        {
            if (parentAxis.AllowMouseEvents && parentAxis.CurrentScale.Zoom(0.5, factor))
            {
                using (Graphics gfx = CreateGraphics())
                {
                    fullLayoutRequired = (parentAxis.Layout.DoLayout(gfx, parentAxis.CurrentScale) != LocalWidth);
                }

                if (fullLayoutRequired)
                    parentAxis.ScopeManager.DoLayout();
                parentAxis.ScopeManager.OverlayManager.EnterInteractionMode(parentAxis);
                parentAxis.ScopeManager.CalcCurvePaintData(parentAxis, false);
                parentAxis.ScopeManager.OverlayManager.LeaveInteractionMode();

                if (parentAxis is AxisBase)
                {
                    parentAxis.ScopeManager.View.SignalGrid.UpdateBaseMarkerValues();
                    parentAxis.ScopeManager.OverlayManager.UpdateMarkerBaseText();
                    parentAxis.ScopeManager.View.Overview.CalcMem(true);
                }
                else
                    parentAxis.ScopeManager.View.SignalGrid.UpdateValueMarkerValues();

                if (fullLayoutRequired)
                    parentAxis.ScopeManager.Invalidate(true);
                else
                {
                    this.Invalidate();
                    parentAxis.ScopeManager.Chart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Only the sign matters: a negative delta gives 0.9, and zero or positive gives 1/0.9 ≈
        /// 1.111. One step each way multiplies to 1, so an in step and an out step cancel.
        /// </summary>
        public void HandleMouseWheel(int delta)
        {
            CenterZoom(delta < 0 ? 0.9f : 1f / 0.9f);
        }
    }
}
