/*
 * Entry point for the desktop client. Main first installs handlers for UI-thread, app-domain and
 * unobserved task exceptions. It then runs a chain of command-line checks (restart wait,
 * inactivity notice, single-instance reuse, help), each of which can end start-up early. After
 * that it sets the UI culture, configures and opens a file logger, and runs the main form until it
 * closes. Shutdown steps then run in order before the logger is closed. The static yr holds the
 * main form so the thread-exception handler can parent its dialogs to it.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using qualelia.Logging;
using System.Threading;
using System.Text;


namespace qualelia
{
	public class ibabz
	{
		/// <summary>
		/// Main form instance, set by RunMainForm before the message loop starts; OnThreadException
		/// reads it to own its dialogs.
		/// </summary>
		public static ibabc yr = null;
		/// <summary>
		/// Culture name chosen by SetLanguage; stays empty when no language was given or the stored
		/// one was rejected.
		/// </summary>
		public static string ys = "";

		[STAThread]
		static void Main(string[] a)
		{
			Thread mainThread = Thread.CurrentThread;
			mainThread.Name = "Main UI thread";
			// Mono cannot set the apartment of a running thread (ThreadStateException); [STAThread]
			// already asks for it.
			try { mainThread.SetApartmentState(ApartmentState.STA); } catch (ThreadStateException) { }
			// Handlers are attached before any other work so failures in the start-up checks are
			// logged too; CatchException sends UI-thread exceptions to OnThreadException rather
			// than the app-domain handler.
			Application.ThreadException += OnThreadException;
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
			System.Threading.Tasks.TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The checks run in this order, and each returns true when this process should stop
			// without showing the main form.
			if (WaitForRestart(a))
				return;
			if (ShowInactivityMessage(a))
				return;
			if (ReuseExistingClient(a))
				return;
			if (ShowCommandLineHelp(a))
				return;

			SetLanguage(a);

			qualelia.Client.ClientConfiguration.SetConfigurationFileName(a);

			qualelia.Logging.Loggers.FileLogger fileLogger = null;
			// Any failure while building the logger leaves fileLogger null, and start-up continues
			// without a log file.
			try
			{
				// name of log file
				string szLogFilename = qualelia.Utility.ClientPath.GetAbsolutePath(@"log\cytaRio.log");
				// make backup of log file
				qualelia.Utility.FileBackup.Backup(szLogFilename, qualelia.Utility.ClientPath.GetAbsolutePath("log"), "cytaRio", 10, 10);

				fileLogger = qualelia.Logging.Logger.CreateFileLogger(szLogFilename, "{ts} [{ln}] [{ti}: {tn}] : {msg}");
				// switch on auto split
				fileLogger.DailyString = "cytaRio v" + Client.ClientVersion.GetVersionString() + "\r\n";
				fileLogger.MakeDailyArchive = true;
				//initial settings
                
                fileLogger.IsBufferingEnabled = true;
                fileLogger.IsContextEnabled = true;
				fileLogger.AutoFlushInterval = 1000;
                fileLogger.BufferSize = 1000;
                fileLogger.Level = Level.All;
			}
			catch(Exception)
			{
			}
			qualelia.Logging.qualeliaLogger.Logger = fileLogger;
			// If Open throws, the logger is dropped so later log calls don't go to a logger that
			// never opened.
			try
			{
				if(qualelia.Logging.qualeliaLogger.Logger != null)
					qualelia.Logging.qualeliaLogger.Logger.Open();
			}
			catch(Exception)
			{
				qualelia.Logging.qualeliaLogger.Logger = null;
			}

			qualelia.Logging.qualeliaLogger.Log(Level.Debug, Environment.OSVersion.ToString());
			qualelia.Logging.qualeliaLogger.Log(Level.Debug, "cytaRio v" + Client.ClientVersion.GetVersionString());
			// Created before the main form and released with ioca only after the form has closed.
			ioch logSvcHndlr = new ioch();

			Client.qualeliaCaptureCAMLoader.LoadCaptureCAM();

			var mv = new DBCloud.DbConfigurationService();
			Server.Archiver.DBLevelConfiguration.ProvideDbLevelConfigurationService(mv);

			// Blocks until the main form closes; every cleanup step below runs only after the
			// message loop ends.
			RunMainForm();
			
			Client.ibacg.ibaa.ibab(); // delete obsolete snapshots

			ibaaj.ibaa.ibaa(); // no more reconnects; close the server connections left

			logSvcHndlr.ioca();

			Client.qualeliaCaptureCAMLoader.UnloadCaptureCAM();

			if(qualelia.Logging.qualeliaLogger.Logger != null)
				qualelia.Logging.qualeliaLogger.Logger.Close();
		}

		static private void RunMainForm()
		{
			LoaderForm loader = new LoaderForm();
			// The loader window reaches the main form through ibaa before Application.Run; the
			// out-of-memory dialog also needs it.
			loader.Text = ibalm.ibaa("Initializing");
			yr = new ibabc();

			yr.ibaa = loader;
			Application.Run(yr);

		}

		static private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				var exc = e.ExceptionObject as Exception;
				// ExceptionObject need not be an Exception, so anything else is logged through
				// ToString, or as "null".
				if (exc != null)
				{
					qualelia.Logging.qualeliaLogger.LogFormat(Level.Exception, "Unhandled exception occurred (CurrentDomain): {0}", exc.ToString());
				}
				else
				{
					qualelia.Logging.qualeliaLogger.LogFormat(Level.Exception, "Unhandled exception occurred (CurrentDomain): unmanaged data {0}",
						e.ExceptionObject != null ? e.ExceptionObject.ToString() : "null");
				}

				// for non-terminating exceptions, there is no need to close (and re-open for next call, because not recreated!) the logger
				if (e.IsTerminating)
				{
					// Logger is null when opening failed; the resulting exception is swallowed by
					// the catch below.
					qualeliaLogger.Logger.Close();
				}
			}
			catch (Exception) { }

			// signal termination to OS ...
			// process will be terminated by CLR after return from handler
			if (e.IsTerminating)
			{
				// Exit code -2 marks an app-domain-level termination, while UI-thread failures
				// exit with -1.
				Environment.Exit(-2);
			}

		}

		static private void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			try
			{
				qualelia.Logging.qualeliaLogger.LogFormat(Level.Exception, "Unhandled exception occurred (ThreadException): {0}", e.Exception.ToString());

				OutOfMemoryException exc = e.Exception as OutOfMemoryException;
				// An out-of-memory error with a loader form offers a restart; on OK, ibaa(false)
				// starts a new copy that keeps its /lang arguments, and this process then exits.
				if (exc != null && yr.ibaa != null)
				{
					OutOfMemoryRestartForm dlg = new OutOfMemoryRestartForm(yr.ibaa, exc);
					if (dlg.ShowDialog(yr) == DialogResult.OK)
					{
						ibaa(false);
					}
				}
				else
				{
					// the classic thread exception window
					ThreadExceptionDialog dlg = new ThreadExceptionDialog(e.Exception);
					// Cancel is the only path that returns and lets the application keep running;
					// every other choice, and the out-of-memory path, ends in
					// Environment.Exit(-1).
					if (dlg.ShowDialog(yr) == DialogResult.Cancel)
						return;
				}
				// for non-terminating exceptions, there is no need to close (and re-open for next call, because not recreated!) the logger
				qualeliaLogger.Logger.Close();
			}
			catch (Exception) { }

			// instead of Application.Exit(); -> returning would continue at point of exception
			Environment.Exit(-1);
		}

		static private void OnUnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
		{
			try
			{
				var exc = e.Exception;
				// The exception is only logged; nothing else is done with it here.
				qualelia.Logging.qualeliaLogger.LogFormat(Level.Exception, "Unobserved task exception occurred: {0}", exc.ToString());
			}
			catch (Exception) { }
		}

		static private void SetLanguage(string[] a)
		{
			//parse command line for language parameter
			for (int i = 0; i < a.Length; i++)
			{
				// The uppercased copy is used only for matching, and the value is cut from the
				// original string so its case is kept, e.g. "/lang:de-DE" yields "de-DE".
				string args = a[i].ToUpper();
				if (args.StartsWith("/LANG:"))
				{
					try
					{
						string lang = a[i].Substring(6, args.Length - 6);
						System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(lang);

						System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
						System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = ci;
						ys = ci.Name;
					}
					catch (Exception) { }
					// The first /lang: argument wins even if its culture is rejected; in that case
					// the stored setting is not read and ys stays empty.
					return;
				}
			}

			//look in ini file after restored language setting
			ys = Utility.Profiler.ReadProfileString("Client", "Language", "");
			//check setting
			if (ys != "")
			{
				try
				{
					// Sets the culture for the current thread and as the default for new threads,
					// and normalises ys to ci.Name.
					System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(ys);
					System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
					System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = ci;
					ys = ci.Name;
				}
				catch(Exception)
				{
					// An invalid stored name is cleared so ys never holds a rejected culture.
					ys = "";
				}
			}

		}


		static private bool ReuseExistingClient(string[] commandLine)
		{
			// With AllowOnlyOneClient set, the instance check alone can end start-up; otherwise
			// only a /reuse argument, in any case, triggers it.
			if (Client.ClientPreferences.AllowOnlyOneClient && Client.ClientInstanceDetect.CheckSingleInstance())
				return true;

			//if /reuse is specified on commandline
			//and there is a client already active show it
			for (int i = 0; i < commandLine.Length; i++)
			{
				string args = commandLine[i].ToUpper();

				if ((args == "/REUSE") && Client.ClientInstanceDetect.CheckSingleInstance())
					return true;

			}
			return false;
		}

		static private bool WaitForRestart(string[] commandLine)
		{
			//Restart client -> wait for other client to terminate before starting initialization
			for (int i = 0; i < commandLine.Length; i++)
			{
				string args = commandLine[i].ToUpper();
				int processId;
				// For example, "/restart:4321" gives processId 4321, and the loop returns on the
				// first argument that parses.
				if (args.StartsWith("/RESTART:") && int.TryParse(args.Substring(9), out processId))
				{
					try
					{
						Process process = Process.GetProcessById(processId);
						// If the old process is still running after 10 seconds, this one quits; if
						// it has already gone, GetProcessById throws and start-up proceeds.
						if (!process.WaitForExit(10000))
						{
							return true; //restart not possible
						}
						return false;
					}
					catch (Exception)
					{
						return false;
					}

				}
			}
			return false;
		}

		internal static void ibaa(bool removeLang)
		{
			try
			{
				//Restart client
				ProcessStartInfo startInfo = new ProcessStartInfo(Application.ExecutablePath);
				StringBuilder arguments = new StringBuilder();
				// Index 0 of GetCommandLineArgs is the program path, so copying starts at 1; any
				// old /restart argument is replaced by this process id, and matching here is
				// case-sensitive.
				arguments.Append("/restart:" + Process.GetCurrentProcess().Id.ToString());

				string[] commandLine = System.Environment.GetCommandLineArgs();
				for (int i = 1; i < commandLine.Length; i++)
				{
					if (!commandLine[i].StartsWith("/restart"))
					{
						// removeLang drops /lang arguments, so the new copy reads its language
						// from the stored setting instead.
						if (!removeLang || !commandLine[i].StartsWith("/lang"))
							arguments.Append(" " + commandLine[i]);
					}
				}
				startInfo.Arguments = arguments.ToString();
				Process.Start(startInfo);
			}
			catch (Exception) { }
		}

		static private bool ShowInactivityMessage(string[] commandLine)
		{
			//show info when auto closed
			for (int i = 0; i < commandLine.Length; i++)
			{
				string args = commandLine[i].ToUpper();
				// Any argument beginning with /inactivity, in any case, shows the notice and ends
				// start-up.
				if (args.StartsWith("/INACTIVITY"))
				{
					MessageBox.Show(ibalm.ibaa("AutoCloseClientMessage"),
						ibalm.ibaa("AutoCloseClientTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return true;
				}
			}
			return false;
		}

		static private bool ShowCommandLineHelp(string[] commandLine)
		{
			//show command line options dialog
			for (int i = 0; i < commandLine.Length; i++)
			{
				// Matched without upper-casing; start-up ends once the help dialog has closed.
				if (commandLine[i].StartsWith("/?"))
				{
					CommandLineHelpForm dialog = new CommandLineHelpForm();
					dialog.ShowDialog();
					return true;
				}
			}
			return false;
		}

	}
}
