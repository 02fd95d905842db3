/*
 * Forwards progress reports and the finished signal to a client's duplex callback channel. It
 * swallows any exception the channel throws, for example when the client has gone away, and logs
 * it at debug level with the client's IP. The remote failure therefore never reaches the service
 * operation that is reporting.
 */
using System;
using System.ServiceModel;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;

namespace qualelia.S7AnaProxy
{
    public class CDiagProxyCallback : IQualeliaCallback
    {
        IS7AnaDiagProxyCallback reportCb;
        string connectedIp;

        public CDiagProxyCallback(IS7AnaDiagProxyCallback cb, string connectedIp)
        {
            this.reportCb = cb;
            this.connectedIp = connectedIp;
        }

        #region IQualeliaCallback Members

        public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
        {
            try
            {
                // Copy the field to a local so the null check and the call use the same reference.
                var cb = this.reportCb;
                if (cb != null)
                    cb.Report(type, msg, bOverwrite);
            }
            catch (Exception)
            {
                qualeliaLogger.Log(Level.Debug, Localizer.Format("LogErrorDiagProxyConnection", connectedIp));
            }
        }

        public void Finished()
        {
            try
            {
                var cb = this.reportCb;
                if (cb != null)
                    cb.Finished();
            }
            catch (Exception)
            {
                qualeliaLogger.Log(Level.Debug, Localizer.Format("LogErrorDiagProxyConnection", connectedIp));
            }
        }

        #endregion
    }
}
