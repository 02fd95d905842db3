/*
 * Draws an indeterminate progress indicator: a block that a WinForms timer slides one pixel per
 * tick across the control and back. Start and Stop toggle the timer. Each tick runs MoveBar, which
 * steps position, bounces at either end and invalidates only the pixel columns that changed.
 * OnPaint then draws the block in the chosen style and a sunken border. OnResize ties maximum to
 * the client width, which bounds both the travel and BlockWidth.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class BouncingProgressBar : UserControl {
    private Container components;
    private BarStyle style;
    private int minimum;
    private int maximum;
    private int position;
    private int gapWidth;
    private int blockWidth;
    private bool movingForward;
    private int interval;
    private Timer timer;
    private Color barColor;
    /// <summary>
    /// The timer exists only after InitializeComponent, so its interval is applied afterwards; it
    /// stays disabled until Start.
    /// </summary>
    public BouncingProgressBar() {
        style = BarStyle.Gradient;
        maximum = 100;
        gapWidth = 3;
        blockWidth = 12;
        movingForward = true;
        this.interval = 12;
        this.barColor = Color.Blue;
        this.InitializeComponent();
        this.BackColor = Color.White;
        timer.Interval = this.interval;
    }
    protected override void Dispose(bool disposing) {
        // Disposing components also disposes the timer created inside it.
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent() {
        components = new Container();
        this.timer = new Timer(components);
        this.timer.Tick += this.OnTimerTick;
        this.Name = "BouncingProgressBar";
        this.Size = new System.Drawing.Size(192, 16);
    }
    protected override void OnResize(EventArgs e) {
        // Position is not adjusted here; a block past the new end is pulled back by MoveBar's
        // clamp on the next tick.
        maximum = this.ClientRectangle.Width;
        this.Invalidate();
    }
    protected override void OnPaint(PaintEventArgs e) {
        Graphics g = e.Graphics;
        SolidBrush barBrush = new SolidBrush(this.barColor);
        SolidBrush backBrush = new SolidBrush(this.BackColor);
        switch (style) {
            case BarStyle.Solid:
                Rectangle block = this.ClientRectangle;
                block.Width = blockWidth;
                block.X = position;
                g.FillRectangle(barBrush, block);
                break;
            case BarStyle.Gradient:
                Rectangle upper = this.ClientRectangle;
                Rectangle lower = this.ClientRectangle;
                Rectangle gap = this.ClientRectangle;
                // Gradient draws two blocks plus a gap, 12 + 12 + 3 = 27 px with the defaults. The
                // halves shade in opposite directions so the color peaks at the mid-line, and the
                // gap is then repainted in BackColor.
                upper.Width = blockWidth * 2 + gapWidth;
                lower.Width = blockWidth * 2 + gapWidth;
                gap.Width = gapWidth;
                // Odd heights give the extra pixel to the lower half: 15 splits into 7 and 8.
                upper.Height = (int)(this.ClientRectangle.Height * 0.5);
                lower.Height = this.ClientRectangle.Height - upper.Height;
                upper.Y = this.ClientRectangle.Y;
                lower.Y = upper.Bottom;
                upper.X = position;
                lower.X = position;
                gap.X = position + blockWidth;
                System.Drawing.Drawing2D.LinearGradientMode upperMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                using(System.Drawing.Drawing2D.LinearGradientBrush upperBrush =
                    new System.Drawing.Drawing2D.LinearGradientBrush(upper, this.BackColor, this.barColor, upperMode)) {
                    g.FillRectangle(upperBrush, upper);
                }
                System.Drawing.Drawing2D.LinearGradientMode lowerMode =
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                using(System.Drawing.Drawing2D.LinearGradientBrush lowerBrush =
                    new System.Drawing.Drawing2D.LinearGradientBrush(lower, this.barColor, this.BackColor, lowerMode)) {
                    g.FillRectangle(lowerBrush, lower);
                }
                g.FillRectangle(backBrush, gap);
                break;
        }
        this.DrawBorder(g);
        barBrush.Dispose();
    }
    public BarStyle Style {
        get {
            return style;
        }
        set {
            style = value;
        }
    }
    public int BlockWidth {
        get {
            return blockWidth;
        }
        set {
            // Negative widths become 1 and widths over maximum, the client width, are capped; zero
            // is kept.
            blockWidth = value;
            if (value < 0) {
                blockWidth = 1;
            }
            if (value > maximum) {
                blockWidth = maximum;
            }
            this.Invalidate();
        }
    }
    public int Interval {
        get {
            return this.interval;
        }
        set {
            // WinForms Timer rejects intervals below 1 ms, so smaller values are raised to 1.
            if (value < 1) {
                this.interval = 1;
            } else {
                this.interval = value;
            }
            timer.Interval = this.interval;
        }
    }
    public int Position {
        get {
            return position;
        }
    }
    public enum BarStyle {
        Solid = 0,
        Gradient = 1
    }
    /// <summary>
    /// On overshoot, position is clamped and the direction flipped, so the block rests one tick at
    /// each end. With width 192 and the defaults, Solid stops at 180 and Gradient at 192 - 24 - 3 =
    /// 165.
    /// </summary>
    private void MoveBar() {
        if (movingForward) {
            position++;
        } else {
            position--;
        }
        if (position < minimum) {
            position = minimum;
            movingForward = true;
        } else if (style == BarStyle.Solid && position > maximum - blockWidth) {
            position = maximum - blockWidth;
            movingForward = false;
        } else if (style == BarStyle.Gradient && position > maximum - blockWidth * 2 - gapWidth) {
            position = maximum - blockWidth * 2 - gapWidth;
            movingForward = false;
        }
        // Only the columns whose pixels changed are invalidated. Forward, the block came from
        // position - 1, so column position - 1 was uncovered and position + blockWidth - 1 newly
        // covered. Backward, position is newly covered and position + blockWidth uncovered.
        // Gradient also moves the gap's two edges.
        Rectangle leftStrip = this.ClientRectangle;
        Rectangle rightStrip = this.ClientRectangle;
        Rectangle gapStartStrip = this.ClientRectangle;
        Rectangle gapEndStrip = this.ClientRectangle;
        leftStrip.Width = 1;
        rightStrip.Width = 1;
        gapStartStrip.Width = 1;
        gapEndStrip.Width = 1;
        if (movingForward) {
            leftStrip.X = position - 1;
            rightStrip.X = position + blockWidth - 1;
            if (style == BarStyle.Gradient) {
                rightStrip.X = position + blockWidth * 2 + gapWidth - 1;
                gapStartStrip.X = position + blockWidth - 1;
                gapEndStrip.X = position + blockWidth + gapWidth - 1;
            }
        } else {
            rightStrip.X = position + blockWidth;
            leftStrip.X = position;
            if (style == BarStyle.Gradient) {
                rightStrip.X = position + blockWidth * 2 + gapWidth;
                gapEndStrip.X = position + blockWidth + gapWidth;
                gapStartStrip.X = position + blockWidth;
            }
        }
        this.Invalidate(leftStrip);
        this.Invalidate(rightStrip);
        if (style == BarStyle.Gradient) {
            this.Invalidate(gapStartStrip);
            this.Invalidate(gapEndStrip);
        }
    }
    public Color BarColor {
        get {
            return this.barColor;
        }
        set {
            this.barColor = value;
            this.Invalidate();
        }
    }
    private void DrawBorder(Graphics g) {
        // Pens.White is 1 px wide, so the bottom and right lines land at Height - 1 and Width - 1,
        // inside the client area; dark top/left and white bottom/right edges make it look sunken.
        int penWidth = (int)Pens.White.Width;
        g.DrawLine(Pens.DarkGray, new Point(this.ClientRectangle.Left, this.ClientRectangle.Top),
            new Point(this.ClientRectangle.Width - penWidth, this.ClientRectangle.Top));
        g.DrawLine(Pens.DarkGray, new Point(this.ClientRectangle.Left, this.ClientRectangle.Top),
            new Point(this.ClientRectangle.Left, this.ClientRectangle.Height - penWidth));
        g.DrawLine(Pens.White, new Point(this.ClientRectangle.Left, this.ClientRectangle.Height - penWidth),
            new Point(this.ClientRectangle.Width - penWidth, this.ClientRectangle.Height - penWidth));
        g.DrawLine(Pens.White, new Point(this.ClientRectangle.Width - penWidth, this.ClientRectangle.Top),
            new Point(this.ClientRectangle.Width - penWidth, this.ClientRectangle.Height - penWidth));
    }
    /// <summary>
    /// Start and Stop keep position and direction, so a restart resumes where the bar stopped.
    /// </summary>
    public void Start() {
        timer.Enabled = true;
    }
    public void Stop() {
        timer.Enabled = false;
    }
    private void OnTimerTick(object sender, EventArgs e) {
        this.MoveBar();
    }
    public bool IsRunning {
        get {
            return timer.Enabled;
        }
    }
}
