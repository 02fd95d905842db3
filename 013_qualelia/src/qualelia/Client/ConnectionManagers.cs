/*
 * Client-side proxies that forward I/O manager and archiver calls to the remote objects of the
 * current server connection. A remote object is set with InitializeConnection and dropped with
 * InitializeConnectionInvalidate. Between the two, the forwarding calls go through a Remote
 * property, which throws InvalidOperationException naming the owner's address while no remote
 * object is set. Unadvise instead uses the field with a null-conditional, so unsubscribing after a
 * disconnect does nothing. ConnectionIoManager also caches the server's I/O configuration: it
 * loads it on connect or on first read, keeps it across a normal disconnect, and forgets it when
 * the connection is dead.
 */
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>Server-side objects that stream diagnose information to an advised handler.</summary>
	public interface IDiagnoseSource
	{
		void AdviseDiagnoseEventHandler(IDiagnoseEventHandler handler);
		void UnadviseDiagnoseEventHandler(IDiagnoseEventHandler handler);
	}

	/// <summary>
	/// Advise/unadvise pair for the archiver's diagnose stream; ConnectionArchiver exposes it
	/// through pIPdaArchiver when the remote archiver implements it.
	/// </summary>
	public interface IArchiverDiagnoseSource
	{
		void AdviseArchiverDiagnoseEventHandler(IArchiverDiagnoseEventHandler handler);
		void UnadviseArchiverDiagnoseEventHandler(IArchiverDiagnoseEventHandler handler);
	}

	public interface IIoDataSource
	{
		void AdviseIoDataEventHandler(IIoDataEventHandler handler);
		void UnadviseIoDataEventHandler(IIoDataEventHandler handler);
	}

	public interface IInspectraDataSource
	{
		void AdviseInspectraDataEventHandler(IInspectraDataEventHandler handler);
		void UnadviseInspectraDataEventHandler(IInspectraDataEventHandler handler);
	}

	/// <summary>The server's I/O manager as it streams data: diagnose, I/O and Inspectra data.</summary>
	public interface IIoManagerSource : IDiagnoseSource, IIoDataSource, IInspectraDataSource
	{
	}

	/// <summary>
	/// The client's side of the server's I/O manager: it forwards every call to the remote object
	/// of the current connection and keeps the last I/O configuration the server sent.
	/// </summary>
	public class ConnectionIoManager : IIoManager
	{
		/// <summary>
		/// Read only for its IpAddress, in the message of the not-connected exception.
		/// </summary>
		readonly cytaRioServerManager m_owner;
		/// <summary>
		/// Null while not connected; every forwarding member except Unadvise reads it through
		/// Remote.
		/// </summary>
		IIoManager m_remote;
		/// <summary>
		/// Last configuration the server sent; may outlive m_remote after a disconnect that was not
		/// dead.
		/// </summary>
		CIoConfig m_ioConfig;

		public ConnectionIoManager(cytaRioServerManager owner)
		{
			m_owner = owner;
		}

		/// <summary>The remote I/O manager's data streams, or null while not connected.</summary>
		public IIoManagerSource pIPdaServerMgr { get; private set; }

		/// <summary>
		/// Turns a call made while disconnected into an InvalidOperationException instead of a
		/// NullReferenceException on the remote call.
		/// </summary>
		IIoManager Remote
		{
			get
			{
				if (m_remote == null)
					throw new InvalidOperationException("Not connected to " + m_owner.IpAddress);
				return m_remote;
			}
		}

		public void InitializeConnection(IIoManager remote)
		{
			m_remote = remote;
			// The as-cast gives null when the remote object does not implement all three stream
			// interfaces, so callers must check pIPdaServerMgr for null even while connected.
			pIPdaServerMgr = remote as IIoManagerSource;
			// Fetches the configuration at once, so IoConfiguration has a value right after
			// connecting without a second remote read.
			LoadAndUnpackConfig();
		}

		/// <summary>Drops the remote object; a dead connection also forgets the configuration.</summary>
		public void InitializeConnectionInvalidate(bool connectionDead)
		{
			m_remote = null;
			pIPdaServerMgr = null;
			// With connectionDead false the cached configuration stays and IoConfiguration keeps
			// returning it offline; true clears it, so the next read refetches from the new
			// remote, or returns null while still disconnected.
			if (connectionDead)
				m_ioConfig = null;
		}

		/// <summary>Fetches the server's current I/O configuration.</summary>
		public void LoadAndUnpackConfig()
		{
			// Does nothing while disconnected, leaving the cache unchanged.
			if (m_remote != null)
				OnUnPackConfig(m_remote.IoConfiguration);
		}

		public void OnUnPackConfig(CIoConfig config)
		{
			// Replaces the cache directly; a null config makes the next IoConfiguration read try a
			// remote load again.
			m_ioConfig = config;
		}

		public CIoConfig IoConfiguration
		{
			get
			{
				// Loads lazily; while disconnected with an empty cache this returns null rather
				// than throwing.
				if (m_ioConfig == null)
					LoadAndUnpackConfig();
				return m_ioConfig;
			}
		}

		/// <summary>
		/// These members throw InvalidOperationException through Remote when no remote object is
		/// set.
		/// </summary>
		public IAcqIoConfig GetAcqIoConfig() => Remote.GetAcqIoConfig();
		public bool SetNewIOConfiguration(ref IAcqIoConfig newConfig, IValidateCallback callback) => Remote.SetNewIOConfiguration(ref newConfig, callback);
		public bool ValidateIOConfiguration(ref IAcqIoConfig newConfig, bool bLoading, IValidateCallback callback) => Remote.ValidateIOConfiguration(ref newConfig, bLoading, callback);
		public IAcqIoConfig AutoDetectIOConfiguration() => Remote.AutoDetectIOConfiguration();
		public void AutoDetectOnInterface(ref IAcqIoConfig config, int itfId) => Remote.AutoDetectOnInterface(ref config, itfId);
		public IIoDataProvider CreateIoDataProvider(TimeSpan updateTime) => Remote.CreateIoDataProvider(updateTime);
		public void DeleteIoDataProvider() => Remote.DeleteIoDataProvider();
		public IDiagnoseProvider CreateDiagnoseProvider() => Remote.CreateDiagnoseProvider();
		public void DeleteDiagnoseProvider() => Remote.DeleteDiagnoseProvider();
		public IInspectraDataProvider CreateInspectraDataProvider() => Remote.CreateInspectraDataProvider();
		public void DeleteInspectraDataProvider() => Remote.DeleteInspectraDataProvider();
		public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() => Remote.CreateInspectraCalculationInformationProvider();
		public void DeleteInspectraCalculationInformationProvider() => Remote.DeleteInspectraCalculationInformationProvider();
		public IPQUInformationProvider CreatePQUInformationProvider() => Remote.CreatePQUInformationProvider();
		public void DeletePQUInformationProvider() => Remote.DeletePQUInformationProvider();
		public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() => Remote.CreateOPCDiagnoseProvider();
		public void DeleteOPCDiagnoseProvider() => Remote.DeleteOPCDiagnoseProvider();
		public void Advise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => Remote.Advise(eventHandler, flag);
		// The server manager drops the remote object before it unsubscribes: the session's Disconnect then ends the subscriptions.
		public void Unadvise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => m_remote?.Unadvise(eventHandler, flag);
	}

	/// <summary>The client's side of the server's archiver: forwards to the remote object of the current connection.</summary>
	public class ConnectionArchiver : IArchiver
	{
		readonly cytaRioServerManager m_owner;
		/// <summary>
		/// No configuration cache here, so connectionDead changes nothing in
		/// InitializeConnectionInvalidate.
		/// </summary>
		IArchiver m_remote;

		public ConnectionArchiver(cytaRioServerManager owner)
		{
			m_owner = owner;
		}

		/// <summary>The remote archiver's diagnose stream, or null while not connected.</summary>
		public IArchiverDiagnoseSource pIPdaArchiver { get; private set; }

		IArchiver Remote
		{
			get
			{
				if (m_remote == null)
					throw new InvalidOperationException("Not connected to " + m_owner.IpAddress);
				return m_remote;
			}
		}

		public void InitializeConnection(IArchiver remote)
		{
			m_remote = remote;
			pIPdaArchiver = remote as IArchiverDiagnoseSource;
		}

		public void InitializeConnectionInvalidate(bool connectionDead)
		{
			m_remote = null;
			pIPdaArchiver = null;
		}

		public bool SetNewArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback) => Remote.SetNewArchiverConfiguration(ref newConfig, callback);
		public bool ValidateArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback) => Remote.ValidateArchiverConfiguration(ref newConfig, callback);
		public void ManualTrigger(int levelIndex, bool bStart) => Remote.ManualTrigger(levelIndex, bStart);
		public bool TestPath(string path, string username, string password, bool bCreatePath, out string errorMsg) => Remote.TestPath(path, username, password, bCreatePath, out errorMsg);
		/// <summary>
		/// Even a plain status read throws while disconnected.
		/// </summary>
		public ArchStatus ArchiverStatus => Remote.ArchiverStatus;
		public void Advise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => Remote.Advise(eventHandler, flag);
		/// <summary>
		/// Silent while disconnected, unlike Advise, which throws.
		/// </summary>
		public void Unadvise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => m_remote?.Unadvise(eventHandler, flag);
		public List<Share> GetShares(string path, out string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection)
			=> Remote.GetShares(path, out localPath, userName, passWord, out errorMsg, doNotCloseConnection);
		public bool SetShares(string path, string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection, List<Share> shareInfos)
			=> Remote.SetShares(path, localPath, userName, passWord, out errorMsg, doNotCloseConnection, shareInfos);
	}
}
