/*
 * Wraps a data-file reader that the IO manager creates by interface type and forwards each call to
 * it. Open and OpenAndReadHeader run under the client's network-user security session with a
 * 120-second timeout, while the read methods and Close do not. Each call catches
 * OperationException and RemotingException, logs, disconnects the client and clears the provider.
 * From then on, calls return a fallback value instead of throwing. Each method has its own
 * fallback (null, NaN, zeros or a time range starting now), so callers must check results per
 * method.
 */
using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.Client;
using qualelia.Logging;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Proxies
{
	public class PdaDatFileReaderWrapper : IPdaDatFileReader
    {
		protected ClientControl m_oClient;
		public IPdaDatFileReader m_Provider;

		public PdaDatFileReaderWrapper(ClientControl client, IIoManager2 manager)
        {
			try
            {
				this.m_oClient = client;
				// The `as` cast yields null if the created object lacks the interface, and every
				// later call then returns its fallback.
				this.m_Provider = manager.CreateProvider(typeof(IPdaDatFileReader)) as IPdaDatFileReader;
			}
			catch (OperationException ex)
			{
				// m_oClient is assigned before the provider is created, so the handler can
				// disconnect the client even when creation fails.
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
		}

		protected void LogOperationException(OperationException ex)
        {
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			m_Provider = null;
		}

		protected void LogRemotingException(System.Runtime.Remoting.RemotingException ex)
        {
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			m_Provider = null;
		}

		public void Close()
        {
			try
			{
				if (this.m_Provider != null)
					this.m_Provider.Close();
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
		}

		public CIoConfig GetConfig()
        {
			try
			{
				if (this.m_Provider != null)
					return this.m_Provider.GetConfig();
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			return (CIoConfig) null;
		}

		public void Open(string strFilename, string strUser, string strPassword, string strDomain)
        {
			try
			{
				// A fresh session is built for each call, and only Open and OpenAndReadHeader use
				// one.
				SecuritySessionParameters ssp = new SecuritySessionParameters(m_oClient.m_networkUser, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120.0));
				using (new SecurityContextKeeper(ssp))
				{
					// A missing provider returns silently, with no log entry.
					if (m_Provider == null)
						return;
					m_Provider.Open(strFilename, strUser, strPassword, strDomain);
				}
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
		}

		public CIoConfig OpenAndReadHeader(string strFilename, string strUser, string strPassword, string strDomain)
        {
			try
			{
				SecuritySessionParameters ssp = new SecuritySessionParameters(m_oClient.m_networkUser, SecuritySessionAttributes.None, TimeSpan.FromSeconds(120.0));
				using (new SecurityContextKeeper(ssp))
				{
					if (m_Provider != null)
						return m_Provider.OpenAndReadHeader(strFilename, strUser, strPassword, strDomain);
				}
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			return (CIoConfig) null;
		}

		public float[] ReadSignal(string strName, bool bMinMaxEnabled, out long lStartTime, out long lSampleTime)
        {
			try
			{
				if (this.m_Provider != null)
					return this.m_Provider.ReadSignal(strName, bMinMaxEnabled, out lStartTime, out lSampleTime);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			// Out parameters must be set on every path; zero times plus a null array mark a failed
			// read.
			lSampleTime = 0L;
			lStartTime = 0L;
			return (float[]) null;
		}

		public double[] ReadDoubleSignal(string strName, bool bMinMaxEnabled, out long lStartTime, out long lSampleTime)
        {
			try
			{
				if (this.m_Provider != null)
				  return this.m_Provider.ReadDoubleSignal(strName, bMinMaxEnabled, out lStartTime, out lSampleTime);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			lSampleTime = 0L;
			lStartTime = 0L;
			return (double[]) null;
		}

		public string[] ReadTextSignal(string strName, bool bMinMaxEnabled, out long lStartTime, out long[] lSampleTime)
        {
			try
			{
				if (this.m_Provider != null)
				  return this.m_Provider.ReadTextSignal(strName, bMinMaxEnabled, out lStartTime, out lSampleTime);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			lStartTime = 0L;
			// Text signals carry one time per sample, so the fallback for that array is null
			// rather than zero.
			lSampleTime = (long[]) null;
			return (string[]) null;
		}

		public string ReadInfoField(string strIdv, string strName)
        {
			try
			{
				if (this.m_Provider != null)
				  return this.m_Provider.ReadInfoField(strIdv, strName);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			return (string) null;
		}

		public double ReadInfoFieldAsDouble(string strIdv, string strName)
        {
			try
			{
				if (this.m_Provider != null)
				  return this.m_Provider.ReadInfoFieldAsDouble(strIdv, strName);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			// NaN keeps a failure distinct from a real 0; test it with double.IsNaN, because NaN
			// never equals itself.
			return double.NaN;
		}

		public TimeRange GetTimeRange()
        {
			try
			{
				if (this.m_Provider != null)
				  return this.m_Provider.GetTimeRange();
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			// The fallback is a zero-length range starting at the current time, which callers
			// cannot tell apart from a real empty range.
			return new TimeRange(DateTime.Now.Ticks, TimeSpan.Zero);
		}
	}
}
