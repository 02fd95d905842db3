using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// The strip that shows one axis beside the chart. Horizontal axes run left to right, vertical
    /// ones bottom to top; a flipped axis runs the other way. Dragging pans the axis, the wheel
    /// zooms it and the right button opens the axis menu.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public abstract class AxisControl : CustomPrintControlChild, IMouseWheelHandler
    {
        bool panning, panLayReq;
        int pixFrom;
        Graphics panGfx;
        ContextMenuStrip menu;

        protected AxisControl(CustomPrintControlBase printParent) : base(printParent)
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        internal abstract Axis Parent { get; }
        internal abstract void PopulateMenu(ContextMenuStrip menu);
        internal abstract bool AutoScale(Graphics gfx, ref bool fullLayReq);
        internal abstract bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq);
        internal abstract bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq);
        internal abstract bool Zoom(float fctZoom, Graphics gfx, ref bool layReq);

        bool Horizontal => Parent.Layout.Align == Alignment.Horizontal;

        public int PixelMin => Horizontal ? (Parent.Layout.Flipped ? Width - 1 : 0) : (Parent.Layout.Flipped ? 0 : Height - 1);

        public int PixelMax => Horizontal ? (Parent.Layout.Flipped ? 0 : Width - 1) : (Parent.Layout.Flipped ? Height - 1 : 0);

        public int PixelRange => Math.Abs(PixelMax - PixelMin);

        /// <summary>The pixel of value 0 on the current scale.</summary>
        public int PixelZero => Parent.CurrentScale.TransformToPixel(0.0);

        int Direction => PixelMax >= PixelMin ? 1 : -1;

        /// <summary>The pixel offset pixels beyond the minimum end (outside the control for a positive offset).</summary>
        public int PixelPastMin(int offset) => PixelMin - offset * Direction;

        public int PixelPastMax(int offset) => PixelMax + offset * Direction;

        /// <summary>The pixel offset pixels beyond zero, in the direction of the minimum.</summary>
        public int PixelPastZero(int offset) => PixelZero - offset * Direction;

        /// <summary>Thickness across the axis (height of a horizontal axis, width of a vertical one).</summary>
        public int LocalWidth => Horizontal ? ClientRectangle.Height : ClientRectangle.Width;

        public int SetLocaLWidth(int value)
        {
            if (Horizontal) Height = value; else Width = value;
            return value;
        }

        public bool IsPanning() => panning;

        public void HandleMouseWheel(int delta)
        {
            if (!Parent.AllowMouseEvents())
                return;
            bool layReq = false;
            using (Graphics gfx = CreateGraphics())
                if (Zoom(delta > 0 ? 0.9f : 1.1111112f, gfx, ref layReq))
                    OnScaleChange(gfx, layReq);
        }

        protected void DoAutoScale()
        {
            bool layReq = false;
            using (Graphics gfx = CreateGraphics())
                if (AutoScale(gfx, ref layReq))
                    OnScaleChange(gfx, layReq);
        }

        void OnScaleChange(Graphics gfx, bool layReq)
        {
            if (layReq)
            {
                Alignment other = Horizontal ? Alignment.Vertical : Alignment.Horizontal;
                Parent.Manager.DoLayout(gfx, other, new HashSet<IGraphManager>());
                Parent.Manager.CalcPaintData(null, false);
                Parent.Manager.Invalidate(other);
            }
            else
            {
                Parent.Manager.CalcPaintData(Parent, false);
                Parent.Manager.InvalidateChart();
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) => Parent.Layout.Paint(e.Graphics, ClientRectangle);

        protected override void OnMouseEnter(EventArgs e)
        {
            Parent.Manager.SetMouseWheelHandler(this);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (Parent.Manager.GetMouseWheelHandler() == this)
                Parent.Manager.SetMouseWheelHandler(null);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Parent.AllowMouseEvents())
            {
                panning = true;
                panLayReq = false;
                panGfx = CreateGraphics();
                pixFrom = Horizontal ? e.X : e.Y;
                Cursor = Horizontal ? Cursors.SizeWE : Cursors.SizeNS;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (panning)
            {
                int pixTo = Horizontal ? e.X : e.Y;
                bool layReq = false;
                if (Pan(pixFrom, pixTo, panGfx, ref layReq))
                {
                    panLayReq |= layReq;
                    Parent.Manager.CalcPaintData(Parent, false);
                    Parent.Manager.InvalidateChart();
                    Invalidate();
                }
                pixFrom = pixTo;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (panning && e.Button == MouseButtons.Left)
            {
                panning = false;
                Cursor = Cursors.Default;
                if (panLayReq)
                    OnScaleChange(panGfx, true);
                panGfx.Dispose();
                panGfx = null;
            }
            else if (e.Button == MouseButtons.Right)
            {
                menu?.Dispose();
                menu = new ContextMenuStrip();
                PopulateMenu(menu);
                if (menu.Items.Count > 0)
                    menu.Show(this, e.Location);
            }
            base.OnMouseUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                menu?.Dispose();
                panGfx?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
