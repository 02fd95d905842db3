/*
 * Entry point of the installer. It parses command-line switches, lets only one instance run
 * through a named mutex, and applies a chosen UI culture when one is set. It then runs the
 * Installer either directly or behind MainForm. The exit code is 1 when the installer reports that
 * a reboot is required and 0 otherwise. Helpers read embedded resources from the calling assembly
 * and write them to disk.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.IO;

namespace qualelia.Installer.FOBDNetwork
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Switches are matched case-insensitively. /I: or /I= takes the rest of the argument
            // as the interface name, which arrives upper-cased because it is cut from the
            // upper-cased text. Exceptions from the installer are swallowed, which leaves the exit
            // code at 0.
            int retVal = 0;
            using (Mutex mutex = new Mutex(false, "qualeliaFODNetworkInst"))
            {
                bool autorun = false;
                bool noGui = false;
                bool remove = false;
                string itfName = "";
                for (int i = 0; i < args.Length; i++)
                {
                    string argUpper = args[i].ToUpper();
                    if (argUpper == "/AUTORUN")
                        autorun = true;
                    else if (argUpper == "/NOGUI")
                        noGui = true;
                    else if (argUpper == "/REMOVE")
                        remove = true;
                    else if (argUpper.StartsWith("/I:") || argUpper.StartsWith("/I="))
                        itfName = argUpper.Substring(3);
                }
                // WaitOne(0) does not block, so a second instance gets the error box at once. The
                // mutex is released in finally only by the instance that acquired it.
                if (mutex.WaitOne(0, false))
                {
                    // An invalid culture name throws and is ignored, leaving the thread culture
                    // unchanged.
                    if (SelectedLanguage != "")
                    {
                        try
                        {
                            selectedCulture = new System.Globalization.CultureInfo(SelectedLanguage);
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
                        Installer inst = new Installer(autorun, noGui, remove, itfName);
                        if (noGui)
                            inst.Run();
                        else
                            Application.Run(new MainForm(inst, autorun, remove));

                        if (inst.RebootRequired)
                            retVal = 1;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.MutexFailText, Properties.Resources.MutexFailCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return retVal;
        }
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
        /// Initialised to the culture of the thread that runs the static initialiser, and replaced
        /// in Main when SelectedLanguage is set.
        /// </summary>
        static System.Globalization.CultureInfo selectedCulture = Thread.CurrentThread.CurrentCulture;
        public static string SelectedLanguage = "";

        /// <summary>
        /// Reads an embedded resource whose manifest name is this namespace plus the given name;
        /// e.g. "setup.bin" is looked up as qualelia.Installer.FOBDNetwork.setup.bin in the calling
        /// assembly. Returns null on an empty name, a missing resource or any exception.
        /// </summary>
        public static byte[] ExtractResourceBytes(string resource)
        {
            if (string.IsNullOrEmpty(resource))
                return null;
            try
            {
                Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(string.Format("{0}.{1}", typeof(Program).Namespace, resource));
                if (stream == null)
                {
                    return null;
                }
                byte[] bytes = new byte[(int)stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the resource bytes to destPath, replacing any existing file. Returns false on an
        /// empty path, a missing resource or a write error.
        /// </summary>
        public static bool ExtractResource(string resource, string destPath)
        {
            if (string.IsNullOrEmpty(destPath))
                return false;
            var data = ExtractResourceBytes(resource);
            if (data == null)
                return false;
            try
            { 
                System.IO.File.WriteAllBytes(destPath, data);
                return true;
            }
            catch (Exception)
            { 
            }
            return false;
        }
    }
}
