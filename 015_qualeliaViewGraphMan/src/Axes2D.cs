using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;

	/// <summary>
	/// Value axis of a 2D graph: it shows the elements (zones) of the vector channel. Element i sits
	/// at FirstZone + i * ZoneWidth; a traversing vector takes its zones from its own configuration
	/// (centres from Min to Max).
	/// </summary>
	public class YAxis2D : YAxis
	{
		public YAxis2D(Graph graph, Scale scale)
			: base(graph, scale)
		{
		}

		public override PrefYAxis GetPreferences()
		{
			return Preferences.YAxis2D;
		}

		public VectorChannelRef GetVectorChannel()
		{
			foreach (ChannelRef c in channelRefs)
			{
				VectorChannelRef v = c as VectorChannelRef;
				if (v != null)
					return v;
			}
			return null;
		}

		public ChannelRef GetFirstChannel()
		{
			return channelRefs.Count > 0 ? channelRefs[0] : null;
		}

		public double FirstZone
		{
			get
			{
				Traverse.ITraverseVectorChannelRef t = GetVectorChannel() as Traverse.ITraverseVectorChannelRef;
				if (t != null && t.Config != null)
					return t.Config.Min;
				PrefYAxis2D pref = config as PrefYAxis2D;
				return pref != null ? pref.FirstZone : 0.0;
			}
		}

		public double ZoneWidth
		{
			get
			{
				Traverse.ITraverseVectorChannelRef t = GetVectorChannel() as Traverse.ITraverseVectorChannelRef;
				if (t != null && t.Config != null && t.Config.NrZones > 1)
					return (t.Config.Max - t.Config.Min) / (t.Config.NrZones - 1);
				PrefYAxis2D pref = config as PrefYAxis2D;
				double w = pref != null ? pref.ZoneWidth : 1.0;
				return w > 0 ? w : 1.0;
			}
		}

		/// <summary>The axis spans the zones of the vector, first to last element.</summary>
		protected override void GetMinMax(TimeRange range, out double min, out double max)
		{
			VectorChannelRef v = GetVectorChannel();
			int dim = v != null ? v.GetDimension() : 0;
			min = FirstZone;
			max = FirstZone + Math.Max(1, dim - 1) * ZoneWidth;
		}

		public override Type GetPropertiesControlType()
		{
			return typeof(YAxis2DPropertiesTab);
		}
	}

	/// <summary>
	/// Colour axis of a 2D graph: maps the values of the vector elements on the colour list
	/// (axis minimum = first colour, maximum = last). It is not one of the graph's Y axes and
	/// autoscales over all elements of the vector channel.
	/// </summary>
	public class ColorAxis : YAxis
	{
		private const int BarWidth = 8;

		public ColorAxis(Graph2D graph, Scale scale)
			: base(graph, scale)
		{
		}

		public override AxisType AxisType { get { return AxisType.Color; } }

		public override PrefYAxis GetPreferences()
		{
			return Preferences.ColorAxis;
		}

		public override bool IsCreateControlAllowed()
		{
			return Manager.Config.ShowColorAxis;
		}

		public ColorList ColorList
		{
			get
			{
				PrefColorAxis pref = config as PrefColorAxis;
				return pref != null ? pref.ColorList : null;
			}
			set
			{
				PrefColorAxis pref = config as PrefColorAxis;
				if (pref != null && value != null)
					pref.ColorList = value.Clone();
			}
		}

		/// <summary>ARGB colour of a value given as fraction of the axis range (0 = minimum, 1 = maximum).</summary>
		public int GetColor(double fraction)
		{
			ColorList list = ColorList;
			if (list == null)
				return Color.Black.ToArgb();
			return list.GetColor(Math.Max(0.0, Math.Min(1.0, fraction)));
		}

		protected override void GetMinMax(TimeRange range, out double min, out double max)
		{
			min = double.MaxValue;
			max = double.MinValue;
			Graph2D g2d = graph as Graph2D;
			VectorChannelRef v = g2d != null ? g2d.GetVectorChannel() : null;
			if (v == null)
				return;
			int dim = v.GetDimension();
			for (int i = 0; i < dim; i++)
			{
				IChannelData data = v.GetData(i);
				if (data == null)
					continue;
				TimeRange r = range;
				IChannelDataIterator it = data.Read(ref r);
				if (it == null)
					continue;
				while (!it.IsEob() && it.CurrentX <= r.End)
				{
					double d = it.CurrentDouble;
					if (!double.IsNaN(d) && !double.IsInfinity(d))
					{
						if (d < min) min = d;
						if (d > max) max = d;
					}
					it.NextPoint();
				}
			}
			if (min > max)
				return;
			v.RequiresAutoscale = false;
			ScaleDouble scaleDouble = ZoomedScale as ScaleDouble;
			if (scaleDouble != null)
				scaleDouble.AddMargin(ref min, ref max);
		}

		/// <summary>The colour scale drawn as a bar along the plot side of the axis strip.</summary>
		public void PaintColorBar(Graphics gfx, Rectangle rect)
		{
			int range = PixelRange;
			if (range <= 0 || ZoomedScale == null || ZoomedScale.Y == ZoomedScale.X)
				return;
			bool vertical = layout != null && layout.IsVertical;
			double lo = ZoomedScale.X, span = ZoomedScale.Y - ZoomedScale.X;
			using (SolidBrush brush = new SolidBrush(Color.Black))
			{
				for (int p = 0; p <= range; p++)
				{
					brush.Color = Color.FromArgb(GetColor((PixelToScale(p) - lo) / span));
					if (vertical)
						gfx.FillRectangle(brush, rect.Left, rect.Top + p, Math.Min(BarWidth, rect.Width), 1);
					else
						gfx.FillRectangle(brush, rect.Left + p, rect.Top, 1, Math.Min(BarWidth, rect.Height));
				}
			}
		}

		public override Type GetPropertiesControlType()
		{
			return typeof(ColorAxisPropertiesControl);
		}
	}
}
