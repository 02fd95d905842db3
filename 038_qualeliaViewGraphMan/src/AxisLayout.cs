using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Base for drawing one axis: holds the tick divisions from the scale and the pixel range, and
    /// handles dragging, zoom icon state and hiding overlapping labels.
    /// </summary>
    public abstract class AxisLayout
    {
        #region Variables
        protected Axis axis;
        protected bool bAlignLeftOrTop;
        protected bool bVertical;

        protected int zoomArrowIndex;

        protected int drawingOffset;
        protected GdiResources gdi;
        protected Size sizeFont;
        protected int tickSize;
        public int pixelRange;

        public Scale.Division[] divisions;

        protected object tag;

        protected const float MaxOverlap = 4f;
        #endregion

        #region Abstract functions
        public abstract int OnLayout(Graphics gfx, Scale scale);
        public abstract void SetDrawingLimits(Rectangle rectOuter, Rectangle rectInner);
        public abstract void OnPaint(Graphics gfx, Rectangle rect);
        public abstract AxisLayout Clone();
        #endregion

        #region Constructor
        protected AxisLayout(Axis axis, bool bVertical, bool bAlignLeftOrTop)
        {
            this.axis = axis;
            this.bVertical = bVertical;
            this.bAlignLeftOrTop = bAlignLeftOrTop;

            gdi = axis.gdi;

            // -1 means no zoom icon is shown; other values index the zoom image lists.
            zoomArrowIndex = -1;
        }
        #endregion

        public bool IsVertical
        {
            get { return bVertical; }
        }

        /// <summary>
        /// Widens width to the widest label and returns each label's size in division order, so
        /// indexes match divisions.
        /// </summary>
        protected List<SizeF> CalculateWidth(Graphics gfx, ref float width)
        {
            List<SizeF> list = new List<SizeF>(divisions.Length);

            foreach (Scale.Division div in divisions)
            {
                var sizeText = gfx.MeasureString(div.Text, gdi.fontAxis);
                width = Math.Max(width, sizeText.Width);
                list.Add(sizeText);
            }

            return list;
        }

        /// <summary>
        /// Calculates the points where divisiontexts will start, end.
        /// </summary>
        /// <param name="divSizes">The sizes of the texts of the divisions.</param>
        /// <returns></returns>
        protected virtual PointF[] GetDivisionRects(List<SizeF> divSizes)
        {
            return new PointF[0];
        }

        /// <summary>
        /// Keeps AlwaysVisible labels where possible and clears ordinary labels that come too close
        /// to a neighbouring shown label; relies on GetDivisionRects returning one entry per
        /// division.
        /// </summary>
        protected void HideOverlappingDivisionTexts(List<SizeF> divSizes)
        {
            // stop algorithm if less than 2 divisions
            if (divSizes.Count <= 1) return;

            // get division points
            var points = GetDivisionRects(divSizes);

            // stop algorithm if no points
            if (points.Length == 0) return;

            // first with text
            int curDiv = 0;
            for (; curDiv < divisions.Length; curDiv++)
            {
                if (!string.IsNullOrEmpty(divisions[curDiv].Text)) break;
            }

            // stop algorithm if all text is empty
            if (curDiv >= divisions.Length) return;

            var curPos = points[curDiv].X;

            // last priority is set to an "always visible division" if there was any before
            int priority = -1;

            // nextPriority is set to the next "always visible" division after current div
            int nextPriority = GetNextPriorityDiv(curDiv + 1);

            for (curDiv = 0; curDiv < divisions.Length; curDiv++)
            {
                var div = divisions[curDiv];
                var rect = points[curDiv];

                // skip divisions without text
                if (string.IsNullOrEmpty(div.Text)) continue;

                // calculate presence of space (>= 4f) between this text and next priority or last priority text
                if (div.AlwaysVisible)
                {
                    // test if its spacing with the last priority text is enough
                    // => if not, hide text
                    if (priority >= 0 && rect.X - points[priority].Y > 4f)
                    {
                        div.Text = string.Empty;
                        continue;
                    }
                    priority = curDiv;
                    nextPriority = GetNextPriorityDiv(curDiv + 1);
                }
                else
                {
                    // test if the spacing with current prio and next prio is enough
                    // => if not, hide text
                    if ((rect.X - curPos > 4f) || (nextPriority >= 0 && points[nextPriority].X - rect.Y > 4f))
                    {
                        div.Text = string.Empty;
                        continue;
                    }
                }

                // set current xpos to right of text
                curPos = rect.Y;
            }
        }

        protected int GetNextPriorityDiv(int startIndex)
        {
            for (int i = startIndex; i < divisions.Length; i++)
            {
                if (divisions[i].AlwaysVisible)
                {
                    return i;
                }
            }
            return -1;
        }

        #region Public functions
        public virtual bool Drag(Scale scale, Point from, Point to)
        {
            int delta = bVertical ? to.Y - from.Y : to.X - from.X;
            // A zero movement does nothing and tells the caller nothing changed.
            return (delta != 0 && scale.Drag(delta, pixelRange));
        }

        public ZoomDirection ZoomDirection
        {
            get { return (ZoomDirection)zoomArrowIndex; }
        }

        public virtual Rectangle RectZoom
        {
            get
            {
                // Must match where DrawNormalized draws the zoom icon, so hit testing lines up
                // with the image.
                if (bVertical)
                    return new Rectangle(2, 2, 17, 35);
                else
                    return new Rectangle(pixelRange - 2 - 35, 2, 35, 17);
            }
        }

        /// <summary>
        /// Returns true only when the direction changed, so callers can skip a redraw otherwise.
        /// </summary>
        public bool SetZoomDirection(ZoomDirection newDirection)
        {
            int newIndex = (int)newDirection;
            if (newIndex == zoomArrowIndex)
                return false;

            zoomArrowIndex = newIndex;
            return true;
        }
        #endregion
    }
}
