/*
 * Declares callbacks through which long operations report messages, found objects, dialogs and
 * progress. Each numbered version extends the previous one, and the dialog versions add message
 * boxes built from Windows Forms types.
 */
using System.Windows.Forms;

namespace qualelia
{
	public interface IQualeliaCallback
	{
		void Report(qualeliaMessageType type, string msg, bool bOverwrite);
		void Finished();
	}

	public interface IQualeliaCallback2 : IQualeliaCallback
	{
		void ObjectFound(string key, object foundObject);
	}

	public interface IQualeliaCallback3 : IQualeliaCallback2
	{
		void Report(StatusMessage msg);
	}

	public interface IQualeliaDialogCallback : IQualeliaCallback
	{
		DialogResult ShowDialog(string text, string caption,
								MessageBoxButtons buttons,
								MessageBoxIcon icon);
	}

	/// <summary>
	/// Inherits both branches, so one implementer serves as a plain callback, a dialog callback and
	/// a status-message callback.
	/// </summary>
	public interface IQualeliaDialogCallback2 : IQualeliaDialogCallback, IQualeliaCallback3
	{
		DialogResult ShowDialog(StatusMessage text, StatusMessage caption,
								MessageBoxButtons buttons,
								MessageBoxIcon icon);

		void Cancel();
	}
	
	public interface IQualeliaProgressReporter
	{
		void ReportProgress(int percent, string msg);
		void Completed(System.Exception error);
	}
}
