/*
 * Builds display texts: a module as "number: name", and a channel as "channel: name". A channel
 * with an empty name uses its type text, and one not found gives just the bare number.
 */
using qualelia.Plugins;
using qualelia.Processing;
using System;
using System.Collections.Generic;

namespace qualelia.Controls
{
	internal static class ModuleTextHelper
	{
		public static string GetText(IoModule module)
		{
			if (module != null)
			{
				return string.Format("{0}: {1}", module.ModuleNr, module.Name);
			}
			return string.Empty;
		}

		public static string GetText(MeasuringSystem measuringSystem, int channel)
		{
			IoModule module = measuringSystem.GetModule(channel);
			if (module != null)
			{
				return ModuleTextHelper.GetText(module);
			}
			return channel.ToString();
		}

		/// <summary>
		/// A null descriptor or channel list leaves the list empty, so the bare channel number is
		/// returned.
		/// </summary>
		public static string GetText(ModuleChannelDescriptor mcd, int channel)
		{
			List<ChannelInfo> list = new List<ChannelInfo>();
			if (mcd != null && mcd.ChannelList != null)
			{
				list = mcd.ChannelList.GetChannels(false);
				list.Sort((ChannelInfo s1, ChannelInfo s2) => s1.Channel.CompareTo(s2.Channel));
			}
			for (int i = 0; i < list.Count; i++)
			{
				ChannelInfo channelInfo = list[i];
				if (channelInfo.Channel == channel)
				{
					string text = channelInfo.Name;
					if (string.IsNullOrEmpty(text))
					{
						text = ModuleChannelDescriptor.GetTypeText(channelInfo.Type, true);
					}
					return channel.ToString() + ": " + text;
				}
			}
			return channel.ToString();
		}
	}
}
