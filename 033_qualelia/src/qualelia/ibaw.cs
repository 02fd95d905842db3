/*
 * Wraps remoting providers for OPC UA diagnostics and PQU/Wago information. Each wrapper catches
 * GenuineChannels OperationException and RemotingException, logs them and drops its inner
 * reference, so later calls return null. The diagnose wrapper opens browsers inside a security
 * context built from the owner's credentials and tracks the browser wrappers it returns. Dispose
 * disconnects them, and each browser wrapper removes itself from that list on Disconnect. Browser
 * wrappers sponsor their own remoting lease while their inner browser is set. The PQU wrapper also
 * tells the owner to disconnect when a call fails.
 */
using System;
using System.Collections.Generic;

using Belikov.GenuineChannels.Security;

namespace qualelia
{
  using System.Runtime.Remoting;
  using System.Runtime.Remoting.Lifetime;
  using System.Security.Principal;
  using qualelia.Logging;

  class qualeliaOpcUADiagnoseProviderWrapper : IOpcUADiagnoseProvider, IDisposable
  {
    /// <summary>
    /// Supplies _gntCredentials for the security session used in Connect.
    /// </summary>
    internal qualeliaOpcUAListenerHost _ownerWindow;
    /// <summary>
    /// Holds the browser wrappers handed out by Connect; entries leave through DisconnectChild.
    /// </summary>
    protected List<IOpcUABrowser> _opcUABrowsers;
    public IOpcUADiagnoseProvider opcUADiagnoseProvider;

    /// <summary>
    /// The list is created before the remote call, so Dispose works even if CreateProvider throws;
    /// the as-cast leaves the provider null when the result does not implement the interface.
    /// </summary>
    public qualeliaOpcUADiagnoseProviderWrapper(qualeliaOpcUAListenerHost ownerWindow, IIoManager2 ioManager)
    {
      try
      {
        _opcUABrowsers = new List<IOpcUABrowser>();
        _ownerWindow = ownerWindow;
        
        IOpcUADiagnoseProvider iProvider;
        iProvider = ioManager.CreateProvider(typeof(IOpcUADiagnoseProvider)) as IOpcUADiagnoseProvider;
        this.opcUADiagnoseProvider = iProvider;
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
    }

    /// <summary>
    /// After either failure handler runs, Connect returns null until a new wrapper is created.
    /// </summary>
    protected void OnOperationException(Belikov.GenuineChannels.OperationException ex)
    {
      qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
      this.opcUADiagnoseProvider = null;
    }

    protected void OnRemotingException(RemotingException ex)
    {
      qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
      this.opcUADiagnoseProvider = null;
    }

    /// <summary>
    /// Returns null when there is no provider or the remote call fails; on success the caller gets
    /// the tracking wrapper, not the raw browser.
    /// </summary>
    public IOpcUABrowser Connect(object diagnosticNode)
    {
      if (this.opcUADiagnoseProvider != null)
      {
        try
        {
          // The session uses no extra attributes and the five-minute securityCatcherTimeout.
          var parameters = new SecuritySessionParameters(_ownerWindow._gntCredentials,
                                                         SecuritySessionAttributes.None,
                                                         securityCatcherTimeout);
          // The security context covers only the remote Connect call and wrapper creation and ends
          // when the using block exits.
          using (var skeeper = new SecurityContextKeeper(parameters))
          {
            IOpcUABrowser browser = this.opcUADiagnoseProvider.Connect(diagnosticNode);
            qualeliaOpcUABrowserWrapper wrapper = new qualeliaOpcUABrowserWrapper(this, browser);
            _opcUABrowsers.Add(wrapper);
            return wrapper;
          }
        }
        catch (Belikov.GenuineChannels.OperationException ex)
        {
          OnOperationException(ex);
        }
        catch (RemotingException ex)
        {
          OnRemotingException(ex);
        }
      }
      return null;
    }

    public void Dispose()
    {
      // Iterates backwards because each Disconnect calls DisconnectChild, which removes that item;
      // with three wrappers, index 2 goes first, then 1, then 0, so no index shifts.
      for (int i = _opcUABrowsers.Count - 1; i >= 0; i--)
      {
        _opcUABrowsers[i].Disconnect();
      }
      _opcUABrowsers.Clear();
      this.opcUADiagnoseProvider = null;
    }

    /// <summary>
    /// Called by a browser wrapper from its Disconnect; removing an absent item leaves the list as
    /// it is.
    /// </summary>
    public void DisconnectChild(qualeliaOpcUABrowserWrapper impl)
    {
      _opcUABrowsers.Remove(impl);
    }

    protected static readonly TimeSpan securityCatcherTimeout = TimeSpan.FromMinutes(5);
  }

  class qualeliaOpcUABrowserWrapper : MarshalByRefObject, ISponsor, IOpcUABrowser
  {
    protected qualeliaOpcUADiagnoseProviderWrapper _parent;
    protected IOpcUABrowser _opcUABrowser;

    public qualeliaOpcUABrowserWrapper(qualeliaOpcUADiagnoseProviderWrapper parent, IOpcUABrowser browser)
    {
      _parent = parent;
      this._opcUABrowser = browser;
    }

    /// <summary>
    /// Lease settings are applied only while the lease is in its initial state: 60 seconds
    /// initially, 60 seconds on each call and a 10-second sponsorship timeout, with this wrapper as
    /// sponsor. Renewal then keeps the object alive only while the inner browser is set.
    /// </summary>
    public override object InitializeLifetimeService()
    {
      // We get a lease for this object.
      ILease lease = (ILease)base.InitializeLifetimeService();

      // Apply some initial lease time
      if (lease.CurrentState == LeaseState.Initial)
      {
        lease.InitialLeaseTime = TimeSpan.FromSeconds(60);
        lease.RenewOnCallTime = TimeSpan.FromSeconds(60);
        lease.SponsorshipTimeout = TimeSpan.FromSeconds(10);

        // Register ourselves as sponsor
        lease.Register(this);
      }
      return lease;
    }
    /// <summary>
    /// The sponsorship timeout is set to 10 seconds,
    /// so this method should be called before 10 seconds after the proxy
    /// requests a lease extention from us.
    /// </summary>
    public TimeSpan Renewal(ILease lease)
    {
      // If we still want to support the object, we return the initial lease time
      // to increase the lease time.
      if (this._opcUABrowser != null)
        return lease.InitialLeaseTime;
      else
        return TimeSpan.FromTicks(0);
    }

    /// <summary>
    /// Dropping the inner browser makes every forwarding method return null and makes Renewal stop
    /// extending the lease.
    /// </summary>
    protected void OnOperationException(Belikov.GenuineChannels.OperationException ex)
    {
      qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
      this._opcUABrowser = null;
    }

    protected void OnRemotingException(RemotingException ex)
    {
      qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
      this._opcUABrowser = null;
    }

    /// <summary>
    /// Remote failures while disconnecting are swallowed so the cleanup steps after them still run.
    /// </summary>
    public void Disconnect()
    {
      try
      {
        if (this._opcUABrowser != null)
          this._opcUABrowser.Disconnect();
      }
      catch (Belikov.GenuineChannels.OperationException)
      {
      }
      catch (System.Runtime.Remoting.RemotingException)
      {
      }
      this._opcUABrowser = null;
      
      // The wrapper is unregistered as sponsor before it leaves the parent's list.
      ILease lease = InitializeLifetimeService() as ILease;
      if (lease != null)
      {
        lease.Unregister(this);
      }
      _parent.DisconnectChild(this);
    }

    /// <summary>
    /// A null result means either no browser, a failed call that dropped it, or a null value from
    /// the remote side.
    /// </summary>
    public object ReadNode(string nodeName)
    {
      try
      {
        if (this._opcUABrowser != null)
        {
          return this._opcUABrowser.ReadNode(nodeName);
        }
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }

    /// <summary>
    /// Follows the same forward, catch, drop and null-return rule as ReadNode.
    /// </summary>
    public object[] BrowseNode(string nodeName)
    {
      try
      {
        if (this._opcUABrowser != null)
        {
          return this._opcUABrowser.BrowseNode(nodeName);
        }
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }

    /// <summary>
    /// Follows the same forward, catch, drop and null-return rule as ReadNode.
    /// </summary>
    public string GetParentNodeId(string nodeId)
    {
      try
      {
        if (this._opcUABrowser != null)
        {
          return this._opcUABrowser.GetParentNodeId(nodeId);
        }
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }
  }

  public class qualeliaPQUInformationProviderWrapper : IPQUInformationProvider
  {
    protected qualeliaOpcUAListenerHost _ownerWindow;
    public IPQUInformationProvider ownPQUInformationProvider;

    public qualeliaPQUInformationProviderWrapper(qualeliaOpcUAListenerHost ownerWindow, IIoManager ioManager)
    {
      _ownerWindow = ownerWindow;
      // No exceptions are caught here, so a failure from CreatePQUInformationProvider reaches the
      // caller.
      this.ownPQUInformationProvider = ioManager.CreatePQUInformationProvider();
    }

    /// <summary>
    /// Unlike the diagnose wrappers, a failure here also asks the owner to disconnect before the
    /// provider is dropped.
    /// </summary>
    protected void OnOperationException(Belikov.GenuineChannels.OperationException ex)
    {
      qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
      _ownerWindow.Disconnect(true);
      this.ownPQUInformationProvider = null;
    }

    protected void OnRemotingException(RemotingException ex)
    {
      qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
      _ownerWindow.Disconnect(true);
      this.ownPQUInformationProvider = null;
    }

    /// <summary>
    /// With no provider, the call is logged and returns null; failures run the handlers above, and
    /// null is returned as well.
    /// </summary>
    public object GetPQUInformation(int nr)
    {
      try
      {
        if (this.ownPQUInformationProvider != null)
        {
          return this.ownPQUInformationProvider.GetPQUInformation(nr);
        }
        else
          qualeliaLogger.DebugFormat("in pqu/wago info wrapper: provider is null when getting pqu info");
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }

    /// <summary>
    /// Follows the same forward, catch and null-return rule as GetPQUInformation.
    /// </summary>
    public object GetAllPQUGrids()
    {
      try
      {
        if (this.ownPQUInformationProvider != null)
        {
          return this.ownPQUInformationProvider.GetAllPQUGrids();
        }
        else
          qualeliaLogger.DebugFormat("in pqu/wago info wrapper: provider is null when getting all pqu grids");
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }

    /// <summary>
    /// Follows the same forward, catch and null-return rule as GetPQUInformation.
    /// </summary>
    public object GetWagoInformation(int nr)
    {
      try
      {
        if (this.ownPQUInformationProvider != null)
        {
          return this.ownPQUInformationProvider.GetWagoInformation(nr);
        }
        else
          qualeliaLogger.DebugFormat("in pqu/wago info wrapper: provider is null when getting wago info");
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }

    /// <summary>
    /// Follows the same forward, catch and null-return rule as GetPQUInformation.
    /// </summary>
    public object GetAllWagoGrids()
    {
      try
      {
        if (this.ownPQUInformationProvider != null)
        {
          return this.ownPQUInformationProvider.GetAllWagoGrids();
        }
        else
          qualeliaLogger.DebugFormat("in pqu/wago info wrapper: provider is null when getting all wago grids");
      }
      catch (Belikov.GenuineChannels.OperationException ex)
      {
        this.OnOperationException(ex);
      }
      catch (RemotingException ex)
      {
        this.OnRemotingException(ex);
      }
      return null;
    }
  }
}
