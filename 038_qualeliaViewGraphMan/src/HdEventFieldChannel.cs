/*
 * Exposes one field of an HD event channel as a graph channel with text support. The constructor
 * takes the field name from the sub-channel id and builds one HdEventChannelData. Every data
 * accessor returns that object, so clones share it with the original. Status, id and visual range
 * come from the parent event channel. Request registers a callback under the id the HD channel
 * assigns; Response removes it under the same lock, updates the shared data from the iterator,
 * then calls it.
 */
using System;
using qualelia.Client.Data;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	class HdEventFieldChannel : HdChannel, IChannel, IChannelErrorInfo, ITextChannelInfo3, ITextChannelInfo, IChannelInfo, IChannelInfo2
	{
		HdEventChannelData data;

		IHdEventChannel hdChannel;
		string subChannelId;
		/// <summary>
		/// id is the sub-channel id. It names the field and its type decides IsTextChannel, while
		/// Id and IdString return the parent channel's id instead.
		/// </summary>
		public HdEventFieldChannel(IHdChannel chan, string id)
		{
			subChannelId = id;
			// chan must implement IHdEventChannel. Otherwise hdChannel stays null and the first
			// member that reads it throws.
			hdChannel = chan as IHdEventChannel;
			string name = HdId.GetEventFieldName(id);
			data = new HdEventChannelData(name);
		}


		public override long Typebase
		{
			get { return Timebase; }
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

		public override string Id
		{
			get { return hdChannel.Id; }
		}

		public IChannel Channel
		{
			get { return this; }
		}

		public virtual IHdChannelData Data
		{
			get { return data; }
		}

		public virtual IHdChannelData CloneData()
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
				return false;
			}
		}

		public bool IsText
		{
			get { return IsTextChannel; }
		}

		public int ImageIndex
		{
			get
			{
				// Boolean parents give ImageIndex 1 and DataType 1, and every other type gives 0.
				// Digital stays false either way.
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
			get { return string.Empty; }
		}

		public override int Timebase
		{
			// 10 ms is 100,000 ticks, and Typebase returns that same value.
			get { return (int)TimeSpan.FromMilliseconds(10).Ticks; }
		}

		public override long TimebaseL
		{
			get { return TimeSpan.FromMilliseconds(10).Ticks; }
		}

		public double Min
		{
			get { return hdChannel.VisualMin; }
		}

		public double Max
		{
			get { return hdChannel.VisualMax; }
		}

		bool IChannelInfo.Valid
		{
			get
			{
				return hdChannel.Valid;
			}
			set { }
		}

		IChannelData IChannelInfo.Data
		{
			get
			{
				return data;
			}
		}

		IChannelData IChannelInfo.CloneData()
		{
			return data;
		}

		public override void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback)
		{
			int requestId;
			// The request is added and its callback stored under one lock, and execution starts
			// only afterwards. This way a Response that takes the lock always finds the callback.
			// Dictionary.Add throws if the HD channel reuses a pending id.
			lock (requests)
			{
				requestId = hdChannel.AddRequest(range.Begin, range.End, pixelRange, scroll, Response);
				requests.Add(requestId, callback);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void Response(int requestId, IHdEventIterator iterator)
		{
			Action<CallbackInfo> callback = null;
			// TryGetValue followed by Remove lets each callback run at most once. An unknown or
			// already answered id returns before the data is touched.
			lock (requests)
				if (requests.TryGetValue(requestId, out callback))
					requests.Remove(requestId);

			if (callback == null)
				return;

			data.Update(iterator);
			// The second argument is -1 here, where the time and length channels pass the
			// iterator's XStop.
			callback(new CallbackInfo(this, -1));
		}

		public int MaxLength
		{
			get
			{
				return -1;
			}
		}

		public bool IsTextChannel
		{
			get
			{
				// Only a sub-channel whose id type is VectorEvent counts as text, and IsText
				// reports the same result.
				return HdId.GetType(subChannelId) == HdChannelType.VectorEvent;
			}
		}

		public ITextChannelData GetTextData()
		{
			return data;
		}

		public ITextChannelData CloneTextData()
		{
			return data;
		}
	}
}
