using System.ServiceModel;

namespace qualelia.Capture.MachineVision
{
	/// <summary>
	/// MachineVision WCF service
	///
	/// Provides access to the halcon programs
	/// </summary>
	[ServiceContract (SessionMode = SessionMode.Required)]
	public interface IMVisionWCFInfoService
	{
		[OperationContract (IsInitiating = true, IsTerminating = false)]
		void Ping();

		/// <summary>
		/// Get programs information OBSOLETE: excluded from service support
		/// </summary>
		/// <returns>
		/// Basically a monoitor of MVDev state, returns program info associated with local id 0 
		/// </returns>
		[OperationContract(IsInitiating = true, IsTerminating = false)]
		MVInfo GetAllHalconProgramsInfo();

		/// <summary>
		/// Gets a halcon program with the specific id
		/// </summary>
		/// <param name="programId">Program id</param>
		/// <returns>
		/// Returns the program corresponding to the given id.
		/// </returns>
		[OperationContract(IsInitiating = true, IsTerminating = false)]
		MVProgramInfo GetHalconProgramInfo(uint programId);
	}
}
