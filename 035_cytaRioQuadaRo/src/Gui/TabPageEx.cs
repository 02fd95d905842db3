using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace cytaRio.Shared.Gui.Controls
{
    /// <summary>
    /// Tab page of the kit's tab controls; shows one control docked to fill it.
    /// </summary>
    public class TabPageEx : Crownwood.DotNetMagic.Controls.TabPage
    {
        public TabPageEx()
        {
        }

        public TabPageEx(string title, Control control, int imageIndex = -1)
            : base(title, control, imageIndex)
        {
        }

        /// <summary>
        /// Overlay of the page image (an overlay number of the image list, e.g.
        /// SignalTreeImageList.OverlayDisabled); 0 for none.
        /// </summary>
        public int OverlayIndex
        {
            get { return overlayIndex; }
            set { if (overlayIndex != value) { overlayIndex = value; Invalidate(); } }
        }
        private int overlayIndex;
    }
}
