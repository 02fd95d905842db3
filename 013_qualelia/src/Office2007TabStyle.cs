/*
 * Gives a tab control the fixed Office 2007 blue style, no Office pixel border, and a bold
 * selected tab.
 */
using Crownwood.DotNetMagic.Controls;

 internal class Office2007TabStyle
 {
  static Crownwood.DotNetMagic.Common.VisualStyle m_Office2007Styles = Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;
  public static void colConfSrcTabControl(Crownwood.DotNetMagic.Controls.TabControl tab)
  {
   tab.Style = m_Office2007Styles;
   tab.OfficePixelBorder = false;
   tab.BoldSelectedPage = true ;
  }
 }
