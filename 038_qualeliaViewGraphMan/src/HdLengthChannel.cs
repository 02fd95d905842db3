/*
 * Wraps an HD length channel as a scaled graph channel. Its data can be requested three ways: by
 * time range, by length range, or by a length span aligned at a time stamp. Each path registers
 * the caller's callback under the id the HD channel returns, then executes that request. The
 * shared Response updates the single HdLengthChannelData and calls the callback with the
 * iterator's XStop. Name, unit, timebase and lengthbase come from that data object, validity and
 * visual range from the HD channel.
 */
using System;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	class HdLengthChannel : HdChannel, IScaledChannel, IChannel, IChannelInfo2, IChannelInfo, IChannelErrorInfo
	{
		HdLengthChannelData data;

		IHdLengthChannel hdChannel;

		public HdLengthChannel(IHdChannel chan)
		{
			// chan must implement IHdLengthChannel. The next line reads hdChannel.Type and would
			// throw on the null an as cast gives otherwise.
			hdChannel = chan as IHdLengthChannel;
			data = new HdLengthChannelData(hdChannel.Type);
		}


		public int Lengthbase
		{
			get { return data.Lengthbase; }
		}

		public override long Typebase
		{
			// Unlike the time-based channels, Typebase here is the int lengthbase widened to long.
			get { return Lengthbase; }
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
		public HdLengthChannelData HdLengthData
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
			// Writes through IChannelInfo are ignored, so validity always follows the HD channel.
			set { }
		}

		public virtual IChannelData Data
		{
			get { return data; }
		}

		/// <summary>
		/// CloneData hands back the same data instance as Data, so changes from later responses
		/// show through both.
		/// </summary>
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
				// Only LengthBoolean counts as digital, and the same type also gets ImageIndex 1
				// and DataType 1. All other types get 0.
				return hdChannel.Type == HdChannelType.LengthBoolean;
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
				if (hdChannel.Type == HdChannelType.LengthBoolean)
					return 1;
				return 0;
			}
		}

		public int DataType
		{
			get
			{
				if (hdChannel.Type == HdChannelType.LengthBoolean)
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
			// The callback is stored before ExecuteRequest runs, so Response finds it when it
			// takes the same lock.
			lock (requests)
			{
				requestId = hdChannel.AddTimeRequest(range.Begin, range.End, scroll, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void RequestLength(long from, long to, bool scroll, Action<CallbackInfo> callback)
		{
			int requestId;
			lock (requests)
			{
				// from and to are passed on as a length range, not a time range, but the answer
				// arrives through the same Response.
				requestId = hdChannel.AddLengthRequest(from, to, scroll, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void RequestSpan(long timeStamp, long lengthSpan, HdLengthAlign align, Action<CallbackInfo> callback)
		{
			int requestId;
			lock (requests)
			{
				requestId = hdChannel.AddSpanRequest(timeStamp, lengthSpan, align, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void Response(int requestId, IHdLengthIterator iterator)
		{
			Action<CallbackInfo> callback = null;
			// Each id is consumed once. Unknown or repeated ids return before the data is updated.
			lock (requests)
				if (requests.TryGetValue(requestId, out callback))
					requests.Remove(requestId);

			if (callback == null)
				return;

			data.Update(iterator);

			// The callback runs after the update, so it can read the new content through Data or
			// HdLengthData.
			callback(new CallbackInfo(this, iterator.XStop));
		}
	}
}
