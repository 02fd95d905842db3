/*
 * Decides whether two bitmaps show the same image. Both are locked as 32-bit ARGB, each row is
 * copied out and compared byte by byte, the method stops at the first difference, and both bitmaps
 * are always unlocked.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace qualelia.Client.View.Plr.Utilities
{
    /// <summary>Compares two bitmaps pixel by pixel.</summary>
    internal static class ImagesComparer
    {
        /// <summary>True when both are null, or both have the same size and the same pixels.</summary>
        public static bool AreEqual(Bitmap a, Bitmap b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null || a.Size != b.Size) return false;
            var rect = new Rectangle(Point.Empty, a.Size);
            // Locking both in one format lets bitmaps of different pixel formats compare by their
            // ARGB values.
            BitmapData da = a.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData db = b.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // Row starts come from Stride, which may include padding, and only width × 4 bytes
                // of each row are compared. A width of 3, for example, gives 12 bytes.
                int rowBytes = a.Width * 4;
                var ra = new byte[rowBytes];
                var rb = new byte[rowBytes];
                for (int y = 0; y < a.Height; y++)
                {
                    Marshal.Copy(da.Scan0 + y * da.Stride, ra, 0, rowBytes);
                    Marshal.Copy(db.Scan0 + y * db.Stride, rb, 0, rowBytes);
                    for (int i = 0; i < rowBytes; i++)
                        if (ra[i] != rb[i]) return false;
                }
                return true;
            }
            finally
            {
                // This runs on the early false return as well, so neither bitmap stays locked.
                a.UnlockBits(da);
                b.UnlockBits(db);
            }
        }
    }
}
