/*
 * Hosts the diagnostic and data proxy services over net.tcp on one port, each at its own path and
 * with an unsecured binding that allows large messages. Initialize builds and opens both hosts,
 * and Uninitialize aborts and clears them. The hosts are static fields, so the process holds a
 * single pair.
 */
using System;
using System.ServiceModel;
using qualelia.IoConfiguration;
using qualelia.Logging;
using System.Xml;

namespace qualelia.S7AnaProxy
{
    public class CWcfManager
    {
        static ServiceHost dataProxy;
        static ServiceHost diagProxy;

        /// <summary>
        /// Returns false after logging when any step fails. If the diag host opened but the data
        /// host did not, the diag host stays open until Uninitialize.
        /// </summary>
        public static bool Initialize(int portNr)
        {
            Exception error = null;
            try
            {
                diagProxy = ExposeService(
                    string.Format("net.tcp://localhost:{0}/S7AnaDiagProxy", portNr), typeof(IS7AnaDiagProxy), typeof(CProxyDiag));
                dataProxy = ExposeService(
                    string.Format("net.tcp://localhost:{0}/S7AnaDataProxy", portNr), typeof(IS7AnaDataProxy), typeof(CProxyData));
                diagProxy.Open();
                dataProxy.Open();
                return true;
            }
            catch (Exception e)
            {
                error = e;
                qualeliaLogger.DebugFormat("Error initializing WCF: {0}", e.ToString());
                return false;
            }
        }

        public static void Uninitialize()
        {
            CloseService(ref diagProxy, "DiagProxy");
            CloseService(ref dataProxy, "DataProxy");
        }

        private static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None, false);
            TimeSpan timeout;
            binding.ReceiveTimeout = TimeSpan.FromSeconds(60);
            // consider that the sendtimeout is already started when the method is called on the other side
            timeout = TimeSpan.FromSeconds(20);
            binding.SendTimeout = timeout;
            binding.MaxReceivedMessageSize = 20971520; //20MB
            // With buffered transfer, NetTcpBinding requires MaxBufferSize to equal
            // MaxReceivedMessageSize.
            binding.MaxBufferSize = 20971520; //20MB
            binding.MaxBufferPoolSize = 4194304; //4MB
            if (binding.ReliableSession != null) // Mono leaves it null when reliable sessions are off
                binding.ReliableSession.Enabled = false;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;
            binding.ListenBacklog = 100;
            return binding;
        }

        private static ServiceHost ExposeService(string uri, Type interfaceType, Type classType)
        {
            var binds = CreateBinding();
            // No base addresses are given, because the endpoint below is added with an absolute
            // URI.
            ServiceHost host = new ServiceHost(classType, new Uri[] { });
            host.AddServiceEndpoint(interfaceType, binds, new Uri(uri));
            return host;
        }

        /// <summary>
        /// Abort drops open connections at once instead of waiting for them as Close would. The ref
        /// parameter clears the caller's static field, so a repeated call does nothing.
        /// </summary>
        private static void CloseService(ref ServiceHost host, string name)
        {
            if (host != null)
            {
                try
                {
                    if (host.State != CommunicationState.Closed)
                    {
                        host.Abort();
                    }
                }
                catch (Exception e)
                {
                    qualeliaLogger.DebugFormat("Error closing {0} host: {1}", name, e.ToString());
                }
                host = null;
            }
        }
    }
}
