using System.Drawing;

namespace qualelia.Client.Utility
{
    public static class Utility
    {
        /// <summary>A bitmap embedded in the I/O manager under the file name, or null.</summary>
        public static Bitmap ReadBitmapFromStream(string fileName)
        {
            return global::iomf.iomb(fileName);
        }
    }
}
