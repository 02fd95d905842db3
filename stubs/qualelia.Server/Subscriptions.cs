// Stand-in for the acquisition server: the event handlers one client advised, with the events each one
// asked for, and the sending of those events.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace qualelia.Server.Host
{
	public class Subscriptions<THandler> where THandler : class
	{
		readonly List<KeyValuePair<THandler, int>> m_handlers = new List<KeyValuePair<THandler, int>>();
		Task m_sending = Task.CompletedTask;

		/// <summary>Adds the flags to those the handler already has.</summary>
		public void Advise(THandler handler, int flags)
		{
			if (handler == null)
				return;
			lock (m_handlers)
			{
				int i = m_handlers.FindIndex(p => ReferenceEquals(p.Key, handler));
				if (i < 0)
					m_handlers.Add(new KeyValuePair<THandler, int>(handler, flags));
				else
					m_handlers[i] = new KeyValuePair<THandler, int>(handler, m_handlers[i].Value | flags);
			}
		}

		/// <summary>Takes the flags away; a handler left without any is forgotten.</summary>
		public void Unadvise(THandler handler, int flags)
		{
			lock (m_handlers)
			{
				int i = m_handlers.FindIndex(p => ReferenceEquals(p.Key, handler));
				if (i < 0)
					return;
				int left = m_handlers[i].Value & ~flags;
				if (left == 0)
					m_handlers.RemoveAt(i);
				else
					m_handlers[i] = new KeyValuePair<THandler, int>(handler, left);
			}
		}

		public void Clear()
		{
			lock (m_handlers)
				m_handlers.Clear();
		}

		/// <summary>
		/// Calls every handler that asked for the flag, off the caller's thread but in the order the events
		/// happened: a slow or vanished client never holds up the server (the callbacks are one-way).
		/// </summary>
		public void Send(int flag, Action<THandler> send)
		{
			lock (m_handlers)
				foreach (var p in m_handlers)
					if ((p.Value & flag) != 0)
					{
						THandler handler = p.Key;
						m_sending = m_sending.ContinueWith(_ =>
						{
							try
							{
								send(handler);
							}
							catch (Exception ex)
							{
								Console.WriteLine("Event not delivered: " + ex.Message);
							}
						});
					}
		}
	}
}
