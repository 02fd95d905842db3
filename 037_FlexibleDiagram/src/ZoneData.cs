/*
 * One colour band on the value axis: its line settings, its fill colour, its model limit and its
 * pixel position. Bands sort by Limit through CompareTo.
 */
using System;
using System.Drawing;

namespace FlexibleDiagram {
	internal struct ZoneData : IComparable<ZoneData> {
		public ZoneLineSettings LineSettings;
		public Color Color;
		public double Limit;
		public int Px;

		public ZoneData(ZoneLineSettings zs, Color color, double limit) {
			this.LineSettings = zs.Clone();
			this.Color = color;
			this.Limit = limit;
			// Px starts at 0, and callers set it after converting Limit with a scale.
			this.Px = 0;
		}

		public ZoneData(ZoneSettings zs, double limit) {
			this.LineSettings = zs.LineSettings.Clone();
			this.Color = zs.Color;
			this.Limit = limit;
			this.Px = 0;
		}

		public int CompareTo(ZoneData other) {
			return this.Limit.CompareTo(other.Limit);
		}
	}
}
