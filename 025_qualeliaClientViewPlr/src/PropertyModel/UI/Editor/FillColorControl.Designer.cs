using System;
using System.Drawing.Drawing2D;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
	partial class FillColorControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillColorControl));
			this.btMode = new System.Windows.Forms.Button();
			this.disabledImage = new System.Windows.Forms.PictureBox();
			this.fillColorButton = new global::qualelia.Client.View.Plr.PropertyModel.UI.Editor.FillColorButton();
			((System.ComponentModel.ISupportInitialize)(this.disabledImage)).BeginInit();
			this.SuspendLayout();
			// 
			// btMode
			// 
			resources.ApplyResources(this.btMode, "btMode");
			this.btMode.Image = global::qualelia.Client.View.Plr.Properties.Resources.gradient;
			this.btMode.Name = "btMode";
			this.btMode.UseVisualStyleBackColor = true;
			this.btMode.Click += new System.EventHandler(this.btMode_Click);
			// 
			// disabledImage
			// 
			this.disabledImage.Image = global::qualelia.Client.View.Plr.Properties.Resources.lockImage;
			resources.ApplyResources(this.disabledImage, "disabledImage");
			this.disabledImage.Name = "disabledImage";
			this.disabledImage.TabStop = false;
			// 
			// fillColorButton
			// 
			resources.ApplyResources(this.fillColorButton, "fillColorButton");
			this.fillColorButton.Name = "fillColorButton";
			this.fillColorButton.SelectedColorBlend = new System.Drawing.Drawing2D.ColorBlend(1) { Colors = new System.Drawing.Color[] { System.Drawing.Color.Black }, Positions = new float[] { 0F } };
			this.fillColorButton.UseVisualStyleBackColor = true;
			this.fillColorButton.Click += new System.EventHandler(this.fillColorButton_Click);
			// 
			// FillColorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.disabledImage);
			this.Controls.Add(this.fillColorButton);
			this.Controls.Add(this.btMode);
			this.Name = "FillColorControl";
			this.EnabledChanged += new System.EventHandler(this.FillColorControl_EnabledChanged);
			((System.ComponentModel.ISupportInitialize)(this.disabledImage)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btMode;
		private FillColorButton fillColorButton;
		private System.Windows.Forms.PictureBox disabledImage;
	}
}
