/*
 * Builds a second shared ImageList once, in the static constructor, from another bitmap strip cut
 * into 20x20 images at 8-bit depth, with no transparent colour set.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.FileSystemWatcherWithSuspend;

namespace qualelia.Client.IoManager
{
    class ImageManDiagList
    {

        /// <summary>
        /// Indices 0 to 13 address the strip in order. The first thirteen reuse the numbers of the
        /// ImageMan fields with the same names, and iImportant adds one more position.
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
        public static int iImportant = 13;

        static ImageList images;
        static ImageManDiagList()
        {
            Bitmap bmp = Utility.Utility.ReadBitmapFromStream("SimadynDiag.bmp");
            images = new ImageList();
            images.ColorDepth = ColorDepth.Depth8Bit;
            images.ImageSize = new Size(20, 20);
            images.Images.AddStrip(bmp);
        }

        public static ImageList Images
        { get { return images; } }
    }
}
