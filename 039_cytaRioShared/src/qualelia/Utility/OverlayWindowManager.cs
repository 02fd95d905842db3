using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Utility
{
    /// <summary>
    /// Paints overlay windows (rubber bands, markers, legends) on top of a host control after the
    /// control has painted itself; higher layers paint last.
    /// </summary>
    public class OverlayWindowManager : IDisposable
    {
        readonly Control host;
        readonly List<OverlayWindow> windows = new List<OverlayWindow>();
        bool visible;

        public OverlayWindowManager(Control host)
        {
            this.host = host;
            host.Paint += OnHostPaint;
        }

        public bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; host.Invalidate(); } }
        }

        public OverlayWindow CreateOverlayWindow(Rectangle bounds, Action<Graphics, Rectangle> paint, int layer)
        {
            var w = new OverlayWindow(this, bounds, paint, layer);
            windows.Add(w);
            windows.Sort((a, b) => a.Layer.CompareTo(b.Layer));
            host.Invalidate(bounds);
            return w;
        }

        internal void Remove(OverlayWindow w)
        {
            windows.Remove(w);
            if (!host.IsDisposed) host.Invalidate(w.Bounds);
        }

        internal void Invalidate(Rectangle r)
        {
            if (!host.IsDisposed) host.Invalidate(r);
        }

        void OnHostPaint(object sender, PaintEventArgs e)
        {
            if (!visible) return;
            foreach (var w in windows.ToArray())
                if (w.Visible && w.Bounds.IntersectsWith(e.ClipRectangle))
                {
                    var state = e.Graphics.Save();
                    e.Graphics.SetClip(w.Bounds);
                    w.Paint(e.Graphics, w.Bounds);
                    e.Graphics.Restore(state);
                }
        }

        public void Dispose()
        {
            host.Paint -= OnHostPaint;
            windows.Clear();
        }
    }

    public class OverlayWindow : IDisposable
    {
        readonly OverlayWindowManager manager;
        Rectangle bounds;
        bool visible = true;
        internal readonly Action<Graphics, Rectangle> Paint;
        public int Layer { get; }

        internal OverlayWindow(OverlayWindowManager manager, Rectangle bounds, Action<Graphics, Rectangle> paint, int layer)
        {
            this.manager = manager;
            this.bounds = bounds;
            Paint = paint;
            Layer = layer;
        }

        public Rectangle Bounds
        {
            get { return bounds; }
            set { manager.Invalidate(bounds); bounds = value; manager.Invalidate(bounds); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; manager.Invalidate(bounds); }
        }

        public void Invalidate() => manager.Invalidate(bounds);

        public void Dispose() => manager.Remove(this);
    }

    /// <summary>
    /// A zoom frame drawn in an overlay window from the point where dragging started.
    /// </summary>
    public class RubberBand : IDisposable
    {
        readonly OverlayWindow window;
        readonly Rectangle clip;
        readonly Color color;
        readonly int width;
        Rectangle frame;

        public RubberBand(OverlayWindowManager manager, Rectangle clip, Point origin, Color color, int width)
        {
            this.clip = clip;
            this.color = color;
            this.width = width;
            frame = new Rectangle(origin, Size.Empty);
            window = manager.CreateOverlayWindow(Rectangle.Empty, PaintFrame, 100);
        }

        public Rectangle Frame => frame;

        public void MoveTo(Rectangle r)
        {
            frame = Rectangle.Intersect(r, clip);
            window.Bounds = Rectangle.Inflate(frame, width, width);
        }

        void PaintFrame(Graphics g, Rectangle bounds)
        {
            using (var pen = new Pen(color, width))
                g.DrawRectangle(pen, frame);
        }

        public void Dispose() => window.Dispose();
    }
}
