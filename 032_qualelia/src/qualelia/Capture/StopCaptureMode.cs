namespace qualelia.Capture
{
    /// <summary>What becomes of the recorded files when a capture is stopped.</summary>
    public enum StopCaptureMode
    {
        KeepFiles
    }
}
