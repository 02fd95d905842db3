/*
 * Builds a two-column properties page for the text input and moves values between it and
 * TextInputViewSettings. LoadProperties fills every editor from the settings and SaveProperties
 * writes them back. Passing null settings switches to defaults mode: a new settings object is
 * edited, the four channel rows are left out of the page and out of Save, and Save ends by calling
 * SaveToRegistry. AddRow places each label and editor pair into the table, which fills row by row.
 */
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;

namespace qualelia.Client.View.Plr.ViewObjects.TextInput
{
    /// <summary>
    /// Properties page of the text input: the channels it writes to and listens on, the fixed text,
    /// length, number format, colours and the apply button. Without settings (null) it edits the
    /// defaults, which are read from and saved to the registry.
    /// </summary>
    internal class TextInputSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly TextInputViewSettings settings;
        /// <summary>
        /// True only when the constructor got null settings; it decides the channel rows, the
        /// skipped channel writes and the registry save.
        /// </summary>
        private readonly bool defaults;
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private readonly TextBox tbDest = new TextBox(), tbTrigger = new TextBox(), tbResponse = new TextBox(), tbReset = new TextBox();
        private readonly CheckBox cbUseFixedText = new CheckBox { Text = "Fixed text", AutoSize = true };
        private readonly UserStringCombobox fixedText;
        private readonly NumericUpDown udMaxLength = new NumericUpDown { Minimum = 0, Maximum = 32767 };
        private readonly NumberFormatterControl numberFormat = new NumberFormatterControl();
        private readonly ButtonColorEdit btTextColor = new ButtonColorEdit(), btBackColor = new ButtonColorEdit();
        private readonly CheckBox cbButtonVisible = new CheckBox { Text = "Button", AutoSize = true };
        private readonly UserStringCombobox buttonText;

        public TextInputSettingsControl(TextInputViewSettings settings, IViewHost3 host)
        {
            defaults = settings == null;
            // A fresh object stands in for missing settings so that Load and Save never
            // dereference null.
            this.settings = settings ?? new TextInputViewSettings();
            fixedText = new UserStringCombobox(host);
            buttonText = new UserStringCombobox(host);
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            if (!defaults)
            {
                AddRow("Destination signal:", tbDest);
                AddRow("Trigger signal:", tbTrigger);
                AddRow("Response signal:", tbResponse);
                AddRow("Text reset signal:", tbReset);
            }
            // A check box takes the label cell here, so the option and its text share one row.
            AddRow(cbUseFixedText, fixedText);
            AddRow("Max. length:", udMaxLength);
            AddRow("Number format:", numberFormat);
            AddRow("Text colour:", btTextColor);
            AddRow("Back colour:", btBackColor);
            AddRow(cbButtonVisible, buttonText);
            Controls.Add(table);
        }

        private void AddRow(string text, Control editor) => AddRow(new System.Windows.Forms.Label { Text = text, AutoSize = true }, editor);

        /// <summary>
        /// Always adds exactly two controls; with ColumnCount 2 the table wraps after each pair, so
        /// a single added control would shift every following row. The editor is anchored left and
        /// right to stretch across the percent column.
        /// </summary>
        private void AddRow(Control label, Control editor)
        {
            label.Anchor = AnchorStyles.Left;
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            table.Controls.Add(label);
            table.Controls.Add(editor);
        }

        public void LoadProperties()
        {
            tbDest.Text = settings.DestChannelID;
            tbTrigger.Text = settings.TriggerChannelID;
            tbResponse.Text = settings.ResponseChannelID;
            tbReset.Text = settings.TextResetChannelId;
            cbUseFixedText.Checked = settings.UseFixedText;
            fixedText.UserString = settings.FixedText;
            // NumericUpDown throws when a value is outside its Minimum and Maximum, so MaxLength
            // is clamped first: -5 shows as 0 and 40000 as 32767. Save then writes the clamped
            // number back.
            udMaxLength.Value = System.Math.Max(0, System.Math.Min(32767, settings.MaxLength));
            numberFormat.Formatter = new NumberFormatter(settings.NumberFormatter);
            btTextColor.SelectedColor = settings.TextColor;
            btBackColor.SelectedColor = settings.TextBackColor;
            cbButtonVisible.Checked = settings.ButtonVisible;
            buttonText.UserString = settings.ButtonText;
        }

        public void SaveProperties()
        {
            // In defaults mode the channel boxes are not on the page, so the channel fields keep
            // what the settings object held.
            if (!defaults)
            {
                settings.DestChannelID = tbDest.Text.Trim();
                settings.TriggerChannelID = tbTrigger.Text.Trim();
                settings.ResponseChannelID = tbResponse.Text.Trim();
                settings.TextResetChannelId = tbReset.Text.Trim();
            }
            settings.UseFixedText = cbUseFixedText.Checked;
            settings.FixedText = fixedText.UserString;
            settings.MaxLength = (int)udMaxLength.Value;
            settings.NumberFormatter = numberFormat.Formatter;
            settings.TextColor = btTextColor.SelectedColor;
            settings.TextBackColor = btBackColor.SelectedColor;
            settings.ButtonVisible = cbButtonVisible.Checked;
            settings.ButtonText = buttonText.UserString;
            if (defaults)
                settings.SaveToRegistry();
        }
    }
}
