using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
	public delegate void MarkerPositionChangedHandler(Marker marker, int xPixel, long timestamp, double scalePos, bool bInteractive);

	/// <summary>
	/// A line across all graphs of a manager at one x position. xPixel is in manager coordinates.
	/// A pixel-bound marker keeps its pixel when the X axis moves (its timestamp follows), otherwise
	/// it keeps its timestamp (its pixel follows). Grips at both ends show the marker images.
	/// </summary>
	public class Marker : IDisposable
	{
		private const int LineHitWidth = 3;
		private const int DefaultGripSize = 9;

		private readonly GraphManager manager;
		private readonly string name;
		private bool visible;
		private long timestamp;
		private double scalePosition;
		private Image imageTop;
		private Image imageBottom;
		private Pen pen = new Pen(Color.White);

		public int xPixel;

		public Marker(GraphManager manager, string name)
		{
			this.manager = manager;
			this.name = name;
			Interactive = true;
			PixelBound = true;
		}

		public event MarkerPositionChangedHandler PositionChanged;

		public string Name { get { return name; } }
		public bool Interactive { get; set; }
		public bool PixelBound { get; set; }
		public Cursor CustomCursor { get; set; }
		public long Timestamp { get { return timestamp; } }
		public double ScalePosition { get { return scalePosition; } }

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value) return;
				visible = value;
				Invalidate();
			}
		}

		/// <summary>The grip at the top end, centred on the line.</summary>
		public Rectangle MarkerBounds
		{
			get
			{
				Size size = imageTop != null ? imageTop.Size : new Size(DefaultGripSize, DefaultGripSize);
				if (manager.IsLayoutHorizontal)
					return new Rectangle(xPixel - size.Width / 2, 0, size.Width, size.Height);
				return new Rectangle(0, xPixel - size.Height / 2, size.Width, size.Height);
			}
		}

		/// <summary>Sets the grip images and the line colour; index 0 is the normal state (the only one used).</summary>
		public void SetImages(int index, Image top, Image bottom, Color color)
		{
			imageTop = top;
			imageBottom = bottom;
			pen.Dispose();
			pen = new Pen(color);
			Invalidate();
		}

		/// <summary>Places the marker on a timestamp; the pixel follows from the X axis.</summary>
		public void SetPosition(long timestamp, double scalePos)
		{
			this.timestamp = timestamp;
			scalePosition = scalePos;
			XAxis axis = manager.XAxis;
			if (axis != null)
				xPixel = (int)Math.Round(axis.TimestampToPixel(timestamp)) + ContentOffset();
			OnPositionChanged(false);
		}

		/// <summary>
		/// Recomputes position and timestamp after the axis or the layout changed. The change is reported as no
		/// move of the user's (the event's last argument false): the manager lays its markers out with true, and
		/// a page that takes over only a finished drag (the playback interface page) must not take a layout as one.
		/// </summary>
		public void UpdatePosition(bool bInteractive)
		{
			XAxis axis = manager.XAxis;
			if (axis != null)
			{
				if (PixelBound)
					axis.PixelToScalePosition(xPixel - ContentOffset(), out timestamp, out scalePosition);
				else
				{
					xPixel = (int)Math.Round(axis.TimestampToPixel(timestamp)) + ContentOffset();
					scalePosition = axis.TimestampToScalePosition(timestamp);
				}
			}
			OnPositionChanged(false);
		}

		private void OnPositionChanged(bool bInteractive)
		{
			Invalidate();
			if (PositionChanged != null)
				PositionChanged(this, xPixel, timestamp, scalePosition, bInteractive);
		}

		private int ContentOffset()
		{
			if (manager.Graphs == null || manager.Graphs.Count == 0) return 0;
			Rectangle inner = manager.Graphs[0].rectInner;
			return manager.IsLayoutHorizontal ? inner.Left : inner.Top;
		}

		/// <summary>True when p (in content coordinates) lies on the line.</summary>
		public bool IsOnMarker(Point p, GraphContent content)
		{
			if (!Interactive) return false;
			int pos = manager.IsLayoutHorizontal ? p.X + content.Left : p.Y + content.Top;
			return Math.Abs(pos - xPixel) <= LineHitWidth;
		}

		/// <summary>Draws the line over one graph content (gfx in content coordinates).</summary>
		public void Paint(Graphics gfx, GraphContent content)
		{
			if (!visible) return;
			bool horizontal = manager.IsLayoutHorizontal;
			int pos = xPixel - (horizontal ? content.Left : content.Top);
			if (horizontal)
			{
				gfx.DrawLine(pen, pos, 0, pos, content.Height);
				if (imageTop != null) gfx.DrawImage(imageTop, pos - imageTop.Width / 2, 0);
				if (imageBottom != null) gfx.DrawImage(imageBottom, pos - imageBottom.Width / 2, content.Height - imageBottom.Height);
			}
			else
			{
				gfx.DrawLine(pen, 0, pos, content.Width, pos);
				if (imageTop != null) gfx.DrawImage(imageTop, 0, pos - imageTop.Height / 2);
				if (imageBottom != null) gfx.DrawImage(imageBottom, content.Width - imageBottom.Width, pos - imageBottom.Height / 2);
			}
		}

		/// <summary>Prints the line over all graphs (printGfx in manager coordinates).</summary>
		public void Print(Graphics printGfx)
		{
			if (!visible || manager.Graphs == null) return;
			foreach (Graph g in manager.Graphs)
			{
				Rectangle r = g.rectInner;
				if (manager.IsLayoutHorizontal)
					printGfx.DrawLine(pen, xPixel, r.Top, xPixel, r.Bottom);
				else
					printGfx.DrawLine(pen, r.Left, xPixel, r.Right, xPixel);
			}
		}

		private void Invalidate()
		{
			if (manager.Graphs == null) return;
			foreach (Graph g in manager.Graphs)
				if (g.content != null) g.content.Invalidate();
		}

		public void Dispose()
		{
			visible = false;
			Invalidate();
			PositionChanged = null;
			pen.Dispose();
		}
	}
}
