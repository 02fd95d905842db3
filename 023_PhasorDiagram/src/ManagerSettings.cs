namespace PhasorDiagram
{
	/// <summary>
	/// this class serves as an entry point for all settings that may be loaded /saved (i.e. from Xml)
	/// </summary>
	class ManagerSettings
	{
		public GridSettings GridSetting;
		public ResourceSettings ResSettings;
        public PrintSettings PrintSettings;

        /// <summary>
        /// Gathers grid, resource and print settings for the given host, with display settings read
        /// from the registry.
        /// </summary>
        public ManagerSettings(bool bPLRHost)
		{
			this.GridSetting = new GridSettings(bPLRHost);
			this.ResSettings = ResourceSettings.LoadFromRegistry(bPLRHost);
			this.PrintSettings = new PrintSettings();
		}

	}
}
