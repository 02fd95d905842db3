/*
 * A property page that edits a TextDigiMeterSettings object. The constructor builds the layout,
 * then swaps three placeholder text boxes for richer editors: a channel tree combo for the signal,
 * a generic Font editor and a user-string combo for the title. LoadProperties copies the settings
 * into the controls, and SaveProperties copies them back. In preference mode the signal picker is
 * disabled and saving also writes the profile. The title editor is enabled only for the Custom
 * title mode, and a format-help tooltip shows while it has focus.
 */
namespace qualelia.View.Standard.TextDigiMeter
{
    using System.Windows.Forms;
    using System.Drawing;
    using qualelia.View.Utility;
    using qualelia.Client.View;
    using qualelia.Utility;
    using System;

    using qualelia.View.Standard.DigiMeter;
    using qualelia.View.Standard.Properties;

    internal class TextDigiMeterSettingsControl : UserControl, IViewPropertyControl
    {
        private GroupBox Options;
        private NumericUpDown udUpdate;
        private Label label2;
        private TextBox tbSignal;
        private GroupBox gbMeter;
        private TextBox tbFont;
        private Label label3;
        private Label label5;
        private Label label4;
        private ButtonColorEdit btnMeterText;
        private ButtonColorEdit btnMeterBack;
        private GroupBox groupBox1;
        private Label label6;
        private Label label7;
        private ButtonColorEdit btnDigit;
        private ButtonColorEdit btnLedBack;
        private Label label10;
        private NumericUpDown spChars;
        private Label label14;
        private TextBox tbTitle;
        private RadioButton rbFixed;
        private RadioButton rbAuto;
        private ComboBox cbTitleMode;
        private Label label17;
        private System.Windows.Forms.ToolTip ttFormatHelp;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private UserStringCombobox titleEditor;

        private ChannelTreeCombobox comboSignal;

        private GenericValueEditor edFont;

        /// <summary>
        /// True when the page edits stored preferences rather than one view's settings.
        /// </summary>
        private bool pref;
        private IViewHost host;
        private TextDigiMeterSettings settings;

        /// <summary>
        /// Sets the update range to 50..10000 and the character range to 1..256, which
        /// LoadProperties clamps to. The three cbTitleMode items are read by index and cast to
        /// TitleMode, so their order must match the enum values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextDigiMeterSettingsControl));
            this.Options = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.udUpdate = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSignal = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbMeter = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cbTitleMode = new System.Windows.Forms.ComboBox();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnMeterText = new qualelia.View.Utility.ButtonColorEdit();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnMeterBack = new qualelia.View.Utility.ButtonColorEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbFixed = new System.Windows.Forms.RadioButton();
            this.rbAuto = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.spChars = new System.Windows.Forms.NumericUpDown();
            this.btnLedBack = new qualelia.View.Utility.ButtonColorEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnDigit = new qualelia.View.Utility.ButtonColorEdit();
            this.ttFormatHelp = new System.Windows.Forms.ToolTip(this.components);
            this.Options.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).BeginInit();
            this.gbMeter.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spChars)).BeginInit();
            this.SuspendLayout();
            // 
            // Options
            // 
            resources.ApplyResources(this.Options, "Options");
            this.Options.Controls.Add(this.label14);
            this.Options.Controls.Add(this.udUpdate);
            this.Options.Controls.Add(this.label2);
            this.Options.Controls.Add(this.tbSignal);
            this.Options.Controls.Add(this.label1);
            this.Options.Name = "Options";
            this.Options.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // udUpdate
            // 
            resources.ApplyResources(this.udUpdate, "udUpdate");
            this.udUpdate.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udUpdate.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udUpdate.Name = "udUpdate";
            this.udUpdate.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbSignal
            // 
            resources.ApplyResources(this.tbSignal, "tbSignal");
            this.tbSignal.Name = "tbSignal";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbMeter
            // 
            resources.ApplyResources(this.gbMeter, "gbMeter");
            this.gbMeter.Controls.Add(this.label17);
            this.gbMeter.Controls.Add(this.cbTitleMode);
            this.gbMeter.Controls.Add(this.tbTitle);
            this.gbMeter.Controls.Add(this.label5);
            this.gbMeter.Controls.Add(this.label4);
            this.gbMeter.Controls.Add(this.btnMeterText);
            this.gbMeter.Controls.Add(this.tbFont);
            this.gbMeter.Controls.Add(this.label3);
            this.gbMeter.Controls.Add(this.btnMeterBack);
            this.gbMeter.Name = "gbMeter";
            this.gbMeter.TabStop = false;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbTitleMode
            // 
            this.cbTitleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTitleMode.FormattingEnabled = true;
            this.cbTitleMode.Items.AddRange(new object[] {
            resources.GetString("cbTitleMode.Items"),
            resources.GetString("cbTitleMode.Items1"),
            resources.GetString("cbTitleMode.Items2")});
            resources.ApplyResources(this.cbTitleMode, "cbTitleMode");
            this.cbTitleMode.Name = "cbTitleMode";
            this.cbTitleMode.SelectedIndexChanged += new System.EventHandler(this.cbTitleMode_SelectedIndexChanged);
            // 
            // tbTitle
            // 
            resources.ApplyResources(this.tbTitle, "tbTitle");
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Enter += new System.EventHandler(this.TextfieldEnter);
            this.tbTitle.Leave += new System.EventHandler(this.TextfieldLeave);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnMeterText
            // 
            this.btnMeterText.AllowTransparant = false;
            resources.ApplyResources(this.btnMeterText, "btnMeterText");
            this.btnMeterText.Name = "btnMeterText";
            this.btnMeterText.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnMeterText.UseVisualStyleBackColor = true;
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnMeterBack
            // 
            this.btnMeterBack.AllowTransparant = false;
            resources.ApplyResources(this.btnMeterBack, "btnMeterBack");
            this.btnMeterBack.Name = "btnMeterBack";
            this.btnMeterBack.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnMeterBack.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.rbFixed);
            this.groupBox1.Controls.Add(this.rbAuto);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.spChars);
            this.groupBox1.Controls.Add(this.btnLedBack);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.btnDigit);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbFixed
            // 
            resources.ApplyResources(this.rbFixed, "rbFixed");
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.TabStop = true;
            this.rbFixed.UseVisualStyleBackColor = true;
            // 
            // rbAuto
            // 
            resources.ApplyResources(this.rbAuto, "rbAuto");
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.TabStop = true;
            this.rbAuto.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // spChars
            // 
            resources.ApplyResources(this.spChars, "spChars");
            this.spChars.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.spChars.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spChars.Name = "spChars";
            this.spChars.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnLedBack
            // 
            this.btnLedBack.AllowTransparant = false;
            resources.ApplyResources(this.btnLedBack, "btnLedBack");
            this.btnLedBack.Name = "btnLedBack";
            this.btnLedBack.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnLedBack.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnDigit
            // 
            this.btnDigit.AllowTransparant = false;
            resources.ApplyResources(this.btnDigit, "btnDigit");
            this.btnDigit.Name = "btnDigit";
            this.btnDigit.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDigit.UseVisualStyleBackColor = true;
            // 
            // ttFormatHelp
            // 
            this.ttFormatHelp.AutomaticDelay = 0;
            this.ttFormatHelp.AutoPopDelay = 5000;
            this.ttFormatHelp.InitialDelay = 0;
            this.ttFormatHelp.ReshowDelay = 100;
            // 
            // TextDigiMeterSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbMeter);
            this.Controls.Add(this.Options);
            this.MinimumSize = new System.Drawing.Size(560, 380);
            this.Name = "TextDigiPropControl";
            this.Options.ResumeLayout(false);
            this.Options.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).EndInit();
            this.gbMeter.ResumeLayout(false);
            this.gbMeter.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spChars)).EndInit();
            this.ResumeLayout(false);

        }

        public TextDigiMeterSettingsControl(TextDigiMeterSettings settings, bool pref, IViewHost3 host)
        {
            this.settings = settings;
            this.pref = pref;
            this.host = host;
            InitializeComponent();

            // The signal is disabled in preference mode because channelId is not saved to the
            // profile.
            comboSignal = ChannelTreeCombobox.ReplaceControl(tbSignal, ChannelTreeFilter.View_Plr, string.Empty, host);
            comboSignal.Enabled = !pref;

            // The font editor takes over the placeholder's tab index, position, size and anchor.
            // The placeholder is then removed and disposed.
            edFont = new GenericValueEditor(typeof(Font));
            edFont.TabIndex = tbFont.TabIndex;
            edFont.Location = tbFont.Location;
            edFont.Size = tbFont.Size;
            edFont.Anchor = tbFont.Anchor;
            tbFont.Parent.Controls.Add(edFont);
            tbFont.Parent.Controls.Remove(tbFont);
            tbFont.Dispose();

            // The Enter and Leave handlers are attached to the new control so the format tooltip
            // follows it.
            titleEditor = ReplaceUtil.ReplaceControl(tbTitle, new UserStringCombobox(host));
            titleEditor.Visible = true;
            titleEditor.Enter += TextfieldEnter;
            titleEditor.Leave += TextfieldLeave;
        }

        public void LoadProperties()
        {
            // Clamped to the spinner range. For example, a stored 20 shows as 50, and a later save
            // writes 50.
            udUpdate.Value = Math.Max(udUpdate.Minimum, Math.Min(udUpdate.Maximum, settings.updateTime));
            comboSignal.ChannelId = settings.channelId;
            btnMeterBack.SelectedColor = settings.back;
            btnMeterText.SelectedColor = settings.fore;
            edFont.Value = settings.font;
            // The stored mode must be 0..2 to match the three items. Changing the index fires
            // cbTitleMode_SelectedIndexChanged, which sets whether the title editor is enabled.
            cbTitleMode.SelectedIndex = (int)settings.titleMode;
            // The editor gets a copy, so typing does not change settings.customTitle until
            // SaveProperties.
            titleEditor.UserString = new qualelia.View.Utility.UserStrings.UI.UserString(settings.customTitle);
            btnLedBack.SelectedColor = settings.ledBack;
            btnDigit.SelectedColor = settings.ledChar;
            rbAuto.Checked = settings.ledCharCountAuto;
            rbFixed.Checked = !settings.ledCharCountAuto;
            // Like udUpdate this value is clamped, so a stored count outside 1..256 shows at the
            // nearest limit.
            spChars.Value = Math.Max(spChars.Minimum, Math.Min(spChars.Maximum, settings.ledCharCount));
        }

        /// <summary>
        /// Writes back into the same object passed to the constructor. Only in preference mode is
        /// the result also written to the profile.
        /// </summary>
        public void SaveProperties()
        {
            settings.updateTime = decimal.ToInt32(udUpdate.Value);
            settings.channelId = comboSignal.ChannelId;
            settings.back = btnMeterBack.SelectedColor;
            settings.fore = btnMeterText.SelectedColor;
            settings.font = (Font)edFont.Value;
            settings.titleMode = (TitleMode)cbTitleMode.SelectedIndex;
            settings.customTitle = titleEditor.UserString;
            settings.ledBack = btnLedBack.SelectedColor;
            settings.ledChar = btnDigit.SelectedColor;
            settings.ledCharCountAuto = rbAuto.Checked;
            settings.ledCharCount = Convert.ToInt32(spChars.Value);

            if (pref)
            {
                settings.SaveToRegistry();
            }
        }

        /// <summary>
        /// Nothing to undo, because settings are changed only in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        private void cbTitleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            TitleMode mode = (TitleMode)cbTitleMode.SelectedIndex;
            titleEditor.Enabled = mode == TitleMode.Custom;
        }

        public void CloseProperties()
        {

        }

        public TextDigiMeterSettings Settings
        {
            get { return settings; }
        }


        /// <summary>
        /// Converts the editor's location from its parent's coordinates to this control's
        /// coordinates, then places the tip 10 px right of the editor, level with its top. For
        /// example, an editor at (100,40) with width 200 gets the tip at (310,40). The handler
        /// returns early while titleEditor is not yet set.
        /// </summary>
        private void TextfieldEnter(object sender, EventArgs e)
        {
            Control c = titleEditor;
            if (c == null)
                return;
            Point screenLoc = PointToClient(c.Parent.PointToScreen(c.Location));
            Point help = new Point(screenLoc.X + c.Width + 10, screenLoc.Y);
            ttFormatHelp.Show(qualelia.View.Standard.Properties.Resources.CustomTitleTooltip, this, help);
        }

        private void TextfieldLeave(object sender, EventArgs e)
        {
            ttFormatHelp.Hide(this);
        }

    }
}
