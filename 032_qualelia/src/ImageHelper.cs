using System.Drawing;
using System.Windows.Forms;

/// <summary>Image helpers: the main window tree's greyed images and the pictures of the licence panel.</summary>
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

    /// <summary>The embedded image of that file name (null when none is embedded).</summary>
    public static Image LoadImage(string fileName)
    {
        return iomf.iomb(fileName);
    }

    /// <summary>The embedded icon of that file name in the given size (null when none is embedded).</summary>
    public static Icon LoadIcon(string fileName, int width, int height)
    {
        Icon icon = iomf.dyf(fileName);
        return icon == null ? null : new Icon(icon, width, height);
    }
}
