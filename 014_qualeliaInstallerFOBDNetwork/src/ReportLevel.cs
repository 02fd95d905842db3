namespace qualelia.Installer.FOBDNetwork
{
    /// <summary>
    /// Invalid is zero so an unset level is never taken for Info.
    /// </summary>
    public enum ReportLevel
    {
        Invalid = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Debug = 4
    }

    // interface to tell progress and logging to the outside (the installer; used by Network)
    public interface IProgressLogger
    {
        void Log(ReportLevel lvl, string msg);
        void Progress(double pct);
    }
}
