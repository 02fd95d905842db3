using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The images of the PROFINET validation tree (iomvc), which the server's ProfinetNode.ImageIndex picks:
/// the 16x16 tiles of ProfinetInfo.bmp, magenta transparent, as the PROFIBUS validation window (iomdg)
/// takes its node images from ProfibusInfo.bmp. Made once; empty when the image is not embedded.
/// </summary>
internal static class iomuk
{
    private static ImageList images;

    public static ImageList ioma
    {
        get
        {
            if (images == null)
            {
                images = new ImageList();
                images.ColorDepth = ColorDepth.Depth24Bit;
                images.ImageSize = new Size(16, 16);
                images.TransparentColor = Color.Magenta;
                Bitmap strip = iomf.dye("ProfinetInfo.bmp");
                if (strip != null)
                    images.Images.AddStrip(strip);
            }
            return images;
        }
    }
}
