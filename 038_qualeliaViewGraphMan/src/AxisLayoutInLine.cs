using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.Logging;
using qualelia.View.GraphMan.Extensions;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Axis layout that draws ticks and labels on a strip next to the plot; vertical axes are drawn
    /// in a rotated coordinate space.
    /// </summary>
    public class AxisLayoutInLine : AxisLayout
    {
        public AxisLayoutInLine(Axis axis, bool bVertical, bool bAlignLeftOrTop)
            : base(axis, bVertical, bAlignLeftOrTop)
        {
        }

        // this function is responsible for drawing the axis scale in a
        // vertical position at left or right side of the axis
        // rect: specifies the place of the axis only in the coordinates of gfx
        // the parent function moves the axis into the correct viewport
        private void DrawNormalized(Graphics gfx, Rectangle rect)
        {
            // Get width and height of rectangle
            int width = rect.Width;
            // For vertical axes the caller swaps width and height, so height here is always the
            // thickness of the strip.
            int height = rect.Height;

            // x coordinate where major ticks and ticks with text start
            int xAxisTick1 = bAlignLeftOrTop ? tickSize : height - tickSize;

            // x coordinate where minor ticks start
            int xAxisTick2 = bAlignLeftOrTop ? tickSize * 2 / 3 : height - tickSize * 2 / 3;

            // x coordinate of the axis line
            int xAxis = bAlignLeftOrTop ? 0 : height - 1;

            // x coordinate of the division texts
            int xAxisText = bAlignLeftOrTop ? tickSize : height - sizeFont.Height - tickSize;

            // center text with tick
            System.Drawing.StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            // select text brush with channel colour
            Brush curBrush = gdi.brushText;
            YAxis ya = axis as YAxis;
            if (ya != null && ya.channelRefs.Count > 0)
                curBrush = gdi.brushChannel[ya.channelRefs[0].ColorIndex];

            // Labels may stick out past the axis ends by half a tick; beyond that they are pinned
            // to the end and aligned inwards.
            int offSet = (int)(tickSize * 0.5);

            // if axis is vertical: draw all lines and texts vertically
            if (bVertical)
            {
                Matrix curMatrix = gfx.Transform;
                Matrix textMatrix = new Matrix();
                // Vertical labels are rotated by -90 degrees and translated to each tick, then the
                // saved transform is restored.
                textMatrix.Rotate(-90, MatrixOrder.Append);

                foreach (Scale.Division div in divisions)
                {
                    int yPos = div.Pos;

                    // text not empty, so we draw
                    if (div.Text.Length > 0)
                    {
                        gfx.DrawLine(gdi.penAxis, xAxisTick1, yPos, xAxis, yPos);

                        // get size of text and check if we are inside snapshot
                        var textSize = gfx.MeasureString(div.Text, gdi.fontAxis);
                        if (yPos - textSize.Width / 2 < -offSet)
                        {
                            format.Alignment = StringAlignment.Far;
                            yPos = -offSet;
                        }
                        else if (yPos + textSize.Width / 2 > pixelRange + offSet)
                        {
                            format.Alignment = StringAlignment.Near;
                            yPos = pixelRange + offSet;
                        }
                        else
                        {
                            format.Alignment = StringAlignment.Center;
                        }

                        // perform text transform at the end of the axis limit
                        Matrix newMatrix = textMatrix.Clone();
                        newMatrix.Translate(xAxisText + rect.Left, yPos + rect.Top, MatrixOrder.Append);
                        gfx.Transform = newMatrix;
                        gfx.DrawString(div.Text, gdi.fontAxis, curBrush, 0, 0, format);

                        gfx.Transform = curMatrix;
                    }
                    else
                    {
                        if (div.Minor)
                            gfx.DrawLine(gdi.penAxis, xAxisTick2, yPos, xAxis, yPos);
                        else
                            gfx.DrawLine(gdi.penAxis, xAxisTick1, yPos, xAxis, yPos);
                    }
                }

                // draw axis between ticks
                ISegmentedAxis segAxis = axis as ISegmentedAxis;
                if (segAxis == null)
                {
                    if (axis is HdLengthAxis)
                    {
                        // Length axes draw the axis line only over the ranges stored in tag by
                        // OnLayout, leaving gaps.
                        var ranges = tag as List<KeyValuePair<float, float>>;
                        if (ranges != null)
                        {
                            foreach (var range in ranges)
                            {
                                var y1 = range.Key;
                                var y2 = range.Value;
                                gfx.DrawLine(gdi.penAxis, xAxis, y1, xAxis, y2);
                            }
                        }
                    }
                    else
                    {
                        gfx.DrawLine(gdi.penAxis, xAxis, 0, xAxis, pixelRange);
                    }
                }
                else
                {
                    foreach (ScaleSegment seg in segAxis.GetScaleSegments())
                    {
                        gfx.DrawLine(gdi.penAxis, xAxis, seg.pixelBegin, xAxis, seg.pixelEnd);
                    }
                }

                // at the end, as we want to draw on top
                // draw the zoom icon when the mouse hovers on this axis
                if (zoomArrowIndex >= 0)
                {
                    gfx.DrawImageUnscaled(GdiResources.zoomVertical.Images[zoomArrowIndex],
                        2, 2);
                }

            }
            else
            {
                // same as before, now draw axis horizontally
                foreach (Scale.Division div in divisions)
                {
                    int xPos = div.Pos;

                    if (div.Text.Length > 0)
                    {
                        gfx.DrawLine(gdi.penAxis, xPos, xAxisTick1, xPos, xAxis);

                        var textWidth = gfx.MeasureString(div.Text, gdi.fontAxis);

                        // check if we are inside snapshot
                        if (xPos - textWidth.Width / 2 < -offSet)
                        {
                            format.Alignment = StringAlignment.Near;
                            xPos = -offSet;
                        }
                        else if (xPos + textWidth.Width / 2 > pixelRange + offSet)
                        {
                            format.Alignment = StringAlignment.Far;
                            xPos = pixelRange + offSet;
                        }
                        else
                        {
                            format.Alignment = StringAlignment.Center;
                        }

                        // draw string here
                        gfx.DrawString(div.Text, gdi.fontAxis, curBrush, xPos, xAxisText, format);
                    }
                    else
                    {
                        if (div.Minor)
                            gfx.DrawLine(gdi.penAxis, xPos, xAxisTick2, xPos, xAxis);
                        else
                            gfx.DrawLine(gdi.penAxis, xPos, xAxisTick1, xPos, xAxis);
                    }
                }

                ISegmentedAxis segAxis = axis as ISegmentedAxis;
                if (segAxis == null)
                {
                    // For horizontal axes any ranges in tag are used, not only on length axes;
                    // without them one full line is drawn.
                    var ranges = tag as List<KeyValuePair<float, float>>;
                    if (ranges != null)
                    {
                        foreach (var range in ranges)
                        {
                            var x1 = range.Key;
                            var x2 = range.Value;
                            gfx.DrawLine(gdi.penAxis, x1, xAxis, x2, xAxis);
                        }
                    }
                    else
                    {
                        gfx.DrawLine(gdi.penAxis, 0, xAxis, pixelRange, xAxis);
                    }
                }
                else
                {
                    foreach (ScaleSegment seg in segAxis.GetScaleSegments())
                    {
                        gfx.DrawLine(gdi.penAxis, seg.pixelBegin, xAxis, seg.pixelEnd, xAxis);
                    }
                }

                if (zoomArrowIndex >= 0)
                {
                    gfx.DrawImageUnscaled(GdiResources.zoom.Images[zoomArrowIndex],
                        pixelRange - 35 - 2, 2);
                }
            }
        }

        public override void SetDrawingLimits(Rectangle rectOuter, Rectangle rectInner)
        {
            if (bVertical)
            {
                // The last pixel index is Height - 1, so divisions are placed in 0..Height - 1.
                pixelRange = rectInner.Height - 1;
                drawingOffset = 1 + rectInner.Top - rectInner.Bottom;
            }
            else
            {
                pixelRange = rectInner.Width - 1;
                drawingOffset = 0;
            }
        }

        public override int OnLayout(Graphics gfx, Scale scale)
        {
            // calculate size of 0 in axisfont
            sizeFont = gfx.MeasureString("0", gdi.fontAxis).ToSize();

            // take half the size for ticksize
            tickSize = sizeFont.Width / 2;

            // get amount of divisions
            divisions = scale.CreateDivisions(axis, pixelRange, out int iStart, out double tickPercentage);
            // Starts from the width of "0" so the label spacing check is never based on zero
            // width.
            float maxWidth = sizeFont.Width;

            // get all info about divisionsize (texts, pixelranges taken)
            var divSizes = CalculateWidth(gfx, ref maxWidth);

            if (divisions.Length > 1)
            {
                // check if full precency too close together
                // if so, show only some
                if (scale.IsLinear)
                {
                    // 80 % of one step's pixel width is the room assumed for a label; e.g. 500 px,
                    // a 0.1 step and 60 px labels give 40 px and show every 2nd label.
                    var tickSpan = (int)Math.Abs(pixelRange * tickPercentage * 0.8);

                    // A step under about 1.25 px makes tickSpan zero; the float division then
                    // gives infinity and the int cast an undefined large value.
                    var everyNth = (int)Math.Ceiling(maxWidth / tickSpan);
                    if (everyNth > 1)
                    {
                        foreach (var div in divisions)
                        {
                            // Counting down from iStart keeps the shown labels aligned to round
                            // values instead of to the first visible tick.
                            if (iStart-- % everyNth != 0)
                                div.Text = string.Empty;
                        }
                    }
                }

                if (scale is ScaleLogDouble)
                {
                    HideOverlappingDivisionTexts(divSizes);
                }
            }

            // Length scales hide their own divisions and supply the pixel ranges used later to
            // draw the broken axis line.
            if (scale is HdLengthScale s)
            {
                s.HideDivisions(gfx, axis, divisions);
                tag = s.NoGapRangesPx;
            }

            // The axis strip is one and a half text lines thick.
            return sizeFont.Height * 3 / 2;
        }

        /// <summary>
        /// This function calculates the boundaries (in pixels) of each division. (start pos of text, end pos of text)
        /// For the first and last division, the limits are on the side of the snapshot
        /// </summary>
        /// <returns></returns>
        protected override PointF[] GetDivisionRects(List<SizeF> divSizes)
        {
            PointF[] rects = new PointF[divisions.Length];

            if (bVertical)
            {
                for (int i = 0; i < divisions.Length; i++)
                {
                    Scale.Division current = divisions[i];
                    float sizeText = divSizes[i].Width / 2;

                    // take into account the case where next/previous "text" comes from inside the snapshot
                    float topPoint, bottomPoint;
                    // Labels at the ends that would stick out of the axis are treated as pinned to
                    // the end, matching how DrawNormalized draws them.
                    if (i == 0 && (current.Pos + sizeText > pixelRange))
                    {
                        topPoint = pixelRange;
                        bottomPoint = pixelRange - 2 * sizeText;
                    }
                    else if (i == divisions.Length - 1 && (current.Pos - sizeText < 0))
                    {
                        topPoint = 2 * sizeText;
                        bottomPoint = 0;
                    }
                    else
                    {
                        // the next/previous text is totally outside the snapshot: take the position of the division (not of the text)
                        topPoint = current.Pos + sizeText;
                        bottomPoint = current.Pos - sizeText;
                    }

                    rects[i] = new PointF(topPoint, bottomPoint);
                }
            }
            else
            {
                for (int i = 0; i < divisions.Length; i++)
                {
                    Scale.Division current = divisions[i];
                    float sizeText = divSizes[i].Width / 2;

                    // take into account the case where next/previous "text" comes from inside the snapshot
                    float leftPoint, rightPoint;
                    if (i == 0 && (current.Pos - sizeText < 0))
                    {
                        leftPoint = 0;
                        rightPoint = 2 * sizeText;
                    }
                    else if (i == divisions.Length - 1 && (current.Pos + sizeText > pixelRange))
                    {
                        leftPoint = pixelRange - 2 * sizeText;
                        rightPoint = pixelRange;
                    }
                    else
                    {
                        // the next/previous text is totally outside the snapshot: take the position of the division (not of the text)
                        leftPoint = current.Pos - sizeText;
                        rightPoint = current.Pos + sizeText;
                    }

                    // Horizontal bounds are negated so that they run in the same direction as the
                    // vertical ones when compared.
                    rects[i] = new PointF(-leftPoint, -rightPoint); // the points are inverted here to be able to sort the list
                }
            }

            return rects;
        }

        public override void OnPaint(Graphics gfx, Rectangle rect)
        {
            if (rect.Width == 0 && rect.Height == 0)
            {
                qualeliaLogger.DebugFormat("AxisLayoutInLine tried to paint empty rectangle {0}", rect);
                return;
            }

            try
            {
                // save transform to not interfere with other drawings performed after axis drawing
                Matrix oldT = gfx.Transform;

                // if different from zero: something in snapshot changed position
                // thats why we calculate axis from 0, 0 position
                if (rect.Left != 0 || rect.Top != 0)
                {
                    Matrix newT = gfx.Transform.Clone();
                    newT.Translate(rect.Left, rect.Top);
                    gfx.Transform = newT;
                }

                // black out background of axis
                gfx.FillRectangle(gdi.brushBackground, 0, 0, rect.Width, rect.Height);

                // if vertical get rectangle as if it is horizontal by flipping x and width, and y and height
                if (bVertical)
                {
                    Rectangle newRect = new Rectangle(rect.X, rect.Y, rect.Height, rect.Width);
                    DrawNormalized(gfx, newRect);
                }
                else
                {
                    DrawNormalized(gfx, rect);
                }

                gfx.Transform = oldT;
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat(
                    "{0}: AxisLayoutInLine.OnPaint for rect {1} failed with error {2}",
                    axis.Manager.Name, rect, e);
            }
        }

        /// <summary>
        /// Divisions, tag and font sizes are not copied; the clone needs OnLayout before it can
        /// paint.
        /// </summary>
        public override AxisLayout Clone()
        {
            return new AxisLayoutInLine(axis, bVertical, bAlignLeftOrTop)
            {
                drawingOffset = this.drawingOffset,
                pixelRange = this.pixelRange,
                zoomArrowIndex = this.zoomArrowIndex,
            };
        }
    }
}
