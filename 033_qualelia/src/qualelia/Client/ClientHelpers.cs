using System.Windows.Forms;

namespace qualelia.Client
{
	/// <summary>Shows and hides the client's tool strips (the toolbars menu).</summary>
	internal static class ToolStripHelper
	{
		public static void SetVisibility(ToolStrip toolStrip, bool visible)
		{
			toolStrip.Visible = visible;
		}
	}

	/// <summary>
	/// The user's choices kept between sessions: the interface language (empty for the system language),
	/// read from the profile entry the client writes it to (Client\Language).
	/// </summary>
	internal static class UserPreferences
	{
		private static string language;

		public static string Language
		{
			get { return language ?? (language = qualelia.Utility.Profiler.ReadProfileString("Client", "Language", "")); }
			set { language = value; }
		}
	}
}
