/*
 * Holds three WinForms buttons with their own painting and mouse handling, and none of them shares
 * state with the others. ButtonColorEdit paints a colour swatch, opens a colour dialog on click,
 * and can take Transparent on a right click. RepeatButton uses a timer to raise Click again and
 * again while the left button is held. SplitButton reserves a strip on its right for a drop-down
 * arrow, and pressing there opens a context menu instead of clicking.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>A button that shows a colour and lets the user pick another one with a colour dialog.</summary>
    public class ButtonColorEdit : Button
    {
        private Color selectedColor = Color.Black;

        public event EventHandler ColorChanged;

        /// <summary>Offers a "transparent" choice (right click) besides the dialog.</summary>
        [DefaultValue(false)]
        public bool AllowTransparant { get; set; }

        /// <summary>The dialog used to pick a colour; the shared standard dialog when not set.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorDialog ColorDialog { get; set; }

        public Color SelectedColor
        {
            get => selectedColor;
            set
            {
                // Assigning the current colour again neither repaints nor raises ColorChanged.
                if (selectedColor == value) return;
                selectedColor = value;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Falls back to the instance from StandardColorDialog.GetInstance. The dialog is
            // preset to the current colour, and only OK changes SelectedColor.
            ColorDialog dlg = ColorDialog ?? StandardColorDialog.GetInstance();
            dlg.Color = selectedColor;
            if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                SelectedColor = dlg.Color;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // This is the only path to Transparent, and it works only when AllowTransparant is
            // set.
            if (e.Button == MouseButtons.Right && AllowTransparant)
                SelectedColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            // The swatch is inset 5 pixels on each side, so a button 10 pixels or less in either
            // dimension draws no swatch.
            r.Inflate(-5, -5);
            if (r.Width <= 0 || r.Height <= 0) return;
            // A partly transparent colour is painted over a checkerboard, so its alpha stays
            // visible once the colour is blended on top.
            if (selectedColor.A < 255)
                using (var hatch = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard, Color.Gray, Color.White))
                    e.Graphics.FillRectangle(hatch, r);
            using (var b = new SolidBrush(selectedColor))
                e.Graphics.FillRectangle(b, r);
            e.Graphics.DrawRectangle(Enabled ? Pens.Black : Pens.Gray, r);
        }
    }

    /// <summary>A button that repeats its Click every RepeatInterval milliseconds while it is held down.</summary>
    public class RepeatButton : Button
    {
        /// <summary>
        /// Runs only between a left mouse press and the next release or mouse leave.
        /// </summary>
        private readonly Timer timer = new Timer();

        public RepeatButton()
        {
            timer.Tick += (s, e) =>
            {
                // The first tick comes after RepeatDelay and later ticks come every
                // RepeatInterval; with the defaults that is 400 ms, then every 100 ms. Math.Max
                // keeps the interval positive, which Timer requires.
                timer.Interval = Math.Max(1, RepeatInterval);
                PerformClick();
            };
        }

        [DefaultValue(100)]
        public int RepeatInterval { get; set; } = 100;

        /// <summary>Delay before the first repetition.</summary>
        [DefaultValue(400)]
        public int RepeatDelay { get; set; } = 400;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            timer.Interval = Math.Max(1, RepeatDelay);
            timer.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The timer is stopped before base handling, so no tick follows the release; the
            // release can still produce the normal Click.
            timer.Stop();
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Moving off the button ends the repetition even while the button is still held.
            timer.Stop();
            base.OnMouseLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A button with a drop-down arrow at its right that opens SplitMenuStrip.</summary>
    public class SplitButton : Button
    {
        const int ArrowWidth = 16;

        [DefaultValue(null)]
        public ContextMenuStrip SplitMenuStrip { get; set; }

        /// <summary>
        /// The arrow area is the rightmost 16 pixels and exists only while a menu is set.
        /// </summary>
        bool OnArrow(Point p) => SplitMenuStrip != null && p.X >= Width - ArrowWidth;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Opens the menu below the button's left edge and skips base handling, so the press on
            // the arrow does not press the button.
            if (e.Button == MouseButtons.Left && OnArrow(e.Location))
            {
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Uses the current cursor position, so any Click raised while the cursor is over the
            // arrow area is dropped.
            if (OnArrow(PointToClient(MousePosition)))
                return;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (SplitMenuStrip == null) return;
            int x = Width - ArrowWidth;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            // Draws a downward triangle 8 pixels wide, centred in the arrow area, to the right of
            // a separator line.
            int cx = x + ArrowWidth / 2, cy = Height / 2;
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
        }
    }
}
