using System;

namespace qualelia.CaptureCAM
{
	/// <summary>
	/// The account a player logged in to its server with; the I/O manager's mosaic caches it per server.
	/// </summary>
	public class CCLoginEventArgs : EventArgs
	{
		public CCLoginEventArgs(string server, string userName, string password, bool savePassword)
		{
			Server = server;
			UserName = userName;
			Password = password;
			SavePassword = savePassword;
		}

		public string Server { get; private set; }
		public string UserName { get; private set; }
		public string Password { get; private set; }
		public bool SavePassword { get; private set; }
	}

	public class CCStatusChangedEventArgs : EventArgs
	{
		public CCStatusChangedEventArgs(CCPlayerStatus status)
		{
			Status = status;
		}

		public CCPlayerStatus Status { get; private set; }
	}

	public class CCCommandChangedEventArgs : EventArgs
	{
		public CCCommandChangedEventArgs(CCPlayerCommand command)
		{
			Command = command;
		}

		public CCPlayerCommand Command { get; private set; }
	}

	/// <summary>
	/// A recorded video sequence of a source: its name and its time span (time codes).
	/// </summary>
	public class CCSequence
	{
		public CCSequence(string name, long begin, long end)
		{
			Name = name;
			Begin = begin;
			End = end;
		}

		public string Name { get; private set; }
		public long Begin { get; private set; }
		public long End { get; private set; }
	}
}
