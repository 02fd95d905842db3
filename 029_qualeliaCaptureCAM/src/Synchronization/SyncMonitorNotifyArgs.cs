/*
 * Carries a NotifyAction and an optional extra object. The parameterless constructor sets the
 * action to None, and Extra starts out null.
 */
using System;

namespace qualelia.CaptureCAM.Synchronization
{
    public class SyncMonitorNotifyArgs
    {
		public NotifyAction Action
		{
			get { return action; }
			set { action = value; }
		}

		public object Extra
		{
			get { return extra; }
			set { extra = value; }
		}
        
		public SyncMonitorNotifyArgs(NotifyAction action)
		{
			this.action = action;
		}

		public SyncMonitorNotifyArgs()
		{
			this.action = NotifyAction.None;
		}

		private NotifyAction action;
		private object extra = null;
    }
}
