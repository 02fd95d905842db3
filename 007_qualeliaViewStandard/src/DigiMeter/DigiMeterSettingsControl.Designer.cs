using qualelia.Client.View;
using qualelia.View.Standard.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Standard.DigiMeter
{
    partial class DigiMeterSettingsControl
    {
        private System.Windows.Forms.GroupBox Options;
        private System.Windows.Forms.NumericUpDown udUpdate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbSignal;
        private System.Windows.Forms.CheckBox checkShowRange;
        private System.Windows.Forms.CheckBox checkShowMinMax;
        private System.Windows.Forms.GroupBox gbMeter;
        private System.Windows.Forms.TextBox tbFont;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown udDecimals;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown udDigits;
        private System.Windows.Forms.ComboBox comboSign;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboStyle;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox checkLeading;
        private System.Windows.Forms.TextBox tbTitle;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbReset;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbTitleMode;
        private System.Windows.Forms.ToolTip ttFormatHelp;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components;
        private UserStringCombobox titleEditor;
        private ChannelTreeCombobox comboSignal;
        private ChannelTreeCombobox comboReset;
        private GenericValueEditor edFont;
        private ButtonColorEdit btnMeterText;
        private ButtonColorEdit btnMeterBack;
        private ButtonColorEdit btnRangeStop;
        private ButtonColorEdit btnRangeStart;
        private ButtonColorEdit btnDigit;
        private ButtonColorEdit btnLedBack;
        private ButtonColorEdit btnDecimal;
        private ButtonColorEdit btnInactiveDigit;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigiMeterSettingsControl));
            this.Options = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbReset = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.checkShowMinMax = new System.Windows.Forms.CheckBox();
            this.checkShowRange = new System.Windows.Forms.CheckBox();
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
            this.btnMeterText = new ButtonColorEdit();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnMeterBack = new ButtonColorEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.btnInactiveDigit = new ButtonColorEdit();
            this.checkLeading = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.udDecimals = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.btnDecimal = new ButtonColorEdit();
            this.udDigits = new System.Windows.Forms.NumericUpDown();
            this.comboSign = new System.Windows.Forms.ComboBox();
            this.btnLedBack = new ButtonColorEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.comboStyle = new System.Windows.Forms.ComboBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnDigit = new ButtonColorEdit();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnRangeStop = new ButtonColorEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btnRangeStart = new ButtonColorEdit();
            this.ttFormatHelp = new System.Windows.Forms.ToolTip(this.components);
            this.Options.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).BeginInit();
            this.gbMeter.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDecimals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDigits)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Options
            // 
            resources.ApplyResources(this.Options, "Options");
            this.Options.Controls.Add(this.label15);
            this.Options.Controls.Add(this.tbReset);
            this.Options.Controls.Add(this.label14);
            this.Options.Controls.Add(this.checkShowMinMax);
            this.Options.Controls.Add(this.checkShowRange);
            this.Options.Controls.Add(this.udUpdate);
            this.Options.Controls.Add(this.label2);
            this.Options.Controls.Add(this.tbSignal);
            this.Options.Controls.Add(this.label1);
            this.Options.Name = "Options";
            this.Options.TabStop = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbReset
            // 
            resources.ApplyResources(this.tbReset, "tbReset");
            this.tbReset.Name = "tbReset";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // checkShowMinMax
            // 
            resources.ApplyResources(this.checkShowMinMax, "checkShowMinMax");
            this.checkShowMinMax.Name = "checkShowMinMax";
            this.checkShowMinMax.UseVisualStyleBackColor = true;
            // 
            // checkShowRange
            // 
            resources.ApplyResources(this.checkShowRange, "checkShowRange");
            this.checkShowRange.Name = "checkShowRange";
            this.checkShowRange.UseVisualStyleBackColor = true;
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
            this.btnMeterText.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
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
            this.btnMeterBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMeterBack.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.btnInactiveDigit);
            this.groupBox1.Controls.Add(this.checkLeading);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.udDecimals);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.btnDecimal);
            this.groupBox1.Controls.Add(this.udDigits);
            this.groupBox1.Controls.Add(this.comboSign);
            this.groupBox1.Controls.Add(this.btnLedBack);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.comboStyle);
            this.groupBox1.Controls.Add(this.lblStyle);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.btnDigit);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // btnInactiveDigit
            // 
            this.btnInactiveDigit.AllowTransparant = false;
            resources.ApplyResources(this.btnInactiveDigit, "btnInactiveDigit");
            this.btnInactiveDigit.Name = "btnInactiveDigit";
            this.btnInactiveDigit.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnInactiveDigit.UseVisualStyleBackColor = true;
            // 
            // checkLeading
            // 
            resources.ApplyResources(this.checkLeading, "checkLeading");
            this.checkLeading.Name = "checkLeading";
            this.checkLeading.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // udDecimals
            // 
            resources.ApplyResources(this.udDecimals, "udDecimals");
            this.udDecimals.Maximum = new decimal(new int[] {
            29,
            0,
            0,
            0});
            this.udDecimals.Name = "udDecimals";
            this.udDecimals.ValueChanged += new System.EventHandler(this.udLedChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // btnDecimal
            // 
            this.btnDecimal.AllowTransparant = false;
            resources.ApplyResources(this.btnDecimal, "btnDecimal");
            this.btnDecimal.Name = "btnDecimal";
            this.btnDecimal.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDecimal.UseVisualStyleBackColor = true;
            // 
            // udDigits
            // 
            resources.ApplyResources(this.udDigits, "udDigits");
            this.udDigits.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udDigits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDigits.Name = "udDigits";
            this.udDigits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDigits.ValueChanged += new System.EventHandler(this.udLedChanged);
            // 
            // comboSign
            // 
            this.comboSign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSign.FormattingEnabled = true;
            this.comboSign.Items.AddRange(new object[] {
            resources.GetString("comboSign.Items"),
            resources.GetString("comboSign.Items1"),
            resources.GetString("comboSign.Items2")});
            resources.ApplyResources(this.comboSign, "comboSign");
            this.comboSign.Name = "comboSign";
            // 
            // btnLedBack
            // 
            this.btnLedBack.AllowTransparant = false;
            resources.ApplyResources(this.btnLedBack, "btnLedBack");
            this.btnLedBack.Name = "btnLedBack";
            this.btnLedBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnLedBack.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // comboStyle
            // 
            this.comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStyle.FormattingEnabled = true;
            this.comboStyle.Items.AddRange(new object[] {
            resources.GetString("comboStyle.Items"),
            resources.GetString("comboStyle.Items1"),
            resources.GetString("comboStyle.Items2")});
            resources.ApplyResources(this.comboStyle, "comboStyle");
            this.comboStyle.Name = "comboStyle";
            // 
            // lblStyle
            // 
            resources.ApplyResources(this.lblStyle, "lblStyle");
            this.lblStyle.Name = "lblStyle";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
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
            this.btnDigit.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDigit.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.btnRangeStop);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.btnRangeStart);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btnRangeStop
            // 
            this.btnRangeStop.AllowTransparant = false;
            resources.ApplyResources(this.btnRangeStop, "btnRangeStop");
            this.btnRangeStop.Name = "btnRangeStop";
            this.btnRangeStop.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRangeStop.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnRangeStart
            // 
            this.btnRangeStart.AllowTransparant = false;
            resources.ApplyResources(this.btnRangeStart, "btnRangeStart");
            this.btnRangeStart.Name = "btnRangeStart";
            this.btnRangeStart.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRangeStart.UseVisualStyleBackColor = true;
            // 
            // ttFormatHelp
            // 
            this.ttFormatHelp.AutomaticDelay = 0;
            this.ttFormatHelp.AutoPopDelay = 5000;
            this.ttFormatHelp.InitialDelay = 0;
            this.ttFormatHelp.ReshowDelay = 100;
            // 
            // DigiMeterSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbMeter);
            this.Controls.Add(this.Options);
            this.MinimumSize = new System.Drawing.Size(560, 380);
            this.Name = "DigiMeterSettingsControl";
            this.Options.ResumeLayout(false);
            this.Options.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).EndInit();
            this.gbMeter.ResumeLayout(false);
            this.gbMeter.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDecimals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDigits)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
