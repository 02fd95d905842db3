using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace qualelia.Utility
{
    /// <summary>
    /// Draws overlay windows (markers, trigger lines, legends, rubber bands) over a control, in z order,
    /// after the control has painted: on its Paint event and, for controls that paint without raising
    /// it, once the message queue is idle after the control was invalidated. Overlays take no mouse
    /// input, so the control keeps it.
    /// </summary>
    public class OverlayWindowManager : IDisposable
    {
        private readonly Control owner;
        private readonly List<OverlayWindow> windows = new List<OverlayWindow>();
        private bool visible = true;
        private bool pending;

        public OverlayWindowManager(Control owner)
        {
            this.owner = owner;
            owner.Paint += OwnerPaint;
            owner.Invalidated += OwnerInvalidated;
            Application.Idle += ApplicationIdle;
        }

        /// <summary>Shows or hides all overlays at once.</summary>
        public bool Visible
        {
            get => visible;
            set { if (visible != value) { visible = value; Invalidate(owner.ClientRectangle); } }
        }

        /// <summary>A new overlay (bounds in owner coordinates); higher zLevels are drawn above lower ones.</summary>
        public OverlayWindow CreateOverlayWindow(Rectangle bounds, PaintEventHandler paintHandler, int zLevel = 0)
        {
            var w = new OverlayWindow(this, bounds, paintHandler, zLevel);
            int i = windows.FindLastIndex(o => o.ZLevel <= zLevel);
            windows.Insert(i + 1, w);
            Invalidate(bounds);
            return w;
        }

        /// <summary>An overlay painted by paint(graphics, bounds).</summary>
        public OverlayWindow CreateOverlayWindow(Rectangle bounds, Action<Graphics, Rectangle> paint, int zLevel = 0)
            => CreateOverlayWindow(bounds, (s, e) => paint(e.Graphics, e.ClipRectangle), zLevel);

        internal void Remove(OverlayWindow w)
        {
            if (windows.Remove(w))
                Invalidate(w.Bounds);
        }

        /// <summary>Redraws the overlays after the owner moved or changed size.</summary>
        public void UpdatePosition() => Invalidate(owner.ClientRectangle);

        internal void Invalidate(Rectangle r)
        {
            if (!r.IsEmpty && !owner.IsDisposed)
                owner.Invalidate(r);
        }

        internal void Update()
        {
            if (!owner.IsDisposed)
                owner.Update();
        }

        private void OwnerPaint(object sender, PaintEventArgs e)
        {
            PaintOverlays(e.Graphics, e.ClipRectangle);
            pending = false;
        }

        private void OwnerInvalidated(object sender, InvalidateEventArgs e) => pending = true;

        private void ApplicationIdle(object sender, EventArgs e)
        {
            if (!pending || owner.IsDisposed || !owner.IsHandleCreated || !owner.Visible)
                return;
            pending = false;
            using (Graphics g = owner.CreateGraphics())
                PaintOverlays(g, owner.ClientRectangle);
        }

        private void PaintOverlays(Graphics g, Rectangle clip)
        {
            if (!visible)
                return;
            foreach (OverlayWindow w in windows.ToArray())
            {
                Rectangle r = Rectangle.Intersect(w.Bounds, clip);
                if (!w.Visible || r.Width <= 0 || r.Height <= 0) // a rectangle with no area (Rectangle.IsEmpty holds only for all zeros) paints nothing
                    continue;
                GraphicsState state = g.Save();
                g.SetClip(r);
                w.Paint(owner, g);
                g.Restore(state);
            }
        }

        public void Dispose()
        {
            Application.Idle -= ApplicationIdle;
            owner.Paint -= OwnerPaint;
            owner.Invalidated -= OwnerInvalidated;
            windows.Clear();
        }
    }

    /// <summary>One overlay: a rectangle of the owner (owner coordinates) painted by its handler.</summary>
    public class OverlayWindow
    {
        private readonly OverlayWindowManager manager;
        private readonly PaintEventHandler paintHandler;
        private Rectangle bounds;
        private bool visible = true;
        private int alpha = 255;

        internal OverlayWindow(OverlayWindowManager manager, Rectangle bounds, PaintEventHandler paintHandler, int zLevel)
        {
            this.manager = manager;
            this.bounds = bounds;
            this.paintHandler = paintHandler;
            ZLevel = zLevel;
        }

        public int ZLevel { get; }

        public Rectangle Bounds
        {
            get => bounds;
            set
            {
                if (bounds == value) return;
                if (visible) manager.Invalidate(bounds);
                bounds = value;
                if (visible) manager.Invalidate(bounds);
            }
        }

        public bool Visible
        {
            get => visible;
            set { if (visible != value) { visible = value; manager.Invalidate(bounds); } }
        }

        /// <summary>Opacity of the overlay, 0 (invisible) to 255 (opaque).</summary>
        public int Alpha
        {
            get => alpha;
            set
            {
                value = Math.Max(0, Math.Min(255, value));
                if (alpha != value) { alpha = value; Invalidate(); }
            }
        }

        public void Invalidate() => manager.Invalidate(bounds);

        /// <summary>Repaints a part of the overlay, given in owner coordinates.</summary>
        public void Invalidate(Rectangle rect) => manager.Invalidate(Rectangle.Intersect(rect, bounds));

        /// <summary>Paints invalidated parts now.</summary>
        public void Update() => manager.Update();

        internal void Paint(object sender, Graphics g)
        {
            if (paintHandler == null || alpha == 0)
                return;
            if (alpha == 255)
            {
                paintHandler(sender, new PaintEventArgs(g, bounds));
                return;
            }
            // Translucent: paint into a bitmap, then blend it onto the owner.
            using (var bmp = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics bg = Graphics.FromImage(bmp))
                {
                    bg.TranslateTransform(-bounds.X, -bounds.Y);
                    paintHandler(sender, new PaintEventArgs(bg, bounds));
                }
                using (var attr = new ImageAttributes())
                {
                    attr.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                    g.DrawImage(bmp, bounds, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attr);
                }
            }
        }

        /// <summary>Takes the overlay off its manager for good.</summary>
        public void Close() => manager.Remove(this);
    }

    /// <summary>A rectangle outline dragged from an origin within bounds, drawn as an overlay.</summary>
    public class RubberBand : IDisposable
    {
        private readonly Rectangle limits;
        private readonly Pen pen;
        private readonly OverlayWindow window;
        private Rectangle rect;

        public RubberBand(OverlayWindowManager manager, Rectangle bounds, Point origin, Color color, int width)
        {
            limits = bounds;
            pen = new Pen(color, width);
            rect = new Rectangle(origin, Size.Empty);
            window = manager.CreateOverlayWindow(Rectangle.Empty, Paint, int.MaxValue);
        }

        /// <summary>Moves the band to r, kept within the bounds given at creation.</summary>
        public void MoveTo(Rectangle r)
        {
            rect = Rectangle.Intersect(r, limits);
            Rectangle b = rect;
            b.Inflate((int)pen.Width + 1, (int)pen.Width + 1);
            window.Bounds = b;
        }

        private void Paint(object sender, PaintEventArgs e)
        {
            if (rect.Width > 0 && rect.Height > 0)
                e.Graphics.DrawRectangle(pen, rect);
        }

        public void Dispose()
        {
            window.Close();
            pen.Dispose();
        }
    }
}
