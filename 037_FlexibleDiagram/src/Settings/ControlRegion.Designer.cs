namespace FlexibleDiagram.Settings
{
	partial class ControlRegion
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlexibleDiagram.Settings.ControlRegion));
			this.lbColor = new System.Windows.Forms.Label();
			this.gbOverview = new System.Windows.Forms.GroupBox();
			this.gbHeight = new System.Windows.Forms.GroupBox();
			this.tbTop = new System.Windows.Forms.TextBox();
			this.tbBottom = new System.Windows.Forms.TextBox();
			this.rbHeightLimited = new System.Windows.Forms.RadioButton();
			this.cbyAxis = new System.Windows.Forms.ComboBox();
			this.lbValueAxis = new System.Windows.Forms.Label();
			this.rbFullHeight = new System.Windows.Forms.RadioButton();
			this.lbMinPosition = new System.Windows.Forms.Label();
			this.lbMaxPosition = new System.Windows.Forms.Label();
			this.gbWidth = new System.Windows.Forms.GroupBox();
			this.rbWidthLimited = new System.Windows.Forms.RadioButton();
			this.rbFullWidth = new System.Windows.Forms.RadioButton();
			this.lbBaseRange = new System.Windows.Forms.Label();
			this.tbAndWidth = new System.Windows.Forms.TextBox();
			this.tbBetweenWidth = new System.Windows.Forms.TextBox();
			this.lbBaseAxis = new System.Windows.Forms.Label();
			this.cbxAxis = new System.Windows.Forms.ComboBox();
			this.lbBetween = new System.Windows.Forms.Label();
			this.lbAnd = new System.Windows.Forms.Label();
			this.gbMisc = new System.Windows.Forms.GroupBox();
			this.btnColor = new qualelia.View.Utility.ButtonColorEdit();
			this.lbOpacity = new System.Windows.Forms.Label();
			this.trackbOpacity = new System.Windows.Forms.TrackBar();
			this.numDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
			this.lbDrawPos = new System.Windows.Forms.Label();
			this.tbChangeName = new System.Windows.Forms.TextBox();
			this.lbName = new System.Windows.Forms.Label();
			this.tTOpacity = new System.Windows.Forms.ToolTip(this.components);
			this.gbOverview.SuspendLayout();
			this.gbHeight.SuspendLayout();
			this.gbWidth.SuspendLayout();
			this.gbMisc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// lbColor
			// 
			resources.ApplyResources(this.lbColor, "lbColor");
			this.lbColor.Name = "lbColor";
			// 
			// gbOverview
			// 
			resources.ApplyResources(this.gbOverview, "gbOverview");
			this.gbOverview.Controls.Add(this.gbHeight);
			this.gbOverview.Controls.Add(this.gbWidth);
			this.gbOverview.Controls.Add(this.gbMisc);
			this.gbOverview.Name = "gbOverview";
			this.gbOverview.TabStop = false;
			// 
			// gbHeight
			// 
			this.gbHeight.Controls.Add(this.tbTop);
			this.gbHeight.Controls.Add(this.tbBottom);
			this.gbHeight.Controls.Add(this.rbHeightLimited);
			this.gbHeight.Controls.Add(this.cbyAxis);
			this.gbHeight.Controls.Add(this.lbValueAxis);
			this.gbHeight.Controls.Add(this.rbFullHeight);
			this.gbHeight.Controls.Add(this.lbMinPosition);
			this.gbHeight.Controls.Add(this.lbMaxPosition);
			resources.ApplyResources(this.gbHeight, "gbHeight");
			this.gbHeight.Name = "gbHeight";
			this.gbHeight.TabStop = false;
			// 
			// tbTop
			// 
			resources.ApplyResources(this.tbTop, "tbTop");
			this.tbTop.Name = "tbTop";
			// 
			// tbBottom
			// 
			resources.ApplyResources(this.tbBottom, "tbBottom");
			this.tbBottom.Name = "tbBottom";
			// 
			// rbHeightLimited
			// 
			resources.ApplyResources(this.rbHeightLimited, "rbHeightLimited");
			this.rbHeightLimited.Name = "rbHeightLimited";
			this.rbHeightLimited.TabStop = true;
			this.rbHeightLimited.UseVisualStyleBackColor = true;
			// 
			// cbyAxis
			// 
			this.cbyAxis.FormattingEnabled = true;
			resources.ApplyResources(this.cbyAxis, "cbyAxis");
			this.cbyAxis.Name = "cbyAxis";
			// 
			// lbValueAxis
			// 
			resources.ApplyResources(this.lbValueAxis, "lbValueAxis");
			this.lbValueAxis.Name = "lbValueAxis";
			// 
			// rbFullHeight
			// 
			resources.ApplyResources(this.rbFullHeight, "rbFullHeight");
			this.rbFullHeight.Name = "rbFullHeight";
			this.rbFullHeight.TabStop = true;
			this.rbFullHeight.UseVisualStyleBackColor = true;
			// 
			// lbMinPosition
			// 
			resources.ApplyResources(this.lbMinPosition, "lbMinPosition");
			this.lbMinPosition.Name = "lbMinPosition";
			// 
			// lbMaxPosition
			// 
			resources.ApplyResources(this.lbMaxPosition, "lbMaxPosition");
			this.lbMaxPosition.Name = "lbMaxPosition";
			// 
			// gbWidth
			// 
			this.gbWidth.Controls.Add(this.tbAndWidth);
			this.gbWidth.Controls.Add(this.lbBaseRange);
			this.gbWidth.Controls.Add(this.tbBetweenWidth);
			this.gbWidth.Controls.Add(this.rbWidthLimited);
			this.gbWidth.Controls.Add(this.cbxAxis);
			this.gbWidth.Controls.Add(this.rbFullWidth);
			this.gbWidth.Controls.Add(this.lbBaseAxis);
			this.gbWidth.Controls.Add(this.lbAnd);
			this.gbWidth.Controls.Add(this.lbBetween);
			resources.ApplyResources(this.gbWidth, "gbWidth");
			this.gbWidth.Name = "gbWidth";
			this.gbWidth.TabStop = false;
			// 
			// rbWidthLimited
			// 
			resources.ApplyResources(this.rbWidthLimited, "rbWidthLimited");
			this.rbWidthLimited.Name = "rbWidthLimited";
			this.rbWidthLimited.TabStop = true;
			this.rbWidthLimited.UseVisualStyleBackColor = true;
			// 
			// rbFullWidth
			// 
			resources.ApplyResources(this.rbFullWidth, "rbFullWidth");
			this.rbFullWidth.Name = "rbFullWidth";
			this.rbFullWidth.TabStop = true;
			this.rbFullWidth.UseVisualStyleBackColor = true;
			// 
			// lbBaseRange
			// 
			resources.ApplyResources(this.lbBaseRange, "lbBaseRange");
			this.lbBaseRange.Name = "lbBaseRange";
			// 
			// tbAndWidth
			// 
			resources.ApplyResources(this.tbAndWidth, "tbAndWidth");
			this.tbAndWidth.Name = "tbAndWidth";
			// 
			// tbBetweenWidth
			// 
			resources.ApplyResources(this.tbBetweenWidth, "tbBetweenWidth");
			this.tbBetweenWidth.Name = "tbBetweenWidth";
			// 
			// lbBaseAxis
			// 
			resources.ApplyResources(this.lbBaseAxis, "lbBaseAxis");
			this.lbBaseAxis.Name = "lbBaseAxis";
			// 
			// cbxAxis
			// 
			this.cbxAxis.FormattingEnabled = true;
			resources.ApplyResources(this.cbxAxis, "cbxAxis");
			this.cbxAxis.Name = "cbxAxis";
			this.cbxAxis.SelectedIndexChanged += new System.EventHandler(this.cbxAxis_SelectedIndexChanged);
			// 
			// lbBetween
			// 
			resources.ApplyResources(this.lbBetween, "lbBetween");
			this.lbBetween.Name = "lbBetween";
			// 
			// lbAnd
			// 
			resources.ApplyResources(this.lbAnd, "lbAnd");
			this.lbAnd.Name = "lbAnd";
			// 
			// gbMisc
			// 
			this.gbMisc.Controls.Add(this.btnColor);
			this.gbMisc.Controls.Add(this.lbOpacity);
			this.gbMisc.Controls.Add(this.trackbOpacity);
			this.gbMisc.Controls.Add(this.numDrawPosition);
			this.gbMisc.Controls.Add(this.lbDrawPos);
			this.gbMisc.Controls.Add(this.tbChangeName);
			this.gbMisc.Controls.Add(this.lbName);
			this.gbMisc.Controls.Add(this.lbColor);
			resources.ApplyResources(this.gbMisc, "gbMisc");
			this.gbMisc.Name = "gbMisc";
			this.gbMisc.TabStop = false;
			// 
			// btnColor
			// 
			this.btnColor.AllowTransparant = false;
			resources.ApplyResources(this.btnColor, "btnColor");
			this.btnColor.Name = "btnColor";
			this.btnColor.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColor.UseVisualStyleBackColor = true;
			// 
			// lbOpacity
			// 
			resources.ApplyResources(this.lbOpacity, "lbOpacity");
			this.lbOpacity.Name = "lbOpacity";
			// 
			// trackbOpacity
			// 
			resources.ApplyResources(this.trackbOpacity, "trackbOpacity");
			this.trackbOpacity.LargeChange = 10;
			this.trackbOpacity.Maximum = 100;
			this.trackbOpacity.Name = "trackbOpacity";
			this.trackbOpacity.SmallChange = 10;
			this.trackbOpacity.TickFrequency = 10;
			this.trackbOpacity.Value = 80;
			this.trackbOpacity.Scroll += new System.EventHandler(this.trackbOpacity_Scroll);
			// 
			// numDrawPosition
			// 
			resources.ApplyResources(this.numDrawPosition, "numDrawPosition");
			this.numDrawPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.numDrawPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.numDrawPosition.Name = "numDrawPosition";
			this.numDrawPosition.ValueChanged += new System.EventHandler(this.numDrawPosition_ValueChanged);
			// 
			// lbDrawPos
			// 
			resources.ApplyResources(this.lbDrawPos, "lbDrawPos");
			this.lbDrawPos.Name = "lbDrawPos";
			// 
			// tbChangeName
			// 
			resources.ApplyResources(this.tbChangeName, "tbChangeName");
			this.tbChangeName.Name = "tbChangeName";
			this.tbChangeName.TextChanged += new System.EventHandler(this.tbChangeName_TextChanged);
			// 
			// lbName
			// 
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.Name = "lbName";
			// 
			// ControlRegion
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbOverview);
			this.Name = "ControlRegion";
			this.gbOverview.ResumeLayout(false);
			this.gbHeight.ResumeLayout(false);
			this.gbHeight.PerformLayout();
			this.gbWidth.ResumeLayout(false);
			this.gbWidth.PerformLayout();
			this.gbMisc.ResumeLayout(false);
			this.gbMisc.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region Define Components
		//------------------------------------------------------
		//Components
		private System.Windows.Forms.Label lbColor;
		//Groupboxen
		private System.Windows.Forms.GroupBox gbOverview;
		private System.Windows.Forms.GroupBox gbMisc;
		//Misc
		private System.Windows.Forms.Label lbDrawPos;
		private System.Windows.Forms.TextBox tbChangeName;
		private System.Windows.Forms.Label lbName;
		private qualelia.View.Utility.ImmediateNumericUpDown numDrawPosition;
		private System.Windows.Forms.Label lbOpacity;
		private System.Windows.Forms.TrackBar trackbOpacity;
		private System.Windows.Forms.ToolTip tTOpacity;
		private qualelia.View.Utility.ButtonColorEdit btnColor;
		//Height
		private System.Windows.Forms.GroupBox gbHeight;
		private System.Windows.Forms.TextBox tbBottom;
		private System.Windows.Forms.TextBox tbTop;
		private System.Windows.Forms.Label lbValueAxis;
		private System.Windows.Forms.ComboBox cbyAxis;
		private System.Windows.Forms.Label lbMaxPosition;
		private System.Windows.Forms.Label lbMinPosition;
		private System.Windows.Forms.RadioButton rbHeightLimited;
		private System.Windows.Forms.RadioButton rbFullHeight;
		//Width
		private System.Windows.Forms.GroupBox gbWidth;
		private System.Windows.Forms.RadioButton rbWidthLimited;
		private System.Windows.Forms.RadioButton rbFullWidth;
		private System.Windows.Forms.Label lbBaseRange;
		private System.Windows.Forms.TextBox tbAndWidth;
		private System.Windows.Forms.TextBox tbBetweenWidth;
		private System.Windows.Forms.Label lbBaseAxis;
		private System.Windows.Forms.ComboBox cbxAxis;
		private System.Windows.Forms.Label lbBetween;
		private System.Windows.Forms.Label lbAnd;

		#endregion //Define Components
	}
}
