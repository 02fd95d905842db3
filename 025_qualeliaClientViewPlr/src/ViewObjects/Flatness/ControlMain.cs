/*
 * Property page for the general, appearance and color settings of a flatness view, held in a
 * shared Settings object. The constructor builds the designer controls. It then swaps the title
 * text box for a user-string combobox, and the font and axis-placement text boxes for generic
 * value editors placed at the same bounds. LoadProperties copies settings into the controls,
 * clamping numbers to each spinner's range, and SaveProperties writes them back. When the page
 * edits defaults, SaveProperties also writes the general and color sections to the registry.
 * Validating the rotor count resizes the rotor entry list at once, and ControlRotors reads that
 * count when it is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using qualelia.Client.Data;
using qualelia.View.Utility;


namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    using Label = System.Windows.Forms.Label;

    [ToolboxItem(false)]
    class ControlMain : System.Windows.Forms.UserControl, IViewPropertyControl
    {
        /// <summary>
        /// When true, SaveProperties also persists the general and color sections to the registry.
        /// </summary>
        private bool defaults;
        /// <summary>
        /// Edited in place: SaveProperties writes into it, and numRotorCount_Validated changes it
        /// before any save.
        /// </summary>
        private Settings settings;
        private UserStringCombobox titleEditor;
        private GenericValueEditor edFont;
        private GenericValueEditor edPlacement;
        private System.Windows.Forms.GroupBox gbAppearance;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown numRotorCount;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox comboStyle;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numUpdateTime;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbTitle;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox checkTitle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboAlign;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.TextBox tbFont;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbAxisPlace;
        private System.Windows.Forms.GroupBox gbColors;
        private System.Windows.Forms.Label label13;
        private ButtonColorEdit btnWithin;
        private System.Windows.Forms.Label label12;
        private ButtonColorEdit btnOutside;
        private System.Windows.Forms.Label label3;
        private ButtonColorEdit btnColGrid;
        private System.Windows.Forms.Label label11;
        private ButtonColorEdit btnColStrip;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private ButtonColorEdit btnColProfile;
        private ButtonColorEdit btnColBack;
        private ButtonColorEdit btnColNoChan;
        private System.Windows.Forms.Label label6;
        private ButtonColorEdit btnColFore;
        private NumericUpDown udDotSize;
        private Label lbDotSize;
        private IContainer components;

        public ControlMain(IViewHost3 viewHost3, Settings settings, bool defaults)
        {
            InitializeComponent();
            // tbTitle only reserves the layout slot; ReplaceControl puts the user-string combobox
            // where it was.
            titleEditor = ReplaceUtil.ReplaceControl<UserStringCombobox>(tbTitle, new UserStringCombobox(viewHost3));
            this.settings = settings;
            this.defaults = defaults;
            // Each editor copies its text box's bounds and joins the same parent before the text
            // box is detached, because Parent is read to find the container.
            edFont = new GenericValueEditor(typeof(Font));
            edFont.Bounds = tbFont.Bounds;
            tbFont.Parent.Controls.Add(edFont);
            tbFont.Parent = null;
            edPlacement = new GenericValueEditor(typeof(AnchorStyles));
            edPlacement.Bounds = tbAxisPlace.Bounds;
            tbAxisPlace.Parent.Controls.Add(edPlacement);
            tbAxisPlace.Parent = null;
        }

        #region IViewObjectControl Members

        public void LoadProperties()
        {
            SettingsGeneral general = settings.general;
            titleEditor.UserString = new qualelia.View.Utility.UserStrings.UI.UserString(general.title);
            checkTitle.Checked = general.showTitle;
            // Setting a NumericUpDown Value outside Minimum..Maximum throws, so the stored count
            // is clamped to 1..65536 first, e.g. 0 shows as 1.
            numRotorCount.Value = Math.Min(numRotorCount.Maximum, Math.Max(numRotorCount.Minimum, general.rotorCount));
            // Clamped to 50..10000, so a stored 20 shows as 50.
            numUpdateTime.Value = Math.Min(numUpdateTime.Maximum, Math.Max(numUpdateTime.Minimum, general.updateMilis));
            // Any alignment other than horizontal selects the second item; SaveProperties casts
            // the index straight back to Alignment.
            comboAlign.SelectedIndex = general.alignment == Alignment.horizontal ? 0 : 1;
            // Setting the index raises comboStyle_SelectedIndexChanged, which shows or hides the
            // dot size controls.
            comboStyle.SelectedIndex = (int)general.style;
            // The spinner shows one decimal place and is clamped to 1..30.
            udDotSize.Value = Math.Max(udDotSize.Minimum, Math.Min(udDotSize.Maximum, (decimal)general.dotSize));
            
            edFont.Value = general.font;
            edPlacement.Value = general.axisPlacement;
            btnColBack.SelectedColor = settings.color.colorBack;
            btnColFore.SelectedColor = settings.color.colorFore;
            btnColGrid.SelectedColor = settings.color.colorGrid;
            btnColNoChan.SelectedColor = settings.color.colorNoChannel;
            btnColProfile.SelectedColor = settings.color.colorProfile;
            btnColStrip.SelectedColor = settings.color.colorStrip;
            // Only the first color entry is edited here, through its Ok and Nok colors.
            btnWithin.SelectedColor = settings.color.entries[0].Ok;
            btnOutside.SelectedColor = settings.color.entries[0].Nok;
        }

        public void SaveProperties()
        {
            SettingsGeneral general = settings.general;
            general.title = titleEditor.UserString;
            general.showTitle = checkTitle.Checked;
            general.rotorCount = decimal.ToInt32(numRotorCount.Value);
            general.updateMilis = decimal.ToInt32(numUpdateTime.Value);
            general.alignment = (Alignment)comboAlign.SelectedIndex;
            general.style = (Style)comboStyle.SelectedIndex;
            // The cast drops the fraction, so a spinner value of 2.7 is stored as 2.
            general.dotSize = (int)udDotSize.Value;
            general.font = (Font)edFont.Value;
            general.axisPlacement = (AnchorStyles)edPlacement.Value;
            settings.color.colorBack = btnColBack.SelectedColor;
            settings.color.colorFore = btnColFore.SelectedColor;
            settings.color.colorGrid = btnColGrid.SelectedColor;
            settings.color.colorNoChannel = btnColNoChan.SelectedColor;
            settings.color.colorProfile = btnColProfile.SelectedColor;
            settings.color.colorStrip = btnColStrip.SelectedColor;
            settings.color.entries[0].Ok = btnWithin.SelectedColor;
            settings.color.entries[0].Nok = btnOutside.SelectedColor;
            // Edits always go into settings; only the defaults page also stores them as registry
            // defaults.
            if (defaults)
            {
                settings.general.SaveToRegistry();
                settings.color.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        private void comboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while nothing is selected, so the visibility is left as it is.
            if (comboStyle.SelectedItem == null)
                return;
            // The dot size controls are shown only for the dots style.
            var dots = comboStyle.SelectedIndex == (int)Style.dots;
            lbDotSize.Visible = dots;
            udDotSize.Visible = dots;
        }

        /// <summary>
        /// Runs once the spinner has passed validation and writes the count straight into settings,
        /// without waiting for SaveProperties. It then trims or pads settings.rotor.entries to that
        /// count: with 5 entries and a count of 3, remove is 2; with 2 entries and a count of 5,
        /// remove is -3 and three new entries are appended.
        /// </summary>
        private void numRotorCount_Validated(object sender, EventArgs e)
        {
            settings.general.rotorCount = decimal.ToInt32(numRotorCount.Value);
            int remove = settings.rotor.entries.Count - settings.general.rotorCount;
            if (remove > 0)
            {
                // Removing at index rotorCount repeatedly drops the tail, because each removal
                // shifts the next surplus entry down to that index.
                for (int i = 0; i < remove; i++)
                    settings.rotor.entries.RemoveAt(settings.general.rotorCount);
            }
            else if (remove < 0)
            {
                for (int i = 0; i > remove; i--)
                    settings.rotor.entries.Add(new SettingsRotor.Entry());
            }
        }

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; the child controls are disposed by the
            // base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMain));
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.udDotSize = new System.Windows.Forms.NumericUpDown();
            this.tbAxisPlace = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.comboStyle = new System.Windows.Forms.ComboBox();
            this.lbDotSize = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboAlign = new System.Windows.Forms.ComboBox();
            this.checkTitle = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.numRotorCount = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.numUpdateTime = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.gbColors = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnWithin = new qualelia.View.Utility.ButtonColorEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.btnOutside = new qualelia.View.Utility.ButtonColorEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.btnColGrid = new qualelia.View.Utility.ButtonColorEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.btnColStrip = new qualelia.View.Utility.ButtonColorEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnColProfile = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColBack = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColNoChan = new qualelia.View.Utility.ButtonColorEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.btnColFore = new qualelia.View.Utility.ButtonColorEdit();
            this.gbAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDotSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRotorCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateTime)).BeginInit();
            this.gbGeneral.SuspendLayout();
            this.gbColors.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAppearance
            // 
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Controls.Add(this.udDotSize);
            this.gbAppearance.Controls.Add(this.tbAxisPlace);
            this.gbAppearance.Controls.Add(this.label2);
            this.gbAppearance.Controls.Add(this.tbFont);
            this.gbAppearance.Controls.Add(this.comboStyle);
            this.gbAppearance.Controls.Add(this.lbDotSize);
            this.gbAppearance.Controls.Add(this.label8);
            this.gbAppearance.Controls.Add(this.label10);
            this.gbAppearance.Controls.Add(this.label1);
            this.gbAppearance.Controls.Add(this.comboAlign);
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // udDotSize
            // 
            this.udDotSize.DecimalPlaces = 1;
            resources.ApplyResources(this.udDotSize, "udDotSize");
            this.udDotSize.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.udDotSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDotSize.Name = "udDotSize";
            this.udDotSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tbAxisPlace
            // 
            resources.ApplyResources(this.tbAxisPlace, "tbAxisPlace");
            this.tbAxisPlace.Name = "tbAxisPlace";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // comboStyle
            // 
            this.comboStyle.FormattingEnabled = true;
            this.comboStyle.Items.AddRange(new object[] {
            resources.GetString("comboStyle.Items"),
            resources.GetString("comboStyle.Items1"),
            resources.GetString("comboStyle.Items2")});
            resources.ApplyResources(this.comboStyle, "comboStyle");
            this.comboStyle.Name = "comboStyle";
            this.comboStyle.SelectedIndexChanged += new System.EventHandler(this.comboStyle_SelectedIndexChanged);
            // 
            // lbDotSize
            // 
            resources.ApplyResources(this.lbDotSize, "lbDotSize");
            this.lbDotSize.Name = "lbDotSize";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboAlign
            // 
            this.comboAlign.FormattingEnabled = true;
            this.comboAlign.Items.AddRange(new object[] {
            resources.GetString("comboAlign.Items"),
            resources.GetString("comboAlign.Items1")});
            resources.ApplyResources(this.comboAlign, "comboAlign");
            this.comboAlign.Name = "comboAlign";
            // 
            // checkTitle
            // 
            resources.ApplyResources(this.checkTitle, "checkTitle");
            this.checkTitle.Name = "checkTitle";
            this.checkTitle.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // numRotorCount
            // 
            resources.ApplyResources(this.numRotorCount, "numRotorCount");
            this.numRotorCount.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.numRotorCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRotorCount.Name = "numRotorCount";
            this.numRotorCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRotorCount.Validated += new System.EventHandler(this.numRotorCount_Validated);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // numUpdateTime
            // 
            resources.ApplyResources(this.numUpdateTime, "numUpdateTime");
            this.numUpdateTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numUpdateTime.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numUpdateTime.Name = "numUpdateTime";
            this.numUpdateTime.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbTitle
            // 
            resources.ApplyResources(this.tbTitle, "tbTitle");
            this.tbTitle.Name = "tbTitle";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // gbGeneral
            // 
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Controls.Add(this.tbTitle);
            this.gbGeneral.Controls.Add(this.label19);
            this.gbGeneral.Controls.Add(this.numRotorCount);
            this.gbGeneral.Controls.Add(this.label20);
            this.gbGeneral.Controls.Add(this.label9);
            this.gbGeneral.Controls.Add(this.numUpdateTime);
            this.gbGeneral.Controls.Add(this.label22);
            this.gbGeneral.Controls.Add(this.checkTitle);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // gbColors
            // 
            resources.ApplyResources(this.gbColors, "gbColors");
            this.gbColors.Controls.Add(this.label13);
            this.gbColors.Controls.Add(this.btnWithin);
            this.gbColors.Controls.Add(this.label12);
            this.gbColors.Controls.Add(this.btnOutside);
            this.gbColors.Controls.Add(this.label3);
            this.gbColors.Controls.Add(this.btnColGrid);
            this.gbColors.Controls.Add(this.label11);
            this.gbColors.Controls.Add(this.btnColStrip);
            this.gbColors.Controls.Add(this.label7);
            this.gbColors.Controls.Add(this.label4);
            this.gbColors.Controls.Add(this.label5);
            this.gbColors.Controls.Add(this.btnColProfile);
            this.gbColors.Controls.Add(this.btnColBack);
            this.gbColors.Controls.Add(this.btnColNoChan);
            this.gbColors.Controls.Add(this.label6);
            this.gbColors.Controls.Add(this.btnColFore);
            this.gbColors.Name = "gbColors";
            this.gbColors.TabStop = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnWithin
            // 
            this.btnWithin.AllowTransparant = false;
            resources.ApplyResources(this.btnWithin, "btnWithin");
            this.btnWithin.Name = "btnWithin";
            this.btnWithin.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnWithin.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // btnOutside
            // 
            this.btnOutside.AllowTransparant = false;
            resources.ApplyResources(this.btnOutside, "btnOutside");
            this.btnOutside.Name = "btnOutside";
            this.btnOutside.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnOutside.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnColGrid
            // 
            this.btnColGrid.AllowTransparant = false;
            resources.ApplyResources(this.btnColGrid, "btnColGrid");
            this.btnColGrid.Name = "btnColGrid";
            this.btnColGrid.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColGrid.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // btnColStrip
            // 
            this.btnColStrip.AllowTransparant = false;
            resources.ApplyResources(this.btnColStrip, "btnColStrip");
            this.btnColStrip.Name = "btnColStrip";
            this.btnColStrip.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColStrip.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btnColProfile
            // 
            this.btnColProfile.AllowTransparant = false;
            resources.ApplyResources(this.btnColProfile, "btnColProfile");
            this.btnColProfile.Name = "btnColProfile";
            this.btnColProfile.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColProfile.UseVisualStyleBackColor = true;
            // 
            // btnColBack
            // 
            this.btnColBack.AllowTransparant = false;
            resources.ApplyResources(this.btnColBack, "btnColBack");
            this.btnColBack.Name = "btnColBack";
            this.btnColBack.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColBack.UseVisualStyleBackColor = true;
            // 
            // btnColNoChan
            // 
            this.btnColNoChan.AllowTransparant = false;
            resources.ApplyResources(this.btnColNoChan, "btnColNoChan");
            this.btnColNoChan.Name = "btnColNoChan";
            this.btnColNoChan.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColNoChan.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnColFore
            // 
            this.btnColFore.AllowTransparant = false;
            resources.ApplyResources(this.btnColFore, "btnColFore");
            this.btnColFore.Name = "btnColFore";
            this.btnColFore.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColFore.UseVisualStyleBackColor = true;
            // 
            // ControlMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gbColors);
            this.Controls.Add(this.gbGeneral);
            this.Controls.Add(this.gbAppearance);
            this.Name = "ControlMain";
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRotorCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateTime)).EndInit();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            this.gbColors.ResumeLayout(false);
            this.gbColors.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
