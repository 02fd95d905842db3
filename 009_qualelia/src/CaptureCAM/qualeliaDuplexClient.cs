/*
 * Implements a duplex WCF client for the service contract TChannel. CreateChannel runs only from
 * the NoConnectionOrFailure state: it builds a DuplexChannelFactory around the callback object,
 * hooks Faulted and Closed, sets ConnectionMade and starts the watchdog. Service calls go through
 * ExecuteMethod, which invokes the named contract method by reflection. A call failure, a factory
 * fault or close, or Dispose leads to InternalDisconnect, which moves the state to Disposed
 * exactly once. Nothing in this class moves it back, so an instance connects at most once.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    public abstract class qualeliaDuplexClient<TChannel> : qualeliaDuplexClient
    {
        private DuplexChannelFactory<TChannel> dcFactory;
        private TChannel channel;

        public qualeliaDuplexClient(string host, string serviceEndpointName, string watchdogMethodName)
        {
            // A null, empty or whitespace host becomes localhost.
            address = (host ?? "").Trim();
            if (string.IsNullOrEmpty(address))
            {
                address = "localhost";
            }

            endpointName = serviceEndpointName;
            watchdogRPC = watchdogMethodName;
        }

        protected bool CreateChannel(string host, object oCallback)
        {
            // Only the caller that moves the state from NoConnectionOrFailure to
            // ConnectionInProgress goes on; concurrent or repeated calls return false.
            if (Interlocked.CompareExchange(ref iConnectionState, (int)ConnectionState.ConnectionInProgress, (int)ConnectionState.NoConnectionOrFailure) != (int)ConnectionState.NoConnectionOrFailure)
            {
                return false;
            }
            try
            {
                if (oCallback == null)
                {
                    throw new Exception("NULL referenced implementation object passed");
                }

                GetDcConnectionPars(host, endpointName, out var binding, out var epAddress);

                dcFactory = new DuplexChannelFactory<TChannel>(new InstanceContext(oCallback), binding, new EndpointAddress(epAddress));
                channel = dcFactory.CreateChannel();

                // These handlers route a later fault or close of the factory into
                // InternalDisconnect.
                dcFactory.Faulted += dcFactory_Faulted;
                dcFactory.Closed += dcFactory_Closed;

                Interlocked.Exchange(ref iConnectionState, (int)ConnectionState.ConnectionMade);
                StartConnectionWatchdog();
                return true;
            }
            catch (Exception e)
            {
                Utility.Logging.HandleSilent(e, "qualeliaDuplexClient Exception connecting to <<{0}>>: {1}", host, e.Message);
                // Any failure here, a null callback included, ends in the Disposed state, so this
                // instance cannot try again.
                InternalDisconnect(true);
                return false;
            }
        }

        private void InternalDisconnect(bool bOriginatedByError)
        {
            // The exchange makes teardown run once, whichever of Dispose, the factory events or a
            // failed call comes first.
            if (Interlocked.Exchange(ref iConnectionState, (int)ConnectionState.Disposed) == (int)ConnectionState.Disposed)
            {
                return;
            }

            qualeliaLogger.LogFormat(Level.Info, "Duplex Management client disposed with id <<{0}>> for endpoint <<{1}>> at server <<{2}>>", ClientId, endpointName, address);
            try
            {
                if (dcFactory != null)
                {
                    // The handlers are detached before Close or Abort, so closing does not
                    // re-enter through dcFactory_Closed.
                    dcFactory.Faulted -= dcFactory_Faulted;
                    dcFactory.Closed -= dcFactory_Closed;

                    OnChannelFactoryClosing();
                    // A faulted factory is aborted because Close on a faulted communication object
                    // throws.
                    if (dcFactory.State == CommunicationState.Faulted)
                    {
                        dcFactory.Abort();
                    }
                    else
                    {
                        dcFactory.Close();

                    }
                    dcFactory = null;
                }
                OnChannelFactoryClosed(bOriginatedByError);
            }
            catch (Exception e)
            {
                Utility.Logging.HandleSilent(e, "qualeliaDuplexClient Error when disconnecting server {0}: {1}", address, e.Message);
                dcFactory = null;
                OnChannelFactoryDisconnectError(e);
            }

        }

        protected virtual void OnChannelFactoryClosing()
        {

        }

        protected virtual void OnChannelFactoryClosed(bool bOriginatedByError)
        {

        }

        protected virtual void OnChannelFactoryDisconnectError(Exception ex)
        {
            qualeliaLogger.Log(ex, "qualeliaDuplexClient InternalDisconnect");
        }


        private void dcFactory_Closed(object sender, EventArgs e)
        {
            qualeliaLogger.DebugFormat("Channel closed for server {0}", address);
            InternalDisconnect(true);
        }

        private void dcFactory_Faulted(object sender, EventArgs e)
        {
            qualeliaLogger.DebugFormat("Channel faulted for server {0}", address);
            InternalDisconnect(true);
        }

        public override void Dispose()
        {
            // Stops the watchdog before disconnecting; only this path passes false for
            // bOriginatedByError.
            base.Dispose();
            InternalDisconnect(false);
        }

        protected object ExecuteMethod(string method, params object[] pars)
        {
            bool isSuccess = false;
            return ExecuteMethod(method, out isSuccess, pars);
        }

        protected object ExecuteMethod(string method, out bool isSuccess, params object[] pars)
        {

            return ExecuteMethod(-1, method, out isSuccess, pars);
        }
        protected override object ExecuteMethod(int lockWaitTimeout, string method, out bool isSuccess, params object[] pars)
        {
            try
            {
                // Without a live connection nothing is called, and isSuccess is false.
                if (iConnectionState != (int)ConnectionState.ConnectionMade)
                {
                    isSuccess = false;
                    return null;
                }

                // An empty method name is a pure state check that reports success without any
                // call, so a watchdog with an empty watchdogRPC only tests the state.
                if (string.IsNullOrEmpty(method))
                {
                    isSuccess = true;
                    return null;
                }

                // Finds a public instance method of TChannel by name. An unknown name gives
                // isSuccess false without disconnecting. A name shared by overloads makes
                // GetMethod throw, which the catch handles as a failed call.
                var mInfo = typeof(TChannel).GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
                if (mInfo == null)
                {
                    isSuccess = false;
                    return null;
                }

                isSuccess = true;
                return mInfo.Invoke(channel, pars);
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by the service call itself, disconnects the
                // client and ends the watchdog cycle.
                Utility.Logging.HandleSilent(e, "qualeliaDuplexClient ExecuteMethod method = <<{0}>>", method);
                InternalDisconnect(true);
                isSuccess = false;
                return null;
            }
        }
    }
}
