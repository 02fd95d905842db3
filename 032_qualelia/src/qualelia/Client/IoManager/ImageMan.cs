/*
 * Loads a bitmap strip once, in the static constructor, and cuts it into 16x16, 24-bit images with
 * magenta as the transparent colour. Trees use the resulting ImageList together with the public
 * index fields, which name positions in that strip.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.FileSystemWatcherWithSuspend;

namespace qualelia.Client.IoManager
{
    class ImageMan
    {
        static ImageList images;
        /// <summary>
        /// Each index only points at the image at that position of the strip, so it stays valid
        /// only while the bitmap keeps that order.
        /// </summary>
        public static int iFolder = 0;
        public static int ivEditableParent = 1;
        public static int ivRouting = 2;
        public static int ivChild = 3;
        public static int iNo = 4;
        public static int iGood = 5;
        public static int iAlmost = 6;
        public static int iUnknown = 7;
        public static int iWarning = 8;
        public static int iInfo = 9;
        public static int iError = 10;
        public static int iOk = 11;
        public static int iFf = 12;

        static ImageMan()
        {
            Bitmap bmp = Utility.Utility.ReadBitmapFromStream("SimadynSymbols.bmp");
            images = new ImageList();
            images.TransparentColor = Color.Magenta;
            images.ColorDepth = ColorDepth.Depth24Bit;
            images.ImageSize = new Size(16, 16);
            images.Images.AddStrip(bmp);
        }

        public static ImageList Images
        { get { return images;}}
    }
}
