/*
 * Holds per-marker values that the FFT graphs draw and show in tooltips. Each MarkerValue pairs
 * data coordinates (x, y) with a pixel Location and keeps a small diamond GraphicsPath that is
 * rebuilt whenever Location changes. Paint and PaintContour fill and outline that diamond, and
 * PaintLabel draws a text box at rText joined to the diamond by a line. Each subclass adds one
 * graph-specific value: contour amplitude, slice other value or scatter record. StackMarkerValue
 * stands apart and carries only an x position and its marker.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.View.FFT
{
    /// <summary>
    /// represents a marker during rendering
    /// </summary>
    public class MarkerValue
    {
        /// <summary>
        /// Half-width of the diamond in pixels: the four corners lie 3 pixels from Location, so the
        /// diamond spans 7 pixels across and 7 down.
        /// </summary>
        private const int size = 3;

        private Point location;
        private GraphicsPath diamond;

        //value for tooltip
        public double x;
        public double y;

        public string text;
        public Rectangle rText;
        public Color Color;
        public IMarker Marker;

        public MarkerValue(double x, double y, int px_x, int px_y, Color color, IMarker marker)
        {
            this.text = "";
            //create path for the diamond
            diamond = new GraphicsPath();
            this.x = x;
            this.y = y;
            // Goes through the property so the setter builds the diamond. This needs the
            // GraphicsPath created above, because the setter resets that path.
            this.Location = new Point(px_x, px_y);
            this.Color = color;
            this.Marker = marker;
        }

        public Point Location
        {
            get { return location; }
            set
            {
                location = value;

                //create for the diamond

                Point[] points = new Point[5];

                // For Location (100, 50) the corners are (97,50), (100,53), (103,50) and (100,47),
                // and the fifth point repeats the first to close the outline.
                points[0] = new Point(value.X - size, value.Y);
                points[1] = new Point(value.X, value.Y + size);
                points[2] = new Point(value.X + size, value.Y);
                points[3] = new Point(value.X, value.Y - size);
                points[4] = new Point(value.X - size, value.Y);

                //create new diamond path
                diamond.Reset();
                diamond.AddLines(points);
            }
        }

        /// <summary>
        /// Nothing is drawn when checkPointOnMarkerLine is set and the marker rejects Location.
        /// Nothing is drawn either when a coordinate is Int32.MaxValue, which the code treats as
        /// having no position.
        /// </summary>
        public void Paint(Graphics gfx, Brush brush, Pen pen, bool checkPointOnMarkerLine = true)
        {
            if (checkPointOnMarkerLine)
            {
                if (!this.Marker.PointOnMarkerLine(location))
                    return;
            }
            if (location.X == Int32.MaxValue || location.Y == Int32.MaxValue)
                return;
            try
            {
                gfx.FillPath(brush, diamond);
                gfx.DrawPath(pen, diamond);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        //Paint Label to the right or to the left, depending where the rect is
        public void PaintLabel(Graphics gfx, Brush textBrush, Brush backBrush, Pen forePen, Font font, bool paintAlways = false)
        {
            if (!paintAlways)
            {
                if (this.Marker != null)
                {
                    if (!this.Marker.PointOnMarkerLine(location))
                        return;
                }
            }
            // The connector runs from the diamond to the middle of the label's nearer side. With
            // location.X 40 and rText at X 60, width 50, it ends at the left edge, X 60, at top +
            // height/2. With location.X 200 it ends at the right edge, X 110.
            gfx.DrawLine(forePen, location,
                new Point(location.X < rText.X ? rText.Left : rText.Right, rText.Top + rText.Height / 2));

            gfx.FillRectangle(backBrush, rText);
            gfx.DrawString(text, font, textBrush, rText.Location);
            gfx.DrawRectangle(forePen, rText);
        }

        /// <summary>
        /// Draws the same diamond as Paint, but never asks the marker whether the point lies on its
        /// line.
        /// </summary>
        public void PaintContour(Graphics gfx, Brush brush, Pen pen)
        {
            if (location.X == Int32.MaxValue || location.Y == Int32.MaxValue)
                return; // appears if there is no values on the contours' data

            try
            {
                gfx.FillPath(brush, diamond);
                gfx.DrawPath(pen, diamond);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    /// <summary>
    /// Marker value for spectrum graph -  for upper part of Spectrum Window
    /// </summary>
    public class SpectrumMarkerValue : MarkerValue
    {
        public SpectrumMarkerValue(double x_frequency, double y_amplitude, int px_x, int px_y, Color color, IMarker marker)
            : base(x_frequency, y_amplitude, px_x, px_y, color, marker)
        {
        }
    }

    /// <summary>
    /// Marker value for (slice) contour graph - for lower part of Spectrum Window
    /// </summary>
    public class ContourMarkerValue : MarkerValue
    {
        public double Amplitude;
        public ContourMarkerValue(double x_frequency, double y_plane, double amplitude, int px_x, int px_y, Color color, IMarker marker)
            : base(x_frequency, y_plane, px_x, px_y, color, marker)
        {
            this.Amplitude = amplitude;
        }

        /// <summary>
        /// creates a SpectrumMarkerValue out of this marker value for use in the ToolTip
        /// </summary>
        public SpectrumMarkerValue GetSpectrumMarkerValue()
        {
            // The amplitude becomes the y value, and the pixel position of the new value is set to
            // (0, 0).
            return new SpectrumMarkerValue(this.x, this.Amplitude, 0, 0, this.Color, this.Marker);
        }
    }

    /// <summary>
    /// Has no position: x is NaN, and y and the pixel location are 0, so only the color and the
    /// marker carry information.
    /// </summary>
    public class DummySliceMarkerValue : MarkerValue
    {
        public DummySliceMarkerValue(Color color, IMarker marker)
            : base(Double.NaN, 0, 0, 0, color, marker)
        {
        }
    }

    /// <summary>
    /// Marker value for slice graph
    /// </summary>
    public class SliceMarkerValue : MarkerValue
    {
        public double OtherValue;
        public SliceMarkerValue(double x, double y, int px_x, int px_y, double othervalue, Color color, IMarker marker)
            : base(x, y, px_x, px_y, color, marker)
        {
            this.OtherValue = othervalue;
        }
    }

    public class ScatterMarkerValue : MarkerValue
    {
        public int Record;
        public ScatterMarkerValue(double x, double y, int px_x, int px_y, int record, Color color, IMarker marker)
            : base(x, y, px_x, px_y, color, marker)
        {
            this.Record = record;
        }
    }

    /// <summary>
    /// Not a MarkerValue: it holds only a data-space x and its marker, with no pixel position and
    /// no drawing code.
    /// </summary>
    public class StackMarkerValue
    {
        public double X;
        public IMarker Marker;

        public StackMarkerValue(double x, IMarker marker)
        {
            this.X = x;
            this.Marker = marker;
        }
    }
}
