using System;
using qualelia.Client.Data;
using qualelia.IoConfiguration;

namespace qualelia.Client.Data
{
	/// <summary>Channel data that also read samples as 64 bit integers without going through double.</summary>
	public interface IChannelData2
	{
		long GetInt64(long time);
	}
}

namespace qualelia.Client.Providers.cytaRioProvider
{
	/// <summary>
	/// Ring buffer state shared by the cytaRio provider's channel data: RLength run elements, the
	/// time of the oldest sample (begin), the end of the newest (buffEnd, negative while empty) and
	/// the write position (buffPos, below RLength until the ring has wrapped).
	/// </summary>
	internal abstract class PdaChannelDataBase : IChannelData, ICloneable
	{
		protected string sId;
		protected int RLength;
		protected int timebase;
		protected long begin;
		protected long buffEnd;
		protected int buffPos;

		protected PdaChannelDataBase(string id, int len, int timebase)
		{
			sId = id;
			RLength = Math.Max(1, len);
			this.timebase = Math.Max(1, timebase);
			begin = 0;
			buffEnd = -1;
			buffPos = 0;
		}

		protected PdaChannelDataBase(PdaChannelDataBase from)
		{
			sId = from.sId;
			RLength = from.RLength;
			timebase = from.timebase;
			begin = from.begin;
			buffEnd = from.buffEnd;
			buffPos = from.buffPos;
		}

		public int Timebase => timebase;

		public long TimebaseL => timebase;

		public qualelia.Client.Data.TimeRange AvailableTimeRange => buffEnd < 0 ? new qualelia.Client.Data.TimeRange(0, -1) : new qualelia.Client.Data.TimeRange(begin, buffEnd);

		/// <summary>Adds a received block; the time range is the server's (qualelia.TimeRange).</summary>
		public abstract void AddData(byte[] s, qualelia.TimeRange r);

		public abstract IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange range);

		public abstract float GetFloat(long msec);

		public abstract double GetDouble(long msec);

		public abstract long GetLong(long msec);

		public abstract object Clone();

		/// <summary>Bytes that fill the ring once; sizes the requested data blocks.</summary>
		internal abstract int GetFillSize();
	}

	/// <summary>
	/// The channel of a vector group in the cytaRio provider: qualelia.Client.VectorChannel, which holds
	/// the group, with the comparison the provider asks by this name.
	/// </summary>
	internal class PdaVectorChannel : VectorChannel
	{
		public PdaVectorChannel(CGroup group)
			: base(group)
		{
		}

		/// <summary>True when the group has the same signals in the same order.</summary>
		public bool IsSameVector(CGroup group)
		{
			return HasSameSignals(group);
		}
	}
}
