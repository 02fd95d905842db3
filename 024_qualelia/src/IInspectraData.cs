using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace qualelia
{
	public interface IInspectraDataEventHandler
	{
		void OnNewInspectraData(string serverName, InspectraDataMessage newData);
	}

	public interface IInspectraDataProvider
	{
		/// <summary>
		/// Passed by ref, so the provider can update the requests in place when they are added.
		/// </summary>
		bool AddInspectraRequests(ref InspectraDataRequest[] requests);

		void RemoveInspectraRequests(InspectraDataRequest[] requests);

		void Clear();

		void Advise(IInspectraDataEventHandler eventHandler);

		void Unadvise(IInspectraDataEventHandler eventHandler);
	}

	public interface IInspectraCalculationInformationProvider
	{
		/// <summary>
		/// Returns a CalculationInformation class with information about the 
		/// calculation for the calculations tab in idaVision.
		/// FYI: the return type is object to avoid an extra dependency on 
		/// idaResultsViewer.
		/// </summary>
		/// <returns></returns>
		object GetInspectraCalculationInformation(int moduleNumber);
		/// <summary>
		/// Returns a Metadata class, also needed for the calculations tab in idaVision.
		/// FYI: the return type is object to avoid an extra dependency on 
		/// idaResultsViewer.
		/// </summary>
		/// <returns></returns>
		object GetMetadata();
	}
}
