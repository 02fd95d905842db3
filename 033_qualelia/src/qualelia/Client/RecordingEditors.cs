using System;
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.Client
{
    /// <summary>What a recording settings editor is shown for: the tree item and the Kafka or MQTT level it belongs to.</summary>
    public class ConfigEditorContext
    {
        public object Item { get; set; }
        public KafkaLevelConfiguration KafkaConfiguration { get; set; }
        public MqttLevelConfiguration MqttConfiguration { get; set; }
    }

    /// <summary>
    /// Base of the editors of a level's recording settings (DBLevelRecordingConfiguration): start and
    /// stop without trigger, pre/post trigger time, maximum record time, extension limit and one
    /// sample per signal change. The trigger definitions themselves are left as they are.
    /// </summary>
    public abstract class RecordingConfigEditor : UserControl
    {
        /// <summary>The tree item the editor was last shown for.</summary>
        protected object currentItem;

        readonly CheckBox ckUnconditionalStart = new CheckBox { AutoSize = true };
        readonly CheckBox ckUnconditionalStop = new CheckBox { AutoSize = true };
        readonly CheckBox ckSingleSample = new CheckBox { AutoSize = true };
        readonly NumericUpDown spPreTrigger = Seconds();
        readonly NumericUpDown spPostTrigger = Seconds();
        readonly NumericUpDown spMaxRecord = Seconds();
        readonly NumericUpDown spExtensionLimit = new NumericUpDown { Minimum = 0, Maximum = 1000, Width = 100 };

        protected RecordingConfigEditor()
        {
            ckUnconditionalStart.Text = ibalm.ibaa("UnconditionalStart");
            ckUnconditionalStop.Text = ibalm.ibaa("UnconditionalStop");
            ckSingleSample.Text = ibalm.ibaa("SingleSampleOnSignalChange");
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.Controls.Add(ckUnconditionalStart, 0, 0);
            table.SetColumnSpan(ckUnconditionalStart, 2);
            table.Controls.Add(ckUnconditionalStop, 0, 1);
            table.SetColumnSpan(ckUnconditionalStop, 2);
            AddRow(table, 2, "PreTriggerTime", spPreTrigger);
            AddRow(table, 3, "PostTriggerTime", spPostTrigger);
            AddRow(table, 4, "MaxRecordTime", spMaxRecord);
            AddRow(table, 5, "ExtensionLimit", spExtensionLimit);
            table.Controls.Add(ckSingleSample, 0, 6);
            table.SetColumnSpan(ckSingleSample, 2);
            Controls.Add(table);
            // Pre/post trigger times only apply while the level starts or stops on a trigger.
            ckUnconditionalStart.CheckedChanged += (s, e) => spPreTrigger.Enabled = !ckUnconditionalStart.Checked;
            ckUnconditionalStop.CheckedChanged += (s, e) => spPostTrigger.Enabled = spExtensionLimit.Enabled = !ckUnconditionalStop.Checked;
        }

        static NumericUpDown Seconds()
        {
            return new NumericUpDown { DecimalPlaces = 3, Minimum = 0, Maximum = 31536000, Width = 100 };
        }

        static void AddRow(TableLayoutPanel table, int row, string text, Control editor)
        {
            table.Controls.Add(new Label { Text = ibalm.ibaa(text), AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(editor, 1, row);
        }

        /// <summary>Shows the settings of the item in the context object.</summary>
        public abstract void SetInput(object a);

        /// <summary>Writes the edits back into the configuration.</summary>
        public abstract void ApplyChanges();

        /// <summary>Enables the editor only for an editable configuration.</summary>
        public abstract void UpdateEnabledState();

        protected void LoadRecording(DBLevelRecordingConfiguration recording)
        {
            if (recording == null)
                return;
            ckUnconditionalStart.Checked = recording.UnconditionalStart;
            ckUnconditionalStop.Checked = recording.UnconditionalStop;
            ckSingleSample.Checked = recording.SingleSampleOnSignalChange;
            SetSeconds(spPreTrigger, recording.PreTriggerTime);
            SetSeconds(spPostTrigger, recording.PostTriggerTime);
            SetSeconds(spMaxRecord, recording.MaxRecordTime);
            spExtensionLimit.Value = Math.Min(spExtensionLimit.Maximum, Math.Max(spExtensionLimit.Minimum, recording.ExtensionLimit));
            UpdateEnabledState();
        }

        protected void SaveRecording(DBLevelRecordingConfiguration recording)
        {
            if (recording == null)
                return;
            recording.UnconditionalStart = ckUnconditionalStart.Checked;
            recording.UnconditionalStop = ckUnconditionalStop.Checked;
            recording.SingleSampleOnSignalChange = ckSingleSample.Checked;
            recording.PreTriggerTime = TimeSpan.FromSeconds((double)spPreTrigger.Value);
            recording.PostTriggerTime = TimeSpan.FromSeconds((double)spPostTrigger.Value);
            recording.MaxRecordTime = TimeSpan.FromSeconds((double)spMaxRecord.Value);
            recording.ExtensionLimit = (int)spExtensionLimit.Value;
        }

        static void SetSeconds(NumericUpDown editor, TimeSpan value)
        {
            editor.Value = Math.Min(editor.Maximum, Math.Max(editor.Minimum, (decimal)value.TotalSeconds));
        }
    }
}
