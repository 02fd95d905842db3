using System.Collections.Generic;
using qualelia.View.Utility;

namespace qualelia.Client
{
	public partial class ClientConfiguration
	{
		/// <summary>Display style given on the command line (/DISPLAYSTYLE:n); None when none was given. Not written to the file.</summary>
		public DisplayStyle DisplayMode;

		// One session per server for the whole process, keyed like ServerShareService keys its
		// servers (ServerInfo.ToString()), so that configurations naming the same server share it.
		private static readonly Dictionary<string, ServerSession> sessions = new Dictionary<string, ServerSession>();

		/// <summary>
		/// The session of the server this configuration names (null without a server). Changing
		/// ServerInfo gives another session: the client then detaches its open layouts from the old
		/// one and attaches them to the new one.
		/// </summary>
		public ServerSession Session
		{
			get
			{
				if (ServerInfo == null)
					return null;
				string key = ServerInfo.ToString();
				lock (sessions)
				{
					ServerSession session;
					if (!sessions.TryGetValue(key, out session))
						sessions.Add(key, session = new ServerSession());
					return session;
				}
			}
		}

		/// <summary>Keeps the state of the user tree of an ActiveX instance (by its Guid) in the profile.</summary>
		public void SetUserTreeSetting(string guid, string state)
		{
			qualelia.Utility.Profiler.WriteProfileString("UserTree", guid, state ?? "");
		}
	}
}
