/*
 * Per-call WCF service that runs diagnostic operations for a remote client: a connection test, a
 * bus scan and a list of local access points. Each operation reads the caller's IP and wraps the
 * caller's callback channel in a CDiagProxyCallback. It then reports that the connection is
 * established, does its work and reports progress through that wrapper. Last it reports the
 * disconnect, calls Finished and clears the wrapper field. Failures inside the test and scan reach
 * the client as Error reports rather than as faults.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.S7AnalyzerShared;
using qualelia.IoConfiguration;

namespace qualelia.S7AnaProxy
{
    /// <summary>
    /// PerCall gives every operation its own instance, so reportCb and connectingIp are never
    /// shared between concurrent clients. UseSynchronizationContext = false keeps calls off any
    /// captured context.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false, InstanceContextMode = InstanceContextMode.PerCall)]
    public class CProxyDiag : IS7AnaDiagProxy
    {
        CDiagProxyCallback reportCb;
        string connectingIp;

        public CProxyDiag()
        {
            reportCb = null;
            this.connectingIp = string.Empty;
        }

        public void ProxyTestConnection(int deviceNr, CS7PCCPConfig config)
        {
            // The IP is read before the callback is built because GetCallback passes connectingIp
            // into the wrapper for its log messages.
            connectingIp = GetClientIP();
            reportCb = GetCallback();
            reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportConnEstablished"), false);

            try
            {
                bool bConnected = false;
                int plcNr=0;
                string dest = null;

                try
                {
                    reportCb.Report(qualeliaMessageType.Info, String.Format("Testing connection to device {0}", deviceNr), false);
                    if (config == null)
                        throw new Exception("Unknow connection type");

                    if (config.UseProxy == false)
                        throw new Exception("PCCPConfig should be configured to use proxy");

                    CS7AnalyzerShared.WriteRegistry(deviceNr, config);
                    // Protocol types 1 and 2 address the PLC by number, and the destination is
                    // that number as text (PLCNr 3 gives dest "3"). Every other type uses PLC
                    // number 0 and config.Dest.
                    switch (config.ProtType)
                    {
                        case 1:
                        case 2:
                            plcNr = config.PLCNr;
                            dest = plcNr.ToString();
                            break;
                        default:
                            plcNr = 0;
                            dest = config.Dest;
                            break;
                    }

                    // An unknown CPU type runs no test and leaves bConnected false.
                    switch (config.CPUType)
                    {
                        case S7CPUType.S7_200:
                            bConnected = CS7AnalyzerShared.TestS7_200Connection(deviceNr, plcNr, reportCb, dest);
                            break;
                        case S7CPUType.S7_300_400:
                            bConnected = CS7AnalyzerShared.TestS7_300400Connection(deviceNr, plcNr, config, reportCb, dest);
                            break;
                        case S7CPUType.Logo:
                            bConnected = CS7AnalyzerShared.TestLogoConnection(deviceNr, plcNr, reportCb, dest);
                            break;
                        case S7CPUType.S7_TIA:
                            bConnected = CS7AnalyzerShared.TestS7_TiaConnection(deviceNr, plcNr, config, reportCb, dest);
                            break;
                        default:
                            bConnected = false;
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Validation failures, such as a null config or UseProxy false, and exceptions
                    // from the tests are reported to the client here, so the operation itself
                    // returns normally.
                    reportCb.Report(qualeliaMessageType.Error, e.Message, false);
                }
            }
            catch (Exception e)
            {
                // Only an exception raised while making the error report above can reach this
                // catch; it goes to the debug log.
                qualeliaLogger.DebugFormat("Unexpected error occurred in CProxyData::ProxyTestConnection: {0}", e);
            }

            //Report Disconnect
            try
            {
                // This runs after both success and failure. Exceptions from the disconnect report
                // or from Finished are ignored.
                reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportDisconnected"), false);
                var rCb = reportCb;
                if (rCb != null) rCb.Finished();
                reportCb = null;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Opens the device, dials up and initializes the adapter, scans, then exits the adapter,
        /// hangs up and closes the device in reverse order. Each failing step first undoes the
        /// steps already completed before its error is passed on.
        /// </summary>
        public void ProxyScanBus(int deviceNr, CS7PCCPConfig config)
        {
            connectingIp = GetClientIP();
            reportCb = GetCallback();
            reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportConnEstablished"), false);

            reportCb.Report(qualeliaMessageType.Info, String.Format("Scanning bus of device {0}", deviceNr), false);

            try
            {
                if (config != null)
                {
                    if (config.UseProxy == false)
                    {
                        throw new Exception("PCCPConfig should be configured to use proxy");
                    }
                    CS7AnalyzerShared.WriteRegistry(deviceNr, config);
                    // Each AGL call signals success with 0. Any other result is handed to
                    // ThrowError together with the step's name.
                    int res = Module1.AGL_OpenDevice(deviceNr);
                    if (res != 0)
                    {
                        CS7AnalyzerShared.ThrowError(res, "AGLOpenDevice");
                    }

                    res = Module1.AGL_DialUp(deviceNr, 1, 0);
                    if (res != 0)
                    {
                        Module1.AGL_CloseDevice(deviceNr);
                        CS7AnalyzerShared.ThrowError(res, "AGLDialUp");
                    }

                    res = Module1.AGL_InitAdapter(deviceNr, 1, 0);
                    if (res != 0)
                    {
                        Module1.AGL_HangUp(deviceNr, 1, 0);
                        Module1.AGL_CloseDevice(deviceNr);
                        CS7AnalyzerShared.ThrowError(res, "AGLInitAdapter");
                    }

                    if (config.CPUType == S7CPUType.S7_200)
                    {
                        CS7AnalyzerShared.ScanS7_200(deviceNr, reportCb);
                    }
                    else
                    {
                        CS7AnalyzerShared.ScanS7_300400(deviceNr, reportCb);
                    }

                    Module1.AGL_ExitAdapter(deviceNr, 1, 0);
                    Module1.AGL_HangUp(deviceNr, 1, 0);
                    Module1.AGL_CloseDevice(deviceNr);
                }
                else
                {
                    throw new Exception("Unknow connection type");
                }
            }
            catch (Exception e)
            {
                // The full teardown runs here whichever step failed, including when config was
                // null and no device was opened.
                Module1.AGL_ExitAdapter(deviceNr, 1, 0);
                Module1.AGL_HangUp(deviceNr, 1, 0);
                Module1.AGL_CloseDevice(deviceNr);
                reportCb.Report(qualeliaMessageType.Error, e.Message, false);
            }

            //Report Disconnect
            try
            {
                reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportDisconnected"), false);
                var rCb = reportCb;
                if (rCb != null) rCb.Finished();
                reportCb = null;
            }
            catch (Exception)
            { }
            // Keeps this service instance reachable until the scan and the disconnect reporting
            // have completed.
            GC.KeepAlive(this);
        }

        public CS7PCCPAccessPoint[] ProxyGetPccpAccessPoints()
        {
            connectingIp = GetClientIP();
            reportCb = GetCallback();
            reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportConnEstablished"), false);

            // This lookup has no surrounding catch, so an exception from it skips the disconnect
            // report and passes to WCF.
            CS7PCCPAccessPoint[] res = CS7AnalyzerShared.GetLocalPccpAccessPoints(reportCb);

            //Report Disconnect
            try
            {
                reportCb.Report(qualeliaMessageType.Info, Localizer.GetString("ReportDisconnected"), false);
                var rCb = reportCb;
                if (rCb != null) rCb.Finished();
                reportCb = null;
            }
            catch (Exception)
            { }
            return res;
        }

        #region error handling

        private void OnFaulted(object sender, EventArgs e)
        {
            OnConnectionError();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            OnConnectionError();
        }

        /// <summary>
        /// Uses the same localized log message as CDiagProxyCallback, filled with the client IP
        /// read at the start of the operation.
        /// </summary>
        private void OnConnectionError()
        {
            qualeliaLogger.Log(Level.Debug, Localizer.Format("LogErrorDiagProxyConnection", connectingIp));
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Returns null when there is no current operation context or no callback channel can be
        /// obtained, since every exception is swallowed.
        /// </summary>
        private CDiagProxyCallback GetCallback()
        {
            try
            {
                return new CDiagProxyCallback(OperationContext.Current.GetCallbackChannel<IS7AnaDiagProxyCallback>(), connectingIp);
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Reads the remote endpoint property from the incoming message. A missing context or
        /// missing property makes a step throw, and the method then returns an empty string.
        /// </summary>
        private string GetClientIP()
        {
            OperationContext cntxt = null;
            MessageProperties msgProps = null;
            RemoteEndpointMessageProperty endpoint = null;
            try
            {
                cntxt = OperationContext.Current;
                msgProps = cntxt.IncomingMessageProperties;
                endpoint = msgProps[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                return endpoint.Address;
            }
            catch (Exception)
            {

            }
            return string.Empty;
        }
        #endregion
    }
}
