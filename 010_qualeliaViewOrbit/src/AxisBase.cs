/*
 * Provides the base axis of the orbit plot, together with the strip control and layout that base
 * and value axes share. AxisBase owns a scale, an AxisBaseLayout and an AxisBaseControl. The
 * control takes its pixel span from the layout's alignment and flip. The layout turns scale ticks
 * into pixels through that span and measures labels to set the control's thickness. OnPaint hands
 * drawing back to the layout. A layout pass updates the scale's pixel ratio before it computes
 * ticks. A mouse wheel zoom on the control is followed by a new layout, a paint data recalculation
 * and a repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Base (X) axis of the orbit plot. Its settings are kept as a clone; the scale starts at the
    /// manual range and, for the main axis, follows the value axis so both have the same units per
    /// pixel.
    /// </summary>
    internal class AxisBase : AxisZoom
    {
        readonly Manager manager;
        /// <summary>
        /// Replaced as a whole by ApplySettings; MainAxis, Flipped, Name and TickList read from
        /// whichever instance is current.
        /// </summary>
        AxisBaseSettings settings;
        readonly ScaleDouble scale;
        readonly AxisBaseLayout layout;
        readonly AxisBaseControl control;
        /// <summary>
        /// Preferred position, kept separately so ApplySettings can tell when it changes and ask
        /// the caller to lay out again.
        /// </summary>
        Position prefPos;

        public AxisBase(Manager manager, AxisBaseSettings s)
        {
            this.manager = manager;
            // ManualMin, ManualMax and ScalingMode are assigned from s after Clone, so the kept
            // copy carries the source's values for these three whatever Clone itself sets.
            settings = s.Clone();
            settings.ManualMin = s.ManualMin;
            settings.ManualMax = s.ManualMax;
            settings.ScalingMode = s.ScalingMode;
            prefPos = s.Position;
            control = new AxisBaseControl(this);
            // The scale starts at the manual range. The manual bounds are not checked here, unlike
            // in ManualScale, which refuses NaN or infinite bounds.
            scale = ScaleDouble.Create(ScaleType.Linear, double.MinValue, double.MaxValue, s.ManualMin, s.ManualMax);
            // Each Scaled event of the scale refreshes the view's manual scale button.
            scale.Scaled += (o, e) => manager.View.UpdateBtnManualScale();
            // Notation.Auto and colour index -1 make the layout paint its text in the resource
            // foreground colour, because Paint only uses the colour pool for indices inside it.
            layout = new AxisBaseLayout(this, manager.LayoutManager.BaseAlign, manager.LayoutManager.GetBasePos(prefPos), s.Flipped, Notation.Auto, -1);
            // With bShowLabel off the label is empty, which also removes the extra label line from
            // the thickness computed by InternalLayout.
            layout.Label = s.bShowLabel ? s.Label.Resolve(manager.View.Host) : "";
        }

        /// <summary>
        /// Returns a clone rather than the kept settings, copying the three manual scaling values
        /// explicitly as the constructor does.
        /// </summary>
        public AxisBaseSettings CreateSettings()
        {
            var s = settings.Clone();
            s.ManualMin = settings.ManualMin;
            s.ManualMax = settings.ManualMax;
            s.ScalingMode = settings.ScalingMode;
            return s;
        }

        /// <summary>Returns true when label or position changed, so the caller lays out again.</summary>
        public bool ApplySettings(AxisBaseSettings s)
        {
            bool changed = false;
            string label = s.bShowLabel ? s.Label.Resolve(manager.View.Host) : "";
            if (label != layout.Label) { layout.Label = label; changed = true; }
            // Only prefPos is updated; the layout position is left alone, and the returned true
            // tells the caller to lay out again.
            if (prefPos != s.Position) { prefPos = s.Position; changed = true; }
            // This compares against the old settings, so it must run before they are replaced
            // below. The layout's Flipped is what the control uses for its pixel direction.
            if (settings.Flipped != s.Flipped) { layout.Flipped = s.Flipped; changed = true; }
            // A new manual range or scaling mode takes effect only in later calls such as
            // ManualScale; the current scale is not changed here.
            settings = s;
            return changed;
        }

        public override Manager Manager => manager;
        public override ScaleDouble Scale => scale;
        public override AxisLayout Layout => layout;
        public override AxisControl Control => control;
        public override Position PrefPos => prefPos;
        public bool MainAxis => settings.MainAxis;
        public bool Flipped => settings.Flipped;
        public string Name => settings.name;
        public DoubleTickList TickList => settings.TickList;

        public override bool AllowMouseEvents() => manager.View.AllowInteraction;

        /// <summary>
        /// True when the manager holds exactly one base axis.
        /// </summary>
        public override bool IsAlone() => manager.AbManager.Axes.Count == 1;

        /// <summary>
        /// The main axis takes its range from the value axis; other axes go back to their extremes.
        /// </summary>
        public override bool AutoScale()
        {
            // Captures the range before rescaling so the return value reports whether anything
            // moved; for example, a range of 0..10 reset to extremes of 0..10 returns false.
            double min = CurrentScale.Min, max = CurrentScale.Max;
            // The scale is adapted to the value scale only when this is the main axis and a main
            // value axis exists; otherwise it is reset to its extremes.
            if (MainAxis && manager.AcManager.MainAxis != null)
                manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
            else
                CurrentScale.SetRange(CurrentScale.MinExtreme, CurrentScale.MaxExtreme);
            return min != CurrentScale.Min || max != CurrentScale.Max;
        }

        public bool CanManualScale()
        {
            // True only in manual mode, and only when applying the manual range would change the
            // current range, so a second ManualScale in a row returns false.
            return settings.ScalingMode == ScalingMode.Manual &&
                (settings.ManualMin != CurrentScale.Min || settings.ManualMax != CurrentScale.Max);
        }

        public bool ManualScale()
        {
            // NaN or infinite manual bounds are refused and the scale is left untouched.
            if (!CanManualScale() || DoubleEx.IsNaNOrInfinity(settings.ManualMin) || DoubleEx.IsNaNOrInfinity(settings.ManualMax))
                return false;
            CurrentScale.SetRange(settings.ManualMin, settings.ManualMax);
            return true;
        }

        public void SaveToXml(XmlTextWriter xmlOut) => settings.SaveToXml(xmlOut);
    }

    /// <summary>
    /// The strip that shows one axis beside the chart. Pixels run left to right on horizontal axes
    /// and bottom to top on vertical ones; a flipped axis runs the other way.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal abstract class AxisControl : CustomPrintControlChild, IMouseWheelHandler
    {
        /// <summary>
        /// Thickness last set through SetLocalWidth; layouts compare it before and after a pass to
        /// detect a change.
        /// </summary>
        int localWidth;

        protected AxisControl(OrbitView view) : base(view)
        {
            // Double-buffered user painting with redraw on resize; the control joins the view's
            // controls as soon as it is constructed.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            view.Controls.Add(this);
        }

        internal abstract Axis Parent { get; }

        bool Horizontal => Parent.Layout.Align == Alignment.Horizontal;

        int Length => Horizontal ? Width : Height;

        /// <summary>
        /// Index of the last pixel along the axis, never negative: a 201 pixel wide horizontal
        /// strip gives 200, and a zero length gives 0.
        /// </summary>
        public int PixelRange => Math.Max(0, Length - 1);

        /// <summary>
        /// Horizontal unflipped and vertical flipped axes put the minimum at pixel 0. Vertical
        /// unflipped puts it at PixelRange, so values grow upward; for a 201 pixel tall axis,
        /// PixelMin is 200 and PixelMax is 0.
        /// </summary>
        public int PixelMin => (Horizontal != Parent.Layout.Flipped) ? 0 : PixelRange;

        public int PixelMax => (Horizontal != Parent.Layout.Flipped) ? PixelRange : 0;

        /// <summary>
        /// +1 when pixels grow from the minimum toward the maximum, -1 otherwise; with a zero
        /// length both ends are 0 and this is +1.
        /// </summary>
        int Direction => PixelMax >= PixelMin ? 1 : -1;

        /// <summary>The pixel n pixels outside the minimum end, used to give the scale a margin.</summary>
        public int PixelPastMin(int n) => PixelMin - n * Direction;

        /// <summary>
        /// Steps outward past the maximum: a horizontal unflipped axis with PixelRange 200 and n =
        /// 5 gives 205, and a vertical unflipped one gives -5.
        /// </summary>
        public int PixelPastMax(int n) => PixelMax + n * Direction;

        /// <summary>Thickness across the axis (height of a horizontal axis, width of a vertical one).</summary>
        public int LocalWidth => localWidth;

        /// <summary>Sets the thickness and returns it.</summary>
        public int SetLocalWidth(int width)
        {
            localWidth = width;
            // Resizing the control to match also repaints it, through the ResizeRedraw style.
            if (Horizontal) Height = width; else Width = width;
            return width;
        }

        public void HandleMouseWheel(int delta)
        {
            // Ignored unless the axis allows mouse events; for a base axis that means the view
            // allows interaction.
            if (!Parent.AllowMouseEvents())
                return;
            var zoom = Parent as AxisZoom;
            // Only AxisZoom axes zoom. The call gets 0.5 and a factor of 0.8 for a positive delta
            // or 1.25 otherwise; the two factors are reciprocal, since 0.8 × 1.25 = 1.
            if (zoom != null && zoom.ZoomCurrentScale(0.5, delta > 0 ? 0.8 : 1.25))
            {
                // Runs only when the zoom reports a change: lay out again, recalculate paint data,
                // then repaint, in that order so painting uses the new scale's pixels.
                Parent.Manager.LayoutManager.DoLayout();
                Parent.Manager.CalcPaintData(null);
                Parent.Manager.Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Entering the strip makes it the manager's mouse wheel handler, which is how wheel
            // input reaches HandleMouseWheel.
            Parent.Manager.MouseWheelHandler = this;
            base.OnMouseEnter(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The axis layout does all the drawing, over the whole client area.
            Parent.Layout.Paint(e.Graphics, ClientRectangle);
        }
    }

    internal class AxisValueControl : AxisControl
    {
        readonly AxisValue parent;
        public AxisValueControl(AxisValue parent) : base(parent.Manager.View) { this.parent = parent; }
        internal override Axis Parent => parent;
    }

    internal class AxisBaseControl : AxisControl
    {
        readonly AxisBase parent;
        public AxisBaseControl(AxisBase parent) : base(parent.Manager.View) { this.parent = parent; }
        internal override Axis Parent => parent;
    }

    /// <summary>
    /// Ticks, labels and side of one axis; DoLayout recalculates them and reports whether the
    /// axis thickness changed.
    /// </summary>
    internal abstract class AxisLayout
    {
        /// <summary>
        /// Replaced on every DoLayout by the scale's ticks; InternalLayout may blank labels in it.
        /// </summary>
        protected DoubleTickList tickList = new DoubleTickList();
        /// <summary>
        /// Tick mark length in pixels. It is set by InternalLayout and used by Paint, so Paint
        /// depends on a layout pass having run first.
        /// </summary>
        int tickSize;

        protected AxisLayout(Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
        {
            Align = align;
            Position = pos;
            Flipped = flipped;
            Notation = notation;
            ColorIndex = colorIndex;
        }

        public abstract Axis Parent { get; }
        public abstract bool DoLayout(Graphics gfx);

        public Alignment Align { get; set; }
        public Position Position { get; set; }
        public bool Flipped { get; set; }
        public Notation Notation { get; set; }
        public int ColorIndex { get; set; }
        public string Label { get; set; } = "";
        public DoubleTickList TickList => tickList;

        /// <summary>
        /// Measures the labels, blanks those that would overlap, and returns the thickness: one text
        /// line plus tick on a horizontal axis, the widest label plus tick on a vertical one.
        /// </summary>
        protected int InternalLayout(Graphics gfx)
        {
            Font fnt = Parent.Manager.Res.fontAxis;
            Size sz = gfx.MeasureString("]", fnt).ToSize();
            // Half the width of a bracket in the axis font, and at least 2 pixels.
            tickSize = Math.Max(2, sz.Width / 2);
            bool hor = Align == Alignment.Horizontal;
            // Label extents already placed, stored as X = start and Y = end along the axis.
            var used = new List<PointF>();
            // The vertical thickness never falls below two bracket widths, even when every label
            // is short or blanked.
            float widest = sz.Width * 2;
            foreach (DoubleTick t in tickList.ticks)
            {
                SizeF ts = gfx.MeasureString(t.FixedLabel, fnt);
                // Extent along the axis: the text width on a horizontal axis, the text height on a
                // vertical one.
                float len = hor ? ts.Width : ts.Height;
                var r = new PointF(t.pos - len / 2, t.pos + len / 2);
                // A label whose extent overlaps an earlier one is blanked, so ticks earlier in the
                // list win. For example, a 30 wide label at pixel 100 takes 85..115; one at 110
                // would take 95..125, overlaps, and is cleared. Extents that only touch do not
                // count as overlapping.
                if (used.Exists(u => u.X < r.Y && u.Y > r.X))
                    t.UpdateFixedLabel("");
                else
                {
                    used.Add(r);
                    // Only labels that are kept count toward the widest label.
                    widest = Math.Max(widest, ts.Width);
                }
            }
            // A non-empty axis label adds one text line to the thickness.
            int labelLine = string.IsNullOrEmpty(Label) ? 0 : sz.Height;
            return hor ? sz.Height + tickSize + 1 + labelLine : (int)Math.Ceiling(widest) + tickSize + 2 + labelLine;
        }

        public virtual void Paint(Graphics gfx, Rectangle rect)
        {
            var res = Parent.Manager.Res;
            var rm = Parent.Manager.ResManager;
            Font fnt = res.fontAxis;
            // Indices outside the colour pool, including -1, fall back to the foreground colour.
            Color textColor = ColorIndex < 0 || ColorIndex >= res.colorPool.Length ? res.foreColor : res.colorPool[ColorIndex];
            Brush text = rm.ManagedBrush(textColor, false);
            Pen pen = rm.ManagedPen(res.foreColor);
            gfx.FillRectangle(rm.ManagedBrush(res.backColor, false), rect);
            SmoothingMode sm = gfx.SmoothingMode;
            // Antialiasing is switched off for crisp one pixel lines and restored at the end.
            gfx.SmoothingMode = SmoothingMode.None;
            // TopLeft means the near side: the axis line runs along the edge facing the chart, and
            // ticks and labels point away from it.
            bool nearSide = Position == Position.TopLeft;
            if (Align == Alignment.Horizontal)
            {
                // A top axis draws its line at the bottom edge, a bottom axis at the top edge.
                int y = nearSide ? rect.Bottom - 1 : rect.Top;
                int dir = nearSide ? -1 : 1;
                gfx.DrawLine(pen, rect.Left, y, rect.Right - 1, y);
                foreach (DoubleTick t in tickList.ticks)
                {
                    if (t.drawTick) gfx.DrawLine(pen, rect.Left + t.pos, y, rect.Left + t.pos, y + dir * tickSize);
                    SizeF ts = gfx.MeasureString(t.FixedLabel, fnt);
                    float ty = nearSide ? y - tickSize - ts.Height : y + tickSize;
                    // Labels are centred on their tick and clamped into the strip: a 20 pixel
                    // label at tick 3 would start at -7 and is moved to 0.
                    gfx.DrawString(t.FixedLabel, fnt, text, rect.Left + Clamp(t.pos - ts.Width / 2, rect.Width - ts.Width), ty);
                }
                if (!string.IsNullOrEmpty(Label))
                {
                    SizeF ls = gfx.MeasureString(Label, fnt);
                    // The axis label is centred along the strip, on the edge opposite the axis
                    // line.
                    gfx.DrawString(Label, fnt, text, rect.Left + (rect.Width - ls.Width) / 2, nearSide ? rect.Top : rect.Bottom - ls.Height);
                }
            }
            else
            {
                int x = nearSide ? rect.Right - 1 : rect.Left;
                int dir = nearSide ? -1 : 1;
                gfx.DrawLine(pen, x, rect.Top, x, rect.Bottom - 1);
                foreach (DoubleTick t in tickList.ticks)
                {
                    if (t.drawTick) gfx.DrawLine(pen, x, rect.Top + t.pos, x + dir * tickSize, rect.Top + t.pos);
                    SizeF ts = gfx.MeasureString(t.FixedLabel, fnt);
                    float tx = nearSide ? x - tickSize - ts.Width : x + tickSize;
                    gfx.DrawString(t.FixedLabel, fnt, text, tx, rect.Top + Clamp(t.pos - ts.Height / 2, rect.Height - ts.Height));
                }
                if (!string.IsNullOrEmpty(Label))
                {
                    GraphicsState st = gfx.Save();
                    SizeF ls = gfx.MeasureString(Label, fnt);
                    // Moves the origin so that, after the -90 degree rotation, the label reads
                    // bottom to top, centred along the strip, on the edge away from the axis line.
                    gfx.TranslateTransform(nearSide ? rect.Left : rect.Right - ls.Height, rect.Top + (rect.Height + ls.Width) / 2);
                    gfx.RotateTransform(-90);
                    gfx.DrawString(Label, fnt, text, 0, 0);
                    // Restoring the saved state undoes the translation and rotation for later
                    // drawing.
                    gfx.Restore(st);
                }
            }
            gfx.SmoothingMode = sm;
        }

        /// <summary>
        /// Clamps into 0..max; when a label is longer than the strip, max is negative and the
        /// result is 0.
        /// </summary>
        static float Clamp(float v, float max) => Math.Max(0, Math.Min(max, v));
    }

    internal class AxisValueLayout : AxisLayout
    {
        readonly AxisValue parent;

        public AxisValueLayout(AxisValue parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
            : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }

        public override Axis Parent => parent;

        public override bool DoLayout(Graphics gfx)
        {
            // The pixel ratio is updated first because the ticks are computed against the current
            // pixel span.
            parent.CurrentScale.UpdatePixelRatio(parent.Control.PixelMin, parent.Control.PixelMax);
            tickList = parent.CurrentScale.CalcTicks(parent);
            // Labels use the axis's decimal places, whereas base axis labels are formatted by
            // Format without a precision.
            parent.CurrentScale.FormatWithPrecision(parent, parent.DecimalPlaces);
            int old = parent.Control.LocalWidth;
            // SetLocalWidth returns the width it set, so this is true only when the thickness
            // changed.
            return old != parent.Control.SetLocalWidth(InternalLayout(gfx));
        }
    }

    internal class AxisBaseLayout : AxisLayout
    {
        readonly AxisBase parent;

        public AxisBaseLayout(AxisBase parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
            : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }

        public override Axis Parent => parent;

        /// <summary>Numeric ticks of the scale, followed by the labelled ticks of the settings inside the range.</summary>
        public override bool DoLayout(Graphics gfx)
        {
            ScaleDouble sc = parent.CurrentScale;
            sc.UpdatePixelRatio(parent.Control.PixelMin, parent.Control.PixelMax);
            tickList = sc.CalcTicks(parent);
            sc.Format(parent);
            // Named ticks from the settings are appended after the numeric ones. In InternalLayout
            // the numeric labels therefore claim their space first, and an overlapping named label
            // is the one blanked.
            foreach (DoubleTick t in parent.TickList.ticks)
            {
                string label = t.Label.Resolve(parent.Manager.View.Host);
                // Named ticks are skipped when their resolved label is empty or their position
                // lies outside the current range; both bounds count as inside.
                if (!string.IsNullOrEmpty(label) && t.RelativePosition >= sc.Min && t.RelativePosition <= sc.Max)
                    tickList.ticks.Add(new DoubleTick(sc.TransformToPixel(t.RelativePosition), t.RelativePosition, label));
            }
            int old = parent.Control.LocalWidth;
            return old != parent.Control.SetLocalWidth(InternalLayout(gfx));
        }
    }
}
