using System.Drawing;
using System.Xml.Serialization;

namespace FlexibleDiagram
{
	/// <summary>
	/// This class contains data for a limit, which can be a lower or upper limit.
	/// </summary>
	public class LimitData
	{
		/// <summary>
		/// Set only by the constructor; nothing shown reads these fields.
		/// </summary>
		private double Value;
		private Color Color;

		public LimitData(double value, Color color)
		{
			Value = value;
			Color = color;
		}
	}
}
