// Stand-in for the acquisition server's user management: the users all client sessions share (names,
// passwords, client and server rights), who is logged on in which session, and the one session that
// may edit the users at a time. Kept in memory while the server runs; the built-in Administrator has
// an empty password until one is set. ServerManager's user members hand on to its ServerState's Users.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace qualelia.Server.Host
{
	public class UserStore
	{
		readonly object m_lock = new object();
		readonly Dictionary<string, cytaRioUser> m_users = new Dictionary<string, cytaRioUser>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, string> m_passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly ConditionalWeakTable<object, cytaRioUser> m_loggedOn = new ConditionalWeakTable<object, cytaRioUser>();
		object m_editor;

		internal UserStore()
		{
			m_users.Add(cytaRioUser.Admin.UserName, cytaRioUser.Admin);
			m_passwords.Add(cytaRioUser.Admin.UserName, "");
		}

		/// <summary>The user the session works as: the Administrator until it logs on as another user.</summary>
		public cytaRioUser GetLoggedOnUser(object session)
		{
			lock (m_lock)
			{
				cytaRioUser user;
				if (m_loggedOn.TryGetValue(session, out user) && m_users.TryGetValue(user.UserName, out user))
					return user;
				return m_users[cytaRioUser.Admin.UserName];
			}
		}

		public cytaRioUser[] GetUsers()
		{
			lock (m_lock)
				return m_users.Values.OrderBy(u => u.UserName, StringComparer.OrdinalIgnoreCase).ToArray();
		}

		/// <summary>Logs the session on as the user; an unknown user or a wrong password is refused.</summary>
		public void LoginAsUser(object session, string userName, string password)
		{
			lock (m_lock)
			{
				string stored;
				if (userName == null || !m_passwords.TryGetValue(userName, out stored) || stored != (password ?? ""))
					throw new UnauthorizedAccessException("Wrong user name or password.");
				m_loggedOn.Remove(session);
				m_loggedOn.Add(session, m_users[userName]);
				// the server's client list names the user a client session now works as
				ServerManager manager = session as ServerManager;
				if (manager != null) manager.Info.UserName = m_users[userName].UserName;
			}
		}

		public void SetUserPassword(string userName, string password)
		{
			lock (m_lock)
			{
				if (userName == null || !m_users.ContainsKey(userName))
					throw new ArgumentException("Unknown user " + userName + ".");
				m_passwords[userName] = password ?? "";
			}
		}

		public void AddUser(object session, cytaRioUser user, string password)
		{
			lock (m_lock)
			{
				CheckEditor(session);
				if (user == null || string.IsNullOrEmpty(user.UserName))
					throw new ArgumentException("A user needs a name.");
				if (m_users.ContainsKey(user.UserName))
					throw new ArgumentException("The user " + user.UserName + " exists already.");
				m_users.Add(user.UserName, user);
				m_passwords.Add(user.UserName, password ?? "");
			}
		}

		/// <summary>Takes the rights of the user of that name.</summary>
		public void ModifyUser(object session, cytaRioUser user)
		{
			lock (m_lock)
			{
				CheckEditor(session);
				if (user == null || !m_users.ContainsKey(user.UserName))
					throw new ArgumentException("Unknown user " + user?.UserName + ".");
				m_users[user.UserName] = user;
			}
		}

		/// <summary>Removes the user; the Administrator stays.</summary>
		public void RemoveUser(object session, string userName)
		{
			lock (m_lock)
			{
				CheckEditor(session);
				if (string.Equals(userName, cytaRioUser.Admin.UserName, StringComparison.OrdinalIgnoreCase))
					throw new InvalidOperationException("The Administrator cannot be removed.");
				m_users.Remove(userName ?? "");
				m_passwords.Remove(userName ?? "");
			}
		}

		/// <summary>One session edits the users at a time; a session whose user lacks user administration may not.</summary>
		public bool StartEditingUsers(object session, out string errorMsg)
		{
			lock (m_lock)
			{
				errorMsg = null;
				if (!GetLoggedOnUser(session).HasRight(PdaServerRightsFlag.UserAdministration))
					errorMsg = "The logged-on user may not edit users.";
				else if (m_editor != null && m_editor != session)
					errorMsg = "Another client edits the users.";
				else
					m_editor = session;
				return errorMsg == null;
			}
		}

		public void StopEditingUsers(object session)
		{
			lock (m_lock)
				if (m_editor == session)
					m_editor = null;
		}

		void CheckEditor(object session)
		{
			if (m_editor != session)
				throw new InvalidOperationException("The users are changed only while editing them (StartEditingUsers).");
		}
	}
}
