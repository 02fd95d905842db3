using System;
using System.Collections.Generic;
using Belikov.GenuineChannels.Security;
using qualelia.Logging;

namespace qualelia.Client
{
    /// <summary>
    ///     Proxy class that contains the (remotable) IOpcUADiagnoseProvider provided by an IO Manager. It keeps track
    ///     of all created OpcUABrowser objects, and disposes them on destruction.
    /// </summary>
    class UAOpcDiagnoseProvider : IOpcUADiagnoseProvider, IDisposable
    {
        internal ISecureChannelOwner parentForm;

        protected List<IOpcUABrowser> clients;

        public IOpcUADiagnoseProvider provider;

        /// <summary>
        ///     Initializes this object with the IO Manager's diagnose provider.
        /// </summary>
        /// <param name="parentForm">The client's status form</param>
        /// <param name="ioManager">The IO Manager interface</param>
        public UAOpcDiagnoseProvider(ISecureChannelOwner parentForm, qualelia.IIoManager2 ioManager)
        {
            try
            {
                clients = new List<IOpcUABrowser>();
                this.parentForm = parentForm;
                // The as-cast yields null if the remote object lacks the interface. A null
                // provider makes Connect always return null.
                provider = ioManager.CreateProvider(typeof(IOpcUADiagnoseProvider)) as IOpcUADiagnoseProvider;
            }
            catch (Belikov.GenuineChannels.OperationException operationException)
            {
                HandleException(operationException);
            }
            catch (System.Runtime.Remoting.RemotingException remotingException)
            {
                HandleException(remotingException);
            }
        }

        protected void HandleException(Belikov.GenuineChannels.OperationException ex)
        {
            qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
            // After any remoting failure the provider is dropped for good; Connect returns null
            // from then on for this instance.
            provider = null;
        }

        protected void HandleException(System.Runtime.Remoting.RemotingException ex)
        {
            qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
            provider = null;
        }

        public IOpcUABrowser Connect(object param)
        {
            if (provider != null)
            {
                try
                {
                    // Each connect runs inside a security session named by parentForm.SecureChannelName, with a
                    // 5-minute timeout.
                    var parameters = new SecuritySessionParameters(parentForm.SecureChannelName, SecuritySessionAttributes.None, SessionTimeout);

                    using (var sc = new SecurityContextKeeper(parameters))
                    {
                        var browser = provider.Connect(param);

                        // The remote browser is wrapped so later failures are caught and the
                        // wrapper can take itself out of the list.
                        var client = new UAOpcDiagnoseProviderClient(this, browser);
                        clients.Add(client);

                        return client;
                    }
                }
                catch (Belikov.GenuineChannels.OperationException ex)
                {
                    HandleException(ex);
                }
                catch (System.Runtime.Remoting.RemotingException ex)
                {
                    HandleException(ex);
                }
            }

            // else

            return null;
        }

        /// <summary>
        ///     Disposes all its additional created OpcUABrowser objects and resets all fields.
        /// </summary>
        public void Dispose()
        {
            // Runs backwards because each Disconnect calls RemoveClient, which shrinks this list
            // during the loop.
            for (var i = clients.Count - 1; i >= 0; --i)
                clients[i].Disconnect();
            clients.Clear();
            provider = null;
        }

        /// <summary>
        ///     Removes the given OpcUABrowser object from the client list. This is called from the OpcUABrowser, to inform
        ///     that it is going to be disposed.
        /// </summary>
        /// <param name="browser">The OpcUABrowser that shall be removed from the list.</param>
        public void RemoveClient(UAOpcDiagnoseProviderClient browser)
        {
            clients.Remove(browser);
        }

        /// <summary>
        /// The security session timeout used by Connect.
        /// </summary>
        protected static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(5);
    }
}
