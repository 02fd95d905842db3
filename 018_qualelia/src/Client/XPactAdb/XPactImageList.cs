using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.XPactAdb
{
	/// <summary>
	/// The icons of the X-Pact symbol trees (the XPAdvTree strip, 16 x 16 each), shared by every tree
	/// that shows address book symbols; the block image indices of the address books point into it.
	/// </summary>
	public static class XPactImageList
	{
		private static ImageList list;

		public static ImageList List
		{
			get
			{
				if (list == null)
				{
					list = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
					list.Images.AddStrip(Properties.Resources.XPAdvTree);
				}
				return list;
			}
		}
	}
}
