/*
 * Describes one drawable marker line between p1 and p2, with optional gripper rectangles r1 and r2
 * when movable and an optional text label in rText. Paint draws the grippers and copies p1 and p2
 * into paintedP1 and paintedP2. For markers whose HarmonicMultiplier is -1, 0 or 1, a
 * MarkerTriangleStackLayer may then shift those copies, so the stored endpoints stay unchanged.
 * FlipAlign transposes the stored geometry and sets bMarkerPointsFlipped, which PaintLabel reads
 * when placing the contour connector. The marker's frequency comes from FundamentalFrequency:
 * either a fixed default or a channel value averaged from CurveData.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;
using System;

namespace qualelia.View.FFT
{
	public class Marker : IMarker
	{
		//Label gap
		public const int HGAP = 5;
		public const int VGAP = 2;

		//movable?
		public bool movable;

		//Pen preferences
		public DashStyle DashStyle;
		public bool Bold;

        private DynValueSettings fundamentalFrequency;
        public DynValueSettings FundamentalFrequency
        {
            get { return fundamentalFrequency; }
            set { fundamentalFrequency = value; }
        }   

		public Color Color;

		public double Factor;

        private DynValueSettings offSet;
        public DynValueSettings OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
		public double OffsetFactor;
        public MarkerHarmonicsMode Mode;
		
		//end points of the marker line
		public Point p1;
		public Point p2;

		//points that are painted (possibly moved by the marker stack layer)
		public Point paintedP1;
		public Point paintedP2;

		//gripper rectangles
		public Rectangle r1;
		public Rectangle r2;

		//label
		public bool showText;
        public bool gapLeft;
		public string text;
		public Rectangle rText;

        //automatic marker stacking
        public int labelLevel;
        public Guid Id;
        public bool Collapsed;
        public int HarmonicMultiplier;
        public bool bMarkerPointsFlipped = false;

        /// <summary>
        /// Factor, OffsetFactor and both DynValueSettings start as NaN. Only the fundamental
        /// frequency gets an explicit empty ChannelId; the offset keeps whatever DynValueSettings
        /// sets.
        /// </summary>
        public Marker(Guid id, bool collapsed, bool movable, bool showText)
		{
            Id = id;
            this.FundamentalFrequency = new DynValueSettings(Double.NaN);
            this.OffSet = new DynValueSettings(Double.NaN);
            this.FundamentalFrequency.ChannelId = "";
            Factor = Double.NaN;
            OffsetFactor = Double.NaN;
			this.movable = movable;
			this.showText = showText;
            this.Collapsed = collapsed;
		}

		/// <summary>
		/// True when either the sideband offset or the fundamental frequency is not static, meaning
		/// its value comes from channel data, as GetCurrentValue shows for the fundamental.
		/// </summary>
		public bool DependsOnSpeedOrDynamicSidebandOffset()
		{
            return !OffSet.IsStatic() || !FundamentalFrequency.IsStatic();
		}


		/// <summary>
		/// Swaps X and Y of both endpoints and both grippers, and gripper width and height swap
		/// too. Calling it twice restores the geometry but leaves bMarkerPointsFlipped true.
		/// </summary>
		public void FlipAlign()
		{
			//switch points
			p1 = new Point(p1.Y, p1.X);
			p2 = new Point(p2.Y, p2.X);

			//switch corners
			r1 = new Rectangle(r1.Y, r1.X, r1.Height, r1.Width);
			r2 = new Rectangle(r2.Y, r2.X, r2.Height, r2.Width);
            bMarkerPointsFlipped = true;
		}

        
        public void Paint(Graphics gfx, Brush brush, Pen pen, MarkerTriangleStackLayer markerStackLayer, out int pixelShift)
        {

            if (movable)
            {
                 gfx.FillRectangle(brush, r1);
                 gfx.FillRectangle(brush, r2);
            }

            // Works on copies so the stack layer's shift applies only to this paint pass, while p1
            // and p2 keep the unshifted positions.
            paintedP1 = p1;
            paintedP2 = p2;

            //only markers with a harmonic multiplier between -1 and 1 are moved aside by the stack layer
            if (this.HarmonicMultiplier >= -1 && this.HarmonicMultiplier <= 1)
            {
                markerStackLayer.ChangeMarkerPoints(this, ref paintedP1, ref paintedP2, out pixelShift);
            }
            else
            {
                // pixelShift is an out parameter and must be assigned on this path too; 0 means
                // the line was not moved.
                pixelShift = 0;
            }
            gfx.DrawLine(pen, paintedP1, paintedP2);
        }

        public void PaintMarkerGripperOnly(Graphics gfx, Brush brush, Pen pen)
        {

            if (movable)
            {
                gfx.FillRectangle(brush, r1);
                gfx.FillRectangle(brush, r2);
            }
        }


		public void PaintLabel(Graphics gfx, Brush textBrush, Brush backBrush, Pen forePen, Font font, bool gfxTranslated, bool bContour)
		{
			if (showText)
			{
				// When the Graphics has been translated, the label is drawn at the origin with
				// width and height swapped, to match the transposed coordinates.
				Rectangle rect = gfxTranslated ? new Rectangle(0, 0, rText.Height, rText.Width) : rText;
                int y = rect.Y + rect.Height / 2;

                //create line from label to marker triangle
                Point pLabel;
                // Marker.PointOnMarkerLine always returns true, so in this class each branch below
                // draws its connector and goes on to the text box.
                if (bContour)
                {
                    // After FlipAlign the original Y of p2 is held in p2.X, so the connector ends
                    // at the marker's vertical position whether or not the points were flipped.
                    int y2 = bMarkerPointsFlipped ? this.p2.X : this.p1.Y;
                    if (this.gapLeft)
                    {
                        pLabel = new Point(rect.Left + HGAP, y);
                        if (this.PointOnMarkerLine(pLabel))
                            gfx.DrawLine(forePen, new Point(rect.Left, y2), pLabel);
                        else
                            return;
                    }
                    else
                    {
                        pLabel = new Point(rect.Right - HGAP, y);
                        if (this.PointOnMarkerLine(pLabel))
                            gfx.DrawLine(forePen, pLabel, new Point(rect.Right, y2));
                        else
                            return;
                    }
                }
                else
                {
                    // Outside contour mode the connector just slopes 3 pixels down from the middle
                    // of the label.
                    int y2 = y + 3;
                    if (this.gapLeft)
                    {
                        pLabel = new Point(rect.Left + HGAP, y);
                        if (this.PointOnMarkerLine(pLabel))
                            gfx.DrawLine(forePen, new Point(rect.Left, y2), pLabel);
                        else
                            return;
                    }
                    else
                    {
                        pLabel = new Point(rect.Right - HGAP, y);
                        if (this.PointOnMarkerLine(pLabel))
                            gfx.DrawLine(forePen, pLabel, new Point(rect.Right, y2));
                        else
                            return;
                    }
                }

                //create text box
                rect.Width -= HGAP;
                // The HGAP strip is cut from the box on the gap side to hold the connector. A rect
                // at X 10, width 50 becomes X 15, width 45 with gapLeft, or X 10, width 45 (ending
                // at 55) otherwise.
                rect.X = rect.X + (this.gapLeft ? HGAP : 0);

				gfx.FillRectangle(backBrush, rect);
				gfx.DrawString(text, font, textBrush, rect.Location);
				gfx.DrawRectangle(forePen, rect);
			}
		}

        /// <summary>
        /// Static frequencies return their default value; dynamic ones return the average of the
        /// channel named by ChannelId in the given curve data.
        /// </summary>
        public double GetCurrentValue(CurveData cd)
        {
            if (fundamentalFrequency.IsStatic())
                return fundamentalFrequency.DefaultValue;

            return cd.GetAveragedValue(fundamentalFrequency.ChannelId);
        }

        public Color GetColor()
        {
            return this.Color;
        }

        public Point GetP1()
        {
            return p1;
        }

        public Point GetP2()
        {
            return p2;
        }

        /// <summary>
        /// Accepts every point, so MarkerValue.Paint and PaintLabel never skip a value whose marker
        /// is of this class.
        /// </summary>
        public bool PointOnMarkerLine(Point point)
        {
            return true;
        }

        public Guid GetGuid()
        {
            return Id;
        }

        public double GetHarmonicMultiplier()
        {
            return HarmonicMultiplier;
        }

        public double GetOffsetFactor()
        {
            return OffsetFactor;
        }
    }


    
}
