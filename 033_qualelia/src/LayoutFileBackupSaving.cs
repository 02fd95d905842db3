/*
 * Collects the file names backed up during a layout save, and lets nested Begin/End pairs share
 * one LayoutSaver. BeginSaveLayout creates the saver on the outermost call and counts the depth.
 * BackupFile records names only while a saver exists. EndSaveLayout lowers the depth, drops the
 * saver when the depth returns to zero, and returns a copy of the names.
 */
using qualelia.Client.View;
using qualelia.Logging;
using System.Collections.Generic;

internal class LayoutFileBackupSaving : ILayoutFileBackupSaving
{
	public void BackupFile(string fileName)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return;
		}
		if (this.layoutSaver != null)
		{
			this.layoutSaver.AddFile(fileName);
		}
	}

	public void BeginSaveLayout()
	{
		// A saver that exists while the depth is zero is an inconsistent state, so the call logs
		// and returns without counting.
		if (this.layoutSaver != null && this.counter == 0)
		{
			qualeliaLogger.Log(Level.Warning, "BeginSaveLayout(): counter was 0 and layoutSaver was not null");
			return;
		}
		if (this.counter == 0)
		{
			this.layoutSaver = new LayoutSaver();
		}
		this.counter++;
	}

	public List<string> EndSaveLayout()
	{
		if (this.layoutSaver == null)
		{
			qualeliaLogger.Log(Level.Warning, "BeginSaveLayout() should be called before EndSaveLayout()");
			return new List<string>();
		}
		if (this.counter <= 0)
		{
			qualeliaLogger.Log(Level.Warning, "BeginSaveLayout() should be called before EndSaveLayout(), counter is " + this.counter);
			return new List<string>();
		}
		// Files is read before the saver can be cleared, so a nested end also returns names that
		// were added earlier in the outer save.
		ISet<string> files = this.layoutSaver.Files;
		this.counter--;
		if (this.counter == 0)
		{
			this.layoutSaver = null;
		}
		return new List<string>(files);
	}

	private LayoutSaver layoutSaver;

	private int counter;
}
