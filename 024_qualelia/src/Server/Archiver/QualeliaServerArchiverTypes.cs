using System;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
	public enum CleanupModeEnum { Quota, MinFreeSpace, MaxNrFiles,
		// other names of the same modes; files older than version 10 without disk quota keep the file count limit
		Freespace = MinFreeSpace, MaxFiles = MaxNrFiles, MaxFilesAndQuota = MaxNrFiles }
	/// <summary>
	/// Default = Base | Index = 3. None is 0 and cannot be tested with HasFlag.
	/// </summary>
	[Flags]
	public enum FileNamingEnum { Base = (1 << 0), Index = (1 << 1), Date = (1 << 2), Techno = (1 << 3), Trigger = (1 << 4),
		Default = Base | Index, None = (0),
		// the naming styles of the file level and image server pages: cyclic names are written as
		// Continue (base name and index); an image file is named by date (and camera name) or time
		Cyclic = (1 << 5), CyclicWithBase = Base | Cyclic, Continue = Default,
		DateTime = Date, Time = (1 << 6), CamNameDateTime = Base | Date }
	public enum FileConfigModeEnum { Full, Server, Trigger }

	public enum TriggerType { RisingEdge, FallingEdge, AboveLevel, BelowLevel }
	public enum TriggerHandlingMode { Ignore, Overlapped, Extend, StartNew }

	/// <summary>
	/// enum combining all type of HD datastores for easy bitmasking
	/// </summary>
	[Flags]
	public enum DataStoreType
	{
		/// <summary>
		/// Each store type has its own bit, so a set of types fits in one int.
		/// </summary>
		Unknown = 0,
		Normal = 1 << 0,
		Qdr = 1 << 1,
		HdTime = 1 << 2,
		HdEvent = 1 << 3,
		HdLength = 1 << 4,
		DbTime = 1 << 5,
		KafkaTime = 1 << 6,
		MindSphereTime = 1 << 7,
		Mqtt = 1 << 8,
		DiadProtocol = 1 << 9, // store types the status monitor draws with their own level image
		BaseX = 1 << 10,

		/// <summary>
		/// Other names: DB is the value of a store element without a type (no store type),
		/// DBTime and MindSphere are the time based database and MindSphere stores.
		/// </summary>
		DB = Unknown,
		DBTime = DbTime,
		MindSphere = MindSphereTime,
		// the names of the client's profiles page (ibahr), which offers each profile kind on these stores with
		// their images: File the normal file store, ODBC the DB time store, Database the QDR store
		File = Normal,
		ODBC = DbTime,
		Database = Qdr,

		// the kinds of data store files the archiver's performance view lists (not part of All)
		DS_Dat = 1 << 11,
		DS_Dta = 1 << 12,
		DS_Scv = 1 << 13,
		DS_Xdr = 1 << 14,
		DS_Ihd = 1 << 15,
		DS_Hdd = 1 << 16,
		DS_Swm = 1 << 17,
		DS_Mxm = 1 << 18,
		DS_Convert = 1 << 19,
		// HD levels that write Parquet or ORC files (the archiver status tree)
		Parquet = 1 << 20,
		ORC = 1 << 21,
		// the I/O manager's own database connections (the connection dialog iomabv tests them), no data store (not part of All)
		IOAnalyzer = 1 << 22,
		// the HD stores of every kind (time, event and length based), as the trigger module page asks for its event stores
		HD = HdTime | HdEvent | HdLength,

		/// <summary>
		/// All is 0x1FF (bits 0 to 8). A new store type must also be added here.
		/// </summary>
		All = Normal | Qdr | HdTime | HdEvent | HdLength | DbTime | KafkaTime | MindSphereTime | Mqtt
	}
}
