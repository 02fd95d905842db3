/*
 * Wraps an HD time channel as a scaled graph channel; the time camera channel uses it as its base.
 * Data can be requested for a time range at a pixel resolution or at an explicit level. Both paths
 * register the callback under the HD channel's request id before executing it. The shared Response
 * updates the single HdTimeChannelData and calls the callback with the iterator's XStop. Name,
 * unit and timebase come from that data, status and visual range from the HD channel.
 */
using System;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	class HdTimeChannel : HdChannel, IScaledChannel, IChannel, IChannelInfo2, IChannelInfo, IChannelErrorInfo
	{
		HdTimeChannelData data;

		IHdTimeChannel hdChannel;

		public HdTimeChannel(IHdChannel chan)
		{
			// chan must implement IHdTimeChannel, since the next line reads its Type. The camera
			// subclass passes its channel through here as well.
			hdChannel = chan as IHdTimeChannel;
			data = new HdTimeChannelData(hdChannel.Type);
		}


		public override long Typebase
		{
			// Typebase is the long timebase taken from the data object, so it cannot be truncated
			// the way the int Timebase can.
			get { return TimebaseL; }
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
			get { return data; }
		}
		public HdTimeChannelData HdTimeData
		{
			get { return data; }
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

		/// <summary>
		/// It is virtual so the camera subclass can return null. CloneData returns the same
		/// instance, not a separate one.
		/// </summary>
		public virtual IChannelData Data
		{
			get { return data; }
		}

		public virtual IChannelData CloneData()
		{
			return data;
		}

		public int ProviderId
		{
			get { return -2; }
		}

		public string IdString
		{
			get { return hdChannel.Id; }
		}

		public bool Digital
		{
			get
			{
				// Boolean channels are digital and get ImageIndex 1 and DataType 1, and every
				// other type gets 0.
				return hdChannel.Type == HdChannelType.Boolean;
			}
		}

		public bool IsText
		{
			get { return false; }
		}

		public int ImageIndex
		{
			get
			{
				if (hdChannel.Type == HdChannelType.Boolean)
					return 1;
				return 0;
			}
		}

		public int DataType
		{
			get
			{
				if (hdChannel.Type == HdChannelType.Boolean)
					return 1;
				return 0;
			}
		}

		public string Name
		{
			get { return data.Name; }
		}

		public string Comment1
		{
			get { return data.Comment1; }
		}

		public string Comment2
		{
			get { return data.Comment2; }
		}

		public string Unit
		{
			get { return data.Unit; }
		}

		public override int Timebase
		{
			get { return data.Timebase; }
		}

		public override long TimebaseL
		{
			get { return data.TimebaseL; }
		}

		public double Min
		{
			get { return hdChannel.VisualMin; }
		}

		public double Max
		{
			get { return hdChannel.VisualMax; }
		}

		public override void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback)
		{
			int requestId;
			// The lock covers adding the request and storing its callback. ExecuteRequest runs
			// outside it, after the id is registered.
			lock (requests)
			{
				requestId = hdChannel.AddRequest(range.Begin, range.End, pixelRange, scroll, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		/// <summary>
		/// It follows the same flow as Request, but the HD channel receives an explicit level
		/// instead of the pixel range.
		/// </summary>
		public void RequestLevel(TimeRange range, byte level, bool scroll, Action<CallbackInfo> callback)
		{
			int requestId;
			lock (requests)
			{
				requestId = hdChannel.AddLevelRequest(range.Begin, range.End, level, scroll, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void Response(int requestId, IHdTimeIterator iterator)
		{
			Action<CallbackInfo> callback = null;
			// TryGetValue then Remove under the lock means only one response per id reaches the
			// callback. Unknown ids return early.
			lock (requests)
				if (requests.TryGetValue(requestId, out callback))
					requests.Remove(requestId);

			if (callback == null)
				return;

			data.Update(iterator);

			callback(new CallbackInfo(this, iterator.XStop));
		}
	}
}
