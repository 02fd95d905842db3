/*
 * Draws one item of an ImageListBox onto a bitmap with the Focus state and checks that its right
 * edge has marks in a colour other than Window.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class ImageListBoxTests
{
    // An owner-drawn item that has the keyboard focus shows the focus rectangle over its filled background.
    [Fact]
    public void FocusedItemShowsTheFocusRectangle()
    {
        using (var list = new DrawnList())
        using (var bitmap = new Bitmap(120, 16))
        using (var graphics = Graphics.FromImage(bitmap))
        {
            list.Images = new ImageList { ImageSize = new Size(16, 16) };
            list.Items.Add(new iomai("Item", -1));
            list.Draw(new DrawItemEventArgs(graphics, list.Font, new Rectangle(0, 0, 120, 16), 0, DrawItemState.Focus));
            bool marked = false;
            // Only the rightmost pixel column (x 119) of the 16-pixel row is scanned.
            for (int y = 0; y < 16; y++)
                marked |= bitmap.GetPixel(119, y).ToArgb() != SystemColors.Window.ToArgb();
            Assert.True(marked);
        }
    }

    /// <summary>
    /// Exposes the protected OnDrawItem so the test can draw without showing a window.
    /// </summary>
    class DrawnList : ImageListBox
    {
        public void Draw(DrawItemEventArgs e) => OnDrawItem(e);
    }
}
