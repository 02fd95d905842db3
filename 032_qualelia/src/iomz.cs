using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Usage bar of the licensed signals (I/O manager) and of the store licences (client): shows the used
/// count (iomb) against the available count as a bar and as "used / available", red once the use
/// exceeds what is available; an unlimited licence shows only the used count.
/// </summary>
public class iomz : Control
{
    int available;
    bool unlimited;
    int used;

    public iomz()
    {
        this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    /// <summary>
    /// Callers set both the available count (an int) and the unlimited flag (a bool) through this one
    /// name, so it takes either.
    /// </summary>
    public object ioma
    {
        set
        {
            if (value is bool flag)
                this.unlimited = flag;
            else if (value != null)
                this.available = System.Convert.ToInt32(value);
            this.Invalidate();
        }
    }

    /// <summary>The used count.</summary>
    public int iomb
    {
        get { return this.used; }
        set
        {
            this.used = value;
            this.Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Rectangle frame = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
        e.Graphics.FillRectangle(SystemBrushes.Window, frame);
        bool over = !this.unlimited && this.used > this.available;
        if (this.available > 0)
        {
            int width = (int)((long)frame.Width * System.Math.Min(this.used, this.available) / this.available);
            using (Brush brush = new SolidBrush(over ? Color.IndianRed : Color.LightGreen))
                e.Graphics.FillRectangle(brush, 1, 1, width, frame.Height - 1);
        }
        e.Graphics.DrawRectangle(SystemPens.ControlDark, frame);
        string text = this.unlimited ? this.used.ToString() : this.used + " / " + this.available;
        TextRenderer.DrawText(e.Graphics, text, this.Font, frame, over ? Color.DarkRed : this.ForeColor,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
    }
}
