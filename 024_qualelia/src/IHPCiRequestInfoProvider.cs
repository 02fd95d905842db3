/*
 * Declares how a validation dialog is shown: the callback receives a provider of request
 * information, and the dialog's choice goes back through Close as a continue mode.
 */
using System.ServiceModel;

using qualelia.IoConfiguration;

namespace qualelia
{
	#region interfaces
	public interface IHPCiRequestInfoProvider
	{
		CHPCiRequestInfo GetInfo();
		void Close(ContinueModeEnum continueMode);
	}

	public interface IHPCiValidateCallback
	{
		void ShowHPCiValidateDialog(IHPCiRequestInfoProvider infoProvider);
		void FatalErrorOccured(string msg);
	}
	#endregion
}
