using RT = System.Runtime.Remoting;
using System.ServiceModel;

using qualelia.IoConfiguration;
#pragma warning disable 612

namespace qualelia
{
	#region interfaces
	public interface IDiagnoseProvider
	{
		/// <summary>
		/// Reads memory at a certain id
		/// </summary>
		byte[] ReadMemory(int id, int offset, int size);

		/// <summary>
		/// Writes memory at a certain id
		/// </summary>
		void WriteMemory(int id, int offset, byte[] data);

		/// <summary>
		/// Gets last driver error
		/// </summary>
		string GetLastDriverError();

		/// <summary>
		/// Reset a certain processor
		/// </summary>
		void ResetProcessor(int id);

		/// <summary>
		/// Get or set cpu usage update period
		/// </summary>
		int UpdateTime { get; set; }

		/// <summary>
		/// Clears the diagnose requests
		/// </summary>
		void ClearRequests();

		/// <summary>
		/// Registers new diagnostic requests.
		/// </summary>
		/// <param name="requests"></param>
		/// <param name="updateTime">Update time in millisecons. Pass 0 to leave unchanged.</param>
		/// <returns></returns>
		int SetRequests(DiagnoseRequest[] requests, int updateTime);

		/// <summary>
		/// Handlers receive OnNewDiagnoseInfo with the requestId of the request that produced the
		/// data.
		/// </summary>
		void Advise(IDiagnoseEventHandler eventHandler);

		void Unadvise(IDiagnoseEventHandler eventHandler);
	}

	public interface IDiagnoseProvider2 : IDiagnoseProvider
	{
		/// <summary>
		/// Reports only success or failure; use IDiagnoseProvider3.DoCommandEx when the command
		/// returns data.
		/// </summary>
		bool DoCommand(DiagCommandType command, object commandArgs);
	}

	//! diagnose provider that has a do command with multiple return values
	//! use this version to keep the interface communicating with services like SOAP
	//!  (minimize amount of interfaces + classes) 
	public interface IDiagnoseProvider3 : IDiagnoseProvider2
	{
		/// <summary>
		/// The arguments and result are untyped objects whose shape depends on the command.
		/// </summary>
		object DoCommandEx(DiagCommandType command, object commandArgs);
	}

	public interface IDiagnoseEventHandler
	{
		/// <summary>
		/// One-way, so the provider keeps running even if a client handler is slow or fails.
		/// </summary>
		[RT::Messaging.OneWay]
		void OnNewDiagnoseInfo(string serverName, int requestId, object[] info);
	}

	#endregion
}
#pragma warning restore 612
