namespace qualelia.Views.Zaldalin
{
	partial class DialogGeneral
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogGeneral));
			this.gbGeneral = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.udTollerance = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.tbTitle = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.udPeakCount = new System.Windows.Forms.NumericUpDown();
			this.checkTitle = new System.Windows.Forms.CheckBox();
			this.comboSpectrum = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboView = new System.Windows.Forms.ComboBox();
			this.gbAppearance = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.udDecimals = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbFont = new System.Windows.Forms.TextBox();
			this.btnText = new qualelia.View.Utility.ButtonColorEdit();
			this.label5 = new System.Windows.Forms.Label();
			this.btnFore = new qualelia.View.Utility.ButtonColorEdit();
			this.label4 = new System.Windows.Forms.Label();
			this.btnBack = new qualelia.View.Utility.ButtonColorEdit();
			this.gbGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udTollerance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udPeakCount)).BeginInit();
			this.gbAppearance.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDecimals)).BeginInit();
			this.SuspendLayout();
			// 
			// gbGeneral
			// 
			resources.ApplyResources(this.gbGeneral, "gbGeneral");
			this.gbGeneral.Controls.Add(this.label11);
			this.gbGeneral.Controls.Add(this.label10);
			this.gbGeneral.Controls.Add(this.udTollerance);
			this.gbGeneral.Controls.Add(this.label9);
			this.gbGeneral.Controls.Add(this.tbTitle);
			this.gbGeneral.Controls.Add(this.label3);
			this.gbGeneral.Controls.Add(this.udPeakCount);
			this.gbGeneral.Controls.Add(this.checkTitle);
			this.gbGeneral.Controls.Add(this.comboSpectrum);
			this.gbGeneral.Controls.Add(this.label2);
			this.gbGeneral.Controls.Add(this.label1);
			this.gbGeneral.Controls.Add(this.comboView);
			this.gbGeneral.Name = "gbGeneral";
			this.gbGeneral.TabStop = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// udTollerance
			// 
			resources.ApplyResources(this.udTollerance, "udTollerance");
			this.udTollerance.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.udTollerance.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.udTollerance.Name = "udTollerance";
			this.udTollerance.Value = new decimal(new int[] { 100, 0, 0, 0 });
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbTitle
			// 
			resources.ApplyResources(this.tbTitle, "tbTitle");
			this.tbTitle.Name = "tbTitle";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// udPeakCount
			// 
			resources.ApplyResources(this.udPeakCount, "udPeakCount");
			this.udPeakCount.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.udPeakCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.udPeakCount.Name = "udPeakCount";
			this.udPeakCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// checkTitle
			// 
			resources.ApplyResources(this.checkTitle, "checkTitle");
			this.checkTitle.Name = "checkTitle";
			this.checkTitle.UseVisualStyleBackColor = true;
			// 
			// comboSpectrum
			// 
			this.comboSpectrum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSpectrum.FormattingEnabled = true;
			resources.ApplyResources(this.comboSpectrum, "comboSpectrum");
			this.comboSpectrum.Name = "comboSpectrum";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboView
			// 
			this.comboView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboView.FormattingEnabled = true;
			resources.ApplyResources(this.comboView, "comboView");
			this.comboView.Name = "comboView";
			this.comboView.SelectedIndexChanged += new System.EventHandler(this.comboView_SelectedIndexChanged);
			// 
			// gbAppearance
			// 
			resources.ApplyResources(this.gbAppearance, "gbAppearance");
			this.gbAppearance.Controls.Add(this.label8);
			this.gbAppearance.Controls.Add(this.udDecimals);
			this.gbAppearance.Controls.Add(this.label6);
			this.gbAppearance.Controls.Add(this.label7);
			this.gbAppearance.Controls.Add(this.tbFont);
			this.gbAppearance.Controls.Add(this.btnText);
			this.gbAppearance.Controls.Add(this.label5);
			this.gbAppearance.Controls.Add(this.btnFore);
			this.gbAppearance.Controls.Add(this.label4);
			this.gbAppearance.Controls.Add(this.btnBack);
			this.gbAppearance.Name = "gbAppearance";
			this.gbAppearance.TabStop = false;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// udDecimals
			// 
			resources.ApplyResources(this.udDecimals, "udDecimals");
			this.udDecimals.Name = "udDecimals";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbFont
			// 
			resources.ApplyResources(this.tbFont, "tbFont");
			this.tbFont.Name = "tbFont";
			// 
			// btnText
			// 
			resources.ApplyResources(this.btnText, "btnText");
			this.btnText.Name = "btnText";
			this.btnText.SelectedColor = System.Drawing.Color.White;
			this.btnText.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// btnFore
			// 
			resources.ApplyResources(this.btnFore, "btnFore");
			this.btnFore.Name = "btnFore";
			this.btnFore.SelectedColor = System.Drawing.Color.White;
			this.btnFore.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.SelectedColor = System.Drawing.Color.White;
			this.btnBack.UseVisualStyleBackColor = true;
			// 
			// DialogGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbAppearance);
			this.Controls.Add(this.gbGeneral);
			this.Name = "DialogGeneral";
			this.gbGeneral.ResumeLayout(false);
			this.gbGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udTollerance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udPeakCount)).EndInit();
			this.gbAppearance.ResumeLayout(false);
			this.gbAppearance.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDecimals)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox gbGeneral;
		private System.Windows.Forms.ComboBox comboSpectrum;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboView;
		private System.Windows.Forms.NumericUpDown udPeakCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbTitle;
		private System.Windows.Forms.CheckBox checkTitle;
		private System.Windows.Forms.GroupBox gbAppearance;
		private System.Windows.Forms.Label label6;
		private qualelia.View.Utility.ButtonColorEdit btnText;
		private System.Windows.Forms.Label label5;
		private qualelia.View.Utility.ButtonColorEdit btnFore;
		private System.Windows.Forms.Label label4;
		private qualelia.View.Utility.ButtonColorEdit btnBack;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown udDecimals;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbFont;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown udTollerance;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
	}
}
