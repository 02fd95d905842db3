/*
 * Keeps one flag, whether a 2D graph shows the cross profile, and stores it in the profile under
 * the constructor's section. Unlike the other load methods, a missing key yields false instead of
 * keeping the current value.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public class PrefGraph2D
	{
		public bool ShowCrossProfile;

		protected string section;

		public PrefGraph2D(string section)
		{
			this.section = section;
		}

		public PrefGraph2D Clone()
		{
			return (PrefGraph2D)GraphMan.Utility.CloneHelper.Clone(this);
		}

		public void LoadFromRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
			ShowCrossProfile = profiler.ReadProfileBool(section, "ShowCrossProfile", false);
		}

		public void SaveToRegistry()
		{
			qualelia.View.GraphMan.Utility.Util.Profiler.WriteProfileBool(section, "ShowCrossProfile", ShowCrossProfile);
		}
	}
}
