/*
 * Callbacks that report export progress, then completion with a success flag and error text.
 */
using System.Runtime.InteropServices;

namespace qualelia.CaptureCAM
{
	public interface ICCExportProgress
	{
		[return: MarshalAs(UnmanagedType.U1)]
		bool UpdateProgress(double percentage, long currentTime);
		void Finished([MarshalAs(UnmanagedType.U1)]bool bOk, string error);
	}

}
