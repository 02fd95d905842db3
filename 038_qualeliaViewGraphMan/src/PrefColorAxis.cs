/*
 * Extends the Y-axis preferences with a color list, which is saved as two profile strings (colors
 * and positions) plus an intermediate-colors flag, next to the base class's keys. Load and save
 * both run the base step first and then handle the list.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public class PrefColorAxis : PrefYAxis
	{
		public ColorList ColorList;

		public PrefColorAxis(string section) : base(section)
		{
			ColorList = new ColorList();
		}

		/// <summary>
		/// Hides the base Clone so that the copy comes back typed as PrefColorAxis.
		/// </summary>
		public new PrefColorAxis Clone()
		{
			return (PrefColorAxis)qualelia.View.GraphMan.Utility.CloneHelper.Clone(this);
		}

		public override void LoadFromRegistry()
		{
			base.LoadFromRegistry();

			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;

			string colors = profiler.ReadProfileString(section, "Colors", String.Empty);
			string positions = profiler.ReadProfileString(section, "Positions", String.Empty);

			// Missing strings arrive empty, and 0 and 100 are passed through to LoadFromStrings as
			// given; the flag defaults to true when its key is absent.
			ColorList.LoadFromStrings(colors, positions, 0, 100);
			ColorList.UseIntermediateColors = profiler.ReadProfileBool(section, "UseIntermediateColors", true);
		}

		public override void SaveToRegistry()
		{
			base.SaveToRegistry();

			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;

			string colors, positions;
			ColorList.SaveToStrings(out colors, out positions);

			profiler.WriteProfileString(section, "Colors", colors);
			profiler.WriteProfileString(section, "Positions", positions);
			profiler.WriteProfileBool(section, "UseIntermediateColors", ColorList.UseIntermediateColors);
		}
	}
}
