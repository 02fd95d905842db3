using qualelia.Client.Archiver;
using qualelia.Server.Archiver;
using Xunit;

public class ArchiverTopicGridTests
{
    // The MQTT level's topic grid (MqttTopicGridItem) edits a topic: the metadata column is set and shown
    // as the labels of the chosen flags, and only the JSON encodings carry metadata; an unknown encoding
    // text leaves the topic without encoding.
    [Fact]
    public void MqttTopicMetaDataIsSetByLabelAndShownOnlyForJson()
    {
        var topic = new MqttTopicConfiguration();
        var row = new MqttTopicGridItem(topic);
        row.Encoding = MqttTopicGridItem.EncodingTypes[2];
        Assert.Equal(MqttEncodingType.JSON_Grouped, topic.Encoding);

        string unit = MqttTopicGridItem.MetaDataTypes[MetaDataOptions.Unit];
        string id = MqttTopicGridItem.MetaDataTypes[MetaDataOptions.SignalID];
        row.MetaData = id + ", " + unit;
        Assert.Equal(MetaDataOptions.Unit | MetaDataOptions.SignalID, topic.MetaData);
        Assert.Equal(unit + ", " + id, row.MetaData);

        row.Encoding = MqttTopicGridItem.EncodingTypes[0];
        Assert.Equal(MqttEncodingType.ValueText, topic.Encoding);
        Assert.Equal("", row.MetaData);

        row.Encoding = "no such encoding";
        Assert.Equal(MqttEncodingType.Invalid, topic.Encoding);
    }

    // An ID type text that matches no label leaves the topic without ID type and keeps its encoding
    // (before, it reset the encoding and kept the ID type).
    [Fact]
    public void MqttTopicUnknownIdTypeClearsIdTypeNotEncoding()
    {
        var topic = new MqttTopicConfiguration();
        var row = new MqttTopicGridItem(topic);
        row.Encoding = MqttTopicGridItem.EncodingTypes[2];
        row.IDType = MqttTopicGridItem.IDTypes[0];
        Assert.Equal(IDValueType.SignalName, topic.IDType);

        row.IDType = "no such id type";
        Assert.Equal(IDValueType.Invalid, topic.IDType);
        Assert.Equal(MqttEncodingType.JSON_Grouped, topic.Encoding);
    }

    // The Kafka level's topic grid (KafkaTopicGridItem): the ID column shows the two reserved formats by
    // name and keeps any other format as typed; the encoding list maps to KafkaEncodingType 1..4.
    [Fact]
    public void KafkaTopicIdTypeKeepsReservedTokensAndCustomFormats()
    {
        var topic = new KafkaTimeTopicConfiguration();
        var row = new KafkaTopicGridItem(topic);

        row.IDType = KafkaTopicGridItem.IDTypes[0];
        Assert.Equal("$signalname", topic.IDFormat);
        Assert.Equal(KafkaTopicGridItem.IDTypes[0], row.IDType);

        row.IDType = "line_{0}";
        Assert.Equal("line_{0}", topic.IDFormat);
        Assert.Equal("line_{0}", row.IDType);

        row.Encoding = KafkaTopicGridItem.EncodingTypes[3];
        Assert.Equal(KafkaEncodingType.AVRO_PerSignal, topic.Encoding);
        row.Encoding = "";
        Assert.Equal(KafkaEncodingType.Invalid, topic.Encoding);
    }
}
