/*
 * Declares the callback contract a WCF service uses to push validation messages and nested context
 * markers back to its client. Every operation is one-way, so the server never waits for a reply.
 */
using System.ServiceModel;

namespace qualelia.Capture
{
	public enum WCFValidationMessageType { Info = 0, Warning = 1, Error = 2 }

	[ServiceContract]
	public interface IWCFValidationCallback
	{
		[OperationContract(IsOneWay = true)]
		void Report(WCFValidationMessageType level, string message);
		[OperationContract(IsOneWay = true)]
		void EnterContext(bool bShowAlways, string msg, int imageIndex);
		[OperationContract(IsOneWay = true)]
		void LeaveContext();
	} // interface IWCFValidationCallback
}
