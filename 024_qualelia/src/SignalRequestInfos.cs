using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia
{
	public delegate void ArchiverDiagnoseInfoEventHandler(string servername, int requestId, object[] info);

    public delegate void DiagnoseInfoEventHandler(string servername, int requestId, object[] info);

    [System.Flags]
    public enum AccessFlags
    {
        Unknown = 0,
        R = 1,
        W = 2,
        RW = 3,
        Read = R,
        Write = W,
        ReadWrite = RW
    }

    [System.Flags]
    public enum ArchiverEventFlag
    {
        None = 0,
        ArchiverStarted = 0x01,
        ArchiverStopped = 0x02,
        ConfigChanged = 0x04,
        All = ArchiverStarted | ArchiverStopped | ConfigChanged,
        // the names the programs use for the same events
        IsArchiverStarted = ArchiverStarted,
        IsArchiverStopped = ArchiverStopped,
        OnArchiverStarted = ArchiverStarted,
        OnArchiverStopped = ArchiverStopped,
        ArchiverConfigChanged = ConfigChanged,
        ArchiverConfigurationChanged = ConfigChanged,
        OnArchiverConfigChanged = ConfigChanged
    }

	public enum ArchiverDiagCommandType
	{
		HasNonAutoUpdateDataStores = 0,
		ManualTriggerList = 1,
        ResetPerformanceStats = 2,
        UnSyncedTriggerList = 3,
		GetDBTables = 4,
		CheckDBTable = 5,
		AlterDBTable = 6,
		GetDBBufferSize = 7,
        GetHanaClientVersion = 8,
        TestKafkaConnection = 9,
        GetKafkaTopics = 10,
        GetSignalValue = 11,
        TestMindSphereConnection = 12,
        GetMindSphereBufferSize = 13,
        GetKafkaLibraryVersion = 14,
        CheckForDAQDevice = 15,
#if !SILENTL
        TestMqttConnection = 16,
        GetMqttBufferSize = 17,
#endif
        GetOracleClientVersion = 18,
        GetMindSphereLibraryVersion = 19,
        DiscoverSqlServerDataSources = 20,
        DiscoverSqlDatabases = 21,
        GetKafkaBufferSize = 22,
        GetHdBufferSize = 23,
        // the names the client's data store panels use for the commands above
        GetTableList = GetDBTables,
        GetDatabaseTables = GetDBTables,
        GetTableNames = GetDBTables,
        TableCheck = CheckDBTable,
        TableCreate = AlterDBTable,
        DiscoverDatabase = DiscoverSqlDatabases,
        GetDatabaseNames = DiscoverSqlDatabases,
        GetDatabaseCapabilities = GetHanaClientVersion,
        KafkaGetTopics = GetKafkaTopics,
        MS_GetLibVer = GetMindSphereLibraryVersion,
        MS_TestConnection = TestMindSphereConnection,
        DiagTechno = GetSignalValue,
        Triggers = ManualTriggerList,
        // commands the client's panels send that have no number above
        GetDBNetworkProtocols = 25,
        GetOsUserDomain = 26,
        DiagHDDShareSet = 27,
        // the names the client's archiver panels use
        ResetPerformanceDiagnose = ResetPerformanceStats,
        GetManualTriggerServers = ManualTriggerList,
        GetKafkaLibVer = GetKafkaLibraryVersion,
        GetKafkaStatus = 24,
	}

	public delegate void AutoRestartStatusChangedHandler(string src, int serverStatus);
    public enum DataType
    {
        dtBool=0,
        Boolean = dtBool,
        dtInt16,
        dtFloat,
        dtUInt32,
        dtByte,
        dtUInt16,
        dtInt32,
        dtMeasurex,
        dtInt16Big,
        dtUInt16Big,
        dtInt32Big,
        dtUInt32Big,
        dtFloatBig,
        dtCount4,
        dtCount8,
        dtDouble,
        dtInt16Dual,
        dtSSI4,
        dtSSI8,
        dtInt64,
        dtFpReal,
        dtInt24,
        dtS5Real,
        dtSCount4,
        dtSCount8,
        dtString,
        dtRawS5Real,
        dtSInt8,
        dtUInt20,
        dtRawS5RealBig,
        dtWString,
        dtWGS84,
        ioTBit = dtBool, // a bit, as the Profibus slaves page names it
		dtStringMin		= 0x00100000,
		dtStringMax		= 0x0010FFFF,
		dtWStringMin	= 0x00200000,
		dtWStringMax	= 0x0020FFFF,
		dtCharArrayMin  = 0x00400000,	//  array of UTF-8 encoded 8-bit characters
		dtCharArrayMax  = 0x0040FFFF,
		// the text types carry their maximum length: dtString0 + n holds up to n characters
		dtString0		= dtStringMin,
		dtString65535	= dtStringMax,
		dtWString0		= dtWStringMin,
		dtWString65535	= dtWStringMax,
		dtCharArray0	= dtCharArrayMin,
		dtCharArray65535 = dtCharArrayMax,
		// no data: a placeholder entry
		dtDummy			= -1,
		// the kinds of values that expressions and files tell apart
		Real			= dtFloat,
		Bool			= dtBool,
		Digital			= dtBool,
		Text			= dtString,
		Float			= dtFloat,
		Double			= dtDouble,
		// the kinds of channels that recording files tell apart
		Raw				= dtFloat,
		Integer			= dtDouble,
		Image			= dtInt64,
		IoTextSignal	= dtString,
		IoDigital		= dtBool,
		IoEvent			= dtBool,
		// no type chosen yet
		Unassigned		= dtDummy,
		// a controller type the symbol browsers can't read into a signal
		Unsupported		= dtDummy,
		// a controller symbol whose type maps to no signal type (the Sigmatek symbol browser)
		unknown			= dtDummy,
		// the names of the I/O manager's diagnose grids
		UInt32			= dtUInt32,
		Int32			= dtInt32,
		// the PLC's 64-bit real
		LReal			= dtDouble,
		// an XML document (a text result marked as XML) travels as unbounded Unicode text
		XmlDocument		= dtWString,
		// a Simadyn request signal of a channel that is not digital: the server takes its type from the symbol's attributes
		CanAttribute	= 100,
		// the field types of the I/O manager's hex viewer
		Bit				= dtBool,
		Byte			= dtByte,
		Word			= dtUInt16,
		WordBigEndian	= dtUInt16Big,
		Int				= dtInt16,
		IntBigEndian	= dtInt16Big,
		DWord			= dtUInt32,
		DWordBigEndian	= dtUInt32Big,
		DInt			= dtInt32,
		DIntBigEndian	= dtInt32Big,
		FloatBigEndian	= dtFloatBig,
		// the IEC 61131 type names of the drive diagnose grids
		BOOL			= dtBool,
		BYTE			= dtByte,
		SINT			= dtSInt8,
		INT				= dtInt16,
		WORD			= dtUInt16,
		DINT			= dtInt32,
		DWORD			= dtUInt32,
		REAL			= dtFloat,
		LREAL			= dtDouble,
		t_BYTE			= dtByte,
		t_SINT			= dtSInt8,
		t_BOOL			= dtBool,
		t_INT			= dtInt16,
		t_WORD			= dtUInt16,
		t_DINT			= dtInt32,
		t_DWORD			= dtUInt32,
		t_REAL			= dtFloat,
		t_LREAL			= dtDouble,
		// the C type names of the TwinCAT diagnose grid
		SBYTE			= dtSInt8,
		FLOAT			= dtFloat,
		DOUBLE			= dtDouble,
		dtInteger		= dtInt16, // a FOB link channel in integer mode
		dtShortReal		= dtS5Real, // a FOB link channel in S5 real mode
		// the .NET type names of the Sigmatek diagnose grid (Byte is above)
		SByte			= dtSInt8,
		Int16			= dtInt16,
		UInt16			= dtUInt16,
		// text signals with no length in their type (the text creator gives their fields 64 characters)
		CharArray		= 300,
		TechnoString	= 301
    }
}
