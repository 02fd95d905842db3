/*
 * Lays out and paints diagram axes. A subclass's DoLayout fills tickList and then calls
 * InternalLayout. InternalLayout measures labels, blanks labels that would crowd on linear scales,
 * and runs CheckTicks to drop overlapping labels and optionally insert the bracketed axis label.
 * It returns the axis thickness in pixels and stores tickSize and textWidth for Paint, so Paint
 * draws correctly only after a layout pass. Paint draws the axis line, tick marks and labels on
 * the edge facing the plot, rotating labels on vertical axes unless the axis is a single unnamed
 * vertical one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using qualeliaShared;
using qualeliaViewUtilities;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    internal abstract class AxisLayout
    {
        #region Field
        /// <summary>
        /// Replaced as a whole by each DoLayout; CheckTicks and the skip loops then edit its labels
        /// in place.
        /// </summary>
        protected DoubleTickList tickList;
        private bool flipped;
        private Position pos;
        private int colorIndex;
        private Alignment align;
        private Notation notation;
        /// <summary>
        /// tickSize is half the measured width of "]". textWidth is the label extent along the
        /// axis, used to centre labels in Paint. InternalLayout is the only code that sets either
        /// one.
        /// </summary>
        int tickSize, textWidth;
        public abstract Axis Parent { get; }
        public abstract bool DoLayout(Graphics gfx);
        private string label = "";
        public AxisLayout(Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
        {
            this.pos = pos;
            this.align = align;
            this.flipped = flipped;
            this.notation = notation;
            this.colorIndex = colorIndex;
            tickList = new DoubleTickList();
        }
        #endregion
        #region protected functions
        /// <summary>
        /// Blanks any label that would overlap an earlier kept label along the axis, so the first
        /// label in list order wins. Kept spans are collected in area, each clamped to start..end.
        /// For example, with start 0, a 30-pixel label at pos 10 gives X = max(0, -5) = 0 and Y =
        /// 30. A following 30-pixel label at pos 25 spans 10 to 40, overlaps that span, and is
        /// blanked.
        /// </summary>
        protected void CheckTicks(Graphics gfx)
        {
            if (tickList.ticks.Count < 1)
            {
                return;
            }

            PointF range;

            range = new PointF();
            float len;
            Font fnt = Parent.Manager.Res.fontAxis;
            List<PointF> area = new List<PointF>();
            int start = 0;
            int end = Parent.Control.PixelRange;
            bool bShowLabel = false;

            // Whether the axis label is shown comes from the parent's own settings type; any
            // parent that is not an AxisBase is cast to AxisValue.
            if (Parent is AxisBase)
            {
                bShowLabel = ((AxisBase)Parent).CreateSettings().bShowLabel;
            }
            else
            {
                bShowLabel = ((AxisValue)Parent).CreateSettings().LabelType != AxisValueLabelType.None;
            }

            // The label is added as an extra first tick so that it wins collisions with tick
            // labels. It sits at the far end on horizontal axes and at pixel 0 on vertical ones,
            // and it draws no tick mark. Both DoLayout overrides replace tickList before this
            // runs, so the label is not inserted twice.
            if (bShowLabel && !string.IsNullOrEmpty(label))
            {
                DoubleTick tick = new DoubleTick(Parent.Layout.align == Alignment.Horizontal ? end : start, double.NaN, "t");
                tick.UpdateFixedLabel("[" + label + "]");
                tick.drawTick = false;

                tickList.ticks.Insert(0, tick);
            }

            foreach (DoubleTick tick in tickList.ticks)
            {
                if (!tick.Visible)
                    continue;

                // Rotated labels occupy their text width along the axis. Only the single unnamed
                // vertical axis draws labels horizontally, so there the text height is what stacks
                // along the axis.
                if (Parent.Layout.align == Alignment.Horizontal || !IsSingleNamelessVertical())
                {
                    len = gfx.MeasureString(tick.FixedLabel, fnt).Width;
                }
                else
                {
                    len = gfx.MeasureString(tick.FixedLabel, fnt).Height;
                }

                // Centres the span on the tick and clamps it so it stays within start..end.
                range.X = Math.Min(end - len, Math.Max(start, tick.pos - len / 2));
                range.Y = range.X + len;
                int iIndex;
                if ((iIndex = area.FindIndex(r => r.X < range.Y && r.Y > range.X)) >= 0)
                {
                    tick.UpdateFixedLabel("");
                    // When a label is set, a tick whose label collides with the first kept span
                    // also loses its tick mark.
                    if (iIndex == 0 && !string.IsNullOrEmpty(label))
                    {
                        tick.drawTick = false;
                    }
                }
                else
                {
                    area.Add(range);
                }
            }
        }

        /// <summary>
        /// Returns the axis thickness across its direction, in pixels, and sets tickSize and
        /// textWidth as a side effect.
        /// </summary>
        protected int InternalLayout(Graphics gfx)
        {
            Font fnt = Parent.Manager.Res.fontAxis;

            // find Tick size
            SizeF size = gfx.MeasureString("]", fnt);
            var sizeRect = size.ToSize();
            // The tick mark length is half the width of "]" in the axis font.
            tickSize = sizeRect.Width / 2;

            // recalc formatted labels for custom stepping
            List<DoubleTick> lst = tickList.ticks;

            // Check for width
            if (IsSingleNamelessVertical())
            {
                // Labels are drawn horizontally here, so the thickness must fit the widest label,
                // with twice the width of "]" as a minimum.
                float width = sizeRect.Width * 2;
                foreach (DoubleTick tick in lst)
                {
                    float f = width;
                    size = gfx.MeasureString(tick.FixedLabel, fnt);
                    width = Math.Max(f, size.Width);
                }
                if ((Parent.CurrentScale is ScaleLin) && lst.Count > 1)
                {
                    // tickScaled is the pixel spacing between linear ticks, and skip is how many
                    // steps one label needs. For example, a text height of 15 and a spacing of 5
                    // give ceil(12 / 5) = 3.
                    int tickScaled = (int)Math.Abs((Parent.Control.PixelRange / tickList.linTickFct));
                    int skip = (int)Math.Ceiling(sizeRect.Height * 0.8 / tickScaled);
                    if (skip > 1)
                    {
                        // Only every skip-th tick keeps its label, counted down from
                        // linStartIndex. With linStartIndex 2 and skip 3 the counter runs 2, 1, 0,
                        // -1, -2, -3, so the third and sixth ticks keep their labels. C#'s % keeps
                        // the sign, so negative counters still reach zero.
                        int iStartIndex = tickList.linStartIndex;
                        foreach (DoubleTick tick in lst)
                            if ((iStartIndex--) % skip != 0)
                                tick.UpdateFixedLabel("");
                    }
                }
                // CheckTicks runs after the skip pass, so it only sees the labels that survived
                // it.
                CheckTicks(gfx);
                // textWidth becomes the text height, which is the extent of a horizontal label
                // along a vertical axis; Paint uses it to centre the label.
                textWidth = sizeRect.Height;
                return (int)Math.Ceiling(width + tickSize);
            }
            else
            {
                // Labels run along the axis here, so despite its name, height tracks the widest
                // label, starting from the width of "]".
                float height = sizeRect.Width;
                foreach (DoubleTick tick in tickList.ticks)
                {
                    float f = height;
                    size = gfx.MeasureString(tick.FixedLabel, fnt);
                    height = Math.Max(f, size.Width);
                }
                if ((Parent.CurrentScale is ScaleLin) && lst.Count > 1)
                {
                    // The spacing is scaled by 0.8 before the division, which leaves each label
                    // some margin. For example, a spacing of 25 gives 20, and a 45-pixel label
                    // then gives skip = ceil(2.25) = 3.
                    int tickScaled = (int)Math.Abs((Parent.Control.PixelRange / tickList.linTickFct * 0.8));
                    int skip = (int)Math.Ceiling(height / tickScaled);
                    if (skip > 1)
                    {
                        int iStartIndex = tickList.linStartIndex;
                        foreach (DoubleTick tick in lst)
                            if ((iStartIndex--) % skip != 0)
                                tick.UpdateFixedLabel("");
                    }
                }
                CheckTicks(gfx);
                textWidth = (int)Math.Ceiling(height);
                // The thickness is one text line plus the tick mark plus one pixel.
                return sizeRect.Height + tickSize + 1;
            }
        }
        #endregion

        #region Public Properties
        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }
        public Alignment Align
        {
            get { return align; }
            set { align = value; }
        }
        public Position Position
        {
            get { return pos; }
            set { pos = value; }
        }
        public Notation Notation
        {
            get { return notation; }
            set { notation = value; }
        }
        public bool Flipped
        {
            get { return flipped; }
            set { flipped = value; }
        }
        public string Label
        {
            get { return label; }
            set { label = value; }
        }
        public DoubleTickList TickList
        {
            get { return tickList; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// True for a vertical axis that Parent.IsAlone reports as alone and that has no label.
        /// Such an axis draws its labels horizontally, so its thickness must fit their width rather
        /// than one rotated text line.
        /// </summary>
        public bool IsSingleNamelessVertical()
        {
            return align == Alignment.Vertical && Parent.IsAlone() && string.IsNullOrEmpty(label);
        }
        #endregion

        #region Paint Functions
        /// <summary>
        /// Centres text of the given width on pos and clamps it into 0..PixelRange. For example,
        /// with PixelRange 100 and width 20: pos 5 gives 0, pos 95 gives 80 because only 5 pixels
        /// remain, and pos 50 gives 40.
        /// </summary>
        private int CalcTextPos(int pos, int width)
        {
            int iPixelRange = Parent.Control.PixelRange;
            if (pos - width / 2 < 0)
                return 0;
            else if (iPixelRange - pos < width / 2)
                return iPixelRange - width;
            else
                return pos - width / 2;
        }
        public virtual void Paint(Graphics gfx, Rectangle clientRect)
        {
            // Rendering quality is lowered so lines come out as crisp single pixels. The caller's
            // settings are restored at the end, leaving its Graphics state as it was.
            CompositingQuality compQuality = gfx.CompositingQuality;
            InterpolationMode interpolation = gfx.InterpolationMode;
            SmoothingMode smoothing = gfx.SmoothingMode;
            gfx.CompositingQuality = CompositingQuality.HighSpeed;
            gfx.InterpolationMode = InterpolationMode.Low;
            gfx.SmoothingMode = SmoothingMode.None;

            ResourceManager resMan = Parent.Manager.ResManager;
            ResourceSettings rs = Parent.Manager.Res;

            // Labels use the pool colour at colorIndex, or the foreground colour when colorIndex
            // is negative. The axis line and ticks always use the foreground colour.
            Brush textBrush = resMan.ManagedBrush(colorIndex < 0 ? rs.foreColor : rs.colorPool[colorIndex], false);
            resMan.ManagedPen(colorIndex < 0 ? rs.foreColor : rs.colorPool[colorIndex]);
            Pen pen = resMan.ManagedPen(rs.foreColor);
            Font fnt = rs.fontAxis;

            // erase background
            gfx.FillRectangle(resMan.ManagedBrush(rs.backColor, false), clientRect);

            int left = clientRect.Left;
            int right = clientRect.Right - 1;
            int top = clientRect.Top;
            int bottom = clientRect.Bottom - 1;

            if (align == Alignment.Horizontal)
            {
                // A BottomRight horizontal axis sits below the plot: its line runs along the top
                // edge, with ticks and labels hanging down from it.
                if (pos == Position.BottomRight)
                {
                    gfx.DrawLine(pen, left, top, right, top);
                    foreach (DoubleTick tick in tickList.ticks)
                    {
                        // draw label and tick
                        if (tick.drawTick)
                            gfx.DrawLine(pen, left + tick.pos, top, left + tick.pos, top + tickSize);
                        gfx.DrawString(tick.FixedLabel, fnt, textBrush,
                            left + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.FixedLabel, fnt).Width),
                            top + tickSize - 1);
                    }
                }
                else
                {
                    // Otherwise the axis lies above the plot, so the line is on the bottom edge,
                    // ticks point up to it, and labels start at the top.
                    gfx.DrawLine(pen, left, bottom, right, bottom);
                    foreach (DoubleTick tick in tickList.ticks)
                    {
                        //	draw label and tick
                        if (tick.drawTick)
                            gfx.DrawLine(pen, left + tick.pos, bottom - tickSize, left + tick.pos, bottom);
                        gfx.DrawString(tick.FixedLabel, fnt, textBrush,
                            left + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.FixedLabel, fnt).Width),
                            top);
                    }
                }
            }
            else // vertical axis
            {
                // A TopLeft vertical axis draws its line on the right edge, with ticks pointing
                // left toward the labels.
                if (pos == Position.TopLeft)
                {
                    gfx.DrawLine(pen, right, top, right, bottom);

                    if (IsSingleNamelessVertical()) // horizontal labels
                    {
                        foreach (DoubleTick tick in tickList.ticks)
                        {
                            // draw label and tick
                            if (tick.drawTick)
                                gfx.DrawLine(pen, right, top + tick.pos, right - tickSize, top + tick.pos);
                            gfx.DrawString(tick.FixedLabel, fnt, textBrush,
                                left, top + CalcTextPos(tick.pos, textWidth));
                        }
                    }
                    else // vertical label
                    {
                        // Each rotated label uses a copy of one 90-degree rotation plus its own
                        // translation. The saved transform is restored after every label, so tick
                        // lines stay unrotated.
                        System.Drawing.Drawing2D.Matrix tmp = gfx.Transform;
                        System.Drawing.Drawing2D.Matrix matNewRotation = new System.Drawing.Drawing2D.Matrix();
                        matNewRotation.Rotate(90.0f, System.Drawing.Drawing2D.MatrixOrder.Append);

                        foreach (DoubleTick tick in tickList.ticks)
                        {
                            // draw label and tick
                            if (tick.drawTick)
                                gfx.DrawLine(pen, right, top + tick.pos, right - tickSize, top + tick.pos);
                            if (tick.FixedLabel.Length > 0)
                            {
                                System.Drawing.Drawing2D.Matrix matLocalRotation = matNewRotation.Clone();
                                // After a 90-degree rotation the text runs downward and its box
                                // extends to the left of the origin, hence the fnt.Height offset.
                                // CalcTextPos centres the label's width on the tick along the
                                // axis.
                                matLocalRotation.Translate(left + fnt.Height + 2, top + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.FixedLabel, fnt).Width), System.Drawing.Drawing2D.MatrixOrder.Append);
                                gfx.Transform = matLocalRotation;
                                gfx.DrawString(tick.FixedLabel, fnt, textBrush, 0, 0);
                                gfx.Transform = tmp;
                            }
                        }
                    }
                }
                else
                {
                    // A vertical axis on the right draws its line on the left edge, with ticks and
                    // labels extending to the right.
                    gfx.DrawLine(pen, left, top, left, bottom);

                    if (IsSingleNamelessVertical()) // horizontal labels
                    {
                        foreach (DoubleTick tick in tickList.ticks)
                        {
                            // draw label and tick
                            if (tick.drawTick)
                                gfx.DrawLine(pen, left, top + tick.pos, left + tickSize, top + tick.pos);
                            gfx.DrawString(tick.FixedLabel, fnt, textBrush,
                                left + tickSize + 1, top + CalcTextPos(tick.pos, textWidth));
                        }
                    }
                    else // vertical label
                    {
                        System.Drawing.Drawing2D.Matrix tmp = gfx.Transform;
                        System.Drawing.Drawing2D.Matrix matNewRotation = new System.Drawing.Drawing2D.Matrix();
                        matNewRotation.Rotate(90.0f, System.Drawing.Drawing2D.MatrixOrder.Append);

                        foreach (DoubleTick tick in tickList.ticks)
                        {
                            //	draw label and tick
                            if (tick.drawTick)
                                gfx.DrawLine(pen, left, top + tick.pos, left + tickSize, top + tick.pos);
                            if (tick.FixedLabel.Length > 0)
                            {
                                System.Drawing.Drawing2D.Matrix matLocalRotation = matNewRotation.Clone();
                                // This matches the left-side placement, shifted right by tickSize
                                // so the labels clear the tick marks.
                                matLocalRotation.Translate(left + fnt.Height + tickSize + 2, top + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.FixedLabel, fnt).Width), System.Drawing.Drawing2D.MatrixOrder.Append);
                                gfx.Transform = matLocalRotation;
                                gfx.DrawString(tick.FixedLabel, fnt, textBrush, 0, 0);
                                gfx.Transform = tmp;
                            }
                        }
                    }
                }
            }
            gfx.CompositingQuality = compQuality;
            gfx.InterpolationMode = interpolation;
            gfx.SmoothingMode = smoothing;
        }
        #endregion
    }
}
