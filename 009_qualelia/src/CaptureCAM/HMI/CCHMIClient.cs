using System;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI
{
	public class CCHMIClient : IHMICamWCFInfoService3, IDisposable
	{
		static private NetTcpBinding tcpBinding;
		static private string ep;
		private IHMICamWCFInfoService3 proxy;

		static CCHMIClient()
		{
			tcpBinding = new NetTcpBinding(SecurityMode.None, false);
			tcpBinding.OpenTimeout = TimeSpan.FromSeconds(5);
			tcpBinding.SendTimeout = TimeSpan.FromSeconds(20);
			tcpBinding.ReceiveTimeout = TimeSpan.FromSeconds(20);
			tcpBinding.MaxReceivedMessageSize = Int32.MaxValue;
			tcpBinding.MaxBufferSize = Int32.MaxValue;
			tcpBinding.MaxBufferPoolSize = 4 * 1024;
			tcpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
			tcpBinding.ListenBacklog = 10;
			tcpBinding.MaxConnections = 10;
			if (tcpBinding.ReliableSession != null) // Mono leaves it null when reliable sessions are off
				tcpBinding.ReliableSession.Enabled = false;

			ep = "net.tcp://{0}:{1}/HMICamWCFInfoService";
		}

		private ManualResetEvent evOpen = new ManualResetEvent(false);

		/**
		 * <summary>Constructor</summary>
		 * <param name="host">Hostname or IP address of the target host to connect to</param>
		 * <param name="port">Management port of the CaptureCAM HMI service on the target machine</param>
		 */
		public CCHMIClient(string host, int port)
		{
			try
			{
				proxy = ChannelFactory<IHMICamWCFInfoService3>.CreateChannel(tcpBinding,
					new EndpointAddress(string.Format(ep, host, port)));
				((ICommunicationObject)proxy).BeginOpen(OnOpened, proxy);
			}
			catch (Exception x)
			{
				qualeliaLogger.Log(x);
			}
		}

		private void OnOpened(IAsyncResult ar)
		{
			ICommunicationObject ico = (ICommunicationObject)ar.AsyncState;
			try { ico.EndOpen(ar); }
			catch (Exception x) { qualeliaLogger.Log(x); }
			finally { evOpen.Set();	}
		}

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

		/**
		* <summary>Queries system information of the remote host</summary>
		* <returns>Same as <see cref="Dispatcher.GetDesktopInfo"/></returns>
		*/
		public DesktopInfo GetDesktopInfo()
		{
			try
			{
				if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
					throw new Exception("OpenTimeout reached");
				return proxy.GetDesktopInfo();
			}
			catch (Exception x)
			{
				qualeliaLogger.LogFormat(Level.Exception, "CCHMIClient GetDesktopInfo: {0}", x.Message);
				return null;
			}
		}

		/**
		 * <summary>Gets a (possibly redacted depending on client rights) screenshot of the remote desktop</summary>
		 * <returns>Same as <see cref="Dispatcher.GetScreenshot"/></returns>
		 */
		public byte[] GetScreenshot()
		{
			try
			{
				if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
					throw new Exception("OpenTimeout reached");
				return proxy.GetScreenshot();
			}
			catch (Exception x)
			{
				qualeliaLogger.LogFormat(Level.Exception, "CCHMIClient GetScreenshot: {0}", x.Message);
				return null;
			}
		}

		/**
		 * <summary>Executes a diagnose command on the remote host</summary>
		 * <returns>Same as <see cref="Dispatcher.DoDiagCommand"/></returns>
		 */
		public byte[] DoDiagCommand(HMIDiagCommand command)
		{
			try
			{
				if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
					throw new Exception("OpenTimeout reached");
				return proxy.DoDiagCommand(command);
			}
			catch (Exception x)
			{
				qualeliaLogger.LogFormat(Level.Exception, "CCHMIClient DoDiagCommand: {0}", x.Message);
				return null;
			}
		}

		/**
		 * <summary>Query whether encrypted password has enough rights to get full (non-redacted) screenshot or execute full diagnose commands</summary>
		 * <returns>Same as <see cref="Dispatcher.IsPasswordValid"/></returns>
		 */
		public bool IsPasswordValid(string encryptedPassword)
		{
			if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
				throw new Exception("OpenTimeout reached");
			return proxy.IsPasswordValid(encryptedPassword);
		}

		/**
		* <summary>Gets a (possibly redacted depending on password rights) screenshot of the remote desktop</summary>
		* <returns>Same as <see cref="Dispatcher.GetScreenshotWithPassword"/></returns>
		*/
		public byte[] GetScreenshotWithPassword(string encryptedPassword)
		{
			try
			{
				if (!evOpen.WaitOne(tcpBinding.OpenTimeout))
					throw new Exception("OpenTimeout reached");
				return proxy.GetScreenshotWithPassword(encryptedPassword);
			}
			catch (Exception x)
			{
				qualeliaLogger.LogFormat(Level.Exception, "CCHMIClient GetScreenshot: {0}", x.Message);
				return null;
			}
		}
	}
}
