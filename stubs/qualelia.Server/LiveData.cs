// Stand-in for the acquisition server's live data: a data provider per client that sends, every update
// time, the values of the requested signals of the I/O configuration. No hardware is read: each value is
// computed from the time (analog signals a sine, digital ones a square wave, their periods set by the
// signal's module and number), so that the views have data to draw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public class IoDataProvider : MarshalByRefObject, IIoDataProvider
	{
		// one message covers whole steps of 10 ms of the sample clock (ticks of 100 ns)
		const long Step = TimeSpan.TicksPerMillisecond * 10;

		readonly ServerState m_state;
		readonly TimeSpan m_updateTime;
		readonly List<CSignal> m_channels = new List<CSignal>();
		readonly List<IIoDataEventHandler> m_handlers = new List<IIoDataEventHandler>();
		readonly Timer m_timer;
		int m_requestId;
		long m_sentUntil;

		public IoDataProvider(ServerState state, TimeSpan updateTime)
		{
			m_state = state;
			m_updateTime = updateTime > TimeSpan.Zero ? updateTime : TimeSpan.FromMilliseconds(100);
			m_sentUntil = DateTime.UtcNow.Ticks / Step * Step;
			m_timer = new Timer(_ => Send(), null, m_updateTime, m_updateTime);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public TimeSpan UpdateTime
		{
			get { return m_updateTime; }
		}

		/// <summary>
		/// Marks each request valid that names an active signal of the configuration and appends those to
		/// the channels sent; returns the id the messages of the new channel set carry.
		/// </summary>
		public int AddChannels(ref SignalRequest[] requests)
		{
			lock (m_channels)
			{
				foreach (SignalRequest request in requests)
				{
					CSignal signal = m_state.FindSignal(request.signalId);
					request.valid = signal != null && signal.Valid && !signal.TempDisabled && !signal.IsText;
					if (request.valid)
						m_channels.Add(signal);
				}
				return ++m_requestId;
			}
		}

		/// <summary>Drops the channels of the requests; returns the id of the channel set that is left.</summary>
		public int RemoveChannels(SignalRequest[] requests)
		{
			lock (m_channels)
			{
				foreach (SignalRequest request in requests)
				{
					int i = m_channels.FindIndex(s => s.Id == request.signalId);
					if (i >= 0)
						m_channels.RemoveAt(i);
				}
				return ++m_requestId;
			}
		}

		public void Clear()
		{
			lock (m_channels)
			{
				m_channels.Clear();
				m_requestId++;
			}
		}

		public void Advise(IIoDataEventHandler eventHandler)
		{
			lock (m_handlers)
				m_handlers.Add(eventHandler);
		}

		public void Unadvise(IIoDataEventHandler eventHandler)
		{
			lock (m_handlers)
				m_handlers.Remove(eventHandler);
		}

		public void Close()
		{
			m_timer.Dispose();
			lock (m_handlers)
				m_handlers.Clear();
		}

		/// <summary>Sends the values from the end of the last message up to now, one block per channel in request order.</summary>
		void Send()
		{
			IoDataMessage message;
			lock (m_channels)
			{
				long until = DateTime.UtcNow.Ticks / Step * Step;
				if (until <= m_sentUntil)
					return;
				var range = new TimeRange(m_sentUntil, until);
				m_sentUntil = until;
				// like a real server, values flow only while the acquisition runs
				if (m_channels.Count == 0 || !m_state.Running)
					return;
				message = new IoDataMessage
				{
					requestId = m_requestId,
					systemTime = until,
					timeRange = range,
					data = m_channels.ConvertAll(s => (Array)Block(s, range)).ToArray()
				};
			}
			IIoDataEventHandler[] handlers;
			lock (m_handlers)
				handlers = m_handlers.ToArray();
			foreach (IIoDataEventHandler handler in handlers)
			{
				try
				{
					handler.OnNewIoData(m_state.ServerName, message);
				}
				catch (Exception ex)
				{
					// a client that no longer answers gets no more data
					Console.WriteLine("Live data not delivered: " + ex.Message);
					// by reference: List.Remove would ask the gone client's proxy (Equals) and throw again
					lock (m_handlers)
						m_handlers.RemoveAll(h => ReferenceEquals(h, handler));
				}
			}
		}

		/// <summary>
		/// The samples of one signal in the range, one record each: an analog sample is its count byte and a
		/// float (5 bytes), a digital one a 16 bit word with count, validity and state bits.
		/// </summary>
		static byte[] Block(CSignal signal, TimeRange range)
		{
			long timebase = Math.Max(signal.Timebase, TimeSpan.TicksPerMillisecond);
			long first = (range.Begin + timebase - 1) / timebase * timebase;
			var block = new MemoryStream();
			var writer = new BinaryWriter(block);
			for (long t = first; t < range.End; t += timebase)
			{
				if (signal.Digital)
				{
					var sample = new BoolData { Count = 1, Value = Value(signal, t) };
					writer.Write(sample.data);
				}
				else
				{
					writer.Write((byte)1);
					writer.Write(Value(signal, t));
				}
			}
			return block.ToArray();
		}

		/// <summary>A signal's value at a time (ticks): an analog one a sine of amplitude 10, a digital one a square wave.</summary>
		internal static float Value(CSignal signal, long ticks)
		{
			// the period grows with the module and signal number, so each signal draws its own curve
			double period = 2.0 + signal.Id.ModuleNr + signal.Id.SignalNr * 0.5;
			double phase = (double)ticks / TimeSpan.TicksPerSecond / period;
			return signal.Digital ? (phase - Math.Floor(phase) < 0.5 ? 1f : 0f) : (float)(10.0 * Math.Sin(2 * Math.PI * phase));
		}
	}
}
