/*
 * Arguments given to DoWork handlers: the RunWorkerAsync argument, a settable Result, and the
 * inherited Cancel flag reported on completion.
 */
using System.ComponentModel;

namespace qualelia.Controls
{
	public class WorkerDoWorkEventArgs : CancelEventArgs
	{
		private object result;

		public readonly object Argument;

		public object Result
		{
			get
			{
				return this.result;
			}
			set
			{
				this.result = value;
			}
		}

		public WorkerDoWorkEventArgs(object pArgument)
		{
			this.Argument = pArgument;
		}
	}
}
