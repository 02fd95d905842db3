/*
 * Wraps a remote IO configuration manager held in m_ioManager for the client side. It caches the
 * manager's IO configuration and lazily builds local wrappers for the server-side providers:
 * diagnostics, acquisition data, the Inspectra and PQU providers, OPC, OPC UA and the dat file
 * reader. Nothing works until Set(IIoManager) supplies the manager and reads the configuration;
 * Set(bool) tears the wrappers down and clears the manager again. Most forwarding methods catch
 * OperationException and RemotingException, log them, ask m_pdaServerProxy to disconnect, and then
 * return null, false or leave ref arguments unchanged. Many of these calls run inside a security
 * session whose time limit depends on the operation. IoConfigChanged subscriptions are attached to
 * the server proxy's event and are not sent to the server.
 */
using System;

using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.ChannelHelpers;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.Logging;
using Belikov.GenuineChannels.Messaging;
using Belikov.GenuineChannels.Messaging.SoapMessage;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;

using qualelia.Diagnostics;
using qualelia.Utility;

using qualelia.IoConfiguration;

using System.Windows.Forms;
using qualelia.Utility.ImportValidation;

using qualelia;
using qualelia.Processing;
using qualelia.Plugins;
using qualelia.Logging;
using qualelia.ImsgFormats;
using qualelia.Exceptions;
using qualelia.Data;

namespace qualelia
{
	/// <summary>
	/// Provides the methods and properties of the IIoManager, IIoManager2, IIoManagerCompressedXml and IIoManagerCompressedXml2 interfaces.
	/// </summary>
	class IoManagerProxy : IIoManager2, IIoManagerCompressedXml2
	{
		/// <summary>
		/// The proxy that controls the creation and deletion of proxy objects.
		/// </summary>
		IPdaServerProxy			m_pdaServerProxy;
		
		/// <summary>
		/// The connected server configuration manager object.
		/// </summary>
		internal IIoManager			m_ioManager;
		/// <summary>
		/// The cached IO configuration.
		/// </summary>
		protected IoConfiguration.CIoConfig m_ioConfig;


		/// <summary>
		/// The diagnostics provider object. The actual object resides on the server.
		/// </summary>
		protected DiagnoseProviderProxy	m_diagnoseProvider;

		/// <summary>
		/// The diagnose provider proxy object that allows to access the OPC Server modules.
		/// </summary>
		protected OPCDiagnoseProviderProxy m_OPCdiagnoseProvider;

		/// <summary>
		/// The acquisition data provider object. The actual object resides on the server.
		/// </summary>
		protected AcqDataProviderProxy	m_acqDataProvider;
		/// <summary>
		/// The acquisition Inspectra data provider object. The actual object resides on the server.
		/// </summary>
		protected InspectraDataProviderProxy m_inspectraDataProvider;
		/// <summary>
		/// The Inspectra Calculation information provider object. The actual object resides on the server.
		/// </summary>
		protected InspectraCalculationInformationProviderProxy  m_inspectraCalcInformationProvider;

		/// <summary>
		/// The PQU n Crossings information provider object. The actual object resides on the server.
		/// </summary>
		protected PQUInformationProviderProxy m_PQUInformationProvider;

		/// <summary>
		/// the dat file reader provider object. the actual object resides on the server.
		/// </summary>
		protected DatFileReaderProxy m_PdaDatFileReader;

		/// <summary>
		/// the opcua diagnoseProvider. The actual object resides on the server.
		/// </summary>
		protected OpcUaDiagnoseProviderProxy m_OpcUaDiagnoseProvider;
		
		/// <summary>
		/// Initializes the object with a proxy object created by the IManager interface.
		/// </summary>
		/// <param name="pdaServerProxyParam">Pda-server proxy that creates and removes proxy objects.</param>
		public IoManagerProxy(IPdaServerProxy pdaServerProxyParam)
		{
			// Only the server proxy is stored here, so m_ioManager starts out null. Every
			// forwarding method takes its not-connected path until Set(IIoManager) is called.
			m_pdaServerProxy			= pdaServerProxyParam;
		}

		/// <summary>
		/// Sets the proxy of the actual config manager object. If this method isn't called the object is the same as no longer connected to the server.
		/// </summary>
		/// <param name="ioManagerParam">The actual config manager object.</param>
		public void Set(IIoManager ioManagerParam)
		{
			// Update runs straight away, so the cached configuration always belongs to the manager
			// just set. Passing null leaves the cache empty.
			m_ioManager			= ioManagerParam;

			this.Update();
		}

		/// <summary>
		/// Removes or resets all proxy objects whose actual accompanied objects reside on the server.
		/// </summary>
		/// <param name="disassociateProxiesOnly">If true, the proxy objects are only released locally - else the objects on the server are deleted first.</param>
		public virtual void Set(bool disassociateProxiesOnly)
		{
			
			// When disassociateProxiesOnly is false, each provider that exists is first deleted on
			// the server. The single catch-all swallows any failure, so the local reset below
			// still runs even if one of these deletions throws and skips the ones after it.
			if (!disassociateProxiesOnly)
			{
				try
				{
                    if (m_diagnoseProvider != null)
					{
						// Only the registration with the server proxy is removed here. Unlike
						// DeleteDiagnoseProvider, m_ioManager.DeleteDiagnoseProvider is not called
						// on this path.
						m_pdaServerProxy.DeleteDiagnoseProxy(m_diagnoseProvider);
					}

                    if (m_acqDataProvider != null)
					{
						m_pdaServerProxy.DeleteAcqDataProxy(m_acqDataProvider);
					}

                    if (m_inspectraDataProvider != null)
                    {
                        m_pdaServerProxy.DeleteInspectraDataProvider(m_inspectraDataProvider);
                    }

                    if (m_inspectraCalcInformationProvider != null)
                    {
                        // This goes through the class's own Delete method, which makes the remote
                        // call, handles its own exceptions and nulls the field itself.
                        DeleteInspectraCalculationInformationProvider();
                    }
                    if (m_PQUInformationProvider != null)
                    {
                        DeletePQUInformationProvider();
                    }
                    if (this.m_OPCdiagnoseProvider != null)
                    {
                        DeleteOPCDiagnoseProvider();
                    }
                    if (this.m_PdaDatFileReader != null)
                    {
                        // DeleteProvider routes by type, and the server is only called when
                        // m_ioManager implements IIoManager2.
                        DeleteProvider(typeof(IPdaDatFileReader));
                    }
                    if (this.m_OpcUaDiagnoseProvider != null)
                    {
                        DeleteProvider(typeof(IOpcUADiagnoseProvider));
                    }
                        
				}
                catch (Exception)
				{
				}
			}

			// zero all proxies inside
			m_diagnoseProvider						= null;
			// The fields are cleared on both paths, so with disassociateProxiesOnly true the
			// server objects stay alive and only the local references are dropped.
			m_acqDataProvider						= null;
			m_inspectraDataProvider					= null;
			m_inspectraCalcInformationProvider		= null;
			m_PQUInformationProvider				= null;
            // The OPC wrapper is disposed rather than just dropped. Its Dispose disconnects every
            // OPC server proxy it handed out and clears its own remote reference.
            if (this.m_OPCdiagnoseProvider != null)
                this.m_OPCdiagnoseProvider.Dispose();
            this.m_OPCdiagnoseProvider = null;
            this.m_PdaDatFileReader = null;
            // The OPC UA wrapper is disposed before its reference is dropped.
            if (this.m_OpcUaDiagnoseProvider != null)
                this.m_OpcUaDiagnoseProvider.Dispose();
            this.m_OpcUaDiagnoseProvider = null;

			// With the manager cleared, the Create methods return null and the forwarding methods
			// return their defaults until Set(IIoManager) is called again.
			m_ioManager				= null;
			m_ioConfig					= null;

		}

		/// <summary>
		/// Handles the channel exceptions.
		/// </summary>
		/// <param name="operationException"></param>
		protected void OnOperationException(OperationException operationException)
		{
			// The exception is logged and not rethrown, so the calling method carries on to its
			// default return value after the disconnect request.
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);

			// disconnect if required...
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>
		/// Handles the remoting exceptions.
		/// </summary>
		/// <param name="remotingException"></param>
		protected void OnRemotingException(RemotingException remotingException)
		{
			// This has the same handling as OnOperationException: log the exception, ask for a
			// disconnect, and let the caller return its default.
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);

			// disconnect if required...
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>
		/// Makes sure that all data is up-to-date.
		/// </summary>
		public void Update()
		{
			try
			{
				// The cache is cleared first, so a failed remote read leaves it null instead of
				// holding the previous configuration.
				m_ioConfig = null;
				if (m_ioManager != null)
				{
					// Reading this remote property can throw a channel exception, which the
					// catches below handle.
					m_ioConfig = m_ioManager.IoConfiguration;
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
		}

		/// <summary>
		/// Set the local config without touching the server
		/// </summary>
		/// <param name="config">New local config</param>
		public void SetLocalConfig(qualelia.IoConfiguration.CIoConfig config)
		{
			// The cache is replaced without a server call. The next Update or Set(IIoManager)
			// overwrites it with the server's configuration.
			m_ioConfig = config;
		}

		/// <summary>
		/// Uses the IIoManager's Advise method.
		/// </summary>
		internal void AdviseServer(IIoManagerEventHandler ioManagerEventHandler, IoManagerEventFlag flags)
		{
			// Unlike Advise, this registers the handler directly on the server-side manager. It
			// does nothing when not connected, and exceptions are not caught here.
			if(m_ioManager != null)
			{
				m_ioManager.Advise(ioManagerEventHandler, flags);
			}
		}

		/// <summary>
		/// Uses the IIoManager's Unadvise method.
		/// </summary>
		internal void UnadviseServer(IIoManagerEventHandler ioManagerEventHandler, IoManagerEventFlag flags)
		{
			// This does nothing when not connected, and any remoting exception goes to the caller.
			if(m_ioManager != null)
			{
				m_ioManager.Unadvise(ioManagerEventHandler, flags);
			}
		}
		
		#region IIoManager members

		/// <summary>
		/// Registers the handler for IO configuration changes reported by the server proxy.
		/// </summary>
		public void Advise(IIoManagerEventHandler ioManagerEventHandler, IoManagerEventFlag flags)
		{
			// Only the IoConfigChanged bit is honoured; every other flag is ignored. For example,
			// flags set to IoConfigChanged plus any other bit subscribes exactly once. Calling
			// Advise twice with the same handler subscribes it twice.
			if ((flags & IoManagerEventFlag.IoConfigChanged) == IoManagerEventFlag.IoConfigChanged)
			{
				// The handler is attached to the server proxy's local event, so the subscription
				// outlives a change of m_ioManager.
				m_pdaServerProxy.IoConfigChanged += new IoConfigChangedHandler(ioManagerEventHandler.OnIoConfigChanged);
			}
		}

		/// <summary>
		/// Unregisters the handler for IO configuration changes reported by the server proxy.
		/// </summary>
		public void Unadvise(IIoManagerEventHandler ioManagerEventHandler, IoManagerEventFlag flags)
		{
			if ((flags & IoManagerEventFlag.IoConfigChanged) == IoManagerEventFlag.IoConfigChanged)
			{
				// Removing a newly built delegate works because delegates compare equal by target
				// and method. Each call removes one earlier subscription.
				m_pdaServerProxy.IoConfigChanged -= new IoConfigChangedHandler(ioManagerEventHandler.OnIoConfigChanged);
			}
		}

		/// <summary>
		/// See IoManager.AutoDetectIOConfiguration
		/// </summary>
		public IAcqIoConfig AutoDetectIOConfiguration()
		{
			try
			{
				if(m_ioManager != null)
				{
					// The result is null when not connected or when the remote call fails.
					return m_ioManager.AutoDetectIOConfiguration();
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

		/// <summary>
		/// Unlike the compressed variants, this runs without a security session. The ref ioConfig
		/// is left untouched when not connected or when the call fails.
		/// </summary>
		public void AutoDetectOnInterface(ref IAcqIoConfig ioConfig, int interfaceIndex)
		{
			try
			{
				if(m_ioManager != null)
				{
					// The server may replace ioConfig through the ref argument.
					m_ioManager.AutoDetectOnInterface(ref ioConfig, interfaceIndex);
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
		}

		/// <summary>
		/// See IoManager.GetAcqIoConfig
		/// </summary>
		public IAcqIoConfig GetAcqIoConfig()
		{
			try
			{
				// The call runs in a security session limited to 60 seconds. The keeper is scoped
				// by the using block, so the session context applies only to this call.
				SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
					m_pdaServerProxy.RemoteObjectProxy,
					SecuritySessionAttributes.None,
					TimeSpan.FromSeconds(60));
				using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
				{
					if(m_ioManager != null)
					{							
						// The return happens inside the using block, so the keeper is still
						// disposed before the value reaches the caller.
						return m_ioManager.GetAcqIoConfig();
					}					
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

		/// <summary>
		/// This 15-minute limit is shared by the validate and set-new-configuration calls, both
		/// plain and compressed. The read calls use 60 seconds and the autodetect calls 2 minutes.
		/// </summary>
		protected static readonly TimeSpan securitySessionTimeLimit = TimeSpan.FromMinutes(15);

		/// <summary>
		/// See IoManager.ValidateIOConfiguration
		/// </summary>
		public bool ValidateIOConfiguration(ref IAcqIoConfig config, bool ctrlOrConfigOnly, IValidateCallback callbackCaller)
		{
			try
			{
				SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
					m_pdaServerProxy.RemoteObjectProxy,
					SecuritySessionAttributes.None,
					securitySessionTimeLimit);
				using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
				{
					// The result stays false when not connected, so "no server" looks the same to
					// the caller as a failed validation.
					bool doValidation = false;
					if(m_ioManager != null)
					{						
						doValidation = m_ioManager.ValidateIOConfiguration(ref config, ctrlOrConfigOnly, callbackCaller);
					}
					return doValidation;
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
			// A channel failure also ends here with false, after the disconnect request.
			return false;
		}

		/// <summary>
		/// See IoManager.SetNewIOConfiguration
		/// </summary>
		public bool SetNewIOConfiguration(ref IAcqIoConfig acqIoConfig, IValidateCallback callbackCaller)
		{
			// Only this method and the Delete methods also catch every other exception. Here it is
			// logged and false is returned, so no exception escapes.
			try
			{
				SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
					m_pdaServerProxy.RemoteObjectProxy,
					SecuritySessionAttributes.None,
					securitySessionTimeLimit);
				using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
				{
					bool doValidation = false;
					if(m_ioManager != null)
					{						
						doValidation = m_ioManager.SetNewIOConfiguration(ref acqIoConfig, callbackCaller);
					}
					return doValidation;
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
			catch(Exception ex)
			{
                // This catch comes after the two specific handlers, so only other exception types
                // reach it, and they do not trigger a disconnect.
                qualeliaLogger.Log(ex);
			}
			return false;
		}

		/// <summary>
		/// See IoManager.IoConfiguration
		/// </summary>
		public qualelia.IoConfiguration.CIoConfig IoConfiguration
		{
			get
			{
				// This returns the cached value without a server round trip. It is null until
				// Update succeeds or SetLocalConfig supplies one.
				return m_ioConfig;
			}
		}

		/// <summary>
		/// See IoManager.CreateIoDataProvider
		/// </summary>
		public IIoDataProvider CreateIoDataProvider(TimeSpan maxTimeInSubBuffer)
		{
			// The wrapper is created once, and later calls return it and ignore their
			// maxTimeInSubBuffer. For example, a first call with 5 s creates it, and a later call
			// with 10 s still gets the 5 s wrapper.
			if(m_acqDataProvider == null)
			{
				try
				{
					if(m_ioManager != null)
					{
						m_acqDataProvider = new AcqDataProviderProxy(m_pdaServerProxy, m_ioManager, maxTimeInSubBuffer);
						// Registering the wrapper with the server proxy lets DeleteAcqDataProxy in
						// the Delete method and in Set(bool) find it again.
						m_pdaServerProxy.AddProxy(m_acqDataProvider);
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
			}

			// The result is null when not connected or when construction threw a channel
			// exception.
			return m_acqDataProvider;
		}

		/// <summary>
		/// See IoManager.DeleteIoDataProvider
		/// </summary>
		public void DeleteIoDataProvider()
		{
			try
			{
				// Both references are required. Otherwise nothing remote happens, but the field is
				// still cleared below.
				if(m_ioManager != null && m_acqDataProvider != null)
				{
					// The local registration is removed before the server object is deleted.
					m_pdaServerProxy.DeleteAcqDataProxy(m_acqDataProvider);
					m_ioManager.DeleteIoDataProvider();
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
			catch(Exception ex)
			{
				qualeliaLogger.DebugFormat("Error deleting Io data provider : {0} at\r\n {1}",ex.Message, ex.StackTrace);
				if(ex.InnerException !=null)
					qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}",ex.InnerException.Message, ex.InnerException.StackTrace);
			}

			// The field is cleared whatever happened above, so the next Create call builds a fresh
			// wrapper.
			m_acqDataProvider = null;
		}



		/// <summary>
		/// See IoManager.CreateInspectraDataProvider
		/// </summary>
		public IInspectraDataProvider CreateInspectraDataProvider()
		{
            qualeliaLogger.DebugFormat("IUn iomanagerProxy: creating new inspectra data provider (wrapper)");
			// Creation also needs the server proxy to report SupportsInspectraPro. Unlike the
			// acquisition data wrapper, this one is never passed to AddProxy.
			if(m_inspectraDataProvider == null && m_pdaServerProxy != null && m_pdaServerProxy.SupportsInspectraPro)
			{
				try
				{
					if(m_ioManager != null)
					{
                        try
                        {
						// The inner catch logs the stack trace and rethrows. Channel exceptions
						// then reach the outer catches, and any other type propagates to the
						// caller.
						m_inspectraDataProvider = new InspectraDataProviderProxy(m_pdaServerProxy, m_ioManager);
                        }
                        catch (Exception exc)
                        {
                            qualeliaLogger.DebugFormat("Stacktrace:" + exc.StackTrace);
                            throw exc;
                        }
                        
                        // This is logged only after the constructor returned without throwing.
                        qualeliaLogger.DebugFormat("In iomanagerProxy: created new inspectra data provider (wrapper): it is really created");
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
			}
			return m_inspectraDataProvider;
		}

		/// <summary>
		/// See IoManager.DeleteInspectraDataProvider
		/// </summary>
		public void DeleteInspectraDataProvider()
		{
			try
			{
				// The server is only asked to delete the provider while SupportsInspectraPro still
				// holds. The field is cleared below either way.
				if(m_ioManager != null && m_inspectraDataProvider != null && m_pdaServerProxy != null && m_pdaServerProxy.SupportsInspectraPro)
				{
					m_pdaServerProxy.DeleteInspectraDataProvider(m_inspectraDataProvider);
					m_ioManager.DeleteInspectraDataProvider();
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
			catch(Exception ex)
			{                
				qualeliaLogger.DebugFormat("Error deleting Io data provider : {0} at\r\n {1}",ex.Message, ex.StackTrace);
				if(ex.InnerException !=null)
                    qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", ex.InnerException.Message, ex.InnerException.StackTrace);
			}

			m_inspectraDataProvider = null;
		}


		/// <summary>
		/// See IoManager.CreateInspectraCalculationInformationProvider
		/// </summary>
		public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider()
		{
            qualeliaLogger.DebugFormat("IUn iomanagerProxy: creating new inspectra calc information provider (wrapper)");
			// This has the same lazy, support-gated pattern as the Inspectra data provider.
			if(m_inspectraCalcInformationProvider == null && m_pdaServerProxy != null && m_pdaServerProxy.SupportsInspectraPro)
			{
				try
				{
					if(m_ioManager != null)
					{
						// This wrapper is not registered with the server proxy, so deleting it
						// needs only the manager call.
						m_inspectraCalcInformationProvider = new InspectraCalculationInformationProviderProxy(m_pdaServerProxy, m_ioManager);
                        qualeliaLogger.DebugFormat("In iomanagerProxy: created new inspectra calc information provider (wrapper): is really created");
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
			}
			return m_inspectraCalcInformationProvider;
		}

		/// <summary>
		/// See IoManager.DeleteInspectraCalculationInformationProvider
		/// </summary>
		public void DeleteInspectraCalculationInformationProvider()
		{
			try
			{
				// Only the manager is called, because this wrapper was never registered with
				// m_pdaServerProxy.
				if(m_ioManager != null && m_inspectraCalcInformationProvider != null && m_pdaServerProxy != null && m_pdaServerProxy.SupportsInspectraPro)
				{				
					m_ioManager.DeleteInspectraCalculationInformationProvider();				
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
			catch(Exception ex)
			{
				qualeliaLogger.DebugFormat("Error deleting inspectra calculation information provider : {0} at\r\n {1}",ex.Message, ex.StackTrace);
				if(ex.InnerException !=null)
					qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}",ex.InnerException.Message, ex.InnerException.StackTrace);
			}

			// The field is cleared even if the remote deletion failed or was skipped.
			m_inspectraCalcInformationProvider = null;
		}

        /// <summary>
        /// See IoManager.CreatePQUInformationProvider
        /// </summary>
        public IPQUInformationProvider CreatePQUInformationProvider()
        {
            qualeliaLogger.DebugFormat("In iomanagerProxy: creating new pqu info provider (wrapper)");
            // Creation is gated on SupportsPQUPro rather than the Inspectra flag.
            if (m_PQUInformationProvider == null && this.m_pdaServerProxy != null && m_pdaServerProxy.SupportsPQUPro)
            {
                try
                {
                    if (m_ioManager != null)
                    {
                        // This wrapper is not registered with the server proxy, and
                        // DeletePQUInformationProvider only calls the manager.
                        m_PQUInformationProvider = new PQUInformationProviderProxy(m_pdaServerProxy, m_ioManager);
                        qualeliaLogger.DebugFormat("In iomanagerProxy: created new pqu info provider (wrapper): is really created");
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
            }
            return m_PQUInformationProvider;
        }

        /// <summary>
		/// See IoManager.DeletePQUInformationProvider
		/// </summary>
		public void DeletePQUInformationProvider()
        {
            try
            {
                if (m_ioManager != null && m_PQUInformationProvider != null && m_pdaServerProxy != null && m_pdaServerProxy.SupportsPQUPro)
                {
                    // This is skipped if SupportsPQUPro has become false, but the field is still
                    // cleared below.
                    m_ioManager.DeletePQUInformationProvider(); 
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
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error deleting pqu info provider : {0} at\r\n {1}", ex.Message, ex.StackTrace);
                if (ex.InnerException != null)
                    qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", ex.InnerException.Message, ex.InnerException.StackTrace);
            }

            m_PQUInformationProvider = null;
        }

		/// <summary>
		/// See IoManager.CreateDiagnoseProvider
		/// </summary>
		public IDiagnoseProvider CreateDiagnoseProvider()
		{
			// The wrapper is kept only when it obtained a server object. Otherwise it is discarded
			// and the field stays null, so the next call tries again.
			if(m_diagnoseProvider == null)
			{
				try
				{
					if(m_ioManager != null)
					{
						m_diagnoseProvider = new DiagnoseProviderProxy(m_pdaServerProxy, m_ioManager);
						// Only a wrapper holding a server object is registered with the server
						// proxy for later deletion.
						if (m_diagnoseProvider.DiagnoseProviderComObject!=null ) 
							m_pdaServerProxy.AddProxy(m_diagnoseProvider);
						else 
							m_diagnoseProvider = null;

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
			}

			return m_diagnoseProvider;
		}

		/// <summary>
		/// See IoManager.DeleteDiagnoseProvider
		/// </summary>
		public void DeleteDiagnoseProvider()
		{
			try
			{
				// Unlike the other Delete methods, only m_ioManager is checked. The server's
				// DeleteDiagnoseProvider runs even if no wrapper exists, and DeleteDiagnoseProxy
				// receives the field as it is.
				if(m_ioManager != null)
				{
					m_pdaServerProxy.DeleteDiagnoseProxy(m_diagnoseProvider);
					m_ioManager.DeleteDiagnoseProvider();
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
			catch(Exception ex)
			{
				qualeliaLogger.DebugFormat("Error deleting diagnose provider : {0} at\r\n {1}",ex.Message, ex.StackTrace);
				if(ex.InnerException !=null)
					qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}",ex.InnerException.Message, ex.InnerException.StackTrace);
			}

			m_diagnoseProvider = null;
		}

		/// <summary>
		/// There is no exception handling here. The OPC wrapper's constructor catches its own
		/// channel exceptions and leaves its remote reference null, so a wrapper is still cached
		/// after a failed remote creation. Its methods then return null.
		/// </summary>
		public IOPCDiagnoseProvider CreateOPCDiagnoseProvider()
		{
			if (this.m_OPCdiagnoseProvider==null)
				if (this.m_ioManager!=null)
				{
					this.m_OPCdiagnoseProvider= new OPCDiagnoseProviderProxy(m_pdaServerProxy,m_ioManager);
				}

			return this.m_OPCdiagnoseProvider;
		}

		/// <summary>
		/// Deletes the OPC diagnose provider object.
		/// </summary>
		public void DeleteOPCDiagnoseProvider()
		{
			try
			{
				// The server is only asked to delete the provider if a wrapper was created here.
				if(m_ioManager != null && this.m_OPCdiagnoseProvider !=null)
				{
					m_ioManager.DeleteOPCDiagnoseProvider();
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
			// The wrapper is disposed even when the remote delete failed, which disconnects the
			// OPC server proxies it handed out.
			if (this.m_OPCdiagnoseProvider!=null)
				this.m_OPCdiagnoseProvider.Dispose();
			this.m_OPCdiagnoseProvider = null;
		}

        /// <summary>
        /// Dispatch is by exact Type. The dat file reader and OPC UA wrappers need a manager that
        /// implements IIoManager2, and otherwise null is returned. Any other type also returns
        /// null.
        /// </summary>
        public object CreateProvider(Type type)
        {
            if (type == typeof(IPdaDatFileReader))
            {
                if (this.m_PdaDatFileReader == null)
                {
                    // A null m_ioManager also gives null here, so the not-connected case returns
                    // null.
                    IIoManager2 manager = this.m_ioManager as IIoManager2;
                    if (manager == null)
                        return null;
                    // Construction is not wrapped in the channel exception handlers, so failures
                    // reach the caller.
                    this.m_PdaDatFileReader = new DatFileReaderProxy(this.m_pdaServerProxy, manager);
                }

                // The same cached wrapper is returned on every later call until DeleteProvider or
                // Set(bool) clears it.
                return this.m_PdaDatFileReader;
            }
            else if (type == typeof(IDiagnoseProvider))
                return this.CreateDiagnoseProvider();
            else if (type == typeof(IOPCDiagnoseProvider))
                return this.CreateOPCDiagnoseProvider();
            else if(type == typeof(IOpcUADiagnoseProvider))
            {
                if (this.m_OpcUaDiagnoseProvider == null)
                {
                    IIoManager2 manager = this.m_ioManager as IIoManager2;
                    if (manager == null)
                        return null;
                    // As with the dat file reader, this wrapper is cached and not registered with
                    // the server proxy.
                    this.m_OpcUaDiagnoseProvider = new OpcUaDiagnoseProviderProxy(this.m_pdaServerProxy, manager);
                }

                return this.m_OpcUaDiagnoseProvider;
            }

            return null;
        }

        /// <summary>
        /// This mirrors CreateProvider's dispatch. Types it does not list are ignored without
        /// error.
        /// </summary>
        public void DeleteProvider(Type type)
        {
            if (type == typeof(IPdaDatFileReader))
            {
                try
                {
                    IIoManager2 manager = this.m_ioManager as IIoManager2;
                    if (manager != null && this.m_PdaDatFileReader != null)
                    {
                        // The type is forwarded so the server removes the matching provider.
                        manager.DeleteProvider(type);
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
                catch (Exception ex)
                {
                    qualeliaLogger.DebugFormat("Error deleting dat file reader provider : {0} at\r\n {1}", ex.Message, ex.StackTrace);
                    if (ex.InnerException != null)
                        qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", ex.InnerException.Message, ex.InnerException.StackTrace);
                }

                // The field is cleared whether or not the server call ran or succeeded.
                this.m_PdaDatFileReader = null;
            }
            else if (type == typeof(IDiagnoseProvider))
                DeleteDiagnoseProvider();
            else if (type == typeof(IOPCDiagnoseProvider))
                DeleteOPCDiagnoseProvider();
            else if (type == typeof(IOpcUADiagnoseProvider))
            {
                try
                {
                    IIoManager2 manager = this.m_ioManager as IIoManager2;
                    if (manager != null && this.m_OpcUaDiagnoseProvider != null)
                    {
                        manager.DeleteProvider(type);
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
                catch (Exception ex)
                {
                    qualeliaLogger.DebugFormat("Error deleting OPC UA diagnose provider : {0} at\r\n {1}", ex.Message, ex.StackTrace);
                    if (ex.InnerException != null)
                        qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", ex.InnerException.Message, ex.InnerException.StackTrace);
                }

                // The wrapper is disposed and dropped regardless of the outcome of the server
                // call.
                if (this.m_OpcUaDiagnoseProvider != null)
                    this.m_OpcUaDiagnoseProvider.Dispose();
                this.m_OpcUaDiagnoseProvider = null;
            }
        }

		#endregion

        #region IIoManagerCompressedXml members

        /// <summary>
        /// See IoManager.GetIoConfigXmlCompressed
        /// </summary>
        public CompressedXml GetIoConfigXmlCompressed()
        {
            // The session limit here matches the 60 seconds used by GetAcqIoConfig.
            try
            {
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    TimeSpan.FromSeconds(60));
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    // If the manager does not implement the compressed interface, the result is
                    // null, the same as when not connected.
                    IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                    if (manager != null)
                    {
                        return manager.GetIoConfigXmlCompressed();
                    }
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

        /// <summary>
        /// See IoManager.SetNewIOConfigurationCompressed
        /// </summary>
        public bool SetNewIOConfigurationCompressed(ref CompressedXml acqIoConfig, IValidateCallback callbackCaller)
        {
            try
            {
                // This uses the 15-minute limit shared with the other set and validate calls.
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    securitySessionTimeLimit);
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    // Without the compressed interface, the method returns false and the
                    // configuration is not sent.
                    IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                    if (manager != null)
                    {
                        return manager.SetNewIOConfigurationCompressed(ref acqIoConfig, callbackCaller);
                    }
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

            return false;
        }
        /// <summary>
        /// See IoManager.ValidateIOConfigurationCompressed
        /// </summary>
        public bool ValidateIOConfigurationCompressed(ref CompressedXml config, bool ctrlOrConfigOnly, IValidateCallback callbackCaller)
        {
            try
            {
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    securitySessionTimeLimit);
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    // The ref config may be rewritten by the server during validation. It is
                    // unchanged if the cast fails.
                    IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                    if (manager != null)
                    {
                        return manager.ValidateIOConfigurationCompressed(ref config, ctrlOrConfigOnly, callbackCaller);
                    }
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

            return false;
        }

        /// <summary>
        /// See IoManager.AutoDetectIOConfigurationXmlCompressed
        /// </summary>
        public CompressedXml AutoDetectIOConfigurationXmlCompressed(bool ctrlOrConfigOnly)
        {
            try
            {
                // Autodetection runs under a 2-minute session limit.
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    TimeSpan.FromMinutes(2));
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                    if (manager != null)
                    {
                        return manager.AutoDetectIOConfigurationXmlCompressed(ctrlOrConfigOnly);
                    }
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

        /// <summary>
        /// Autodetects the interface configuration.
        /// </summary>
        /// <param name="ioConfigXml">The new configuration.</param>
        /// <param name="index">The index of the interface.</param>
        public void AutoDetectOnInterfaceCompressed(ref CompressedXml ioConfigXml, int index)
        {
            try
            {
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    TimeSpan.FromMinutes(2));
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    // This overload takes an int index and needs only IIoManagerCompressedXml. The
                    // object-index overload needs IIoManagerCompressedXml2.
                    IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                    if (manager != null)
                    {
                        manager.AutoDetectOnInterfaceCompressed(ref ioConfigXml, index);
                    }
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
        }

	    #endregion

        #region IIoManagerCompressedXml2 members
        
        /// <summary>
        /// Starts the editing sessions.
        /// </summary>
        /// <param name="owner">A string that identifies the requestor.</param>
        /// <returns>True if the editing session could be started.</returns>
        public bool StartEditing(out string owner)
        {
            // This runs without a security session.
            try
            {
                IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                if (manager != null)
                {
                    return manager.StartEditing(out owner);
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
            // When not connected, when the cast fails or after a channel failure, the method
            // reports that editing started and returns an empty owner.
            owner = "";
            return true;
        }

        /// <summary>
        /// Stops the editing sessions.
        /// </summary>
        public void StopEditing()
        {
            try
            {
                // This does nothing when not connected or when the manager lacks the compressed
                // interface.
                IIoManagerCompressedXml manager = m_ioManager as IIoManagerCompressedXml;
                if (manager != null)
                {
                    manager.StopEditing();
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
        }

        /// <summary>
        /// Autodetects the interface configuration.
        /// </summary>
        /// <param name="ioConfigXml">The new configuration.</param>
        /// <param name="interfaceIndex">The name of the interface.</param>
        public void AutoDetectOnInterfaceCompressed(ref CompressedXml ioConfigXml, object interfaceIndex)
        {
            try
            {
                SecuritySessionParameters securitySessionParameters = new SecuritySessionParameters(
                    m_pdaServerProxy.RemoteObjectProxy,
                    SecuritySessionAttributes.None,
                    TimeSpan.FromMinutes(2));
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securitySessionParameters))
                {
                    // The object index is only passed on when the manager implements the second
                    // compressed interface. Otherwise ioConfigXml is left as it was.
                    IIoManagerCompressedXml2 manager = m_ioManager as IIoManagerCompressedXml2;
                    if (manager != null)
                    {
                        manager.AutoDetectOnInterfaceCompressed(ref ioConfigXml, interfaceIndex);
                    }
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
        }

        #endregion

        #region Own members

        /// <summary>
        /// Returns the diagnostic proxy.
        /// </summary>
        public DiagnoseProviderProxy DiagnoseProvider
        {
            get
            {
                // These getters return the cached wrappers without creating them, so they are null
                // until the matching Create call succeeds.
                return m_diagnoseProvider;
            }
        }

        /// <summary>
        /// Returns the acquisition data proxy.
        /// </summary>
        public AcqDataProviderProxy AcqDataProvider
        {
            get
            {
                return m_acqDataProvider;
            }
        }

        /// <summary>
        /// Returns the inspectra data proxy.
        /// </summary>
        public InspectraDataProviderProxy InspectraDataProvider
        {
            get
            {
                return m_inspectraDataProvider;
            }
        }
        #endregion
    }
}
