/*
 * Declares the interop types and gdi32 entry points used to draw on a device context, plus NaN and
 * infinity tests for double and float. POINT and RECT use sequential layout matching the native
 * structures, so arrays of them marshal directly to Polygon, Polyline and the rectangle calls.
 * Their conversions and CopyFrom helpers give the same shapes as System.Drawing values for GDI+
 * painting.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace qualelia.View.Utility
{
    /// <summary>A GDI point (two 32 bit integers), as passed to Polygon/Polyline.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;

        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>The same polygon as System.Drawing points (for GDI+ painting).</summary>
        public static Point[] CopyFrom(POINT[] points) => Array.ConvertAll(points, p => new Point(p.x, p.y));

        /// <summary>
        /// Explicit from Point but implicit to Point; both directions copy the two coordinates
        /// unchanged.
        /// </summary>
        public static explicit operator POINT(Point p) => new POINT(p.X, p.Y);
        public static implicit operator Point(POINT p) => new Point(p.x, p.y);
    }

    /// <summary>A GDI rectangle (left, top, right, bottom), as passed to the Rectangle calls of qualelia.Utility.FastGDI.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        /// <summary>
        /// right and bottom are edges, not sizes: RECT(10, 20, 110, 70) becomes a 100 by 50
        /// rectangle in CopyFrom.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        /// <summary>The same rectangles as System.Drawing rectangles (for GDI+ painting).</summary>
        public static Rectangle[] CopyFrom(RECT[] rects) => Array.ConvertAll(rects, r => Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom));
    }

    /// <summary>The gdi32.dll calls used for fast curve drawing on a device context.</summary>
    public static class Gdi32
    {
        /// <summary>
        /// Graphics mode value for SetGraphicsMode; a device context must be in this mode before
        /// SetWorldTransform takes effect.
        /// </summary>
        public const int GM_ADVANCED = 2;

        /// <summary>
        /// Six floats in the order the native transform structure expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct XFORM { public float eM11, eM12, eM21, eM22, eDx, eDy; }

        [DllImport("gdi32.dll")] public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);
        [DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr obj);
        [DllImport("gdi32.dll")] public static extern IntPtr GetStockObject(int obj);
        [DllImport("gdi32.dll")] public static extern int SaveDC(IntPtr hdc);
        [DllImport("gdi32.dll")] public static extern bool RestoreDC(IntPtr hdc, int savedDC);
        [DllImport("gdi32.dll")] public static extern int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom);
        [DllImport("gdi32.dll")] public static extern int SetGraphicsMode(IntPtr hdc, int mode);
        [DllImport("gdi32.dll")] public static extern IntPtr CreatePen(int style, int width, int color);
        [DllImport("gdi32.dll")] public static extern IntPtr CreateSolidBrush(int color);
        /// <summary>
        /// count is the number of points taken from the start of the array.
        /// </summary>
        [DllImport("gdi32.dll")] public static extern bool Polygon(IntPtr hdc, POINT[] points, int count);
        [DllImport("gdi32.dll")] public static extern bool Polyline(IntPtr hdc, POINT[] points, int count);
        [DllImport("gdi32.dll")] public static extern bool Ellipse(IntPtr hdc, int left, int top, int right, int bottom);
        /// <summary>
        /// Private, so callers go through the float-array wrapper below.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetWorldTransform")] static extern bool SetWorldTransformNative(IntPtr hdc, ref XFORM xform);

        /// <summary>Sets the world transform from the six elements of a System.Drawing.Drawing2D.Matrix.</summary>
        public static bool SetWorldTransform(IntPtr hdc, float[] m)
        {
            // m is read in Matrix.Elements order (m11, m12, m21, m22, dx, dy) and must have at
            // least six entries.
            var x = new XFORM { eM11 = m[0], eM12 = m[1], eM21 = m[2], eM22 = m[3], eDx = m[4], eDy = m[5] };
            return SetWorldTransformNative(hdc, ref x);
        }
    }

    public static class DoubleEx
    {
        /// <summary>
        /// True for NaN and for positive or negative infinity; false for every finite value.
        /// </summary>
        public static bool IsNaNOrInfinity(this double d) => double.IsNaN(d) || double.IsInfinity(d);
    }

    public static class SingleEx
    {
        public static bool IsNaNOrInfinity(this float f) => float.IsNaN(f) || float.IsInfinity(f);
    }
}
