// The obfuscated resource names of the data store pages (the Kafka and MQTT topic grids, the DB time
// signals page ibaig, the Kafka level page ibaih, the profiles page ibahr, the licence bar of ibagn),
// joined to the readable resources of the same meaning. As in Wave4C/ResourceNames.cs each name was
// matched by its alphabetical position (a few places further down here, for the entries this
// resource file holds beyond the obfuscated one) and checked against its caller: the metadata
// labels follow the order of 024's MetaDataOptions, the encodings that of KafkaEncodingType and
// MqttEncodingType, the ID column texts that of DBIdColumnValue.
namespace qualelia.Client
{
	partial class ClientResources
	{
		internal static string ibayx => Unit;
		internal static string ibadj => Comment1;
		internal static string ibadk => Comment2;
		internal static string ibaxu => Timestamp;
		internal static string ibauq => SignalName;
		internal static string ibauo => SignalID;
		internal static string ibaim => Identifier;
		internal static string ibajl => JsonGrouped;
		internal static string ibajm => JsonPerSignal;
		internal static string ibacc => AvroGrouped;
		internal static string ibacd => AvroPerSignal;
		internal static string ibaxr => TextValue;
		internal static string iback => BinaryValue;
		internal static string ibaev => DBTimeNone;
		internal static string ibafb => DBTimeSignalId;
		internal static string ibafc => DBTimeSignalName;
		internal static string ibaex => DBTimeSignalComment1;
		internal static string ibaez => DBTimeSignalComment2;
		internal static string ibaep => DBTable;
		internal static string ibaen => DBSignalsChangedCheckTable;
		internal static string ibacx => CheckTable;
		internal static string ibadw => ConnTestOk;
		internal static string ibaaa => ArchiverDuplicateProfileName;
		internal static string ibaab => ArchiverDuplicateProfileNameTitle;
		internal static string ibaaq => ArchiverLicenseDbMysql;
	}
}
