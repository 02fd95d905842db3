using System;
using System.Runtime.Remoting;
using System.Collections;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Utility.ImportValidation;

namespace qualelia
{
	/// <summary>
	/// Provides access to the OPC diagnostics objects the acquisition server provides.
	/// </summary>
	/// <remarks>
	/// If the acquisition server isn't available all attempts to access any member object will fail, and all properties will have default values.
	/// </remarks>
	internal class OPCDiagnoseProviderProxy: IOPCDiagnoseProvider, IDisposable
    {
        /// <summary>
        /// Five minutes covers OPC connects and server browsing, which may wait on remote OPC
        /// servers.
        /// </summary>
        protected static readonly TimeSpan securitySessionTimeLimit = TimeSpan.FromMinutes(5);

		/// <summary>
		/// The server proxy that's responsible for this and other object proxies.
		/// </summary>
		internal IPdaServerProxy			m_pdaServerProxy;
		/// <summary>
		/// Holds every OPCServerProxy handed out by Connect, so Dispose can disconnect them. Delete
		/// removes entries.
		/// </summary>
		protected ArrayList					proxies;

		/// <summary>
		/// The OPC diagnose provider object on the server.
		/// </summary>
		public IOPCDiagnoseProvider			diagnoseProvider;

		/// <summary>
		/// Constructs the diagnostics object proxy.
		/// </summary>
		/// <param name="pdaServerProxyParam">The server proxy that's responsible for this and other object proxies.</param>
		/// <param name="ioManagerParam">The configuration manager that provides a reference to the diagnostics object.</param>
		public OPCDiagnoseProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam)
		{
			// A failed remote creation does not propagate from the constructor. It leaves
			// diagnoseProvider null, and every member then returns null.
			try
			{
				this.proxies = new ArrayList();
				m_pdaServerProxy					= pdaServerProxyParam;
				this.diagnoseProvider=  ioManagerParam.CreateOPCDiagnoseProvider();
			}
			catch(OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch(RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		/// <summary>
		/// Handles the channel exceptions.
		/// </summary>
		/// <param name="operationException"></param>
		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);

			// disconnect if required...
			this.diagnoseProvider=null;
		}

		/// <summary>
		/// Handles the remoting exceptions.
		/// </summary>
		/// <param name="remotingException"></param>
		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);

			// disconnect if required...
			this.diagnoseProvider=null;
		}


		public IOPCServerProxy Connect(object clientTarget, int localeID)
		{
			if (this.diagnoseProvider!=null)
				try
				{
					SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
						m_pdaServerProxy.RemoteObjectProxy,
						SecuritySessionAttributes.None,
						securitySessionTimeLimit);
					using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
					{
						IOPCServerProxy ret=  this.diagnoseProvider.Connect(clientTarget,localeID);
						// The remote server object is wrapped so that this provider can track it
						// and disconnect it on Dispose.
						OPCServerProxy temp= new OPCServerProxy(this,ret);
						this.proxies.Add(temp);
						return temp;
					}
				}
				catch(OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch(RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}

			return null;
		}

		public string[] BrowseOPCServers(string server,UserAccount serverLoginInfo)
		{
			if (this.diagnoseProvider!=null)
				try
				{
					SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
						m_pdaServerProxy.RemoteObjectProxy,
						SecuritySessionAttributes.None,
						securitySessionTimeLimit);
					using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
					{
						return this.diagnoseProvider.BrowseOPCServers(server,serverLoginInfo);
					}
				}
				catch(OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch(RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
			return null;
		}

		#region IDisposable Member

		public void Dispose()
		{
			// The loop iterates backwards because Disconnect may call Delete, which removes the
			// entry from proxies while the loop runs.
			for (int i=this.proxies.Count-1;i>=0;i--)
				((OPCServerProxy)this.proxies[i]).Disconnect();
			this.proxies.Clear();
			// After disposal, Connect and BrowseOPCServers return null.
			this.diagnoseProvider=null;
		}

		#endregion

		public void Delete(OPCServerProxy server)
		{
			proxies.Remove(server);
		}
	}
}
