/// <summary>
/// The topic panels (Kafka ibaii, MQTT ibaji) show the active state of their topic, the DB time and
/// MindSphere panels (ibaig, ibaie) do not; the derived panels set it by both names.
/// </summary>
internal partial class ibahk
{
	/// <summary>Whether the panel's level kind has an active switch (its topics).</summary>
	protected bool showActiveColumn;
	protected bool apj { get { return showActiveColumn; } set { showActiveColumn = value; } }
}
