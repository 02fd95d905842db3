/*
 * Controls the cytaRioService Windows service through a ServiceController created in the
 * constructor. Its start mode is read and written as the Start value of its registry key. After
 * Close drops the controller, Status reports Stopped and Start, Stop and WaitForStatus do nothing.
 * KillProcesses acts separately, terminating processes by name.
 */
using System;
using System.ServiceProcess;

using Microsoft.Win32;
using System.Diagnostics;

namespace ChangeCfg
{
	/// <summary>
	/// Wraps the service named cytaRioService, reading and writing its start mode straight from
	/// the registry.
	/// </summary>
	class PdaServiceControl
	{
		#region constructor

		public PdaServiceControl()
		{
			serviceController = new ServiceController("cytaRioService");
		}

		#endregion

		#region properties

		public ServiceStartType StartMode
		{
			get
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\cytaRioService");
				// A missing key, as for a service that is not installed, is reported as Disabled
				// rather than as an error.
				if (key == null)
				{
					return ServiceStartType.Disabled;
				}

				ServiceStartType startMode = (ServiceStartType)key.GetValue(@"Start");

				key.Close();
				key = null;

				return startMode;
			}
			set
			{
				// The key is opened writable; if it is missing, the new mode is silently dropped.
				RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\cytaRioService", true);
				if (key == null)
					return;

				// The enum is stored as its integer value, which the getter casts back.
				key.SetValue(@"Start", (int)value);
				key.Close();
				key = null;
			}
		}

		public ServiceControllerStatus Status
		{
			get
			{
				if (serviceController == null)
				{
					return ServiceControllerStatus.Stopped;
				}

				// Refresh is needed because ServiceController caches the status from its last
				// query.
				serviceController.Refresh();
				return serviceController.Status;
			}
		}

		#endregion
		#region methods

		public void Start()
		{
			Start(new string[0]);
		}

		public void Start(string[] args)
		{
			if (serviceController == null)
				return;

			serviceController.Start(args);
		}

		public void Stop()
		{
			if (serviceController == null)
				return;

			serviceController.Stop();
		}

		public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
		{
			if (serviceController == null)
				return;

			serviceController.WaitForStatus(status, timeout);
		}

		public void Close()
		{
			if (serviceController == null)
				return;

			try
			{
				serviceController.Close();
			}
			catch (NotImplementedException)
			{
				// Mono's service controller has no handle to release
			}
			serviceController = null;
		}

		public void KillProcesses()
		{
			// Every running process with this name is killed, without waiting for any of them to
			// exit.
			Process[] processes = Process.GetProcessesByName(@"cytaRioService");
			foreach (Process process in processes)
			{
				process.Kill();
			}
		}

		#endregion

		#region private members

		private ServiceController serviceController;

		#endregion
	}
}
