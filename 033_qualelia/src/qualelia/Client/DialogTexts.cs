using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>
	/// Texts of the open project dialog (OpenProjectForm) by their resource names; the formatted
	/// ones fill the text's placeholders {0}, {1}, ... with the arguments.
	/// </summary>
	internal static class StringTable
	{
		public static string ProjectFileFilter => ClientResources.GetResString("ProjectFileFilter");
		public static string RequestServerStop => ClientResources.GetResString("RequestServerStop");
		public static string ProjectAlreadyExists => ClientResources.GetResString("ProjectAlreadyExists");
		public static string ProjectLoadUserManagement => ClientResources.GetResString("ProjectLoadUserManagement");
		public static string ProjectLoadSAC => ClientResources.GetResString("ProjectLoadSAC");
		public static string LoadUserLayouts => ClientResources.GetResString("LoadUserLayouts");
		public static string SelectUsersForLoadLayout => ClientResources.GetResString("SelectUsersForLoadLayout");
		public static string Continue => ClientResources.GetResString("Continue");

		public static string ProjectAlreadyExistsEx(string newSize, DateTime newTimeUtc, string currentSize, DateTime currentTimeUtc)
		{
			return ClientResources.getFormat("ProjectAlreadyExistsEx", newSize, newTimeUtc.ToLocalTime(), currentSize, currentTimeUtc.ToLocalTime());
		}

		public static string ErrorServerConnectionLost(string server)
		{
			return ClientResources.getFormat("ErrorServerConnectionLost", server);
		}

		public static string DeleteProject(string name)
		{
			return ClientResources.getFormat("DeleteProject", name);
		}
	}

	/// <summary>Messages of the login and password dialogs by resource name, filled with the arguments.</summary>
	internal static class LocalizedMessages
	{
		public static string GetString(string name, params object[] args)
		{
			return ClientResources.getFormat(name, args);
		}
	}

	/// <summary>What the user chose for the retentive values of a project's modules.</summary>
	internal enum RetentiveResult
	{
		LoadAll,
		KeepCurrent,
		Cancel
	}

	/// <summary>
	/// Asks before a project is opened whether the retentive values it holds for its modules replace
	/// the server's current ones. Yes loads them all, No keeps the current values; with allowCancel the
	/// question also offers Cancel.
	/// </summary>
	internal static class RetentiveWarning
	{
		public static RetentiveResult WarningBeforeDownloadFile(IWin32Window owner, string caption, List<string> modules, bool allowCancel)
		{
			StringBuilder text = new StringBuilder(ClientResources.GetResString("RetentiveValuesInProject"));
			text.AppendLine();
			foreach (string module in modules)
				text.AppendLine().Append(module);
			DialogResult answer = MessageBox.Show(owner, text.ToString(), caption,
				allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (answer == DialogResult.Yes)
				return RetentiveResult.LoadAll;
			return answer == DialogResult.Cancel ? RetentiveResult.Cancel : RetentiveResult.KeepCurrent;
		}
	}

	public partial class OpenProjectForm
	{
		static readonly string[] SizeUnits = { "bytes", "KB", "MB", "GB", "TB" };

		/// <summary>
		/// Writes a file size as people read it into text (at most capacity characters): bytes below
		/// 1 KB, else the largest unit with three significant digits, e.g. 1536 gives "1.50 KB".
		/// </summary>
		static void HumanReadableFileSize(long size, StringBuilder text, int capacity)
		{
			double value = size;
			int unit = 0;
			while (Math.Abs(value) >= 1024 && unit < SizeUnits.Length - 1)
			{
				value /= 1024;
				unit++;
			}
			string s = unit == 0 ? size + " " + SizeUnits[0]
				: value.ToString(value < 10 ? "0.00" : value < 100 ? "0.0" : "0") + " " + SizeUnits[unit];
			text.Append(s.Length > capacity ? s.Substring(0, capacity) : s);
		}
	}
}

/// <summary>The message texts of the client's AD login (ADHelperImplementation) by resource name.</summary>
internal static partial class LanguageHelper
{
	public static string Format(string name, params object[] args)
	{
		return qualelia.Client.ClientResources.getFormat(name, args);
	}
}
