using System;
using System.Drawing;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Content of a 2D graph: the vector channel as a colour map (GraphPainter2D) with grid lines and
	/// text channels over it. A traversing vector may change data behind the newest pixels, so an
	/// advance can widen the redrawn strip for one update.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class Graph2DContent : GraphContent
	{
		private int savedInvalidPixels = -1;

		public Graph2DContent(Graph2D graph)
			: base(graph)
		{
		}

		/// <summary>Widens the strip redrawn on the next advance by extraPixels.</summary>
		public void IncreaseInvalidPixels(int extraPixels)
		{
			if (extraPixels <= 0)
				return;
			if (savedInvalidPixels < 0)
				savedInvalidPixels = invalidPixels;
			invalidPixels += extraPixels;
		}

		public void RestoreInvalidPixels()
		{
			if (savedInvalidPixels < 0)
				return;
			invalidPixels = savedInvalidPixels;
			savedInvalidPixels = -1;
		}

		protected override void PaintContent(Graphics g, Rectangle clip)
		{
			if (graph.gdi == null)
				return;
			GraphPainter2D painter = new GraphPainter2D(this, g, clip);
			painter.UpdateRect = Rectangle.Intersect(clip, ClientRectangle);
			painter.Paint();
			PaintOverlay(g);
		}
	}
}
