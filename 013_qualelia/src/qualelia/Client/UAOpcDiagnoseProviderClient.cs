using System;
using System.Runtime.Remoting.Lifetime;
using qualelia.Logging;

namespace qualelia.Client
{
    /// <summary>
    /// Remotable wrapper around a remote browser. It sponsors its own lease, so it stays alive
    /// while a browser is held.
    /// </summary>
    class UAOpcDiagnoseProviderClient : MarshalByRefObject, ISponsor, IOpcUABrowser
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        public UAOpcDiagnoseProviderClient(UAOpcDiagnoseProvider owner, IOpcUABrowser browser)
        {
            this.owner = owner;
            this.browser = browser;
        }

        protected UAOpcDiagnoseProvider owner;

        public override object InitializeLifetimeService()
        {
            var lease = base.InitializeLifetimeService() as ILease;
            // Lease settings can only be changed in the Initial state; later calls return the
            // existing lease unchanged.
            if (lease.CurrentState == LeaseState.Initial)
            {
                // 60 s at start and again after each call. The sponsor has 10 s to answer Renewal
                // before the lease gives up on it.
                lease.InitialLeaseTime = TimeSpan.FromSeconds(60);
                lease.RenewOnCallTime = TimeSpan.FromSeconds(60);
                lease.SponsorshipTimeout = TimeSpan.FromSeconds(10);
                lease.Register(this);
            }

            return lease;
        }

        /// <summary>
        ///     Interface implementation of ISponsor.
        /// </summary>
        public TimeSpan Renewal(ILease lease)
        {
            // While a browser is held, the lease is renewed for another 60 s. Zero lets it expire
            // after a failure or Disconnect.
            if (browser != null)
                return lease.InitialLeaseTime;
            else
                return TimeSpan.FromTicks(0);
        }

        protected void HandleException(Belikov.GenuineChannels.OperationException ex)
        {
            qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
            // With the browser cleared, all later calls return null and lease renewal stops.
            browser = null;
        }

        protected void HandleException(System.Runtime.Remoting.RemotingException ex)
        {
            qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
            browser = null;
        }

        protected IOpcUABrowser browser;

        /// <summary>
        ///     Performs disconnects.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (browser != null)
                    browser.Disconnect();
            }
            catch (Belikov.GenuineChannels.OperationException)
            {
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
            }

            // Cleared even when the remote disconnect failed.
            browser = null;

            // Unregister this object from the list with registered sponsors.
            var lease = InitializeLifetimeService() as ILease;
            // The lease is past its Initial state by now, so this call only fetches it without
            // changing it.
            lease?.Unregister(this);

            // The owner's Dispose loop relies on this removal to shrink its list.
            owner.RemoveClient(this);
        }

        /// <summary>
        ///     RemotingExceptions must always be caught, otherwise they enforce an invalid client state.
        ///     OperationExceptions must be caught by the client, when it tries to perform a remoting call.
        ///     This exceptions are thrown when a send or receive operation cannot be completed. We don't
        ///     cache this kind of error. This may happen in case of low resource errors, file not found
        ///     etc.
        /// </summary>
        public object ReadNode(string nodeId)
        {
            try
            {
                if (browser != null)
                    return browser.ReadNode(nodeId);
            }
            catch (Belikov.GenuineChannels.OperationException operationException)
            {
                HandleException(operationException);
            }
            catch (System.Runtime.Remoting.RemotingException remotingException)
            {
                HandleException(remotingException);
            }

            // Null here means either no browser or a failed call; callers cannot tell which.
            return null;
        }

        /// <summary>
        ///     RemotingExceptions must always be caught, otherwise they enforce an invalid client state.
        ///     OperationExceptions must be caught by the client, when it tries to perform a remoting call.
        ///     This exceptions are thrown when a send or receive operation cannot be completed. We don't
        ///     cache this kind of error. This may happen in case of low resource errors, file not found
        ///     etc.
        /// </summary>
        public object[] BrowseNode(string nodeId)
        {
            try
            {
                if (browser != null)
                    return browser.BrowseNode(nodeId);
            }
            catch (Belikov.GenuineChannels.OperationException operationException)
            {
                HandleException(operationException);
            }
            catch (System.Runtime.Remoting.RemotingException remotingException)
            {
                HandleException(remotingException);
            }

            return null;
        }

        /// <summary>
        ///     RemotingExceptions must always be caught, otherwise they enforce an invalid client state.
        ///     OperationExceptions must be caught by the client, when it tries to perform a remoting call.
        ///     This exceptions are thrown when a send or receive operation cannot be completed. We don't
        ///     cache this kind of error. This may happen in case of low resource errors, file not found
        ///     etc.
        /// </summary>
        public string GetParentNodeId(string nodeId)
        {
            try
            {
                if (browser != null)
                    return browser.GetParentNodeId(nodeId);
            }
            catch (Belikov.GenuineChannels.OperationException operationException)
            {
                HandleException(operationException);
            }
            catch (System.Runtime.Remoting.RemotingException remotingException)
            {
                HandleException(remotingException);
            }

            return null;
        }
    }
}
