// Stand-in for the HD server the client reads stored data from (its IHdServer object, qualelia.HD.Client):
// no HD store is written or read. It answers from the acquisition stand-in's own state: one time store,
// named after the server, holding the signals of its I/O configuration, whose values at any time are
// computed from the time as the live data's are (LiveData.cs); the users and passwords are the server's
// (UserStore); layouts are kept in memory while it runs. Beside it an event store (HdEventStore.cs) holds
// the events of the server's log and of its digital signals' edges. It listens on 127.0.0.1 only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public class HdServer : MarshalByRefObject, IHdServer
	{
		public const int DefaultPort = 9180;

		readonly ServerState m_state;
		readonly Dictionary<string, byte[]> m_layouts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly HdEventStore m_events;

		public HdServer(ServerState state)
		{
			m_state = state;
			m_events = new HdEventStore(state);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>Publishes the HD server on 127.0.0.1:port.</summary>
		public static void Listen(ServerState state, int port)
		{
			var properties = new Hashtable();
			properties["name"] = "qualeliaHD:" + port;
			properties["port"] = port;
			properties["bindTo"] = "127.0.0.1";
			var formatter = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
			ChannelServices.RegisterChannel(new TcpServerChannel(properties, formatter), false);
			RemotingServices.Marshal(new HdServer(state), HdServerUri.ObjectUri, typeof(IHdServer));
			state.Log("HD server started on port " + port, qualeliaMessageType.Info);
		}

		/// <summary>Checks the password against the server's users; the user gets the client rights it has there.</summary>
		public PdaClientUser Login(string userName, string password, string clientInfo)
		{
			// a session of its own, so the HD login leaves the clients' server logins alone
			m_state.Users.LoginAsUser(new object(), userName, password);
			cytaRioUser user = m_state.Users.GetUsers().First(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
			var hdUser = new PdaClientUser(user.UserName);
			hdUser.ClientRights = user.ClientRights;
			if (user.IsAdmin)
			{
				hdUser.ClientRights = PdaClientUser.Admin.ClientRights;
				hdUser.ServerRights = PdaClientUser.ServerFlags.All;
			}
			m_state.Log("HD login of " + user.UserName + " (" + clientInfo + ")", qualeliaMessageType.Info);
			return hdUser;
		}

		public bool VerifyUser(string userName, string password)
		{
			try
			{
				m_state.Users.LoginAsUser(new object(), userName, password);
				return true;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		public List<HdUser> GetUsers()
		{
			return m_state.Users.GetUsers().Select(u => new HdUser(u.UserName)).ToList();
		}

		/// <summary>The store of the server's signals (the active analog and digital signals of its I/O configuration) and the event store.</summary>
		public List<HdReaderStore> GetStores()
		{
			var store = new HdReaderStore(new HdStoreId(m_state.ServerName, 0, m_state.ServerName), HdStoreType.Time);
			foreach (CModule module in m_state.IoConfig.Modules)
				foreach (CSignal signal in module.Analog.Concat(module.Digital))
					if (signal.Valid && !signal.IsText)
						store.Signals.Add(new HdReaderSignal
						{
							Id = signal.Id.IdString,
							Name = signal.Name,
							Comment1 = signal.Comment1,
							Comment2 = signal.Comment2,
							Type = signal.Digital ? HdChannelType.Digital : HdChannelType.Analog
						});
			return new List<HdReaderStore> { store, new EventReaderStore(new HdStoreId(m_state.ServerName, 0, HdEventStore.Name)) };
		}

		public float[] GetValues(string storeName, string signalId, long begin, long end, int maxCount, out long first, out long step)
		{
			CSignal signal = storeName == m_state.ServerName ? m_state.IoConfig.Modules.SelectMany(m => m.Analog.Concat(m.Digital))
				.FirstOrDefault(s => s.Valid && !s.IsText && s.Id.IdString == signalId) : null;
			if (signal == null)
				throw new ArgumentException("The store " + storeName + " holds no signal " + signalId + ".");
			long timebase = Math.Max(signal.Timebase, TimeSpan.TicksPerMillisecond);
			long count = Math.Max(0, (end - begin) / timebase);
			int max = maxCount > 0 ? maxCount : 100000;
			step = count > max ? (count / max + 1) * timebase : timebase;
			first = (begin + step - 1) / step * step;
			var values = new float[Math.Max(0, (end - first + step - 1) / step)];
			for (int i = 0; i < values.Length; i++)
				values[i] = IoDataProvider.Value(signal, first + i * step);
			return values;
		}

		public byte[] GetLayout(string layoutDirectory)
		{
			lock (m_layouts)
			{
				byte[] layout;
				return m_layouts.TryGetValue(layoutDirectory ?? "", out layout) ? layout : null;
			}
		}

		public void SetLayout(string layoutDirectory, byte[] layout)
		{
			lock (m_layouts)
				m_layouts[layoutDirectory ?? ""] = layout;
		}

		public List<EventWriterSignal> GetEventSignals(string storeName)
		{
			return m_events.GetSignals(storeName);
		}

		public List<EventReaderData> ReadEvents(string storeName, List<string> eventIds, TimeRangeUtc range, int maxCount)
		{
			return m_events.Read(storeName, eventIds, range, maxCount);
		}

		public List<EventReaderData> QueryEvents(MultiEventQuery query, int maxCount)
		{
			return m_events.Query(query, maxCount);
		}

		public EventAckResponse Acknowledge(EventAckRequest request)
		{
			return m_events.Acknowledge(request);
		}

		public bool Annotate(EventNoteRequest request)
		{
			return m_events.Annotate(request);
		}

		public List<MultiEventQuery> GetQueries()
		{
			return m_events.GetQueries();
		}

		public int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force)
		{
			return m_events.SetQueries(oldQueries, newQueries, force);
		}
	}
}
