using System;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// This class represents a channel or trend.
	/// </summary>
	internal class CurveBase
	{
		protected AvCManager manager;

		protected string id;
		protected IChannelInfo2 channelInfo;

		protected SampleBuffer buffer;
		protected SampleBuffer drawBuffer;
		
		private long prevEnd = -1, prevTb = -1;

		/// <summary>
		/// Constructor (used by Axis)
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="id"></param>
		/// <param name="createChannel">Indicates whether the channel should be created in the data server.
		/// False when used by Axis.</param>
		public CurveBase(AvCManager manager, string id, bool createChannel)
		{
			this.id = id;
			this.manager = manager;
			buffer = new SampleBuffer(Curve.MIN_SAMPLES);
			if (createChannel)
				UpdateChannelInfo();
		}

		#region Public Accessors
		public virtual string Id
		{
			get
			{ return id; }
			set
			{ id = value; }
		}

		public IChannelInfo2 ChannelInfo
		{
			get
			{
				return channelInfo;
			}
			set
			{
				// Resetting prevEnd makes the next AdvanceTime reload a full memory length for the
				// new channel.
				prevEnd = -1;
				buffer.Clear();
				if(value != null)
				{
					Id = value.Id;
					if (channelInfo != null && !ReferenceEquals(channelInfo, value) && manager.Host.DataProvider != null)
					{
						manager.Host.DataProvider.RemoveReferences(new string[] { channelInfo.Id });
					}
                
					channelInfo = value;
				}
				else
				{
					Id = "";
					UpdateChannelInfo();
				}
			}
		}

		#region Public Methods
		/// <summary>
		/// Makes sure channelInfo object is valid.
		/// </summary>
		public void UpdateChannelInfo()
		{
			IDataProvider2 prov = manager.Host is IViewHost3 host ? host.GetService(typeof(IDataProvider2)) as IDataProvider2 : null;

			if(channelInfo != null)
			{
				// Only a changed Id releases the old reference and requests a new one.
				if(Id == channelInfo.Id)
					return;// nothing has changed
				if (prov != null)
					prov.RemoveReferences(new string[] { channelInfo.Id });
				channelInfo = null;
				prevEnd = -1;
				buffer.Clear();                
            }

            // channelinfo == null
            IChannelInfo2[] infos = null;
            if (prov != null)
                prov.AddReferencesEx(new string[] { Id }, out infos);
            if (infos != null && infos.Length != 0)
                channelInfo = infos[0];
        }
		#endregion
		public bool IsActive
		{
			get
			{
				return channelInfo != null
					&& channelInfo.Valid
					&& channelInfo.Data != null;
			}
		}
		public bool IsDrawable
		{
			get
			{
				return this.IsActive && drawBuffer != null && drawBuffer.Count > 0;
			}
		}
		public double MinValue
		{ get { return buffer.Min; } }
		public double MaxValue
		{ get { return buffer.Max; } }

		/// <summary>
		/// Gets the offset of the time reference of the current active drawing buffer.
		/// This value is set in <see cref="AdvanceTime"/> and is passed on to
		/// <see cref="SampleBuffer.TimeRefOffset"/> by <see cref="UpdateVisualData"/>.
		/// It defines how many miliseconds the data came in late.
		/// </summary>
		public int DrawTimeRefOffset
		{
			get
			{
				if(!IsDrawable)
					return -1;
				return drawBuffer.TimeRefOffset;
			}
		}

		/// <summary>
		/// Use only to generate pixels. Not for reading values.
		/// </summary>
		public SampleBuffer DrawBuffer
		{
			get
			{
				return drawBuffer;
			}
		}
		public long MemoryLength
		{
			set
			{
				if(IsActive)
				{
					// Rounds up so the whole memory length fits. Example: value 1050 with timebase
					// 100 gives 11 samples.
					buffer.Capacity = (int)(value / channelInfo.Data.Timebase)
						+ (value % channelInfo.Data.Timebase == 0 ? 0 : 1);
				}
			}
		}

		/// <summary>
		/// Pulls the newest samples since the previous call into the rolling buffer. advanceInfos
		/// is indexed by the channel's ProviderId, so it must hold an entry for every provider in
		/// use.
		/// </summary>
		public void AdvanceTime( AdvanceInfo[] advanceInfos)
		{
			if(!IsActive || channelInfo == null)
				return;
			if (channelInfo.Channel != null)
			{
				long tb = channelInfo.Channel.Timebase;
				// A timebase change alters how many samples fit in the memory length, so the scope
				// memory is re-checked once per change.
				if (tb != prevTb)
				{
					// trend is not supported, because it needs another ITimeFrame class

					manager.ScopeManager.CheckMemoryLength();
					prevTb = tb;
				}
			}

		    long advTime = advanceInfos[channelInfo.ProviderId].AdvanceTime;

            if (advTime == long.MaxValue) // eof
                return;

            TimeRange range;
			// On first use or after a reset, the read goes back one full memory length (clamped at
			// 0). Afterwards it continues from the last read end, so no sample is read twice.
			if (prevEnd < 0)
				range = new TimeRange( Math.Max(0, advTime - manager.ScopeManager.BaseAxis.MemoryLength), advTime);
			else
				range = new TimeRange( prevEnd, advTime);

            IChannelDataIterator iter = null;
            // When a trend has not been read completely and its end lies before the requested end,
            // the read starts at its first time (at most one memory length back) instead, so
            // samples written late are not skipped.
            if (channelInfo is ITrend2 trend2 && !trend2.IsCompletelyRead() && channelInfo.Trend.EndTime < range.End)
            {
                // some samples could be missed, so read all samples first
                long? firstTime = trend2.FirstTime;
                if(firstTime != null)
                {
                    firstTime = Math.Max(firstTime.Value, range.Start - manager.ScopeManager.BaseAxis.MemoryLength);
                    TimeRange allRange = new TimeRange(firstTime.Value, channelInfo.Trend.EndTime + channelInfo.Trend.Timebase);
                    iter = channelInfo.Data.Read(ref allRange);
                }
            }
            if(iter == null)
    			iter = channelInfo.Data.Read(ref range);

            if (iter != null)
            {
                buffer.StartAdvancing(advTime);
                // A gap between the previous end and the new data shorter than 1000000 is filled
                // by repeating the newest sample once per timebase step. A larger gap discards the
                // history.
                if (prevEnd != -1 && iter.CurrentX != prevEnd)
                {
                    if (iter.CurrentX - prevEnd < 1000000) // if not > max time for next sample
                    {
                        for (long t = prevEnd; t < iter.CurrentX; t += channelInfo.Data.Timebase)
                        {
                            buffer.Add(buffer[0]);
                        }
                    }
                    else
                    {
                        prevEnd = -1;
                        buffer.Clear();
                    }
                }

                while (!iter.IsEob())
                {
                    buffer.Add(iter.CurrentDouble);
                    iter.Next();
                }

                buffer.StopAdvancing();
                // The iterator position after the last sample becomes the start of the next read.
                prevEnd = iter.CurrentX;

                //here latency is calculated = how far behind from current is incomming data
                buffer.TimeRefOffset = (int)(advTime - iter.CurrentX + iter.Timebase);
            }
		}

		/// <summary>
		/// Copies the data to a drawable buffer. Call before drawing!
		/// </summary>
		public void UpdateVisualData()
		{
			// Drawing works on a snapshot, so later AdvanceTime calls do not change a buffer that
			// is being painted.
			drawBuffer = buffer.Clone();
		}
		#endregion //Public Methods
	}
}
