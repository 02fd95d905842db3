// What the level and topic pages of the data store dialog ask of it (MainForm.Instance): after an
// edit the tree shows the new names and states, and a topic row's button opens that topic's page.
using qualelia;
using qualelia.Server.Archiver;

internal partial class ibagn
{
	/// <summary>A Kafka topic was added, removed or changed: the tree shows the topics as they are now.</summary>
	public void SetDirty()
	{
		RefreshTree();
	}

	/// <summary>An MQTT topic was added, removed or changed: the tree shows the topics as they are now.</summary>
	public void UpdateEditorText()
	{
		RefreshTree();
	}

	/// <summary>A time level's name, active or locked state changed: its tree node shows it.</summary>
	public void UpdateTimeLevelList()
	{
		SetSomethingChanged();
	}

	/// <summary>Opens the page of the Kafka topic at topicIndex of level.</summary>
	public void TopicClick(KafkaTimeLevelConfiguration level, int topicIndex)
	{
		SelectKafkaTopic(level, topicIndex);
	}

	/// <summary>Opens the page of the MQTT topic at topicIndex of level, where its signals are chosen.</summary>
	public void ShowMqttSelectSignalsDlg(MqttLevelConfiguration level, int topicIndex)
	{
		SelectMqttTopic(level, topicIndex);
	}

	public IArchiverDiagnoseProvider GetArchiverDiagnoseProvider()
	{
		return CreateDiagnoseProvider();
	}
}
