using System;
using System.Runtime.Remoting;

using DotNetMagic;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.Messaging;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Logbook;

using qualelia;
using qualelia.Logging;
using qualelia.Data;
using qualelia.Utility;

namespace Insp.TransparentProxy
{
	// **********************************************************************************************************
	/// <summary>
	/// transparent proxy for IInspectraCalculationInformationProvider
	/// </summary>
	public class InspectraCalculationInformationProvider: qualelia.IInspectraCalculationInformationProvider
	{
		/// <summary>
		/// base pdaserver that put us in position
		/// </summary>
		protected NetworkServer base_pdaserver;

		/// <summary>
		/// the corresponding provider instance
		/// </summary>
		public qualelia.IInspectraCalculationInformationProvider provider;

		public InspectraCalculationInformationProvider(NetworkServer networkServer, qualelia.IIoManager ioManager)
		{
			this.base_pdaserver = networkServer;

			this.provider = ioManager.CreateInspectraCalculationInformationProvider();
		}

		/// <summary>
		/// On a channel failure the whole server link is dropped and the provider reference is
		/// cleared, so every later call on this wrapper takes the null path and returns its default
		/// value instead of throwing.
		/// </summary>
		protected void ProcessOperationException(Belikov.GenuineChannels.OperationException ex)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}
		
		protected void ProcessOperationException(RemotingException ex)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}

		/// <summary>
		/// get the actual information for the given measurement series
		/// </summary>
		/// <param name="msId"></param>
		/// <returns>object with the requested data; NULL object if no data found for that id</returns>
		public object GetInspectraCalculationInformation(int msId)
		{
			// Only the channel and remoting failures are absorbed here; any other exception is
			// rethrown to the caller unchanged.
			try
			{
				if (this.provider != null)
					return this.provider.GetInspectraCalculationInformation(msId);

				qualeliaLogger.DebugFormat("in inspectra calculation information wrapper: provider is null when getting inspectra calc information");
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Exception)
			{
				throw;
			}

			// The caller gets null both when no data exists for msId and after a communication
			// failure, so it cannot tell the two apart from the return value.
			return null;
		}

		/// <summary>
		/// return the meatdata objects of the IndividualRecording
		/// </summary>
		/// <returns>object array, is NULL in case of exception</returns>
		public object GetMetadata()
		{
			// The error handling is the same as in GetInspectraCalculationInformation: after a
			// failure the provider is null and this returns null.
			try
			{
				if (this.provider != null)
					return this.provider.GetMetadata();

				qualeliaLogger.DebugFormat("in inspectra calculation information wrapper: provider is null when getting inspectra metadata");
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Exception)
			{
				throw;
			}

			return null;
		}
	}

	// **********************************************************************************************************
	/// <summary>
	/// responder, transparent proxy for IInspectraDataProvider
	/// </summary>
	public class InspectraDataProvider: qualelia.IInspectraDataProvider
	{
		/// <summary>
		/// security params
		/// </summary>
		private SecuritySessionParameters	sessionParameters;

		/// <summary>
		/// base pdaserver that put us in position
		/// </summary>
		protected NetworkServer base_pdaserver;

		/// <summary>
		/// the corresponding provider instance
		/// </summary>
		public qualelia.IInspectraDataProvider provider;

		public InspectraDataProvider(NetworkServer networkServer, qualelia.IIoManager ioManager)
		{
			this.base_pdaserver = networkServer;
			// Each data connection gets a named Genuine Channels connection that is unique per
			// client, built from localId, so this provider's traffic does not share a connection
			// with other providers of the same client.
			this.sessionParameters = new SecuritySessionParameters(networkServer.host,
				SecuritySessionAttributes.None, 
				TimeSpan.MinValue,
				GenuineConnectionType.Named,
				"/InspectraDataConnection/" + networkServer.localId.ToString(),
				TimeSpan.MinValue,
				string.Empty);

			// The provider has to be created while the security context is active, so its remote
			// calls use the named connection; creating it after the using block would use the
			// default connection.
			using (SecurityContextKeeper securityContext = new SecurityContextKeeper(sessionParameters))
			{
				this.provider = ioManager.CreateInspectraDataProvider();
			}
		}
		
		protected void ProcessOperationException(Belikov.GenuineChannels.OperationException ex)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}
		
		// **********************************************************************************************************
		protected void ProcessOperationException(RemotingException ex)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}

		/// <summary>
		/// subscribe connection for events on client
		/// </summary>
		/// <param name="handler">instance</param>
		public void SubscribeOnClientDataUpdate(qualelia.IInspectraDataEventHandler handler)
		{
			// No try/catch here, so a remoting failure during Advise reaches the caller and does
			// not disconnect the server.
			if (this.provider != null)
				this.provider.Advise(handler);
		}

		/// <summary>
		/// unsubscribe connection for events on client
		/// </summary>
		/// <param name="handler">instance</param>
		public void UnSubscribeFromClientDataUpdate(qualelia.IInspectraDataEventHandler handler)
		{
			if (this.provider != null)
				this.provider.Unadvise(handler);
		}

		/// <summary>
		/// subscribe connection
		/// </summary>
		/// <param name="handler">instance</param>
		public void Advise(qualelia.IInspectraDataEventHandler handler)
		{
			// This method subscribes the handler to the local NetworkServer event rather than to
			// the remote provider. SubscribeOnClientDataUpdate passes the handler on to the remote
			// side instead.
			this.base_pdaserver.InspectraDataEvent += new qualelia.NewInspectraDataEventHandler(handler.OnNewInspectraData);
		}

		/// <summary>
		/// unsubscribe connection
		/// </summary>
		/// <param name="handler">instance</param>
		public void Unadvise(qualelia.IInspectraDataEventHandler handler)
		{
			// Removal creates a new delegate for the same target and method; delegate equality
			// still matches it, so the handler added in Advise is removed.
			this.base_pdaserver.InspectraDataEvent -= new qualelia.NewInspectraDataEventHandler(handler.OnNewInspectraData);
		}

		/// <summary>
		/// removes the given requests from the inspectra manager
		/// </summary>
		/// <param name="requests">requests to remove, may be null</param>
		public void RemoveInspectraRequests(qualelia.InspectraDataRequest[] requests)
		{
			// Calls made while the provider is null do nothing, so requests removed after a
			// disconnect are silently dropped.
			try
			{
				if (this.provider != null)
					this.provider.RemoveInspectraRequests(requests);
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
		}

		/// <summary>
		/// clears all requests of the inspectra manager
		/// </summary>
		public void Clear()
		{
			try
			{
				if (this.provider != null)
					this.provider.Clear();
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
		}

		/// <summary>
		/// adds the given requests to the inspecta manager
		/// </summary>
		/// <param name="requests">requests to be added</param>
		/// <returns>ok</returns>
		public bool AddInspectraRequests(ref qualelia.InspectraDataRequest[] requests)
		{
			try
			{
				// The array is passed by ref so the server can change the request entries; on
				// failure the caller's array stays as it was.
				if (this.provider != null)
					return provider.AddInspectraRequests(ref requests);
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}

			// False covers three cases: a null provider, a communication failure, and a refusal
			// from the server.
			return false;
		}
	}

	// **********************************************************************************************************
	/// <summary>
	/// transparent proxy for IIoDataProvider
	/// </summary>
	public class IoDataProvider: qualelia.IIoDataProvider
	{
		private SecuritySessionParameters	sessionParameters;

		/// <summary>
		/// base pdaserver that put us in position
		/// </summary>
		protected NetworkServer base_pdaserver;

		/// <summary>
		/// the corresponding provider instance
		/// </summary>
		public qualelia.IIoDataProvider provider;

		public IoDataProvider(NetworkServer networkServer, qualelia.IIoManager ioManager, TimeSpan updateTime)
		{
			this.base_pdaserver = networkServer;
			// This uses the same pattern as the inspectra provider but a "/DataConnection/" name,
			// so io data and inspectra data run on separate named connections.
			this.sessionParameters = new SecuritySessionParameters(networkServer.host,
				SecuritySessionAttributes.None,
				TimeSpan.MinValue,
				GenuineConnectionType.Named,
				"/DataConnection/" + networkServer.localId.ToString(),
				TimeSpan.MinValue,
				string.Empty);

			// The provider must be created inside the context so it is bound to the named
			// connection above.
			using (SecurityContextKeeper securityContext = new SecurityContextKeeper(sessionParameters))
			{
				this.provider = ioManager.CreateIoDataProvider(updateTime);
			}
		}

		protected void ProcessOperationException(Belikov.GenuineChannels.OperationException ex)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}
		
		// **********************************************************************************************************
		protected void ProcessOperationException(RemotingException ex)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);

			// disconnect from the server
			base_pdaserver.Disconnect(true);

			// delete us from the network server
			this.provider = null;
		}

		/// <summary>
		/// subscribe connection for events on client
		/// </summary>
		/// <param name="handler">instance</param>
		public void SubscribeOnClientDataUpdate(qualelia.IIoDataEventHandler handler)
		{
			// There is no exception handling here either, so remoting errors from Advise go
			// straight to the caller.
			if (this.provider != null)
				this.provider.Advise(handler);
		}
		/// <summary>
		/// unsubscribe connection for events on client
		/// </summary>
		/// <param name="handler">instance</param>
		public void UnSubscribeFromClientDataUpdate(qualelia.IIoDataEventHandler handler)
		{
			if (this.provider != null)
				this.provider.Unadvise(handler);
		}

		/// <summary>
		/// subscribe connection
		/// </summary>
		/// <param name="handler">instance</param>
		public void Advise(qualelia.IIoDataEventHandler handler)
		{
			// The handler is attached to the local server event, so events arrive only while the
			// NetworkServer raises IoDataEvent.
			this.base_pdaserver.IoDataEvent += new qualelia.NewIoDataEventHandler(handler.OnNewIoData);
		}
		/// <summary>
		/// unsubscribe connection
		/// </summary>
		/// <param name="handler">instance</param>
		public void Unadvise(qualelia.IIoDataEventHandler handler)
		{
			this.base_pdaserver.IoDataEvent -= new qualelia.NewIoDataEventHandler(handler.OnNewIoData);
		}

		/// <summary>
		/// gets the update time of the provider; zero if not available
		/// </summary>
		public TimeSpan UpdateTime
		{
			get
			{
				try
				{
					if (this.provider != null)
						return this.provider.UpdateTime;
				}
				catch(Belikov.GenuineChannels.OperationException ex)
				{
					ProcessOperationException(ex);
				}
				catch(System.Runtime.Remoting.RemotingException ex)
				{
					ProcessOperationException(ex);
				}
				// Zero means both "no provider" and "communication failed"; callers must not treat
				// it as a real update interval.
				return TimeSpan.Zero;
			}
		}

		/// <summary>
		/// removes the given channels from this network provider
		/// leaves the other channels untouched
		/// </summary>
		/// <param name="requests"></param>
		/// <returns>number of channels removed; 0 for exception</returns>
		public int RemoveChannels(qualelia.SignalRequest[] requests)
		{
			try
			{
				if (this.provider != null)
					return this.provider.RemoveChannels(requests);
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}

			// Zero also comes back when the provider is null, so a return of 0 does not show
			// whether anything was attempted.
			return 0;
		}
		
		/// <summary>
		/// clears all channels of this provider
		/// </summary>
		public void Clear()
		{
			try
			{
				if (this.provider != null)
					this.provider.Clear();
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
		}

		/// <summary>
		/// adds the given channels to this network io provider
		/// </summary>
		/// <param name="requests"></param>
		/// <returns>number of channels added; 0 for exception</returns>
		public int AddChannels(ref qualelia.SignalRequest[] requests)
		{
			try
			{
				// The requests array is passed by ref and may be updated by the server; if an
				// exception occurs, it keeps its input contents.
				if (this.provider != null)
					return this.provider.AddChannels(ref requests);
			}
			catch(Belikov.GenuineChannels.OperationException ex)
			{
				ProcessOperationException(ex);
			}
			catch(System.Runtime.Remoting.RemotingException ex)
			{
				ProcessOperationException(ex);
			}
			// Zero covers a null provider, a communication failure, or the server adding no
			// channels.
			return 0;
		}
	}
}
