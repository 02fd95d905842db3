namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	partial class SettingsControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsControl));
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.shapeTypePlaceholder = new System.Windows.Forms.ComboBox();
			this.lineColorPlaceholder = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lineWidthPlaceholder = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.udControlPoints = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.cornerRadiusPlaceholder = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.backColorPlaceholder = new System.Windows.Forms.TextBox();
			this.fillColorPlaceholder = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.rotationPlaceholder = new System.Windows.Forms.TextBox();
			this.fillGradePlaceholder = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.blinkEnabledPlaceholder = new System.Windows.Forms.CheckBox();
			this.blinkColorPlaceholder = new System.Windows.Forms.ComboBox();
			this.blinkModePlaceholder = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.blinkPeriodPlaceholder = new System.Windows.Forms.ComboBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.fillGradeDirectionPlaceholder = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.lineWidthPlaceholder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udControlPoints)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cornerRadiusPlaceholder)).BeginInit();
			this.SuspendLayout();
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
			// shapeTypePlaceholder
			// 
			resources.ApplyResources(this.shapeTypePlaceholder, "shapeTypePlaceholder");
			this.shapeTypePlaceholder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.shapeTypePlaceholder.FormattingEnabled = true;
			this.shapeTypePlaceholder.Items.AddRange(new object[] {
			resources.GetString("shapeTypePlaceholder.Items"),
			resources.GetString("shapeTypePlaceholder.Items1"),
			resources.GetString("shapeTypePlaceholder.Items2"),
			resources.GetString("shapeTypePlaceholder.Items3")});
			this.shapeTypePlaceholder.Name = "shapeTypePlaceholder";
			// 
			// lineColorPlaceholder
			// 
			resources.ApplyResources(this.lineColorPlaceholder, "lineColorPlaceholder");
			this.lineColorPlaceholder.Name = "lineColorPlaceholder";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// lineWidthPlaceholder
			// 
			resources.ApplyResources(this.lineWidthPlaceholder, "lineWidthPlaceholder");
			this.lineWidthPlaceholder.Name = "lineWidthPlaceholder";
			this.lineWidthPlaceholder.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// udControlPoints
			// 
			resources.ApplyResources(this.udControlPoints, "udControlPoints");
			this.udControlPoints.Name = "udControlPoints";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cornerRadiusPlaceholder
			// 
			resources.ApplyResources(this.cornerRadiusPlaceholder, "cornerRadiusPlaceholder");
			this.cornerRadiusPlaceholder.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.cornerRadiusPlaceholder.Name = "cornerRadiusPlaceholder";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// backColorPlaceholder
			// 
			resources.ApplyResources(this.backColorPlaceholder, "backColorPlaceholder");
			this.backColorPlaceholder.Name = "backColorPlaceholder";
			// 
			// fillColorPlaceholder
			// 
			this.fillColorPlaceholder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fillColorPlaceholder.FormattingEnabled = true;
			resources.ApplyResources(this.fillColorPlaceholder, "fillColorPlaceholder");
			this.fillColorPlaceholder.Name = "fillColorPlaceholder";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// rotationPlaceholder
			// 
			resources.ApplyResources(this.rotationPlaceholder, "rotationPlaceholder");
			this.rotationPlaceholder.Name = "rotationPlaceholder";
			// 
			// fillGradePlaceholder
			// 
			resources.ApplyResources(this.fillGradePlaceholder, "fillGradePlaceholder");
			this.fillGradePlaceholder.Name = "fillGradePlaceholder";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// blinkEnabledPlaceholder
			// 
			resources.ApplyResources(this.blinkEnabledPlaceholder, "blinkEnabledPlaceholder");
			this.blinkEnabledPlaceholder.Name = "blinkEnabledPlaceholder";
			this.blinkEnabledPlaceholder.UseVisualStyleBackColor = true;
			// 
			// blinkColorPlaceholder
			// 
			this.blinkColorPlaceholder.FormattingEnabled = true;
			resources.ApplyResources(this.blinkColorPlaceholder, "blinkColorPlaceholder");
			this.blinkColorPlaceholder.Name = "blinkColorPlaceholder";
			// 
			// blinkModePlaceholder
			// 
			this.blinkModePlaceholder.FormattingEnabled = true;
			resources.ApplyResources(this.blinkModePlaceholder, "blinkModePlaceholder");
			this.blinkModePlaceholder.Name = "blinkModePlaceholder";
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
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// blinkPeriodPlaceholder
			// 
			this.blinkPeriodPlaceholder.FormattingEnabled = true;
			resources.ApplyResources(this.blinkPeriodPlaceholder, "blinkPeriodPlaceholder");
			this.blinkPeriodPlaceholder.Name = "blinkPeriodPlaceholder";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// fillGradeDirectionPlaceholder
			// 
			this.fillGradeDirectionPlaceholder.FormattingEnabled = true;
			resources.ApplyResources(this.fillGradeDirectionPlaceholder, "fillGradeDirectionPlaceholder");
			this.fillGradeDirectionPlaceholder.Name = "fillGradeDirectionPlaceholder";
			// 
			// SettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fillGradeDirectionPlaceholder);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.blinkPeriodPlaceholder);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.blinkModePlaceholder);
			this.Controls.Add(this.blinkColorPlaceholder);
			this.Controls.Add(this.blinkEnabledPlaceholder);
			this.Controls.Add(this.fillGradePlaceholder);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.rotationPlaceholder);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.fillColorPlaceholder);
			this.Controls.Add(this.backColorPlaceholder);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.cornerRadiusPlaceholder);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.udControlPoints);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lineWidthPlaceholder);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lineColorPlaceholder);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.shapeTypePlaceholder);
			this.Controls.Add(this.label2);
			this.Name = "SettingsControl";
			((System.ComponentModel.ISupportInitialize)(this.lineWidthPlaceholder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udControlPoints)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cornerRadiusPlaceholder)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox shapeTypePlaceholder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox lineColorPlaceholder;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown lineWidthPlaceholder;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown udControlPoints;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown cornerRadiusPlaceholder;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox backColorPlaceholder;
		private System.Windows.Forms.ComboBox fillColorPlaceholder;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox rotationPlaceholder;
		private System.Windows.Forms.TextBox fillGradePlaceholder;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox blinkEnabledPlaceholder;
		private System.Windows.Forms.ComboBox blinkColorPlaceholder;
		private System.Windows.Forms.ComboBox blinkModePlaceholder;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ComboBox blinkPeriodPlaceholder;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox fillGradeDirectionPlaceholder;
	}
}
