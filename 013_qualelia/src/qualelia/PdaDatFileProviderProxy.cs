/*
 * Passes dat file reads on to a reader created on the server through the I/O manager. Every call
 * goes through Call, which returns a fallback chosen per method whenever the reader is missing. An
 * OperationException or RemotingException clears the reader and calls Disconnect(true) on the
 * server proxy, so every later call gets its fallback too. Open and OpenAndReadHeader run inside a
 * SecurityContextKeeper whose session parameters carry the longer open timeout.
 */
using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.IoConfiguration;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Reads a dat file through the server's dat file reader. A remoting or channel failure drops the
	/// reader and ends the server connection; the calls then return their defaults.
	/// </summary>
	internal class PdaDatFileProviderProxy : IPdaDatFileReader
	{
		/// <summary>Opening a file on the server may take a while (network shares, large headers).</summary>
		protected static readonly TimeSpan openTimeout = TimeSpan.FromSeconds(120);

		internal IPdaServerProxy m_pdaServerProxy;
		/// <summary>
		/// Null after a failed creation or after any failed call; nothing in this class sets it
		/// again.
		/// </summary>
		public IPdaDatFileReader m_Provider;

		public PdaDatFileProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager2 ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			try
			{
				// The as cast leaves the reader null, without an exception, if the created
				// provider is not an IPdaDatFileReader; every call then returns its fallback.
				m_Provider = ioManagerParam.CreateProvider(typeof(IPdaDatFileReader)) as IPdaDatFileReader;
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			m_Provider = null;
			m_pdaServerProxy.Disconnect(true);
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_Provider = null;
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>Runs one call on the reader; returns failed when it is gone or the call failed.</summary>
		T Call<T>(Func<IPdaDatFileReader, T> call, T failed)
		{
			try
			{
				if (m_Provider != null)
					return call(m_Provider);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// Reached both when the reader is null and after a caught exception; exceptions of
			// other types pass on to the caller.
			return failed;
		}

		public void Open(string fileName, string user, string password, string filePassword)
		{
			using (new SecurityContextKeeper(new SecuritySessionParameters(m_pdaServerProxy.RemoteObjectProxy, SecuritySessionAttributes.None, openTimeout)))
			{
				// Open returns nothing, so the lambda returns true only to fit Call; the caller
				// learns of a failure only from later calls returning their fallbacks.
				Call(r => { r.Open(fileName, user, password, filePassword); return true; }, false);
			}
		}

		public CIoConfig OpenAndReadHeader(string fileName, string user, string password, string filePassword)
		{
			using (new SecurityContextKeeper(new SecuritySessionParameters(m_pdaServerProxy.RemoteObjectProxy, SecuritySessionAttributes.None, openTimeout)))
			{
				return Call(r => r.OpenAndReadHeader(fileName, user, password, filePassword), null);
			}
		}

		public void Close()
		{
			Call(r => { r.Close(); return true; }, false);
		}

		public CIoConfig GetConfig()
		{
			return Call(r => r.GetConfig(), null);
		}

		/// <summary>Without a reader the file covers no time: an empty range starting now.</summary>
		public TimeRange GetTimeRange()
		{
			return Call(r => r.GetTimeRange(), new TimeRange(DateTime.Now.Ticks, TimeSpan.Zero));
		}

		public string ReadInfoField(string channelId, string infoName)
		{
			return Call(r => r.ReadInfoField(channelId, infoName), null);
		}

		public double ReadInfoFieldAsDouble(string channelId, string infoName)
		{
			// NaN, not 0, marks a missing reader or a failed call, so it stays apart from a real
			// zero.
			return Call(r => r.ReadInfoFieldAsDouble(channelId, infoName), double.NaN);
		}

		public float[] ReadSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
		{
			// A lambda cannot capture out parameters, so it writes into locals that are copied out
			// afterwards; on failure the caller gets timebase 0, xOffset 0 and a null array.
			long t = 0, x = 0;
			float[] data = Call(r => r.ReadSignal(id, bLengthBased, out t, out x), null);
			timebase = t;
			xOffset = x;
			return data;
		}

		public double[] ReadDoubleSignal(string id, bool bLengthBased, out long timebase, out long xOffset)
		{
			long t = 0, x = 0;
			double[] data = Call(r => r.ReadDoubleSignal(id, bLengthBased, out t, out x), null);
			timebase = t;
			xOffset = x;
			return data;
		}

		public string[] ReadTextSignal(string id, bool bLengthBased, out long timebase, out long[] timestamps)
		{
			long t = 0;
			long[] stamps = null;
			// Same copy-out as in ReadSignal; on failure timestamps is null.
			string[] data = Call(r => r.ReadTextSignal(id, bLengthBased, out t, out stamps), null);
			timebase = t;
			timestamps = stamps;
			return data;
		}
	}
}
