using System;
using System.IO;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace qualelia.S7Adb
{
	/// <summary>This is main class of S7 addressbook generator API.
	/// Using this class you can generate an offline addressbook.
	/// It is recommended to run GetPrograms() static method first, which
	/// returns a list of all programs inside a project.
	/// The conversion of project to list of signals is done in Convert().
	/// This method is computationally very expensive and can take several seconds.
	/// The remaining methods can be used to export the address list in several formats.</summary>
	public unsafe partial class S7AddressbookGenerator
	{
		//pointer to wrapped c++ instance
		CS7AdbGen *generator;

        // TIA project handled by this generator
        S7TiaProject tiaProject;

        // interface to report to
        // note that this is static for the simple reason of being able
        // to use native delegates
        static IS7AdbProgressReporter reporter;

        /// <summary>
        /// Set by Initialize(); constructors call Initialize() only while this is false, so the
        /// static setup runs once per process.
        /// </summary>
        static bool bIsInitialized = false;

		/// <summary>Gets a list of programs inside the project. This is a light weight method.
		/// projectPath must be the path of either the Step7 project file (.s7p) or a TIA project file (.ap*).</summary>
		public static S7Program[] GetPrograms(string projectPath)
		{
			// Checked here so a missing project fails up front with FileNotFoundException, before
			// choosing between the TIA and Step7 readers.
			if (!File.Exists(projectPath))
				throw new FileNotFoundException();

			// Any extension other than .s7p counts as TIA, so a misnamed or unknown file goes to
			// the TIA reader.
			if (S7AddressbookGenerator.IsTiaProject(projectPath))
				return S7TiaProject.GetPrograms(projectPath);
			else
				return S7AddressbookGenerator.GetStep7Programs(projectPath);
		}

		/// <summary>Determines whether the specified project path is a TIA project file.</summary>
		public static bool IsTiaProject(string projectPath)
		{
			// ToLower uses the current culture; GetExtension returns an empty string for a path
			// with no extension, which then counts as TIA.
			var ext = Path.GetExtension(projectPath).ToLower();
			return !ext.StartsWith(".s7p");
		}


        /// <summary>Clears the AGL cache, which is used to expedite TIA project handling.</summary>
        public static void ClearTiaProjectCache()
        {
            S7TiaProject.ClearAglCache();
        }

        /// <summary>Constructs a new S7AddressbookGenerator object for conversion of step 7 projects.
        /// <param name="progReporter">implemeter of progress reporting interface</param>
        /// <param name="logFile">Path and name of logfile or null</param>
        /// <param name="workDir">directory in which temp files will be written</param>
        /// <param name="konFile">Path and name of connection file or null to take path from registry</param>
        /// </summary>
        public S7AddressbookGenerator(IS7AdbProgressReporter progReporter, string logFile, string workDir, string konFile)
        {
            // initialize only when run for the first time
            if (!bIsInitialized)
                Initialize();

            //create working directory
            if (!Directory.Exists(workDir))
                Directory.CreateDirectory(workDir);

            // The reporter is static and shared, so a second generator replaces the first one's
            // reporter and Close() on either clears it for both.
            reporter = progReporter;

            // create string pointers from string parameters
            IntPtr pLogFile = Marshal.StringToHGlobalAnsi(logFile);
            // StringToHGlobalAnsi returns IntPtr.Zero for null, so a null logFile or konFile
            // reaches native code as a null pointer.
            IntPtr pWorkDir = Marshal.StringToHGlobalAnsi(workDir);
            IntPtr pKonFile = Marshal.StringToHGlobalAnsi(konFile);

            // create native generator instance
            CS7AdbGen* pNew = (CS7AdbGen*)NativeMethods.@new(88u);
            try
            {
                // If the native constructor throws, the catch frees the raw memory and rethrows,
                // so the three string buffers below stay allocated.
                generator = (pNew != null) ? NativeMethods.ConstructAdbGen(pNew, (sbyte*)pLogFile.ToPointer(), (sbyte*)pWorkDir.ToPointer(), (sbyte*)pKonFile.ToPointer()) : null;
            }
            catch
            {
                NativeMethods.delete(pNew, 88u);
                throw;
            }

            // The buffers are freed only after construction, so the native side must have finished
            // reading or copied them by then.
            Marshal.FreeHGlobal(pLogFile);
            Marshal.FreeHGlobal(pWorkDir);
            Marshal.FreeHGlobal(pKonFile);

            tiaProject = null;
            SetupNativeLanguage();
            // Keeps this object reachable until the native calls above have completed.
            GC.KeepAlive(this);
        }

        /// <summary>Constructs a new S7AddressbookGenerator object for conversion of TIA portal projects.
        /// <param name="progReporter">implemeter of progress reporting interface</param>
        /// </summary>
        public S7AddressbookGenerator(IS7AdbProgressReporter progReporter)
        {
            // initialize only when run for the first time
            if (!bIsInitialized)
                Initialize();

            reporter = progReporter;

            // A null native generator means a TIA instance, so Abort() and Close() skip the native
            // calls.
            generator = null; // no native wrapper for TIA integration

            tiaProject = null;
            SetupNativeLanguage();
        }

        /// <summary>Makes API to abort current convert process</summary>
        public void Abort()
        {
            // check if we are a step 7 project handler
            if (generator != null)
                NativeMethods.SetAdbGenFlag(this.generator);

            // else stay silent, since there is nothing to abort
            GC.KeepAlive(this);
        }

        /// <summary>Closes generator session, closes all resources</summary>
        public void Close()
        {
            //free resources of TIA project
            if (tiaProject != null)
            {
                // Freeing the TIA project releases its symbolic handle before the native generator
                // is torn down.
                tiaProject.Close();
                tiaProject = null;
            }

            // free also generator
            if (null != generator)
            {
                // The generator is closed before its memory is deleted, and the field is set to
                // null so a second Close() does nothing.
                NativeMethods.AGL_CloseGenerator(this.generator);
                NativeMethods.delete(generator, 88u);
                generator = null;
            }

            // Clearing the static reporter stops callbacks to the host, including any for other
            // generator instances.
            reporter = null;

            GC.KeepAlive(this);
        }

        /// <summary>Disconnect from CPU.</summary>
        /// <param name="deviceNr">number of device returned from AGL_OpenDevice</param>
        /// <param name="connNr">connection number returned from AGL_PLCConnect</param>
        public void DisconnectFromPlc(int deviceNr, int connNr)
        {
            // Teardown runs in reverse of setup: connection, adapter, line and finally the device.
            NativeMethods.AGL_PLCDisconnect(connNr, 1, 0);
            NativeMethods.AGL_ExitAdapter(deviceNr, 1, 0);
            NativeMethods.AGL_HangUp(deviceNr, 1, 0);
            NativeMethods.AGL_CloseDevice(deviceNr);
            GC.KeepAlive(this);
        }

        // static callbacks for reporting progress and status to main program
        internal unsafe static void ReportStatus(sbyte* status, int progress)
        {
            // The reporter is null before construction and after Close(); native callbacks that
            // arrive then are dropped.
            if (S7AddressbookGenerator.reporter != null)
            {
                // The native status text is read as a null-terminated 8-bit string.
                string str = new string(status);
                S7AddressbookGenerator.reporter.ReportStatus(str, progress);
            }
        }
        internal static void ReportStatus(string status, int progress)
        {
            if (S7AddressbookGenerator.reporter != null)
                S7AddressbookGenerator.reporter.ReportStatus(status, progress);
        }
        internal static void ReportProgress(int progress)
        {
            if (S7AddressbookGenerator.reporter != null)
                S7AddressbookGenerator.reporter.ReportProgress(progress);
        }
        internal static void ReportError(string msg)
        {
            if (S7AddressbookGenerator.reporter != null)
                S7AddressbookGenerator.reporter.ReportError(msg);
        }

        internal static byte[] EncodeInUTF8(string str)
        {
            // The extra byte holds a zero terminator for native callers; new arrays start zeroed,
            // so it is already zero. For example, "Ä" gives two UTF-8 bytes plus the terminator,
            // three in all.
            byte[] buffer = new byte[Encoding.UTF8.GetByteCount(str) + 1];
            Encoding.UTF8.GetBytes(str, 0, str.Length, buffer, 0);
            return buffer;
        }

		//check if scl symbol file comes from the downloaded data or is taken from the s7 project
		bool CheckSclSourcePath(string sclPath, int programId)
		{
			// Any failure, such as a missing field or an unparsable id, is logged to the debug
			// output and counts as "not downloaded".
			try
			{
                // check if scl file is copied to CPU
                string s7links = Path.Combine(sclPath, "s7links.dbf");
                // Without s7links.dbf the SCL files are taken to come from the project, not from
                // downloaded data.
                if (!File.Exists(s7links))
					return false;
				
				//seems to be downloaded, check if the OB1 of project is the OB1 in the scl file
				using (CDbfFile dbfFile = new CDbfFile(s7links))
				{
					int fldTOI = dbfFile.GetFieldIndex("TOI");
					int fldRefId = dbfFile.GetFieldIndex("RID");

					// Only the first record with RID 99 is checked; if there is no such record the
					// result is false.
					while (dbfFile.NextRecord())
					{
						//OB1 has rid 99
						if (dbfFile[fldRefId].Trim() != "99")
							continue;

						//record 99 is OB1 in scl source list
						int id = int.Parse(dbfFile[fldTOI].Trim());
						// True only when the TOI of that record equals the program id passed in.
						return (id == programId);
					}
				}
			}
			catch(Exception ex)
			{
				Debug.WriteLine(string.Format("Error retrieving SCL files: {0}", ex.Message));
			}


			return false;
		}

		void SetupNativeLanguage()
		{
			// The native UI language follows the current .NET UI culture, so native messages match
			// the host language.
			NativeMethods.SetThreadUILanguage((ushort)CultureInfo.CurrentUICulture.TextInfo.LCID);
			GC.KeepAlive(this);
		}
	}
}
