/*
 * Exposes the texts of the data store pages as static properties, each looked up anew on every
 * read through GetResString under a resource name equal to the property's name; because
 * GetResString falls back to the name itself, a text missing from the resources shows as its key,
 * such as "KafkaAddTopic", never as null.
 */
namespace qualelia.Client
{
	partial class ClientResources
	{
		// Texts of the data store (archiver) pages: data base connection tests, Kafka and MQTT topic lists,
		// the ID column choices of the data base time profiles.
		internal static string ActivateTopic => GetResString("ActivateTopic");
		/// <summary>
		/// The string literal is the resource key and must match the entry in the resource file
		/// exactly; renaming only the property leaves the lookup working, but changing only the
		/// literal makes the property return that literal as its text.
		/// </summary>
		internal static string BSON => GetResString("BSON");
		internal static string JSON => GetResString("JSON");
		internal static string ConnectionTestSucceeded => GetResString("ConnectionTestSucceeded");
		internal static string DbTest_Connect_Ok => GetResString("DbTest_Connect_Ok");
		internal static string DbTest_Connect_Version_Ok => GetResString("DbTest_Connect_Version_Ok");
		internal static string DeactivateTopic => GetResString("DeactivateTopic");
		internal static string InvalidConnectionData => GetResString("InvalidConnectionData");
		internal static string InvalidConnectionDataTitle => GetResString("InvalidConnectionDataTitle");
		internal static string KafkaActivateTopics => GetResString("KafkaActivateTopics");
		internal static string KafkaAddTopic => GetResString("KafkaAddTopic");
		internal static string KafkaDeactivateTopics => GetResString("KafkaDeactivateTopics");
		internal static string KafkaKeyNoticeMessage => GetResString("KafkaKeyNoticeMessage");
		internal static string KafkaReadTopics => GetResString("KafkaReadTopics");
		internal static string KafkaRemoveTopic => GetResString("KafkaRemoveTopic");
		internal static string KafkaRemoveTopics => GetResString("KafkaRemoveTopics");
		internal static string KafkaTopicReadFinished => GetResString("KafkaTopicReadFinished");
		internal static string KafkaTopicsNoticeMessage => GetResString("KafkaTopicsNoticeMessage");
		internal static string MsgTlsRecommended => GetResString("MsgTlsRecommended");
		internal static string NetworkReadError => GetResString("NetworkReadError");
		internal static string SubDirReductionWillMixData => GetResString("SubDirReductionWillMixData");
		internal static string ValueTriggered => GetResString("ValueTriggered");
		/// <summary>
		/// These keys keep their lower-case spelling as the resource entries store it, so the
		/// literals are not renamed to match the other properties.
		/// </summary>
		internal static string textCheckNoSignals => GetResString("textCheckNoSignals");
		internal static string textConnectSucceeded => GetResString("textConnectSucceeded");
		internal static string textConnectWithVersion => GetResString("textConnectWithVersion");
		internal static string textDbHools => GetResString("textDbHools");
		internal static string tsbCopyTT => GetResString("tsbCopyTT");
		internal static string tsbPasteTT => GetResString("tsbPasteTT");
		// the MySQL page (ibahb) names its connection test texts so
		internal static string ibaei => DbTest_Connect_Ok;
		/// <summary>
		/// Reads through DbTest_Connect_Version_Ok rather than its own key, so both names always
		/// give the same text and a change to that one resource entry shows under both.
		/// </summary>
		internal static string ibaej => DbTest_Connect_Version_Ok;
	}
}
