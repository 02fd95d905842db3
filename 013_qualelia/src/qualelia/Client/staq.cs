/*
 * Wraps remote data-file and diagnostics providers so that remoting failures become default return
 * values instead of exceptions. Each wrapper creates its remote provider through a manager object
 * and forwards every call while m_provider is set. On an OperationException or RemotingException
 * it logs the error, disconnects the whole CPdaServer and nulls m_provider; after that, calls
 * return null, 0, false or NaN without contacting the server. Calls that may take long run inside
 * a SecurityContextKeeper that names the server's secure channel. CGenuineExceptionLocalizer
 * supplies the channel library's error texts from this assembly's GenuineExceptions resources.
 */
using System;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Exceptions;
using Belikov.GenuineChannels.Parameters;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.Logbook;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Security;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;

using qualelia;
using qualelia.Utility;
using Microsoft.Win32;
using System.Diagnostics;
using qualelia.Logging;

namespace qualelia.Client
{
    // wrapper class to ensure that IPdaDatFileReader.Close() is called
    // when GC disposes the object and the connection still exists
    // we don't want to receive Remoting exceptions
    public class CPdaDatFileReader : IPdaDatFileReader
    {
        /// <summary>
        /// The server that is disconnected when a remote call fails.
        /// </summary>
        protected CPdaServer m_server;
        /// <summary>
        /// Remote reader. It is null when creation failed or after any handled failure, and it is
        /// public, so its null state is visible from outside.
        /// </summary>
        public IPdaDatFileReader m_provider;

        /// <summary>
        /// Creation failures don't throw out of the constructor; the object is still built, with
        /// m_provider null. If CreateProvider returns an object that is not an IPdaDatFileReader,
        /// the as cast also leaves m_provider null, but without disconnecting the server.
        /// </summary>
        public CPdaDatFileReader(CPdaServer server, IIoManager2 provider)
        {
            try
            {
                // Assigned before the remote call so that ExceptionHandler has a server to
                // disconnect if CreateProvider fails.
                m_server = server;
                m_provider = provider.CreateProvider(typeof(IPdaDatFileReader)) as IPdaDatFileReader;
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Both overloads do the same: Disconnect(true) on the server, then drop the provider so no
        /// further remote call is attempted. Exceptions of any other type are not caught by the
        /// callers and propagate.
        /// </summary>
        protected void ExceptionHandler(OperationException ex)
        {
            qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
            m_server.Disconnect(true);
            m_provider = null;
        }

        protected void ExceptionHandler(RemotingException ex)
        {
            qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
            m_server.Disconnect(true);
            m_provider = null;
        }

        #region IPdaDatFileReader Members

        /// <summary>
        /// Does nothing once the provider is gone; a failure during Close also disconnects the
        /// server.
        /// </summary>
        public void Close()
        {
            try
            {
                if (null != m_provider)
                    m_provider.Close();
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        public IoConfiguration.CIoConfig GetConfig()
        {
            try
            {
                if (null != m_provider)
                    return m_provider.GetConfig();
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }

        public void Open(string path, string user, string pw, string host)
        {
            try
            {
                // Open and OpenAndReadHeader run inside a SecurityContextKeeper for the server's
                // secure channel with a 120-second TimeSpan, twice the 60000 ms InvocationTimeout
                // set on the channels. The context applies only inside the using block.
                SecuritySessionParameters parameters = new SecuritySessionParameters(m_server.SecureChannelName, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120));
                using (SecurityContextKeeper dummy = new SecurityContextKeeper(parameters))
                {
                    if (null != m_provider)
                        m_provider.Open(path, user, pw, host);
                }
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Returns the header configuration, or null when the provider is missing or the call
        /// failed, so callers must check for null.
        /// </summary>
        public IoConfiguration.CIoConfig OpenAndReadHeader(string path, string user, string pw, string host)
        {
            try
            {
                SecuritySessionParameters parameters = new SecuritySessionParameters(m_server.SecureChannelName, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120));
                using (SecurityContextKeeper dummy = new SecurityContextKeeper(parameters))
                {
                    if (null != m_provider)
                        return m_provider.OpenAndReadHeader(path, user, pw, host);
                }
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }

        /// <summary>
        /// On success the remote call sets the out parameters. The zero assignments after the catch
        /// blocks cover the null-provider and failure paths, since C# requires out parameters to be
        /// set on every return.
        /// </summary>
        public float[] ReadSignal(string name, bool bAutoscaleText, out long startTicks, out long tickspan)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadSignal(name, bAutoscaleText, out startTicks, out tickspan);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            tickspan = 0;
            startTicks = 0;
            return null;
        }

        public double[] ReadDoubleSignal(string name, bool bAutoscaleText, out long startTicks, out long tickspan)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadDoubleSignal(name, bAutoscaleText, out startTicks, out tickspan);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            tickspan = 0;
            startTicks = 0;
            return null;
        }

        /// <summary>
        /// Same pattern, except that tickspan is an array, one entry per text value, and falls back
        /// to null rather than 0.
        /// </summary>
        public string[] ReadTextSignal(string name, bool bAutoscaleText, out long startticks, out long[] tickspan)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadTextSignal(name, bAutoscaleText, out startticks, out tickspan);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            startticks = 0;
            tickspan = null;
            return null;
        }

        public string ReadInfoField(string file, string info)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadInfoField(file, info);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }
        public double ReadInfoFieldAsDouble(string file, string info)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadInfoFieldAsDouble(file, info);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            // NaN rather than 0 lets callers tell a failure from a stored zero with double.IsNaN.
            return Double.NaN;
        }

        public TimeRange GetTimeRange()
        {
            try
            {
                if (null != m_provider)
                    return m_provider.GetTimeRange();
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            // The fallback is a zero-length range starting at the current local time, so callers
            // get a usable TimeRange even after a failure.
            return new TimeRange(DateTime.Now.Ticks, TimeSpan.Zero);
        }

        #endregion
    }

    // wrapper class to ensure that IDiagnoseProvider.Unadvise() is called
    // when GC disposes the object and the connection still exists
    // we don't want to receive Remoting exceptions
    public class CDiagnoseProvider : IDiagnoseProvider3
    {
        /// <summary>
        /// Session parameters built once in the constructor for creating the provider; the later
        /// calls build their own.
        /// </summary>
        private SecuritySessionParameters m_Parameters;
        protected CPdaServer m_server;
        public IDiagnoseProvider m_provider;

        /// <summary>
        /// The provider is created inside a security context with connection type
        /// DiagnoseConnection and a connection name of "/DiagnoseConnection/" plus the server's
        /// HostString, so the creation call runs under those parameters. TimeSpan.MinValue is
        /// passed for both time spans.
        /// </summary>
        public CDiagnoseProvider(CPdaServer server, IIoManager provider)
        {
            try
            {
                // Set before anything can throw, so ExceptionHandler has a server to disconnect.
                m_server = server;
                //IMPORTANT ALWAYS USE SECURISED CONNECTION type diagnoseconnection
                m_Parameters = new SecuritySessionParameters(server.SecureChannelName,
                    SecuritySessionAttributes.None, TimeSpan.MinValue,
                    GenuineConnectionType.DiagnoseConnection, "/DiagnoseConnection/" + server.HostString, TimeSpan.MinValue, String.Empty);
                using (SecurityContextKeeper securityContextKeeper = new SecurityContextKeeper(m_Parameters))
                {
                    m_provider = provider.CreateDiagnoseProvider();
                }
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Same recovery as in CPdaDatFileReader: disconnect the server, then drop the provider.
        /// </summary>
        protected void ExceptionHandler(OperationException ex)
        {
            qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
            m_server.Disconnect(true);
            m_provider = null;
        }

        protected void ExceptionHandler(RemotingException ex)
        {
            qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
            m_server.Disconnect(true);
            m_provider = null;
        }

        #region IDiagnoseProvider Members

        /// <summary>
        /// Registers the handler on the remote provider. Unlike the other members, any exception
        /// here is caught and only logged; the server is not disconnected and m_provider stays set.
        /// </summary>
        public void RemoteAdvise(IDiagnoseEventHandler eventHandler)
        {
            try
            {
                if (null != m_provider)
                    m_provider.Advise(eventHandler);
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error calling RemoteAdvise: {0}", ex.ToString());
            }
        }

        public void RemoteUnadvise(IDiagnoseEventHandler eventHandler)
        {
            try
            {
                if (null != m_provider)
                    m_provider.Unadvise(eventHandler);
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error calling RemoteUnadvise: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Advise and Unadvise act only locally. They attach the handler to the server's
        /// DiagInfoEvent and never call the remote provider, so they still work after m_provider is
        /// null.
        /// </summary>
        public void Advise(IDiagnoseEventHandler eventHandler)
        {
            m_server.DiagInfoEvent += new DiagnoseInfoEventHandler(eventHandler.OnNewDiagnoseInfo);
        }

        public void Unadvise(IDiagnoseEventHandler eventHandler)
        {
            // A newly created delegate still removes the earlier one, because delegates compare
            // equal by target and method.
            m_server.DiagInfoEvent -= new DiagnoseInfoEventHandler(eventHandler.OnNewDiagnoseInfo);
        }

        /// <summary>
        /// Returns 0 when the provider is gone or the call failed.
        /// </summary>
        public int SetRequests(DiagnoseRequest[] requests, int updateTime)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.SetRequests(requests, updateTime);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null on failure; a successful call returns the remote byte array.
        /// </summary>
        public byte[] ReadMemory(int dpLocal, int offset, int amount)
        {
            try
            {
                if (null != m_provider)
                    return m_provider.ReadMemory(dpLocal, offset, amount);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }

        public void WriteMemory(int dpLocal, int offset, byte[] data)
        {
            try
            {
                if (null != m_provider)
                    m_provider.WriteMemory(dpLocal, offset, data);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        public string GetLastDriverError()
        {
            try
            {
                if (null != m_provider)
                    return m_provider.GetLastDriverError();
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }

        public void ResetProcessor(int pc)
        {
            try
            {
                if (null != m_provider)
                    m_provider.ResetProcessor(pc);
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        public void ClearRequests()
        {
            try
            {
                if (null != m_provider)
                    m_provider.ClearRequests();
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Reading falls back to 0; a value set while the provider is gone is dropped without
        /// error.
        /// </summary>
        public int UpdateTime
        {
            get
            {
                try
                {
                    if (null != m_provider)
                        return m_provider.UpdateTime;
                }
                catch (OperationException ex)
                {
                    this.ExceptionHandler(ex);
                }
                catch (RemotingException ex)
                {
                    this.ExceptionHandler(ex);
                }
                return 0;
            }
            set
            {
                try
                {
                    if (null != m_provider)
                        m_provider.UpdateTime = value;
                }
                catch (OperationException ex)
                {
                    this.ExceptionHandler(ex);
                }
                catch (RemotingException ex)
                {
                    this.ExceptionHandler(ex);
                }
            }
        }

        /// <summary>
        /// Runs only when the remote provider also implements IDiagnoseProvider2; otherwise, and on
        /// failure, it returns false. The session time span is 10 minutes, or 30 for
        /// UpdateDriverFromPda, so an UpdateDriverFromPda command gets TimeSpan.FromMinutes(30).
        /// </summary>
        public bool DoCommand(DiagCommandType type, object obj)
        {
            try
            {
                IDiagnoseProvider2 prov = m_provider as IDiagnoseProvider2;
                if (null != prov)
                {
                    double timeOutMinutes = 10;
                    if (type == DiagCommandType.UpdateDriverFromPda)
                        timeOutMinutes = 30;
                    SecuritySessionParameters parameters = new SecuritySessionParameters(m_server.SecureChannelName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(timeOutMinutes));
                    using (SecurityContextKeeper dummy = new SecurityContextKeeper(parameters))
                    {
                        return prov.DoCommand(type, obj);
                    }
                }
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return false;
        }

        public object DoCommandEx(DiagCommandType type, object obj)
        {
            try
            {
                // Needs IDiagnoseProvider3 on the remote side and uses a fixed 10-minute time
                // span. It returns null when the cast finds no such provider or the call failed.
                IDiagnoseProvider3 prov = m_provider as IDiagnoseProvider3;
                if (null != prov)
                {
                    SecuritySessionParameters parameters = new SecuritySessionParameters(m_server.SecureChannelName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(10));
                    using (SecurityContextKeeper dummy = new SecurityContextKeeper(parameters))
                    {
                        return (object)prov.DoCommandEx(type, obj);
                    }
                }
            }
            catch (OperationException ex)
            {
                this.ExceptionHandler(ex);
            }
            catch (RemotingException ex)
            {
                this.ExceptionHandler(ex);
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Supplies the channel library's exception texts; GenuineHelper.InitGenuineChannel installs it
    /// globally.
    /// </summary>
    public class CGenuineExceptionLocalizer : IGenuineExceptionLocalizer
    {
        private GenericLocalizer m_localizer;
        public CGenuineExceptionLocalizer()
        {
            // Uses the same resource base name as the generated GenuineExceptions class, so keys
            // such as "GenuineChannels.Exception.Send.Timeout" resolve from that resource file.
            m_localizer = new GenericLocalizer(typeof(CGenuineExceptionLocalizer).Assembly,
                "qualelia.Client.GenuineExceptions");
        }

        /// <summary>
        /// Returns null when the key is missing or its text is empty. Otherwise it returns the text
        /// formatted with the arguments by TextHelper.SafeFormat.
        /// </summary>
        public string Localize(string key, params object[] arguments)
        {
            string result;
            if (!m_localizer.TryGetString(key, out result) || String.IsNullOrEmpty(result))
                return null;

            return TextHelper.SafeFormat(result, arguments);
        }
    }
}
