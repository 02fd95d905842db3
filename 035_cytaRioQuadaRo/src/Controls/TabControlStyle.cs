/*
 * Applies one shared look to tab controls: the style in the static VisualStyle field, a bold
 * selected page and an IDE2005 header border without the pixel border.
 */
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

namespace cytaRio.Shared.Gui.Controls
{
    public class TabControlStyle
    {
        static public VisualStyle VisualStyle = VisualStyle.IDE2005;

        public static void Style(TabControl tc)
        {
            tc.Style = VisualStyle;
            tc.BoldSelectedPage = true;
            tc.IDE2005PixelBorder = false;
            tc.IDE2005HeaderBorder = true;
        }
    }
}
