using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// A drop-down list that draws each entry with the image of the same index in ImageList; while
    /// no entry is selected it shows the entry NoSelectionIndex (none when -1).
    /// </summary>
    public class NoSelectionComboBox : ComboBox
    {
        public int NoSelectionIndex { get; set; } = -1;

        public ImageList ImageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            int index = e.Index < 0 ? NoSelectionIndex : e.Index;
            if (index >= 0 && index < Items.Count)
            {
                int x = e.Bounds.Left + 2;
                if (ImageList != null && index < ImageList.Images.Count)
                {
                    e.Graphics.DrawImage(ImageList.Images[index], x, e.Bounds.Top + (e.Bounds.Height - ImageList.ImageSize.Height) / 2);
                    x += ImageList.ImageSize.Width + 4;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[index]), e.Font, new Point(x, e.Bounds.Top + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
