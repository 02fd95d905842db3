using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Utility;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
	/// <summary>This class represents each row of the crosshair data grid:
	/// a channel name, color and unit, a toggle button to show/hide the channel in the graph,
	/// and the y-values of up to 2 vertical crosshair lines of the current graph.</summary>
	internal class MarkerGridRow
	{	
		private ChannelRef channel; 	// the channel data behind this row in the crosshair grid		

		public string[] YStr;	// string representation of yvalue at point 1 [0] and 2 [1]
		public double[] Y;	// yvalue as double, for calculations with non-integer changes
		public string DeltaY;	// difference in yValue value between Y[0] and Y[1]
		public string YMax;	// maximum value of this channel in the complete data set
		public string YMin;	// minimum value of this channel in the complete data set
		public string Average; // average value of this channel in the complete data set
		
		public MarkerGridRow(ChannelRef channel)
		{
			this.channel = channel;
			// "-" marks a point with no sample yet. GetDyDx reads this marker, not Y, to decide if
			// a slope can be computed.
			this.YStr = new string[] { "-", "-" };
			// Both values start at 0. They are only meaningful once the matching YStr entry is no
			// longer "-".
			this.Y = new double[2];
			DeltaY = "-";
			YMax = "-";
			YMin = "-";
			Average = "-";
		}
		/// <summary>Returns the channel this crosshair grid row represents.</summary>
		public ChannelRef Channel { get { return channel; } }
		/// <summary>Shows/hides the channel in both the graph screen and the crosshair grid row.</summary>
		public bool IsVisible { get { return channel.IsVisible; } set { if (channel.IsVisible != value) channel.ToggleVisibility(); } }
		/// <summary>Returns channel's name.</summary>
		public string Name { get { return channel.Name; } }		
		/// <summary>
		/// Returns channel's unit.
		/// </summary>
		public string Unit { get { return channel.Unit; } }
		/// <summary>Returns channel's description, or comment.</summary>
		public string Comment { get { return channel.GetComment(); } }
		/// <summary>Calculates and format the slope of the channel timeseries between samples at points 1 and 2.</summary>
		/// <param name="dx">x-value difference between points1 and 2</param>
		public string GetDyDx(double dx)
		{
			// Both points must hold a value; "-" is the placeholder set in the constructor until a
			// crosshair point is filled in. A NaN dx also yields "-". A dx of zero is not caught
			// and divides through to an infinite or NaN slope.
			if ((double.IsNaN(dx)) || (YStr[0] == "-") || (YStr[1] == "-"))
				return "-";
			return channel.FormatValue((Y[1] - Y[0]) / dx, false);
		}		
	}
}
