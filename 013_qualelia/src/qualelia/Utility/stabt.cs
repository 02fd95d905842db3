using System;
using System.ComponentModel;
using System.Threading;

namespace qualelia.Utility
{
    /// <summary>
    /// Simple Thread Component.
    /// </summary>
    public class ThreadWorker : System.ComponentModel.Component
    {

        public event WorkerDoWorkEventHandler DoWork;

        public event WorkerProgressEventHandler ProgressChanged;

        public event WorkerCompletedEventHandler RunWorkerCompleted;

        bool cancellationPending = false;
        bool reportsProgress = false;  // supports progress report
        bool supportsCancellation = false;  // supports cancel

        /// <summary>
        /// Helper to invoke from same thread as required
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="args"></param>
		private void RaiseEvent(System.Delegate handler, params object[] args)
		{
			System.Delegate d = handler;
			if (d == null)
				return;

			Delegate[] r = d.GetInvocationList();

			foreach (Delegate r1 in r)
				InvokeHandler(r1, args);
		}

		/// <summary>
		/// A target that implements ISynchronizeInvoke, such as a control, gets the call on its own
		/// thread. The call is posted with BeginInvoke, so the worker never waits for the UI.
		/// Exceptions from a handler run directly are swallowed.
		/// </summary>
		private void InvokeHandler(System.Delegate handler, object[] args)
		{
			try
			{
				ISynchronizeInvoke si = handler.Target as ISynchronizeInvoke;
				if (si != null)
				{
					if (!si.InvokeRequired)
						handler.DynamicInvoke(args);
					else
						si.BeginInvoke(handler, args);
				}
				else
					handler.DynamicInvoke(args);

			}
			catch (Exception)
			{
				//accessing target seems not to be possible!
			}

		}


		/// <summary>
		/// this are non-synchronous
		/// </summary>
		/// <param name="ar"></param>
		private void WorkCompleted(IAsyncResult ar)
		{
			// The cast relies on delegate BeginInvoke, which is supported only on .NET Framework,
			// where the IAsyncResult is a remoting AsyncResult.
			WorkerDoWorkEventHandler dowork = (WorkerDoWorkEventHandler)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			WorkerDoWorkEventArgs e = (WorkerDoWorkEventArgs)ar.AsyncState;

			object result = null;
			Exception error = null;
			try
			{
				dowork.EndInvoke(ar);
				result = e.Result;
			}
			catch (Exception x)
			{
				error = x;
			}

			// invoke in appropriate thread
			WorkerCompletedEventArgs e2 = new WorkerCompletedEventArgs(result, error, e.Cancel);

            OnRunWorkerCompleted(e2);

        }

        // call in thread
        protected virtual void OnRunWorkerCompleted(WorkerCompletedEventArgs e)
        {
            RaiseEvent(RunWorkerCompleted, this, e);
        }

        // call in thread
        protected virtual void OnProgressChanged(WorkerProgressEventArgs e)
        {
            RaiseEvent(ProgressChanged, this, e);
        }

		/// <summary>
		/// Begins An Asynchronous Operation
		/// </summary>
		public void RunWorkerAsync()
		{
            RunWorkerAsync(null);
		}

        /// <summary>
        /// Begins An Asynchronous Operation
        /// </summary>
        /// <param name="argument">Parameter</param>
        public void RunWorkerAsync(object argument)
        {
			// The flag is reset on every start, so a CancelAsync issued before this call has no
			// effect.
			cancellationPending = false; // nicht abgebrochen

			// Start The Asynchronous Operation.
			// be sure there is a method asigned to delegate
			if (DoWork != null)
			{
				WorkerDoWorkEventArgs e = new WorkerDoWorkEventArgs(argument);
				AsyncCallback workercallback = new AsyncCallback(WorkCompleted);

				try
				{
					// Delegate BeginInvoke requires exactly one subscriber; with more it throws,
					// and that exception is reported through RunWorkerCompleted, so nothing runs.
					DoWork.BeginInvoke(this, e, workercallback, e);
				}
				catch (Exception x)
				{
					// the operation could not be started
					OnRunWorkerCompleted(new WorkerCompletedEventArgs(null, x, false));
				}
			}
        }

        /// <summary>
        /// Reports Progress on the background task
        /// </summary>
        /// <param name="percentProgress"></param>
        public void ReportProgress(int percentProgress)
        {
            ReportProgress(percentProgress, null);
        }

        /// <summary>
        /// Without WorkerReportsProgress, reports are dropped silently; percentProgress is not
        /// range-checked.
        /// </summary>
        public void ReportProgress(int percentProgress, object userState)
        {
            if (WorkerReportsProgress)
            {
                WorkerProgressEventArgs e = new WorkerProgressEventArgs(percentProgress, userState);
                OnProgressChanged(e);
            }
        }

		/// <summary>
		/// Cancels a background Task
		/// </summary>
		public void CancelAsync()
		{
			// Only sets a flag; the DoWork handler has to poll CancellationPending and stop on its
			// own. WorkerSupportsCancellation is not checked.
			lock (this)
			{
				cancellationPending = true;
			}
		}

		/// <summary>State of the thread</summary>
		/// <returns>received cancel from parent</returns>
		public bool CancellationPending
		{
			get
			{
				lock (this)
				{
					return cancellationPending;
				}//lock
			}
		}

        
		/// <summary>
		/// Gets or Sets a value indicating whether you can cancel background operation
		/// </summary>
		public bool WorkerSupportsCancellation
		{
			get
			{
				lock (this)
				{
					return supportsCancellation;
				}
			}

			set
			{
				lock (this)
				{
					this.supportsCancellation = value;
				}
			}
		}

		/// <summary>
		/// Gets or Sets a value indicating whether progress is reported
		/// </summary>
		public bool WorkerReportsProgress
		{
			get
			{
				lock (this)
				{
					return reportsProgress;
				}
			}
			set
			{
				lock (this)
				{
					reportsProgress = value;
				}
			}
		}
    }


	/// <summary>
	/// basics for all I do
	/// </summary>
	public class WorkerEventArgs : System.EventArgs
	{
		#region Felder
		protected bool cancel;
		#endregion

		#region Eigenschaften
		/// <summary>Gibt an oder legt fest, ob der Vorgang abgebrochen wird oder abgeschlossen wurde. </summary>
		/// <returns>true, wenn die Arbeit abgebrochen wird, ansonsten false.</returns>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}

		}
		#endregion

	}

    //verzögert abbrechbarer ereignis-aufruf
    public class WorkerDoWorkEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Felder
		object result;
		public readonly object Argument;	//input/Eingabe
		#endregion

		#region Eigenschaften

		/// <summary>Gibt das Ergebnis der Arbeit an oder legt es fest.</summary>
		public object Result
		{
			get
			{
				return result; //abhängig vom Argument vom Aufrufenden
			}
			set
			{
				result = value;
			}

		}

		#endregion
		#region Members

		/// <summary>Initialisiert eine neue Instanz mit dem angegebenen Argument.</summary>
		/// <param name="argument">Eingabe für die Arbeit</param>
		public WorkerDoWorkEventArgs(object argument) : base()
		{
			this.Argument = argument;
		}

		#endregion
	}

    /// <summary>
    /// ereignisargumente für den Fortschritt eines Threads
    /// </summary>
    public class WorkerProgressEventArgs : System.EventArgs
    {
		#region Felder
		public readonly int ProgressPercentage;	//output/Abschluss
		public readonly object UserState;	//input/Eingabe
		#endregion

        /// <summary>Initialisiert eine neue Instanz der Progress Klasse</summary>
		public WorkerProgressEventArgs(int progressPercentage, object userState)
        {
			ProgressPercentage = progressPercentage;
			UserState = userState;
        }
    }

	/// <summary> Arguments for Threadstop
	/// </summary>
	public class WorkerStoppedEventArgs : System.EventArgs
    {
		#region fields
		/// <summary>
		/// holds a possible exception
		/// </summary>
		public readonly System.Exception Error;

		/// <summary>
		/// stores cancelation information
		/// </summary>
		public readonly bool Cancelled;
	
		#endregion

		#region (Con/De)structors
		public WorkerStoppedEventArgs(System.Exception error, bool cancelled)
		{
			Error = error;
			Cancelled = cancelled;
		}
 	#endregion
	}

	public class WorkerCompletedEventArgs : WorkerStoppedEventArgs
    {
        #region fields
        /// <summary>
        /// holds the result of an asynchronous call delegate
        /// </summary>
        public readonly object Result;
        #endregion

        #region (Con/De)structors
        public WorkerCompletedEventArgs(object result, System.Exception error, bool cancelled)
            : base(error, cancelled)
		{
			Result = result;
		}
        #endregion
    }

    public delegate void WorkerDoWorkEventHandler(object sender, WorkerDoWorkEventArgs e);

    public delegate void WorkerProgressEventHandler(object sender, WorkerProgressEventArgs e);

    public delegate void WorkerCompletedEventHandler(object sender, WorkerCompletedEventArgs e);
}
