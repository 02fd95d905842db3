/*
 * Wraps an HD text channel as a text-only graph channel. Text is read through GetTextData or
 * CloneTextData, which both return the same HdTextChannelData, while Data and CloneData give null.
 * Request stores both the callback and the range end for each request id. Response takes both out
 * under one lock, updates the text data and reports the requested end stamp rather than a value
 * from the iterator.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	class HdTextChannel : HdChannel, IChannel, ITextChannelInfo3, ITextChannelInfo, IChannelInfo, IChannelInfo2, IChannelErrorInfo
	{
		HdTextChannelData data;

		IHdTextChannel hdChannel;

		/// <summary>
		/// Maps each pending request id to the End of its requested range. Entries are added and
		/// removed together with those in requests, under the same lock.
		/// </summary>
		protected Dictionary<int, Int64> requestEndStamp;

		public HdTextChannel(IHdChannel chan)
		{
			// chan must implement IHdTextChannel. Otherwise hdChannel is null and the status and
			// request members throw.
			hdChannel = chan as IHdTextChannel;
			data = new HdTextChannelData();
			requestEndStamp = new Dictionary<int, long>();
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
		public HdTextChannelData HdTextData
		{
			get { return data; }
		}

		public string IdString
		{
			get { return hdChannel.Id; }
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

		public bool Digital
		{
			get { return false; }
		}

		public bool IsText
		{
			get { return true; }
		}

		public int ImageIndex
		{
			get { return 46; }
		}

		public override int Timebase
		{
			// One second is 10,000,000 ticks, and Typebase widens this same value.
			get { return (int)TimeSpan.FromSeconds(1).Ticks; }
		}

		public override long TimebaseL
		{
			get { return TimeSpan.FromSeconds(1).Ticks; }
		}
		
		public int DataType
		{
			get { return 2; }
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
			get { return null; }
		}

		public IChannelData CloneData()
		{
			return null;
		}

		public int ProviderId
		{
			get { return -2; }
		}

		public bool IsTextChannel
		{
			get { return true; }
		}

		public ITextChannelData GetTextData()
		{
			return data;
		}

		public ITextChannelData CloneTextData()
		{
			return data;
		}

		public int MaxLength
		{
			get { return -1; }
		}

		public override void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback)
		{
			int requestId;
			lock (requests)
			{
				requestId = hdChannel.AddRequest(range.Begin, range.End, pixelRange, scroll, Response);
				requests.Add(requestId, callback);
				// Both Add calls throw on a duplicate id, so every pending request needs a fresh
				// id from the HD channel.
				requestEndStamp.Add(requestId, range.End);
			}
			hdChannel.ExecuteRequest(requestId);
		}

		public void Response(int requestId, IHdIterator iterator)
		{
			Action<CallbackInfo> callback = null;
			Int64 endStamp = -1;
			lock (requests)
			{
				if (requests.TryGetValue(requestId, out callback))
					requests.Remove(requestId);
				if (requestEndStamp.TryGetValue(requestId, out endStamp))
					requestEndStamp.Remove(requestId);
			}

			// An unknown or already answered id leaves callback null, and the method returns
			// without updating the data.
			if (callback == null)
				return;

			data.Update(iterator);
			// For example, a request for the range 100 to 500 is answered with end stamp 500,
			// whatever the iterator actually covered.
			callback(new CallbackInfo(this, endStamp));
		}
	}
}
