/*
 * Builds and parses the string channel IDs used for signals, channel info fields, global info
 * fields and vectors of a loaded data file, each prefixed with the owning source's ID so channels
 * of different sources stay apart. Parse is the core: every query method calls it first and
 * returns a fallback (the ID itself, null, 1, empty string or an invalid type) when the ID is not
 * recognised. Display name, vector dimension and module name also look up the current file's IO
 * configuration through the owning FileDataSource, so their answers follow whatever file that
 * source has committed.
 */
using qualelia.Client.Data;
using qualelia.DatFile;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Data;
using System;
using System.Drawing;
using System.Linq;

namespace qualelia.View.GraphMan.Data
{
	internal class FileChannelIdParser : IChannelIdParser3
	{
		/// <summary>
		/// Owning source; read only for its CurrentFileInfo.IoConfig when resolving names, vector
		/// sizes and modules.
		/// </summary>
		private FileDataSource dataSource;
		/// <summary>
		/// Prefix on every created ID and required on every parsed one; FileDataSource.SourceID
		/// pushes changes here so both stay equal.
		/// </summary>
		private string sourceID;

		public FileChannelIdParser(string sourceID, FileDataSource dataSource)
		{
			this.sourceID = sourceID;
			this.dataSource = dataSource;
		}

		public string SourceID
		{
			get { return sourceID; }
			set { sourceID = value; }
		}

		/// <summary>
		/// Text signals get a "{text}" marker after the prefix, which Parse strips to tell
		/// TextSignal from Signal; the file signal ID follows a tab.
		/// </summary>
		public string CreateId(CFileSignal signal)
		{
			if (signal.IsText)
				return this.sourceID + "{text}" + signal.Id.ToString() + "\t" + signal.FileSignalId;
			return this.sourceID + signal.Id.ToString() + "\t" + signal.FileSignalId;
		}

		public string CreateId(CFileSignal signal, string infoField)
		{
			// The info field name sits between the signal part and the tab, which is where Parse
			// reads it as a ChannelInfo name.
			return this.sourceID + signal.Id.ToString() + infoField + "\t" + signal.FileSignalId;
		}

		public string CreateId(string infoField)
		{
			return this.sourceID + infoField;
		}

		public string CreateId(CGroup vector)
		{
			return PdaId.CreateVectorId(vector.Name);
		}

		public bool Parse(string id, out FileChannelType channelType, out SignalId sigId, out string fileSignalId, out string infoname)
		{
			channelType = FileChannelType.Invalid;
			sigId = SignalId.Unassigned;
			fileSignalId = null;
			infoname = null;

			// IDs belonging to another source, or null or empty ones, are rejected before anything
			// else is inspected.
			if (string.IsNullOrEmpty(id) || !id.StartsWith(this.sourceID))
				return false;
			id = id.Remove(0, this.sourceID.Length);

			// Vector ID
			if (PdaId.IsVectorId(id))
			{
				channelType = FileChannelType.Vector;
				// Drops the first three characters and the last one; for example a 10-character
				// vector ID leaves the 6 characters starting at index 3.
				infoname = id.Substring(3, id.Length - 4);
				return true;
			}

			// Text signal
			bool bIsText = false;
			if (id.StartsWith("{text}"))
			{
				bIsText = true;
				id = id.Substring("{text}".Length);
			}

			// detect fileSignalId
			string[] parts = id.Split('\t');
			if (parts.Length > 1)
				fileSignalId = parts[1];
			id = parts[0];

			int sigIdEnd = id.IndexOf(']');
			// A signal part is recognised only when the ID starts with '[' and a ']' follows; if
			// SignalId.Parse fails, control falls through and the whole remainder is treated as a
			// global info name.
			if (id.StartsWith("[") && sigIdEnd > 0)
			{
				// <signalId> Channel
				bool success;
				sigId = SignalId.Parse(id.Substring(1, sigIdEnd - 1), out success, false);
				if (success)
				{
					// Text after ']' makes it a channel info field, e.g. "[X]Name" gives sigIdEnd
					// 2 and infoname "Name"; the text marker is ignored in this case.
					if (sigIdEnd < id.Length - 1)
					{
						// <signalId> Channel Info 
						channelType = FileChannelType.ChannelInfo;
						infoname = id.Substring(sigIdEnd + 1);
					}
					else
						channelType = bIsText ? FileChannelType.TextSignal : FileChannelType.Signal;
					return true;
				}
			}

			// Info
			channelType = FileChannelType.GlobalInfo;
			infoname = id;
			// A bare prefix leaves an empty remainder, which counts as a failed parse.
			return infoname.Length > 0;
		}

		public string ParseToFileSignalId(string id)
		{
			FileChannelType channelType;
			SignalId sigId;
			string fileSignalId, infoname;
			this.Parse(id, out channelType, out sigId, out fileSignalId, out infoname);
			return fileSignalId;
		}


		public string ParseToSignalId(string id)
		{
			FileChannelType channelType;
			SignalId sigId;
			string fileSignalId, infoname;
			this.Parse(id, out channelType, out sigId, out fileSignalId, out infoname);
			return sigId.ToString();
		}

		public ChannelType GetChannelType(string id)
		{
			SignalId sigId;
			string fileSignalId;
			string infoname;
			FileChannelType channelType;
			if (!Parse(id, out channelType, out sigId, out fileSignalId, out infoname))
				return ChannelType.Invalid;

			switch (channelType)
			{
				case FileChannelType.Signal:
					return sigId.Digital ? ChannelType.DigitalSignal : ChannelType.Signal;
				case FileChannelType.TextSignal:
					return ChannelType.TextSignal;
				case FileChannelType.Vector:
					return ChannelType.Vector;
				default:
					// Both GlobalInfo and ChannelInfo land here.
					return ChannelType.Signal; // there is no specific indicator for info field raw channels
			}
		}

		public string GetDisplayName(string id)
		{
			SignalId sigId;
			string fileSignalId;
			string infoname;
			FileChannelType channelType;
			if (!Parse(id, out channelType, out sigId, out fileSignalId, out infoname))
				return id;

			switch (channelType)
			{
				case FileChannelType.GlobalInfo:
					return infoname;
				case FileChannelType.ChannelInfo:
					return sigId.ToString() + "." + infoname;
				case FileChannelType.Signal:
				case FileChannelType.TextSignal:
					// Expression signals show only their name; other named signals show the signal
					// ID, a space and the name; unnamed or unknown signals show just the signal
					// ID.
					CFileIoConfig con = this.dataSource.CurrentFileInfo.IoConfig;
					if (con == null) return sigId.ToString();
					CFileSignal sig = con.Search(sigId) as CFileSignal;
					if (sig != null && !String.IsNullOrEmpty(sig.Name))
					{
						if (sig.IsExpression)
							return sig.Name;
						return sigId.ToString() + " " + sig.Name;
					}
					return sigId.ToString();
				case FileChannelType.Vector:
					return infoname;
				default:
					return id;
			}
		}

		public int GetChannelDimension(string id)
		{
			string vname;
			SignalId sigId;
			string fileSignalId;
			FileChannelType channelType;
			if (!Parse(id, out channelType, out sigId, out fileSignalId, out vname))
				return 1;
			
			if (channelType == FileChannelType.Vector)
			{
				CFileIoConfig cfg = this.dataSource.CurrentFileInfo.IoConfig;
				if (cfg == null) return 1;
				// The vector is matched by group name against the name Parse extracted; a missing
				// configuration or group gives dimension 1.
				var vector = cfg.Groups.FirstOrDefault((CGroup g) => g.Name == vname);
				if (vector != null)
					return vector.Signals.Length;
			}
			return 1;
		}

		public Image GetImage(string id)
		{
			SignalId sigId;
			string fileSignalId;
			string infoname;
			FileChannelType channelType;
			if (!Parse(id, out channelType, out sigId, out fileSignalId, out infoname))
				return null;

			int imageIndex = int.MaxValue;
			switch (channelType)
			{
				case FileChannelType.Signal:
					imageIndex = sigId.Digital ? 1 : 0;
					break;
				case FileChannelType.TextSignal:
					imageIndex = 48;
					break;
				case FileChannelType.Vector:
					imageIndex = 112;
					break;
				default:
					imageIndex = 54; // icon for info signals Binoculars
					break;
			}

			// Indices beyond the shared image list give no image rather than an exception.
			if (imageIndex < SignalTreeImageList.List.Images.Count)
				return SignalTreeImageList.List.Images[imageIndex];
			return null;
		}

		public int GetProviderId(string id)
		{
			return -3;
		}

		public string GetModuleName(string id)
		{
			SignalId sigId;
			string fileSignalId;
			string infoname;
			FileChannelType channelType;
			if (!Parse(id, out channelType, out sigId, out fileSignalId, out infoname))
				return string.Empty;

			// IDs without a parsed signal (global info, vectors) stop here before the switch.
			if (sigId == SignalId.Unassigned)
				return string.Empty;

			switch (channelType)
			{
				case FileChannelType.GlobalInfo:
					return string.Empty;
				case FileChannelType.ChannelInfo:
					return string.Empty;
				case FileChannelType.Signal:
				case FileChannelType.TextSignal:
					// Only plain and text signals map to a module, found by the module number
					// carried in the signal ID.
					CModule mod = this.GetModule((int)sigId.ModuleNr);
					if (mod != null)
						return mod.Name;
					return string.Empty;
				case FileChannelType.Vector:
					return string.Empty;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Linear search over the current configuration's modules; returns null when no file is
		/// loaded or no module number matches.
		/// </summary>
		private CModule GetModule(int moduleNumber)
		{
			if (this.dataSource.CurrentFileInfo.IoConfig != null)
			{
				foreach (CModule mod in this.dataSource.CurrentFileInfo.IoConfig.Modules)
				{
					if (mod.ModuleNr == moduleNumber)
						return mod;
				}
			}
			return null;
		}
	}
}
