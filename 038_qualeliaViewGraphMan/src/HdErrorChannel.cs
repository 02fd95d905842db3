/*
 * Presents a channel known only by its id as an invalid, inactive channel. It has no data, empty
 * texts, error code 0 and a one-second timebase. Request throws NotSupportedException, so callers
 * must check Valid before asking for data. Id and IdString both return the id passed to the
 * constructor.
 */
using System;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
	class HdErrorChannel : HdChannel, IChannel, IChannelInfo2, IChannelInfo, IChannelErrorInfo
	{
		string id;

		public HdErrorChannel(string id)
		{
			this.id = id;
		}

		public override long Typebase
		{
			// Typebase widens the int Timebase below, so both report the same one-second value.
			get { return Timebase; }
		}

		public override bool Valid
		{
			get { return false; }
		}

		public override int ErrorCode
		{
			get { return 0; }
		}

		public override bool Active
		{
			get { return false; }
		}

		public override IHdChannelData HdData
		{
			get { return null; }
		}
		public HdTimeChannelData HdTimeData
		{
			get { return null; }
		}

		public string IdString
		{
			get { return id; }
		}

		public string Name
		{
			get { return string.Empty; }
		}
		
		public string Unit
		{
			get { return string.Empty; }
		}

		public bool Digital
		{
			get { return false; }
		}

		public bool IsText
		{
			get { return false; }
		}

		public int ImageIndex
		{
			get { return 0; }
		}

		public override int Timebase
		{
			// One second is 10,000,000 ticks, which fits in an int without overflow.
			get { return (int)TimeSpan.FromSeconds(1).Ticks; }
		}

		public override long TimebaseL
		{
			get { return TimeSpan.FromSeconds(1).Ticks; }
		}

		public string Comment1
		{
			get { return string.Empty; }
		}

		public string Comment2
		{
			get { return string.Empty; }
		}
		
		public int DataType
		{
			get { return 0; }
		}

		public override string Id
		{
			get { return id; }
		}

		public IChannel Channel
		{
			get { return this; }
		}

		bool IChannelInfo.Valid
		{
			get { return Valid; }
			// The setter ignores writes, so assigning Valid through IChannelInfo cannot make this
			// channel valid.
			set { }
		}

		public virtual IChannelData Data
		{
			get { return null; }
		}

		public virtual IChannelData CloneData()
		{
			return null;
		}

		public int ProviderId
		{
			get { return -2; }
		}

		public override void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback)
		{
			throw new NotSupportedException();
		}
	}
}
