using System;
using System.ServiceModel;

namespace qualelia.Capture.MachineVision
{
	[ServiceContract (SessionMode = SessionMode.Required)]
	public interface IMVisionDiagWCF
	{
		[OperationContract (IsInitiating = true, IsTerminating = false)]
		void Ping();
		
		/// <summary>
		/// Get General statistics
		/// </summary>
		/// <returns>
		/// Contains general statistics about the Manual control service,
		/// such as number of clients connected, module stats of video input modules etc.
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		GeneralStats GetGeneralStats();
			
		/// <summary>
		/// Reset GeneralStats object
		/// </summary>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		void ResetGeneralStats();

		/// <summary>
		/// Get Halcon procedure statistics
		/// </summary>
		/// <returns>
		/// Contains Halcon procedure statistics such as average halcon procedure time
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		ProcedureStats GetProcedureStats(HalconProcedureType procType);

		/// <summary>
		/// Reset ProcedureStats object
		/// </summary>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		void ResetProcedureStats(HalconProcedureType procType);

		/// <summary>
		/// Get Video input module statistics
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the video input module for which statistics information is queried</param>
		/// <returns>
		/// Contains Video input module statistics such as number of frames processed
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		VideoInputStats GetVideoInputStats(UInt16 moduleNr);

		/// <summary>
		/// Get PDA input module statistics
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the PDA input module for which statistics information is queried</param>
		/// <returns>
		/// Contains PDA input module statistics such as number of PDA frames processed
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		PDAInputStats GetPDAInputStats(UInt16 moduleNr);

		/// <summary>
		/// Get Video output module statistics
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the video output module for which statistics information is queried</param>
		/// <returns>
		/// Contains video output module statistics such as number of images sent to qualelia products, whether the output dll loaded etc.
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		VideoOutputStats GetVideoOutputStats(UInt16 moduleNr);

		/// <summary>
		/// Get PDA output module statistics
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the PDA output module for which statistics information is queried</param>
		/// <returns>
		/// Contains PDA output module statistics such as number of PDA numeric and text messages sent to qualelia products, whether the output dll loaded etc.
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		PDAOutputStats GetPDAOutputStats(UInt16 moduleNr);

		/// <summary>
		/// Get DAT output module statistics
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the Data Access Table (DAT) output module for which statistics information is queried</param>
		/// <returns>
		/// Contains DAT output module statistics such as number of DAT messages sent qualelia products, whether the output dll loaded etc.
		/// </returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		DATOutputStats GetDATOutputStats(UInt16 moduleNr);

		/// <summary>
		/// Reset statistics for module
		/// </summary>
		/// <param name="moduleNr">The module number (index) of the module for which statistics information is to be reset</param>
		/// <param name="moduleType">Type of the module for which statistics information is to be reset</param>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		void ResetModuleStats(UInt16 moduleNr, ModuleType moduleType);
	}
}
