using qualelia.Client.Data;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// A channel whose samples a host still fills in after they were first offered (a trend read
	/// from an archive). CurveBase reads it from its first time while it is not read completely.
	/// </summary>
	public interface ITrend2
	{
		bool IsCompletelyRead();
		/// <summary>Time of the first sample, null while none is there.</summary>
		long? FirstTime { get; }
		/// <summary>Time of the last sample read so far.</summary>
		long EndTime { get; }
		long Timebase { get; }
	}

	internal static class TrendExtensions
	{
		extension(IChannelInfo2 channelInfo)
		{
			/// <summary>The channel as a trend, null for a plain channel.</summary>
			public ITrend2 Trend => channelInfo as ITrend2;
		}
	}
}
