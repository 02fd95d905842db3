using System.Collections.Generic;
using System.ServiceModel;

namespace qualelia.Capture.GigE
{
	[ServiceContract(SessionMode = SessionMode.Required)]
	public interface IGigEWCFDiagService
	{
		[OperationContract(IsInitiating = true, IsTerminating = false)]
		void Ping();

		/// <summary>
		/// Get GigE statistics and information.
		/// </summary>
		/// <param name="deviceNr">Device number returned by <see cref="GetGigECams"/></param>
		/// <returns>If successful, returns a <see cref="GigEStats"/> object containing statistics and information.</returns>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		GigEStats GetGigEStats(int deviceNr);

		/// <summary>
		/// Resets number of lost images of GigE devcies.
		/// </summary>
		/// <param name="deviceNr">Device number returned by <see cref="GetGigECams"/></param>
		[OperationContract(IsInitiating = false, IsTerminating = false)]
		void ResetGigEStats(int deviceNr);

		/// <summary>
		/// Gets information about GigE cams available via sdk.
		/// </summary>
		/// <returns>List of GigE cams</returns>
		[OperationContract]
		List<GigECamera> GetGigECams();
	}
}
