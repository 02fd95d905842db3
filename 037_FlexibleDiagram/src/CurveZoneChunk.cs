/*
 * Pairs a zone index with a preallocated list of point bins for that zone.
 */
using System.Collections.Generic;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	class CurveZoneChunk
	{
		public int iZoneY;
		public List<PointBin> bins;

		public CurveZoneChunk(int iZoneY, int capacity)
		{
			this.iZoneY = iZoneY;
			this.bins = new List<PointBin>(capacity);
		}
	}
}
