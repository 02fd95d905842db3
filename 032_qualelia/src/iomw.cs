using System.Drawing;
using System.Windows.Forms;

/// <summary>Panel drawn with a one-pixel border in a chosen colour (the link panels below the grids).</summary>
internal class iomw : Panel
{
    Color border = SystemColors.ControlDark;

    public Color ioma
    {
        get { return border; }
        set { border = value; Invalidate(); }
    }

    /// <summary>The border colour under the name the X-Pact module page (iomtq) uses.</summary>
    public Color BkColor
    {
        get { return ioma; }
        set { ioma = value; }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using (var pen = new Pen(border))
            e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
    }

    protected override void OnResize(System.EventArgs e)
    {
        base.OnResize(e);
        Invalidate();
    }
}
