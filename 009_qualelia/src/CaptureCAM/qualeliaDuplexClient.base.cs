/*
 * Provides shared groundwork for duplex service clients: connection parameters, a connection state
 * kept as an int, and a keep-alive timer. GetDcConnectionPars lazily builds one NetTcpBinding for
 * all clients and forms the endpoint address. While the state is ConnectionMade, the watchdog
 * calls the derived ExecuteMethod with watchdogRPC every five seconds; Dispose stops it.
 */
using System;
using System.ServiceModel;
using System.Timers;
using System.Xml;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    public abstract class qualeliaDuplexClient : IDisposable
    {
        protected enum ConnectionState
        {
            NoConnectionOrFailure,
            ConnectionInProgress,
            ConnectionMade,
            Disposed
        }

        protected string address = "";
        protected string endpointName = "";
        protected string watchdogRPC = "";

        private static NetTcpBinding dcBinding;

        /// <summary>
        /// Kept as an int rather than the enum so that derived code can change it with Interlocked.
        /// </summary>
        protected int iConnectionState = (int)ConnectionState.NoConnectionOrFailure;

        private Timer tmrKeepAlive = null;

        protected static void GetDcConnectionPars(string host, string serviceEndpointName, out NetTcpBinding binding, out string epAddress)
        {
            if (dcBinding == null)
            {
                dcBinding = new NetTcpBinding(SecurityMode.None, false);
                dcBinding.OpenTimeout = TimeSpan.FromSeconds(5);
                dcBinding.SendTimeout = TimeSpan.FromSeconds(20);
                dcBinding.ReceiveTimeout = TimeSpan.FromSeconds(20);

                // 20 × 1024 × 1024 = 20971520 bytes per message.
                dcBinding.MaxReceivedMessageSize = 20 * 1024 * 1024;
                dcBinding.MaxBufferSize = 20 * 1024 * 1024;
                dcBinding.MaxBufferPoolSize = 4 * 1024 * 1024;

                dcBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

                dcBinding.ListenBacklog = 100;
                dcBinding.MaxConnections = 100;

                if (dcBinding.ReliableSession != null) // Mono leaves it null when reliable sessions are off
                    dcBinding.ReliableSession.Enabled = false;
            }

            binding = dcBinding;
            epAddress = string.Format("net.tcp://{0}:14809/{1}", host, serviceEndpointName);
        }

        protected abstract object ExecuteMethod(int lockWaitTimeout, string method, out bool isSuccess,
                                       params object[] pars);
        public string Host => address;

        public int ClientId { get; set; }

        protected void StartConnectionWatchdog()
        {
            StopConnectionWatchdog();
            // AutoReset is off, so each tick fires once and the handler re-arms it only while the
            // client is connected.
            tmrKeepAlive = new Timer
            {
                AutoReset = false,
                Interval = 5000
            };
            tmrKeepAlive.Elapsed += tmrKeepAlive_Elapsed;
            tmrKeepAlive.Start();
        }

        private void StopConnectionWatchdog()
        {
            if (tmrKeepAlive != null)
            {
                tmrKeepAlive.Elapsed -= tmrKeepAlive_Elapsed;
                tmrKeepAlive.Dispose();
                tmrKeepAlive = null;
            }
        }

        private void tmrKeepAlive_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool isSuccess = false;
            // The result is not checked here. In the generic client a failing call disconnects,
            // which moves the state off ConnectionMade, so the timer below is not re-armed.
            ExecuteMethod(0, watchdogRPC, out isSuccess);

            if (iConnectionState == (int)ConnectionState.ConnectionMade)
            {
                tmrKeepAlive.Start();
            }
        }

        public virtual void Dispose()
        {
            StopConnectionWatchdog();
        }
    }
}
