using System.Drawing;

namespace qualelia.Plugin
{
    public static class CTypeHelper
    {
        /// <summary>An image of the I/O manager's resources (the symbol image strips of the drop-downs).</summary>
        public static Bitmap GetBitmapFromResource(string fileName)
        {
            return ResourceHelper.GetBitmap(fileName);
        }
    }
}
