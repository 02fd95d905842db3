namespace qualelia.Client
{
	partial class ClientResources
	{
		/// <summary>Recording states of a database, Kafka, MindSphere or MQTT level in the archiver status tree.</summary>
		internal static string Recording => GetString("Recording");
		internal static string WaitingForTrigger => GetString("WaitingForTrigger");
		internal static string RecordingWaitingForTrigger => GetString("RecordingWaitingForTrigger");
	}
}
