/*
 * Paints a Label as a fill bar whose filled share equals the share of value within
 * minimum..maximum, growing from the side chosen by Direction. Value, Increment and PerformStep
 * change the value and repaint; Increment and PerformStep clamp into range, while the Value setter
 * ignores out-of-range input. Matching start and end colors give a solid fill, and differing ones
 * a gradient.
 */
using System.Drawing;
using System.Windows.Forms;

public class Indicator : Label {
    private Color startColor;
    private Color endColor;
    private FillDirection direction;
    private int step;
    private int maximum;
    private int minimum;
    private int value;
    public Indicator() {
        direction = FillDirection.LeftToRight;
        value = 0;
        maximum = 100;
        minimum = 0;
        step = 10;
        startColor = Color.Blue;
        endColor = Color.Blue;
        // A transparent background lets the parent show through the unfilled part.
        this.BackColor = Color.Transparent;
    }

    /// <summary>
    /// base.OnPaint is not called, so the Label's text is not drawn; only the bar is.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
        Graphics g = e.Graphics;
        this.DrawBar(g);
    }
    private void DrawBar(Graphics g) {
        int left = 0;
        int top = 0;
        // The fill is (value - minimum) / (maximum - minimum) of the size. For example, value 25 in 0..100 on
        // a 200 px label fills 50 px.
        int width = (int)System.Math.Round((double)((double)(value - minimum) / (double)(maximum - minimum) * this.Width));
        int height = this.Height;
        System.Drawing.Drawing2D.LinearGradientMode gradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
        switch (direction) {
            case FillDirection.RightToLeft:
                // Right-to-left measures the offset from the left edge. With value 25 in 0..100 on
                // a 200 px label, left is 150 and the rectangle runs past the right edge, where
                // the control's bounds cut it to 50 px. BottomToTop does the same vertically with
                // top.
                left = (int)System.Math.Round(this.Width * (1 - (value - minimum) / (double)(maximum - minimum)));
                width = this.Width;
                break;
            case FillDirection.TopToBottom:
                width = this.Width;
                height = (int)System.Math.Round((double)((double)(value - minimum) / (double)(maximum - minimum) * this.Height));
                gradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                break;
            case FillDirection.BottomToTop:
                top = (int)System.Math.Round(this.Height * (1 - (value - minimum) / (double)(maximum - minimum)));
                width = this.Width;
                gradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                break;
        }
        if (startColor.Equals(endColor)) {
            var brush = new SolidBrush(startColor);
            g.FillRectangle(brush, left, top, width, height);
            brush.Dispose();
        } else {
            // The gradient spans g.ClipBounds, not the filled rectangle, so the visible shades
            // depend on the area being repainted.
            var gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(g.ClipBounds, startColor, endColor, gradientMode);
            g.FillRectangle(gradientBrush, left, top, width, height);
            gradientBrush.Dispose();
        }
    }
    public void Increment(int amount) {
        this.ChangeValue(amount);
    }
    /// <summary>
    /// Moves value by amount but never past the bounds: value 95, maximum 100, amount 10 gives 100.
    /// A value already at or past the bound in that direction is left unchanged, and amount 0 only
    /// repaints.
    /// </summary>
    private void ChangeValue(int amount) {
        if (amount > 0) {
            if (value < maximum) {
                if (value + amount <= maximum) {
                    value += amount;
                } else {
                    value = maximum;
                }
            }
        } else if (amount < 0) {
            if (value > minimum) {
                if (value + amount >= minimum) {
                    value += amount;
                } else {
                    value = minimum;
                }
            }
        }
        System.Drawing.RectangleF area = new System.Drawing.RectangleF(0, 0, this.Width, this.Height);
        this.Invalidate(new Region(area));
    }

    public void PerformStep() {
        this.ChangeValue(step);
    }
    public Color StartColor {
        get {
            return startColor;
        }
        set {
            startColor = value;
        }
    }
    public Color EndColor {
        get {
            return endColor;
        }
        set {
            endColor = value;
        }
    }
    public int Maximum {
        get {
            return maximum;
        }
        // Equal bounds are refused, which keeps maximum - minimum non-zero for the fill division.
        // A change resets value to minimum but does not repaint.
        set {
            if (value == this.minimum) {
                return;
            }
            this.maximum = value;
            this.value = this.minimum;
        }
    }
    public int Minimum {
        get {
            return minimum;
        }
        set {
            if (value == this.maximum) {
                return;
            }
            minimum = value;
            this.value = minimum;
        }
    }
    public Color BarColor {
        get {
            return startColor;
        }
        set {
            startColor = value;
            endColor = value;
        }
    }
    public FillDirection Direction {
        get {
            return direction;
        }
        set {
            direction = value;
        }
    }
    public int Step {
        get {
            return step;
        }
        set {
            // Steps larger than the range are ignored; a negative step is accepted and makes
            // PerformStep count down.
            if (value > maximum - minimum) {
                return;
            }
            step = value;
        }
    }
    public int Value {
        get {
            return this.value;
        }
        set {
            // Out-of-range values are dropped rather than clamped.
            if (value > maximum | value < minimum) {
                return;
            }
            this.value = value;
            System.Drawing.RectangleF area = new System.Drawing.RectangleF(0, 0, this.Width, this.Height);
            this.Invalidate(new Region(area));
        }
    }
    /// <summary>
    /// Explicit numbers fix each direction's stored value independently of declaration order.
    /// </summary>
    public enum FillDirection {
        BottomToTop = 3,
        LeftToRight = 0,
        RightToLeft = 1,
        TopToBottom = 2
    }
}
