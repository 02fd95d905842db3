/*
 * Progress report with a value, not range-checked, and an optional status object, passed unchanged
 * to ProgressChanged subscribers.
 */
using System;

namespace qualelia.Controls
{
	public class WorkerProgressEventArgs : EventArgs
	{
		public readonly int ProgressPercentage;

		public readonly object StatusText;

		public WorkerProgressEventArgs(int pProgress, object pStatusText)
		{
			this.ProgressPercentage = pProgress;
			this.StatusText = pStatusText;
		}
	}
}
