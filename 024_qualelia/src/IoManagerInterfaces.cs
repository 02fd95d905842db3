/*
 * Manages the server's I/O configuration. The manager hands out the current configuration;
 * validates, sets and auto-detects new ones; and creates and deletes providers through paired
 * Create and Delete calls. Listeners register per event flag and receive configuration changes
 * through IIoManagerEventHandler. IIoManagerCompressedXml offers the same operations on compressed
 * XML, bracketed by StartEditing and StopEditing.
 */
using System;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia
{
	public interface IIoManager
	{
		CIoConfig IoConfiguration { get; }

		IAcqIoConfig GetAcqIoConfig();

		/// <summary>
		/// The new configuration is passed by ref, so the call can hand back a changed
		/// configuration. Messages go to the callback.
		/// </summary>
		bool SetNewIOConfiguration(ref IAcqIoConfig newConfig, IValidateCallback callback);
		bool ValidateIOConfiguration(ref IAcqIoConfig newConfig, bool bLoading, IValidateCallback callback);
		IAcqIoConfig AutoDetectIOConfiguration();
		void AutoDetectOnInterface(ref IAcqIoConfig config, int itfId);

		IIoDataProvider CreateIoDataProvider(TimeSpan updateTime);
		void DeleteIoDataProvider();

		IDiagnoseProvider CreateDiagnoseProvider();
		void DeleteDiagnoseProvider();

		IInspectraDataProvider CreateInspectraDataProvider();
		void DeleteInspectraDataProvider();

		IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider();
		void DeleteInspectraCalculationInformationProvider();

		IPQUInformationProvider CreatePQUInformationProvider();
		void DeletePQUInformationProvider();

		IOPCDiagnoseProvider CreateOPCDiagnoseProvider();
		void DeleteOPCDiagnoseProvider();

		void Advise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag);
		void Unadvise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag);
	}

	public interface IIoManager2 : IIoManager
	{
		/// <summary>
		/// A generic form of the paired create and delete calls, keyed by the provider's type.
		/// </summary>
		object CreateProvider(Type providerType);
		void DeleteProvider(Type providerType);
	}

	public interface IPQUInformationProvider
	{
		object GetPQUInformation(int moduleNumber);
		object GetWagoInformation(int moduleNumber);
		object GetAllPQUGrids();
		object GetAllWagoGrids();
	}

	public delegate void IoConfigChangedHandler(string src, string initiator, CIoConfig newConfig);

	public interface IIoManagerEventHandler
	{
		/// <summary>
		/// OneWay makes this remoting call fire-and-forget. The server does not wait for the
		/// handler to return and sees no exception the handler throws.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		void OnIoConfigChanged(string serverName, string initiator, CIoConfig newConfig);
	}

	[Flags]
	public enum IoManagerEventFlag
	{
		/// <summary>
		/// IoConfigChanged is the only event, so All has the same value, 1.
		/// </summary>
		IoConfigChanged = 0x01,
		All = 0x01,
		None = 0
	}

	public interface IIoManagerCompressedXml
	{
		CompressedXml GetIoConfigXmlCompressed();

		bool SetNewIOConfigurationCompressed(ref CompressedXml newConfig, IValidateCallback callback);

		bool ValidateIOConfigurationCompressed(ref CompressedXml newConfig, bool bLoading, IValidateCallback callback);
		CompressedXml AutoDetectIOConfigurationXmlCompressed(bool bEmpty);
		void AutoDetectOnInterfaceCompressed(ref CompressedXml config, int itfId);

		bool StartEditing(out string errorMsg);
		void StopEditing();
	}

	public interface IIoManagerCompressedXml2 : IIoManagerCompressedXml
	{
		void AutoDetectOnInterfaceCompressed(ref CompressedXml config, object linkArgs);
	}
}
