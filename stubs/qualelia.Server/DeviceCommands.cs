// Stand-in for the acquisition server: the commands the I/O manager's device pages send through the diagnose
// provider (IDiagnoseProvider3). The stand-in knows no camera server's search protocol and has no boards,
// firmware or device licences: a camera server search finds none, a camera server's cameras are asked for
// by reaching its address (nothing there is a camera server the stand-in can read), every other command
// (device licence codes, firmware information, ...) has no answer (null, or false for DoCommand); the S7
// address book commands: Addressbooks.cs; the X-Pact project load: XPactProjects.cs; the OPC UA client module's connection test and address book: OpcUaClientCommands.cs. A MicroSigma connection test is reported as not possible (no MicroSigma driver). The network configuration, the network adapters and the local IP addresses are this machine's.
using System;
using System.Net.Sockets;
using qualelia.Utility;

namespace qualelia.Server.Host
{
	public partial class DiagnoseProvider : IDiagnoseProvider3
	{
		/// <summary>The server's state (its HD stores).</summary>
		internal ServerState m_state;

		public bool DoCommand(DiagCommandType command, object commandArgs)
		{
			return DoCommandEx(command, commandArgs) is bool done && done;
		}

		public object DoCommandEx(DiagCommandType command, object commandArgs)
		{
			switch (command)
			{
				case DiagCommandType.CaptureCamSearchServers:
				case DiagCommandType.qualelia_CaptureServerFindHosts:
					return new ServiceLocator.HostResponse[0];
				case DiagCommandType.CaptureCamGetCameras:
					throw new InvalidOperationException(ReachCameraServer(commandArgs as string));
				case DiagCommandType.MicroSigmaTest:
					return TestMicroSigma(commandArgs as qualelia.IoConfiguration.MicroSigmaTestConnectionArgs);
				case DiagCommandType.TestConnectionToOpcUAServer:
				case DiagCommandType.CreateAdbForOpcUAServer:
					return ReachOpcUaServer(command, commandArgs as qualelia.IoConfiguration.COpcUAClientConnectionArgs);
				case DiagCommandType.DIAG_CMD_DEFADBSERVER:
					return true;
				case DiagCommandType.DeleteAddressbook:
					return DeleteAddressbooks(commandArgs as Tuple<int, System.Collections.Generic.List<string>>);
				case DiagCommandType.GetNetworkConfiguration:
					return NetworkConfiguration();
				case DiagCommandType.Ndis:
					return NdisAdapters();
				case DiagCommandType.GetLocalIpAddresses:
				case DiagCommandType.MicroSigmaDiag: // the MicroSigma UDP page's local addresses
					return LocalIpAddresses();
				case DiagCommandType.XPactLoadProject:
					return LoadXPactProject(commandArgs as XPactLoadProjectArgs);
				case DiagCommandType.GetDataStoreOrEventStoreConnections:
					// the stand-in's only HD store is its HD server's time store
					return new HdServer(m_state).GetStores().ConvertAll(store => new qualelia.HD.Common.HdStoreConnection(store.Id, "", ""));
				default:
					return null;
			}
		}

		/// <summary>A MicroSigma connection test: the stand-in has no MicroSigma driver, so it reports that and ends the test.</summary>
		static bool TestMicroSigma(qualelia.IoConfiguration.MicroSigmaTestConnectionArgs args)
		{
			if (args?.Callback == null)
				return false;
			args.Callback.Report(qualeliaMessageType.Error, "The server has no MicroSigma driver: " + args.TargetIp + ":" + args.Port + " is not tested.", false);
			args.Callback.Finished();
			return false;
		}

		/// <summary>The host name and network adapters of this machine.</summary>
		static qualelia.IoConfiguration.NetworkConfiguration NetworkConfiguration()
		{
			return new qualelia.IoConfiguration.NetworkConfiguration
			{
				Hostname = System.Net.Dns.GetHostName(),
				Adapters = Array.ConvertAll(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces(),
					n => new qualelia.IoConfiguration.NetworkAdapter { Id = n.Id, Name = n.Name, ItfType = n.NetworkInterfaceType })
			};
		}

		/// <summary>The network adapters of this machine as the pages that bind to an adapter list them: display names and the names they are stored by (the adapter ids), same order.</summary>
		static qualelia.IoConfiguration.NdisAdaptersList NdisAdapters()
		{
			var adapters = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
			return new qualelia.IoConfiguration.NdisAdaptersList
			{
				Names = Array.ConvertAll(adapters, n => n.Name),
				NdisNames = Array.ConvertAll(adapters, n => n.Id)
			};
		}

		/// <summary>The IPv4 addresses of this machine's adapters (the local addresses the multi-station page offers to send from).</summary>
		static System.Collections.Generic.List<string> LocalIpAddresses()
		{
			var addresses = new System.Collections.Generic.List<string>();
			foreach (var adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
				foreach (var unicast in adapter.GetIPProperties().UnicastAddresses)
					if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
						addresses.Add(unicast.Address.ToString());
			return addresses;
		}

		/// <summary>What is found at the "host:port" of a camera server.</summary>
		static string ReachCameraServer(string address)
		{
			string[] parts = (address ?? "").Split(':');
			int port;
			if (parts.Length != 2 || parts[0].Length == 0 || !int.TryParse(parts[1], out port))
				return "No camera server address: " + address;
			using (TcpClient client = new TcpClient())
			{
				try
				{
					if (!client.ConnectAsync(parts[0], port).Wait(2000))
						return "No camera server answers at " + address + " (no answer within 2 s).";
				}
				catch (AggregateException ex)
				{
					return "No camera server answers at " + address + ": " + ex.InnerException.Message;
				}
			}
			return "A program answers at " + address + ", but the stand-in server cannot read cameras from it.";
		}
	}
}
