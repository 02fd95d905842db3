/*
 * Defines kinds of notification action and a monitor contract that receives notifications along
 * with their sender.
 */
namespace qualelia.CaptureCAM.Synchronization
{
	public enum NotifyAction
	{
		None,
		Update,
		Synchronize,
		Release,
		EndOfEnum
	}

	public interface ISyncMonitor
	{
		void Notify(object sender, SyncMonitorNotifyArgs e);
	}
}
