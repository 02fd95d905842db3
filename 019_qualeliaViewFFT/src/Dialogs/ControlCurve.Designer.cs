namespace qualelia.View.FFT.Dialogs
{
	partial class ControlCurve
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

	    private System.Windows.Forms.GroupBox gbSignals;
	    private System.Windows.Forms.Label lblSpeedRateValue;
	    private System.Windows.Forms.Label lblSpeedRate;
	    private System.Windows.Forms.Label lblDataRateValue;
	    private System.Windows.Forms.Label lblAdvanceUnit;
	    private System.Windows.Forms.TextBox tbAdvance;
		private System.Windows.Forms.Label lblAdvanceSource;
	    private System.Windows.Forms.Label lblDataRate;
	    private System.Windows.Forms.TextBox tbData;
	    private System.Windows.Forms.Label lblDataSource;
	    private System.Windows.Forms.GroupBox gbVisuals;
	    private System.Windows.Forms.CheckBox improveVisibiltyCheckbox;
	    private System.Windows.Forms.ComboBox comboFill;
	    private System.Windows.Forms.Label label10;
	    private System.Windows.Forms.ComboBox comboColor;
	    private System.Windows.Forms.Label label12;
	    private System.Windows.Forms.ComboBox comboStyle;
	    private System.Windows.Forms.Label label13;
	    private System.Windows.Forms.GroupBox gbInfo;
	    private System.Windows.Forms.Button btnConfigureProfile;
	    private System.Windows.Forms.Label lblVisualUpdate;
	    private System.Windows.Forms.Label label15;
	    private System.Windows.Forms.Label lblDeltaFreq;
	    private System.Windows.Forms.Label label6;
	    private System.Windows.Forms.Label lbRevPerFFT;
	    private System.Windows.Forms.Label label7;
	    private System.Windows.Forms.Label lbRevPerFFTValue;
	    private System.Windows.Forms.Label lblMaxFreq;
	    private System.Windows.Forms.Button btnLoadProfile;
	    private System.Windows.Forms.Button btnSaveProfile;

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCurve));
			this.gbSignals = new System.Windows.Forms.GroupBox();
			this.lblSpeedRateValue = new System.Windows.Forms.Label();
			this.lblSpeedRate = new System.Windows.Forms.Label();
			this.lblDataRateValue = new System.Windows.Forms.Label();
			this.lblAdvanceUnit = new System.Windows.Forms.Label();
			this.tbAdvance = new System.Windows.Forms.TextBox();
			this.lblAdvanceSource = new System.Windows.Forms.Label();
			this.lblDataRate = new System.Windows.Forms.Label();
			this.tbData = new System.Windows.Forms.TextBox();
			this.lblDataSource = new System.Windows.Forms.Label();
			this.gbVisuals = new System.Windows.Forms.GroupBox();
			this.improveVisibiltyCheckbox = new System.Windows.Forms.CheckBox();
			this.comboFill = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.comboColor = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.comboStyle = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.gbInfo = new System.Windows.Forms.GroupBox();
			this.btnLoadProfile = new System.Windows.Forms.Button();
			this.btnSaveProfile = new System.Windows.Forms.Button();
			this.btnConfigureProfile = new System.Windows.Forms.Button();
			this.lblVisualUpdate = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.lblDeltaFreq = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.lbRevPerFFT = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lbRevPerFFTValue = new System.Windows.Forms.Label();
			this.lblMaxFreq = new System.Windows.Forms.Label();
			this.gbSignals.SuspendLayout();
			this.gbVisuals.SuspendLayout();
			this.gbInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbSignals
			// 
			resources.ApplyResources(this.gbSignals, "gbSignals");
			this.gbSignals.Controls.Add(this.lblSpeedRateValue);
			this.gbSignals.Controls.Add(this.lblSpeedRate);
			this.gbSignals.Controls.Add(this.lblDataRateValue);
			this.gbSignals.Controls.Add(this.lblAdvanceUnit);
			this.gbSignals.Controls.Add(this.tbAdvance);
			this.gbSignals.Controls.Add(this.lblAdvanceSource);
			this.gbSignals.Controls.Add(this.lblDataRate);
			this.gbSignals.Controls.Add(this.tbData);
			this.gbSignals.Controls.Add(this.lblDataSource);
			this.gbSignals.Name = "gbSignals";
			this.gbSignals.TabStop = false;
			// 
			// lblSpeedRateValue
			// 
			resources.ApplyResources(this.lblSpeedRateValue, "lblSpeedRateValue");
			this.lblSpeedRateValue.Name = "lblSpeedRateValue";
			// 
			// lblSpeedRate
			// 
			resources.ApplyResources(this.lblSpeedRate, "lblSpeedRate");
			this.lblSpeedRate.Name = "lblSpeedRate";
			// 
			// lblDataRateValue
			// 
			resources.ApplyResources(this.lblDataRateValue, "lblDataRateValue");
			this.lblDataRateValue.Name = "lblDataRateValue";
			// 
			// lblAdvanceUnit
			// 
			resources.ApplyResources(this.lblAdvanceUnit, "lblAdvanceUnit");
			this.lblAdvanceUnit.Name = "lblAdvanceUnit";
			// 
			// tbAdvance
			// 
			resources.ApplyResources(this.tbAdvance, "tbAdvance");
			this.tbAdvance.Name = "tbAdvance";
			// 
			// lblAdvanceSource
			// 
			resources.ApplyResources(this.lblAdvanceSource, "lblAdvanceSource");
			this.lblAdvanceSource.Name = "lblAdvanceSource";
			// 
			// lblDataRate
			// 
			resources.ApplyResources(this.lblDataRate, "lblDataRate");
			this.lblDataRate.Name = "lblDataRate";
			// 
			// tbData
			// 
			resources.ApplyResources(this.tbData, "tbData");
			this.tbData.Name = "tbData";
			// 
			// lblDataSource
			// 
			resources.ApplyResources(this.lblDataSource, "lblDataSource");
			this.lblDataSource.Name = "lblDataSource";
			// 
			// gbVisuals
			// 
			resources.ApplyResources(this.gbVisuals, "gbVisuals");
			this.gbVisuals.Controls.Add(this.improveVisibiltyCheckbox);
			this.gbVisuals.Controls.Add(this.comboFill);
			this.gbVisuals.Controls.Add(this.label10);
			this.gbVisuals.Controls.Add(this.comboColor);
			this.gbVisuals.Controls.Add(this.label12);
			this.gbVisuals.Controls.Add(this.comboStyle);
			this.gbVisuals.Controls.Add(this.label13);
			this.gbVisuals.Name = "gbVisuals";
			this.gbVisuals.TabStop = false;
			// 
			// improveVisibiltyCheckbox
			// 
			resources.ApplyResources(this.improveVisibiltyCheckbox, "improveVisibiltyCheckbox");
			this.improveVisibiltyCheckbox.Name = "improveVisibiltyCheckbox";
			this.improveVisibiltyCheckbox.UseVisualStyleBackColor = true;
			// 
			// comboFill
			// 
			this.comboFill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFill.FormattingEnabled = true;
			this.comboFill.Items.AddRange(new object[] {
            resources.GetString("comboFill.Items"),
            resources.GetString("comboFill.Items1"),
            resources.GetString("comboFill.Items2")});
			resources.ApplyResources(this.comboFill, "comboFill");
			this.comboFill.Name = "comboFill";
			this.comboFill.SelectedIndexChanged += new System.EventHandler(this.comboFill_SelectedIndexChanged);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// comboColor
			// 
			this.comboColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboColor.FormattingEnabled = true;
			resources.ApplyResources(this.comboColor, "comboColor");
			this.comboColor.Name = "comboColor";
			this.comboColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboColor_DrawItem);
			this.comboColor.SelectedIndexChanged += new System.EventHandler(this.comboColor_SelectedIndexChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// comboStyle
			// 
			this.comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboStyle.FormattingEnabled = true;
			this.comboStyle.Items.AddRange(new object[] {
            resources.GetString("comboStyle.Items"),
            resources.GetString("comboStyle.Items1"),
            resources.GetString("comboStyle.Items2"),
            resources.GetString("comboStyle.Items3")});
			resources.ApplyResources(this.comboStyle, "comboStyle");
			this.comboStyle.Name = "comboStyle";
			this.comboStyle.SelectedIndexChanged += new System.EventHandler(this.comboStyle_SelectedIndexChanged);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// gbInfo
			// 
			resources.ApplyResources(this.gbInfo, "gbInfo");
			this.gbInfo.Controls.Add(this.btnLoadProfile);
			this.gbInfo.Controls.Add(this.btnSaveProfile);
			this.gbInfo.Controls.Add(this.btnConfigureProfile);
			this.gbInfo.Controls.Add(this.lblVisualUpdate);
			this.gbInfo.Controls.Add(this.label15);
			this.gbInfo.Controls.Add(this.lblDeltaFreq);
			this.gbInfo.Controls.Add(this.label6);
			this.gbInfo.Controls.Add(this.lbRevPerFFT);
			this.gbInfo.Controls.Add(this.label7);
			this.gbInfo.Controls.Add(this.lbRevPerFFTValue);
			this.gbInfo.Controls.Add(this.lblMaxFreq);
			this.gbInfo.Name = "gbInfo";
			this.gbInfo.TabStop = false;
			// 
			// btnLoadProfile
			// 
			resources.ApplyResources(this.btnLoadProfile, "btnLoadProfile");
			this.btnLoadProfile.Name = "btnLoadProfile";
			this.btnLoadProfile.UseVisualStyleBackColor = true;
			this.btnLoadProfile.Click += new System.EventHandler(this.btnLoadProfile_Click);
			// 
			// btnSaveProfile
			// 
			resources.ApplyResources(this.btnSaveProfile, "btnSaveProfile");
			this.btnSaveProfile.Name = "btnSaveProfile";
			this.btnSaveProfile.UseVisualStyleBackColor = true;
			this.btnSaveProfile.Click += new System.EventHandler(this.btnSaveProfile_Click);
			// 
			// btnConfigureProfile
			// 
			resources.ApplyResources(this.btnConfigureProfile, "btnConfigureProfile");
			this.btnConfigureProfile.Name = "btnConfigureProfile";
			this.btnConfigureProfile.UseVisualStyleBackColor = true;
			this.btnConfigureProfile.Click += new System.EventHandler(this.btnConfigureProfile_Click);
			// 
			// lblVisualUpdate
			// 
			resources.ApplyResources(this.lblVisualUpdate, "lblVisualUpdate");
			this.lblVisualUpdate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblVisualUpdate.Name = "lblVisualUpdate";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// lblDeltaFreq
			// 
			resources.ApplyResources(this.lblDeltaFreq, "lblDeltaFreq");
			this.lblDeltaFreq.Name = "lblDeltaFreq";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// lbRevPerFFT
			// 
			resources.ApplyResources(this.lbRevPerFFT, "lbRevPerFFT");
			this.lbRevPerFFT.Name = "lbRevPerFFT";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// lbRevPerFFTValue
			// 
			resources.ApplyResources(this.lbRevPerFFTValue, "lbRevPerFFTValue");
			this.lbRevPerFFTValue.Name = "lbRevPerFFTValue";
			// 
			// lblMaxFreq
			// 
			resources.ApplyResources(this.lblMaxFreq, "lblMaxFreq");
			this.lblMaxFreq.Name = "lblMaxFreq";
			// 
			// ControlCurve
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbVisuals);
			this.Controls.Add(this.gbSignals);
			this.Controls.Add(this.gbInfo);
			this.Name = "ControlCurve";
			this.gbSignals.ResumeLayout(false);
			this.gbSignals.PerformLayout();
			this.gbVisuals.ResumeLayout(false);
			this.gbVisuals.PerformLayout();
			this.gbInfo.ResumeLayout(false);
			this.gbInfo.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
