using System;
using System.Xml;
using qualelia.Utility;
using System.Security.Cryptography;

namespace qualelia.Server.Archiver
{
	public interface IDbLevelConfigurationService
	{
		IDbSpecificConfiguration CreateExtraConfiguration(DBType dbType);
		string GetConnectionString(DBLevelConfiguration dbType);
	}

	public interface IDbSpecificConfiguration
	{
		void SaveToXml(System.Xml.XmlWriter xmlOut);
		IDbSpecificConfiguration LoadFromXml(System.Xml.XmlNode levelNode);
		/// <summary>
		/// Two overloads: with a database name, and without one for address-only connections.
		/// </summary>
		string GetConnectionString(string dbAddress, string dbName,
			string dbUser, string dbPassword);
		string GetConnectionString(string dbAddress,
			string dbUser, string dbPassword);

		bool IsSameForArchiver(IDbSpecificConfiguration dbExtra);
		int ConnectionTimeout { get; }
	}

	public enum ArchiverFileStatusEnum
	{
		Stopped,
		WaitForTrigger,
		Recording,
		PostTrigger,
		PausedWaitForTrigger,
		PausedRecording,
		PausedPostTrigger,
		// file states of the status monitor's archiver tree (a file finished and copied, failed, paused, waiting for data)
		Copied = 7,
		Error = 8,
		Paused = 9,
		WaitingForData = 10,
		// states of the client's archiver tree: a level starting up, a file recording while its job waits
		Starting = 11,
		RecordingWaitingForJob = 12
	}

	public enum DBValueColumnName
	{
		/// <summary>
		/// Starts at Fixed = 0, while DBIdColumnValue reserves 0 for None. The same names carry
		/// different numbers (SignalId is 1 here, 3 there), so convert by name, not by cast.
		/// </summary>
		Fixed, SignalId, SignalName, SignalComment1, SignalComment2,
		// the names of the DB time profile page, in the order of its value column list
		FixedValue = Fixed, Index = SignalId, Index1 = SignalName, SourceServer = SignalComment1, SourceComment = SignalComment2,
		// the names of the DB time signals page
		Free = Fixed, OfflineCounter = SignalId, OfflineCounterNoGaps = SignalName, AbsoluteTimestamp = SignalComment1,
		RelativeTimestampS = SignalComment2
	}
	public enum DBIdColumnValue
	{
		None = 0,
		Fixed = 1,
		Technostring = 2,
		SignalId = 3,
		SignalName = 4,
		SignalComment1 = 5,
		SignalComment2 = 6,
		// the names of the DB time profile page, in the order of its ID column list
		Custom = None, Editable = Fixed, Signalname = Technostring, Index = SignalId, Index1 = SignalName,
		SourceServer = SignalComment1, SourceComment = SignalComment2,
		// the names of the DB time signals page
		Free = Fixed, SignalNo = Technostring, OfflineCounter = SignalId, OfflineCounterNoGaps = SignalName,
		AbsoluteTimestamp = SignalComment1, RelativeTimestampS = SignalComment2
	};
	
	/// <summary>
	/// Values are implicit, so inserting a member shifts every later one.
	/// </summary>
	public enum DBType
	{
		SAPHana,
		MindSphere,
		MsSqlServer,
		Oracle,
		Postgres,
		MySql,
		Access,
		Csv,
		// databases of the client's data store pages
		MariaDb = 8,
		InfluxDB = 9,
		Kafka = 10,
		// no database chosen yet (the I/O manager's SQL page)
		NotSpecified = 11,
		// other names of the same databases
		HDB = SAPHana,
		SapHana = SAPHana,
		SAPHanaDB = SAPHana,
		PostgreSql = Postgres,
		MSSQLServer = MsSqlServer,
		OracleSQLServer = Oracle,
		PostgreSQL = Postgres,
		SAP_HANA = SAPHana,
		SQL_Server = MsSqlServer,
		MySQL = MySql
	}
	
	public enum TimingMode
	{
		Original,
		Absolute,
		Relative
	}
	
	public interface IArchiverLevelConfiguration
	{
		string Name { get; set; }
		bool Active { get; set; }
		bool Locked { get; set; }
		bool TempDisabled { get; set; }
		DataStoreType StoreType { get; }
		bool IsVersionCompatible { get; set; }
	}

	public interface IArchiverLevelWithBufferConfiguration : IArchiverLevelConfiguration
	{
		ArchiverBufferConfiguration BufferConfig { get; }
		ArchiverDiagCommandType DiagCommand { get; }
		Guid Id { get; }
	}

	public interface IHDConflictCallback
	{
		object ResolveHDConflicts(object conflictList, int secTimeout);
	}

	public enum HDArchiverLevelStatusEnum
	{
		Stopped,
		Disconnected,
		Recording
	}

	/// <summary>
	/// Invalid is 0, so default(RequiredAcks) matches none of the real settings 1 to 3.
	/// </summary>
	public enum RequiredAcks
	{
		Invalid,
		None = 1,
		Leader = 2,
		All = 3
	}

	public enum KafkaSecurityType
	{
		Invalid,
		Plaintext,
		SSL,
		SASL_Plaintext,
		SASL_SSL
	}

	public enum KafkaSaslType
	{
		Invalid,
		Plain,
		PLAIN = Plain,
		ScramSha256,
		ScramSha512,
		GssAPI,
		OAuthBearer
	}

	/// <summary>
	/// OK is 1 and failures are negative. 0 (Invalid) means no result was set.
	/// </summary>
	public enum KafkaTopicsCheckResultStatus
	{
		Invalid,
		OK,
		NoMetaData = -1,
		MissingTopics = -2,
		SchemaRegistryError = -3
	}

	/// <summary>
	/// Week is 4 and comes after Month 3, so the numbers do not follow period length.
	/// </summary>
	public enum SubdirectoryOrganization
	{
		None = 0,
		Hour = 1,
		Day = 2,
		Month = 3,
		Week = 4,
		// the names the image server page of the client uses
		NoSubdirs = None,
		SubdirPerHour = Hour,
		SubdirPerDay = Day,
		SubdirPerMonth = Month,
		SubdirPerWeek = Week,
		// the names of the file level page
		ByHour = Hour,
		ByDay = Day,
		ByMonth = Month,
		ByWeek = Week
	}

	public enum MLType
	{
		Standard,
		Offset,
		PreWelder,
		Reversing,
		Dividing,
		/// <summary>A reversing location whose passes are stored mirrored (the ML wizard offers it as no reference either).</summary>
		ReversingMirrored
	}

	public enum KafkaClusterType
	{
		Invalid,
		Kafka,
		EventHub
	}

	public enum KafkaEncodingType
	{
		Invalid,
		JSON_Grouped,
		JSON_PerSignal,
		AVRO_Grouped,
		AVRO_PerSignal
	}

	/// <summary>
	/// Values equal the MQTT QoS levels 0, 1 and 2.
	/// </summary>
	public enum MqttQos
	{
		AtMostOnce0 = 0,
		AtLeastOnce1 = 1,
		ExactlyOnce2 = 2
	}

	public enum MqttSendMode
	{
		Cyclic,
		OnChange,
		OnTriggerRising,
		OnTriggerFalling,
		OnConnect,
		OnDisconnect
	}

	public enum MqttEncodingType
	{
		Invalid,
		ValueText,
		ValueBinary,
		JSON_Grouped,
		JSON_PerSignal,
		CSV_Grouped,
		CSV_Grouped_Semi
	}

	public enum MqttTopicsCheckResultStatus
	{
		Invalid,
		OK,
		/// <summary>
		/// Same numbering as the Kafka status, minus SchemaRegistryError.
		/// </summary>
		NoMetaData = -1,
		MissingTopics = -2
	}

	[Flags]
	public enum MetaDataOptions
	{
		None = 0,
		Unit = 1,
		Comment1 = 2,
		Comment2 = 4,
		Timestamp = 8,
		SignalName = 16,
		SignalID = 32,
		Identifier = 64,
		/// <summary>
		/// All sets 16 bits while only the bits 1 to 64 are defined. Any defined combination is
		/// therefore contained in All.
		/// </summary>
		All = 0xFFFF
	}
	
	public enum PreWelderMode
	{
		SpeedAndLength,
		TwoSpeeds,
		// the name of the pre-welder page: a slow ML speed as the second speed
		SlowMLSpeed = TwoSpeeds
	}
	
	public enum ProfileType
	{
		Normal,
		Ne,
		Qdr,
		Length,
		Nc,
		DBTime,
		// profile kinds of the client's profile list (raw data, trigger, event, CMW500 and the HD length archiver)
		Raw = 6,
		Trigger = 7,
		Event = 8,
		Cmw500 = 9,
		HDLengthArchiver = 10
	}

	public enum FilteringMode
	{
		None,
		Average,
		Min,
		Max
	}
	
	public enum EventFloatFormatPlusSign
	{
		ShowSpace,
		ShowPlus,
		DoNotShow
	}
	
	/// <summary>
	/// Invalid is 0, so an unset value is never mistaken for a real mode.
	/// </summary>
	public enum IDValueType
	{
		Invalid,
		SignalName,
		SignalId,
		IdentifierPlusSignalName,
		IdentifierPlusSignalId
	}
	
}
