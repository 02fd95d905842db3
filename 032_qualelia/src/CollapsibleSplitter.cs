using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>Grip drawn in the middle of a collapsible splitter: none (ioma) or a row of dots (iomb).</summary>
public enum iomp
{
    ioma,
    iomb,
}

/// <summary>
/// Splitter with a grip in its middle: a click on the grip hides the control next to it
/// (ControlToHide) or shows it again, optionally sliding; dragging elsewhere resizes as usual.
/// Designer settings: ioma = animation delay (int), border (Border3DStyle), the control to hide
/// (Control), grip style (iomp); iomb = animation step (int) and whether to slide (bool);
/// iomc = whether the parent form grows when the control is shown again.
/// ioma and iomb take values of several types (the obfuscated class overloads them by type), so
/// each is one property of a value that converts from those types.
/// </summary>
public class iomr : Splitter
{
    /// <summary>A designer setting of one of the types ioma / iomb take.</summary>
    public struct Setting
    {
        internal readonly object Value;
        private Setting(object value) { Value = value; }
        public static implicit operator Setting(int value) { return new Setting(value); }
        public static implicit operator Setting(bool value) { return new Setting(value); }
        public static implicit operator Setting(Border3DStyle value) { return new Setting(value); }
        public static implicit operator Setting(Control value) { return new Setting(value); }
        public static implicit operator Setting(iomp value) { return new Setting(value); }
    }

    private const int GripLength = 80;
    private int animationDelay = 20;
    private int animationStep = 20;
    private bool animate;
    private Border3DStyle border = Border3DStyle.Flat;
    private Control target;
    private iomp grip = iomp.iomb;
    private bool hot;
    private bool gripPressed;
    private int expandedSize;

    public iomr()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }

    public Setting ioma
    {
        get { return target; }
        set
        {
            if (value.Value is int delay) animationDelay = Math.Max(0, delay);
            else if (value.Value is Border3DStyle style) border = style;
            else if (value.Value is iomp gripStyle) grip = gripStyle;
            else target = value.Value as Control;
            Invalidate();
        }
    }

    public Setting iomb
    {
        get { return animate; }
        set
        {
            if (value.Value is int step) animationStep = Math.Max(1, step);
            else if (value.Value is bool slide) animate = slide;
        }
    }

    /// <summary>The parent form grows by the control's size when it is shown again.</summary>
    public bool iomc { get; set; }

    private bool Vertical { get { return Dock == DockStyle.Left || Dock == DockStyle.Right; } }

    private Rectangle GripBounds
    {
        get
        {
            return Vertical
                ? new Rectangle(0, (Height - GripLength) / 2, Width, GripLength)
                : new Rectangle((Width - GripLength) / 2, 0, GripLength, Height);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        bool overGrip = target != null && GripBounds.Contains(e.Location);
        if (overGrip != hot)
        {
            hot = overGrip;
            Invalidate();
        }
        Cursor = overGrip ? Cursors.Hand : (Vertical ? Cursors.VSplit : Cursors.HSplit);
        if (!overGrip)
            base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        hot = false;
        Invalidate();
        base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // A press on the grip toggles; a press elsewhere starts the normal drag (not while hidden).
        gripPressed = target != null && GripBounds.Contains(e.Location);
        if (!gripPressed && (target == null || target.Visible))
            base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (gripPressed && GripBounds.Contains(e.Location))
            Toggle();
        else
            base.OnMouseUp(e);
        gripPressed = false;
    }

    private int TargetSize
    {
        get { return Vertical ? target.Width : target.Height; }
        set { if (Vertical) target.Width = value; else target.Height = value; }
    }

    private void Toggle()
    {
        if (target.Visible)
        {
            expandedSize = TargetSize;
            if (animate)
                for (int size = expandedSize; size > 0; size -= animationStep)
                    Step(size);
            target.Visible = false;
            TargetSize = expandedSize;
        }
        else
        {
            if (iomc && FindForm() is Form form)
            {
                if (Vertical) form.Width += expandedSize; else form.Height += expandedSize;
            }
            if (animate)
            {
                TargetSize = 0;
                target.Visible = true;
                for (int size = 0; size < expandedSize; size += animationStep)
                    Step(size);
            }
            target.Visible = true;
            TargetSize = expandedSize > 0 ? expandedSize : TargetSize;
        }
        Invalidate();
    }

    private void Step(int size)
    {
        TargetSize = Math.Max(0, size);
        Parent?.Refresh();
        System.Threading.Thread.Sleep(animationDelay);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, border);
        if (target == null)
            return;
        Rectangle bounds = GripBounds;
        if (hot)
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, bounds);
        if (grip == iomp.iomb)
        {
            for (int i = 4; i < GripLength - 4; i += 3)
            {
                Point p = Vertical ? new Point(bounds.X + bounds.Width / 2 - 1, bounds.Y + i) : new Point(bounds.X + i, bounds.Y + bounds.Height / 2 - 1);
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, p.X, p.Y, 2, 2);
            }
        }
    }
}
