using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Base of the small meter views: the user moves the control inside its parent by dragging it
    /// and resizes it at its edges; close and minimize buttons drawn by the derived class raise
    /// Close and Minimize.
    /// </summary>
    public class FloatableControl : Control
    {
        /// <summary>Width of the edge band in which the mouse resizes the control.</summary>
        private const int ResizeBorder = 4;

        private bool floating;
        private AnchorStyles resizeAnchor;
        private Control moveTarget;
        private Point dragStart;
        private Rectangle dragBounds;

        public event EventHandler Close;
        public event EventHandler Minimize;

        protected virtual bool Floating
        {
            get { return floating; }
            set { floating = value; }
        }

        protected virtual void OnClose(EventArgs e)
        {
            Close?.Invoke(this, e);
        }

        protected virtual void OnMinimize(EventArgs e)
        {
            Minimize?.Invoke(this, e);
        }

        /// <summary>The edges of the control that the point (client coordinates) lies on; None inside.</summary>
        protected static AnchorStyles GetResizeAnchor(Control control, Point p)
        {
            AnchorStyles anchor = AnchorStyles.None;
            Rectangle r = control.ClientRectangle;
            if (!r.Contains(p))
                return anchor;
            if (p.X < r.Left + ResizeBorder) anchor |= AnchorStyles.Left;
            else if (p.X >= r.Right - ResizeBorder) anchor |= AnchorStyles.Right;
            if (p.Y < r.Top + ResizeBorder) anchor |= AnchorStyles.Top;
            else if (p.Y >= r.Bottom - ResizeBorder) anchor |= AnchorStyles.Bottom;
            return anchor;
        }

        /// <summary>The sizing cursor for the edges; Cursors.Default for None.</summary>
        protected static Cursor GetResizeCursor(AnchorStyles anchor)
        {
            bool h = (anchor & (AnchorStyles.Left | AnchorStyles.Right)) != 0;
            bool v = (anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) != 0;
            if (h && v)
            {
                bool nwse = (anchor & AnchorStyles.Left) != 0 == ((anchor & AnchorStyles.Top) != 0);
                return nwse ? Cursors.SizeNWSE : Cursors.SizeNESW;
            }
            if (h) return Cursors.SizeWE;
            if (v) return Cursors.SizeNS;
            return Cursors.Default;
        }

        protected void StartResize(Point p, AnchorStyles anchor)
        {
            resizeAnchor = anchor;
            dragStart = PointToScreen(p);
            dragBounds = Bounds;
        }

        /// <summary>Moves the grabbed edges with the mouse; the size never drops below MinimumSize or the two edge bands.</summary>
        protected void DoResize(Point p)
        {
            if (resizeAnchor == AnchorStyles.None)
                return;
            Point s = PointToScreen(p);
            int dx = s.X - dragStart.X, dy = s.Y - dragStart.Y;
            int minW = Math.Max(MinimumSize.Width, 2 * ResizeBorder), minH = Math.Max(MinimumSize.Height, 2 * ResizeBorder);
            Rectangle r = dragBounds;
            if ((resizeAnchor & AnchorStyles.Left) != 0)
            {
                dx = Math.Min(dx, r.Width - minW);
                r.X += dx; r.Width -= dx;
            }
            else if ((resizeAnchor & AnchorStyles.Right) != 0)
                r.Width = Math.Max(minW, r.Width + dx);
            if ((resizeAnchor & AnchorStyles.Top) != 0)
            {
                dy = Math.Min(dy, r.Height - minH);
                r.Y += dy; r.Height -= dy;
            }
            else if ((resizeAnchor & AnchorStyles.Bottom) != 0)
                r.Height = Math.Max(minH, r.Height + dy);
            Bounds = r;
        }

        protected void StopResize()
        {
            resizeAnchor = AnchorStyles.None;
        }

        /// <summary>Starts dragging the control (this or a container of it) from the point in this control's coordinates.</summary>
        protected void StartMove(Control control, Point p)
        {
            moveTarget = control;
            dragStart = PointToScreen(p);
            dragBounds = control.Bounds;
        }

        protected void DoMove(Point p)
        {
            if (moveTarget == null)
                return;
            Point s = PointToScreen(p);
            moveTarget.Location = new Point(dragBounds.X + s.X - dragStart.X, dragBounds.Y + s.Y - dragStart.Y);
        }

        protected void StopMove(Point p)
        {
            DoMove(p);
            moveTarget = null;
        }
    }
}
