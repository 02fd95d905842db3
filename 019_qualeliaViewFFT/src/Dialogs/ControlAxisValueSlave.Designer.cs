namespace qualelia.View.FFT.Dialogs
{
    partial class ControlAxisValueSlave
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisValueSlave));
            this.radioDynAutoInc = new System.Windows.Forms.RadioButton();
            this.radioDynAuto = new System.Windows.Forms.RadioButton();
            this.lbMax = new System.Windows.Forms.Label();
            this.lbMin = new System.Windows.Forms.Label();
            this.radioMan = new System.Windows.Forms.RadioButton();
            this.comboNotation = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbType = new System.Windows.Forms.GroupBox();
            this.comboPosition = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gbScalemode = new System.Windows.Forms.GroupBox();
            this.cbShowEventsOnDynScale = new System.Windows.Forms.CheckBox();
            this.udManualMax = new qualelia.View.Utility.FormattedNumericUpDown();
            this.udManualMin = new qualelia.View.Utility.FormattedNumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioScaleTypeLogarithmic = new System.Windows.Forms.RadioButton();
            this.radioScaleTypeDecibel = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.radioScaleTypeLinear = new System.Windows.Forms.RadioButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.gbType.SuspendLayout();
            this.gbScalemode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioDynAutoInc
            // 
            resources.ApplyResources(this.radioDynAutoInc, "radioDynAutoInc");
            this.radioDynAutoInc.Name = "radioDynAutoInc";
            // 
            // radioDynAuto
            // 
            resources.ApplyResources(this.radioDynAuto, "radioDynAuto");
            this.radioDynAuto.Name = "radioDynAuto";
            // 
            // lbMax
            // 
            resources.ApplyResources(this.lbMax, "lbMax");
            this.lbMax.Name = "lbMax";
            // 
            // lbMin
            // 
            resources.ApplyResources(this.lbMin, "lbMin");
            this.lbMin.Name = "lbMin";
            // 
            // radioMan
            // 
            resources.ApplyResources(this.radioMan, "radioMan");
            this.radioMan.Name = "radioMan";
            // 
            // comboNotation
            // 
            this.comboNotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboNotation, "comboNotation");
            this.comboNotation.Items.AddRange(new object[] {
            resources.GetString("comboNotation.Items"),
            resources.GetString("comboNotation.Items1"),
            resources.GetString("comboNotation.Items2")});
            this.comboNotation.Name = "comboNotation";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbType
            // 
            resources.ApplyResources(this.gbType, "gbType");
            this.gbType.Controls.Add(this.comboPosition);
            this.gbType.Controls.Add(this.label4);
            this.gbType.Controls.Add(this.label1);
            this.gbType.Controls.Add(this.comboNotation);
            this.gbType.Name = "gbType";
            this.gbType.TabStop = false;
            // 
            // comboPosition
            // 
            this.comboPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPosition.FormattingEnabled = true;
            resources.ApplyResources(this.comboPosition, "comboPosition");
            this.comboPosition.Name = "comboPosition";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // gbScalemode
            // 
            resources.ApplyResources(this.gbScalemode, "gbScalemode");
            this.gbScalemode.Controls.Add(this.cbShowEventsOnDynScale);
            this.gbScalemode.Controls.Add(this.udManualMax);
            this.gbScalemode.Controls.Add(this.udManualMin);
            this.gbScalemode.Controls.Add(this.radioDynAuto);
            this.gbScalemode.Controls.Add(this.radioDynAutoInc);
            this.gbScalemode.Controls.Add(this.radioMan);
            this.gbScalemode.Controls.Add(this.lbMin);
            this.gbScalemode.Controls.Add(this.lbMax);
            this.gbScalemode.Name = "gbScalemode";
            this.gbScalemode.TabStop = false;
            // 
            // cbShowEventsOnDynScale
            // 
            resources.ApplyResources(this.cbShowEventsOnDynScale, "cbShowEventsOnDynScale");
            this.cbShowEventsOnDynScale.Name = "cbShowEventsOnDynScale";
            this.cbShowEventsOnDynScale.UseVisualStyleBackColor = true;
            // 
            // udManualMax
            // 
            resources.ApplyResources(this.udManualMax, "udManualMax");
            this.udManualMax.Name = "udManualMax";
            this.udManualMax.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.udManualMax.ValueChanged += new System.EventHandler(this.udManualMax_ValueChanged_1);
            this.udManualMax.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMax_Validating);
            // 
            // udManualMin
            // 
            resources.ApplyResources(this.udManualMin, "udManualMin");
            this.udManualMin.Name = "udManualMin";
            this.udManualMin.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.udManualMin.ValueChanged += new System.EventHandler(this.udManualMin_ValueChanged_1);
            this.udManualMin.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMin_Validating);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioScaleTypeLogarithmic);
            this.groupBox1.Controls.Add(this.radioScaleTypeDecibel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.radioScaleTypeLinear);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioScaleTypeLogarithmic
            // 
            resources.ApplyResources(this.radioScaleTypeLogarithmic, "radioScaleTypeLogarithmic");
            this.radioScaleTypeLogarithmic.Name = "radioScaleTypeLogarithmic";
            this.radioScaleTypeLogarithmic.TabStop = true;
            this.radioScaleTypeLogarithmic.UseVisualStyleBackColor = true;
            // 
            // radioScaleTypeDecibel
            // 
            resources.ApplyResources(this.radioScaleTypeDecibel, "radioScaleTypeDecibel");
            this.radioScaleTypeDecibel.Name = "radioScaleTypeDecibel";
            this.radioScaleTypeDecibel.TabStop = true;
            this.radioScaleTypeDecibel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioScaleTypeLinear
            // 
            resources.ApplyResources(this.radioScaleTypeLinear, "radioScaleTypeLinear");
            this.radioScaleTypeLinear.Name = "radioScaleTypeLinear";
            this.radioScaleTypeLinear.TabStop = true;
            this.radioScaleTypeLinear.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // ControlAxisValueSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbType);
            this.Controls.Add(this.gbScalemode);
            this.Name = "ControlAxisValueSlave";
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.gbScalemode.ResumeLayout(false);
            this.gbScalemode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton radioDynAutoInc;
        private System.Windows.Forms.RadioButton radioDynAuto;
        private System.Windows.Forms.Label lbMax;
        private System.Windows.Forms.Label lbMin;
        private System.Windows.Forms.RadioButton radioMan;
        private System.Windows.Forms.ComboBox comboNotation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbType;
        private System.Windows.Forms.ComboBox comboPosition;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbScalemode;
        private qualelia.View.Utility.FormattedNumericUpDown udManualMax;
        private qualelia.View.Utility.FormattedNumericUpDown udManualMin;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbShowEventsOnDynScale;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.RadioButton radioScaleTypeLogarithmic;
        private System.Windows.Forms.RadioButton radioScaleTypeDecibel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioScaleTypeLinear;
    }
}
