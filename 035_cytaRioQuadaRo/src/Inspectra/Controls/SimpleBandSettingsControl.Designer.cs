namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    partial class SimpleBandSettingsControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbNumberOfBands = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboConfigurationType = new System.Windows.Forms.ComboBox();
            this.nudNumberOfBands = new qualelia.View.Utility.ExtendedNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudMaxFreq = new qualelia.View.Utility.ExtendedNumericUpDown();
            this.radioCustom = new System.Windows.Forms.RadioButton();
            this.radioComplete = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfBands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxFreq)).BeginInit();
            this.SuspendLayout();
            // 
            // lbNumberOfBands
            // 
            this.lbNumberOfBands.AutoSize = true;
            this.lbNumberOfBands.Location = new System.Drawing.Point(14, 47);
            this.lbNumberOfBands.Name = "lbNumberOfBands";
            this.lbNumberOfBands.Size = new System.Drawing.Size(91, 13);
            this.lbNumberOfBands.TabIndex = 0;
            this.lbNumberOfBands.Text = "Number of bands:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Configuration type:";
            // 
            // comboConfigurationType
            // 
            this.comboConfigurationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboConfigurationType.FormattingEnabled = true;
            this.comboConfigurationType.Location = new System.Drawing.Point(157, 16);
            this.comboConfigurationType.Name = "comboConfigurationType";
            this.comboConfigurationType.Size = new System.Drawing.Size(143, 21);
            this.comboConfigurationType.TabIndex = 2;
            this.comboConfigurationType.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // nudNumberOfBands
            // 
            this.nudNumberOfBands.Location = new System.Drawing.Point(157, 45);
            this.nudNumberOfBands.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudNumberOfBands.Name = "nudNumberOfBands";
            this.nudNumberOfBands.Size = new System.Drawing.Size(143, 20);
            this.nudNumberOfBands.TabIndex = 3;
            this.nudNumberOfBands.ValueChanged += new System.EventHandler(this.extendedNumericUpDown1_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Maximum frequency:";
            // 
            // nudMaxFreq
            // 
            this.nudMaxFreq.DecimalPlaces = 4;
            this.nudMaxFreq.Location = new System.Drawing.Point(379, 75);
            this.nudMaxFreq.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudMaxFreq.Name = "nudMaxFreq";
            this.nudMaxFreq.Size = new System.Drawing.Size(143, 20);
            this.nudMaxFreq.TabIndex = 5;
            this.nudMaxFreq.ValueChanged += new System.EventHandler(this.extendedNumericUpDown2_ValueChanged);
            // 
            // radioCustom
            // 
            this.radioCustom.AutoSize = true;
            this.radioCustom.Location = new System.Drawing.Point(310, 75);
            this.radioCustom.Name = "radioCustom";
            this.radioCustom.Size = new System.Drawing.Size(63, 17);
            this.radioCustom.TabIndex = 6;
            this.radioCustom.TabStop = true;
            this.radioCustom.Text = "Custom:";
            this.radioCustom.UseVisualStyleBackColor = true;
            // 
            // radioComplete
            // 
            this.radioComplete.AutoSize = true;
            this.radioComplete.Location = new System.Drawing.Point(157, 75);
            this.radioComplete.Name = "radioComplete";
            this.radioComplete.Size = new System.Drawing.Size(115, 17);
            this.radioComplete.TabIndex = 7;
            this.radioComplete.TabStop = true;
            this.radioComplete.Text = "Complete spectrum";
            this.radioComplete.UseVisualStyleBackColor = true;
            this.radioComplete.CheckedChanged += new System.EventHandler(this.radioComplete_CheckedChanged);
            // 
            // SimpleBandSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioComplete);
            this.Controls.Add(this.radioCustom);
            this.Controls.Add(this.nudMaxFreq);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudNumberOfBands);
            this.Controls.Add(this.comboConfigurationType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbNumberOfBands);
            this.Name = "SimpleBandSettingsControl";
            this.Size = new System.Drawing.Size(578, 119);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfBands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxFreq)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbNumberOfBands;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboConfigurationType;
        private qualelia.View.Utility.ExtendedNumericUpDown nudNumberOfBands;
        private System.Windows.Forms.Label label2;
        private qualelia.View.Utility.ExtendedNumericUpDown nudMaxFreq;
        private System.Windows.Forms.RadioButton radioCustom;
        private System.Windows.Forms.RadioButton radioComplete;
    }
}
