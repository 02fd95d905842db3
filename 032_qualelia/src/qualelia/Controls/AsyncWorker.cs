/*
 * Runs DoWork subscribers on a thread-pool thread through delegate BeginInvoke, then raises
 * RunWorkerCompleted from the completion callback with the result, any exception and the Cancel
 * flag. Both ProgressChanged and RunWorkerCompleted go through InvokeDelegate. It calls each
 * subscriber separately and posts the call to the subscriber's thread when its target is an
 * ISynchronizeInvoke that needs it. A DoWork handler can call ReportProgress and poll
 * CancellationPending, which CancelAsync sets under a lock on this instance. RunWorkerAsync with
 * no DoWork subscriber returns without raising any event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace qualelia.Controls
{
	public class AsyncWorker : Component
	{
		/// <summary>
		/// Multicast list of DoWork subscribers; RunWorkerAsync wraps the whole list so they run in
		/// order on one pool thread.
		/// </summary>
		private WorkerDoWorkEventHandler doWorkHandler;

		private WorkerProgressEventHandler progressHandler;

		private WorkerCompletedEventHandler completedHandler;

		/// <summary>
		/// Set by CancelAsync and cleared at each RunWorkerAsync.
		/// </summary>
		private bool cancellationPending;

		private bool reportsProgress;

		private bool supportsCancellation;

		public event WorkerDoWorkEventHandler DoWork
		{
			add
			{
				// Lock-free subscribe: the combined list is stored only if the field still holds
				// the list read before. If another thread changed it, CompareExchange returns the
				// newer list and the loop retries; the other accessors repeat this with Remove or
				// other fields.
				WorkerDoWorkEventHandler handler = this.doWorkHandler;
				WorkerDoWorkEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerDoWorkEventHandler value2 = (WorkerDoWorkEventHandler)Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerDoWorkEventHandler>(ref this.doWorkHandler, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				WorkerDoWorkEventHandler handler = this.doWorkHandler;
				WorkerDoWorkEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerDoWorkEventHandler value2 = (WorkerDoWorkEventHandler)Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerDoWorkEventHandler>(ref this.doWorkHandler, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		public event WorkerProgressEventHandler ProgressChanged
		{
			add
			{
				WorkerProgressEventHandler handler = this.progressHandler;
				WorkerProgressEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerProgressEventHandler value2 = (WorkerProgressEventHandler)Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerProgressEventHandler>(ref this.progressHandler, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				WorkerProgressEventHandler handler = this.progressHandler;
				WorkerProgressEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerProgressEventHandler value2 = (WorkerProgressEventHandler)Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerProgressEventHandler>(ref this.progressHandler, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		public event WorkerCompletedEventHandler RunWorkerCompleted
		{
			add
			{
				WorkerCompletedEventHandler handler = this.completedHandler;
				WorkerCompletedEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerCompletedEventHandler value2 = (WorkerCompletedEventHandler)Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerCompletedEventHandler>(ref this.completedHandler, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				WorkerCompletedEventHandler handler = this.completedHandler;
				WorkerCompletedEventHandler handler2;
				do
				{
					handler2 = handler;
					WorkerCompletedEventHandler value2 = (WorkerCompletedEventHandler)Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<WorkerCompletedEventHandler>(ref this.completedHandler, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		/// <summary>
		/// Calls subscribers one by one so each can be marshalled to its own target's thread; a
		/// null list raises nothing.
		/// </summary>
		private void InvokeDelegate(Delegate del, params object[] objects)
		{
			Delegate obj = del;
			if (obj == null)
			{
				return;
			}
			Delegate[] invocationList = obj.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				this.InvokeSingle(invocationList[i], objects);
			}
		}

		private void InvokeSingle(Delegate method, object[] objects)
		{
			try
			{
				// A target that reports InvokeRequired, such as a control called from the pool
				// thread, gets the call posted with BeginInvoke without waiting; otherwise the
				// handler runs synchronously here.
				ISynchronizeInvoke synchronizeInvoke = method.Target as ISynchronizeInvoke;
				if (synchronizeInvoke != null)
				{
					if (!synchronizeInvoke.InvokeRequired)
					{
						method.DynamicInvoke(objects);
					}
					else
					{
						synchronizeInvoke.BeginInvoke(method, objects);
					}
				}
				else
				{
					method.DynamicInvoke(objects);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs on the pool thread after DoWork ends. EndInvoke rethrows any exception from a
		/// handler; then Result stays null and the exception goes into Error. Cancel is read either
		/// way.
		/// </summary>
		private void WorkCompletedCallback(IAsyncResult asyncResult)
		{
			WorkerDoWorkEventHandler handler = (WorkerDoWorkEventHandler)((AsyncResult)asyncResult).AsyncDelegate;
			WorkerDoWorkEventArgs doWorkArgs = (WorkerDoWorkEventArgs)asyncResult.AsyncState;
			object invokeResult = null;
			Exception thrownException = null;
			try
			{
				handler.EndInvoke(asyncResult);
				invokeResult = doWorkArgs.Result;
			}
			catch (Exception ex)
			{
				thrownException = ex;
			}
			WorkerCompletedEventArgs e = new WorkerCompletedEventArgs(invokeResult, thrownException, doWorkArgs.Cancel);
			this.OnRunWorkerCompleted(e);
		}

		protected virtual void OnRunWorkerCompleted(WorkerCompletedEventArgs e)
		{
			this.InvokeDelegate(this.completedHandler, new object[] { this, e });
		}

		protected virtual void OnProgressChanged(WorkerProgressEventArgs e)
		{
			this.InvokeDelegate(this.progressHandler, new object[] { this, e });
		}

		public void RunWorkerAsync()
		{
			this.RunWorkerAsync(null);
		}

		public void RunWorkerAsync(object args)
		{
			// Cleared first so a cancel request from an earlier run does not stop this one.
			this.cancellationPending = false;
			if (this.doWorkHandler != null)
			{
				WorkerDoWorkEventArgs obj = new WorkerDoWorkEventArgs(args);
				AsyncCallback callback = new AsyncCallback(this.WorkCompletedCallback);
				try
				{
					// Delegate BeginInvoke needs a single target, so the multicast list's Invoke
					// is wrapped in a new delegate.
					WorkerDoWorkEventHandler worker = new WorkerDoWorkEventHandler(this.doWorkHandler.Invoke);
					// The args object is also the async state, so WorkCompletedCallback reads the
					// Result and Cancel the handler set on it.
					worker.BeginInvoke(this, obj, callback, obj);
				}
				catch (Exception)
				{
				}
			}
		}

		public void ReportProgress(int pProgress)
		{
			this.ReportProgress(pProgress, null);
		}

		/// <summary>
		/// Reports are dropped while WorkerReportsProgress is false; otherwise they may come from
		/// the pool thread and are marshalled per subscriber.
		/// </summary>
		public void ReportProgress(int pProgress, object pStatusText)
		{
			if (this.WorkerReportsProgress)
			{
				WorkerProgressEventArgs e = new WorkerProgressEventArgs(pProgress, pStatusText);
				this.OnProgressChanged(e);
			}
		}

		public void CancelAsync()
		{
			// The lock pairs with the one in CancellationPending so the worker thread sees the
			// flag set elsewhere.
			lock (this)
			{
				this.cancellationPending = true;
			}
		}

		public bool CancellationPending
		{
			get
			{
				bool pending;
				lock (this)
				{
					pending = this.cancellationPending;
				}
				return pending;
			}
		}

		public bool WorkerSupportsCancellation
		{
			get
			{
				lock (this)
				{
					return this.supportsCancellation;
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

		public bool WorkerReportsProgress
		{
			get
			{
				lock (this)
				{
					return this.reportsProgress;
				}
			}
			set
			{
				lock (this)
				{
					this.reportsProgress = value;
				}
			}
		}
	}
}
