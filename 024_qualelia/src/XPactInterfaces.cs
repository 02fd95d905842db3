/*
 * Progress callbacks that report step or percent and a message, then end with Completed, which
 * gets an error text or, for XPact, the project and an exception. A validation dialog callback
 * takes a request info provider.
 */
using System;

namespace qualelia
{
	public interface IPaduSFWUpdateProgressReporter
	{
		void ReportProgress(int nrSteps, int currentStep, float percent, string msg);
		void Completed(string error);
	}

	public interface IXPactProgressReporter
	{
		void ReportProgress(int percent, string msg);
		void ReportError(string errorMsg);
		void Completed(Object project, Exception error);
	}

	public interface IXPAdvValidateCallback
	{
		void ShowXPAdvValidateDialog(IHPCiRequestInfoProvider infoProvider);
		void XPAdvFatalErrorOccured(string msg);
	}
}
