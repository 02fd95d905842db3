/*
 * Forwards I/O manager calls to a remote manager held in m_me, and keeps one client-side wrapper
 * per kind of provider. m_pSecureMngrPxy is shared with those wrappers. Most forwarding methods
 * catch GenuineChannels OperationException and RemotingException, log them and tell the secure
 * manager proxy to disconnect, then return a default of null, false or nothing. Calls that read or
 * change the configuration run inside a SecurityContextKeeper session with a timeout of 60
 * seconds, 120 seconds or 15 minutes. ChangeMe(IIoManager) installs a manager and caches its
 * configuration. ChangeMe(bool) deletes or drops every provider wrapper and clears the manager and
 * the configuration.
 */
using System;
using System.Windows.Forms;

using Belikov.GenuineChannels.Security;

namespace qualelia.Net {
	internal class IoManagerProxy : IIoManager2, IIoManager, IIoManagerCompressedXml2, IIoManagerCompressedXml {
		/// <summary>
		/// Session timeout for the calls that validate or replace the configuration, plain and
		/// compressed. These get 15 minutes, while reads use 60 seconds and autodetection uses 120
		/// seconds.
		/// </summary>
		protected static readonly TimeSpan IoMngrChangeTimeout = TimeSpan.FromMinutes(15);

		/// <summary>
		/// Only the secure manager proxy is stored here. m_me stays null until ChangeMe(IIoManager)
		/// is called, so before that every forwarding method takes its default path.
		/// </summary>
		public IoManagerProxy(SecureManagerProxy SecureMngrPxy) {
			m_pSecureMngrPxy = SecureMngrPxy;
		}

		/// <summary>
		/// Used for provider registration (AdviseProvider and DeleteProvider), the service
		/// specification for security sessions, the licence flags, the IoConfigChanged event and
		/// Disconnect on failure. Only the Inspectra and PQU paths check it for null.
		/// </summary>
		SecureManagerProxy m_pSecureMngrPxy;

		/// <summary>
		/// who am i?: refers to original manager
		/// </summary>
		internal IIoManager m_me;

		#region retrieving IIOmanager from remoted object
		/// <summary>
		/// m_me must be assigned before FillWithDataFromMe runs, because that method reads
		/// IoConfiguration from it. If the read fails, the handler disconnects and m_config stays
		/// null.
		/// </summary>
		public void ChangeMe(IIoManager newObject) {
			m_me = newObject;

			//refill all variables that are depending on m_me
			FillWithDataFromMe();
		}

		/// <summary>
		/// With disconnecting false, the link is assumed usable. The diagnose, IO data and
		/// Inspectra data wrappers are then unregistered from the secure manager proxy, and the
		/// delete methods run for the calculation, PQU, OPC, PDA and OPC UA providers. With true,
		/// all of that is skipped. In both cases every cached wrapper, m_me and m_config are
		/// cleared afterwards.
		/// </summary>
		public void ChangeMe(bool disconnecting) {
			if (!disconnecting) {
				// Any exception in the cleanup calls is swallowed so that the resets after this
				// block still run.
				try {
					if (m_diagProv != null) {
						m_pSecureMngrPxy.DeleteProvider(m_diagProv);
					}

					if (m_ioDataProv != null) {
						m_pSecureMngrPxy.DeleteProvider(m_ioDataProv);
					}
					if (m_inspectraDataProvider != null) {
						m_pSecureMngrPxy.DeleteProvider(m_inspectraDataProvider);
					}
					if (m_inspectraCalculationInformationProvider != null) {
						this.DeleteInspectraCalculationInformationProvider();
					}
					if (m_PQUInformationProvider != null) {
						this.DeletePQUInformationProvider();
					}
					if (m_OpcDiagnoseProvider != null) {
						this.DeleteOPCDiagnoseProvider();
					}
					if (this.m_PdaDatFileProvider != null) {
						// This call also sets m_PdaDatFileProvider to null.
						DeleteProvider(typeof(IPdaDatFileReader));
					}
					if (m_OpcUAProvider != null) {
						// This call disposes m_OpcUAProvider and sets it to null, so the check
						// further down then finds nothing left to dispose.
						DeleteProvider(typeof(IOpcUADiagnoseProvider));
					}


				} catch (Exception) { }
			}
			// These resets run whether or not the cleanup above succeeded or was skipped.
			m_diagProv = null;
			m_ioDataProv = null;
			m_inspectraDataProvider = null;
			m_inspectraCalculationInformationProvider = null;
			m_PQUInformationProvider = null;
			// If DeleteOPCDiagnoseProvider ran above, it already disposed the wrapper and cleared
			// the field. This null check then skips a second Dispose.
			if (m_OpcDiagnoseProvider != null) {
				m_OpcDiagnoseProvider.Dispose();
			}

			m_OpcDiagnoseProvider = null;
			m_PdaDatFileProvider = null;

			if (m_OpcUAProvider != null) {
				m_OpcUAProvider.Dispose();
			}
			m_OpcUAProvider = null;

			// With m_me null, every forwarding method returns its default until
			// ChangeMe(IIoManager) supplies a new manager.
			m_me = null;
			m_config = null;
		}
		#endregion

		/// <summary>
		/// Logs the failure at debug level and forces Disconnect(true) on the secure manager proxy.
		/// The calling method then falls through to its default return value.
		/// </summary>
		protected void OnOperationException(Belikov.GenuineChannels.OperationException e) {
			qualelia.Logging.qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);
			m_pSecureMngrPxy.Disconnect(true);

		}

		/// <summary>
		/// Handles remoting transport failures the same way as OperationException: it logs, then
		/// disconnects.
		/// </summary>
		protected void OnRemotingException(System.Runtime.Remoting.RemotingException e) {
			qualelia.Logging.qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);

			m_pSecureMngrPxy.Disconnect(true);
		}





		#region IIoManager Members

		/// <summary>
		/// Caches the remote manager's IoConfiguration so the IoConfiguration property can answer
		/// without a remote call. m_config is cleared first, so a null m_me or a failed read leaves
		/// null rather than the previous manager's configuration.
		/// </summary>
		public void FillWithDataFromMe() {
			try {
				m_config = null;
				if (m_me != null)
					m_config = m_me.IoConfiguration;
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
		}

		/// <summary>
		/// Replaces the cached configuration with one supplied locally and leaves m_me alone. A
		/// later FillWithDataFromMe or ChangeMe overwrites it.
		/// </summary>
		public void FillWithDataFromConfig(IoConfiguration.CIoConfig ioconfig) {
			m_config = ioconfig;
		}

		/// <summary>
		/// Registers the handler directly on the remote manager, unlike Advise, which only hooks
		/// the local event. It does nothing when m_me is null, and remote exceptions are not caught
		/// here.
		/// </summary>
		internal void AdviseManager(IIoManagerEventHandler evtHandler, IoManagerEventFlag evtFlags) {
			if (m_me != null)
				m_me.Advise(evtHandler, evtFlags);
		}

		internal void UnadviseManager(IIoManagerEventHandler evtHandler, IoManagerEventFlag evtFlags) {
			if (m_me != null)
				m_me.Unadvise(evtHandler, evtFlags);

		}

		/// <summary>
		/// Only the IoConfigChanged flag is acted on; other bits in evtFlags are ignored. The
		/// handler subscribes to the secure manager proxy's event, which ChangeMe never replaces.
		/// </summary>
		public void Advise(IIoManagerEventHandler evtHandler, IoManagerEventFlag evtFlags) {
			if ((evtFlags & IoManagerEventFlag.IoConfigChanged) == IoManagerEventFlag.IoConfigChanged) {
				m_pSecureMngrPxy.IoConfigChanged += new IoConfigChangedHandler(evtHandler.OnIoConfigChanged);
			}
		}

		/// <summary>
		/// Removes a delegate equal to the one Advise added. Delegate equality compares target and
		/// method, so the same handler object must be passed in.
		/// </summary>
		public void Unadvise(IIoManagerEventHandler evtHandler, IoManagerEventFlag evtFlags) {
			if ((evtFlags & IoManagerEventFlag.IoConfigChanged) == IoManagerEventFlag.IoConfigChanged) {
				m_pSecureMngrPxy.IoConfigChanged -= new IoConfigChangedHandler(evtHandler.OnIoConfigChanged);
			}
		}

		//secured ones    
		public IAcqIoConfig AutoDetectIOConfiguration() {
			// No security session is opened here, unlike GetAcqIoConfig. Returns null when m_me is
			// null or the call failed.
			try {
				if (m_me != null) {
					return m_me.AutoDetectIOConfiguration();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return null;
		}

		/// <summary>
		/// cfg goes to the remote manager by reference. When m_me is null, cfg is left untouched.
		/// </summary>
		public void AutoDetectOnInterface(ref IAcqIoConfig cfg, int interfn) {
			try {
				if (m_me != null) {
					m_me.AutoDetectOnInterface(ref cfg, interfn); //me is now the real IIOManager!

				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
		}

		public IAcqIoConfig GetAcqIoConfig() {
			try {
				// The session uses the secure manager's service specification and a 60-second
				// timeout. The using block scopes that security context to the remote call made
				// inside it.
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, TimeSpan.FromSeconds(60));

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {

					if (m_me != null) {
						return m_me.GetAcqIoConfig();
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return null;
		}

		/// <summary>
		/// Returns false both when m_me is null and when the call failed. The caller cannot tell
		/// these apart from a configuration the manager rejected.
		/// </summary>
		public bool ValidateIOConfiguration(ref IAcqIoConfig cfg, bool checkout, IValidateCallback cb) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, IoMngrChangeTimeout);

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					bool ret = false;
					if (m_me != null) {
						ret = m_me.ValidateIOConfiguration(ref cfg, checkout, cb);

					}
					return ret;
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return false;
		}

		/// <summary>
		/// Unlike ValidateIOConfiguration, this method also catches every other exception. It logs
		/// it and returns false.
		/// </summary>
		public bool SetNewIOConfiguration(ref IAcqIoConfig cfg, IValidateCallback cb) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, IoMngrChangeTimeout);

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					bool ret = false;
					if (m_me != null) {
						ret = m_me.SetNewIOConfiguration(ref cfg, cb);
					}
					return ret;
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.Log(e);
			}
			return false;

		}

		/// <summary>
		/// Returns the value cached by FillWithDataFromMe or FillWithDataFromConfig; no remote call
		/// is made.
		/// </summary>
		public IoConfiguration.CIoConfig IoConfiguration {
			get {
				return m_config;
			}
		}

		// io data provider
		public IIoDataProvider CreateIoDataProvider(TimeSpan timeout) {
			// Only one wrapper exists at a time, so the timeout of the first successful call
			// sticks. For example, Create(10 s) followed by Create(30 s) returns the wrapper built
			// with 10 seconds.
			if (m_ioDataProv == null) {
				try {
					if (m_me != null) {
						// The wrapper is registered with the secure manager proxy only after its
						// constructor succeeds. If the constructor throws, m_ioDataProv stays null
						// and the next call tries again.
						m_ioDataProv = new IoDataProviderProxy(m_pSecureMngrPxy, m_me, timeout);
						m_pSecureMngrPxy.AdviseProvider(m_ioDataProv);
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);
				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				}
			}
			return m_ioDataProv;
		}

		/// <summary>
		/// The wrapper is unregistered locally before the remote manager is asked to delete its
		/// provider. The field is cleared in every case, so the next Create builds a fresh wrapper.
		/// </summary>
		public void DeleteIoDataProvider() {
			try {

				if (m_me != null && m_ioDataProv != null) {
					m_pSecureMngrPxy.DeleteProvider(m_ioDataProv);
					m_me.DeleteIoDataProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {

				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {

				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.DebugFormat("Error deleting Io data provider : {0} at\r\n {1}", e.Message, e.StackTrace);
				if (e.InnerException != null) {
					Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
			m_ioDataProv = null;
		}


		public IInspectraDataProvider CreateInspectraDataProvider() {
            qualelia.Logging.qualeliaLogger.DebugFormat("IUn iomanagerProxy: creating new inspectra data provider (wrapper)");
            // A wrapper is built only when the secure manager proxy reports the Inspectra licence.
            // Otherwise the existing value, usually null, is returned. The wrapper is not passed
            // to AdviseProvider here.
            if (m_inspectraDataProvider == null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bInspectraLicencePresent) {
				try {
					if (m_me != null) {
                        try
                        {
                            m_inspectraDataProvider = new InspectraDataProviderProxy(m_pSecureMngrPxy, m_me);
                        }
                        catch (Exception e)
                        {
                            // Logs the stack trace and rethrows. OperationException and
                            // RemotingException then reach the outer handlers, while other
                            // exception types propagate to the caller.
                            qualelia.Logging.qualeliaLogger.DebugFormat("Stacktrace:" +e.StackTrace);
                            throw e;
                        }
                        qualelia.Logging.qualeliaLogger.DebugFormat("In iomanagerProxy: created new inspectra data provider (wrapper): it is really created");
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);
				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				}
			}
			return m_inspectraDataProvider;
		}

		public void DeleteInspectraDataProvider() {
			try {
				// The licence flag is required here too. If it is off, the remote delete is
				// skipped but the field is still cleared below.
				if (m_me != null && m_inspectraDataProvider != null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bInspectraLicencePresent) {
					m_pSecureMngrPxy.DeleteProvider(m_inspectraDataProvider);
					m_me.DeleteInspectraDataProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {

				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {

				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.DebugFormat("Error deleting Io data provider : {0} at\r\n {1}", e.Message, e.StackTrace);
				if (e.InnerException != null) {
					Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
			m_inspectraDataProvider = null;
		}

		public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() {
            qualelia.Logging.qualeliaLogger.DebugFormat("IUn iomanagerProxy: creating new inspectra calc information provider (wrapper)");
            // Built only under the Inspectra licence, and not registered with the secure manager
            // proxy.
            if (m_inspectraCalculationInformationProvider == null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bInspectraLicencePresent) {
				try {
					if (m_me != null) {
						m_inspectraCalculationInformationProvider = new InspectraCalculationInformationProviderProxy(m_pSecureMngrPxy, m_me);
                        qualelia.Logging.qualeliaLogger.DebugFormat("In iomanagerProxy: created new inspectra calc information provider (wrapper): is really created");
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);
				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				}
			}
			return m_inspectraCalculationInformationProvider;
		}

		public void DeleteInspectraCalculationInformationProvider() {
			try {
				// Only the remote manager is asked to delete; no DeleteProvider call goes to the
				// secure manager proxy.
				if (m_me != null && m_inspectraCalculationInformationProvider != null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bInspectraLicencePresent) {
					m_me.DeleteInspectraCalculationInformationProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {

				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {

				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.DebugFormat("Error deleting inspectra calculation information provider : {0} at\r\n {1}", e.Message, e.StackTrace);
				if (e.InnerException != null) {
					Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
			m_inspectraCalculationInformationProvider = null;
		}


		public IPQUInformationProvider CreatePQUInformationProvider() {
            qualelia.Logging.qualeliaLogger.DebugFormat("In iomanagerProxy: creating new pqu info provider (wrapper)");
            // Built only when the PQU licence flag is set, and otherwise mirrors the Inspectra
            // calculation provider.
            if (m_PQUInformationProvider == null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bPQULicencePresent) {
				try {
					if (m_me != null) {
						m_PQUInformationProvider = new PQUInformationProviderProxy(m_pSecureMngrPxy, m_me);
                        qualelia.Logging.qualeliaLogger.DebugFormat("In iomanagerProxy: created new pqu info provider (wrapper): is really created");
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);
				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				}
			}
			return m_PQUInformationProvider;
		}

		public void DeletePQUInformationProvider() {
			try {
				// As with creation, the remote delete needs the PQU licence flag, but the field is
				// cleared regardless.
				if (m_me != null && m_PQUInformationProvider != null && m_pSecureMngrPxy != null && m_pSecureMngrPxy.m_bPQULicencePresent) {
					m_me.DeletePQUInformationProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {

				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {

				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.DebugFormat("Error deleting pqu info provider : {0} at\r\n {1}", e.Message, e.StackTrace);
				if (e.InnerException != null) {
					Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
			m_PQUInformationProvider = null;
		}


		// diagnose provider
		public IDiagnoseProvider CreateDiagnoseProvider() {
			if (m_diagProv == null) {
				try {
					if (m_me != null) {
						// The wrapper is kept only if its inner m_diagProv is non-null after
						// construction. Otherwise it is discarded and null is returned, so a later
						// call tries again.
						m_diagProv = new DiagnoseProviderProxy(m_pSecureMngrPxy, m_me);
						// check validitiy
						if (m_diagProv.m_diagProv != null) {
							m_pSecureMngrPxy.AdviseProvider(m_diagProv);
						} else {
							m_diagProv = null;
						}
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);
				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				}
			}
			return m_diagProv;
		}

		/// <summary>
		/// The local unregister and the remote delete both need only a non-null m_me, and
		/// m_diagProv is cleared whatever happens.
		/// </summary>
		public void DeleteDiagnoseProvider() {
			try {
				if (m_me != null) {
					m_pSecureMngrPxy.DeleteProvider(m_diagProv);
					m_me.DeleteDiagnoseProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			} catch (Exception e) {
				Logging.qualeliaLogger.DebugFormat("Error deleting diagnose provider : {0} at\r\n {1}", e.Message, e.StackTrace);
				if (e.InnerException != null) {
					Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
			m_diagProv = null;
		}

		public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() {
			// This path has no exception handling, so failures in the wrapper constructor
			// propagate to the caller.
			if (m_OpcDiagnoseProvider == null) {
				if (m_me != null) {
					m_OpcDiagnoseProvider = new OPCDiagnoseProviderProxy(m_pSecureMngrPxy, m_me);
				}
			}
			return m_OpcDiagnoseProvider;
		}



		/// <summary>
		/// The wrapper is disposed and cleared even when the remote delete failed or m_me was null.
		/// </summary>
		public void DeleteOPCDiagnoseProvider() {
			try {
				if ((m_me != null) && (m_OpcDiagnoseProvider != null)) {
					m_me.DeleteOPCDiagnoseProvider();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);

			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);

			}
			if (m_OpcDiagnoseProvider != null) {
				m_OpcDiagnoseProvider.Dispose();
			}
			m_OpcDiagnoseProvider = null;
		}


		// plugin provider
		public object CreateProvider(Type type) {
			// Dispatches on the exact requested Type. The PDA and OPC UA wrappers need m_me to
			// implement IIoManager2 and return null otherwise. Diagnose and OPC diagnose requests
			// go to their dedicated methods, so both entry points share the same cached instances.
			// Any other type yields null.
			if (type == typeof(IPdaDatFileReader)) {
				if (m_PdaDatFileProvider == null) {
					IIoManager2 manager = m_me as IIoManager2;
					if (manager == null)
						return null;

					m_PdaDatFileProvider = new PdaDatFileProviderProxy(m_pSecureMngrPxy, manager);
				}

				return m_PdaDatFileProvider;
			} else if (type == typeof(IDiagnoseProvider)) {
				return CreateDiagnoseProvider();

			} else if (type == typeof(IOPCDiagnoseProvider)) {
				return CreateOPCDiagnoseProvider();

			} else if (type == typeof(IOpcUADiagnoseProvider)) {
				// Same lazy pattern as the PDA reader: once built, the wrapper is reused until
				// DeleteProvider or ChangeMe clears it.
				if (m_OpcUAProvider == null) {
					IIoManager2 manager = m_me as IIoManager2;
					if (manager == null)
						return null;

					m_OpcUAProvider = new OpcUADiagnoseProviderProxy(m_pSecureMngrPxy, manager);
				}

				return m_OpcUAProvider;
			}

			return null;
		}

		public void DeleteProvider(Type type) {
			// Mirrors CreateProvider, and unknown types are ignored. For PDA and OPC UA, the same
			// Type object is passed to the remote manager's DeleteProvider, but only if a wrapper
			// exists locally.
			if (type == typeof(IPdaDatFileReader)) {
				try {
					IIoManager2 pda = m_me as IIoManager2;
					if ((pda != null) && (m_PdaDatFileProvider != null)) {
						pda.DeleteProvider(type);
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);

				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				} catch (Exception e) {
					Logging.qualeliaLogger.DebugFormat("Error deleting dat file reader provider : {0} at\r\n {1}", e.Message, e.StackTrace);
					if (e.InnerException != null) {
						Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
					}
				}
				// Cleared even when the remote delete failed.
				m_PdaDatFileProvider = null;
			} else if (type == typeof(IDiagnoseProvider)) {
				DeleteDiagnoseProvider();

			} else if (type == typeof(IOPCDiagnoseProvider)) {
				DeleteOPCDiagnoseProvider();

			} else if (type == typeof(IOpcUADiagnoseProvider)) {
				try {
					IIoManager2 pda = m_me as IIoManager2;
					if ((pda != null) && (m_OpcUAProvider != null)) {
						pda.DeleteProvider(type);
					}
				} catch (Belikov.GenuineChannels.OperationException exception) {
					this.OnOperationException(exception);

				} catch (System.Runtime.Remoting.RemotingException exception) {
					this.OnRemotingException(exception);
				} catch (Exception e) {
					Logging.qualeliaLogger.DebugFormat("Error deleting OPC UA diagnose provider : {0} at\r\n {1}", e.Message, e.StackTrace);
					if (e.InnerException != null) {
						Logging.qualeliaLogger.DebugFormat("InnerException : {0} at\r\n {1}", e.InnerException.Message, e.InnerException.StackTrace);
					}
				}
				// The OPC UA wrapper is disposed and dropped after the remote delete attempt,
				// whatever its outcome.
				if (m_OpcUAProvider != null) {
					m_OpcUAProvider.Dispose();
				}
				m_OpcUAProvider = null;
			}
		}
		#endregion

		#region IIoManagerCompressedXml members

		/// <summary>
		/// The compressed calls need m_me to also implement IIoManagerCompressedXml. The cast is
		/// local, so a manager without it yields null and no remote call is made.
		/// </summary>
		public CompressedXml GetIoConfigXmlCompressed() {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, TimeSpan.FromSeconds(60));

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
					if (manger != null) {
						CompressedXml ret = manger.GetIoConfigXmlCompressed();
						return ret;
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return null;
		}

		/// <summary>
		/// Uses the 15-minute change timeout, and returns false if the interface is missing or the
		/// call fails.
		/// </summary>
		public bool SetNewIOConfigurationCompressed(ref CompressedXml cfg, IValidateCallback cb) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, IoMngrChangeTimeout);

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
					if (manger != null) {
						return manger.SetNewIOConfigurationCompressed(ref cfg, cb);
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return false;
		}

		/// <summary>
		/// Uses the same 15-minute timeout as the uncompressed validation.
		/// </summary>
		public bool ValidateIOConfigurationCompressed(ref CompressedXml cfg, bool checkout, IValidateCallback cb) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, IoMngrChangeTimeout);

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
					if (manger != null) {
						return manger.ValidateIOConfigurationCompressed(ref cfg, checkout, cb);
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return false;
		}

		/// <summary>
		/// Autodetection gets a 120-second session, twice the read timeout.
		/// </summary>
		public CompressedXml AutoDetectIOConfigurationXmlCompressed(bool prompt) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120));

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
					if (manger != null) {
						return manger.AutoDetectIOConfigurationXmlCompressed(prompt);
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			return null;
		}

		/// <summary>
		/// cfg is left unchanged when m_me lacks the compressed interface.
		/// </summary>
		public void AutoDetectOnInterfaceCompressed(ref CompressedXml cfg, int nInterface) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120));

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
					if (manger != null) {
						manger.AutoDetectOnInterfaceCompressed(ref cfg, nInterface);
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
		}

		#endregion


		#region IIoManagerCompressedXml members

		/// <summary>
		/// Before the fallback below runs, any remote failure has already triggered a disconnect.
		/// Success with an empty user is still reported.
		/// </summary>
		public bool StartEditing(out String user) {
			try {
				IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
				if (manger != null) {
					return manger.StartEditing(out user);
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
			user = "";
			return true; // if m_me is unavailable, we are registering locally
		}

		/// <summary>
		/// Does nothing when m_me lacks the compressed interface.
		/// </summary>
		public void StopEditing() {
			try {
				IIoManagerCompressedXml manger = m_me as IIoManagerCompressedXml;
				if (manger != null) {
					manger.StopEditing();
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
		}
		#endregion


		#region IIoManagerCompressedXml2 members

		/// <summary>
		/// Overload that passes an object instead of an interface number. It needs m_me to
		/// implement IIoManagerCompressedXml2 and otherwise does nothing.
		/// </summary>
		public void AutoDetectOnInterfaceCompressed(ref CompressedXml cfg, object tempObject) {
			try {
				SecuritySessionParameters ssp =
					new SecuritySessionParameters(m_pSecureMngrPxy.m_pServiceSpecification, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120));

				using (SecurityContextKeeper currentSecurityContext = new SecurityContextKeeper(ssp)) {
					IIoManagerCompressedXml2 manger = m_me as IIoManagerCompressedXml2;
					if (manger != null) {
						manger.AutoDetectOnInterfaceCompressed(ref cfg, tempObject);
					}
				}
			} catch (Belikov.GenuineChannels.OperationException exception) {
				this.OnOperationException(exception);
			} catch (System.Runtime.Remoting.RemotingException exception) {
				this.OnRemotingException(exception);
			}
		}

		#endregion

		/// <summary>
		/// These properties expose the cached wrappers directly; each is null until created and
		/// after deletion.
		/// </summary>
		public DiagnoseProviderProxy DiagnoseProvider {
			get {
				return m_diagProv;
			}
		}

		public IoDataProviderProxy IoDataProvider {
			get {
				return m_ioDataProv;
			}
		}

		public InspectraDataProviderProxy InspectraDataProvider {
			get {
				return m_inspectraDataProvider;
			}
		}

		/// <summary>
		/// Each field holds at most one wrapper per provider kind. The Create methods fill them
		/// lazily, and the Delete methods and ChangeMe(bool) clear them.
		/// </summary>
		protected DiagnoseProviderProxy m_diagProv;
		protected IoDataProviderProxy m_ioDataProv;
		protected InspectraDataProviderProxy m_inspectraDataProvider;
		protected InspectraCalculationInformationProviderProxy m_inspectraCalculationInformationProvider;
		protected PQUInformationProviderProxy m_PQUInformationProvider;
		protected OPCDiagnoseProviderProxy m_OpcDiagnoseProvider;
		protected PdaDatFileProviderProxy m_PdaDatFileProvider;
		protected OpcUADiagnoseProviderProxy m_OpcUAProvider;

		/// <summary>
		/// Set by FillWithDataFromMe or FillWithDataFromConfig and cleared by ChangeMe(bool).
		/// </summary>
		protected IoConfiguration.CIoConfig m_config;
	}
}
