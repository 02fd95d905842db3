/*
 * Client-side proxies forward archiver and archiver-diagnose calls to remote objects held in `ar`
 * and `remote`. Most forwarding members check for a null target and catch `OperationException` and
 * `RemotingException`. They log the exception, call `owner.Disconnect(true)` and return a default
 * such as null, false or 0. Some calls run inside a `SecurityContextKeeper` whose session
 * parameters carry `owner.ClientName` and a per-call time span. The local `Advise`/`Unadvise`
 * methods subscribe handlers to events raised by the owner, while `RemoteAdvise`/`RemoteUnadvise`
 * forward the subscription to the remote object. `SetArchiver` supplies the remote archiver,
 * `CreateDiagnoseProvider` builds and caches one diagnose proxy registered through `owner.ibau`,
 * and `DeleteDiagnoseProvider` or `Release` hand it back through `owner.ibaz` and clear the cached
 * state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;

using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.Logging;
using Belikov.GenuineChannels.Messaging;
using Belikov.GenuineChannels.Security;

using qualelia;
using qualelia.Logging;
using qualelia.Utility;

namespace cytaRio
{
	/// <summary>
	/// Implements the plain, XML and compressed-XML archiver interfaces over a single remote
	/// archiver; the XML variants are reached by casting `ar`, so a remote object lacking an
	/// interface makes those members return their defaults without a remote call.
	/// </summary>
	class ArchiverProxy : IArchiver, global::qualelia.IArchiverXml, global::qualelia.IArchiverCompressedXml
	{
		protected static readonly TimeSpan valTimeout = TimeSpan.FromMinutes(15);

		readonly ibaau owner;
		/// <summary>
		/// Null until `SetArchiver` is called and again after `Release`; members test it and fall
		/// back to their default result while it is null.
		/// </summary>
		internal IArchiver ar;

		/// <summary>
		/// Holds a provider only when its remote creation succeeded, because
		/// `CreateDiagnoseProvider` drops any instance whose `remote` came back null.
		/// </summary>
		protected QualeliaDiagProvCompressed provider;

		public ArchiverProxy(ibaau parent)
		{
			owner = parent;
		}

		public void SetArchiver(IArchiver aArch)
		{
			ar = aArch;
		}

		/// <summary>
		/// With `keepDiagProv` true the provider is not passed to `owner.ibaz`, yet the reference
		/// is still dropped; errors from `ibaz` are swallowed so both fields are cleared on every
		/// path.
		/// </summary>
		public void Release(bool keepDiagProv)
		{
			if (!keepDiagProv)
			{
				try
				{
					if (provider != null)
						owner.ibaz(provider);
				}
				catch (Exception) { }
			}

			provider = null;
			ar = null;
		}

		/// <summary>
		/// Callers return their default value after this, so a failed call both reports a neutral
		/// result and tears down the owner's connection.
		/// </summary>
		protected void HandleException(OperationException e)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);
			owner.Disconnect(true);
		}

		protected void HandleException(RemotingException e)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);
			owner.Disconnect(true);
		}

		/// <summary>
		/// Unlike `Advise`, this registers the handler on the remote archiver itself, and
		/// exceptions from the remote call are not caught here.
		/// </summary>
		internal void RemoteAdvise(IArchiverEventHandler handler, ArchiverEventFlag mask)
		{
			if (ar != null)
				ar.Advise(handler, mask);
		}

		internal void RemoteUnadvise(IArchiverEventHandler handler, ArchiverEventFlag mask)
		{
			if (ar != null)
				ar.Unadvise(handler, mask);
		}

		#region IArchiver Members

		/// <summary>
		/// Only bits 0x01 (started), 0x02 (stopped) and 0x04 (config changed) are tested; for
		/// example a mask of 0x05 subscribes the started and config-changed handlers, and other
		/// bits are ignored. Handlers attach to the owner's events, and adding the same handler
		/// twice makes it fire twice.
		/// </summary>
		public void Advise(IArchiverEventHandler handler, ArchiverEventFlag mask)
		{
			if ((((int)mask) & 0x01) == 0x01)
				owner.OnPdaArchiverStarted += handler.OnArchiverStarted;
			if ((((int)mask) & 0x02) == 0x02)
				owner.OnPdaArchiverStopped += handler.OnArchiverStopped;
			if ((((int)mask) & 0x04) == 0x04)
				owner.OnPdaArchiverConfigChanged += handler.OnArchiverConfigChanged;
		}

		/// <summary>
		/// Mirrors `Advise` bit for bit; each removal detaches one earlier subscription of that
		/// handler.
		/// </summary>
		public void Unadvise(IArchiverEventHandler handler, ArchiverEventFlag mask)
		{
			if ((((int)mask) & 0x01) == 0x01)
				owner.OnPdaArchiverStarted -= handler.OnArchiverStarted;
			if ((((int)mask) & 0x02) == 0x02)
				owner.OnPdaArchiverStopped -= handler.OnArchiverStopped;
			if ((((int)mask) & 0x04) == 0x04)
				owner.OnPdaArchiverConfigChanged -= handler.OnArchiverConfigChanged;
		}

		public global::qualelia.Server.Archiver.ArchStatus ArchiverStatus
		{
			get
			{
				// An `OperationException` is swallowed here without disconnecting, unlike the
				// other members; both failures yield null.
				try
				{
					if (ar != null)
						return ar.ArchiverStatus;
				}
				catch (OperationException) { }
				catch (RemotingException re)
				{
					HandleException(re);
				}
				return null;
			}
		}

		public bool SetNewArchiverConfiguration(ref global::qualelia.Server.Archiver.ArchiverConfiguration config, IValidateCallback status_handler)
		{
			try
			{
				bool b = false;
				if (ar != null)
				{
					// The remote call runs inside a keeper built from the client name and a
					// 3-minute span, and the keeper is disposed as soon as the call returns.
					SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
					using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
					{
						b = ar.SetNewArchiverConfiguration(ref config, status_handler);
					}
				}

				return b;
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}

		public bool ValidateArchiverConfiguration(ref global::qualelia.Server.Archiver.ArchiverConfiguration config, IValidateCallback status_handler)
		{
			try
			{
				// No security context is set up for validation, in contrast to
				// `SetNewArchiverConfiguration`.
				bool b = false;
				if (ar != null)
					b = ar.ValidateArchiverConfiguration(ref config, status_handler);

				return b;
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}

		public void ManualTrigger(int pretrig, bool abort)
		{
			try
			{
				if (ar != null)
					ar.ManualTrigger(pretrig, abort);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
		}

		public bool TestPath(string srvPath, string user, string password, bool considerTemplate, out string errorText)
		{
			// The out parameter is assigned before the try because a caught exception or a null
			// `ar` still returns normally.
			errorText = "";
			try
			{
				SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName,
					SecuritySessionAttributes.None,
					TimeSpan.FromMinutes(2)
					);
				// Here the context is created before the null check, with a 2-minute span.
				using (new SecurityContextKeeper(ssp))
				{
					if (ar != null)
						return ar.TestPath(srvPath, user, password, considerTemplate, out errorText);
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}

		public List<Share> GetShares(string URL, out string computername, string user, string password, out string errortext, bool considerTemplate)
		{
			// Both out parameters are preset so every return path, including the null and
			// caught-exception paths, leaves them as empty strings.
			errortext = "";
			computername = "";
			try
			{
				if (ar != null)
					return ar.GetShares(URL, out computername, user, password, out errortext, considerTemplate);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return null;
		}

		public bool SetShares(string URL, string user, string password, string computername, out string errortext, bool considerTemplate, List<Share> shares)
		{
			errortext = "";
			try
			{
				if (ar != null)
					return ar.SetShares(URL, user, password, computername, out errortext, considerTemplate, shares);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}

		#endregion

		#region IArchiverXml Members
		public string GetArchiverConfigAsXml()
		{
			try
			{
				// A null or non-XML archiver makes the cast yield null, so the method returns null
				// without a remote call.
				IArchiverXml iax = ar as IArchiverXml;
				if (iax != null)
				{
					return iax.GetArchiverConfigAsXml();
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return null;
		}

		public bool SetNewArchiverConfiguration(ref string config, IValidateCallback status_handler)
		{
			try
			{
				bool b = false;
				IArchiverXml iax = ar as IArchiverXml;
				if (iax != null)
				{
					SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
					using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
					{
						b = iax.SetNewArchiverConfiguration(ref config, status_handler);
					}
				}

				return b;
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}
		#endregion

		#region IArchiverCompressedXml Members
		public CompressedXml GetArchiverConfigXmlCompressed()
		{
			try
			{
				// Reading the compressed configuration uses a 60-second span; the setter below
				// uses 3 minutes.
				SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName, SecuritySessionAttributes.None, TimeSpan.FromSeconds(60));
				using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
				{
					IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
					if (iaxcomp != null)
					{
						CompressedXml cmp = iaxcomp.GetArchiverConfigXmlCompressed();
						return cmp;
					}
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return null;
		}

		public bool SetNewArchiverConfigCompressed(ref CompressedXml config, IValidateCallback status_handler)
		{
			try
			{
				SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(3));
				using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
				{
					IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
					if (iaxcomp != null)
					{
						return iaxcomp.SetNewArchiverConfigCompressed(ref config, status_handler);
					}
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return false;
		}

		/// <summary>
		/// If the interface is absent or a handled exception occurs, control falls through and the
		/// method reports true with an empty version string.
		/// </summary>
		public bool StartEditing(out string configVersion)
		{
			try
			{
				IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
				if (iaxcomp != null)
					return iaxcomp.StartEditing(out configVersion);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}

			configVersion = "";
			return true;
		}

		public void StopEditing()
		{
			try
			{
				IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
				if (iaxcomp != null)
					iaxcomp.StopEditing();
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
		}

		/// <summary>
		/// Runs without a security context and returns null when the interface is absent or the
		/// call fails.
		/// </summary>
		public object DoCommandEx(global::qualelia.ArchiverDiagCommandType type, object data)
		{
			try
			{
				IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
				if (iaxcomp != null)
					return iaxcomp.DoCommandEx(type, data);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			return null;
		}

		/// <summary>
		/// Creates the proxy at most once while `provider` is non-null; later calls return the
		/// cached instance without contacting the archiver.
		/// </summary>
		public global::qualelia.IArchiverDiagnoseProvider CreateDiagnoseProvider()
		{
			if (provider == null)
			{
				try
				{
					IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
					if (iaxcomp != null)
					{
						//create our DiagProxy
						provider = new QualeliaDiagProvCompressed(owner, iaxcomp);
						// The proxy constructor catches its own remote errors and leaves `remote`
						// null, so this check is how failure is detected; the next call will try
						// again.
						if (provider.remote == null)//Not successful
							provider = null;
						else
							owner.ibau(provider);
					}
				}
				catch (OperationException oe)
				{
					HandleException(oe);
				}
				catch (RemotingException re)
				{
					HandleException(re);
				}
			}
			return provider;
		}

		/// <summary>
		/// The provider, possibly null, is handed to `owner.ibaz` before the remote side is told to
		/// delete it. Any other exception is only logged, and `provider` is cleared on every path,
		/// even when the interface is absent.
		/// </summary>
		public void DeleteDiagnoseProvider()
		{
			try
			{
				IArchiverCompressedXml iaxcomp = ar as IArchiverCompressedXml;
				if (iaxcomp != null)
				{
					owner.ibaz(provider);

					iaxcomp.DeleteDiagnoseProvider();
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error deleting archiver diagnose provider: {0}", ex.ToString());
			}
			provider = null;
		}
		#endregion

		/// <summary>
		/// Returns the cached proxy without creating one, so it is null until
		/// `CreateDiagnoseProvider` succeeds.
		/// </summary>
		public QualeliaDiagProvCompressed DiagnoseProvider
		{
			get
			{
				return provider;
			}
		}
	}

	/// <summary>
	/// Wraps a remote diagnose provider; a null `remote` makes the forwarding members no-ops that
	/// return defaults.
	/// </summary>
	public class QualeliaDiagProvCompressed : IArchiverDiagnoseProvider
	{
		SecuritySessionParameters ssp;

		protected ibaau owner;

		public IArchiverDiagnoseProvider remote;

		public QualeliaDiagProvCompressed(ibaau parent, IArchiverCompressedXml diag)
		{
			try
			{
				owner = parent;

				// The remote provider is requested over a named connection whose name is
				// "/ArchiverDiagnoseConnection/" followed by the owner's connection ID, so each
				// owner connection gets its own name.
				ssp = new SecuritySessionParameters(parent.ClientName,
				   SecuritySessionAttributes.None,
				   TimeSpan.MinValue,
				   GenuineConnectionType.Named,
				   string.Concat("/ArchiverDiagnoseConnection/", parent.ConnectionID.ToString()),
				   TimeSpan.MinValue,
				   String.Empty
				  );

				using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
				{
					remote = diag.CreateDiagnoseProvider();
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
		}

		/// <summary>
		/// Besides disconnecting, clearing `remote` turns later calls into no-ops and lets
		/// `ArchiverProxy.CreateDiagnoseProvider` see the failure.
		/// </summary>
		protected void HandleException(OperationException e)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);
			owner.Disconnect(true);
			remote = null;
		}

		protected void HandleException(RemotingException e)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);
			owner.Disconnect(true);
			remote = null;
		}

		/// <summary>
		/// Any exception is only logged here; no disconnect happens and `remote` is kept.
		/// </summary>
		public void RemoteAdvise(IArchiverDiagnoseEventHandler handler)
		{
			try
			{
				if (remote != null)
					remote.Advise(handler);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error calling RemoteAdvise: {0}", ex.ToString());
			}
		}

		public void RemoteUnadvise(IArchiverDiagnoseEventHandler handler)
		{
			try
			{
				if (remote != null)
					remote.Unadvise(handler);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error calling RemoteUnadvise: {0}", ex.ToString());
			}
		}

		#region IArchiverDiagnoseProvider Members

		/// <summary>
		/// Subscribes to the owner's diagnose-info event rather than the remote provider;
		/// `RemoteAdvise` is the remote counterpart.
		/// </summary>
		public void Advise(IArchiverDiagnoseEventHandler handler)
		{
			owner.OnPdaArchiverDiagnoseInfo += handler.OnNewArchiverDiagnoseInfo;
		}

		public void Unadvise(IArchiverDiagnoseEventHandler handler)
		{
			owner.OnPdaArchiverDiagnoseInfo -= handler.OnNewArchiverDiagnoseInfo;
		}

		/// <summary>
		/// Returns 0 when there is no remote provider or a handled exception occurred.
		/// </summary>
		public int SetRequests(ArchiverDiagnoseRequest[] requests, int cycle)
		{
			try
			{
				if (remote != null)
					return remote.SetRequests(requests, cycle);
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}

			return 0;
		}

		public void ClearRequests()
		{
			try
			{
				if (remote != null)
					remote.ClearRequests();
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}
		}

		public object DoCommandEx(ArchiverDiagCommandType type, object data)
		{
			try
			{
				if (remote != null)
				{
					// This local `ssp` hides the field, and the 10-minute span applies only to
					// this command.
					SecuritySessionParameters ssp = new SecuritySessionParameters(owner.ClientName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(10));
					using (SecurityContextKeeper sck = new SecurityContextKeeper(ssp))
					{
						return remote.DoCommandEx(type, data);
					}
				}
			}
			catch (OperationException oe)
			{
				HandleException(oe);
			}
			catch (RemotingException re)
			{
				HandleException(re);
			}

			return null;
		}
		#endregion
	}
}
