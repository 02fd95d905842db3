/*
 * Forwards archiver calls to a remote archiver object and wraps its diagnose provider, using
 * Genuine Channels security contexts for the slower calls. ArchiverProxyGenuine holds the remote
 * archiver set by SetRemoteArchiver and passes each interface call on to it. Event subscriptions
 * are served from the owning session's events rather than the remote object. When a forwarded call
 * throws OperationException or RemotingException, the error is logged, the session is
 * disconnected, and the method returns false, null or nothing. A diagnose proxy is created lazily
 * and connected to the session, and it is dropped again by DeleteDiagnoseProvider or
 * ClearRemoteReferences.
 */
using System;

using System.Diagnostics;
using System.ServiceProcess;
using System.Collections.Generic;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;

using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels;

using qualelia;
using qualelia.Logging;
using qualelia.Utility;

using qualelia.Server;
using qualelia.Server.Archiver;

namespace qualelia.Server
{
	/// <summary>
	/// Implements the three archiver interfaces by forwarding to m_archiver. If m_archiver is null,
	/// or does not implement the interface a call needs, the call quietly returns false or null
	/// instead of throwing.
	/// </summary>
	internal class ArchiverProxyGenuine: IArchiver, IArchiverXml, IArchiverCompressedXml
	{
        /// <summary>
        /// The owning session serves three purposes: it is the source of the archiver events, it
        /// supplies the server user number used to name security sessions, and it is the connection
        /// that error handlers disconnect.
        /// </summary>
        private AbstractPdaSession m_session;
        protected static readonly TimeSpan m_StandardLifetime = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Null until SetRemoteArchiver is called, and null again after ClearRemoteReferences.
        /// Every forwarding member either null-checks it or casts it with as, so a null value turns
        /// calls into no-ops.
        /// </summary>
        internal IArchiver m_archiver;
        /// <summary>
        /// Cached diagnose proxy. CreateDiagnoseProvider only builds a new one while this is null.
        /// </summary>
        protected ArchiverDiagnoseProxyGenuine m_dgnProxy;
		public ArchiverProxyGenuine(AbstractPdaSession session)
		{
			this.m_session = session;
		}

		/// <summary>
		/// Only the archiver reference is replaced. Any diagnose proxy already cached in m_dgnProxy
		/// is left as it is.
		/// </summary>
		public void SetRemoteArchiver(IArchiver archiver)
		{
			m_archiver = archiver;
		}

		/// <summary>
		/// Pass true when the connection is already gone; the session is then not asked to
		/// disconnect the diagnose provider. Any failure of that disconnect is swallowed, so both
		/// references are still cleared.
		/// </summary>
		public void ClearRemoteReferences(bool bDisconnected)
		{
            //Disconnect from archiver diagnose interface
            if (!bDisconnected)
            {
                try
                {
                    if (m_dgnProxy != null)
                    {
                        m_session.DisconnectDiagnoseProvider(m_dgnProxy);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Clearing the cache lets the next CreateDiagnoseProvider build a fresh proxy against
            // whatever archiver is set later.
            m_dgnProxy = null;

            m_archiver = null;
		}
    
		/// <summary>
		/// Both handlers log at debug level and disconnect the session. The calling member then
		/// falls through to its default return value.
		/// </summary>
		protected void MayBeOperationException(OperationException e)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);
            this.m_session.Disconnect(true);
		}
		protected void MayBeRemotingException(RemotingException e)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);
            this.m_session.Disconnect(true);
		}


		/// <summary>
		/// Registers the handler directly on the remote archiver, unlike Advise, which subscribes
		/// to the local session events.
		/// </summary>
		internal void RemoteAdvise(IArchiverEventHandler handler, ArchiverEventFlag afl)
		{
			if (m_archiver != null)
				m_archiver.Advise(handler, afl);
		}
        
		internal void RemoteUnadvise(IArchiverEventHandler handler, ArchiverEventFlag afl)
		{
			if (m_archiver != null)
				m_archiver.Unadvise(handler, afl);
		}

		/// <summary>
		/// Each flag bit is tested on its own. For example, afl = ArchiverStarted | ArchiverStopped
		/// adds two session subscriptions and none for config changes. The remote archiver is not
		/// contacted.
		/// </summary>
		public void Advise(IArchiverEventHandler handler, ArchiverEventFlag afl)
		{
			if ((afl & ArchiverEventFlag.ArchiverStarted) == ArchiverEventFlag.ArchiverStarted)
				m_session.ArchiverStarted += new ServerEventHandler(handler.OnArchiverStarted);
			if ((afl & ArchiverEventFlag.ArchiverStopped) == ArchiverEventFlag.ArchiverStopped)
				m_session.ArchiverStopped += new ServerEventHandler(handler.OnArchiverStopped);
            if ((afl & ArchiverEventFlag.ArchiverConfigChanged) == ArchiverEventFlag.ArchiverConfigChanged)
                m_session.ArchiverConfigChanged += new ServerInitiatedEventHandler(handler.OnArchiverConfigChanged);
		}

		/// <summary>
		/// Removal works with a newly built delegate because delegates compare equal when their
		/// target and method match, so each one removes the subscription that Advise added.
		/// </summary>
		public void Unadvise(IArchiverEventHandler handler, ArchiverEventFlag afl)
		{
			if ((afl & ArchiverEventFlag.ArchiverStarted) == ArchiverEventFlag.ArchiverStarted)
				m_session.ArchiverStarted -= new ServerEventHandler(handler.OnArchiverStarted);
			if ((afl & ArchiverEventFlag.ArchiverStopped) == ArchiverEventFlag.ArchiverStopped)
				m_session.ArchiverStopped -= new ServerEventHandler(handler.OnArchiverStopped);
            if ((afl & ArchiverEventFlag.ArchiverConfigChanged) == ArchiverEventFlag.ArchiverConfigChanged)
                m_session.ArchiverConfigChanged -= new ServerInitiatedEventHandler(handler.OnArchiverConfigChanged);
        }

		/// <summary>
		/// Returns null when there is no archiver or the call fails. Unlike the other members, an
		/// OperationException here is swallowed without disconnecting the session.
		/// </summary>
		public ArchStatus ArchiverStatus
		{
			get
			{
				try
				{
					if (m_archiver != null)
						return m_archiver.ArchiverStatus;
				}
				catch(OperationException) {}
				catch(RemotingException e) { MayBeRemotingException(e); }
				return null;
			}
		}

		/// <summary>
		/// The call is made inside a SecurityContextKeeper whose session parameters are named after
		/// the server's NumUser and carry a three-minute timeout. The context applies only within
		/// the using block.
		/// </summary>
		public bool SetNewArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback cb)
		{
			try 
			{
				bool bRet = false;
				if(m_archiver != null)
				{
					//!!! This is completely synchro operation otherwise other call can interfere
					SecuritySessionParameters xSessionParams = new SecuritySessionParameters(m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
					using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
					{	
						bRet = m_archiver.SetNewArchiverConfiguration(ref newConfig, cb);
					}
				}
				return bRet;
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
            return false;
		}

		/// <summary>
		/// Unlike the setter, validation is forwarded without its own security session parameters.
		/// </summary>
		public bool ValidateArchiverConfiguration(ref ArchiverConfiguration config, IValidateCallback cb)
		{
			try 
			{
				bool bRet = false;
				if(m_archiver != null)
					bRet = m_archiver.ValidateArchiverConfiguration(ref config, cb);
				return bRet;
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return false;
		}
        
		/// <summary>
		/// Nothing is returned, so a failed trigger shows only through the logging and the session
		/// disconnect done by the handlers.
		/// </summary>
		public void ManualTrigger(int nMeas, bool bActivation)
		{
			try 
			{
				if(m_archiver != null)
					m_archiver.ManualTrigger(nMeas, bActivation);
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
		}

		/// <summary>
		/// status is assigned first because the out parameter must hold a value on every path,
		/// including the exception paths. The two-minute context is created even when m_archiver is
		/// null.
		/// </summary>
		public bool TestPath(string userID, string shareName, string localPath, bool bImpersonate, out string status)
		{
			status = "";
			try 
			{
				SecuritySessionParameters xSessionParams = new SecuritySessionParameters(m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromMinutes(2));
				using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
				{
					if(m_archiver != null)
						return m_archiver.TestPath(userID, shareName, localPath, bImpersonate, out status);
				}
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return false;
		}

		/// <summary>
		/// passw and status are preset to empty strings. They keep those values, and null is
		/// returned, when there is no archiver or the call throws.
		/// </summary>
		public List<Share> GetShares(string strServer, out string passw, string domain, string user, 
            out string status, bool keepSystemInfo)
		{
			status = "";
            passw = "";
			try 
			{
				if(m_archiver != null)
					return m_archiver.GetShares(strServer, out passw, domain, user, out status, keepSystemInfo);
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return null;
		}
        
		/// <summary>
		/// Returns false with an empty status when there is no archiver or the call fails.
		/// </summary>
		public bool SetShares(string user, string passw, string domain, string impUser, out string status,
            bool impersonate, List<Share> lstShares)
		{
			status = "";
			try 
			{
				if(m_archiver != null)
					return m_archiver.SetShares(user, passw, domain, impUser, out status, impersonate, lstShares);
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return false;
		}


	
		/// <summary>
		/// The as cast yields null both when m_archiver is null and when it lacks IArchiverXml. In
		/// either case the method returns null.
		/// </summary>
		public string GetArchiverConfigAsXml()
		{
			try	
			{
				IArchiverXml archXml = m_archiver as IArchiverXml;
				if (archXml != null)
					return archXml.GetArchiverConfigAsXml();
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return null;
		}


		/// <summary>
		/// String overload of the configuration setter. It uses the same three-minute security
		/// context, applied only when the archiver supports IArchiverXml.
		/// </summary>
		public bool SetNewArchiverConfiguration(ref string newConfig, qualelia.IValidateCallback cb)
		{
			try 
			{
				bool bRet = false;
				IArchiverXml archXml = m_archiver as IArchiverXml;
				if (archXml != null)
				{
					//!!! This is completely synchro operation otherwise other call can interfere
					SecuritySessionParameters xSessionParams = new SecuritySessionParameters(
						m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
					using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
					{	
						bRet = archXml.SetNewArchiverConfiguration(ref newConfig, cb);
					}
				}
				return bRet;
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return false;
		}


		/// <summary>
		/// Uses a shorter sixty-second context. The cast happens inside the context, so the context
		/// is built even when the archiver lacks IArchiverCompressedXml.
		/// </summary>
		public CompressedXml GetArchiverConfigXmlCompressed()
		{
			try 
			{
				//This may be long operation very much dependant on server size - in read operation
				SecuritySessionParameters xSessionParams = new SecuritySessionParameters(
					m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromSeconds(60));
				using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
				{
					IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
					if (archXml != null)
						return archXml.GetArchiverConfigXmlCompressed();
				}
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return null;		
		}


		/// <summary>
		/// Returns false when the archiver lacks IArchiverCompressedXml or the call fails.
		/// Otherwise it returns the remote result.
		/// </summary>
		public bool SetNewArchiverConfigCompressed(ref CompressedXml newConfig, IValidateCallback cb)		
		{
			try 
			{
				//This is completely synchronous op otherwise other calls can interfere
				SecuritySessionParameters xSessionParams = new SecuritySessionParameters(
					m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
				using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
				{
					IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
					if (archXml != null)
						return archXml.SetNewArchiverConfigCompressed(ref newConfig, cb);
				}
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return false;
		}


		/// <summary>
		/// Forwarded without a security context, unlike the diagnose proxy's DoCommandEx, which
		/// wraps the call in a ten-minute context.
		/// </summary>
		public object DoCommandEx(ArchiverDiagCommandType cmd, object param)
		{
			try 
			{
				IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
				if (archXml != null)
					return archXml.DoCommandEx(cmd, param);
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			return null;
		}

        
        /// <summary>
        /// Returns the cached proxy if one exists. A failure inside the proxy constructor leaves
        /// its m_diagProvider null. Such a proxy is discarded, so m_dgnProxy stays null and a later
        /// call tries again. Only a proxy with a live provider is connected to the session and
        /// cached.
        /// </summary>
        public IArchiverDiagnoseProvider CreateDiagnoseProvider()
		{
			if (m_dgnProxy == null)
			{
				try 
				{
					IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
					if (archXml != null)
					{
						//Get proxy to archive diagnostics object
						m_dgnProxy = new ArchiverDiagnoseProxyGenuine(m_session, archXml);
						//If not disconnected connect to event
						if (m_dgnProxy.m_diagProvider != null)
						{
							m_session.ConnectDiagnoseProvider(m_dgnProxy);
						}
						else
						{
							m_dgnProxy = null;
						}
					}
				}
				catch(OperationException e) { MayBeOperationException(e); }
				catch(RemotingException e) { MayBeRemotingException(e); }
			}
			return m_dgnProxy;            
        }

        
        /// <summary>
        /// The session is detached from the proxy before the remote provider is deleted. Any other
        /// exception is logged only. m_dgnProxy is cleared on every path, so the next
        /// CreateDiagnoseProvider starts over.
        /// </summary>
        public void DeleteDiagnoseProvider()
		{
            try 
            {       
				IArchiverCompressedXml archXml  = m_archiver as IArchiverCompressedXml;
                if (archXml != null)
                {
					//Disconnect from archiver diagnose interface
					m_session.DisconnectDiagnoseProvider(m_dgnProxy);
                    archXml.DeleteDiagnoseProvider();
                }
            }
            catch(OperationException e) { MayBeOperationException(e); }
            catch(RemotingException e) { MayBeRemotingException(e); }
            catch(Exception exc) 
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error deleting archiver diagnose provider: {0}", exc.ToString() );
            }
            m_dgnProxy = null;
        }

		/// <summary>
		/// Returns true with an empty statusMsg when no IArchiverCompressedXml archiver is set or
		/// the call failed. The assignment after the catch blocks gives the out parameter its value
		/// on those paths.
		/// </summary>
		public bool StartEditing(out string statusMsg)
		{
			try 
			{
				IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
				if (archXml != null)
					return archXml.StartEditing(out statusMsg);
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
			statusMsg = "";
			return true;
		}

		public void StopEditing()
		{
			try 
			{
				IArchiverCompressedXml archXml = m_archiver as IArchiverCompressedXml;
				if (archXml != null)
					archXml.StopEditing();
			}
			catch(OperationException e) { MayBeOperationException(e); }
			catch(RemotingException e) { MayBeRemotingException(e); }
		}

		/// <summary>
		/// Null until CreateDiagnoseProvider succeeds, and null again after DeleteDiagnoseProvider
		/// or ClearRemoteReferences.
		/// </summary>
		public qualelia.Server.ArchiverDiagnoseProxyGenuine DiagnoseProvider
        {
            get { return m_dgnProxy; }
        }
        


    }

	/// <summary>
	/// Wraps a remote diagnose provider. Event subscriptions go to the session's
	/// ArchiverDiagnoseInfo event, and requests and commands are forwarded to m_diagProvider. After
	/// any handled failure m_diagProvider is null, so later calls return 0 or null without
	/// contacting the remote side.
	/// </summary>
	public class ArchiverDiagnoseProxyGenuine: qualelia.IArchiverDiagnoseProvider
	{
		
        /// <summary>
        /// Built once in the constructor and used only for creating the remote provider.
        /// </summary>
        SecuritySessionParameters m_sessionParams;
        protected AbstractPdaSession m_session;
        /// <summary>
        /// Public so the creating proxy can check it for null after construction to tell whether
        /// creation succeeded.
        /// </summary>
        public IArchiverDiagnoseProvider m_diagProvider;

		public ArchiverDiagnoseProxyGenuine(AbstractPdaSession session, qualelia.IArchiverCompressedXml archiver)
		{
            try
            {
                // m_session is assigned before anything that can throw, because the exception
                // handlers below call Disconnect on it.
                m_session = session;
                // The parameters request a Named connection whose name joins a fixed prefix with
                // the session's AssociatedTransport string, so each transport gets its own named
                // connection for diagnostics.
                m_sessionParams = new SecuritySessionParameters(session.Server.NumUser.ToString(), 
                    SecuritySessionAttributes.None, TimeSpan.MinValue, Belikov.GenuineChannels.Connection.GenuineConnectionType.Named, 
                    "/ArchiverDiagnoseConnection/" + session.AssociatedTransport.ToString(), TimeSpan.MinValue, string.Empty);
                
                using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(m_sessionParams))
                {
                    // The provider is created inside the context so that the remote call runs
                    // under those named-connection parameters.
                    m_diagProvider = archiver.CreateDiagnoseProvider();
                }

            }
            catch(OperationException e) { MayBeOperationException(e); }
            catch(RemotingException e) { MayBeRemotingException(e); }
        }


        /// <summary>
        /// Besides logging and disconnecting, both handlers null m_diagProvider so the proxy stops
        /// forwarding.
        /// </summary>
        protected void MayBeOperationException(OperationException e)
        {
            qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);
            m_session.Disconnect(true);
            m_diagProvider = null;
        }
        protected void MayBeRemotingException(RemotingException e)
        {
            qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);
            m_session.Disconnect(true);
            m_diagProvider = null;
        }

        /// <summary>
        /// Catches every exception and only logs it. Unlike the forwarding members, it neither
        /// disconnects the session nor drops the provider.
        /// </summary>
        public void RemoteAdvise(IArchiverDiagnoseEventHandler handler)
        {
            try
            {
                if(m_diagProvider != null)
                    m_diagProvider.Advise(handler);
            }
            catch(Exception e)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error calling RemoteAdvise: {0}", e.ToString() );
            }
        }

        public void RemoteUnadvise(IArchiverDiagnoseEventHandler handler)
        {
            try
            {
                if(m_diagProvider != null)
                    m_diagProvider.Unadvise(handler);
            }
            catch(Exception e)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error calling RemoteUnadvise: {0}", e.ToString() );
            }
        }


		// Implement qualelia.IArchiverDiagnoseProvider
		public void Advise(IArchiverDiagnoseEventHandler handler)
		{
            // Local subscription only. The handler receives whatever the session raises on
            // ArchiverDiagnoseInfo.
            m_session.ArchiverDiagnoseInfo += new ArchiverDiagnoseInfoEventHandler(handler.OnNewArchiverDiagnoseInfo);
		}

		public void Unadvise(IArchiverDiagnoseEventHandler handler)
		{
            m_session.ArchiverDiagnoseInfo -= new ArchiverDiagnoseInfoEventHandler(handler.OnNewArchiverDiagnoseInfo);
		}

		/// <summary>
		/// Returns 0 when there is no provider or the remote call fails.
		/// </summary>
		public int SetRequests(ArchiverDiagnoseRequest[] reqs, int reqsCount)
		{
            try 
            {
                if (m_diagProvider != null)
                {
                    return m_diagProvider.SetRequests(reqs, reqsCount);
                }
            }
			catch (OperationException e) { MayBeOperationException(e); }
			catch (RemotingException e) { MayBeRemotingException(e); }
            return 0;
		}

		public void ClearRequests()
		{
            try 
            {
                if (m_diagProvider != null)
                {
                    m_diagProvider.ClearRequests();
                }
            }
            catch(OperationException e) { MayBeOperationException(e); }
            catch(RemotingException e) { MayBeRemotingException(e); }
		}

		/// <summary>
		/// Diagnostic commands run inside a ten-minute security context named after the server's
		/// NumUser. Null is returned when there is no provider or the call fails.
		/// </summary>
		public object DoCommandEx(ArchiverDiagCommandType cmd, object param)
		{
            try 
            {
                if(m_diagProvider != null)
				{
					SecuritySessionParameters xSessionParams = new SecuritySessionParameters(m_session.Server.NumUser.ToString(), SecuritySessionAttributes.None, TimeSpan.FromMinutes(10));
					using(SecurityContextKeeper contextKeeper = new SecurityContextKeeper(xSessionParams))
						return m_diagProvider.DoCommandEx(cmd, param);
				}
            }
            catch(OperationException e) { MayBeOperationException(e); }
            catch(RemotingException e) { MayBeRemotingException(e); }
            return null;
		}

	}
}
