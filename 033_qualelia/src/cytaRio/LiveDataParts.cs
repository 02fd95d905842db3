namespace cytaRio.Client.View
{
	partial class InspectraChannelInfo
	{
		/// <summary>Views holding this channel in the live data store (ibafi); at 0 the store drops it.</summary>
		internal int ibab;

		/// <summary>Results per second the server announced for the channel's module.</summary>
		internal int ibaa { get; set; }
	}
}

namespace cytaRio
{
	/// <summary>A live data channel that can tell how many bytes its data buffer holds (channel statistics of ibafi).</summary>
	internal interface ibadz
	{
		long ibab { get; }
	}
}
