/*
 * Holds the settings for a firmware load and gathers its progress log. LogInfo and LogError append
 * timestamped lines to a buffer and forward them to Callback. Finish writes the buffer to the
 * debug log, reports the new serial if bWriteProductInfo is set, and calls Finished. A callback
 * that throws during a report is dropped, so later lines and Finish skip it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using qualelia.Logging;

namespace qualelia.Driver
{
	[Serializable]
	public class CFWArgs
	{
		public List<qualelia.IoConfiguration.PhysId> BoardIds;
		public String FirmwareFile;
		public bool Verify;
		public qualelia.IQualeliaCallback Callback;
		public String Downloader;
		public String Comment;
		public bool bWriteProductInfo;
		public int SerialNr;

		/// <summary>
		/// These fields are not serialized, so a deserialized copy starts with no log and no
		/// power-cycle flag.
		/// </summary>
		[NonSerialized]
		private StringBuilder sb = null;
		[NonSerialized]
		private int prevPos = 0;
		[NonSerialized]
		private bool bPowerCycleRequired = false;

		public CFWArgs(List<qualelia.IoConfiguration.PhysId> boards, String file, String downloader)
		{
			BoardIds = boards;
			FirmwareFile = file;
			Downloader = downloader;
			Comment = String.Empty;
			sb = null;
		}

		public void PowerCycleIsRequired()
		{
			// Notifies only the first time for each object.
			if (!bPowerCycleRequired)
			{
				bPowerCycleRequired = true;
				IQualeliaCallback2 cb2 = Callback as IQualeliaCallback2;
				if (cb2 != null)
				{
					try
					{
						cb2.ObjectFound("POWERCYCLE_REQUIRED", true);
					}
					catch (Exception) { }
				}
			}
		}

		public void LogError(String message)
		{
			DateTime d = DateTime.Now;
			String line = String.Format("{0} : **** ERROR ***** : {1}", d.ToString("HH:mm:ss.fff"), message);
			if (sb == null)
			{
				sb = new StringBuilder();
				sb.AppendLine("Loading firmware:");
				prevPos = 0;
			}
			sb.AppendLine(line);
			if (Callback != null)
			{
				try
				{
					Callback.Report(qualeliaMessageType.Error, line, false);
				}
				catch (Exception)
				{
					// Dropping the callback stops all further reports, including Finished.
					Callback = null;
				}
			}
		}

		public void LogInfo(String message, [MarshalAs(UnmanagedType.U1)] bool bOverwrite)
		{
			DateTime d = DateTime.Now;
			String line = String.Format("{0} : {1}", d.ToString("HH:mm:ss.fff"), message);
			if (sb == null)
			{
				sb = new StringBuilder();
				sb.AppendLine("Loading firmware:");
				prevPos = 0;
			}
			// prevPos marks the start of the last info line, so an overwrite also removes any
			// error lines appended after it.
			if (bOverwrite && (sb.Length > prevPos))
				sb.Remove(prevPos, sb.Length - prevPos);
			prevPos = sb.Length;
			sb.AppendLine(line);

			if (Callback != null)
			{
				try
				{
					Callback.Report(qualeliaMessageType.Info, line, bOverwrite);
				}
				catch (Exception)
				{
					Callback = null;
				}
			}
		}

		public void LogInfo(String message)
		{
			LogInfo(message, false);
		}

		public void Finish()
		{
			StringBuilder sb0 = sb;
			if (sb0 != null)
			{
				qualeliaLogger.Log(Level.Debug, sb0.ToString());
				// Cleared so that the next log call starts a new "Loading firmware:" header.
				sb = null;
			}
			if (bWriteProductInfo)
			{
				IQualeliaCallback2 cb2 = Callback as IQualeliaCallback2;
				if (cb2 != null)
				{
					try
					{
						cb2.ObjectFound("NEW_SERIAL", SerialNr);
					}
					catch (Exception) { }
				}
			}

			if (Callback != null)
			{
				try
				{
					Callback.Finished();
				}
				catch (Exception) { }
			}
		}
	}
}
