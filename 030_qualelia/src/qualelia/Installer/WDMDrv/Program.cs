/*
 * Starts the installer process. Main parses command-line switches, lets only one instance run at a
 * time through a named mutex, applies a selected culture when one is set, and then runs the
 * Installer either without a window or behind MainForm. The exit code is 1 when the Installer
 * reports that a reboot is required and 0 otherwise, including after a swallowed exception. The
 * static helpers read embedded resources from the calling assembly and write them to disk,
 * reporting failure as null or false instead of throwing.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qualelia.Installer.WDMDrv.Properties;

namespace qualelia.Installer.WDMDrv
{
    internal static class Program
    {
        /// <summary>
        /// Empty means the current thread culture is kept; Main builds a CultureInfo from this only
        /// when it is non-empty.
        /// </summary>
        public static string SelectedLanguage = "";

        /// <summary>
        /// Starts as the culture of the thread that first uses Program, so SetThreadCulture without
        /// a selected language reapplies that culture.
        /// </summary>
        private static CultureInfo selectedCulture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            int res = 0;
            using (Mutex m = new Mutex(false, "quaneNo"))
            {
                bool bAutorun = false;
                bool bNoGui = false;
                bool bRemove = false;
                string instPath = "";
                for (int i = 0; i < args.Length; i++)
                {
                    // Switches are matched case-insensitively by upper-casing each argument;
                    // unknown ones are ignored, and a later /I overrides an earlier one. The
                    // install path is cut from the upper-cased argument, so /i:c:\drv arrives as
                    // C:\DRV.
                    var arg = args[i].ToUpper();
                    if (arg == "/AUTORUN")
                        bAutorun = true;
                    else if (arg == "/NOGUI")
                        bNoGui = true;
                    else if (arg == "/REMOVE")
                        bRemove = true;
                    else if (arg.StartsWith("/I:") || arg.StartsWith("/I="))
                        instPath = arg.Substring(3);
                }

                // WaitOne(0) doesn't block: when another process holds the mutex, this one shows
                // an error box and exits with 0.
                if (m.WaitOne(0))
                {

                    if (SelectedLanguage != "")
                    {
                        try
                        {
                            // An invalid culture name throws; the exception is ignored and the
                            // culture stays unchanged.
                            selectedCulture = new CultureInfo(SelectedLanguage);   
                            SetThreadCulture();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    try
                    {
                        Installer installer = new Installer(bAutorun, bNoGui, bRemove, instPath);
                        // Without a GUI, Run does the work on this thread and returns when it is done;
                        // with a GUI, the form drives it and Application.Run returns when the window closes.
                        if (bNoGui)
                            installer.Run();
                        else
                            Application.Run(new MainForm(installer, bAutorun, bRemove));
                        // Reached after the run without a window returns, or after the window
                        // closes.
                        if (installer.RebootRequired)
                            res = 1;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Released only inside the branch that acquired it, since ReleaseMutex on
                        // a mutex this thread doesn't own throws.
                        m.ReleaseMutex();
                    }
                }
                else
                {
                    MessageBox.Show(Resources.MutexFailText, Resources.MutexFailCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return res;
        }
           /// <summary>
           /// Sets both the UI culture (used for resource lookup) and the formatting culture; any
           /// failure is ignored.
           /// </summary>
           public static void SetThreadCulture()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = selectedCulture;
                Thread.CurrentThread.CurrentCulture = selectedCulture;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks up a manifest resource named namespace + "." + resource in the assembly that
        /// called this method; for example, "setup.inf" becomes
        /// "qualelia.Installer.WDMDrv.setup.inf". An empty name, a missing resource or an exception
        /// gives null.
        /// </summary>
        public static byte[] ExtractResourceBytes(string resource)
		{
			if(string.IsNullOrEmpty(resource))
				return null;
			try
			{
				Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(typeof(Program).Namespace + "." + resource);
				if (stream == null)
					return null;
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				return buffer;
			}
			catch(Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns false for an empty destination, a missing resource or a failed write; an
		/// existing file at destPath is overwritten.
		/// </summary>
		public static bool ExtractResource(string resource, string destPath)
		{
			if(string.IsNullOrEmpty(destPath))
				return false;
			var bytes = ExtractResourceBytes(resource);
			if (bytes == null)
				return false;
			try
			{
				File.WriteAllBytes(destPath, bytes);
				return true;
			}
			catch (Exception)
			{ }
			return false;
			
			
		}
    }
}
