// The obfuscated resource names of the Kafka and MQTT topic grids (the other pages' names are in
// the other parts of ClientResources),
// joined to the readable resources of the same meaning. As in those parts each name was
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
	}
}
