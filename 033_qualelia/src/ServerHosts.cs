using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace qualelia
{
	/// <summary>
	/// The window side of the OPC UA and PQU provider wrappers: the security session name their
	/// remote calls run under and the disconnect they call when the remote side fails. Hands on to
	/// the client's server connection (ibaau).
	/// </summary>
	public class qualeliaOpcUAListenerHost
	{
		private readonly ibaau connection;
		internal string _gntCredentials;

		public qualeliaOpcUAListenerHost(ibaau connection)
		{
			this.connection = connection;
			_gntCredentials = connection == null ? null : connection.SecurityContextName;
		}

		public void Disconnect(bool fromExceptionSrc)
		{
			if (connection != null)
				connection.Disconnect(fromExceptionSrc);
		}
	}

	/// <summary>
	/// Window of an installation update from the server: the login and session guid of the data
	/// connection, the I/O data event of the server and the disconnect on remote failures.
	/// </summary>
	public class FrmInstallationUpdate : Form
	{
		private readonly ibaau connection;
		public string login;
		public Guid psguid = Guid.NewGuid();

		public FrmInstallationUpdate(ibaau connection)
		{
			this.connection = connection;
			login = connection == null ? null : connection.SecurityContextName;
		}

		public event NewIoDataEventHandler OnNewIoDataEventHandler
		{
			add { if (connection != null) connection.OnPdaIoData += value; }
			remove { if (connection != null) connection.OnPdaIoData -= value; }
		}

		public void Disconnect(bool fromExceptionSrc)
		{
			if (connection != null)
				connection.Disconnect(fromExceptionSrc);
		}
	}

	/// <summary>Passed to the reading step of IOManager; the reader checks IOManager.cancel itself.</summary>
	public class IOManagerCancelEventArgs : CancelEventArgs
	{
	}

	/// <summary>End of the reading step: the exception that stopped it, or null.</summary>
	public class IOManagerEndEventArgs : EventArgs
	{
		public Exception exception;

		public IOManagerEndEventArgs(Exception exception)
		{
			this.exception = exception;
		}
	}

	/// <summary>
	/// Runs a download on a worker thread for a window (InstallerDownloader): StartReading raises
	/// ReadADFiles on the worker, then EndReadADFiles on the window's thread with the exception
	/// that ended it, if any. Break asks the reader to stop (cancel).
	/// </summary>
	public class IOManager
	{
		private readonly Control owner;
		public volatile bool cancel;

		public event EventHandler<IOManagerCancelEventArgs> ReadADFiles;
		public event EventHandler<IOManagerEndEventArgs> EndReadADFiles;

		public IOManager(Control owner)
		{
			this.owner = owner;
		}

		public void StartReading()
		{
			cancel = false;
			Thread thread = new Thread(Read) { IsBackground = true, Name = "File download" };
			thread.Start();
		}

		private void Read()
		{
			Exception error = null;
			try
			{
				ReadADFiles?.Invoke(this, new IOManagerCancelEventArgs());
			}
			catch (Exception ex)
			{
				error = ex;
			}
			IOManagerEndEventArgs args = new IOManagerEndEventArgs(error);
			if (owner != null && owner.IsHandleCreated)
				owner.BeginInvoke(new Action(() => EndReadADFiles?.Invoke(this, args)));
			else
				EndReadADFiles?.Invoke(this, args);
		}

		public void Break()
		{
			cancel = true;
		}
	}

	/// <summary>The plug-in folder of the client (where the view plug-ins are loaded from); see ViewPluginManager.</summary>
	public class PluginManager
	{
		private static readonly PluginManager instance = new PluginManager();

		public static PluginManager Instance { get { return instance; } }

		public string PluginDirectory
		{
			get { return qualelia.Client.ViewPluginManager.Instance.PluginDir; }
		}
	}
}

namespace Chart3
{
	/// <summary>Display style stored with the layouts (kept as a number); Default is the style of a new layout set.</summary>
	public enum DisplayStyle
	{
		Default
	}
}
