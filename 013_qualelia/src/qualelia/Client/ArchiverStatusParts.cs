using System.Collections.Generic;
using qualelia;
using qualelia.Client;
using qualelia.Server.Archiver;
using qualelia.Utility;

/// <summary>Positions of the images in the archiver status strip (16x16 each).</summary>
internal static class ArchiverImages
{
	public const int NotConnected = 0;  // not connected, no servers
	public const int ServerRunning = 1;  // server running
	public const int ServerStopped = 2;  // server stopped, file stopped
	public const int Level = 3;  // level
	public const int HDLevel = 4; // HD level
	public const int DBLevel = 5; // database level
	public const int KafkaLevel = 6; // Kafka level
	public const int MindSphereLevel = 7; // MindSphere level
	public const int MqttLevel = 8; // MQTT level
	public const int Inactive = 9;  // overlay: inactive
	public const int Active = 10; // overlay: active
	public const int File = 11; // file being recorded
	public const int CopyingFile = 12; // file copied
	public const int FileError = 13; // file error
	public const int FilePaused = 14; // file paused
	public const int WaitingForJob = 15; // file waiting for data
	public const int WaitingForTrigger = 16; // file waiting for trigger
	public const int QDrive = 17; // QDR drive
	public const int QdLastFile = 18; // last product files
	public const int QdCurrentFiles = 19; // current measuring location files
	public const int FileQd = 20;    // QDR file
	public const int DiadProtocolLevel = 21; // DiadProtocol level
	public const int BaseXLevel = 22; // BaseX level
}

/// <summary>The archiver status texts of "qualelia.Client.ClientResources"; a missing text is its name.</summary>
internal static class MLHelpers
{
	public static string TranslString(string name, params object[] args)
	{
		return args == null || args.Length == 0 ? ClientResources.GetString(name) : ClientResources.Format(name, args);
	}
}

namespace qualelia.Client
{
	/// <summary>ArchStatus.MultiStationMode values (as the I/O configuration's multi-station mode list).</summary>
	internal static class MultiStationMode
	{
		public const int Master = 1;
		public const int Slave = 2;
		public const int SlaveWithoutMaster = 3;
	}

	/// <summary>The archiver of a connected server as the archiver status panel polls it.</summary>
	public class ServerArchiver : stbe
	{
		readonly IArchiver m_archiver;

		public ServerArchiver(IArchiver archiver)
		{
			m_archiver = archiver;
		}

		public ArchStatus ArchiverStatus => m_archiver.ArchiverStatus;

		public void ManualTrigger(int levelIndex, bool bStart) => m_archiver.ManualTrigger(levelIndex, bStart);

		public bool SetNewArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback)
			=> m_archiver.SetNewArchiverConfiguration(ref newConfig, callback);

		public bool ValidateArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback)
			=> m_archiver.ValidateArchiverConfiguration(ref newConfig, callback);

		public bool TestPath(string path, string username, string password, bool bCreatePath, out string errorMsg)
			=> m_archiver.TestPath(path, username, password, bCreatePath, out errorMsg);

		public void Advise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => m_archiver.Advise(eventHandler, flag);

		public void Unadvise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => m_archiver.Unadvise(eventHandler, flag);

		public List<Share> GetShares(string path, out string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection)
			=> m_archiver.GetShares(path, out localPath, userName, passWord, out errorMsg, doNotCloseConnection);

		public bool SetShares(string path, string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection, List<Share> shareInfos)
			=> m_archiver.SetShares(path, localPath, userName, passWord, out errorMsg, doNotCloseConnection, shareInfos);
	}
}
