/*
 * Wraps one node of the archiver setup shown in the GUI: the I/O configuration and archiver
 * configuration, plus optional level, file or topic configuration for one kind of archiver. Each
 * shorter constructor forwards to the full one and fills the slots it does not use with null or
 * false, so it sets at most one level field. GetLevelConfiguration then returns whichever level
 * object was stored, typed as the common IArchiverLevelConfiguration.
 */
using qualelia.Server.Archiver;
using qualelia.IoConfiguration;

using System.Windows.Forms;

namespace qualelia.Gui
{
    class ArchiverConfigItem
    {
        public qualelia.IoConfiguration.CIoConfig IoConfig;
        public qualelia.Server.Archiver.ArchiverConfiguration ArchiverConfig;
        public qualelia.Server.Archiver.ArchiverLevelConfiguration LevelConfig;
        public qualelia.Server.Archiver.ArchiverFileConfiguration FileConfig;
        /// <summary>
        /// Only the full constructor can set this to true; every other overload passes false.
        /// </summary>
        public bool IsOldFileConfig;
        public qualelia.Server.Archiver.HDArchiverLevelConfiguration HdLevelConfig;
        /// <summary>
        /// Held as object and only set through the full constructor; every shorter overload leaves
        /// it null.
        /// </summary>
        public object HdFileLevel;
        public qualelia.Server.Archiver.DBLevelConfiguration DbLevelConfig;
        public qualelia.Server.Archiver.MindSphereLevelConfiguration MindSphereLevelConfig;
        public qualelia.Server.Archiver.KafkaLevelConfiguration KafkaLevelConfig;
        /// <summary>
        /// Filled only by the Kafka overload that takes both a time level and a topic.
        /// </summary>
        public qualelia.Server.Archiver.KafkaTimeTopicConfiguration KafkaTopicConfig;
        public qualelia.Server.Archiver.MqttLevelConfiguration MqttLevelConfig;
        public qualelia.Server.Archiver.MqttTopicConfiguration MqttTopicConfig;

        /// <summary>
        /// Archiver-only item: every level field stays null, so GetLevelConfiguration returns null
        /// and IsMLConfiguration is false.
        /// </summary>
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig)
            : this(ioConfig, archiverConfig, null /*level*/, null /*Filelevel*/, false /*old file config*/, null /*hdlevel*/, null/*hdfilelevel*/, null)
        { }

        /// <summary>
        /// The file configuration is read from level.FileConfig, so a null level throws
        /// NullReferenceException before the chained constructor runs.
        /// </summary>
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, ArchiverLevelConfiguration level)
            : this(ioConfig, archiverConfig, level, level.FileConfig, false /*old file config*/, null /*hdlevel*/, null/*hdfilelevel*/, null)
        { }
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, ArchiverLevelConfiguration level, ArchiverFileConfiguration fileLevel)
            : this(ioConfig, archiverConfig, level, fileLevel, false /*old file config*/, null /*hdlevel*/, null/*hdfilelevel*/, null)
        { }

        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, HDArchiverLevelConfiguration level)
            : this(ioConfig, archiverConfig, null /*level*/, null /*Filelevel*/, false /*old file config*/, level/*hdlevel*/, null/*hdfilelevel*/, null)
        { }

        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, DBLevelConfiguration level)
            : this(ioConfig, archiverConfig, null /*level*/, null /*Filelevel*/, false /*old file config*/, null/*hdlevel*/, null/*hdfilelevel*/, level)
        { }

        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, KafkaLevelConfiguration level) :
            this(ioConfig, archiverConfig, null, null, false, null, null, null, level)
        { }
        /// <summary>
        /// The time level goes into the KafkaLevelConfig slot, so GetLevelConfiguration returns it
        /// as a Kafka level, and the topic goes into KafkaTopicConfig.
        /// </summary>
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, KafkaTimeLevelConfiguration level, KafkaTimeTopicConfiguration topic) :
            this(ioConfig, archiverConfig, null, null, false, null, null, null, level, topic, null)
        { }

        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, MindSphereLevelConfiguration level) :
            this(ioConfig, archiverConfig, null, null, false, null, null, null, null, null, level)
        { }

        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, MqttLevelConfiguration level)
            : this(ioConfig, archiverConfig, null, null, false, null, null, null, null, null, null, level)
        { }

        /// <summary>
        /// Same as the MQTT level overload, but also stores the topic in MqttTopicConfig.
        /// </summary>
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, MqttLevelConfiguration level, MqttTopicConfiguration topic)
            : this(ioConfig, archiverConfig, null, null, false, null, null, null, null, null, null, level, topic)
        { }

        /// <summary>
        /// The trailing parameters default to null, so the Kafka, MindSphere and MQTT overloads
        /// pass only the positions up to the slot they fill. The fields are public, so callers can
        /// change them after construction.
        /// </summary>
        public ArchiverConfigItem(CIoConfig ioConfig, ArchiverConfiguration archiverConfig, ArchiverLevelConfiguration level, ArchiverFileConfiguration fileLevel, bool oldFileConfig, HDArchiverLevelConfiguration hdLevel, object hdFileLevel,
                     DBLevelConfiguration dbLevel = null, KafkaLevelConfiguration kafkaLevel = null, KafkaTimeTopicConfiguration kafkaTopic = null, MindSphereLevelConfiguration mindSphereLevel = null,
                     MqttLevelConfiguration mqttLevel = null, MqttTopicConfiguration mqttTopic = null)
        {

            IoConfig = ioConfig;
            this.ArchiverConfig = archiverConfig;
            this.LevelConfig = level;
            this.FileConfig = fileLevel;
            this.IsOldFileConfig = oldFileConfig;
            this.HdLevelConfig = hdLevel;
            this.HdFileLevel = hdFileLevel;
            this.DbLevelConfig = dbLevel;
            this.KafkaLevelConfig = kafkaLevel;
            this.KafkaTopicConfig = kafkaTopic;
            this.MindSphereLevelConfig = mindSphereLevel;
            this.MqttLevelConfig = mqttLevel;
            this.MqttTopicConfig = mqttTopic;
        }

        /// <summary>
        /// False when LevelConfig is null, because the is test never matches null, and also when
        /// the item holds any non-generic level.
        /// </summary>
        public bool IsMLConfiguration => LevelConfig is MLConfiguration;

        /// <summary>
        /// Checks the level fields in a fixed order and returns the first one that is not null. If
        /// several are set, for example through the full constructor or later assignment,
        /// LevelConfig wins over HdLevelConfig, which wins over DbLevelConfig, and so on down to
        /// MqttLevelConfig.
        /// </summary>
        public IArchiverLevelConfiguration GetLevelConfiguration()
        {
            if (LevelConfig != null)
                return LevelConfig;
            else if (HdLevelConfig != null)
                return HdLevelConfig;
            else if (DbLevelConfig != null)
                return DbLevelConfig;
            else if (KafkaLevelConfig != null)
                return KafkaLevelConfig;
            else if (MindSphereLevelConfig != null)
                return MindSphereLevelConfig;
            else if (MqttLevelConfig != null)
                return MqttLevelConfig;

            // Reached when no level field is set, as with the two-argument constructor.
            return null;
        }
    }

}
