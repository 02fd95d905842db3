/*
 * Shared enums for install results, log severity and driver package kind. IProgressLogger is the
 * callback through which installer code reports messages and progress to its host.
 */
using System;
using qualelia.Installer.WDMDrv.Properties;

namespace qualelia.Installer.WDMDrv
{
    public enum InstallResult
    {
        Success,
        Failed,
        Cancelled
    };

    public enum ReportLevel
    {
        /// <summary>
        /// Enums default to zero, so an uninitialized ReportLevel reads as Invalid.
        /// </summary>
        Invalid = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Debug = 4,
        InfoTitle = 5
    }

    public enum DriverPackageType
    {
        PciDriver = 0,
        FobUsbDriver = 1
    }

    // interface to tell progress and logging to the outside
    public interface IProgressLogger
    {
        void Log(ReportLevel lvl, string msg);
        void Progress(double pct);
    }
}
