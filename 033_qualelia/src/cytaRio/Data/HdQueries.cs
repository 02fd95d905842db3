using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;

namespace cytaRio.Data
{
	/// <summary>
	/// What the channel id parser asks the HD connection about an HD id: the module of an HD signal is
	/// its data store (the HD tree shows one node per store), and a vector's dimension is the number of
	/// its sub-channels, read from the channel while the parser holds a reference to it.
	/// </summary>
	internal static class HdQueries
	{
		public static string GetModuleName(this IHdReader reader, string id)
		{
			return HdId.GetStoreName(id);
		}

		public static int GetDimension(this IHdChannelManager manager, string id)
		{
			if (manager == null)
				return 0;
			string[] ids = { id };
			IHdChannel[] channels = manager.AddReferences(ids);
			try
			{
				IHdVectorChannel vector = channels != null && channels.Length > 0 ? channels[0] as IHdVectorChannel : null;
				return vector?.SubChannels?.Length ?? 0;
			}
			finally
			{
				manager.RemoveReferences(ids);
			}
		}
	}
}
