/*
 * Lets the user edit a DigiMeterSettings object for a digital meter. The constructor swaps
 * designer placeholders for a signal picker, a reset-variable picker, a font editor and a title
 * combobox. LoadProperties copies the settings into the controls and SaveProperties copies them
 * back. Combobox indexes are cast directly to and from enums, so the item order in each combobox
 * must match the order of its enum.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Standard.DigiMeter
{
    /// <summary>
    /// cbTitleMode's index is cast to this enum, so Custom=0, ShowSignal=1 and NoTitle=2 must
    /// follow the order of that combobox's items; each alias shares a value with one of these.
    /// </summary>
    enum TitleMode
    {
        Custom,
        ShowSignal,
        NoTitle,
        // Other names the meters use for the same modes.
        ShowCustomTitle = Custom,
        UserDefined = Custom,
        Automatic = ShowSignal,
    }

    partial class DigiMeterSettingsControl : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// InitializeComponent must run first because it creates the text boxes that are replaced
        /// here. When pref is true, both channel pickers are disabled.
        /// </summary>
        public DigiMeterSettingsControl(DigiMeterSettings settings, bool pref, IViewHost3 host)
        {
            this.settings = settings;
            this.pref = pref;
            this.host = host;
            InitializeComponent();

            comboSignal = ChannelTreeCombobox.ReplaceControl(tbSignal, ChannelTreeFilter.ProcessValues, "", host);
            comboSignal.Enabled = !pref;
            comboReset = ChannelTreeCombobox.ReplaceControl(tbReset, ChannelTreeFilter.Variables, "", host);
            comboReset.Enabled = !pref;

            // The font editor takes its tab index, position, size and anchor from tbFont, which is
            // then removed and disposed, so tbFont must not be touched afterwards.
            edFont = new GenericValueEditor(typeof(Font));
            edFont.TabIndex = tbFont.TabIndex;
            edFont.Location = tbFont.Location;
            edFont.Size = tbFont.Size;
            edFont.Anchor = tbFont.Anchor;
            tbFont.Parent.Controls.Add(edFont);
            tbFont.Parent.Controls.Remove(tbFont);
            tbFont.Dispose();
            // The designer wired Enter and Leave on tbTitle, so they are wired again on its
            // replacement to keep the tooltip working.
            titleEditor = ReplaceUtil.ReplaceControl(tbTitle, new UserStringCombobox(host));
            titleEditor.Visible = true;
            titleEditor.Enter += new EventHandler(this.TextfieldEnter);
            titleEditor.Leave += new EventHandler(this.TextfieldLeave);
        }

        DigiMeterSettings settings;
        bool pref;
        IViewHost host;
        public DigiMeterSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// True while LoadProperties runs, so udLedChanged does not adjust values midway through
        /// loading.
        /// </summary>
        bool loading = false;

        /// <summary>
        /// Keeps the decimal count below the digit count. For example, lowering digits to 3 while
        /// decimals is 3 sets decimals to 2.
        /// </summary>
        private void udLedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (udDigits.Value <= udDecimals.Value)
                udDecimals.Value = udDigits.Value - Decimal.One;
        }
        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            loading = true;
            // Clamps updateTime to the 50–10000 range of udUpdate, so a stored 20 loads as 50.
            udUpdate.Value = Math.Max(udUpdate.Minimum, Math.Min(udUpdate.Maximum, settings.updateTime));
            checkShowRange.Checked = settings.showProgress;
            checkShowMinMax.Checked = settings.showMinMax;
            comboSignal.ChannelId = settings.channelId;
            comboReset.ChannelId = settings.resetId;
            btnMeterBack.SelectedColor = settings.back;
            btnMeterText.SelectedColor = settings.fore;
            edFont.Value = settings.font;
            cbTitleMode.SelectedIndex = (int) settings.titleMode;
            titleEditor.UserString = new UserString(settings.customTitle);
            checkLeading.Checked = settings.leadingZeros;
            btnDecimal.SelectedColor = settings.ledDecimal;
            btnLedBack.SelectedColor = settings.ledBack;
            btnDigit.SelectedColor = settings.ledDigit;
            btnInactiveDigit.SelectedColor = settings.ledDimDigit;
            // Decimals are set before digits while loading is true. Otherwise, loading 2 decimals
            // while udDigits still held 1 would trigger udLedChanged and reset decimals to 0.
            udDecimals.Value = settings.ledDecimalCount;
            udDigits.Value = settings.ledDigitCount;
            comboSign.SelectedIndex = (int)settings.sign;
            comboStyle.SelectedIndex = (int)settings.style;
            btnRangeStart.SelectedColor = settings.progStart;
            btnRangeStop.SelectedColor = settings.progStop;
            loading = false;
        }

        public void SaveProperties()
        {
            settings.updateTime = Decimal.ToInt32(udUpdate.Value);
            settings.showProgress = checkShowRange.Checked;
            settings.showMinMax = checkShowMinMax.Checked;
            settings.channelId = comboSignal.ChannelId;
            settings.resetId = comboReset.ChannelId;
            settings.back = btnMeterBack.SelectedColor;
            settings.fore = btnMeterText.SelectedColor;
            settings.font = (Font) edFont.Value;
            settings.titleMode = (TitleMode) cbTitleMode.SelectedIndex;
            settings.customTitle = titleEditor.UserString;
            settings.leadingZeros = checkLeading.Checked;
            settings.ledDecimal = btnDecimal.SelectedColor;
            settings.ledBack = btnLedBack.SelectedColor;
            settings.ledDigit = btnDigit.SelectedColor;
            settings.ledDimDigit = btnInactiveDigit.SelectedColor;
            settings.ledDecimalCount = Decimal.ToInt32(udDecimals.Value);
            settings.ledDigitCount = Decimal.ToInt32(udDigits.Value);
            settings.sign = (Dundas.Gauges.WinControl.ShowSign)comboSign.SelectedIndex;
            settings.style = (Dundas.Gauges.WinControl.NumericIndicatorStyle)comboStyle.SelectedIndex;
            settings.progStart = btnRangeStart.SelectedColor;
            settings.progStop = btnRangeStop.SelectedColor;
            // Only in preference mode are the settings persisted to the registry. Otherwise they
            // stay in the object exposed by Settings.
            if( pref )
                settings.SaveToRegistry();
        }

        /// <summary>
        /// Edits live only in the controls until SaveProperties runs, so there is nothing to undo.
        /// </summary>
        public void CancelProperties()
        {
        }

        /// <summary>
        /// Also fires when LoadProperties sets SelectedIndex, so the enabled state of titleEditor
        /// follows the loaded mode.
        /// </summary>
        private void cbTitleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            TitleMode mode = (TitleMode)cbTitleMode.SelectedIndex;
            titleEditor.Enabled = (mode == TitleMode.Custom);
        }

        #endregion

        /// <summary>
        /// Converts titleEditor's position from its parent's coordinates to this control's, then
        /// shows the help 10 pixels to its right.
        /// </summary>
        void TextfieldEnter(object sender, EventArgs e)
        {
            Control c = titleEditor;
            if (c == null) return;
            Point p = PointToClient(c.Parent.PointToScreen(c.Location));
            Point p2 = new Point(p.X + c.Width + 10, p.Y);
            ttFormatHelp.Show(Properties.Resources.CustomTitleTooltip, this, p2);
        }

        void TextfieldLeave(object sender, EventArgs e)
        {
            ttFormatHelp.Hide(this);
        }

        /// <summary>
        /// No per-session state needs releasing when the dialog closes.
        /// </summary>
        public void CloseProperties()
        {
        }
    }
}
