/*
 * Shows a toggle value as a WinForms check box and keeps the box and the settings' Checked flag in
 * step in both directions. ApplySettings and AdvanceTime push stored values into the control. A
 * user click flows through MainControlOnCheckStateChanged into settings.Checked and WriteValue.
 * The disableChangEvent flag marks changes made by code, so only user clicks are written out.
 * CreateSettings hands out the same settings instance that the click handler and AdvanceTime use.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.ViewObjects.ToggleButton;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using System.Drawing;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox
{
    class CheckBox : ToggleButtonBase
    {
        public const string PluginViewType = "CheckBox";

        private readonly CheckBoxControl mainControl;
        private readonly IViewHost3 viewHost3;
        
        /// <summary>
        /// True only while code sets Checked, so the CheckStateChanged handler can tell those
        /// changes apart from user clicks.
        /// </summary>
        private bool disableChangEvent;

        private readonly CheckBoxSettings settings = new CheckBoxSettings();

        public CheckBox(IViewHost3 viewHost3) : base(viewHost3)
        {
            this.viewHost3 = viewHost3;
            mainControl = new CheckBoxControl() {Text = Properties.Resources.CheckboxDescription};
            mainControl.CheckStateChanged += MainControlOnCheckStateChanged;
        }

        public override Control GetControl()
        {
            return mainControl;
        }

        public override Control CreateSettingsControl(Settings settings)
        {
            return new SettingsControl((CheckBoxSettings)settings, viewHost3);
        }

        public override Settings CreateSettings()
        {
            return settings;
        }

        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Properties.Resources.CheckboxDescription, Properties.Resources.checkbox_small, () => { return new SettingsControl(host); }, false);
        }

        public override void SetRealTime(bool realTime)
        {            
        }

        public override void ApplySettings(Settings settings)
        {
            var castedSettings = (CheckBoxSettings)settings;
            base.ApplySettings(castedSettings);
            mainControl.ForeColor = Color.White;
            // The control's TextChanged handler puts SavedText back whenever Text changes, so this
            // assignment only sticks once SavedText already holds the new caption.
            mainControl.Text = castedSettings.Text.Resolve(viewHost3);
            mainControl.Font = castedSettings.Font;
            mainControl.IgnoreTextChange = true;
            // SavedText is what the control falls back to and what it paints when disabled, so it
            // has to be updated before Text is assigned again below.
            mainControl.SavedText = castedSettings.Text.Resolve(viewHost3);
            mainControl.IgnoreTextChange = false;
            mainControl.ForeColor = castedSettings.ForeColor;
            mainControl.BackColor = castedSettings.BackColor;
            // This assignment makes the new caption stick, because TextChanged now restores a
            // SavedText that matches it.
            mainControl.Text = castedSettings.Text.Resolve(viewHost3);
            // This assignment is guarded by disableChangEvent, so the value is not written to the
            // target.
            disableChangEvent = true;
            mainControl.Checked = castedSettings.Checked;
            disableChangEvent = false;
        }

        public override void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            base.AdvanceTime(advanceInfos);
            
            // Brings the box back in line with the stored Checked value on each time step, without
            // writing the value back out.
            if (mainControl.Checked != settings.Checked)
            {
                disableChangEvent = true;
                mainControl.Checked = settings.Checked;
                disableChangEvent = false;
            }
        }

        /// <summary>
        /// Runs for user clicks only; when disableChangEvent is set the change came from
        /// ApplySettings or AdvanceTime and is ignored.
        /// </summary>
        private void MainControlOnCheckStateChanged(object sender, EventArgs eventArgs)
        {
            if (!disableChangEvent)
            {
                settings.Checked = mainControl.Checked;
                WriteValue(mainControl.Checked);
            }
        }
    }
}
