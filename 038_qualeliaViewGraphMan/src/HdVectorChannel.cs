/*
 * Presents an HD vector channel as one graph channel built from wrapped sub-channels. The
 * constructor builds the sub-channel arrays. Whenever the HD channel raises SubChannelsUpdated, it
 * rebuilds both arrays, replacing them entirely. Unit, digital flag, timebase and data are taken
 * from the first sub-channel, with fixed fallbacks when there is none. Requests on the vector
 * itself throw NotSupportedException.
 */
using System;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	class HdVectorChannel : HdChannel, IChannel, IVectorChannelInfo2, IChannelInfo2, IChannelInfo, IChannelErrorInfo
	{
		IHdVectorChannel hdChannel;

		IChannel[] subChans;
		IChannelInfo2[] subInfos;

		public HdVectorChannel(IHdChannel chan)
		{
			hdChannel = chan as IHdVectorChannel;

			OnSubChannelsUpdated();
			// The first build runs before subscribing, so the arrays exist before any property
			// reads them.
			hdChannel.SubChannelsUpdated += OnSubChannelsUpdated;
		}

		void OnSubChannelsUpdated()
		{
			int count = hdChannel.SubChannels.Length;
			subChans = new IChannel[count];
			subInfos = new IChannelInfo2[count];
			for (int i = 0; i < count; i++)
			{
				// Each sub-channel goes through the HdChannel factory with its own id. An as cast
				// leaves an entry null if the result lacks IChannel or IChannelInfo2.
				var chan = HdChannel.Create(hdChannel.SubChannels[i].Id, hdChannel.SubChannels[i]);
				subChans[i] = chan as IChannel;
				subInfos[i] = chan as IChannelInfo2;
			}
		}


		public int Lengthbase
		{
			get
			{
				// The first sub-channel's lengthbase is used only when it is an HdLengthChannel;
				// otherwise the result is 100.
				if (subChans.Length > 0 && subChans[0] is HdLengthChannel h)
					return h.Lengthbase;
				return 100;
			}
		}

		public override long Typebase
		{
			get
			{
				// Vector uses the timebase, XYVector the lengthbase, and any other type the value
				// 10000.
				switch (hdChannel.Type)
				{
					case HdChannelType.Vector: return Timebase;
					case HdChannelType.XYVector: return Lengthbase;
				}
				return 10000;
			}
		}

		public override bool Valid
		{
			get { return hdChannel.Valid; }
		}

		public override int ErrorCode
		{
			get { return hdChannel.ErrorCode; }
		}

		public override bool Active
		{
			get { return hdChannel.Active; }
		}

		public override IHdChannelData HdData
		{
			get
			{
				if (subChans.Length > 0)
					return (subChans[0] as HdChannel).HdData;
				return null;
			}
		}

		public string IdString
		{
			get { return hdChannel.Id; }
		}

		public string Name
		{
			get { return hdChannel.Name; }
		}

		public string Unit
		{
			get
			{
				if (subChans.Length > 0)
					return subChans[0].Unit;
				return string.Empty;
			}
		}

		public bool Digital
		{
			get { return subChans.Length > 0 && subChans[0].Digital; }
		}

		public bool IsText
		{
			get { return false; }
		}

		public int ImageIndex
		{
			get { return 112; }
		}

		public override int Timebase
		{
			get
			{
				// With no sub-channels the result is 100 ms, which is 1,000,000 ticks. Otherwise
				// it is the first sub-channel's Timebase.
				return (int)(subChans.Length == 0 ? TimeSpan.FromMilliseconds(100).Ticks : subChans[0].Timebase);
			}
		}

		public override long TimebaseL
		{
			get
			{
				if (subChans.Length > 0)
					return subChans[0].TimebaseL;
				return TimeSpan.FromMilliseconds(100).Ticks;
			}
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
			get { return 3; }
		}

		public override string Id
		{
			get { return hdChannel.Id; }
		}

		public IChannel Channel
		{
			get { return this; }
		}

		bool IChannelInfo.Valid
		{
			get { return Valid; }
			set { }
		}

		public IChannelData Data
		{
			// Data is the first sub-channel's HdData cast to IChannelData. It is null when there
			// are no sub-channels or the cast fails, and CloneData returns the same object.
			get { return HdData as IChannelData; }
		}

		public IChannelData CloneData()
		{
			return Data;
		}

		public int ProviderId
		{
			get { return -2; }
		}

		public IChannelInfo2[] SubChannels
		{
			get { return subInfos; }
		}

		public override void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback)
		{
			throw new NotSupportedException();
		}
	}
}
