using System.Runtime.InteropServices;
using System.Text;

namespace qualelia
{
	internal partial class LunaColorTable
	{
		private static partial class ThemeInfo
		{
			/// <summary>uxtheme's GetCurrentThemeName: the file (and color and size names) of the current visual style.</summary>
			[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
			private static extern int ibaa(StringBuilder pszThemeFileName, int dwMaxNameChars, StringBuilder pszColorBuff, int cchMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);
		}
	}
}
