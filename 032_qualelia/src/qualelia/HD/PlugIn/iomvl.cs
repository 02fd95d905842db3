/*
 * Holds one shared ImageList of 16x16, 24-bit images, cut from the TreeHPCi.bmp strip with magenta
 * as transparent and built once in the static constructor.
 */
using qualelia.HD.PlugIn;
using System.Drawing;

namespace qualelia.HD.PlugIn
{
	internal class iomvl
	{
		private static System.Windows.Forms.ImageList bbt;

		public static int iomb = 3;
		public static int iomc = 1;
		public static int iomd = 2;
		public static int iome = 0;
		public static int iomf = 4;
		public static int iomg = 5;
		public static int iomh = 6;
		public static int iomi = 7;
		
		static iomvl()
		{
			Bitmap strip = global::iomf.dye("TreeHPCi.bmp");
			
			bbt = new System.Windows.Forms.ImageList();
			bbt.TransparentColor = System.Drawing.Color.Magenta;
			bbt.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			bbt.ImageSize = new System.Drawing.Size(16, 16);
						
			// AddStrip slices the bitmap into 16-pixel-wide images, so the strip must be 16 pixels
			// high and a multiple of 16 wide.
			bbt.Images.AddStrip(strip);
		}

		public static System.Windows.Forms.ImageList ioma
		{
			get
			{
				return bbt;
			}
		}
	}
}
