/*
 * Pairs each validation dialog callback with an info provider. The dialog reads the request info
 * through GetInfo, and for SDC and Profinet it ends the request by calling Close with a continue
 * mode.
 */
namespace qualelia
{
	public interface ISDCRequestInfoProvider
	{
		CSDCRequestInfo GetInfo();
		void Close(ContinueModeEnum continueMode);
	}

	public interface ISDCValidateCallback
	{
		void ShowSDCValidateDialog(bool bTdc, ISDCRequestInfoProvider infoProvider);

		void FatalSDCErrorOccured(string msg);
	}

	public interface IProfinetInfoProvider
	{
		CProfinetInfo GetInfo();
		void Close(ContinueModeEnum continueMode);
	}

	public interface IProfinetValidateCallback
	{
		void ShowProfinetValidateDialog(IProfinetInfoProvider infoProvider);
	}

	public interface IMmcValidateCallback
	{
		void ShowMmcValidateDialog(IHPCiRequestInfoProvider infoProvider);

		void MmcFatalErrorOccured(string msg);
	}

	public interface IProfibusInfoProvider
	{
		ProfibusInfo GetInfo();
	}

	public interface IProfibusValidateCallback
	{
		/// <summary>
		/// The Profibus provider has no Close, so the chosen continue mode comes back as this
		/// call's result instead.
		/// </summary>
		ContinueModeEnum ShowProfibusValidateDialog(IProfibusInfoProvider infoProvider);
	}
}
