using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    /// <summary>
    /// Controls the layout of the elements within Slider
    /// </summary>
    public class SliderLayout
    {

        /// <summary>
        /// In pixels the size of the Top / Left axis of the tick marks control
        /// </summary>
        public int PixelsTopLeftAxis;
        /// <summary>
        /// In pixels the size of the middle section, which has the gripper
        /// </summary>
        public int PixelsMiddle;
        /// <summary>
        /// In pixels the size of the Bottom / Right axis of the tick marks control
        /// </summary>
        public int PixelsBottomRightAxis;
        /// <summary>
        /// Rectangle with the full client rectangle of the slider
        /// Excludes the border and captions
        /// </summary>
        public Rectangle Rectangle;
        /// <summary>
        /// Width of the gripper
        /// </summary>
        public static int GripperWidth = 12;
        /// <summary>
        /// Margin between the border and the gripper
        /// </summary>
        public static int SliderMarginShortSize = 2;
        /// <summary>
        /// Margin between the outer ends of the slider and the gripper
        /// </summary>
        public static int SliderMarginLongSize = 8;

        /// <summary>
        /// Reference to the Slider
        /// </summary>
        private SliderView slider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="slider">Reference to the Slider</param>
        public SliderLayout(SliderView slider)
        {
            // Every part starts at 1 pixel until the first UpdateLayout call replaces them with
            // real sizes.
            this.slider = slider;
            this.PixelsTopLeftAxis = 1;
            this.PixelsMiddle = 1;
            this.PixelsBottomRightAxis = 1;
        }

        /// <summary>
        /// Update the Layout with a new Slider Layout
        /// </summary>
        /// <param name="tickStyle">indicates at which side of axes the ticks should be painted</param>
        /// <param name="clientRectangle">Rectangle containing the complete area of the slider</param>
        public void UpdateLayout(TickStyle tickStyle, Rectangle clientRectangle)
        {
            this.Rectangle = clientRectangle;

            int availableSize;
            if (slider.Orientation == Orientation.Horizontal)
            {
                // A negative client size is clamped to zero, so every part of the layout stays at
                // zero or above.
                availableSize = Math.Max(clientRectangle.Height, 0);
            }
            else
            {
                availableSize = Math.Max(clientRectangle.Width, 0);
            }

            double topLeftRatio = ((tickStyle == TickStyle.TopLeft || tickStyle == TickStyle.Both) ? 1 : 0);
            double middleRatio = (1.0);
            double bottomRightRatio = ((tickStyle == TickStyle.BottomRight || tickStyle == TickStyle.Both) ? 1 : 0);

            double sumRatios = topLeftRatio + middleRatio + bottomRightRatio;

            // Each present tick axis gets the same share as the middle section. With
            // TickStyle.Both and 90 pixels available, each axis and the middle get 30 pixels; with
            // None, the middle gets all 90.
            this.PixelsTopLeftAxis = (int)Math.Round(topLeftRatio / sumRatios * availableSize);
            this.PixelsBottomRightAxis = (int)Math.Round(bottomRightRatio / sumRatios * availableSize);
            // The middle takes whatever rounding leaves over, so the three parts always add up to
            // availableSize. For example, 100 pixels with Both gives 33 + 33 + 34.
            this.PixelsMiddle = Math.Max(0, (availableSize - this.PixelsTopLeftAxis - this.PixelsBottomRightAxis));
        }

        /// <summary>
        /// Gets the rectangle that has the area for the TopLeft Tickmarks
        /// </summary>
        public Rectangle TopLeftRectangle
        {
            get
            {
                // An axis of zero pixels gives Rectangle.Empty, so callers can skip painting ticks
                // on that side.
                if (PixelsTopLeftAxis == 0)
                {
                    return Rectangle.Empty;
                }
                else if (slider.Orientation == Orientation.Horizontal)
                {
                    return new Rectangle(0, 0, Math.Max(0, Rectangle.Width), this.PixelsTopLeftAxis);
                }
                else
                {
                    return new Rectangle(0, 0, this.PixelsTopLeftAxis, Math.Max(0, Rectangle.Height));
                }
            }
        }

        /// <summary>
        /// Gets the rectangle that has the area for the BottomRight Tickmarks
        /// </summary>
        public Rectangle BottomRightRectangle
        {
            get
            {
                if (PixelsBottomRightAxis == 0)
                {
                    return Rectangle.Empty;
                }
                else if (slider.Orientation == Orientation.Horizontal)
                {
                    // The bottom/right axis starts just after the top/left axis and the middle
                    // section.
                    return new Rectangle(0, this.PixelsTopLeftAxis + this.PixelsMiddle, Math.Max(0, Rectangle.Width), this.PixelsBottomRightAxis);
                }
                else
                {
                    return new Rectangle(this.PixelsTopLeftAxis + this.PixelsMiddle, 0, this.PixelsBottomRightAxis, Math.Max(0, Rectangle.Height));
                }
            }
        }

        /// <summary>
        /// Gets the rectangle that has the area for the middle section, including the gripper
        /// </summary>
        public Rectangle MiddleRectangle
        {
            get
            {
                if (PixelsMiddle == 0)
                {
                    return Rectangle.Empty;
                }
                else if (slider.Orientation == Orientation.Horizontal)
                {
                    return new Rectangle(0, PixelsTopLeftAxis, Math.Max(0, Rectangle.Width), PixelsMiddle);
                }
                else
                {
                    return new Rectangle(PixelsTopLeftAxis, 0, PixelsMiddle, Math.Max(0, Rectangle.Height));
                }
            }
        }

        /// <summary>
        /// Gets the rectangle that has the area for the middle section, never empty
        /// </summary>
        public Rectangle MiddleRectangleLocal
        {
            // This is MiddleRectangle moved to the origin, for drawing inside the middle control's
            // own coordinates. When the middle is empty, it comes out as a zero-size rectangle.
            get
            {
                Rectangle normal = MiddleRectangle;
                return new Rectangle(0, 0, normal.Width, normal.Height);
            }
        }

        /// <summary>
        /// Gets the size of the shortest dimension (according to the orientation ; X for Vertical, Y for Horizontal)
        /// </summary>
        public int ShortSize
        {
            get
            {
                if (slider.Orientation == Orientation.Horizontal)
                {
                    return Rectangle.Height;
                }
                else
                {
                    return Rectangle.Width;
                }
            }
        }

        /// <summary>
        /// Gets the size of the longest dimension (according to the orientation ; X for Horizontal, Y for Vertical)
        /// </summary>
        public int LongSize
        {
            get
            {
                if (slider.Orientation == Orientation.Horizontal)
                {
                    return Rectangle.Width;
                }
                else
                {
                    return Rectangle.Height;
                }
            }
        }

        /// <summary>
        /// Gets the size of the shortest dimension (white space only) (according to the orientation ; X for Vertical, Y for Horizontal)
        /// This excludes both tick marker axes
        /// </summary>
        public int ShortSizeWithoutAxes
        {
            get
            {
                int whiteSpace = ShortSize;

                if (slider.Orientation == Orientation.Horizontal)
                {
                    // An absent axis has an empty rectangle, so it subtracts nothing here.
                    whiteSpace -= TopLeftRectangle.Height + BottomRightRectangle.Height;
                }
                else
                {
                    whiteSpace -= TopLeftRectangle.Width + BottomRightRectangle.Width;
                }

                return Math.Max(0, whiteSpace);
            }
        }

        /// <summary>
        /// Gets the physical height of the gripper
        /// </summary>
        /// <returns>gripper height (Shortside of rectangle - 2 * margin)</returns>
        public float GetGripperHeight()
        {
            // This can go negative when the short side is smaller than twice the margin.
            return this.ShortSizeWithoutAxes - 2 * SliderLayout.SliderMarginShortSize;
        }

        /// <summary>
        /// Gets the fractional value for the value based on the LongSize and pixel
        /// </summary>
        /// <param name="xOry">Pixel value on the long axis (According to orientation)</param>
        /// <returns>Fractional value</returns>
        public float GetFractionValue(float xOry)
        {
            float low;
            float high;

            if (slider.Orientation == Orientation.Horizontal)
            {
                // The usable track is inset by SliderMarginLongSize at both ends, so that the
                // centre of the gripper stays inside the control.
                float effectiveLeft = this.MiddleRectangle.X + SliderMarginLongSize;
                float effectiveRight = this.MiddleRectangle.Right - SliderMarginLongSize;
                low = Math.Max(0f, xOry - effectiveLeft);
                // The divisor is at least 1, which prevents division by zero on a tiny track. The
                // result is kept within 0..1; for example, track 8..108 and pixel 58 give 0.5.
                high = Math.Max(1f, effectiveRight - effectiveLeft);
            }
            else
            {
                float effectiveTop = this.MiddleRectangle.Y + SliderMarginLongSize;
                float effectiveBottom = this.MiddleRectangle.Bottom - SliderMarginLongSize;
                low = Math.Max(0f, xOry - effectiveTop);
                high = Math.Max(1f, effectiveBottom - effectiveTop);
            }

            return Math.Min(1f, low / high);
        }

        /// <summary>
        /// Gets the long size (X or Y) in pixels for a range from 0.0 to 1.0
        /// </summary>
        /// <param name="fractionValue">Fractional value from 0.0 to 1.0 that must be translated</param>
        /// <returns>Physical pixel</returns>
        public float GetLongSizePixel(float fractionValue)
        {
            Rectangle middle = MiddleRectangle;

            if (slider.Orientation == Orientation.Horizontal)
            {
                float effectiveLeft = MiddleRectangle.X + SliderMarginLongSize;
                float effectiveRight = MiddleRectangle.Right - SliderMarginLongSize;
                // This is the inverse of GetFractionValue. For example, a track from 8 to 108 and
                // fraction 0.25 give pixel 33.
                var effectiveWidth = Math.Max(0f, effectiveRight - effectiveLeft);
                return middle.X + SliderMarginLongSize + effectiveWidth * fractionValue;
            }
            else
            {
                float effectiveTop = MiddleRectangle.Y + SliderMarginLongSize;
                float effectiveBottom = MiddleRectangle.Bottom - SliderMarginLongSize;
                // The vertical branch clamps to at least 1 and the horizontal branch to at least
                // 0, so on a degenerate track the two orientations differ by up to one pixel.
                var effectiveHeigth = Math.Max(1f, effectiveBottom - effectiveTop);
                return middle.Y + SliderMarginLongSize + effectiveHeigth * fractionValue;
            }
        }
    }
}
