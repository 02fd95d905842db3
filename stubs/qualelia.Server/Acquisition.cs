// Stand-in for the acquisition server: its I/O manager, diagnose provider and archiver as one client sees
// them. No acquisition hardware or driver is present: the I/O configuration is the one in the file beside the
// server, its signals' values are computed (LiveData.cs), the driver reports itself not loaded, diagnose requests get no answers; the archiver's configuration is held by ArchiverStore.cs.
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.Server.Host
{
	public class IoManager : MarshalByRefObject, IIoManager
	{
		readonly ServerState m_state;
		readonly Subscriptions<IIoManagerEventHandler> m_events = new Subscriptions<IIoManagerEventHandler>();
		DiagnoseProvider m_diagnose;
		IoDataProvider m_data;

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
				return m_diagnose ?? (m_diagnose = new DiagnoseProvider());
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
		public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() { throw NoHardware(); }
		public void DeleteInspectraCalculationInformationProvider() { }
		public IPQUInformationProvider CreatePQUInformationProvider() { throw NoHardware(); }
		public void DeletePQUInformationProvider() { }
		public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() { throw NoHardware(); }
		public void DeleteOPCDiagnoseProvider() { }
	}

	/// <summary>Keeps the client's diagnose requests; with no driver there is nothing to answer them with.</summary>
	public class DiagnoseProvider : MarshalByRefObject, IDiagnoseProvider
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

		public byte[] ReadMemory(int id, int offset, int size) { throw new NotSupportedException("The stand-in server has no acquisition boards."); }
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

		public void Close()
		{
			m_events.Clear();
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
