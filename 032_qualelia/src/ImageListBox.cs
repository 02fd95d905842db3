/*
 * A list box that owner-draws each item as an optional image from an image list, followed by its
 * text, and can highlight the item under the mouse instead of the selected one. Assigning Images
 * switches the list to fixed-height owner drawing. OnDrawItem then calls PaintItem, either
 * directly or through an off-screen buffer when hot tracking is on. OnMouseMove keeps hotIndex
 * current and invalidates only the rows whose highlight changes. AdjustWidth sizes the control to
 * its longest item text.
 */
using System;
using Form = System.Windows.Forms.Form;
using MessageBox = System.Windows.Forms.MessageBox;
using ListBox = System.Windows.Forms.ListBox;
using DrawItemEventHandler = System.Windows.Forms.DrawItemEventHandler;
using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
using DrawItemState = System.Windows.Forms.DrawItemState;
using DrawMode = System.Windows.Forms.DrawMode;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Special ListBox implementation which has the ability to assign an image
/// for each item.
/// </summary>
public partial class ImageListBox : ListBox
{
    private ImageList images;
    /// <summary>
    /// When true, the highlight follows hotIndex, the row under the mouse, rather than the
    /// selection, and items are drawn through a buffer.
    /// </summary>
    private bool hotTracking;

    private const int ImageMargin = 2;
    /// <summary>
    /// -1 means no row is under the mouse.
    /// </summary>
    private int hotIndex = -1;


    /// <summary>
    /// Initializes a new instance of the ImageListBox class.
    /// </summary>
    public ImageListBox()
    {
    }


    /// <summary>
    /// Gets or sets the icons to be displayed in the list box.
    /// </summary>
    public ImageList Images
    {
        get
        {
            return images;
        }
        set
        {
            images = value;
            if (images != null)
            {
                // Rows take the image height; assigning null leaves the current item height and
                // draw mode as they were.
                ItemHeight = images.ImageSize.Height;
                DrawMode = DrawMode.OwnerDrawFixed;
            }
        }
    }

    /// <summary>
    /// Gets or sets whether this control is highlighting its hot item.
    /// </summary>
    public bool HotTracking
    {
        get { return hotTracking; }
        set { hotTracking = value; }
    }


    /// <summary>
    /// Readjusts the width so that typical items fit in horizontally.
    /// </summary>
    /// <param name="minWidth">Minimum width</param>
    public void AdjustWidth(int minWidth)
    {
        // Find the longest string

        string longest = null;

        // Longest means most characters, not widest rendering: "iiii" beats "WWW", and on a tie
        // the first item is kept.
        foreach (object item in Items)
        {
            string text = item.ToString();
            if ((longest == null) || (longest.Length < text.Length))
                longest = text;
        }

        if (longest != null)
        {
            // Determine the string's width
            using (Graphics graphics = CreateGraphics())
            {
                SizeF size = graphics.MeasureString(longest, Font);
                // Adds room for the image plus a margin on each side of it.
                if (images != null)
                    size.Width += (float)(images.ImageSize.Width + 2 * ImageMargin);
                Width = Math.Max(minWidth, (int)size.Width);
            }
        }

        // Without IntegralHeight the height is not snapped to whole rows, so the 400-pixel cap
        // holds exactly.
        IntegralHeight = false;
        Height = Math.Min(400, this.PreferredHeight + 1);
        // At the cap the list will scroll, so the width of the vertical scroll bar is added to
        // keep the text from being covered.
        if (Height == 400)
            Width += SystemInformation.VerticalScrollBarWidth;
    }

    /// <summary>
    /// Called when a list box item is drawn.
    /// </summary>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);

        // The index is -1 when there is no item to draw, and such calls paint nothing.
        if ((e.Index >= 0) && (Items.Count > 0) && (e.Index < Items.Count))
        {
            // Use buffered drawing mechanism, this avoids ugly drawing artifacts (-:

            if (hotTracking)
            {
                BufferedGraphicsContext ibg = BufferedGraphicsManager.Current;
                // The buffer is item-sized with its origin at 0,0, so the item is painted at the
                // buffer's top-left and handed to TransparentBlt together with its real on-screen
                // position.
                Rectangle irect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
                using (BufferedGraphics ibbmp = ibg.Allocate(e.Graphics, irect))
                {
                    DrawItemEventArgs iargs = new DrawItemEventArgs(ibbmp.Graphics, e.Font,
                        irect, e.Index, e.State, e.ForeColor, e.BackColor);
                    this.PaintItem(iargs);

                    IntPtr iparent = e.Graphics.GetHdc();
                    IntPtr ichild = ibbmp.Graphics.GetHdc();
                    TransparentBlt(iparent, e.Bounds.X, e.Bounds.Y,
                        e.Bounds.Width, e.Bounds.Height, ichild, 0, 0, RasterOperation.SRCCOPY);
                    // Both device contexts are released before their Graphics objects are used
                    // again or the buffer is disposed.
                    e.Graphics.ReleaseHdc(iparent);
                    ibbmp.Graphics.ReleaseHdc(ichild);
                }
            }
            else
                PaintItem(e);
        }
    }

    private void PaintItem(DrawItemEventArgs e)
    {
        // Items that are not ImageListBoxItem instances are left undrawn.
        ImageListBoxItem item = Items[e.Index] as ImageListBoxItem;

        if (item == null)
            return;

        // Draw the item's image

        int imageWidth = (images == null) ? 0 : images.ImageSize.Width;

        bool highlighted = hotTracking ? (e.Index == hotIndex) : e.State.HasFlag(DrawItemState.Selected);

        // The image column is always filled with the window colour, so the highlight covers only
        // the text part.
        Rectangle imageRect = new Rectangle(e.Bounds.X, e.Bounds.Y, imageWidth + ImageMargin, e.Bounds.Height);
        e.Graphics.FillRectangle(SystemBrushes.Window, imageRect);

        // Draw highlight and text

        Rectangle textRect = new Rectangle(e.Bounds.X + imageWidth + ImageMargin,
            e.Bounds.Y, e.Bounds.Width - imageWidth - ImageMargin, e.Bounds.Height);
        e.Graphics.FillRectangle(highlighted ? SystemBrushes.Highlight : SystemBrushes.Window, textRect);

        if (item.ImageIndex != -1)
            images.Draw(e.Graphics, e.Bounds.X, e.Bounds.Y, item.ImageIndex);

        StringFormat format = new StringFormat();
        // With no wrapping, clipping or trimming, long text runs straight on past the item
        // rectangle.
        format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
        format.Alignment = StringAlignment.Near;
        format.Trimming = StringTrimming.None;
        e.Graphics.DrawString(item.Text, Font,
            highlighted ? SystemBrushes.HighlightText : SystemBrushes.WindowText, textRect, format);

        if (!e.State.HasFlag(DrawItemState.NoFocusRect))
            e.DrawFocusRectangle();
    }

    /// <summary>
    /// Called when mouse is moved over the control.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (hotTracking)
        {
            // IndexFromPoint returns -1 below the last item, which clears the hot row without
            // invalidating a new one.
            int index = IndexFromPoint(e.Location);
            if (index != hotIndex)
            {
                // Only the old and new hot rows are repainted, which keeps mouse moves cheap.
                if (hotIndex >= 0)
                {
                    Rectangle oldRect = GetItemRectangle(hotIndex);
                    Invalidate(oldRect);
                }

                hotIndex = index;

                if (hotIndex >= 0)
                {
                    Rectangle newRect = GetItemRectangle(hotIndex);
                    Invalidate(newRect);
                }
            }
        }
        base.OnMouseMove(e);
    }

    /// <summary>
    /// Win32 raster-operation codes; the buffered path in OnDrawItem passes SRCCOPY, a plain copy
    /// of the source pixels.
    /// </summary>
    private enum RasterOperation : uint
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027", Justification = "Used in COM invocation.")]
        SRCCOPY = 0x00CC0020,
        SRCPAINT = 0x00EE0086,
        SRCAND = 0x008800C6,
        SRCINVERT = 0x00660046,
        SRCERASE = 0x00440328,
        NOTSRCCOPY = 0x00330008,
        NOTSRCERASE = 0x001100A6,
        MERGECOPY = 0x00C000CA,
        MERGEPAINT = 0x00BB0226,
        PATCOPY = 0x00F00021,
        PATPAINT = 0x00FB0A09,
        PATINVERT = 0x005A0049,
        DSTINVERT = 0x00550009,
        BLACKNESS = 0x00000042,
        WHITENESS = 0x00FF0062,
        CAPTUREBLT = 0x40000000,
    }
}
