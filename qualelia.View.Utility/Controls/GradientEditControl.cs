/*
 * Keeps a list of colour stops that stays sorted by position, with the first stop at 0 and the
 * last at 1; painting, hit tests and the Blend getter all read that list. The Blend setter
 * rebuilds the list from a ColorBlend, and the mouse handlers change it. Mouse down picks a stop
 * or adds one, mouse move drags it, and mouse up opens the shared colour dialog when the stop was
 * clicked but not moved. Every change repaints and raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Edits a colour gradient: a preview bar with one marker per colour stop below it. Click a
    /// marker to pick its colour, drag it to move it, click next to the markers to add a stop,
    /// right-click a marker to remove it. The first and last stop stay at 0 and 1.
    /// </summary>
    public class GradientEditControl : Control
    {
        const int MarkerSize = 8;

        class Stop { public Color Color; public float Position; }

        readonly List<Stop> stops = new List<Stop>();
        /// <summary>
        /// The stop taken by the last left or right button press until the button is released; its
        /// marker is outlined in red.
        /// </summary>
        Stop dragging;
        /// <summary>
        /// Set by any drag step; a release after a drag does not open the colour dialog.
        /// </summary>
        bool moved;

        public event EventHandler ValueChanged;

        public GradientEditControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(200, 40);
            stops.Add(new Stop { Color = Color.White, Position = 0 });
            stops.Add(new Stop { Color = Color.Black, Position = 1 });
        }

        /// <summary>The gradient; a copy is handed in and out.</summary>
        public ColorBlend Blend
        {
            get
            {
                var sorted = stops.OrderBy(s => s.Position).ToList();
                return new ColorBlend(sorted.Count)
                {
                    Colors = sorted.Select(s => s.Color).ToArray(),
                    Positions = sorted.Select(s => s.Position).ToArray()
                };
            }
            set
            {
                stops.Clear();
                // Pairs beyond the shorter of the two arrays are dropped, and positions are
                // clamped into 0..1.
                if (value?.Colors != null && value.Positions != null)
                    for (int i = 0; i < Math.Min(value.Colors.Length, value.Positions.Length); i++)
                        stops.Add(new Stop { Color = value.Colors[i], Position = Math.Max(0, Math.Min(1, value.Positions[i])) });
                // A single stop is doubled into a flat gradient: a stop at 0.5 and its copy at 0
                // are sorted, and then the ends are forced to 0 and 1.
                if (stops.Count == 1) stops.Add(new Stop { Color = stops[0].Color });
                if (stops.Count == 0) stops.AddRange(new[] { new Stop { Color = Color.White }, new Stop { Color = Color.Black } });
                stops.Sort((a, b) => a.Position.CompareTo(b.Position));
                // Forcing the ends after sorting keeps the invariant that IsEnd and ColorAt rely
                // on.
                stops[0].Position = 0;
                stops[stops.Count - 1].Position = 1;
                Invalidate();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The bar is inset by half a marker so end markers fit: at 200x40 it is (4, 2, 191, 26),
        /// and a stop at 1 sits at x=195 with its marker reaching 199.
        /// </summary>
        Rectangle Bar => new Rectangle(MarkerSize / 2, 2, Math.Max(1, Width - MarkerSize - 1), Math.Max(1, Height - MarkerSize - 6));

        int X(Stop s) => Bar.Left + (int)Math.Round(s.Position * Bar.Width);

        /// <summary>
        /// Only clicks below the bar hit a marker, within 5 pixels; where markers overlap, the
        /// leftmost wins.
        /// </summary>
        Stop StopAt(Point p) => p.Y < Bar.Bottom ? null : stops.FirstOrDefault(s => Math.Abs(X(s) - p.X) <= MarkerSize / 2 + 1);

        /// <summary>
        /// End stops cannot be removed or dragged, but clicking them still opens the colour dialog.
        /// </summary>
        bool IsEnd(Stop s) => s == stops.First() || s == stops.Last();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bar = Bar;
            using (var brush = new LinearGradientBrush(new Rectangle(bar.Left - 1, bar.Top, bar.Width + 2, bar.Height), Color.White, Color.Black, LinearGradientMode.Horizontal))
            {
                brush.InterpolationColors = Blend;
                e.Graphics.FillRectangle(brush, bar);
            }
            e.Graphics.DrawRectangle(Enabled ? SystemPens.ControlDarkDark : SystemPens.ControlDark, bar);
            foreach (Stop s in stops)
            {
                int x = X(s), y = bar.Bottom + 2;
                Point[] marker = { new Point(x, y), new Point(x + MarkerSize / 2, y + MarkerSize), new Point(x - MarkerSize / 2, y + MarkerSize) };
                using (var b = new SolidBrush(s.Color))
                    e.Graphics.FillPolygon(b, marker);
                e.Graphics.DrawPolygon(s == dragging ? Pens.Red : SystemPens.ControlText, marker);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Enabled) return;
            Stop s = StopAt(e.Location);
            if (e.Button == MouseButtons.Right)
            {
                if (s != null && !IsEnd(s)) { stops.Remove(s); Changed(); }
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            // A left click below the bar that misses every marker adds a stop there, which becomes
            // the dragged stop at once.
            if (s == null && e.Y >= Bar.Bottom)
            {
                // a new stop takes the colour the gradient has there
                float pos = Position(e.X);
                s = new Stop { Position = pos, Color = ColorAt(pos) };
                stops.Add(s);
                stops.Sort((a, b) => a.Position.CompareTo(b.Position));
                Changed();
            }
            dragging = s;
            moved = false;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging == null || IsEnd(dragging)) return;
            dragging.Position = Position(e.X);
            // Re-sorting keeps the list ordered as the dragged stop passes others; Position keeps
            // it off 0 and 1, so the ends stay first and last.
            stops.Sort((a, b) => a.Position.CompareTo(b.Position));
            moved = true;
            Changed();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Stop s = dragging;
            // The drag is cleared before the modal dialog opens, so the marker is no longer red
            // while the dialog shows.
            dragging = null;
            Invalidate();
            if (s == null || moved || e.Button != MouseButtons.Left) return;
            ColorDialog dlg = StandardColorDialog.GetInstance();
            dlg.Color = s.Color;
            if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
            {
                s.Color = dlg.Color;
                Changed();
            }
        }

        Color ColorAt(float pos)
        {
            // This blends between the nearest stops on each side. For example, between white at 0
            // and black at 1, pos 0.25 gives t=0.25, and each channel is round(255 - 63.75) = 191.
            // An exact hit makes a equal to b, and t becomes 0.
            Stop a = stops.Last(x => x.Position <= pos), b = stops.First(x => x.Position >= pos);
            float t = b.Position > a.Position ? (pos - a.Position) / (b.Position - a.Position) : 0;
            int Mix(int u, int v) => (int)Math.Round(u + (v - u) * t);
            return Color.FromArgb(Mix(a.Color.A, b.Color.A), Mix(a.Color.R, b.Color.R), Mix(a.Color.G, b.Color.G), Mix(a.Color.B, b.Color.B));
        }

        // positions strictly between the ends, so the ends keep 0 and 1
        float Position(int x) => Math.Max(0.001f, Math.Min(0.999f, (x - Bar.Left) / (float)Bar.Width));

        void Changed()
        {
            Invalidate();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
