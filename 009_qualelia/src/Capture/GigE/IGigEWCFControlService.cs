using System.ServiceModel;
using qualelia.CaptureCAM;

namespace qualelia.Capture.GigE
{
	[ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IWCFValidationCallback))]
	public interface IGigEWCFControlService
	{
		[OperationContract(IsInitiating = true, IsTerminating = false)]
		void Ping();

		[OperationContract(IsInitiating = false, IsTerminating = false)]
		GigEValidationReply Validate(CGigECamSourceConfig gigEConfig, int commId);

		/// <summary>
		/// start GigE acquisition
		/// </summary>
		/// <param name="digitizerId">uniquely identifies the digitizer to start acquisition, corresponds to string index in config</param>
		/// <returns>true if acquisition was started, false otherwise</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		bool StartAcquisition(int digitizerId);

		/// <summary>
		/// stop GigE acquisition
		/// </summary>
		/// <param name="digitizerId">uniquely identifies the digitizer to stop acquisition, corresponds to string index in config</param>
		/// <returns>true if acquisition was stopped, false otherwise</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		bool StopAcquisition(int digitizerId);

		/// <summary>
		/// get MIL dll loaded state
		/// </summary>
		/// <returns>true, if MIL dll is loaded, false if not loaded</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		bool IsMILLoaded();

		/// <summary>
		/// load MIL dll
		/// </summary>
		/// <returns>load mil reply indicating result of load operation, containing SDK version</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		MILLoadReply LoadMILAsync();

		/// <summary>
		/// unload MIL dll
		/// </summary>
		/// <returns>status of unload operation, MIL dll always unloads synchrononously</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		MILLoadReply UnloadMIL(bool bAsync);

		/// <summary>
		/// get diagnostics port
		/// </summary>
		/// <returns>tcp port number the CaptureCAM GigE user-mode service listens in for ServiceCenter diagnostics, -1 if not set</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		int GetDiagnosticsPort();
	} // interface IGigEWCFControlService

	[ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IWCFValidationCallback))]
	public interface IGigEWCFControlService2 : IGigEWCFControlService
	{
		/// <summary>
		/// get flir ax5 measurement data for digitizer, linear points table
		/// </summary>
		/// <param name="digitizerId">uniquely identifies the digitizer to query</param>
		/// <returns></returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		FlirAx5MeasurementData GetFlirAx5MeasurementData(int digitizerId);
	} // interface IGigEWCFControlService2
}
