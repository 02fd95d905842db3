// The translation service the client's printer and main window call (QualeliaAnalyzer.LanguageSupport):
// its texts are the client's own resources (ClientResources), looked up through the client's localizer.
global using LanguageSupport = QualeliaAnalyzer.LanguageSupport;

namespace QualeliaAnalyzer
{
	internal class LanguageSupport
	{
		private static LanguageSupport instance;

		public static LanguageSupport Instance
		{
			get { return instance ?? (instance = new LanguageSupport()); }
		}

		/// <summary>Makes the service ready before the first window asks for a text.</summary>
		public static void Initialize()
		{
			instance = new LanguageSupport();
		}

		/// <summary>The text of the key in the current UI language.</summary>
		public string GetTranslation(string key)
		{
			return qualelia.Localizer.GetString(key);
		}
	}
}
