// Stand-in for DevExpress.Utils.Drawing: a Graphics wrapper that keeps the brushes and pens it hands out; own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
    public enum SizeGripPosition { RightBottom, LeftBottom, RightTop, LeftTop }

    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        readonly Dictionary<(Color, int), Pen> pens = new Dictionary<(Color, int), Pen>();
        readonly List<IDisposable> others = new List<IDisposable>();

        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) : this(e.Graphics) { PaintArgs = e; }

        public Graphics Graphics { get; set; }
        public PaintEventArgs PaintArgs { get; }

        public SolidBrush GetSolidBrush(Color color)
        {
            if (!brushes.TryGetValue(color, out var b)) brushes[color] = b = new SolidBrush(color);
            return b;
        }
        public Pen GetPen(Color color) => GetPen(color, 1);
        public Pen GetPen(Color color, int width)
        {
            if (!pens.TryGetValue((color, width), out var p)) pens[(color, width)] = p = new Pen(color, width);
            return p;
        }
        public Brush GetGradientBrush(Rectangle bounds, Color c1, Color c2, LinearGradientMode mode)
        {
            var b = new LinearGradientBrush(bounds, c1, c2, mode);
            others.Add(b);
            return b;
        }

        public void FillRectangle(Brush brush, Rectangle r) => Graphics.FillRectangle(brush, r);
        public void FillRectangle(Color color, Rectangle r) => Graphics.FillRectangle(GetSolidBrush(color), r);
        public void DrawString(string text, Font font, Brush brush, Rectangle r, StringFormat format) => Graphics.DrawString(text, font, brush, r, format);

        public void Clear()
        {
            foreach (var b in brushes.Values) b.Dispose();
            foreach (var p in pens.Values) p.Dispose();
            foreach (var o in others) o.Dispose();
            brushes.Clear(); pens.Clear(); others.Clear();
        }
        public void Dispose() => Clear();
    }

    /// <summary>A shared measuring graphics for code that measures text outside a paint event.</summary>
    public class GraphicsInfo
    {
        public static GraphicsInfo Default { get; } = new GraphicsInfo();
        Bitmap bitmap;
        Graphics ownGraphics;
        int count;

        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics => Cache?.Graphics;

        public Graphics AddGraphics(Graphics g)
        {
            if (count++ == 0 || Cache == null)
            {
                if (g == null)
                {
                    bitmap = bitmap ?? new Bitmap(1, 1);
                    g = ownGraphics = Graphics.FromImage(bitmap);
                }
                Cache = new GraphicsCache(g);
            }
            return Cache.Graphics;
        }

        public void ReleaseGraphics()
        {
            if (count == 0 || --count > 0) return;
            Cache?.Dispose();
            Cache = null;
            ownGraphics?.Dispose();
            ownGraphics = null;
        }
    }

    /// <summary>Base of the per-element painting arguments.</summary>
    public class ObjectInfoArgs
    {
        public ObjectInfoArgs() { }
        public ObjectInfoArgs(GraphicsCache cache) { Cache = cache; }
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics => Cache?.Graphics;
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }

    public class StyleObjectInfoArgs : ObjectInfoArgs
    {
        AppearanceObject appearance;
        public StyleObjectInfoArgs() { }
        public StyleObjectInfoArgs(GraphicsCache cache) : base(cache) { }
        public StyleObjectInfoArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) : base(cache)
        { Bounds = bounds; this.appearance = appearance; }
        public StyleObjectInfoArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, ObjectState state) : this(cache, bounds, appearance)
        { State = state; }
        public AppearanceObject Appearance { get => appearance ?? (appearance = new AppearanceObject()); set => appearance = value; }
        public void SetAppearance(AppearanceObject value) => appearance = value;
    }

    /// <summary>Draws one kind of element from its info arguments.</summary>
    public class ObjectPainter
    {
        /// <summary>The colours the element is drawn with when its appearance sets none.</summary>
        public virtual AppearanceDefault DefaultAppearance => new AppearanceDefault(SystemColors.ControlText, SystemColors.Control, SystemColors.ControlDark);
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            var s = e as StyleObjectInfoArgs;
            if (s != null) s.Appearance.DrawBackground(e.Cache, e.Bounds);
        }
    }
}
