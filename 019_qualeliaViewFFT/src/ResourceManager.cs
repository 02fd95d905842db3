/*
 * Caches drawing objects for one view so each colour, and width where it applies, creates its GDI
 * or GDI+ object only once. Every getter normalises the colour, looks it up in its own dictionary
 * and creates and stores the object on a miss, so later calls return the same shared handle or
 * object. Clear deletes the native handles with DeleteObject and disposes the managed pens and
 * brushes, after which the next request creates fresh ones. Dispose also frees the drag cursor,
 * which is loaded lazily. AllowTransParant decides how transparent requests are painted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Shared GDI and GDI+ pens and brushes of one view, keyed by colour; callers must not dispose
    /// them, Clear and Dispose free them all. Native pens and brushes ignore alpha.
    /// </summary>
    public class ResourceManager : IDisposable
    {
        /// <summary>
        /// Alpha of 120 out of 255, used by PaintColor when transparency is allowed.
        /// </summary>
        const int alphaTrans = 120; // 47% transparency
        const int thickPenWidth = 3; // the width the GDI+ paths use for thicker curves

        /// <summary>
        /// Keyed by opaque colour and width, so a 1-pixel and a thick pen of one colour are
        /// separate handles.
        /// </summary>
        readonly Dictionary<(Color, int), IntPtr> nativePens = new Dictionary<(Color, int), IntPtr>();
        readonly Dictionary<Color, IntPtr> nativeBrushes = new Dictionary<Color, IntPtr>();
        readonly Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();
        /// <summary>
        /// Kept apart from pens, so a caller changing the dash style of a special pen never affects
        /// the pens ManagedPen returns.
        /// </summary>
        readonly Dictionary<(Color, int, bool), Pen> specialPens = new Dictionary<(Color, int, bool), Pen>();
        readonly Dictionary<Color, Brush> brushes = new Dictionary<Color, Brush>();
        Cursor dragCopyCursor;

        public ResourceManager()
        {
            AllowTransParant = true;
        }

        /// <summary>False when printing or exporting: transparent brushes become lightened opaque ones.</summary>
        public bool AllowTransParant { get; set; }

        public Cursor DragCopyCursor
        {
            get
            {
                // Loaded on first use from the embedded resource; the stream is closed once the
                // Cursor is built.
                if (dragCopyCursor == null)
                {
                    using (var stream = new MemoryStream(Properties.Resources.drag_copy))
                        dragCopyCursor = new Cursor(stream);
                }
                return dragCopyCursor;
            }
        }

        /// <summary>
        /// Keeps RGB and forces alpha to 255, e.g. (120, 255, 0, 0) becomes (255, 255, 0, 0).
        /// </summary>
        static Color Opaque(Color c) => Color.FromArgb(255, c);

        // GDI COLORREF layout is 0x00BBGGRR.
        static int ColorRef(Color c) => c.R | (c.G << 8) | (c.B << 16);

        public IntPtr NativePen(Color color) => NativePen(color, 1);

        public IntPtr NativeThickPen(Color color) => NativePen(color, thickPenWidth);

        IntPtr NativePen(Color color, int width)
        {
            // The opaque key lets colours that differ only in alpha share one handle; ColorRef
            // drops alpha anyway.
            var key = (Opaque(color), width);
            if (!nativePens.TryGetValue(key, out IntPtr hPen))
            {
                // E.g. pure red (255, 0, 0) gives the COLORREF 0x0000FF.
                hPen = Gdi32.CreatePen(0 /* PS_SOLID */, width, ColorRef(color));
                nativePens[key] = hPen;
            }
            return hPen;
        }

        public IntPtr NativeBrush(Color color)
        {
            color = Opaque(color);
            if (!nativeBrushes.TryGetValue(color, out IntPtr hBrush))
            {
                hBrush = Gdi32.CreateSolidBrush(ColorRef(color));
                nativeBrushes[color] = hBrush;
            }
            return hBrush;
        }

        public Pen ManagedPen(Color color)
        {
            color = Opaque(color);
            if (!pens.TryGetValue(color, out Pen pen))
            {
                pen = new Pen(color, 1);
                pens[color] = pen;
            }
            return pen;
        }

        /// <summary>A pen of its own per colour, width and transparency; callers may change its dash style.</summary>
        public Pen ManagedSpecialPen(Color color, int width, bool transparant)
        {
            // The pen colour comes from PaintColor at creation; a cached pen keeps it, so a later
            // change of AllowTransParant reaches it only after Clear.
            var key = (Opaque(color), width, transparant);
            if (!specialPens.TryGetValue(key, out Pen pen))
            {
                pen = new Pen(PaintColor(color, transparant), width);
                specialPens[key] = pen;
            }
            return pen;
        }

        public Brush ManagedBrush(Color color) => ManagedBrush(color, false);

        public Brush ManagedBrush(Color color, bool transparant)
        {
            // Keyed by the final paint colour, so a transparent brush (alpha 120) never collides
            // with the opaque one, and with transparency off a transparent request shares the
            // brush of its lightened opaque colour.
            color = PaintColor(color, transparant);
            if (!brushes.TryGetValue(color, out Brush brush))
            {
                brush = new SolidBrush(color);
                brushes[color] = brush;
            }
            return brush;
        }

        Color PaintColor(Color color, bool transparant)
        {
            if (!transparant)
                return Opaque(color);
            return AllowTransParant ? Color.FromArgb(alphaTrans, color) : PrintHelper.Lighten(Opaque(color));
        }

        /// <summary>The colour of a hidden curve's legend text.</summary>
        public Color Lighten(Color color) => PrintHelper.Lighten(color);

        /// <summary>Moves each channel the given percentage (0 to 100) of the way to white; alpha is kept.</summary>
        public Color GetColorVariation(Color color, double percentageLighter)
        {
            // Clamps the percentage to 0..100; e.g. 50 turns R = 100 into Math.Round(100 + 155 *
            // 0.5) = Math.Round(177.5) = 178.
            double f = Math.Max(0, Math.Min(100, percentageLighter)) / 100;
            int Up(int v) => (int)Math.Round(v + (255 - v) * f);
            return Color.FromArgb(color.A, Up(color.R), Up(color.G), Up(color.B));
        }

        public void Clear()
        {
            // Every cached handle and object is freed before the dictionaries are emptied, so
            // nothing handed out earlier may be used after Clear.
            foreach (IntPtr h in nativePens.Values) Gdi32.DeleteObject(h);
            foreach (IntPtr h in nativeBrushes.Values) Gdi32.DeleteObject(h);
            foreach (Pen p in pens.Values) p.Dispose();
            foreach (Pen p in specialPens.Values) p.Dispose();
            foreach (Brush b in brushes.Values) b.Dispose();
            nativePens.Clear();
            nativeBrushes.Clear();
            pens.Clear();
            specialPens.Clear();
            brushes.Clear();
        }

        public void Dispose()
        {
            Clear();
            // The cursor survives Clear and is freed only here.
            dragCopyCursor?.Dispose();
            dragCopyCursor = null;
        }
    }
}
