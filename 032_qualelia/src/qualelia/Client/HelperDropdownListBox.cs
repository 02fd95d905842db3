using System;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>List box shown as a property grid drop-down: AutoSizeInDropdownControl fits it to its items.</summary>
    public class HelperDropdownListBox : ListBox
    {
        /// <summary>As wide as the widest item (at most maxWidth), as high as its items (at most 12).</summary>
        public void AutoSizeInDropdownControl(int maxWidth)
        {
            int width = 0;
            foreach (object item in Items)
                width = Math.Max(width, TextRenderer.MeasureText(GetItemText(item), Font).Width + SystemInformation.VerticalScrollBarWidth);
            Width = Math.Min(Math.Max(width, 50), Math.Max(maxWidth, 50));
            Height = ItemHeight * Math.Max(1, Math.Min(Items.Count, 12)) + 4;
        }
    }
}
