// Stand-in for the acquisition server: its I/O manager, diagnose provider and archiver as one client sees
// them. No acquisition hardware or driver is present: the I/O configuration is the one last applied by an
// I/O manager, kept in a file beside the server (ServerState.cs), its signals' values are computed (LiveData.cs),
// the driver reports itself not loaded, diagnose requests get no answers; the archiver's configuration is held by
// ArchiverStore.cs.
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.Server.Host
{
	public class IoManager : MarshalByRefObject, IIoManager, IIoManagerCompressedXml
	{
		readonly ServerState m_state;
		readonly Subscriptions<IIoManagerEventHandler> m_events = new Subscriptions<IIoManagerEventHandler>();
		DiagnoseProvider m_diagnose;
		IoDataProvider m_data;
		bool m_editing;

		public IoManager(ServerState state)
		{
			m_state = state;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Close()
		{
			m_events.Clear();
			DeleteDiagnoseProvider();
			DeleteIoDataProvider();
		}

		public CIoConfig IoConfiguration
		{
			get { return m_state.IoConfig; }
		}

		public IDiagnoseProvider CreateDiagnoseProvider()
		{
			lock (this)
				return m_diagnose ?? (m_diagnose = new DiagnoseProvider { m_state = m_state });
		}

		public void DeleteDiagnoseProvider()
		{
			lock (this)
			{
				if (m_diagnose != null)
					System.Runtime.Remoting.RemotingServices.Disconnect(m_diagnose);
				m_diagnose = null;
			}
		}

		public void Advise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag)
		{
			m_events.Advise(eventHandler, (int)flag);
		}

		public void Unadvise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag)
		{
			m_events.Unadvise(eventHandler, (int)flag);
		}

		static Exception NoHardware()
		{
			return new NotSupportedException("The stand-in server has no acquisition hardware to configure.");
		}

		/// <summary>The configuration the I/O manager opens: the one last applied.</summary>
		public CompressedXml GetIoConfigXmlCompressed()
		{
			return m_state.IoDocument.ioccc();
		}

		/// <summary>Applies the I/O manager's configuration, keeps it beside the server and tells the clients; an invalid one is refused.</summary>
		public bool SetNewIOConfigurationCompressed(ref CompressedXml newConfig, IValidateCallback callback)
		{
			iocagx document = iocagx.ioccd(newConfig);
			if (!Check(document, callback))
				return false;
			m_state.ApplyIoConfig(document, "I/O manager");
			CIoConfig config = m_state.IoConfig;
			m_events.Send((int)IoManagerEventFlag.IoConfigChanged, h => h.OnIoConfigChanged(m_state.ServerName, "I/O manager", config));
			return true;
		}

		/// <summary>A configuration is valid when it can be read and passes its own check; there is no hardware to check it against.</summary>
		public bool ValidateIOConfigurationCompressed(ref CompressedXml newConfig, bool bLoading, IValidateCallback callback)
		{
			try
			{
				return Check(iocagx.ioccd(newConfig), callback);
			}
			catch (Exception ex)
			{
				Console.WriteLine("I/O configuration not valid: " + ex.Message);
				return false;
			}
		}

		/// <summary>The configuration's own check (module numbers used once, modules named): each module it finds invalid is reported to the callback.</summary>
		static bool Check(iocagx document, IValidateCallback callback)
		{
			document.ioci(false);
			var messages = new List<ValidationMessage>();
			foreach (iocalv module in document.ioccm)
				if (!module.iocd)
					messages.Add(new ValidationMessage(0, qualeliaMessageType.Error, module.DisplayName + ": " + module.iocm, 52));
			if (messages.Count > 0)
				callback?.Report(messages.ToArray());
			return messages.Count == 0;
		}

		/// <summary>No hardware answers an auto detection: the detected configuration is empty.</summary>
		public CompressedXml AutoDetectIOConfigurationXmlCompressed(bool bEmpty)
		{
			return new iocagx().ioccc();
		}

		public void AutoDetectOnInterfaceCompressed(ref CompressedXml config, int itfId)
		{
			// no interface of the stand-in has devices to detect: the configuration stays as it is
		}

		/// <summary>One I/O manager at a time may edit the configuration.</summary>
		public bool StartEditing(out string errorMsg)
		{
			lock (this)
			{
				if (m_editing)
				{
					errorMsg = "The I/O configuration is being edited by another client.";
					return false;
				}
				m_editing = true;
				errorMsg = null;
				return true;
			}
		}

		public void StopEditing()
		{
			lock (this)
				m_editing = false;
		}

		public IAcqIoConfig GetAcqIoConfig() { throw NoHardware(); }
		public bool SetNewIOConfiguration(ref IAcqIoConfig newConfig, IValidateCallback callback) { throw NoHardware(); }
		public bool ValidateIOConfiguration(ref IAcqIoConfig newConfig, bool bLoading, IValidateCallback callback) { throw NoHardware(); }
		public IAcqIoConfig AutoDetectIOConfiguration() { throw NoHardware(); }
		public void AutoDetectOnInterface(ref IAcqIoConfig config, int itfId) { throw NoHardware(); }
		public IIoDataProvider CreateIoDataProvider(TimeSpan updateTime)
		{
			lock (this)
				return m_data ?? (m_data = new IoDataProvider(m_state, updateTime));
		}

		public void DeleteIoDataProvider()
		{
			lock (this)
			{
				if (m_data != null)
				{
					m_data.Close();
					System.Runtime.Remoting.RemotingServices.Disconnect(m_data);
				}
				m_data = null;
			}
		}
		public IInspectraDataProvider CreateInspectraDataProvider() { throw NoHardware(); }
		public void DeleteInspectraDataProvider() { }
		public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() { return new InspectraCalculationInformationProvider(); }
		public void DeleteInspectraCalculationInformationProvider() { }
		public IPQUInformationProvider CreatePQUInformationProvider() { return new PQUInformationProvider(); }
		public void DeletePQUInformationProvider() { }
		public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() { throw NoHardware(); }
		public void DeleteOPCDiagnoseProvider() { }
	}

	/// <summary>The I/O metadata of the Inspectra modules: the stand-in runs none, so it has no data ids and no calculations.</summary>
	public class InspectraCalculationInformationProvider : MarshalByRefObject, IInspectraCalculationInformationProvider
	{
		public object GetInspectraCalculationInformation(int moduleNumber) { return null; }
		public object GetMetadata() { return new CIoMetadata(); }
	}

	/// <summary>The information of the PQU and Wago modules: the stand-in runs none, so it has no module information and no grids.</summary>
	public class PQUInformationProvider : MarshalByRefObject, IPQUInformationProvider
	{
		public object GetPQUInformation(int moduleNumber) { return null; }
		public object GetWagoInformation(int moduleNumber) { return null; }
		public object GetAllPQUGrids() { return null; }
		public object GetAllWagoGrids() { return null; }
	}

	/// <summary>Keeps the client's diagnose requests; with no driver there is nothing to answer them with.</summary>
	public partial class DiagnoseProvider : MarshalByRefObject, IDiagnoseProvider
	{
		readonly List<DiagnoseRequest> m_requests = new List<DiagnoseRequest>();
		int m_lastRequestId;

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>Not empty: the monitor shows the driver as not loaded, with this text.</summary>
		public string GetLastDriverError()
		{
			return "No acquisition driver is loaded (stand-in server without hardware).";
		}

		public int UpdateTime { get; set; }

		public void ClearRequests()
		{
			lock (m_requests)
				m_requests.Clear();
		}

		/// <summary>Replaces the requests; the answer id identifies this set.</summary>
		public int SetRequests(DiagnoseRequest[] requests, int updateTime)
		{
			lock (m_requests)
			{
				m_requests.Clear();
				if (requests != null)
					m_requests.AddRange(requests);
				UpdateTime = updateTime;
				return ++m_lastRequestId;
			}
		}

		public void Advise(IDiagnoseEventHandler eventHandler) { }
		public void Unadvise(IDiagnoseEventHandler eventHandler) { }

		/// <summary>No board answers at any id: nothing is read (callers take null as a failed read).</summary>
		public byte[] ReadMemory(int id, int offset, int size) { return null; }
		public void WriteMemory(int id, int offset, byte[] data) { throw new NotSupportedException("The stand-in server has no acquisition boards."); }
		public void ResetProcessor(int id) { throw new NotSupportedException("The stand-in server has no acquisition boards."); }
	}

	public partial class ArchiverObject : MarshalByRefObject, IArchiver
	{
		readonly ServerState m_state;
		readonly Subscriptions<IArchiverEventHandler> m_events = new Subscriptions<IArchiverEventHandler>();

		public ArchiverObject(ServerState state)
		{
			m_state = state;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>The session ends: its events stop, and a data store configuration it edited is free again.</summary>
		public void Close()
		{
			m_events.Clear();
			StopEditing();
		}

		public void Send(ArchiverEventFlag flag, Action<IArchiverEventHandler> send)
		{
			m_events.Send((int)flag, send);
		}

		public ArchStatus ArchiverStatus
		{
			get { return m_state.ArchiverStatus; }
		}

		public void Advise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag)
		{
			m_events.Advise(eventHandler, (int)flag);
		}

		public void Unadvise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag)
		{
			m_events.Unadvise(eventHandler, (int)flag);
		}

		static Exception NoArchive()
		{
			return new NotSupportedException("The stand-in server has no archiver configuration.");
		}

		public void ManualTrigger(int levelIndex, bool bStart) { throw NoArchive(); }
		public bool TestPath(string path, string username, string password, bool bCreatePath, out string errorMsg) { throw NoArchive(); }
		public List<Share> GetShares(string path, out string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection) { throw NoArchive(); }
		public bool SetShares(string path, string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection, List<Share> shareInfos) { throw NoArchive(); }
	}
}
