using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>The interface texts of the monitor's controls, looked up by key; a missing key shows as itself.</summary>
	internal static class LocalizedStrings
	{
		public static string Get(string key)
		{
			return ClientResources.GetString(key);
		}
	}
}

namespace qualelia.Utility.Controls
{
	internal static class ColorUtil
	{
		/// <summary>A Windows COLORREF (0x00bbggrr) of the three components.</summary>
		public static int RGB(int r, int g, int b)
		{
			return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
		}
	}

	/// <summary>The tree view the monitor's trees derive from: painted double buffered, without flicker.</summary>
	public class TreeViewBase : TreeView
	{
		public TreeViewBase()
		{
			DoubleBuffered = true;
		}
	}

	/// <summary>The common controls' custom draw notification (NM_CUSTOMDRAW) of a tree view.</summary>
	internal static class Win32
	{
		public enum TreeViewNotifyMessages { NM_CUSTOMDRAW = -12 }
		public enum CustomDrawDrawStage { CDDS_PREPAINT = 0x0001, CDDS_ITEMPREPAINT = 0x10001 }
		public enum CustomDrawItemState { CDIS_SELECTED = 0x0001 }
		public enum CustomDrawReturnFlags { CDRF_DODEFAULT = 0x0000, CDRF_NOTIFYITEMDRAW = 0x0020 }

		[StructLayout(LayoutKind.Sequential)]
		public struct NMHDR
		{
			public System.IntPtr hwndFrom;
			public System.IntPtr idFrom;
			public int code;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMCUSTOMDRAW
		{
			public NMHDR hdr;
			public int dwDrawStage;
			public System.IntPtr hdc;
			public int left, top, right, bottom;
			public System.IntPtr dwItemSpec;
			public int uItemState;
			public System.IntPtr lItemlParam;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMTVCUSTOMDRAW
		{
			public NMCUSTOMDRAW nmcd;
			public int clrText;
			public int clrTextBk;
			public int iLevel;
		}
	}
}
