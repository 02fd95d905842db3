/*
 * A read-only view of ShapeSettings used for drawing, plus run-time state: the blink phase, a copy
 * of the control points and a dirty flag. From the settings it derives the filled part of a
 * rectangle, pens and brushes, a border-corrected rectangle and the current blink phase from the
 * clock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    public class ShapeDescription
    {
        private readonly ShapeSettings settings;

        public Color BackColor => settings.BackColor;

        public Color LineColor => settings.LineColor;

        public int LineWidth => settings.LineWidth;

        public float FillGrade => settings.FillGrade;

        public bool BlinkEnabled => settings.BlinkEnabled;

        public bool BlinkOn { get; set; }

        /// <summary>
        /// The blink color replaces the fill only when blinking is enabled, the mode is BlinkColor
        /// and the phase is on.
        /// </summary>
        public FillColor FillColor
        {
            get
            {
                if (settings.BlinkEnabled && settings.BlinkMode == BlinkMode.BlinkColor && BlinkOn)
                    return settings.BlinkColor;
                else
                    return settings.FillColor;
            }
        }

        public FillGradeDirection FillGradeDirection => settings.FillGradeDirection;

        public ShapeType ShapeType => settings.ShapeType;

        public List<PointF> ControlPoints { get; set; }

        public BlinkMode BlinkMode => settings.BlinkMode;

        public float Rotation => settings.Rotation;

        public int BlinkPeriod => settings.BlinkPeriod;

        public int CornerRadius => settings.CornerRadius;

        public bool Dirty { get; set; }

        public ShapeDescription(ShapeSettings settings)
        {
            this.settings = settings;

            // The points are copied into a new list, so later changes to the settings' list do not
            // reach this description.
            ControlPoints = settings.ControlPoints.Select(controlPoint => new PointF(controlPoint.X, controlPoint.Y)).ToList();
        }

        /// <summary>
        /// Shrinks the rectangle by FillGrade along the chosen direction. For 100×50 at grade 0.5,
        /// Outwards gives a 50×25 rectangle offset by 25 and 12, leaving 13 pixels below and 12
        /// above.
        /// </summary>
        public Rectangle GetGradeFilledRectangle(Rectangle rectangle)
        {
            float grade = FillGrade;
            int filledWidth = (int)(rectangle.Width * grade);
            int filledHeight = (int)(rectangle.Height * grade);
            int unfilledWidth = rectangle.Width - filledWidth;
            int unfilledHeight = rectangle.Height - filledHeight;

            switch (FillGradeDirection)
            {
                case FillGradeDirection.FromLeft:
                    return new Rectangle(rectangle.Left, rectangle.Top, filledWidth, rectangle.Height);
                case FillGradeDirection.FromRight:
                    return new Rectangle(rectangle.Left + unfilledWidth, rectangle.Top, filledWidth, rectangle.Height);
                case FillGradeDirection.FromTop:
                    return new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, filledHeight);
                case FillGradeDirection.FromBottom:
                    return new Rectangle(rectangle.Left, rectangle.Top + unfilledHeight, rectangle.Width, filledHeight);
                case FillGradeDirection.Outwards:
                    return new Rectangle(rectangle.Left + unfilledWidth / 2, rectangle.Top + unfilledHeight / 2,
                        filledWidth, filledHeight);
                default:
                    return rectangle;
            }
        }

        public Pen CreatePen()
        {
            return new Pen(LineColor, LineWidth);
        }

        public Brush CreateBrushForRectangle(Rectangle rectangle, double rotation)
	    {
		    FillColor fillColor = FillColor;
		    // A gradient is built only for more than one color and a non-empty rectangle;
		    // otherwise the first color becomes a solid brush. The white start and end colors are
		    // replaced by InterpolationColors. A non-zero rotation sets the gradient angle in
		    // degrees instead of the horizontal or vertical mode.
		    if (fillColor.ColorBlend.Colors.Length != 1 && rectangle.Width != 0 && rectangle.Height != 0)
		    {
                if (rotation == 0)
                {
                    return new LinearGradientBrush(rectangle, Color.White, Color.White,
                            fillColor.GradientDirection == GradientDirection.Horizontal
                                ? LinearGradientMode.Horizontal
                                : LinearGradientMode.Vertical)
                    { InterpolationColors = fillColor.ColorBlend };
                }
                else
                {
                    return new LinearGradientBrush(rectangle, Color.White, Color.White, (float) rotation)
                    { InterpolationColors = fillColor.ColorBlend };
                }
		    }
            else
		    {
		        return new SolidBrush(fillColor.ColorBlend.Colors[0]);
            }
        }

        /// <summary>
        /// Splits LineWidth between the two sides of each axis: width 3 gives 1 pixel at left and
        /// top and 2 at right and bottom, so each dimension shrinks by 3.
        /// </summary>
        public Rectangle CreateBorderCorrectedRectangle(Rectangle targetRectangle)
        {
            int borderLeft = LineWidth / 2;
            int borderRight = LineWidth / 2 + LineWidth % 2;
            return new Rectangle(targetRectangle.Left + borderLeft, targetRectangle.Top + borderLeft,
                targetRectangle.Width - borderLeft - borderRight, targetRectangle.Height - borderLeft - borderRight);
        }

        public bool IsInBlinkOnPeriod()
        {
            if (BlinkPeriod == 0)
                return false;
            
            // Ticks divided by 10000 are milliseconds, so the phase repeats every BlinkPeriod ms
            // and is on in its later half. With 500, remainders 251 to 499 are on and 0 to 250 are
            // off. A period of 0 is always off.
            long value = DateTime.Now.Ticks / 10000 % BlinkPeriod;
            return value > BlinkPeriod / 2;
        }
    }
}
