using System;
using System.ServiceModel;
using qualelia.Logging;
namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Helpers that run a remote call and turn any failure into a log entry or a fallback value, so
    /// a call never throws to the caller.
    /// </summary>
    public static class WcfExtensions
    {
        /// <summary>
        /// Opens the client, runs the call, then always closes it in finally; the client is
        /// single-use and is closed even when the call succeeds.
        /// </summary>
        public static void ExecuteWCF<TClient>(this TClient client, Action<TClient> method)
            where TClient : ICommunicationObject
        {
            try
            {
                if (client == null || method == null) return;
                client.Open();
                method(client);
            }
            catch (Exception e)
            {
                qualeliaLogger.Log(e, "WcfExtensions ExecuteWCF<TClient>");
            }
            finally
            {
                KillConnection(client);
            }
        }

        public static TRes ExecuteWCF<TClient, TRes>(this TClient client, Func<TClient, TRes> method)
            where TClient : ICommunicationObject
        {
            // A failed call gives default(TRes) here, which is null, zero or false, so callers
            // cannot tell a failure from a real default reply.
            return ExecuteWCF<TClient, TRes>(client, method, default(TRes));
        }

        /// <summary>
        /// On null client or method, on a failed Open, or on an exception from the call,
        /// defaultValue is returned and the exception is logged.
        /// </summary>
        public static TRes ExecuteWCF<TClient, TRes>(this TClient client, Func<TClient, TRes> method, TRes defaultValue)
            where TClient : ICommunicationObject
        {
            try
            {
                if (client == null || method == null) return defaultValue;
                client.Open();
                return method(client);
            }
            catch (Exception e)
            {
                qualeliaLogger.Log(e, "WcfExtensions ExecuteWCF<TClient, TRes>");
                return defaultValue;
            }
            finally
            {
                KillConnection(client);
            }
        }

        /// <summary>
        /// Close can throw on a faulted channel; Abort then tears it down without the graceful
        /// handshake, so no connection is left open.
        /// </summary>
        static void KillConnection(ICommunicationObject client)
        {
            if (client == null) return;
            try
            {
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
        }

        /// <summary>
        /// Unlike ExecuteWCF this leaves the connection open for reuse and only resets it after a
        /// failure that faulted it; the exception is neither logged nor rethrown.
        /// </summary>
        public static void ExecuteWcfOnChannel<TIntf>(this TIntf channel, Action<TIntf> method, ICommunicationObject client)
        {
            try {
                method(channel);
            } catch (Exception) {
                ReOpenClient(client);
            }
        }

        public static TRes ExecuteWcfOnChannel<TIntf, TRes>(this TIntf channel, Func<TIntf, TRes> method, TRes defaultvalue, ICommunicationObject client)
        {
            try {
                return method(channel);
            } catch (Exception) {
                ReOpenClient(client);
                return defaultvalue;
            }
        }

        /// <summary>
        /// Only a faulted client is reset: a client still open after a failed call (e.g. a fault reply)
        /// stays usable and is kept. An aborted communication object cannot be opened again, so the Open
        /// fails (ignored) and the owner has to create a new client for the next call.
        /// </summary>
        static void ReOpenClient(ICommunicationObject client) 
        {
            if (client != null && client.State == CommunicationState.Faulted) {
                try {
                    client.Abort();
                    client.Open();
                } catch (Exception) {}
            }
        }
    }
}
