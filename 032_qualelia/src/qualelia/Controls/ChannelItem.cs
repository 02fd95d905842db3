/*
 * Pairs a channel number with its descriptor so ToString shows the channel text built by
 * ModuleTextHelper.
 */
using qualelia.Processing;

namespace qualelia.Controls
{
	internal class ChannelItem
	{
		public int Channel;

		public ModuleChannelDescriptor Mcd;

		public ChannelItem(int channel, ModuleChannelDescriptor mcd)
		{
			this.Channel = channel;
			this.Mcd = mcd;
		}

		public override string ToString()
		{
			return ModuleTextHelper.GetText(this.Mcd, this.Channel);
		}
	}
}
