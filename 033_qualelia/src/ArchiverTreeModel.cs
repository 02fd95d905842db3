using System;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

/// <summary>
/// What one node of the archiver (data store) tree edits: the I/O configuration, the archiver
/// configuration and the one level, file set, trigger side, location or topic the node stands for.
/// The tree builds a new one on every refresh; the panels read the parts that apply to them.
/// </summary>
public partial class ibagr
{
    /// <summary>I/O configuration the signals are picked from.</summary>
    public CIoConfig amk;
    /// <summary>The whole archiver configuration.</summary>
    public ArchiverConfiguration ibab;
    /// <summary>Standard (file) level or QDR measuring location.</summary>
    public ArchiverLevelConfiguration ibac;
    /// <summary>File settings of the level or of the product file.</summary>
    public ArchiverFileConfiguration ibad;
    /// <summary>true: the stop trigger pool, false: the start trigger pool.</summary>
    public bool ibae;
    public HDArchiverLevelConfiguration ibaf;
    /// <summary>Sub item of a level: HDMeasuringLocation or QdrProductFileConfig.</summary>
    public object ibag;
    public DBLevelConfiguration ibah;
    public MindSphereLevelConfiguration ibai;
    public KafkaLevelConfiguration ibaj;
    public KafkaTimeTopicConfiguration ibak;
    public MqttLevelConfiguration ibal;
    public MqttTopicConfiguration ibam;

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config)
    {
        amk = ioConfig;
        ibab = config;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, ArchiverLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibac = level;
        ibad = level?.FileConfig;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, ArchiverLevelConfiguration level, ArchiverFileConfiguration fileConfig)
        : this(ioConfig, config)
    {
        ibac = level;
        ibad = fileConfig;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, HDArchiverLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibaf = level;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, DBLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibah = level;
    }

    /// <summary>A MindSphere level is a database level too: the shared database panels read ibah.</summary>
    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, MindSphereLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibah = level;
        ibai = level;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, KafkaLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibaj = level;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, KafkaLevelConfiguration level, KafkaTimeTopicConfiguration topic)
        : this(ioConfig, config, level)
    {
        ibak = topic;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, MqttLevelConfiguration level)
        : this(ioConfig, config)
    {
        ibal = level;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, MqttLevelConfiguration level, MqttTopicConfiguration topic)
        : this(ioConfig, config, level)
    {
        ibam = topic;
    }

    public ibagr(CIoConfig ioConfig, ArchiverConfiguration config, ArchiverLevelConfiguration level, ArchiverFileConfiguration fileConfig,
        bool stopTrigger, HDArchiverLevelConfiguration hdLevel, object item, DBLevelConfiguration dbLevel,
        MindSphereLevelConfiguration mindSphereLevel, KafkaLevelConfiguration kafkaLevel, KafkaTimeTopicConfiguration kafkaTopic,
        MqttLevelConfiguration mqttLevel, MqttTopicConfiguration mqttTopic)
        : this(ioConfig, config)
    {
        ibac = level;
        ibad = fileConfig;
        ibae = stopTrigger;
        ibaf = hdLevel;
        ibag = item;
        ibah = dbLevel ?? mindSphereLevel;
        ibai = mindSphereLevel;
        ibaj = kafkaLevel;
        ibak = kafkaTopic;
        ibal = mqttLevel;
        ibam = mqttTopic;
    }

    /// <summary>The level this node belongs to, whatever its kind; null for the configuration-wide nodes.</summary>
    public IArchiverLevelConfiguration ibaa()
    {
        if (ibac != null) return ibac;
        if (ibaf != null) return ibaf;
        if (ibah != null) return ibah;
        if (ibaj != null) return ibaj;
        return ibal;
    }
}

/// <summary>Licence category of a data store node; the tree shows the usage bar of that category.</summary>
internal enum ibago
{
    /// <summary>no licence bar</summary>
    ibaa,
    /// <summary>data stores and logic stores</summary>
    ibab,
    /// <summary>QDR measuring locations</summary>
    ibac,
    /// <summary>SQL Server signals</summary>
    ibad,
    /// <summary>Kafka signals</summary>
    ibae,
    /// <summary>MindSphere signals</summary>
    ibaf,
    /// <summary>MQTT signals</summary>
    ibag,
    /// <summary>Oracle signals</summary>
    ibah,
    /// <summary>MySQL signals</summary>
    ibai,
    /// <summary>PostgreSQL signals</summary>
    ibaj,
    /// <summary>MariaDB signals</summary>
    ibak,
}

/// <summary>Context menu commands a tree node offers.</summary>
[Flags]
internal enum ibajp
{
    ibaa = 0,
    /// <summary>add data store</summary>
    ibab = 1,
    /// <summary>remove</summary>
    ibac = 2,
    /// <summary>copy</summary>
    ibad = 4,
    /// <summary>add product file</summary>
    ibae = 8,
}
