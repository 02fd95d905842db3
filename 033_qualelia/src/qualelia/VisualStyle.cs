/*
 * Holds the application's DotNetMagic style, fixed at IDE2005, and applies it with related
 * settings to tab controls and tabbed groups; Init sets the DevExpress look and feel and the
 * ToolStrip renderer.
 */
using DevExpress.LookAndFeel;

namespace qualelia
{
	/// <summary>
	/// shared visual settings per application
	/// </summary>
	internal class VisualStyle
	{
		static Crownwood.DotNetMagic.Common.VisualStyle _visualStyle = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
		public static Crownwood.DotNetMagic.Common.VisualStyle Style
		{
			get {return _visualStyle;}
		}

		public static void Init()
		{
			// The DefaultLookAndFeel object is not stored; only the settings made on it here are
			// used.
			DefaultLookAndFeel look0 = new DefaultLookAndFeel();
			look0.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			look0.LookAndFeel.UseWindowsXPTheme = true;
            System.Windows.Forms.ToolStripManager.VisualStylesEnabled = true;
            // ToolStrips that use the manager render mode are drawn by CToolstripRenderer from
            // here on.
            System.Windows.Forms.ToolStripManager.Renderer = new CToolstripRenderer();
		}

		public static void Set(Crownwood.DotNetMagic.Controls.TabControl tabControl)
		{
			// This overload uses no pixel border and a header border.
			Set(tabControl, false, true);
		}

		public static void Set(Crownwood.DotNetMagic.Controls.TabControl tabControl, bool pixelBorder, bool headerBorder)
		{
			tabControl.Style = _visualStyle;

			// tabs selected item must be bold!so show works
			tabControl.BoldSelectedPage = true;

            tabControl.IDE2005PixelBorder = pixelBorder;
            tabControl.IDE2005HeaderBorder = headerBorder;
		}

		public static void Set(Crownwood.DotNetMagic.Controls.TabbedGroups groups)
		{
			// Both Set overloads take the style from the same field, so tab controls and tabbed
			// groups always match.
			groups.Style = _visualStyle;

			// for IDE2005 style, set other settings
			groups.IDE2005StyleNormal = Crownwood.DotNetMagic.Controls.IDE2005Style.Merging;
			groups.IDE2005StyleProminent = Crownwood.DotNetMagic.Controls.IDE2005Style.ExtraMerging;
			groups.IDE2005StyleSelected = Crownwood.DotNetMagic.Controls.IDE2005Style.Merging;

			// localisation
			groups.CloseMenuText = MultiLanguage.FindString("TabbedGroups_Close");
			groups.ProminentMenuText = MultiLanguage.FindString("TabbedGroups_Prominent");
			groups.RebalanceMenuText = MultiLanguage.FindString("TabbedGroups_Rebalance");
			groups.MovePreviousMenuText = MultiLanguage.FindString("TabbedGroups_MovePrevious");
			groups.MoveNextMenuText = MultiLanguage.FindString("TabbedGroups_MoveNext");
			groups.NewVerticalMenuText = MultiLanguage.FindString("TabbedGroups_NewVertical");
			groups.NewHorizontalMenuText = MultiLanguage.FindString("TabbedGroups_NewHorizontal");
		}
	}//class

}
