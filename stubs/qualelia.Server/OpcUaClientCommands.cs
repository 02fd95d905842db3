// Stand-in for the acquisition server's OPC UA client commands of the I/O manager's OPC UA client module
// (DiagCommandType.TestConnectionToOpcUAServer; CreateAdbForOpcUAServer, the browser's "Update symbols" and the
// Connection tab's "Create address book"): the server connects to the module's endpoint and browses the address
// space into the module's address book, %serverpath%OpcUA\<module name>.adr, which the I/O manager fetches into its
// OpcUA folder. The stand-in has no OPC UA client: it reaches the endpoint's host and port, reports what it found
// there and that it can neither connect nor browse; a book put in its OpcUA folder (the stand-in's out/OpcUA) is
// left as it is and is the book the I/O manager reads.
using System;
using System.IO;
using System.Net.Sockets;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public partial class DiagnoseProvider
	{
		/// <summary>
		/// Reports what is found at the module's endpoint and ends the command, as a server does, from a thread of its
		/// own once the command has been accepted (true: the client waits for the end, its window free meanwhile).
		/// </summary>
		static bool ReachOpcUaServer(DiagCommandType command, COpcUAClientConnectionArgs args)
		{
			if (args?.Callback == null || args.Module == null)
				return false;
			string endpoint = args.Module.iocb.EndpointURI;
			string book = Path.Combine(ServerFiles.Resolve("%serverpath%OpcUA"), args.Module.Name + ".adr");
			System.Threading.Tasks.Task.Run(() =>
			{
				string message = OpcUaServerAt(endpoint) + " The stand-in server has no OPC UA client: it cannot connect to " + endpoint;
				message += command != DiagCommandType.CreateAdbForOpcUAServer ? "." : " nor browse it; the address book " + book + " is left as it is.";
				args.Callback.Report(qualeliaMessageType.Error, message, false);
				args.Callback.Finished();
			});
			return true;
		}

		/// <summary>What answers at the endpoint's host and port (4840 when it names none).</summary>
		static string OpcUaServerAt(string endpoint)
		{
			Uri uri;
			if (!Uri.TryCreate(endpoint ?? "", UriKind.Absolute, out uri) || uri.Host.Length == 0)
				return "No OPC UA endpoint address: " + endpoint + ".";
			int port = uri.Port > 0 ? uri.Port : 4840;
			using (TcpClient client = new TcpClient())
			{
				try
				{
					if (!client.ConnectAsync(uri.Host, port).Wait(2000))
						return "Nothing answers at " + uri.Host + ":" + port + " (no answer within 2 s).";
				}
				catch (AggregateException ex)
				{
					return "Nothing answers at " + uri.Host + ":" + port + ": " + ex.InnerException.Message + ".";
				}
			}
			return "A program answers at " + uri.Host + ":" + port + ".";
		}
	}
}
