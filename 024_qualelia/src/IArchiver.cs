/*
 * Declares the contracts through which a client configures and watches an archiver. The
 * configuration travels as an object, as an XML string or as compressed XML, and each setter takes
 * it by ref along with an optional validation callback. Status changes reach clients through event
 * handlers that are registered with Advise and removed with Unadvise, filtered by event flags.
 * Diagnose providers push the diagnose data that was requested to their own handlers. The handler
 * methods are marked one-way, so a remoting server that fires them does not wait for the client to
 * return.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using RT = System.Runtime.Remoting;

using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia
{
	#region interfaces
	public interface IArchiverCompressedXml
	{
		CompressedXml GetArchiverConfigXmlCompressed();
		bool SetNewArchiverConfigCompressed(ref CompressedXml newConfig, IValidateCallback callback);
		bool StartEditing(out string errorMsg);
		void StopEditing();
		object DoCommandEx(ArchiverDiagCommandType command, object commandArgs);
		IArchiverDiagnoseProvider CreateDiagnoseProvider();
		void DeleteDiagnoseProvider();
	}
	public interface IArchiverXml
	{
		string GetArchiverConfigAsXml();
		bool SetNewArchiverConfiguration(ref string newConfig, IValidateCallback callback);
	}
	public interface IArchiver
	{
		/// <summary>
		/// Passed by ref, so the implementation can hand a changed configuration back to the
		/// caller.
		/// </summary>
		bool SetNewArchiverConfiguration(
			ref ArchiverConfiguration newConfig,
			IValidateCallback callback /* can be null */);

		bool ValidateArchiverConfiguration(
			ref ArchiverConfiguration newConfig,
			IValidateCallback callback /* can be null */);

		void ManualTrigger(int levelIndex, bool bStart);

		bool  TestPath(string path, string username, string password , bool bCreatePath, out string errorMsg);

		ArchStatus ArchiverStatus 
		{ 
			get;
		} 

		void Advise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag);

		void Unadvise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag);

		List<Share> GetShares(string path, out string localPath,
							  string userName,string passWord, out string errorMsg, bool doNotCloseConnection);

		bool SetShares(string path, string localPath, string userName, string passWord, 
					   out string errorMsg, bool doNotCloseConnection, List<Share> shareInfos);
	}

	public interface IArchiverDiagnoseEventHandler
	{
		[RT::Messaging.OneWay]
		void OnNewArchiverDiagnoseInfo(string serverName, int requestId, object[] info);
	}

	public interface IArchiverDiagnoseProvider
	{
		void ClearRequests();

		int SetRequests(ArchiverDiagnoseRequest[] requests, int updateTime);

		void Advise(IArchiverDiagnoseEventHandler eventHandler);

		void Unadvise(IArchiverDiagnoseEventHandler eventHandler);

		object DoCommandEx(ArchiverDiagCommandType command, object commandArgs);
	}

	public interface IArchiverEventHandler
	{
		[RT::Messaging.OneWay]
		void OnArchiverStarted(string serverName);

		[RT::Messaging.OneWay]
		void OnArchiverStopped(string serverName);

		[RT::Messaging.OneWay]
		void OnArchiverConfigChanged(string serverName, string initiator);
	}
	#endregion

	#region enums
	public enum ArchiverDiagnoseRequestType
	{
		DataStoresPerformance = 0,
		FileBufferStatus,
		/// <summary>
		/// Shares the value 0 with DataStoresPerformance, so the two names are one request type and
		/// can't be told apart at run time.
		/// </summary>
		ArchiverPerformance = DataStoresPerformance
	}

	public enum ContinueModeEnum
	{
		/// <summary>
		/// Every alias below equals one of the first three values. A switch on this enum therefore
		/// needs only Continue, DisableInvalidAndContinue and Abort, and listing both an alias and
		/// its target is a duplicate-case error.
		/// </summary>
		Continue,
		DisableInvalidAndContinue,
		Abort,
		// the names the I/O manager's validation dialogs use
		Start = Continue,
		Wait = Continue,
		Disable = DisableInvalidAndContinue,
		ReplaceConfig = DisableInvalidAndContinue,
		StopTotal = Abort
	}
	#endregion

	[System.Reflection.Obfuscation]
	public enum FlexMirrorMode
	{
		Disabled,
		Master,
		Slave,
	}
}
