using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using System.Text;
using System.Linq;

namespace qualelia.S7Adb
{
	/// <summary>Provider for integration in the TIA portal project files
	/// Parsing is based on XML via XPath.</summary>
	internal partial class S7TiaProject
	{
		//path of TIA project file (.ap*)
		private string projPath;

		//path of AGLink file
		private string aglinkFile;

		//current unique ID (this is used as key in connection array)
		private int hRoot;

		//used to abort converting
		private bool bAbort;

		//loaded from agl export file?
		private bool bLoadFromFile;

		//List of language IDs where comments for symbols must be taken from
		//this set also defines the maximal number of comment columns in output
		HashSet<int> commentLangIds;

		//List of tables inside the XML file index via int (used in absolute address import)
		List<S7TiaDataBlock> Blocks;

		//List of PLC tables inside the XML file index via int (used in PLC tag import)
		List<S7TiaDataBlock> Tags;

		// offset and factor for progress report
		int progressOffset;
		/// <summary>
		/// Reported progress is progressMultiplier * progress + progressOffset. For example, a
		/// multiplier of 0.5 and an offset of 50 map 40 to 70.
		/// </summary>
		float progressMultiplier;

		//directory of cached AGL files
		private static string aglCachePath;

		static S7TiaProject()
		{
			aglCachePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			// The cache lives under the per-user local application data folder.
			aglCachePath = aglCachePath + "\\qualelia\\cytaRio\\S7Adb\\AglCache";
		}

		//constructor
		public S7TiaProject()
		{
			projPath = null;
			hRoot = 0;
			bAbort = false;
		}

		/// <summary>Gets the path of the TIA project.</summary>
		public string ProjectPath { get { return projPath; } }


		//close project and XML access
		public void Close()
		{
			// A handle of 0 means nothing is open, so Close() can be called more than once.
			int hRoot = this.hRoot;
			if (hRoot != 0)
			{
				NativeMethods.AGL_Symbolic_FreeHandle(hRoot);
				this.hRoot = 0;
			}
			GC.KeepAlive(this);
		}

		public void Abort()
		{
			this.bAbort = true;
		}

		/// <summary>Clears the cache of extracted AGL files stored in 
		/// %LOCALAPPDATA%\qualelia\cytaRio\S7Adb\AglCache</summary>
		public static void ClearAglCache()
		{
			Exception ex = null;
			try
			{
				if (System.IO.Directory.Exists(S7TiaProject.aglCachePath))
					System.IO.Directory.Delete(S7TiaProject.aglCachePath, true);
			}
			catch (Exception ex2)
			{
				ex = ex2;
			}

			if (ex != null)
				NativeMethods.WriteErrorMessage(string.Format("Failed to delete AGL cache {0}: {1}", S7TiaProject.aglCachePath, ex.Message));
		}

		// gets the cached AGL file of a TIA project, if it is up to date
		static string GetCachedAglFile(string tiaProjectFile)
		{
			try
			{
				if (!Directory.Exists(aglCachePath))
					return null;

				if (File.Exists(tiaProjectFile))
				{
					// The cache key is only the project file name, so projects with the same name
					// in different folders share one cache entry.
					string aglFile = Path.Combine(aglCachePath, Path.GetFileNameWithoutExtension(tiaProjectFile) + ".agl");
					if (File.Exists(aglFile))
					{
						DateTime projTime = File.GetLastWriteTimeUtc(tiaProjectFile);
						if (File.GetLastWriteTimeUtc(aglFile) == projTime)
							return aglFile;
					}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}


		// gets formated string of comments
		string GetCommentString(List<S7LocalizedComment> comments)
		{
			if (comments == null)
				return "";

            StringBuilder sb = new StringBuilder();
			foreach (S7LocalizedComment lc in comments)
			{
				// Gives comment<TAB>lcid pairs joined by tabs, for example "a\t1031\tb\t1033";
				// null gives an empty string.
				if (sb.Length > 0)
					sb.Append("\t");
                sb.Append(lc.Comment);
                sb.Append("\t");
                sb.Append(lc.LangId);
			}

			return sb.ToString();
		}

	
        // callback methods for progress and error report
		private void ReportProgress(int progress)
		{
			S7AddressbookGenerator.ReportProgress((int)(progressMultiplier * progress  + progressOffset));
		}
        void ReportError(string msg, int errorCode)
        {
            // When loading from an export file, errors are thrown instead of reported.
            // int.MaxValue means there is no error code.
            if (bLoadFromFile)
            {
                if (string.IsNullOrEmpty(msg) && errorCode != int.MaxValue)
                    NativeMethods.ThrowErrorCode(errorCode);
                else
                    NativeMethods.ThrowErrorCode(msg, errorCode);
            }
            else
            {
                // check error code
                if (errorCode != int.MaxValue)
                {
                    // The code is added as eight hex digits after its text.
                    if (string.IsNullOrEmpty(msg))
                        msg = string.Format("{0} (0x{1})", NativeMethods.GetSoftNETErrorString(errorCode), errorCode.ToString("X8"));
                    else
                        msg = string.Format("{0}: {1} (0x{2})", msg, NativeMethods.GetSoftNETErrorString(errorCode), errorCode.ToString("X8"));
                }

                // report up
                S7AddressbookGenerator.ReportError(msg);
            }

            GC.KeepAlive(this);
        }
	};

}
