using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>Connection state change of a cytaRioServerManager (connected, disconnecting, disconnected).</summary>
	public delegate void ClientEventHandler(object sender, EventArgsClient e);

	/// <summary>The server refused this client's version.</summary>
	public delegate void VersionEventHandler(object sender, EventArgsVersion e);

	/// <summary>The server has no client licence left; a handler may set Retry to connect again.</summary>
	public delegate void MoreLicenseEventHandler(object sender, EventArgsMoreLic e);

	public class EventArgsClient : EventArgs
	{
		public EventArgsClient(cytaRioServerManager client)
		{
			Client = client;
		}

		public cytaRioServerManager Client { get; }
	}

	public class EventArgsVersion : EventArgs
	{
		public EventArgsVersion(IPdaServer3 server, string version, IWin32Window parent)
		{
			Server = server;
			Version = version;
			Parent = parent;
		}

		public IPdaServer3 Server { get; }
		public string Version { get; }
		public IWin32Window Parent { get; }
	}

	public class EventArgsMoreLic : EventArgs
	{
		public EventArgsMoreLic(IPdaServer4 server, QualeliaNoMoreClientLicenseException exception, IWin32Window parent)
		{
			Server = server;
			Exception = exception;
			Parent = parent;
		}

		public IPdaServer4 Server { get; }
		public QualeliaNoMoreClientLicenseException Exception { get; }
		public IWin32Window Parent { get; }
		/// <summary>Set by a handler that freed a licence and wants the connect repeated.</summary>
		public bool Retry { get; set; }
	}

	/// <summary>Who asks for a connection: the program itself never shows a login dialog.</summary>
	public enum ServerLoginCaller
	{
		Program,
		User,
		LoginDialog
	}

	/// <summary>
	/// Calls every target of a multicast delegate; a target that is a control (or another
	/// ISynchronizeInvoke) on another thread is called on its own thread.
	/// </summary>
	public static class EventInvoker
	{
		public static void Invoke(Delegate handler, params object[] args)
		{
			if (handler == null)
				return;
			foreach (Delegate d in handler.GetInvocationList())
			{
				var sync = d.Target as ISynchronizeInvoke;
				if (sync != null && sync.InvokeRequired)
				{
					var control = sync as Control;
					if (control != null && (control.IsDisposed || !control.IsHandleCreated))
						continue;
					sync.Invoke(d, args);
				}
				else
					d.DynamicInvoke(args);
			}
		}
	}

	/// <summary>Texts of the connection messages, from ClientResources.</summary>
	public static class StringResources
	{
		public static string Get(string name, params object[] args)
		{
			return args == null || args.Length == 0 ? ClientResources.GetString(name) : ClientResources.Format(name, args);
		}
	}
}
