using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Client-side front of the server's OPC UA diagnose provider. It keeps every browser it hands
	/// out, so Dispose can disconnect them. After a remoting or channel failure the provider is
	/// dropped and Connect returns null.
	/// </summary>
	internal class OpcUADiagnoseProviderProxy : IOpcUADiagnoseProvider, IDisposable
	{
		/// <summary>Connecting may wait on the remote OPC UA server.</summary>
		protected static readonly TimeSpan securitySessionTimeLimit = TimeSpan.FromMinutes(5);

		internal IPdaServerProxy m_pdaServerProxy;
		protected List<OpcUABrowserProxy> browsers = new List<OpcUABrowserProxy>();
		public IOpcUADiagnoseProvider diagnoseProvider;

		public OpcUADiagnoseProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager2 ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			try
			{
				diagnoseProvider = ioManagerParam.CreateProvider(typeof(IOpcUADiagnoseProvider)) as IOpcUADiagnoseProvider;
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			diagnoseProvider = null;
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			diagnoseProvider = null;
		}

		public IOpcUABrowser Connect(object settings)
		{
			if (diagnoseProvider != null)
				try
				{
					using (new SecurityContextKeeper(new SecuritySessionParameters(m_pdaServerProxy.RemoteObjectProxy, SecuritySessionAttributes.None, securitySessionTimeLimit)))
					{
						OpcUABrowserProxy browser = new OpcUABrowserProxy(this, diagnoseProvider.Connect(settings));
						browsers.Add(browser);
						return browser;
					}
				}
				catch (OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch (RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
			return null;
		}

		public void Dispose()
		{
			// Backwards, because each Disconnect removes its browser from the list.
			for (int i = browsers.Count - 1; i >= 0; i--)
				browsers[i].Disconnect();
			browsers.Clear();
			diagnoseProvider = null;
		}

		internal void Delete(OpcUABrowserProxy browser)
		{
			browsers.Remove(browser);
		}
	}

	/// <summary>
	/// One OPC UA browser on the server. After a remoting or channel failure the browser is dropped
	/// and the queries return null.
	/// </summary>
	internal class OpcUABrowserProxy : IOpcUABrowser
	{
		protected OpcUADiagnoseProviderProxy m_parent;
		protected IOpcUABrowser m_browser;

		public OpcUABrowserProxy(OpcUADiagnoseProviderProxy parent, IOpcUABrowser browser)
		{
			m_parent = parent;
			m_browser = browser;
		}

		T Call<T>(Func<IOpcUABrowser, T> call) where T : class
		{
			try
			{
				if (m_browser != null)
					return call(m_browser);
			}
			catch (OperationException operationException)
			{
				qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
				m_browser = null;
			}
			catch (RemotingException remotingException)
			{
				qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
				m_browser = null;
			}
			return null;
		}

		public void Disconnect()
		{
			// Remote errors are ignored so the browser always leaves its provider's list.
			try
			{
				if (m_browser != null)
					m_browser.Disconnect();
			}
			catch (OperationException) { }
			catch (RemotingException) { }
			m_browser = null;
			m_parent.Delete(this);
		}

		public object ReadNode(string nodeId)
		{
			return Call(b => b.ReadNode(nodeId));
		}

		public object[] BrowseNode(string nodeId)
		{
			return Call(b => b.BrowseNode(nodeId));
		}

		public string GetParentNodeId(string nodeId)
		{
			return Call(b => b.GetParentNodeId(nodeId));
		}
	}
}
