namespace IoUpload
{
    /// <summary>
    /// The configuration the SIMOLINK upload dialog (SimolinkUploadForm) edits and uploads: reset after loading,
    /// flash erase, simulation, a comment, and the user's channel settings, one per row of the dialog (seven).
    /// </summary>
    public class IOConfiguration
    {
        public bool LoadReset { get; set; }
        public bool FlashErase { get; set; }
        public bool SimulationActive { get; set; }
        public string Comments { get; set; } = "";
        public UserConfig[] UserConfigs { get; } = new UserConfig[] { new UserConfig(), new UserConfig(), new UserConfig(), new UserConfig(), new UserConfig(), new UserConfig(), new UserConfig() };
    }
}
