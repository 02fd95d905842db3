/*
 * Opens a WCF net.tcp channel to the remote HMI file service and fetches a file from it as a
 * stream. One binding and endpoint pattern are built once and shared by all instances. Each
 * instance creates its own channel in the constructor and opens it asynchronously. OnOpened sets a
 * reset event once opening ends, whether it succeeded or failed, and GetFile waits on that event
 * before calling the proxy. Dispose closes or aborts the channel.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI
{
	public class CCHMIFileClient : IHMICamWCFFileService, IDisposable
	{
		static private NetTcpBinding tcpBinding;
		static private string ep;
		private IHMICamWCFFileService proxy;

		static CCHMIFileClient()
		{
			tcpBinding = new NetTcpBinding(SecurityMode.None, false);
			tcpBinding.OpenTimeout = TimeSpan.FromSeconds(5);
			tcpBinding.ReceiveTimeout = TimeSpan.FromSeconds(60);
			tcpBinding.SendTimeout = TimeSpan.FromSeconds(60);
			tcpBinding.MaxReceivedMessageSize = Int32.MaxValue;
			tcpBinding.MaxBufferSize = Int32.MaxValue;
			tcpBinding.MaxBufferPoolSize = 4 * 1024;
			tcpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
			tcpBinding.ListenBacklog = 10;
			tcpBinding.MaxConnections = 10;
			if (tcpBinding.ReliableSession != null) // Mono leaves it null when reliable sessions are off
				tcpBinding.ReliableSession.Enabled = false;
			// Streamed transfer lets GetFile hand back the file body as a stream instead of
			// buffering the whole message. The 60 second send and receive timeouts bound each
			// transfer.
			tcpBinding.TransferMode = TransferMode.Streamed;

			ep = "net.tcp://{0}:{1}/HMICamWCFFileService";
		}

		private ManualResetEvent evOpen = new ManualResetEvent(false);

		/**
		 * <summary>Constructor</summary>
		 * <param name="host">Hostname or IP address of the target host to connect to</param>
		 * <param name="port">Management port of the CaptureCAM HMI service on the target machine</param>
		 */
		public CCHMIFileClient(string host, int port)
		{
			try
			{
				// If creating or starting to open the channel throws, the event is never set.
				// GetFile then waits out OpenTimeout and returns null.
				proxy = ChannelFactory<IHMICamWCFFileService>.CreateChannel(tcpBinding,
					new EndpointAddress(string.Format(ep, host, port)));
				((ICommunicationObject)proxy).BeginOpen(OnOpened, proxy);
			}
			catch (Exception x)
			{
				qualeliaLogger.Log(x);
			}
		}

		/// <summary>
		/// The event is set in finally so that waiting callers are released even when EndOpen
		/// fails. The later proxy call on the failed channel then throws, and GetFile returns null.
		/// </summary>
		private void OnOpened(IAsyncResult ar)
		{
			ICommunicationObject ico = (ICommunicationObject)ar.AsyncState;
			try { ico.EndOpen(ar); }
			catch (Exception x) { qualeliaLogger.Log(x); }
			finally { evOpen.Set(); }
		}

		/// <summary>
		/// A faulted channel cannot close gracefully, so it is aborted. If Close itself throws, the
		/// error is logged and the channel is aborted. A null proxy is skipped.
		/// </summary>
		public void Dispose()
		{
			ICommunicationObject ico = proxy as ICommunicationObject;
			if (ico != null)
			{
				if (ico.State != CommunicationState.Faulted)
				{
					try { ico.Close(); }
					catch (Exception x) // CommunicationException, TimeoutException
					{
						qualeliaLogger.DebugFormat("Error calling disconnect on management object {0}", x.ToString());
						ico.Abort();
					}
				}
				else
					ico.Abort();
			}
		}

		public System.IO.Stream GetFile(string path)
		{
			try
			{
				// Waits up to OpenTimeout (5 s) for the open to finish. Every failure, including
				// this timeout, is logged and returned as a null stream.
				if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
					throw new Exception("OpenTimeout reached");
				return proxy.GetFile(path);
			}
			catch (Exception x)
			{
				qualeliaLogger.LogFormat(Level.Exception, "CCHMIFileClient GetFile: {0}", x.Message);
				return null;
			}
		}
	}
}
