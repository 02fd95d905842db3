namespace cytaRio.Client.View
{
	/// <summary>
	/// The time the client's live buffers span: the channel buffer size of the preferences (samples) at the
	/// base timebase of 1 ms (the default 100000 samples are 100 s).
	/// </summary>
	internal static class BufferSettings
	{
		public static int MaxBufferSeconds
		{
			get { return global::qualelia.Client.ClientPreferences.ChannelBufferSize / 1000; }
		}
	}
}
