/*
 * Edits a LabelViewObjectSettings object in a WinForms page: what the label shows (static text, a
 * channel value, the current time or a system info entry), plus its colours, font, border, unit
 * and update interval. The constructor builds the designer layout and then puts richer editors in
 * place of the placeholder text boxes for font, alignment, channel, static text and custom unit.
 * The host calls LoadProperties to copy settings into the controls and SaveProperties to write
 * them back. Without a settings object the page runs in preferences mode: default settings are
 * edited, the data source choices are disabled, and saving goes to the registry.
 */
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;
using cytaRio.Shared.Gui.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace qualelia.Client.View.Plr.ViewObjects.Label {
	/// <summary>
	/// Implements IViewPropertyControl, so the host drives it through Load, Save, Cancel and Close;
	/// Cancel and Close do nothing here.
	/// </summary>
	internal class LabelSettingsControl : UserControl, IViewPropertyControl {
        private readonly IViewHost3 viewHost3;
        private readonly UserStringCombobox usStaticText;
        /// <summary>
        /// True only when the constructor got null settings; it decides whether mode, text and
        /// channel are loaded and saved or disabled.
        /// </summary>
        private readonly bool bPreferences;
        /// <summary>
        /// Set while LoadProperties fills the source fields, so the change handlers do not check
        /// the matching radio button.
        /// </summary>
        private bool bIgnoreChanges = false;
        private readonly LabelViewObjectSettings settings;
        private readonly GenericValueEditor edFont;
        private readonly GenericValueEditor edTextAlign;
        private readonly ChannelTreeCombobox cbDynamic;
        /// <summary>
        /// Fixed once at construction, so the time format preview shows one instant that does not
        /// move between edits.
        /// </summary>
        private readonly DateTime exampleTime;
        private LabelTimeTooltip toolTip;
        private ToolTip generalTooltip;
        private ToolTip showDesignModeBorderTooltip;
        private UserStringCombobox customUnitEditor;
        private ToolTip customUnitTooltip;
        /// <summary>
        /// The order here is the combo order; LoadProperties and SaveProperties map between index
        /// and SystemInfo value by adding or subtracting one.
        /// </summary>
        private static readonly string[] SystemInfoTypes = {
            Resources.SystemInfo_PDAVersion,
            Resources.SystemInfo_ConnectedServer,
            Resources.SystemInfo_ConnectedUser,
            Resources.SystemInfo_ConnectedHDServer,
            Resources.SystemInfo_ConnectedHDUser,
            Resources.SystemInfo_LocalPCName
        };

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private GroupBox gbDatasource;
        private RadioButton rbDynamic;
        private RadioButton rbStatic;
        private TextBox tbDynamic;
        private TextBox tbStaticText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private NumericUpDown spUpdateTime;
        private NumberFormatterControl numberFormatterControl;
        private System.Windows.Forms.Label label5;
        private TextBox tbTimeFormat;
        private RadioButton rbTime;
        private System.Windows.Forms.Label lblExampleTime;
        private RadioButton rbSystemInfo;
        private ComboBox cbSystemInfoType;
        private ComboBox cmbUnitType;
        private System.Windows.Forms.Label label7;
        private CheckBox ckShowBorderInDesignMode;
        private NumericUpDown udBorderSize;
        private CheckBox ckTransparent;
        private ButtonColorEdit btBorderColor;
        private ButtonColorEdit btBackground;
        private ButtonColorEdit btForeground;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label4;
        private TextBox tbTextAlign;
        private TextBox tbFont;
        private System.Windows.Forms.Label label6;
        private CheckBox ckAutoUpdateBackground;
        private TextBox tbCustomUnit;

        /// <summary>
        /// Preferences constructor: passing null settings switches the page into preferences mode.
        /// </summary>
        public LabelSettingsControl(IViewHost3 viewHost3)
            : this(null, viewHost3) {
            // preferences
        }

        public LabelSettingsControl(LabelViewObjectSettings settings, IViewHost3 viewHost3) {
            InitializeComponent();

            this.viewHost3 = viewHost3;

            // With no settings a fresh default object is edited and preferences mode is fixed for
            // the life of the control.
            if (settings == null) {
                settings = new LabelViewObjectSettings();
                bPreferences = true;
            }

            // replace controls
            edFont = new GenericValueEditor(typeof(Font)) {
                Location = tbFont.Location,
                Size = tbFont.Size,
                Anchor = tbFont.Anchor,
                TabIndex = tbFont.TabIndex
            };
            // The new editor is added to the placeholder's parent first, because that parent is
            // only reachable through tbFont until it is detached below.
            tbFont.Parent.Controls.Add(edFont);
            edFont.ValueChanged += edFont_ValueChanged;
            tbFont.Parent = null;

            edTextAlign = new GenericValueEditor(typeof(ContentAlignment)) {
                Location = tbTextAlign.Location,
                Size = tbTextAlign.Size,
                Anchor = tbTextAlign.Anchor,
                TabIndex = tbTextAlign.TabIndex
            };
            tbTextAlign.Parent.Controls.Add(edTextAlign);
            tbTextAlign.Parent = null;

            cbDynamic = new ChannelTreeCombobox(viewHost3) {
                Location = tbDynamic.Location,
                Size = tbDynamic.Size,
                Anchor = tbDynamic.Anchor
            };
            // The filter is widened by OR, so the tree's existing filter flags are kept and
            // regular channels, calculations and text data are added.
            cbDynamic.Tree.Filter |= ChannelTreeFilter.RegularChannels | ChannelTreeFilter.Calculations | ChannelTreeFilter.TextData;
            cbDynamic.MultiSource = true;
            tbDynamic.Parent.Controls.Add(cbDynamic);
            tbDynamic.Parent = null;

            usStaticText = ReplaceUtil.ReplaceControl<UserStringCombobox>(tbStaticText, new UserStringCombobox(viewHost3));

            toolTip = new LabelTimeTooltip();

            this.settings = settings;
            exampleTime = DateTime.Now;

            foreach (string st in SystemInfoTypes) {
                cbSystemInfoType.Items.Add(st);
            }

            tbStaticText.TextChanged += tbStaticText_TextChanged;
            cbDynamic.ValueChanged += cbDynamic_ValueChanged;
            tbTimeFormat.TextChanged += tbTimeFormat_TextChanged;
            btBackground.MouseDown += BtBackgroundOnMouseDown;
            // Runs the handler once so the design-mode border checkbox matches the designer's
            // starting border size of 1, which leaves it disabled.
            udBorderSize_ValueChanged(this, EventArgs.Empty);

            InitTooltips();

            // Both numeric fields select their whole text on entry, so typing replaces the value.
            spUpdateTime.Enter += OnNumericUpDownEnter;
            udBorderSize.Enter += OnNumericUpDownEnter;

            customUnitEditor = ReplaceUtil.ReplaceControl<UserStringCombobox>(tbCustomUnit, new UserStringCombobox(viewHost3));
            // Starts with an empty, unstored user string so SaveProperties has a custom unit to
            // write even when the loaded unit type is not custom.
            customUnitEditor.UserString = new UserString(string.Empty, stored: false);
            customUnitEditor.Visible = false;
            customUnitEditor.Enter += OnTextfieldEnter;
            customUnitEditor.Leave += OnTextfieldLeave;
            // No initial delay, because OnTextfieldEnter shows this tip itself when the custom
            // unit editor gets focus.
            customUnitTooltip = new ToolTip {
                AutomaticDelay = 0,
                AutoPopDelay = 5000,
                InitialDelay = 0,
                ReshowDelay = 100
            };
        }

        /// <summary>
        /// Creates the two hover tooltips for the auto-update and design-mode-border checkboxes;
        /// both use the same timing.
        /// </summary>
        private void InitTooltips()
        {
            generalTooltip = new ToolTip() {
                AutoPopDelay = 5000,
                InitialDelay = 100,
                ReshowDelay = 500,
                ShowAlways = true
            };
            generalTooltip.SetToolTip(this.ckAutoUpdateBackground, Resources.AutoUpdate_Tooltip);

            showDesignModeBorderTooltip = new ToolTip() {
                AutoPopDelay = 5000,
                InitialDelay = 100,
                ReshowDelay = 500,
                ShowAlways = true
            };
            showDesignModeBorderTooltip.SetToolTip(this.ckShowBorderInDesignMode, Resources.ShowDesignModeBorder_Tooltip);
        }

        private void OnNumericUpDownEnter(object sender, EventArgs e)
        {
            if (sender is NumericUpDown ud) {
                // Select focuses the control, and Select(0, length) then highlights the full text;
                // for a value of 250 all three digits are selected.
                ud.Select();
                ud.Select(0, ud.Text.Length);
            }
        }

        /// <summary>
        /// The design-mode border option can only be changed while the border size is 0; any size
        /// from 1 to 50 disables it.
        /// </summary>
        private void udBorderSize_ValueChanged(object sender, EventArgs e)
        {
            if (udBorderSize.Value == 0) {
                ckShowBorderInDesignMode.Enabled = true;
                return;
            }
            ckShowBorderInDesignMode.Enabled = false;
        }

        /// <summary>
        /// Right-click on a non-transparent background colour turns transparency on, and left-click
        /// on a transparent one turns it off; either change runs ckTransparent_CheckedChanged.
        /// </summary>
        void BtBackgroundOnMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right && btBackground.SelectedColor.ToArgb() != Color.Transparent.ToArgb()) {
                ckTransparent.Checked = true;
            } else if (e.Button == MouseButtons.Left && btBackground.SelectedColor.ToArgb() == Color.Transparent.ToArgb()) {
                ckTransparent.Checked = false;
            }
        }

        private void OnTextfieldEnter(object sender, EventArgs e)
        {
            Control control = customUnitEditor;
            if (control == null) {
                return;
            }
            // The editor's location is in its parent's coordinates, so it goes through screen
            // coordinates into this control's; the tip appears 10 pixels right of the editor.
            System.Drawing.Point controlLocation = PointToClient(control.Parent.PointToScreen(control.Location));
            Point tipLocation = new Point(controlLocation.X + control.Width + 10, controlLocation.Y);
            customUnitTooltip.Show(Resources.CustomUnitTooltip, this, tipLocation);
        }

        private void OnTextfieldLeave(object sender, EventArgs e)
        {
            customUnitTooltip.Hide(this);
        }

        /// <summary>
        /// Disposes the tooltips created in code, which the designer container does not own, and
        /// nulls them.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (toolTip != null) {
                    toolTip.Dispose();
                    toolTip = null;
                }
                generalTooltip?.Dispose();
                generalTooltip = null;
                showDesignModeBorderTooltip?.Dispose();
                showDesignModeBorderTooltip = null;
                customUnitTooltip?.Dispose();
                customUnitTooltip = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IViewPropertyControl Members

        public void LoadProperties() {
            // Clamps the stored interval to the spinner range of 50 to 10000 ms: 20 ms loads as
            // 50, and 30000 ms loads as 10000.
            spUpdateTime.Value = Math.Max(spUpdateTime.Minimum, Math.Min(spUpdateTime.Maximum, (int)settings.UpdateTime.TotalMilliseconds));
            btForeground.SelectedColor = settings.ForeColor;
            btBackground.SelectedColor = settings.BackColor;
            edFont.Value = settings.Font;
            edTextAlign.Value = settings.TextAlign;

            bIgnoreChanges = true;
            if (!bPreferences) {
                rbStatic.Checked = (settings.Mode == LabelMode.Static);
                rbDynamic.Checked = (settings.Mode == LabelMode.Dynamic);
                rbTime.Checked = (settings.Mode == LabelMode.Time);
                rbSystemInfo.Checked = (settings.Mode == LabelMode.SystemInfo);
                usStaticText.UserString = new UserString(settings.StaticText);
                cbDynamic.ChannelId = settings.DynamicTextId;
            } else {
                // In preferences mode the label mode and its text sources cannot be edited, and
                // SaveProperties does not write them.
                rbStatic.Enabled = false;
                rbDynamic.Enabled = false;
                rbTime.Enabled = false;
                rbSystemInfo.Enabled = false;
                tbStaticText.Enabled = false;
                cbDynamic.Enabled = false;
            }
            // InfoType values start at 1 while combo indices start at 0, so InfoType 3 selects the
            // third entry at index 2.
            cbSystemInfoType.SelectedIndex = (int)settings.InfoType - 1; // value of InfoType is 1 based
            numberFormatterControl.Formatter = new NumberFormatter(settings.numberFormatter);
            tbTimeFormat.Text = settings.TimeFormat;
            bIgnoreChanges = false;

            // Setting the index raises cmbUnitStyle_SelectedIndexChanged, which shows and focuses
            // the custom unit editor for the custom type.
            cmbUnitType.SelectedIndex = (int)settings.unitType;
            if (settings.unitType == UnitType.Custom) {
                customUnitEditor.Visible = true;
                customUnitEditor.UserString = new UserString(settings.customUnit);
            }

            ckTransparent.Checked = settings.UseTransparentBackground;
            ckAutoUpdateBackground.Checked = settings.UseAutoUpdateBackground;
            ckShowBorderInDesignMode.Checked = settings.ShowBorderInDesignMode;
            udBorderSize.Value = settings.BorderSize;
            btBorderColor.SelectedColor = settings.BorderColor;

            // Called directly because CheckedChanged only fires when the value changes; this keeps
            // the background button and auto-update checkbox in step even if the checkbox state
            // stayed the same.
            ckTransparent_CheckedChanged(this, EventArgs.Empty);
        }

        public void SaveProperties() {
            // The spinner is whole milliseconds from 50 to 10000, so a value of 500 saves as a
            // half-second TimeSpan.
            settings.UpdateTime = TimeSpan.FromMilliseconds(Convert.ToDouble(spUpdateTime.Value));
            settings.ForeColor = btForeground.SelectedColor;
            settings.BackColor = btBackground.SelectedColor;
            settings.Font = (Font)edFont.Value;
            settings.TextAlign = (ContentAlignment)edTextAlign.Value;
            settings.numberFormatter = new NumberFormatter(numberFormatterControl.Formatter);
            settings.TimeFormat = tbTimeFormat.Text;
            settings.unitType = (UnitType)cmbUnitType.SelectedIndex;
            settings.customUnit = customUnitEditor.UserString;
            settings.UseTransparentBackground = ckTransparent.Checked;
            settings.UseAutoUpdateBackground = ckAutoUpdateBackground.Checked;
            settings.ShowBorderInDesignMode = ckShowBorderInDesignMode.Checked;
            settings.BorderSize = (int)udBorderSize.Value;
            settings.BorderColor = btBorderColor.SelectedColor;

            if (!bPreferences) {
                // If no radio button is checked, the final else saves SystemInfo mode.
                if (rbStatic.Checked) {
                    settings.Mode = LabelMode.Static;
                } else if (rbDynamic.Checked) {
                    settings.Mode = LabelMode.Dynamic;
                } else if (rbTime.Checked) {
                    settings.Mode = LabelMode.Time;
                } else {
                    settings.Mode = LabelMode.SystemInfo;
                }
                settings.StaticText = usStaticText.UserString;
                settings.DynamicTextId = cbDynamic.ChannelId;
                // Maps the index back to the 1-based value: index 2 saves as 3, and index 0 or -1
                // (no selection) saves as 1.
                settings.InfoType = (SystemInfo)(cbSystemInfoType.SelectedIndex > 0 ? cbSystemInfoType.SelectedIndex + 1 : 1);
            } else {
                // Only preferences are saved to the registry; a label's own settings stay in the
                // object passed in.
                settings.SaveToRegistry();
            }
        }

        public void CancelProperties() {
        }

        public void CloseProperties() {
        }
        #endregion

        private void ckTransparent_CheckedChanged(object sender, EventArgs e) {
            if (ckTransparent.Checked) {
                // Transparency overrides the chosen background colour, and only then is automatic
                // background update available.
                btBackground.SelectedColor = Color.Transparent;
                ckAutoUpdateBackground.Enabled = true;
            } else {
                ckAutoUpdateBackground.Enabled = false;
                // Checks the saved colour, not the button: if the label was saved transparent
                // there is no colour to restore, so the LabelView profile colour is read, with
                // black as default.
                if (settings.BackColor.ToArgb() == Color.Transparent.ToArgb()) {
                    btBackground.SelectedColor = PlrViewPlugin.Profiler.ReadProfileColor(
                        "LabelView", "BackColor", System.Drawing.Color.Black);
                } else {
                    btBackground.SelectedColor = settings.BackColor;
                }
            }
        }

        /// <summary>
        /// Typing static text checks the static radio button, except while LoadProperties sets the
        /// text.
        /// </summary>
        void tbStaticText_TextChanged(object sender, EventArgs e) {
            if (!bIgnoreChanges)
                rbStatic.Checked = true;
        }

        void cbDynamic_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e) {
            if (!bIgnoreChanges) {
                rbDynamic.Checked = true;
            }

            // disable number formatter if text value, else force enable
            if (!bPreferences && PdaId.IsTextId(cbDynamic.ChannelId)) {
                numberFormatterControl.Enabled = false;
            }
            else {
                numberFormatterControl.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps the number formatter example and the time preview in the chosen font family.
        /// </summary>
        void edFont_ValueChanged(object sender, EventArgs e) {
            // update the font to the example of the numberformatter
            Font f = (Font)edFont.Value;
            numberFormatterControl.SetExampleFont(f);
            //update also the timetextbox and preview of timeformat
            try {
                // Keeps the preview's own size and bold style and takes only the family; if the
                // Font constructor throws, the label keeps its previous font.
                lblExampleTime.Font = new Font(f.FontFamily, lblExampleTime.Font.Size, FontStyle.Bold);
            } catch (Exception) { }
        }

        void tbTimeFormat_TextChanged(object sender, EventArgs e) {
            if (!bIgnoreChanges)
                rbTime.Checked = true;
            // Runs on every edit, including during LoadProperties, so the preview always matches
            // the format text.
            UpdateTimeExample();
        }

        /// <summary>
        /// Formats the fixed example time with the typed pattern; a pattern that DateTime.ToString
        /// rejects shows the invalid-format message.
        /// </summary>
        void UpdateTimeExample() {
            try {
                lblExampleTime.Text = exampleTime.ToString(tbTimeFormat.Text);
            } catch (Exception) {
                lblExampleTime.Text = Resources.InvalidTimeFormat;
            }
        }

        void tbTimeFormat_Enter(object sender, EventArgs e) {
            //show a popup with info about the formatting of the time
            System.Drawing.Point location = new System.Drawing.Point(tbTimeFormat.Right - toolTip.Width, tbTimeFormat.Top - toolTip.Height - 1);
            toolTip.Location = tbTimeFormat.Parent.PointToScreen(location);
            toolTip.Show(tbTimeFormat);
        }

        void tbTimeFormat_Leave(object sender, EventArgs e) {
            toolTip.Hide();
        }

        private void cmbUnitStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is cast straight to UnitType, so the item order set in
            // InitializeComponent must match the enum order.
            UnitType ut = (UnitType)cmbUnitType.SelectedIndex;
            customUnitEditor.Visible = ut == UnitType.Custom;
            if (ut == UnitType.Custom) {
                customUnitEditor.Focus();
            }
        }

        /// <summary>
        /// Designer layout: ApplyResources sets each control's localized text, position and size
        /// from the resource file, and the handlers for border size, transparency, unit type and
        /// time format focus are hooked up here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelSettingsControl));
            groupBox1 = new GroupBox();
            ckAutoUpdateBackground = new CheckBox();
            ckShowBorderInDesignMode = new CheckBox();
            udBorderSize = new NumericUpDown();
            ckTransparent = new CheckBox();
            btBorderColor = new ButtonColorEdit();
            btBackground = new ButtonColorEdit();
            btForeground = new ButtonColorEdit();
            label18 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            tbTextAlign = new TextBox();
            tbFont = new TextBox();
            label6 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            spUpdateTime = new NumericUpDown();
            gbDatasource = new GroupBox();
            cmbUnitType = new ComboBox();
            label7 = new System.Windows.Forms.Label();
            cbSystemInfoType = new ComboBox();
            rbSystemInfo = new RadioButton();
            lblExampleTime = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            numberFormatterControl = new NumberFormatterControl();
            tbTimeFormat = new TextBox();
            rbTime = new RadioButton();
            tbDynamic = new TextBox();
            tbStaticText = new TextBox();
            rbDynamic = new RadioButton();
            rbStatic = new RadioButton();
            tbCustomUnit = new TextBox();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)udBorderSize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spUpdateTime).BeginInit();
            gbDatasource.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(ckAutoUpdateBackground);
            groupBox1.Controls.Add(ckShowBorderInDesignMode);
            groupBox1.Controls.Add(udBorderSize);
            groupBox1.Controls.Add(ckTransparent);
            groupBox1.Controls.Add(btBorderColor);
            groupBox1.Controls.Add(btBackground);
            groupBox1.Controls.Add(btForeground);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(label17);
            groupBox1.Controls.Add(label16);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(tbTextAlign);
            groupBox1.Controls.Add(tbFont);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(spUpdateTime);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // ckAutoUpdateBackground
            // 
            resources.ApplyResources(ckAutoUpdateBackground, "ckAutoUpdateBackground");
            ckAutoUpdateBackground.Name = "ckAutoUpdateBackground";
            ckAutoUpdateBackground.UseVisualStyleBackColor = true;
            // 
            // ckShowBorderInDesignMode
            // 
            resources.ApplyResources(ckShowBorderInDesignMode, "ckShowBorderInDesignMode");
            ckShowBorderInDesignMode.Checked = true;
            ckShowBorderInDesignMode.CheckState = CheckState.Checked;
            ckShowBorderInDesignMode.Name = "ckShowBorderInDesignMode";
            ckShowBorderInDesignMode.UseVisualStyleBackColor = true;
            // 
            // udBorderSize
            // 
            resources.ApplyResources(udBorderSize, "udBorderSize");
            udBorderSize.Maximum = 50;
            udBorderSize.Name = "udBorderSize";
            udBorderSize.Value = 1;
            udBorderSize.ValueChanged += udBorderSize_ValueChanged;
            // 
            // ckTransparent
            // 
            resources.ApplyResources(ckTransparent, "ckTransparent");
            ckTransparent.Name = "ckTransparent";
            ckTransparent.UseVisualStyleBackColor = true;
            ckTransparent.CheckedChanged += ckTransparent_CheckedChanged;
            // 
            // btBorderColor
            // 
            btBorderColor.AllowTransparant = false;
            resources.ApplyResources(btBorderColor, "btBorderColor");
            btBorderColor.Name = "btBorderColor";
            btBorderColor.SelectedColor = Color.FromArgb(255, 255, 255);
            btBorderColor.UseVisualStyleBackColor = true;
            // 
            // btBackground
            // 
            btBackground.AllowTransparant = true;
            resources.ApplyResources(btBackground, "btBackground");
            btBackground.Name = "btBackground";
            btBackground.SelectedColor = Color.FromArgb(255, 255, 255);
            btBackground.UseVisualStyleBackColor = true;
            // 
            // btForeground
            // 
            btForeground.AllowTransparant = false;
            resources.ApplyResources(btForeground, "btForeground");
            btForeground.Name = "btForeground";
            btForeground.SelectedColor = Color.FromArgb(255, 255, 255);
            btForeground.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // tbTextAlign
            // 
            resources.ApplyResources(tbTextAlign, "tbTextAlign");
            tbTextAlign.Name = "tbTextAlign";
            // 
            // tbFont
            // 
            resources.ApplyResources(tbFont, "tbFont");
            tbFont.Name = "tbFont";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // spUpdateTime
            // 
            spUpdateTime.Increment = 50;
            resources.ApplyResources(spUpdateTime, "spUpdateTime");
            spUpdateTime.Maximum = 10000;
            spUpdateTime.Minimum = 50;
            spUpdateTime.Name = "spUpdateTime";
            spUpdateTime.Value = 50;
            // 
            // gbDatasource
            // 
            resources.ApplyResources(gbDatasource, "gbDatasource");
            gbDatasource.Controls.Add(tbCustomUnit);
            gbDatasource.Controls.Add(cmbUnitType);
            gbDatasource.Controls.Add(label7);
            gbDatasource.Controls.Add(cbSystemInfoType);
            gbDatasource.Controls.Add(rbSystemInfo);
            gbDatasource.Controls.Add(lblExampleTime);
            gbDatasource.Controls.Add(label5);
            gbDatasource.Controls.Add(numberFormatterControl);
            gbDatasource.Controls.Add(tbTimeFormat);
            gbDatasource.Controls.Add(rbTime);
            gbDatasource.Controls.Add(tbDynamic);
            gbDatasource.Controls.Add(tbStaticText);
            gbDatasource.Controls.Add(rbDynamic);
            gbDatasource.Controls.Add(rbStatic);
            gbDatasource.Name = "gbDatasource";
            gbDatasource.TabStop = false;
            // 
            // cmbUnitType
            // 
            cmbUnitType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbUnitType.FormattingEnabled = true;
            cmbUnitType.Items.AddRange(new object[] {
                resources.GetString("cmbUnitType.Items"),
                resources.GetString("cmbUnitType.Items1"),
                resources.GetString("cmbUnitType.Items2")
            });
            resources.ApplyResources(cmbUnitType, "cmbUnitType");
            cmbUnitType.Name = "cmbUnitType";
            cmbUnitType.SelectedIndexChanged += cmbUnitStyle_SelectedIndexChanged;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // cbSystemInfoType
            // 
            resources.ApplyResources(cbSystemInfoType, "cbSystemInfoType");
            cbSystemInfoType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSystemInfoType.FormattingEnabled = true;
            cbSystemInfoType.Name = "cbSystemInfoType";
            // 
            // rbSystemInfo
            // 
            resources.ApplyResources(rbSystemInfo, "rbSystemInfo");
            rbSystemInfo.Name = "rbSystemInfo";
            rbSystemInfo.TabStop = true;
            rbSystemInfo.UseVisualStyleBackColor = true;
            // 
            // lblExampleTime
            // 
            resources.ApplyResources(lblExampleTime, "lblExampleTime");
            lblExampleTime.Name = "lblExampleTime";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // numberFormatterControl
            // 
            resources.ApplyResources(numberFormatterControl, "numberFormatterControl");
            numberFormatterControl.Formatter = null;
            numberFormatterControl.Name = "numberFormatterControl";
            // 
            // tbTimeFormat
            // 
            resources.ApplyResources(tbTimeFormat, "tbTimeFormat");
            tbTimeFormat.Name = "tbTimeFormat";
            tbTimeFormat.Enter += tbTimeFormat_Enter;
            tbTimeFormat.Leave += tbTimeFormat_Leave;
            // 
            // rbTime
            // 
            resources.ApplyResources(rbTime, "rbTime");
            rbTime.Name = "rbTime";
            rbTime.TabStop = true;
            rbTime.UseVisualStyleBackColor = true;
            // 
            // tbDynamic
            // 
            resources.ApplyResources(tbDynamic, "tbDynamic");
            tbDynamic.Name = "tbDynamic";
            // 
            // tbStaticText
            // 
            resources.ApplyResources(tbStaticText, "tbStaticText");
            tbStaticText.Name = "tbStaticText";
            // 
            // rbDynamic
            // 
            resources.ApplyResources(rbDynamic, "rbDynamic");
            rbDynamic.Name = "rbDynamic";
            rbDynamic.TabStop = true;
            rbDynamic.UseVisualStyleBackColor = true;
            // 
            // rbStatic
            // 
            resources.ApplyResources(rbStatic, "rbStatic");
            rbStatic.Name = "rbStatic";
            rbStatic.TabStop = true;
            rbStatic.UseVisualStyleBackColor = true;
            // 
            // tbCustomUnit
            // 
            resources.ApplyResources(tbCustomUnit, "tbCustomUnit");
            tbCustomUnit.Name = "tbCustomUnit";
            tbCustomUnit.Enter += OnTextfieldEnter;
            tbCustomUnit.Leave += OnTextfieldLeave;
            // 
            // LabelSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gbDatasource);
            Controls.Add(groupBox1);
            Name = "LabelSettingsControl";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)udBorderSize).EndInit();
            ((System.ComponentModel.ISupportInitialize)spUpdateTime).EndInit();
            gbDatasource.ResumeLayout(false);
            gbDatasource.PerformLayout();
            ResumeLayout(false);
        }
    }
}
