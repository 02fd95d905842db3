/*
 * Holds one control point's X and Y floats, which VisitAll passes to a Visitor under the names "X"
 * and "Y".
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	public class ControlPointSettings : Settings
	{
		private float x;
		public float X
		{
			get { return x; }
			set { x = value; }
		}

		private float y;
		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		public override void VisitAll(Visitor visitor)
		{
			visitor.Visit("X", ref x);
			visitor.Visit("Y", ref y);
		}
	}
}
