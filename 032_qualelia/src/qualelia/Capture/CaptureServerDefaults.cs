namespace qualelia.Capture
{
    /// <summary>Defaults of the capture server's settings.</summary>
    public static class CaptureServerDefaults
    {
        /// <summary>The HMI data port the server listens on unless a module sets another (the settings page's initial port).</summary>
        public const int PdaDataPortNr = 4170;
    }
}
