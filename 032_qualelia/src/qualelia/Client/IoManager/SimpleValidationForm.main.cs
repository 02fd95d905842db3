namespace qualelia.Client.IoManager
{
	// The validation form as the checks of the configuration objects (iocalv.ioccc) report to it.
	public partial class SimpleValidationForm : IQualeliaCallback
	{
		/// <summary>A message of a check; with bOverwrite it replaces the last one.</summary>
		public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
		{
			int imageIndex = type == qualeliaMessageType.Information ? 54 : type == qualeliaMessageType.Warning ? 53 : type == qualeliaMessageType.Error ? 52 : 55;
			AddMessage(type, msg, imageIndex, bOverwrite);
		}

		/// <summary>The check ended; the caller shows the form when it failed.</summary>
		public void Finished()
		{
		}
	}
}
