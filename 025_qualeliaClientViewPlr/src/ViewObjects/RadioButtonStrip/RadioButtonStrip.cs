/*
 * Shows a list of numeric options as radio buttons and keeps the checked one in step with a target
 * channel. ApplySettings builds one button per option and stores its value in optionValues at the
 * same index. Checking a button leads to WriteValue, which sends the value through the channel
 * data writer. AdvanceTime reads the channel each step and checks the matching button, or unchecks
 * all of them when no option matches. Two fields are shared by both paths: valueWritten holds a
 * write that has not yet come back, and disableChangeEvent blocks writes while the code itself
 * sets Checked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Channel;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip
{
    public class RadioButtonStrip : ViewDetails
    {
        public const string PluginViewType = "RadioButtonStrip";

        private readonly FlowLayoutPanel mainControl;
        private readonly IViewHost3 viewHost3;
        private readonly DynValueSubscriptionManager dynValueSubscriptionManager;
        private readonly DynValueHolder targetChannel;
        private readonly IChannelDataWriter channelDataWriter;
        /// <summary>
        /// Last value sent to the channel that has not yet been read back; null when no write is
        /// pending.
        /// </summary>
        private float? valueWritten;
        /// <summary>
        /// True while the code sets Checked itself, so the CheckedChanged handler does not write
        /// those changes back to the channel.
        /// </summary>
        private bool disableChangeEvent;

        /// <summary>
        /// The instance returned by CreateSettings. WriteValue and AdvanceTime update its Value,
        /// while ApplySettings reads the settings object it is passed.
        /// </summary>
        private readonly RadioButtonStripSettings settings = new RadioButtonStripSettings();
        /// <summary>
        /// Option values in the same order as the buttons in mainControl.Controls, so index i maps
        /// button i to its value.
        /// </summary>
        private readonly List<float> optionValues = new List<float>();

        public RadioButtonStrip(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            mainControl = new RadioButtonStripControl();
            dynValueSubscriptionManager = new DynValueSubscriptionManager(viewHost3);
            targetChannel = new DynValueHolder(dynValueSubscriptionManager)
            {
                DynValueSettings = new DynValueSettings(0.0)
            };
            channelDataWriter = viewHost3.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
        }

        public override void Dispose()
        {
            dynValueSubscriptionManager.Dispose();
        }

        public override Control GetControl()
        {
            return mainControl;
        }

        public override Control CreateSettingsControl(Settings settings)
        {
            return new SettingsControl((RadioButtonStripSettings)settings, this, viewHost3);
        }

        public override Settings CreateSettings()
        {
            return settings;
        }

        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Resources.RadioButtonStripDescription, Resources.radiobutton_small,
                () => new SettingsControl(host), false);
        }

        public override void ApplySettings(Settings settings)
        {
            RadioButtonStripSettings rbSettings = (RadioButtonStripSettings)settings;

            mainControl.ForeColor = rbSettings.ForeColor;
            mainControl.BackColor = rbSettings.BackColor;
            mainControl.Font = rbSettings.Font;
            mainControl.FlowDirection = rbSettings.Orientation == Orientation.Horizontal
                ? FlowDirection.LeftToRight
                : FlowDirection.TopDown;
            // Buttons and optionValues are both cleared, so the indexes stay aligned after the
            // rebuild.
            mainControl.Controls.Clear();

            optionValues.Clear();

            targetChannel.ChannelId = rbSettings.NumericTargetChannel.Value;

            // Events are blocked while each new button's Checked is set, so no partial state is
            // written; the single OnValueChanged after the loop writes the final selection.
            disableChangeEvent = true;
            foreach (var option in rbSettings.Options)
            {
                // Tag holds the option's float value, which AdvanceTime later compares against
                // channel readings.
                var optionControl = new RadioButtonControl
                    {
                        Text = option.Text.Resolve(viewHost3),
                        ForeColor = rbSettings.ForeColor,
                        BackColor = rbSettings.BackColor,
                        Font = rbSettings.Font,
                        AutoSize = true,
                        Tag = option.Value
                    };
                optionControl.CheckedChanged += radioButton_CheckedChanged;

                mainControl.Controls.Add(optionControl);
                optionControl.Checked = (rbSettings.Value == option.Value);
                optionValues.Add(option.Value);
            }
            disableChangeEvent = false;

            // Writes the selected option's value once, or 0 when no option equals the configured
            // Value.
            OnValueChanged();
        }

        /// <summary>
        /// Runs each time step. If a written value is still pending and the channel reads something
        /// else, the write is sent again and the buttons are left alone. For example, valueWritten
        /// is 3 while the channel reads 1: 3 is rewritten. When the channel reads 3, the pending
        /// value is cleared and the buttons are updated normally.
        /// </summary>
        public override void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            var rbSettings = (RadioButtonStripSettings)CreateSettings();

            var readValue = targetChannel.ReadPrevious(advanceInfos);

            // A NaN reading leaves the buttons and any pending write as they are.
            if (float.IsNaN(readValue))
            {
                return;
            }

            // When valueWritten is null this comparison is false, so nothing is cleared.
            if (readValue == valueWritten)
            {
                valueWritten = null;
            }

            if (valueWritten != null && readValue != valueWritten)
            {
                WriteValue(valueWritten.Value);
                // we have just written a value and are waiting for client response
                // we do not change the buttons to avoid UI flickering
                return;
            }

            // The value matches no option, so it is stored in the settings and every button is
            // unchecked; no option then appears selected.
            if (!optionValues.Contains(readValue))
            {
                rbSettings.Value = readValue;
                disableChangeEvent = true;
                // uncheck all radio buttons
                for (int i = 0; i < mainControl.Controls.Count; i++)
                {
                    var currentButton = (RadioButton)mainControl.Controls[i];
                    if (currentButton.Checked)
                        currentButton.Checked = false;
                }
                disableChangeEvent = false;
                return;
            }

            // The buttons already show this value.
            if (readValue == rbSettings.Value)
            {
                return;
            }

            disableChangeEvent = true;

            rbSettings.Value = readValue;
            for (int i = 0; i < mainControl.Controls.Count; i++)
            {
                var currentButton = (RadioButton)mainControl.Controls[i];
                // The unboxing cast needs Tag to hold a float, as set in ApplySettings.
                if ((float)currentButton.Tag == readValue)
                {
                    if (currentButton.Checked)
                        break;

                    currentButton.Checked = true;
                    break;
                }
            }
            disableChangeEvent = false;
        }

        public override void GetChannels(List<string> channels)
        {
            dynValueSubscriptionManager.GetChannels(channels);
        }

        public override void SetRealTime(bool realTime)
        {
        }

        /// <summary>
        /// Runs for every CheckedChanged, including a button becoming unchecked; each call scans
        /// all buttons again.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, System.EventArgs eventArgs)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Takes the last checked button whose index is within optionValues, or 0 if none is
        /// checked. With options 1, 2 and 5 and the third button checked, it writes 5.
        /// </summary>
        private void OnValueChanged()
        {
            if (disableChangeEvent)
            {
                return;
            }

            float value = 0;
            for (int i = 0; i < mainControl.Controls.Count; i++)
            {
                if (((RadioButton)mainControl.Controls[i]).Checked && i < optionValues.Count)
                    value = optionValues[i];
            }

            WriteValue(value);
        }

        /// <summary>
        /// The settings always receive the value. When the target is static nothing is sent and no
        /// write is marked pending.
        /// </summary>
        private void WriteValue(float value)
        {
            settings.Value = value;
            if (targetChannel.Static)
            {
                return;
            }
            valueWritten = value;
            channelDataWriter.WriteChannelValue(targetChannel.ChannelId, value);
        }
    }
}
