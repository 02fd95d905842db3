using System;
using System.Collections;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.Logging;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace qualelia.Services
{
    /// <summary>
    /// Client-side front for the remote OPC diagnose provider. It tracks every wrapper it hands out
    /// so Dispose can disconnect them. After any communication error m_opcManager is set to null,
    /// and from then on Connect and BrowseOPCServers return null without trying again.
    /// </summary>
    class OpcIoManager : IOPCDiagnoseProvider, IDisposable
	{
		/// <summary>
		/// Keep period handed to every SecuritySessionParameters built here; it is the same for
		/// Connect and BrowseOPCServers.
		/// </summary>
		protected static readonly TimeSpan SECURITY_KEEP_PERIOD = TimeSpan.FromMinutes(5);

		internal ibaau _proxy;
		protected ArrayList _servers;
		public IOPCDiagnoseProvider m_opcManager;

		// Initialization.
        public OpcIoManager(ibaau proxy, IIoManager manager) {

			try
			{
				// The list is created before the remote call so that Dispose and
				// OnServerRemoteObjectUsageFinished still find a list when
				// CreateOPCDiagnoseProvider throws.
				_servers = new ArrayList();
				this._proxy = proxy;
				// If this throws one of the two caught exceptions, m_opcManager stays null and the
				// manager is unusable. Other exception types propagate to the caller.
				this.m_opcManager = manager.CreateOPCDiagnoseProvider();
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (System.Runtime.Remoting.RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		protected void OnGenuineException(OperationException operationException)
		{
			Logging.qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			// Dropping the provider reference is the only failure signal the public methods give;
			// callers see null results from then on.
			m_opcManager = null;
		}
		protected void OnRemotingException(RemotingException remotingException)
		{
			Logging.qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_opcManager = null;
		}

		// Connecting to the remote OPC Server.
		public IOPCServerProxy Connect(object serverRemoteObject, int timebase)
		{
			if(this.m_opcManager != null)
			{
				try
				{
					// Create SecuritySessionParameters object.
                    SecuritySessionParameters securityParameters = new SecuritySessionParameters(
					    _proxy.ClientNameForUser, // the connection we will use for our security session
					    SecuritySessionAttributes.None, // the set of attributes
					    SECURITY_KEEP_PERIOD // the keep period (5 minutes)
					);

					// Sets the security session parameters.
					using(SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securityParameters))
					{
						// The remote call has to run inside the SecurityContextKeeper scope, so
						// that it uses the security session over _proxy.ibab. The keeper is
						// disposed when the return leaves the using block.
						IOPCServerProxy server = m_opcManager.Connect(serverRemoteObject, timebase);

						// Create the OPC Item Wrapper.
						OpcServerWrapper serverWrapper = new OpcServerWrapper(this, server);

						// Keep track of the server wrapper objects.
						_servers.Add(serverWrapper);

						// The caller gets the wrapper, not the raw remote proxy. Shutdown and
						// data-change events therefore pass through the wrapper, and a failed call
						// yields a default value instead of an exception.
						return serverWrapper;
					}
				}
				catch(OperationException operationException)
				{
					OnGenuineException(operationException);
				}
                catch (RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
			}

			return null;
		}

		// Browsing the list of remote OPC Servers.
		public string[] BrowseOPCServers(string fingerPrint, UserAccount user)
		{
            if (this.m_opcManager != null)
            {
                try
                {
                    // Create SecuritySessionParameters object.
                    SecuritySessionParameters securityParameters = new SecuritySessionParameters(
                        _proxy.ClientNameForUser, // the connection we will use for our security session
                        SecuritySessionAttributes.None, // the set of attributes
                        SECURITY_KEEP_PERIOD // the keep period (5 minutes)
                    );

                    // Sets the security session parameters.
                    using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(securityParameters))
                    {
                        // Same security scope as in Connect. On a caught failure the method
                        // returns null, just as it does when there is no provider.
                        return m_opcManager.BrowseOPCServers(fingerPrint, user);
                    }
                }
                catch (OperationException operationException)
                {
                    OnGenuineException(operationException);
                }
                catch (RemotingException remotingException)
                {
                    OnRemotingException(remotingException);
                }
            }

			return null;
		}

        // Releases the remoting object.
        public void Dispose()
        {

            // If some of the OPC Server Wrappers are in use, but the client forgot to call Disconnect, we do it for him.
            for (int index = _servers.Count - 1; index >= 0; index--)
            {
                ((OpcServerWrapper)_servers[index]).Disconnect();
            }
            // Each Disconnect in the loop above calls back into OnServerRemoteObjectUsageFinished
            // and removes its own entry. That is why the loop runs from the end. Clear discards
            // anything still left.
            _servers.Clear();
            m_opcManager = null;
        }

		// Releases the remote OPC Server object.
		public void OnServerRemoteObjectUsageFinished(OpcServerWrapper serverWrapper)
		{
            // ArrayList.Remove does nothing when the wrapper is absent, so a second Disconnect of
            // the same wrapper does no harm here.
            _servers.Remove(serverWrapper);
		}
	}

    /// <summary>
    /// Stands between the caller and one remote OPC server. It sponsors its own remoting lease. It
    /// also registers itself, not the caller's handler, with the remote server, then fans events
    /// out to the local subscribers. Every call is skipped once _opcServer is null, and the method
    /// returns a default instead: null, -1, true or no action.
    /// </summary>
    class OpcServerWrapper : MarshalByRefObject, ISponsor, IOPCServerProxy, IOPCEventHandler
	{
		protected OpcIoManager	_manager;
		protected IOPCServerProxy			_opcServer; // The remote object.

		// IOPCEventHandler management.
		protected event EventHandler			_shutdown; // List of subscribed handlers.
		protected event OPCDataChangeHandler	_dataChange;

		// Initialization.
        public OpcServerWrapper(OpcIoManager manager, IOPCServerProxy opcServer)
		{
			this._manager = manager;
			this._opcServer = opcServer;
		}

		// For lifetime Management.
		public override object InitializeLifetimeService() 
		{
			// The base lease is only configurable while it is still in the Initial state. Later
			// calls get the active lease back unchanged.
			ILease lease = base.InitializeLifetimeService() as ILease;
			
			if(lease.CurrentState == LeaseState.Initial) 
			{ 
				// A 60 second lease that is renewed on each call. The sponsor has 10 seconds to
				// answer a renewal request.
				lease.InitialLeaseTime = TimeSpan.FromSeconds(60); 
				lease.RenewOnCallTime = TimeSpan.FromSeconds(60); 
				lease.SponsorshipTimeout = TimeSpan.FromSeconds(10); 

				// The wrapper sponsors itself, so the lease is renewed as long as Renewal says the
				// remote server is still held.
				lease.Register(this); 
			} 

			return lease; 
		}

		// For lifetime Management.
		public TimeSpan Renewal(ILease lease) 
		{ 
			// Call lease.Renewal only if external.
			if(_opcServer != null)
				return lease.InitialLeaseTime;
			// Once _opcServer is null, a zero renewal lets the lease run out and the wrapper be
			// disconnected from remoting.
			return TimeSpan.FromTicks(0);
		}

		protected void OnGenuineException(OperationException operationException)
		{
			Logging.qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			// After any communication failure the wrapper stops forwarding calls. It does not
			// reconnect.
			_opcServer = null;
		}
		protected void OnRemotingException(RemotingException remotingException)
		{
			Logging.qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			_opcServer = null;
		}

		// Implementation of the ItemEvent subscription.
		public void Advise(OPCEventFlag eventFlags, IOPCEventHandler eventHandler)
		{
			// Without a remote server nothing is subscribed, not even locally.
			if(_opcServer == null)
				return;

			try
			{
				// Shutdown is tested first. When both flags are passed together, only the shutdown
				// handler is added; a data-change handler needs a separate call.
				if(((eventFlags & OPCEventFlag.Event_Shutdown) == OPCEventFlag.Event_Shutdown))
				{
					// Advise reaches the remote server only for the first local subscriber of each
					// event kind. Later subscribers are only added to the local event.
					if(_shutdown == null)
					{
						// The handler is added before the remote Advise, so that an event fired
						// straight away already finds a subscriber.
						this._shutdown += new EventHandler(eventHandler.OnOPCShutdown);
						_opcServer.Advise(OPCEventFlag.Event_Shutdown, this);
					}
					else
					{
						this._shutdown += new EventHandler(eventHandler.OnOPCShutdown);
					}
				}
				else if(((eventFlags & OPCEventFlag.Event_DataChange) == OPCEventFlag.Event_DataChange))
				{
					if(_dataChange == null)
					{
						this._dataChange += new OPCDataChangeHandler(eventHandler.OnOPCDataChange);
						_opcServer.Advise(OPCEventFlag.Event_DataChange, this);
					}
					else
					{
						this._dataChange += new OPCDataChangeHandler(eventHandler.OnOPCDataChange);
					}
				}

			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		/// <summary>
		/// Unlike Advise, this runs with a null _opcServer too, so local handlers can still be
		/// removed after a communication failure.
		/// </summary>
		public void Unadvise(OPCEventFlag eventFlags, IOPCEventHandler eventHandler)
		{
			try
			{
				if(((eventFlags & OPCEventFlag.Event_Shutdown) == OPCEventFlag.Event_Shutdown))
				{
					// Removal with a new delegate works because delegates compare equal by target
					// and method. If the handler was never added, nothing changes.
					this._shutdown -= new EventHandler(eventHandler.OnOPCShutdown);
					// The remote side is unadvised only after the last local handler for that
					// event kind is gone.
					if(_shutdown == null && _opcServer != null)
						_opcServer.Unadvise(OPCEventFlag.Event_Shutdown, this);
				}
				else if(((eventFlags & OPCEventFlag.Event_DataChange) == OPCEventFlag.Event_DataChange))
				{
					this._dataChange -= new OPCDataChangeHandler(eventHandler.OnOPCDataChange);
					if(_dataChange == null && _opcServer != null)
						_opcServer.Unadvise(OPCEventFlag.Event_DataChange, this);
				}
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}
		
		/// <summary>
		/// Add a new the OPC Item given its path.
		/// </summary>
		/// <param name="itemID">Multiple paths.</param>
		/// <returns>The OPC Item Wrappers objects created according to the item paths.</returns>
		public OPCItemInfo[] AddItems(string[] itemID)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.AddItems(itemID);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
            return null;
		}

		/// <summary>
		/// Disconnects from the OPC Server.
		/// </summary>
		public void Disconnect()
		{
			// Errors from the remote Disconnect are ignored so that the local teardown below
			// always runs.
			try
			{
				if(_opcServer != null)
					_opcServer.Disconnect();
			}
			catch(OperationException) {}
            catch (RemotingException) { }

            _opcServer = null;

			// The lease is past its Initial state by now, so this call only fetches it and does
			// not register the sponsor again.
			ILease lease = InitializeLifetimeService() as ILease;
			if(lease != null)
			{
				lease.Unregister(this);
			}

			// Removes the wrapper from the manager's list. Dispose depends on this when it
			// disconnects wrappers in a loop.
			_manager.OnServerRemoteObjectUsageFinished(this);
		}

		/// <summary>
		/// Set the browser filters.
		/// </summary>
		/// <param name="browseFilter">A String, containing the text to use as the filter.</param>
		/// <param name="dataType">A VarEnum, containing the data type to use as the filter.</param>
		/// <param name="accessRights">A AccessFlags object, containing the access rights to use as the filter.</param>
		public void SetBrowseFilter(string browseFilter, VarEnum dataType, AccessFlags accessRights)
		{
			try
			{
				if(_opcServer != null)
					_opcServer.SetBrowseFilter(browseFilter, dataType, accessRights);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		/// <summary>
		/// Returns a list of OPC item ids or branch names at the current position.
		/// </summary>
		/// <param name="browseType">Indicates to return branches or leaves.  Values acceptable are OPC_BRANCH, OPC_LEAF, and OPC_FLAT.</param>
		/// <param name="elements">An ArrayList of string objects, of OPC item ids or branch names, dependant on the browseType parameter.</param>
		/// <returns>An int, containing the number of OPC item ids or branch names returned.</returns>
		public int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList elements)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.BrowseCurrentBranch(browseType, out elements);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// -1 with null lists marks "no server or call failed", as distinct from a real count
			// of zero.
			elements = null;
			return -1;
		}

		/// <summary>
		/// Returns a list of OPC item ids or branch names at the current position.
		/// </summary>
		/// <param name="browseType">Indicates to return branches or leaves.  Values acceptable are OPC_BRANCH, OPC_LEAF, and OPC_FLAT.</param>
		/// <param name="elements">An ArrayList of string objects, of OPC item ids or branch names, dependant on the browseType parameter.</param>
		/// <param name="elementNames">An ArrayList of string representing the friendly names of the OPC items or branch names, dependant on the browseType parameter.</param>
		/// <returns>An int, containing the number of OPC item ids or branch names returned.</returns>
		public int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList elements, out ArrayList elementNames)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.BrowseCurrentBranch(browseType, out elements, out elementNames);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			elements = null;
			elementNames = null;
			return -1;
		}

		/// <summary>
		/// Returns the item properties for a specified Array of OPC Item Ids.
		/// </summary>
		/// <param name="itemIDs">List of Item IDs.</param>
		/// <param name="returnAllProperties">Boolean:
		/// <br/> TRUE: Both Supported and Nonsupported properties for the specified item returned.
		/// <br/> FALSE:  Only properties which are supported by this Item returned.  Properties that are not supported for this item will return empty.  </param>
		/// <returns>OPCItemProperties[]: An array of OPCItemProperties INSTANCES of item properties, 
		/// depending upon the content of the "returnAllProperties" parameter.</returns>
		public OPCItemProperties[] GetItemProperties(string[] itemIDs, bool returnAllProperties)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.GetItemProperties(itemIDs, returnAllProperties);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return null;
		}

		/// <summary>
		/// Returns the item properties for a specified Array of OPC Item Names.
		/// </summary>
		/// <param name="names">The friendly names used instead of OPC item ids.</param>
		/// <param name="returnAllProperties">Boolean:
		/// <br/> TRUE: Both Supported and Nonsupported properties for the specified item returned.
		/// <br/> FALSE:  Only properties which are supported by this Item returned.  Properties that are not supported for this item will return empty.  </param>
		/// <returns>An array of OPCItemProperties objects, 
		/// depending upon the content of the "returnAllProperties" parameter.</returns>
		public OPCItemProperties[] GetItemPropertiesFromNames(string[] names, bool returnAllProperties)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.GetItemPropertiesFromNames(names, returnAllProperties);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return null;
		}

		/// <summary>
		/// Returns a Boolean value determining if the status of the server is flat organization.
		/// </summary>
		/// <returns>Boolean: if the server is flat organization or not.</returns>
		public bool IsFlatOrganization()
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.IsFlatOrganization();
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// On failure or without a server the method reports a flat organization.
			return true;
		}

		/// <summary>
		/// Able to browse up, down, root, or directly to a specified position.
		/// </summary>
        /// <param name="browseDirection">A browse up, down, root and a dirct position should use (OPC_BROWSE_UP, OPC_BROWSE_DOWN, OPC_BROWSE_TO).</param>
        /// <param name="browseString">String of the item space browse path to move to.</param>
        /// <returns>An int that indicates if there are more items or sub-branches to be returned from the server: (OPC_BRANCH, OPC_LEAF, or OPC_FLAT).</returns>
        public int ChangeBrowsePosition(OPCBrowseDir browseDirection, string browseString)
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.ChangeBrowsePosition(browseDirection, browseString);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// -1 marks "no server or call failed"; it is not a browse result.
			return -1;
		}

		/// <summary>
		/// Get the minimum timebase defined (in milliseconds).
		/// </summary>
		/// <returns>Timebase.</returns>
		public int GetMinimumTimebase()
		{
			try
			{
				if(_opcServer != null)
					return _opcServer.GetMinimumTimebase();
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// -1 means no timebase could be read.
			return -1;
		}

		/// <summary>
		/// Removes the OPC Items. Each element of this Array corresponds to the Client_Item attribute.
		/// </summary>
		/// <param name="items">List of OPC Items to remove.</param>
		public void RemoveItems(int[] items)
		{
			try
			{
				if(_opcServer != null)
					_opcServer.RemoveItems(items);
			}
			catch(OperationException operationException)
			{
				OnGenuineException(operationException);
			}
            catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		
		// IOPCEventHandler members.
        public void OnOPCDataChange(object sender, OPCItemData[] values) 
		{
            // Local subscribers receive this wrapper as sender instead of the remote sender.
            if (_dataChange != null)
                _dataChange(this, values);
		}
        public void OnOPCShutdown(object sender, EventArgs e) 
		{ 
            if (_shutdown != null)
                _shutdown(this, e); 
		}
	}
}
