/*
 * Starts a single-instance tray application. It parses the command-line switches, then tries to
 * take a named mutex. If it gets the mutex, it applies the requested UI culture, runs
 * StatusContext until exit, and releases the mutex afterwards. If another instance holds the
 * mutex, it finds that instance's window by title and sends it a message instead.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using qualelia.Logging;
using System.Globalization;

namespace qualelia.S7AnaProxy
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            using (Mutex mutex = new Mutex(false, "qualeliaS7XplrProxyMutex"))
            {
                bool show = false;
                bool toggleAuto = false;
                for (int i = 0; i < args.Length; ++i)
                {
                    string upper = args[i].ToUpper();
                    if (upper == "/SHOW")
                    {
                        show = true;
                    }
                    else if(upper == "/TOGGLE_AUTO")
                    {
                        toggleAuto = true;
                    }
                    else if (upper.StartsWith("/LANG:"))
                    {
                        // Takes the text from the original argument so its casing is kept, so
                        // "/lang:de-DE" yields "de-DE".
                        SelectedLanguage = args[i].Substring(6, upper.Length - 6);
                    }
                }

                // With /TOGGLE_AUTO, a launch waits up to 30 seconds for a running instance to
                // release the mutex. Otherwise it checks once without waiting.
                TimeSpan waitTime = toggleAuto ? TimeSpan.FromSeconds(30) : TimeSpan.Zero;

                if (mutex.WaitOne(waitTime, false))
                {
                    if (SelectedLanguage != "")
                    {
                        try
                        {
                            // An unknown culture name throws here, and the empty catch leaves the
                            // default UI culture in place.
                            CultureInfo ci = new CultureInfo(SelectedLanguage);
                            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
                        }
                        catch (Exception) { }
                    }
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    try
                    {
                        Application.Run(new StatusContext(show, toggleAuto));
                    }
                    catch (Exception) { }
                    finally
                    {
                        // Runs even if Run throws, so a later launch can still acquire the mutex.
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    IntPtr handle = User32.FindWindow(null, "S7AProxyStatusMessageWindow");
                    // FindWindow returns zero when no window has that title, so the message is
                    // sent only to an existing window.
                    if (handle.ToInt32() != 0)
                    {
                        User32.SendMessage(handle, 33089u, 0, 0);
                    }
                }
            }
        }

        public static string SelectedLanguage = "";
    }
}
