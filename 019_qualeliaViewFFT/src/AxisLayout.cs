/*
 * Shared base for axis layouts. A subclass fills tickList in DoLayout and then calls
 * InternalLayout. InternalLayout measures the tick texts in the axis font, blanks labels on linear
 * scales so the rest keep a minimum spacing, and runs CheckTicks to drop labels that overlap each
 * other or the unit. It returns the thickness the axis control needs. Paint later draws the
 * background, the axis line, the tick marks and the surviving labels for each alignment and
 * position, then calls PaintExtra so subclasses can decorate the band they reserve through
 * GetAdditionalWidth. Tick texts are edited in place, so layout has to run before paint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using qualelia.Utility;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Abstract class that generically describes the layout of an axis.</summary>
    public abstract class AxisLayout
    {
        #region "MEMBERS"
        /// <summary>
        /// Unit text. When it is empty on a vertical axis that is alone, IsSingleNamelessVertical
        /// switches to the compact layout with horizontal text. When it is set, CheckTicks may add
        /// it as a bracketed pseudo-tick.
        /// </summary>
        protected string label;
        protected bool flipped;
        protected Position pos;
        protected int colorIndex;    // Index of color in settings
        protected Alignment align;
        protected Notation notation;
        /// <summary>
        /// Length of the tick marks in pixels. InternalLayout sets it to half the measured width of
        /// ']' in the axis font.
        /// </summary>
        protected int tickSize;
        /// <summary>
        /// Set by InternalLayout: the text height for a single nameless vertical axis, and
        /// otherwise the widest tick text rounded up. Paint reads it only in the single nameless
        /// vertical case, as the extent used to center each label on its tick.
        /// </summary>
        protected int textWidth;
        /// <summary>
        /// Ticks for the current layout. Each DoLayout replaces this list, and InternalLayout and
        /// CheckTicks then edit it in place.
        /// </summary>
        protected DoubleTickList tickList;
        #endregion

        #region "PROPERTIES"

        //-----------------------------------------------------------------------------
        /// <summary>Axis object, to which the layout belongs (abstract).</summary>
        public abstract Axis Parent { get; }
        #endregion

        #region "CONSTRUCTOR / DESTRUCTOR"

        //--------------------------------------------------------
        /// <summary>Constructor of the Layout class.</summary>
        /// <param name="align">Alignment of the axis.</param>
        /// <param name="pos">Position of the axis.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisLayout(Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
        {
            this.label = "";
            this.pos = pos;
            this.align = align;
            this.flipped = flipped;
            this.notation = notation;
            this.colorIndex = colorIndex;
            // The list starts empty so Paint and TickList have a list to use before the first
            // DoLayout.
            this.tickList = new DoubleTickList();
        }

        #endregion

        #region "PUBLIC METHODS"

        //-----------------------------------------------------------------------------
        /// <summary>Calculates the layout of this axis/cursor (abstract).</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <returns>True if new layout is required.</returns>
        public abstract bool DoLayout(Graphics gfx);


        //-----------------------------------------------------------------------------
        /// <summary>Check generated ticks for labels drawing.</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <remarks>
        /// Don't draw the labels of the ticks that are too close with the previous drawn
        /// tick label or other drawn object i.e. the axis unit.</remarks>
        protected void CheckTicks(Graphics gfx)
        {
            // With one tick or none there is nothing to collide, so such a list is left unchanged,
            // and no unit tick is added.
            if (this.tickList.ticks.Count > 1)
            {
                PointF range = new PointF();
                float textLength;

                Font textFont = this.Parent.Manager.GetResourceSettings().fontAxis;

                // Create reserved blocks
                List<PointF> blocks = new List<PointF>();
                // Each reserved block is a first and last pixel along the axis, stored in a PointF
                // as X and Y, clamped to the range 0 to PixelRange.
                int firstPix = 0;
                int lastPix = this.Parent.Control.PixelRange;

                // Add axis unit to ticklist
                if (!String.IsNullOrEmpty(label) && Parent.Manager.GetShowUnitsAb())
                {
                    // The unit goes at PixelRange on horizontal axes and at pixel 0 on vertical
                    // ones. It is inserted first, so it reserves its block before any value label.
                    // It carries NaN as its value and has no tick mark.
                    DoubleTick unit = new DoubleTick(this.Parent.Layout.align == Alignment.Horizontal ? lastPix : firstPix, double.NaN);
                    unit.text = "[" + label + "]";  // Unit
                    unit.drawTick = false;  // Do not draw tick of unit
                    this.tickList.ticks.Insert(0, unit);
                }

                foreach (DoubleTick tick in this.tickList.ticks)
                {
                    if (!String.IsNullOrEmpty(tick.text))
                    {
                        // Each label is measured along the axis. Width is used when the text runs
                        // along the axis, and height is used for the single nameless vertical
                        // case, where the text is horizontal across a vertical axis.
                        if (this.Parent.Layout.align == Alignment.Horizontal || !IsSingleNamelessVertical())
                        {
                            // Horizontal or vertical with label
                            // Get width of tick
                            textLength = gfx.MeasureString(tick.text, textFont).Width;
                        }
                        else
                        {
                            // Vertical without label
                            // Get height of tick
                            textLength = gfx.MeasureString(tick.text, textFont).Height;
                        }

                        // The block is centered on the tick and then clamped inside the axis.
                        // Example: with PixelRange 500, a text 40 wide and a tick at 490, max(0,
                        // 470) is 470, then min(460, 470) is 460, so the block runs from 460 to
                        // 500.
                        range.X = Math.Min(lastPix - textLength, Math.Max(firstPix, tick.pos - textLength / 2));   // First pixel of block
                        range.Y = range.X + textLength;  // Last pixel of block

                        // The overlap test against earlier blocks uses open intervals, so blocks
                        // that only touch at an edge do not collide. Earlier ticks in the list
                        // win, so the unit always keeps its place.
                        int found = blocks.FindIndex(r => r.X < range.Y && r.Y > range.X);
                        if (found >= 0)
                        {
                            // Tick covers an other reserved block
                            tick.text = "";  // Reset text
                            // When a label is set, block 0 is treated as the unit's block. A tick
                            // whose label would hit the unit loses its mark as well as its text.
                            if (found == 0 && !String.IsNullOrEmpty(label))
                            {
                                // Covers the axis unit
                                tick.drawTick = false;  // Do not draw tick
                            }
                        }
                        else
                        {
                            // Blanked labels reserve nothing, so a later tick may still claim that
                            // space.
                            blocks.Add(range);
                        }
                    }
                }
            }
        }



        //-----------------------------------------------------------------------------
        /// <summary>internal layout calculations, after filling the TickList!!</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        protected int InternalLayout(Graphics gfx)
        {
            // Must run after tickList is filled. It returns the axis thickness across the axis in
            // pixels, including GetAdditionalWidth. The size of ']' sets the tick length and the
            // text height used below.
            Font textFont = this.Parent.Manager.GetResourceSettings().fontAxis;
            SizeF StrSize = gfx.MeasureString("]", textFont);
            Size size = StrSize.ToSize();
            this.tickSize = size.Width / 2;
            List<DoubleTick> tList = tickList.ticks;

            // Single vertical layout without label
            if (IsSingleNamelessVertical())
            {
                // Vertical axis with horizontal labels: the thickness is the widest label, but at
                // least two ']' widths, plus the tick length.
                float maxRequ = size.Width * 2;
                foreach (DoubleTick tick in tList)
                {
                    float prevRequ = maxRequ;
                    StrSize = gfx.MeasureString(tick.text, textFont);
                    maxRequ = Math.Max(prevRequ, StrSize.Width);
                }

                #region "TEXT SHORTENING"
                if (this.Parent.CurrentScale is ScaleLin && tList.Count > 1)
                {
                    // Applies only to linear scales. This code takes PixelRange divided by
                    // linTickFct as the pixel spacing of neighbouring ticks, and each label needs
                    // 0.8 of a text height. Example: PixelRange 200, linTickFct 20 and text height
                    // 16 give spacing 10 and factor ceil(12.8/10)=2, so every second label is
                    // kept.
                    int tickSpaceMinimal = (int)Math.Abs(this.Parent.Control.PixelRange / this.tickList.linTickFct);
                    int factor = (int)Math.Ceiling(size.Height * 0.8 / tickSpaceMinimal);
                    if (factor > 1)
                    {
                        // we need an overal shorten factor first a correct ref
                        int refPos = this.tickList.linStartIndex;

                        foreach (DoubleTick tick in tList)
                        {
                            // refPos starts at linStartIndex and counts down once per tick. A
                            // label is kept only where the count is an exact multiple of factor,
                            // so the pattern is anchored to the tick index and not to the start of
                            // the list.
                            if (refPos-- % factor != 0)
                            {
                                tick.text = "";
                            }
                        }
                    }
                }
                #endregion "TEXT SHORTENING"

                // Overlap removal runs after thinning, so it only sees the labels that remain.
                CheckTicks(gfx);

                // In this layout textWidth holds the text height, which Paint uses to center
                // labels vertically on their ticks.
                this.textWidth = size.Height;
                // Example: a widest label of 30.4, a tick size of 4 and no extra band give
                // ceil(34.4)=35 pixels.
                return (int)Math.Ceiling((maxRequ + this.tickSize)) + GetAdditionalWidth();
            }
            else // Horizontal layout, or vertical layout with label
            {
                // Here the text runs along the axis, so the thickness is one text height plus the
                // tick plus one pixel. The widest label is still measured because it sets the
                // thinning factor.
                float maxRequ = size.Width;
                foreach (DoubleTick tick in this.tickList.ticks)
                {
                    float prevRequ = maxRequ;
                    StrSize = gfx.MeasureString(tick.text, textFont);
                    maxRequ = Math.Max(prevRequ, StrSize.Width);
                }


                #region "TEXT SHORTENING"
                if (this.Parent.CurrentScale is ScaleLin && tList.Count > 1)
                {
                    // Here the tick spacing is scaled by 0.8 and compared with the widest label.
                    // Example: PixelRange 400 and linTickFct 10 give spacing 32, and a 70-pixel
                    // label gives ceil(2.19)=3, so every third label is kept.
                    int tickSpaceMinimal = (int)Math.Abs(this.Parent.Control.PixelRange / this.tickList.linTickFct * 0.8);
                    int factor = (int)Math.Ceiling(maxRequ / tickSpaceMinimal);
                    if (factor > 1)
                    {
                        // we need an overal shorten factor first a correct ref
                        int refPos = this.tickList.linStartIndex;

                        foreach (DoubleTick tick in tList)
                        {
                            if (refPos-- % factor != 0)
                            {
                                tick.text = "";
                            }
                        }
                    }
                }
                #endregion "TEXT SHORTENING"

                CheckTicks(gfx);

                this.textWidth = (int)Math.Ceiling(maxRequ);
                // Example: a text height of 16, a tick size of 4 and a 20-pixel color band give
                // 16+4+1+20=41.
                return size.Height + this.tickSize + 1 + GetAdditionalWidth();
            }
        }

        /// <summary>
        /// Extra thickness for a band a subclass paints in PaintExtra. InternalLayout adds it to
        /// the size it returns, and Paint moves the axis line past it.
        /// </summary>
        public virtual int GetAdditionalWidth()
        {
            return 0;
        }

        /// <summary>
        /// Called at the end of Paint, after the ticks and labels, with the same client rectangle.
        /// The base class draws nothing.
        /// </summary>
        protected virtual void PaintExtra(Graphics gfx, Rectangle clientRectangle)
        {
        }

        #endregion "PUBLIC METHODS"

        #region "PROTECTED METHODS"

        #endregion "PROTECTED METHODS"

        #region "PRIVATE METHODS"

        #endregion "PRIVATE METHODS"

        #region "PROPERTIES"

        //-----------------------------------------------------------------------------
        /// <summary>Index of color in settings (read-/writeable).</summary>
        public int ColorIndex
        {
            get { return this.colorIndex; }
            set { this.colorIndex = value; }
        }


        //-----------------------------------------------------------------------------
        /// <summary>Alignment of the axis (read-/writeable).</summary>
        public Alignment Align
        {
            get { return this.align; }
            set { this.align = value; }
        }


        //-----------------------------------------------------------------------------
        /// <summary>Position of the axis (read-/writeable).</summary>
        public Position Position
        {
            get { return this.pos; }
            set { this.pos = value; }
        }


        //-----------------------------------------------------------------------------
        /// <summary>Notation format of the axis (read-/writeable)(scientific/standard).</summary>
        public Notation Notation
        {
            get { return this.notation; }
            set { this.notation = value; }
        }

        // Orientation of the axis
        public bool Flipped
        {
            get { return this.flipped; }
            set { this.flipped = value; }
        }

        // Label
        public string Label
        {
            get { return this.label; }
            // A changed label affects IsSingleNamelessVertical and the unit tick, so the control
            // size follows it only after the next DoLayout.
            set { this.label = value; }
        }

        //-----------------------------------------------------------------------------
        /// <summary>Get TickList (readonly).</summary>
        public DoubleTickList TickList
        {
            // Returns the list object itself. DoLayout replaces that object, so a reference kept
            // from an earlier call keeps showing the old ticks.
            get { return this.tickList; }
        }

        #endregion "PROPERTIES"

        public bool IsSingleNamelessVertical()
        {
            // True for a vertical axis with no label whose parent reports IsAlone. Both
            // InternalLayout and Paint switch to horizontal label text in this case.
            return this.align == Alignment.Vertical && this.Parent.IsAlone() && String.IsNullOrEmpty(this.label);
        }


        #region "INTERNAL_METHODS"

        //-----------------------------------------------------------------------------
        /// <summary>Calculate starting position of the text.</summary>
        /// <returns>Starting position of the text.</returns>
        private int CalcTextPos(int pos, int width)
        {
            // Returns the start of a text of the given extent, centered on pos but kept inside 0
            // to PixelRange. Example: with PixelRange 300 and width 40, pos 290 gives 260, pos 10
            // gives 0 and pos 100 gives 80.
            int firstPixel = 0;
            int lastPixel = this.Parent.Control.PixelRange;

            if (pos - width / 2 < firstPixel)
            {
                // Text will be drawn outside control (near the begin)
                return firstPixel;
            }
            else if (lastPixel - pos < width / 2)
            {
                // Text will be drawn outside control (near the end)
                return lastPixel - width;
            }
            else
            {
                // Center text
                return pos - width / 2;
            }
        }


        //-----------------------------------------------------------------------------


        #region "GDI PAINTING"
        //-----------------------------------------------------------------------------
        /// <summary>Virtual painting method (for GDI).</summary>
        public virtual void Paint(Graphics gfx, Rectangle clientRect)
        {
            // The three rendering settings are saved and switched to fast, unsmoothed drawing for
            // one-pixel lines, then restored at the end of Paint.
            CompositingQuality prevCompositingQuality = gfx.CompositingQuality;
            InterpolationMode prevInterpolationMode = gfx.InterpolationMode;
            SmoothingMode prevSmoothingMode = gfx.SmoothingMode;

            gfx.CompositingQuality = CompositingQuality.HighSpeed;
            gfx.InterpolationMode = InterpolationMode.Low;
            gfx.SmoothingMode = SmoothingMode.None;

            ResourceManager resMan = this.Parent.Manager.ResourceManager;
            ResourceSettings resSet = this.Parent.Manager.GetResourceSettings();
            // Labels use the pool color at colorIndex, or the fore color when the index is
            // negative. The axis line and tick marks use the fore color.
            Brush foreBrush = resMan.ManagedBrush(this.colorIndex < 0 ? resSet.foreColor : resSet.colorPool[colorIndex], false);
            resMan.ManagedPen(this.colorIndex < 0 ? resSet.foreColor : resSet.colorPool[colorIndex]);
            Pen penAxis = resMan.ManagedPen(resSet.foreColor);
            Font font = resSet.fontAxis;

            // Fill rectangle
            gfx.FillRectangle(resMan.ManagedBrush(resSet.backColor, false), clientRect);

            // Right and bottom are taken as inclusive last pixels. Tick positions are offsets from
            // the left or top of the rectangle.
            int firstX = clientRect.Left;
            int lastX = clientRect.Right - 1;
            int firstY = clientRect.Top;
            int lastY = clientRect.Bottom - 1;
            if (align == Alignment.Horizontal)
            {
                // Bottom axis: the line sits at the top edge, moved down past any extra band, with
                // ticks pointing down and labels just below them.
                if (pos == Position.BottomRight)
                {
                    firstY = firstY + GetAdditionalWidth();
                    gfx.DrawLine(penAxis, firstX, firstY, lastX, firstY);
                    // Draw ticks with values
                    foreach (DoubleTick tick in this.tickList.ticks)
                    {
                        if (tick.IsValid)
                        {
                            if (tick.drawTick)
                            {
                                gfx.DrawLine(penAxis, firstX + tick.pos, firstY, firstX + tick.pos, firstY + this.tickSize);
                            }
                            gfx.DrawString(tick.text, font, foreBrush, firstX + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.text, font).Width), firstY + this.tickSize - 1);
                        }
                    }
                }
                else
                {
                    // Top axis: the line sits at the bottom edge, moved up past any extra band,
                    // with ticks pointing up and labels at the top of the rectangle.
                    lastY = lastY - GetAdditionalWidth();
                    gfx.DrawLine(penAxis, firstX, lastY, lastX, lastY);
                    // Draw ticks with values
                    foreach (DoubleTick tick in this.tickList.ticks)
                    {
                        if (tick.IsValid)
                        {
                            if (tick.drawTick)
                            {
                                gfx.DrawLine(penAxis, firstX + tick.pos, lastY - this.tickSize, firstX + tick.pos, lastY);
                            }
                            gfx.DrawString(tick.text, font, foreBrush, firstX + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.text, font).Width), firstY);
                        }
                    }
                }
            }
            else
            {
                // Left position: the line sits at the right edge, moved left past any extra band,
                // with ticks pointing left from it.
                if (pos == Position.Left)
                {
                    lastX = lastX - GetAdditionalWidth();
                    gfx.DrawLine(penAxis, lastX, firstY, lastX, lastY);
                    // Draw ticks with values
                    if (IsSingleNamelessVertical())
                    {
                        foreach (DoubleTick tick in this.tickList.ticks)
                        {
                            if (tick.IsValid)
                            {
                                // Draw ticks at the right side
                                if (tick.drawTick)
                                {
                                    gfx.DrawLine(penAxis, lastX, firstY + tick.pos, lastX - this.tickSize, firstY + tick.pos);
                                }
                                // Horizontal text starts at the left edge and is centered on the
                                // tick using textWidth, which holds the text height here.
                                gfx.DrawString(tick.text, font, foreBrush, firstX, firstY + CalcTextPos(tick.pos, this.textWidth));
                            }
                        }
                    }
                    else
                    {
                        // Each label is drawn in a frame translated to its spot and rotated 90
                        // degrees. The saved transform is restored before the next tick, so
                        // rotations never accumulate. After the rotation the glyphs extend toward
                        // smaller x by their height, which is why font.Height is added.
                        Matrix originalMatrix = gfx.Transform;
                        foreach (DoubleTick tick in this.tickList.ticks)
                        {
                            if (tick.IsValid)
                            {
                                // Draw ticks at the right side
                                if (tick.drawTick)
                                {
                                    gfx.DrawLine(penAxis, lastX, firstY + tick.pos, lastX - this.tickSize, firstY + tick.pos);
                                }
                                // Empty labels skip the transform work, but the tick mark above
                                // may still be drawn.
                                if (tick.text.Length > 0)
                                {
                                    gfx.TranslateTransform(firstX + font.Height + 2, firstY + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.text, font).Width));
                                    gfx.RotateTransform(90);
                                    gfx.DrawString(tick.text, font, foreBrush, 0, 0);
                                    gfx.Transform = originalMatrix;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other vertical positions: the line sits at the left edge, moved right past
                    // any extra band, with ticks pointing right and labels placed beyond the tick
                    // length.
                    firstX = firstX + GetAdditionalWidth();
                    gfx.DrawLine(penAxis, firstX, firstY, firstX, lastY);
                    // Draw ticks with values
                    if (IsSingleNamelessVertical())
                    {
                        foreach (DoubleTick tick in this.tickList.ticks)
                        {
                            if (tick.IsValid)
                            {
                                // Draw ticks at the left side
                                if (tick.drawTick)
                                {
                                    gfx.DrawLine(penAxis, firstX, firstY + tick.pos, firstX + this.tickSize, firstY + tick.pos);
                                }
                                gfx.DrawString(tick.text, font, foreBrush, firstX + this.tickSize + 1, firstY + CalcTextPos(tick.pos, this.textWidth));
                            }
                        }
                    }
                    else
                    {
                        Matrix originalMatrix = gfx.Transform;
                        foreach (DoubleTick tick in this.tickList.ticks)
                        {
                            if (tick.IsValid)
                            {
                                // Draw ticks at the left side
                                if (tick.drawTick)
                                {
                                    gfx.DrawLine(penAxis, firstX, firstY + tick.pos, firstX + this.tickSize, firstY + tick.pos);
                                }
                                if (tick.text.Length > 0)
                                {
                                    gfx.TranslateTransform(firstX + font.Height + this.tickSize + 2, firstY + CalcTextPos(tick.pos, (int)gfx.MeasureString(tick.text, font).Width));
                                    gfx.RotateTransform(90);
                                    gfx.DrawString(tick.text, font, foreBrush, 0, 0);
                                    gfx.Transform = originalMatrix;
                                }
                            }
                        }
                    }
                }
            }

            // Subclass decorations are drawn last, over the axis, before the settings are
            // restored.
            PaintExtra(gfx, clientRect);

            gfx.CompositingQuality = prevCompositingQuality;
            gfx.InterpolationMode = prevInterpolationMode;
            gfx.SmoothingMode = prevSmoothingMode;
        }
        #endregion "GDI PAINTING"

        #endregion "INTERNAL_METHODS"
    }
}
