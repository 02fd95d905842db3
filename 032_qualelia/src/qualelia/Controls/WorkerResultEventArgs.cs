/*
 * Base completion arguments holding the exception from the background work, or null, and whether
 * it was cancelled.
 */
using System;

namespace qualelia.Controls
{
	public class WorkerResultEventArgs : EventArgs
	{
		public readonly Exception Error;

		public readonly bool Cancelled;

		public WorkerResultEventArgs(Exception errorException, bool backgroundTaskCanceled)
		{
			this.Error = errorException;
			this.Cancelled = backgroundTaskCanceled;
		}
	}
}
