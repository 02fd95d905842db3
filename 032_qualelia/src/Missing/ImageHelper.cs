using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Utility
{
    /// <summary>Image helpers of the main window's tree.</summary>
    internal static class ImageHelper
    {
        /// <summary>A greyed copy of the image, as a disabled item shows it; null for no image.</summary>
        public static Image MakeDisabled(Image image)
        {
            if (image == null)
                return null;
            Bitmap result = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(result))
                ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
            return result;
        }
    }
}
