using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Drawing resources of one scope view (brushes, pens, font made from its ResourcesSettings) and
	/// the image lists cut from the resource strips. Derives from the designer class so that
	/// Resources.&lt;text&gt; also finds the strings and images of Properties.Resources.
	/// </summary>
	internal class Resources : Properties.Resources, IDisposable
	{
		public static readonly ImageList ToolbarImages = Strip(toolbar_large, 19);
		public static readonly ImageList SmallToolbarImages = Strip(toolbar_small, 12);
		public static readonly ImageList StateScanImages = Strip(state_scan, 10);
		public static readonly ImageList StateTrigImages = Strip(state_trig, 10);
		public static readonly ImageList StateAutoImages = Strip(state_auto, 10);
		// Trigger markers: horizontal/vertical, top-left/bottom-right, inside/outside the margins.
		private static readonly ImageList TriggerMarkers = Strip(trigger_markers, 8);
		private static readonly ImageList TriggerSlopes = Strip(trigger_slopes, 4);
		private static readonly ImageList ChannelTypes = Strip(channel_types, 5);

		private ResourcesSettings settings;

		public SolidBrush backBrush, chartBrush, foreBrush;
		public Pen forePen, forePenDashed, gridPen;
		public Font textFont;
		public SolidBrush[] curveBrushes;
		public Brush[] curveFillBrushes;
		public Pen[] curvePens;

		/// <summary>
		/// Cuts a strip of square frames (its height) into an image list of count frames; frames the
		/// strip lacks stay blank.
		/// </summary>
		private static ImageList Strip(Bitmap strip, int count)
		{
			int h = Math.Max(1, strip.Height);
			var list = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(h, h) };
			for (int i = 0; i < count; i++)
			{
				var frame = new Bitmap(h, h);
				if ((i + 1) * h <= strip.Width)
					using (Graphics g = Graphics.FromImage(frame))
						g.DrawImage(strip, new Rectangle(0, 0, h, h), new Rectangle(i * h, 0, h, h), GraphicsUnit.Pixel);
				list.Images.Add(frame);
			}
			return list;
		}

		private Resources(ResourcesSettings settings)
		{
			ApplySettings(settings);
		}

		public static Resources LoadFromRegistry(bool plrHost)
		{
			return new Resources(ResourcesSettings.LoadFromRegistry(plrHost));
		}

		public ResourcesSettings Settings { get { return settings; } }

		public Color BackColor { get { return settings.backColor; } }
		public Color ForeColor { get { return settings.foreColor; } }
		public Color ChartColor { get { return settings.chartColor; } }
		public Color GridColor { get { return settings.gridColor; } }
		public Color[] CurveColors { get { return settings.curveColors; } }

		/// <summary>Takes the settings over and builds the drawing objects from them anew.</summary>
		public void ApplySettings(ResourcesSettings s)
		{
			DisposeObjects();
			settings = s;
			backBrush = new SolidBrush(s.backColor);
			chartBrush = new SolidBrush(s.chartColor);
			foreBrush = new SolidBrush(s.foreColor);
			forePen = new Pen(s.foreColor);
			forePenDashed = new Pen(s.foreColor) { DashStyle = DashStyle.Dash };
			gridPen = new Pen(s.gridColor) { DashStyle = DashStyle.Dot };
			textFont = s.font;
			int n = s.curveColors.Length;
			curveBrushes = new SolidBrush[n];
			curveFillBrushes = new Brush[n];
			curvePens = new Pen[n];
			for (int i = 0; i < n; i++)
			{
				System.Drawing.Color c = s.curveColors[i];
				curveBrushes[i] = new SolidBrush(c);
				curvePens[i] = new Pen(c);
				// Filled curves are see-through; where transparency is not allowed (printing) the
				// colour is mixed with the chart colour instead.
				curveFillBrushes[i] = new SolidBrush(s.allowTransparant ? System.Drawing.Color.FromArgb(96, c)
					: System.Drawing.Color.FromArgb((c.R + s.chartColor.R * 2) / 3, (c.G + s.chartColor.G * 2) / 3, (c.B + s.chartColor.B * 2) / 3));
			}
		}

		public void LoadFromXml(XmlNode node)
		{
			ResourcesSettings s = settings.Clone();
			s.LoadFromXml(node);
			ApplySettings(s);
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			settings.SaveToXml(xmlOut);
		}

		/// <summary>Thickness of a horizontal axis: one text line plus the tick.</summary>
		public int HorLocalWidth(Graphics gfx)
		{
			Size s = gfx.MeasureString("0", textFont).ToSize();
			return s.Height + s.Width / 2 + 2;
		}

		public int TrigMarkImageLength { get { return TriggerMarkers.ImageSize.Width; } }

		public Image GetImageTriggerMarker(Alignment align, Position pos, bool outOfMargins)
		{
			int i = (align == Alignment.Vertical ? 4 : 0) + (pos == Position.BottomRight ? 2 : 0) + (outOfMargins ? 1 : 0);
			return TriggerMarkers.Images[i];
		}

		public Image GetImageTriggerSlope(TriggerSlope slope)
		{
			return TriggerSlopes.Images[(int)slope];
		}

		/// <summary>Unknown (0) up to text (4) channels have a picture; other types get the first.</summary>
		public Image GetImageChannelType(ChannelType type)
		{
			int i = (int)type;
			return ChannelTypes.Images[i >= 0 && i < ChannelTypes.Images.Count ? i : 0];
		}

		private void DisposeObjects()
		{
			if (backBrush == null)
				return;
			foreach (IDisposable d in new IDisposable[] { backBrush, chartBrush, foreBrush, forePen, forePenDashed, gridPen })
				d.Dispose();
			foreach (SolidBrush b in curveBrushes) b.Dispose();
			foreach (Brush b in curveFillBrushes) b.Dispose();
			foreach (Pen p in curvePens) p.Dispose();
		}

		public void Dispose()
		{
			DisposeObjects();
			backBrush = null;
		}
	}
}
