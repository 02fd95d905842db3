/*
 * Completion arguments adding the DoWork result, which AsyncWorker leaves null when the work
 * threw.
 */
using System;

namespace qualelia.Controls
{
	public class WorkerCompletedEventArgs : WorkerResultEventArgs
	{
		public readonly object Result;

		public WorkerCompletedEventArgs(object pResult, Exception pError, bool pCanceled)
			: base(pError, pCanceled)
		{
			this.Result = pResult;
		}
	}
}
