/*
 * Sets up and tears down the client when it runs hosted as an ActiveX control. InitInstance first
 * picks a data folder by OS version and roots all client paths under it plus the process name. It
 * then opens a rotated, buffered file log and marks several components as running in ActiveX mode.
 * Last, it starts licensing, time zone detection and the switchboard. ExitInstance reverses this,
 * using the static tzDetection field and the global logger that InitInstance set.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace qualelia.Client
{
    public class CPdaActiveXStartup
    {
        /// <summary>
        /// Stays null until InitInstance runs; ExitInstance closes it and sets it back to null, so
        /// a second ExitInstance skips it.
        /// </summary>
        private static TimeZoneDetection tzDetection; // reference required to enable autoupdate thread

        public static void InitInstance()
        {
            // set default for App
            string CommonAppDataPath;

            // A major version below 6 uses the all-users common folder; 6 and above use the
            // per-user local folder. For example, 5.1 takes the first branch and 6.1 the second.
            if (Environment.OSVersion.Version.Major < 6) // XP
            {
                // Windows XP = "C:\Documents and Settings\All Users\Application Data\"
                CommonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            else // Vista and major versions to come
            {
                CommonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            // standard production mode
            CommonAppDataPath = Path.Combine(CommonAppDataPath, "qualelia\\cytaRioActiveX");

            Process p = Process.GetCurrentProcess();

            // Ending the root with the process name gives each host process its own folder under
            // qualelia\cytaRioActiveX.
            string appPath = Path.Combine(CommonAppDataPath, p.ProcessName);

            qualelia.Utility.ClientPath.SetRootPath(appPath);

            ClientInstanceControl.IsActiveX = true;

            // logfile
            qualelia.Logging.Loggers.FileLogger fl = null;
            try
            {
                string logFile = qualelia.Utility.ClientPath.GetAbsolutePath("cytaRioActiveXLog.txt");

                // Runs before the logger is created, so the previous log file is handled before
                // the new logger opens that path.
                qualelia.Utility.FileBackup.Backup(logFile, qualelia.Utility.ClientPath.GetAbsolutePath(""), "cytaRioActiveXLog",
                    10, 10);

                fl = qualelia.Logging.Logger.CreateFileLogger(logFile, "{ts} [{ln}] [{ti}: {tn}] : {msg}");
                fl.IsBufferingEnabled = true;
                fl.IsContextEnabled = true;
                fl.AutoFlushInterval = 1000;
                fl.BufferSize = 1000;
                fl.Level = qualelia.Logging.Level.All;
            }
            catch (Exception) { }
            // Assigned whether or not the try block threw, so the global logger may be null here.
            qualelia.Logging.qualeliaLogger.Logger = fl;

            // If Open throws, the global logger is cleared, so the Log calls below and the Close
            // in ExitInstance see null.
            try
            {
                if (qualelia.Logging.qualeliaLogger.Logger != null)
                    qualelia.Logging.qualeliaLogger.Logger.Open();
            }
            catch (Exception) { qualelia.Logging.qualeliaLogger.Logger = null; }

            qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, Environment.OSVersion.ToString());
            qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Debug, "cytaRio v" + CPdaVersion.ProductVersion);

            qualelia.View.Utility.RippleDateTimePicker.IsActiveX = true;
            qualelia.View.Utility.RepositoryItemChannelTreeEdit.IsActiveX = true;

            // Negates the current value, so each call to InitInstance flips its sign.
            qualelia.Utility.ProcessPath.idGuiThread *= -1;
            qualelia.Utility.ProcessPath.processName = string.Format("{0}\\{1}\\{2} (Active-X)", Environment.MachineName, Environment.UserName, p.ProcessName);
            qualelia.Utility.ProcessPath.fRegisteredAtLicenseServer = false;

            ClientConfiguration.SavePasswordPda = true;
            ClientConfiguration.SavePasswordHd = true;

            GercLicense.Initialize();

            tzDetection = new TimeZoneDetection();

            // Initialized last, after paths, logging, licensing and time zone detection are set
            // up.
            CPdaSwitchboard.Instance.Initialize();
        }

        /// <summary>
        /// Shutdown order is database manager, alias handling, time zone detection and then the
        /// logger, so the logger is still open while the earlier parts close.
        /// </summary>
        public static void ExitInstance()
        {
            // close databasemanager
            CPdaDatabaseManager.DeInit();

            // close alias handling
            CAliasHandling.DeInit();

            // close timezone detection
            if (tzDetection != null)
            {
                tzDetection.Close();
                tzDetection = null;
            }

            // shut down logger
            if (qualelia.Logging.qualeliaLogger.Logger != null)
                    qualelia.Logging.qualeliaLogger.Logger.Close();
        }
    }
}
