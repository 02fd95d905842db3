/*
 * Two editors connect a recording editor to either the Kafka time-level or the MQTT level
 * configuration held by a ConfigEditorContext. SetInput caches the context's item and
 * configuration, and reloads the recording fields when either one changes or the configuration is
 * locked. ApplyChanges writes the fields back only to an unlocked configuration.
 * UpdateEnabledState allows editing only under the same condition. ApplyChanges does nothing until
 * a SetInput call has stored a configuration.
 */
using qualelia.Server.Archiver;

namespace qualelia.Client
{
    class KafkaTimeLevelConfigEditor : RecordingConfigEditor
    {
        public KafkaTimeLevelConfigEditor()
        {
            this.kafkaConfig = null;
        }

        public override void SetInput(object a)
        {
            ConfigEditorContext context = (ConfigEditorContext)a;
            bool update = false;
            if (this.currentItem != context.Item)
            {
                this.currentItem = context.Item;
                update = true;
            }
            // When the context carries no configuration, the previously cached one stays, so later
            // ApplyChanges calls may still save to it.
            if (context.KafkaConfiguration != null)
            {
                if (this.kafkaConfig != context.KafkaConfiguration)
                {
                    // A configuration of another type leaves kafkaConfig null, so nothing is
                    // loaded or saved.
                    this.kafkaConfig = context.KafkaConfiguration as KafkaTimeLevelConfiguration;
                    update = true;
                }
                // A locked configuration forces a reload on every SetInput, even when the item and
                // configuration are unchanged.
                if (this.kafkaConfig != null)
                    update = this.kafkaConfig.Locked || update;
            }
            if (update)
            {
                if (this.kafkaConfig != null)
                    this.LoadRecording(this.kafkaConfig.Recording);
            }
        }

        public override void ApplyChanges()
        {
            // Absent or locked configurations are never written.
            if (this.kafkaConfig == null || this.kafkaConfig.Locked)
                return;
            this.SaveRecording(this.kafkaConfig.Recording);
        }

        public override void UpdateEnabledState()
        {
            this.Enabled = this.kafkaConfig != null && !this.kafkaConfig.Locked;
        }

        private KafkaTimeLevelConfiguration kafkaConfig;
    }


    class MqttLevelConfigEditor : RecordingConfigEditor
    {
        public MqttLevelConfigEditor()
        {
            this.mqttConfig = null;

        }

        public override void SetInput(object a)
        {
            ConfigEditorContext m = (ConfigEditorContext)a;
            bool flag = false;
            if (this.currentItem != m.Item)
            {
                this.currentItem = m.Item;
                flag = true;
            }
            // Same flow as the Kafka editor, but the configuration is stored directly without a
            // type check.
            if (m.MqttConfiguration != null)
            {
                if (this.mqttConfig != m.MqttConfiguration)
                {
                    this.mqttConfig = m.MqttConfiguration;
                    flag = true;
                }
                if (this.mqttConfig != null)
                    flag = (this.mqttConfig.Locked || flag);
            }
            if (flag && this.mqttConfig != null)
                this.LoadRecording(this.mqttConfig.Recording);
        }

        public override void ApplyChanges()
        {
            if (this.mqttConfig == null || this.mqttConfig.Locked)
                return;
            this.SaveRecording(this.mqttConfig.Recording);
        }

        public override void UpdateEnabledState()
        {
            this.Enabled = (this.mqttConfig != null && !this.mqttConfig.Locked);
        }

        private MqttLevelConfiguration mqttConfig;
    }
}
