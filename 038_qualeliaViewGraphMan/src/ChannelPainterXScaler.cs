/*
 * Two ways to turn an x value into a pixel position for channel painting: a fixed linear map ax *
 * x + bx, and one that hands the work to an HdLengthAxis. The segment and range properties are
 * plain stored values.
 */
using System;

namespace qualelia.View.GraphMan
{
	class ChannelPainterXScaler : IChannelPainterXScaler
	{
		private double ax, bx;

		public ChannelPainterXScaler(double ax, double bx)
		{
			this.ax = ax;
			this.bx = bx;
        }

		#region IChannelPainterXScaler implementation
		public int PixelRange {
            get; set;
		}

		public int BeginSegmentPixel {
            get; set;
		}

		public int EndSegmentPixel {
            get; set;
		}

		public float ToPixel(double x)
		{
			return (float)(ax * x + bx);
		}

		/// <summary>
		/// The x distance spanning two pixels: with ax 0.5 pixels per unit, |2 / 0.5| = 4.
		/// </summary>
		public double StartShift
		{
			get { return Math.Abs(2 / ax); }
		}
		#endregion	
    }

	class ChannelPainterHdLengthScaler : IChannelPainterXScaler
	{
		private HdLengthAxis axis;

		public ChannelPainterHdLengthScaler(HdLengthAxis axis)
		{
			this.axis = axis;
        }

        #region IChannelPainterXScaler Members

        public float ToPixel(double x)
        {
			return (float)axis.ScaleToPixel(x);
        }

		public int BeginSegmentPixel {
            get; set;
		}

		public int EndSegmentPixel {
            get; set;
		}

		public int PixelRange {
            get; set;
        }

		/// <summary>
		/// The same two-pixel distance, computed from the axis's current linear factor.
		/// </summary>
		public double StartShift
		{
			get
			{
				double ax, bx;
				axis.GetScalingFactors(out ax, out bx);
				return Math.Abs(2 / ax);
			}
		}
		#endregion
	}
}
