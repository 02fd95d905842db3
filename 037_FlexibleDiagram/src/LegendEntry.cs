/*
 * Plain mutable record describing one legend entry, with public fields and no behaviour.
 */
namespace FlexibleDiagram
{
	internal class LegendEntry
	{
		public int iColorAxis;
		public int iColorCurve;
		public int itemIndex;
		public LegendArrow arrow;
		public LegendNode node;
		public string text;
		public bool active;
	}
}
