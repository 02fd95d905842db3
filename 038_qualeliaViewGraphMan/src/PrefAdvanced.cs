/*
 * Holds two channel-handling modes, both starting at Auto, and copies them to and from the profile
 * store as integers under the section passed to the constructor. LoadFromRegistry uses each
 * field's current value as the fallback, so a missing key keeps whatever the object already holds,
 * which is Auto on a fresh instance.
 */
using System;

using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public class PrefAdvanced
	{
		public AddChannelMode AddChannelMode;
		public DropChannelsMode DropChannelsMode;

		protected string section;

		public PrefAdvanced(string section)
		{
			this.section = section;
			AddChannelMode = AddChannelMode.Auto;
			DropChannelsMode = DropChannelsMode.Auto;
		}

		public void LoadFromRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
			AddChannelMode = (AddChannelMode)profiler.ReadProfileInt(section, "AddChannelMode", (int)AddChannelMode);
			DropChannelsMode = (DropChannelsMode)profiler.ReadProfileInt(section, "DropChannelsMode", (int)DropChannelsMode);
		}

		public void SaveToRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
			profiler.WriteProfileInt(section, "AddChannelMode", (int)AddChannelMode);
			profiler.WriteProfileInt(section, "DropChannelsMode", (int)DropChannelsMode);
		}
	}
}
