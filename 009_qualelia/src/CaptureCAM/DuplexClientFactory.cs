/*
 * Keeps a process-wide registry of live duplex clients, keyed by a Guid handle. Each Init method
 * passes a creator lambda to InitClient. Under a single lock, InitClient picks an unused Guid,
 * builds the client with that Guid and stores it. Callers keep only the Guid, look the client up
 * with GetClient and release it with ClearClient. Dispose disposes every registered client and
 * nulls the dictionary; after that, GetClient and InitClient throw and later Dispose calls return
 * at once.
 */
using CaptureCAM.Collection.DuplexInterfaces.Management;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;
using System;
using System.Collections.Generic;

namespace qualelia.CaptureCAM
{
    public static class DuplexClientFactory
    {
        /// <summary>
        /// Null only after Dispose; the members treat that null as the disposed state, and every
        /// access happens under clientLock.
        /// </summary>
        static private Dictionary<Guid, qualeliaDuplexClient> activeClients = new Dictionary<Guid, qualeliaDuplexClient>();
        static private object clientLock = new object();

        public static qualeliaDuplexClient GetClient(Guid clientId)
        {
            lock (clientLock)
            {
                if (activeClients == null) throw new Exception("DuplexClientFactory is disposed");
                // An unknown id gives null rather than an exception; only the disposed state
                // throws.
                if (!activeClients.TryGetValue(clientId, out qualeliaDuplexClient client))
                {
                    return null;
                }

                return client;
            }
        }

        public static void Dispose()
        {
            try
            {
                lock (clientLock)
                {
                    if (activeClients == null) return;
                    // Clients are disposed while the lock is held, so no thread can add or look up
                    // a client until teardown finishes; null entries are skipped.
                    foreach (qualeliaDuplexClient client in activeClients.Values)
                    {
                        client?.Dispose();
                    }

                    activeClients.Clear();
                    activeClients = null;
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers never get an exception from
                // teardown.
                Utility.Logging.HandleSilent(e, "DuplexClientFactory Dispose");
            }
        }

        public static Guid InitCCManagementClient(string host, ICCManagementMonitor monitor)
        {
            // The creator gets the registry Guid before the client is stored, which lets it pass
            // that Guid and the client's numeric ClientId to the monitor.
            return InitClient((g) =>
                {
                    CCManagementDuplexClient client = new CCManagementDuplexClient(host, monitor)
                    {
                        ClientId = CCManagementDuplexClientFactory.GenerateCallbackId()
                    };

                    if (monitor != null)
                    {
                        monitor.ClientId = g;
                        monitor.ClientIdAsInt = client.ClientId;
                    }
                    return client;
                }
            );
        }

        public static Guid InitCCManagementClient(string host, ICCManagementCallback callback)
        {
            return InitClient((g) =>
            {
                CCManagementDuplexClient client = new CCManagementDuplexClient(host, callback)
                {
                    ClientId = CCManagementDuplexClientFactory.GenerateCallbackId()
                };
                return client;});
        }

        public static Guid InitCCConfigSessionClient(string host, ICCConfigSessionCallback callback)
        {
            return InitClient((g) =>
            {
                CCConfigSessionDuplexClient client = new CCConfigSessionDuplexClient(host, callback);
                return client;
            });
        }

        private static Guid InitClient(DuplexClientCreator clientCreator)
        {
            Guid guid = Guid.Empty;
            lock (clientLock)
            {
                if (activeClients == null) throw new Exception("DuplexClientFactory is disposed");
                guid = Guid.NewGuid();
                // Loops until the Guid is not already a key, so the Add below cannot hit a
                // duplicate.
                while (activeClients.ContainsKey(guid))
                {
                    guid = Guid.NewGuid();
                }

                // The creator runs inside the lock; if it throws, nothing is added and the
                // exception reaches the Init caller.
                qualeliaDuplexClient client = clientCreator(guid);

                activeClients.Add(guid, client);
                qualeliaLogger.LogFormat(Level.Info, "Duplex Management client created with id {0} ({1})", guid, client.ClientId);
            }
            return guid;
        }



        public static void ClearClient(Guid clientid)
        {
            try
            {
                lock (clientLock)
                {
                    // GetClient takes clientLock again; Monitor locks are reentrant on the same
                    // thread, so this does not block. After Dispose, GetClient throws, and the
                    // catch below only logs it.
                    qualeliaDuplexClient client = GetClient(clientid);
                    if (client == null)
                    {
                        qualeliaLogger.LogFormat(Level.Info, "Client with id {0} not found", clientid);
                        return;
                    }

                    // If Dispose throws, Remove is skipped and the entry stays registered.
                    client.Dispose();
                    activeClients.Remove(clientid);
                    client = null;
                }
            }
            catch (Exception e)
            {
                Utility.Logging.HandleSilent(e, "DuplexClientFactory ClearClient");
            }
        }

    }
}
