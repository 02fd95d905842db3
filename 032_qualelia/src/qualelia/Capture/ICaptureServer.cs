namespace qualelia.Capture
{
    /// <summary>
    /// A screen capture server the acquisition server connected to (DiagCommandType.qualelia_CaptureServerConnect):
    /// its version ("NotConnected" once the connection is lost), a screenshot of a monitor (image file bytes,
    /// empty when that monitor is not there), the test of a storage path, and closing the connection.
    /// </summary>
    public interface ICaptureServer
    {
        string Version { get; }

        byte[] GetScreenshot(int monitorIndex);

        /// <summary>Tells whether the server can write to the path with the user's rights; false gives the reason in <paramref name="error"/>.</summary>
        bool TestPath(string path, string user, string password, ref string error);

        void Disconnect();
    }
}
