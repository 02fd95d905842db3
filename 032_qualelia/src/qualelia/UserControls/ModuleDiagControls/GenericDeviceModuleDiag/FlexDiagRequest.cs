/*
 * Keeps one request object per address and port in a static table and runs each send on the thread
 * pool, so that polling callers never block. Callers call TryGetResult repeatedly. Each call hands
 * back a response finished since the previous call and, when nothing is in flight, queues
 * DoRequest with the given request text. DoRequest stores its outcome in its finally block, so
 * every attempt, including failed or skipped ones, ends with busy cleared and a new result
 * flagged. LastResult exposes the stored response only if the latest attempt succeeded.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag
{
    /// <summary>
    /// Sends an xml request to a device in the background and keeps the last response.
    /// One instance exists per address and port.
    /// </summary>
    internal class FlexDiagRequest
    {
        /// <summary>
        /// The key is the address, a colon, then the port number, for example the address followed
        /// by ":62000".
        /// </summary>
        private static Dictionary<string, FlexDiagRequest> s_requests;

        private int m_port;
        private string m_address;
        /// <summary>
        /// Passed to every send; it is fixed when the instance is first created.
        /// </summary>
        private bool m_sendFlag;
        /// <summary>
        /// Set when a send is queued and cleared in DoRequest's finally block; while it is set, no
        /// result is handed out and no new send starts.
        /// </summary>
        private bool m_busy;
        /// <summary>
        /// Set after every attempt, even a failed one, so callers can receive a null result once.
        /// </summary>
        private bool m_hasNewResult;
        private string m_result;
        private bool m_lastSucceeded;

        static FlexDiagRequest()
        {
            s_requests = new Dictionary<string, FlexDiagRequest>();
        }

        /// <summary>
        /// Returns null for a null address. A later call for the same address and port returns the
        /// existing instance and ignores its sendFlag.
        /// </summary>
        public static FlexDiagRequest Get(string address, int port, bool sendFlag)
        {
            if (address == null)
                return null;
            FlexDiagRequest request = null;
            if (!s_requests.TryGetValue(address + ":" + port.ToString(), out request))
            {
                request = new FlexDiagRequest(address, port, sendFlag);
                s_requests.Add(address + ":" + port.ToString(), request);
            }
            return request;
        }

        public static void ClearAll()
        {
            // Later Get calls create fresh instances; instances already held by callers keep
            // working but are no longer shared.
            s_requests.Clear();
        }

        private FlexDiagRequest(string address, int port, bool sendFlag)
        {
            m_address = address;
            m_port = port;
            m_sendFlag = sendFlag;
        }

        public string Address
        {
            get { return m_address; }
        }

        /// <summary>
        /// The last response, or null if the last request failed
        /// </summary>
        public string LastResult
        {
            get
            {
                if (!m_lastSucceeded)
                    return null;
                return m_result;
            }
        }

        /// <summary>
        /// Hands out a response that arrived since the last call and starts a new request if none is running
        /// </summary>
        /// <returns>True if a new response was handed out</returns>
        public bool TryGetResult(string request, out string result)
        {
            bool gotResult = false;
            // A finished response is handed out only once, because the flag is cleared as it is
            // returned.
            if (!m_busy && m_hasNewResult)
            {
                m_hasNewResult = false;
                result = m_result;
                gotResult = true;
            }
            else
            {
                result = null;
            }
            // The same call can return the previous response and start the next send, so a poller
            // gets one response per completed round trip.
            if (!m_busy && !string.IsNullOrEmpty(request))
            {
                m_busy = true;
                m_hasNewResult = false;
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoRequest), request);
            }
            return gotResult;
        }

        private void DoRequest(object state)
        {
            string result = null;
            try
            {
                // These early returns still run the finally block: the result becomes null and is
                // flagged as new, while m_lastSucceeded keeps its previous value.
                if (m_address == null)
                    return;
                IDiagnoseProvider3 provider = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
                if (provider == null)
                    return;
                string request = state as string;
                if (string.IsNullOrEmpty(request))
                    return;

                DiagHelper.RegisterAddress(provider, m_address);
                // Each attempt waits at most 2000 ms.
                SendXmlFileArgs args = new SendXmlFileArgs(m_address, m_port, request, TimeSpan.FromMilliseconds(2000), m_sendFlag);
                // With CatchException set, a failure inside the provider is meant to come back as
                // an empty response; the catch below handles anything that still throws.
                args.CatchException = true;
                string response = provider.DoCommandEx(DiagCommandType.SendXmlFile, args) as string;
                if (string.IsNullOrEmpty(response))
                {
                    m_lastSucceeded = false;
                    return;
                }
                result = response;
                m_lastSucceeded = true;
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error doing flex diagnose request to {0}:{1}: {2}", m_address, m_port, ex.Message);
                m_lastSucceeded = false;
            }
            finally
            {
                // Done for every outcome, so a running request always ends up idle again.
                m_result = result;
                m_busy = false;
                m_hasNewResult = true;
            }
        }
    }
}
