using System;
using System.Collections;
using System.Threading;

using qualelia.Logging;

namespace qualelia.Driver
{
	/// <summary>
	/// Class storing data tasks for data handling thread.
	/// </summary>
	internal class DataHandlingThread : IDisposable
	{
		/// <summary>
		/// Helper class storing task data.
		/// </summary>
		private class BackgroundTask
		{
			public BackgroundTask(OPCItem an_iiDriverItem, qualelia.IoDataMessage am_iiDataMessage, DateTime a_ProcessDateTime, DateTime a_AddTimestampDateTime)
			{
				this.ItemToBeUpdated = an_iiDriverItem;
				this.DataMessage = am_iiDataMessage;
				this.ProcessDateTime = a_ProcessDateTime;
				this.AddTimestampDateTime = a_AddTimestampDateTime;
			}

			public OPCItem ItemToBeUpdated;
			public qualelia.IoDataMessage DataMessage;
			public DateTime ProcessDateTime;
			public DateTime AddTimestampDateTime;

		}


		/// <summary>
		/// Queue with information about tasks
		/// </summary>
		private Queue BackgroundTasks;

		/// <summary>
		/// Waiting handle used to signal the DataHandling thread
		/// when new tasks are added to the queue
		/// </summary>
		private AutoResetEvent DataAddedEvent;

		/// <summary>
		/// Data handling thread instance
		/// </summary>
		private Thread IncomingDataThread;

		/// <summary>
		/// Bool to request exit
		/// </summary>
		private bool ExitThread;


		/// <summary>
		/// Constructor
		/// </summary>
		public DataHandlingThread()
		{
			BackgroundTasks = Queue.Synchronized(new Queue());
			DataAddedEvent = new AutoResetEvent(false);
		}

		/// <summary>
		/// Destructor. "Close" thread, so exit will
		/// not be blocking.
		/// </summary>
		~DataHandlingThread()
		{			
			// From the finalizer, only the exit flag is set; waiting on the thread or touching the
			// event could block or use an already finalized object.
			this.Close(false);
		}

		/// <summary>
		/// Close thread by requesting exit. Waits for thread to exit
		/// before returning.
		/// </summary>
		/// <param name="an_Dispose"></param>
		protected void Close(bool an_Dispose)
		{
			// request thread to exit
			ExitThread = true;

			if (an_Dispose)
			{
				// The handling thread waits on this event, so it is signalled to let the thread
				// notice the exit flag.
				DataAddedEvent.Set();
				
				// wait for it to exit
				if (IncomingDataThread != null)
				{
					IncomingDataThread.Join();
				}
			}
		}

		/// <summary>
		/// IDisposable implementation. Close the thread.
		/// </summary>
		public void Dispose()
		{
			this.Close(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Start the thread.
		/// </summary>
		public void Start()
		{
			// also: serves as a kind of reset of StopThread
			this.Stop();

			// Stop has already joined any earlier thread, so clearing the flag here cannot revive
			// it.
			ExitThread = false;

			IncomingDataThread = new Thread(new ThreadStart(this.HandleIncomingData));
			IncomingDataThread.Priority = ThreadPriority.AboveNormal;
			IncomingDataThread.Name = "Data handling thread";

			// As a background thread, it does not keep the process alive at shutdown.
			IncomingDataThread.IsBackground = true;
			IncomingDataThread.Start();
		}

		/// <summary>
		/// Stop execution of the thread.
		/// </summary>
		public void Stop()
		{
			if (IncomingDataThread == null)
			{
				return;
			}

            this.ExitThread = true;
            this.DataAddedEvent.Set();

            IncomingDataThread.Join();

            IncomingDataThread = null;
		}

		/// <summary>
		/// Notify thread of the information required to handle new
		/// data.
		/// </summary>
		/// <param name="an_OPCItem"></param>
		/// <param name="am_DataMessage"></param>
		/// <param name="a_ProcessDateTime"></param>
		public void Update(OPCItem an_OPCItem, qualelia.IoDataMessage am_DataMessage, DateTime a_ProcessDateTime, DateTime a_AddTimestampDateTime)
		{
			// store task to be processed
			this.BackgroundTasks.Enqueue(new BackgroundTask(an_OPCItem, am_DataMessage, a_ProcessDateTime, a_AddTimestampDateTime));

			// signal the event to wake up background processing thread
			this.DataAddedEvent.Set();
		}

		/// <summary>
		/// Throw away queued data
		/// </summary>
		public void ClearBufferedData()
		{
			this.BackgroundTasks.Clear();
		}

		/// <summary>
		/// Method executed on the dedicated data handling thread.
		/// Waits for data to arrive, then passes the data to its destination item for
		/// further processing.
		/// </summary>
		private void HandleIncomingData()
		{
			qualeliaLogger.Log(Level.Debug,"Data handling thread is started");
			try
			{
				// ExitThread is checked only after a wake-up, so exiting needs both the flag and a
				// Set on the event.
				while (!ExitThread)
				{
					// wait for data
					this.DataAddedEvent.WaitOne();

					// handle process data
					while (this.BackgroundTasks.Count > 0)
					{
						BackgroundTask ToBeProcessed = null;
						lock (this.BackgroundTasks.SyncRoot)
						{
							if (this.BackgroundTasks.Count > 0)
							{
								ToBeProcessed = (BackgroundTask)this.BackgroundTasks.Dequeue();
							}
						}
						if (ToBeProcessed == null)
						{
							break;
						}

						// One item's failure is logged and the loop continues with the remaining
						// tasks.
						try
						{
                            ToBeProcessed.ItemToBeUpdated.HandleNewData(ToBeProcessed.DataMessage, ToBeProcessed.ProcessDateTime, ToBeProcessed.AddTimestampDateTime);
						}
						catch (Exception ex)
						{
							qualeliaLogger.DebugFormat("item.Server.HandleNewData threw an exception: {0}", ex.ToString());
						}
					}
				}
			}
			catch (Exception Ex)
			{
				// catch errors or Thread.Interrupt() to make sure thread exits gracefully
				qualeliaLogger.DebugFormat("Data handling thread has encountered an error: {0}", Ex.ToString());
			}

			// Tasks left after exit are dropped rather than processed.
			this.BackgroundTasks.Clear();
			qualeliaLogger.Log(Level.Debug,"Data handling thread is stopped");
		}

	}
}
