namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	partial class FillColorEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillColorEditor));
			this.solidColorPlaceholder = new System.Windows.Forms.TextBox();
			this.fillColorType = new System.Windows.Forms.ComboBox();
			this.gradientPlaceholder = new System.Windows.Forms.TextBox();
			this.gradientDirection = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// solidColorPlaceholder
			// 
			resources.ApplyResources(this.solidColorPlaceholder, "solidColorPlaceholder");
			this.solidColorPlaceholder.Name = "solidColorPlaceholder";
			// 
			// fillColorType
			// 
			this.fillColorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fillColorType.FormattingEnabled = true;
			this.fillColorType.Items.AddRange(new object[] {
			resources.GetString("fillColorType.Items"),
			resources.GetString("fillColorType.Items1")});
			resources.ApplyResources(this.fillColorType, "fillColorType");
			this.fillColorType.Name = "fillColorType";
			this.fillColorType.SelectedIndexChanged += new System.EventHandler(this.brushStyle_SelectedIndexChanged);
			// 
			// gradientPlaceholder
			// 
			resources.ApplyResources(this.gradientPlaceholder, "gradientPlaceholder");
			this.gradientPlaceholder.Name = "gradientPlaceholder";
			// 
			// gradientDirection
			// 
			resources.ApplyResources(this.gradientDirection, "gradientDirection");
			this.gradientDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.gradientDirection.FormattingEnabled = true;
			this.gradientDirection.Items.AddRange(new object[] {
			resources.GetString("gradientDirection.Items"),
			resources.GetString("gradientDirection.Items1")});
			this.gradientDirection.Name = "gradientDirection";
			// 
			// FillColorEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gradientDirection);
			this.Controls.Add(this.fillColorType);
			this.Controls.Add(this.solidColorPlaceholder);
			this.Controls.Add(this.gradientPlaceholder);
			this.Name = "FillColorEditor";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox solidColorPlaceholder;
		private System.Windows.Forms.ComboBox fillColorType;
		private System.Windows.Forms.TextBox gradientPlaceholder;
		private System.Windows.Forms.ComboBox gradientDirection;
	}
}
