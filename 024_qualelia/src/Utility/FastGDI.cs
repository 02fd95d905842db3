using System;
using System.Runtime.InteropServices;

namespace qualelia.Utility
{
    /// <summary>
    /// gdi32.dll drawing straight from pinned arrays: POINT arrays (two ints each) and RECT arrays
    /// (left, top, right, bottom ints each), as the painters of the chart views pass them.
    /// </summary>
    public static class FastGDI
    {
        [DllImport("gdi32.dll", EntryPoint = "Polyline")] static extern bool PolylineNative(IntPtr hdc, IntPtr points, int count);
        [DllImport("gdi32.dll", EntryPoint = "Rectangle")] static extern bool RectangleNative(IntPtr hdc, int left, int top, int right, int bottom);

        /// <summary>Draws <paramref name="count"/> points of the array, beginning at index <paramref name="start"/>, as one line.</summary>
        public static unsafe bool Polyline(IntPtr hdc, IntPtr points, int start, int count)
        {
            if (count < 2) return false;
            return PolylineNative(hdc, (IntPtr)((int*)points + 2 * start), count);
        }

        /// <summary>Draws <paramref name="count"/> rectangles of the array with the selected pen and brush.</summary>
        public static unsafe void Rectangles(IntPtr hdc, IntPtr rects, int count)
        {
            int* r = (int*)rects;
            for (int i = 0; i < count; i++, r += 4)
                RectangleNative(hdc, r[0], r[1], r[2], r[3]);
        }
    }
}
