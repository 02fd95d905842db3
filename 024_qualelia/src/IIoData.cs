using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace qualelia
{	
	#region IoData
	public interface IIoDataEventHandler
	{
		void OnNewIoData(string serverName, IoDataMessage newData);
	}

	public interface IIoDataProvider
	{
		TimeSpan UpdateTime
		{
			get;
		}

		/// <summary>
		/// adds channel requests.
		/// Returns the index at which the first channel was added.
		/// </summary>
		int AddChannels(ref SignalRequest[] requests);

		/// <summary>
		/// removes channels requests.  
		/// Returns the index at which the first channel was removed.
		/// </summary>
		int RemoveChannels(SignalRequest[] requests);

		void Clear();

		void Advise(IIoDataEventHandler eventHandler);

		void Unadvise(IIoDataEventHandler eventHandler);
	}

	#endregion

}
