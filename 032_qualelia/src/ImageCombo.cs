using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>Entry of an image combo box: its text and the index of its image (-1 for the box's default image).</summary>
public class ImageComboItem
{
    public ImageComboItem(string text, int imageIndex)
    {
        Text = text ?? "";
        ImageIndex = imageIndex;
    }

    public string Text { get; set; }

    public int ImageIndex { get; set; }

    public object Tag { get; set; }

    public override string ToString() { return Text; }
}

/// <summary>
/// Combo box that draws an image of its image list in front of each entry (ImageComboItem
/// entries give the index, others use the default image). UpdateDropDownWidth (ioma() for the
/// obfuscated callers) widens the drop-down to its widest entry. The obfuscated twin is iomah.
/// </summary>
public class ImageComboBox : ComboBox
{
    public ImageComboBox()
    {
        DrawMode = DrawMode.OwnerDrawFixed;
    }

    public ImageList ImageList { get; set; }

    /// <summary>Image of entries that have none of their own; -1 draws none.</summary>
    public int DefaultImageIndex { get; set; } = -1;

    /// <summary>Same as UpdateDropDownWidth.</summary>
    public void ioma()
    {
        UpdateDropDownWidth();
    }

    public void UpdateDropDownWidth()
    {
        int width = Width;
        int imageWidth = ImageList != null ? ImageList.ImageSize.Width + 4 : 0;
        foreach (object item in Items)
            width = Math.Max(width, TextRenderer.MeasureText(GetItemText(item), Font).Width + imageWidth + SystemInformation.VerticalScrollBarWidth + 4);
        DropDownWidth = width;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        e.DrawBackground();
        if (e.Index >= 0 && e.Index < Items.Count)
        {
            object item = Items[e.Index];
            int x = e.Bounds.X + 2;
            int image = item is ImageComboItem entry && entry.ImageIndex >= 0 ? entry.ImageIndex
                : item is iomai listEntry && listEntry.ImageIndex >= 0 ? listEntry.ImageIndex : DefaultImageIndex;
            if (ImageList != null)
            {
                if (image >= 0 && image < ImageList.Images.Count)
                    ImageList.Draw(e.Graphics, x, e.Bounds.Y + (e.Bounds.Height - ImageList.ImageSize.Height) / 2, image);
                x += ImageList.ImageSize.Width + 4;
            }
            Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : (Enabled ? ForeColor : SystemColors.GrayText);
            TextRenderer.DrawText(e.Graphics, GetItemText(item), Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), color,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
        e.DrawFocusRectangle();
        base.OnDrawItem(e);
    }
}

/// <summary>
/// The image combo box as the obfuscated callers name it: ioma is its image list, iomb its
/// default image, ioma() (on the base) updates the drop-down width. ioma is a property here and
/// a method on the base because C# cannot declare both on one class.
/// </summary>
public class iomah : ImageComboBox
{
    public new ImageList ioma
    {
        get { return ImageList; }
        set { ImageList = value; }
    }

    public int iomb
    {
        get { return DefaultImageIndex; }
        set { DefaultImageIndex = value; }
    }
}
