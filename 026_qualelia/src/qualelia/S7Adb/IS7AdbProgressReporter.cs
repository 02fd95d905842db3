namespace qualelia.S7Adb
{
    /// <summary>Receives the status, progress (0 to 100) and errors of an address book generation.</summary>
    public interface IS7AdbProgressReporter
    {
        void ReportStatus(string status, int progress);
        void ReportProgress(int progress);
        void ReportError(string msg);
    }
}
