/*
 * Loads one bitmap strip in the static constructor and splits it into 16×16 images in a single
 * shared ImageList, with magenta drawn transparent. The constants are indices into that list, in
 * strip order.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Controls
{
    internal class MmcSymbolImages
    {
        static ImageList imageList = null;
        static MmcSymbolImages()
        {
            Bitmap img = global::iomf.dye("MmcSymbols.bmp");

            imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            imageList.ColorDepth = ColorDepth.Depth24Bit;
            imageList.TransparentColor = Color.Magenta;
            imageList.Images.AddStrip(img);
        }

        public static ImageList Images
        {
            get
            {
                return imageList;
            }
        }

        /// <summary>
        /// ImageIndex10 needs a strip of at least eleven frames, which is 176 pixels wide.
        /// </summary>
        public const int ImageIndex0 = 0;
        public const int ImageIndex1 = 1;
        public const int ImageIndex2 = 2;
        public const int ImageIndex3 = 3;
        public const int ImageIndex4 = 4;

        public const int ImageIndex5 = 5;
        public const int ImageIndex6 = 6;
        public const int ImageIndex7 = 7;
        public const int ImageIndex8 = 8;
        public const int ImageIndex9 = 9;
        public const int ImageIndex10 = 10;
    }
}
