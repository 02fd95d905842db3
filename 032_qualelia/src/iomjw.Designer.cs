using qualelia.Client;

partial class iomjw : iomiy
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomjw));
		((System.ComponentModel.ISupportInitialize)(this.iomw)).BeginInit();
		this.SuspendLayout();
		// 
		// SevenSegmentList
		// 
		this.iomap.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SevenSegmentList.ImageStream")));
		this.iomap.Images.SetKeyName(0, "");
		this.iomap.Images.SetKeyName(1, "");
		this.iomap.Images.SetKeyName(2, "");
		this.iomap.Images.SetKeyName(3, "");
		this.iomap.Images.SetKeyName(4, "");
		this.iomap.Images.SetKeyName(5, "");
		this.iomap.Images.SetKeyName(6, "");
		this.iomap.Images.SetKeyName(7, "");
		this.iomap.Images.SetKeyName(8, "");
		this.iomap.Images.SetKeyName(9, "");
		this.iomap.Images.SetKeyName(10, "");
		this.iomap.Images.SetKeyName(11, "");
		this.iomap.Images.SetKeyName(12, "");
		this.iomap.Images.SetKeyName(13, "");
		this.iomap.Images.SetKeyName(14, "");
		this.iomap.Images.SetKeyName(15, "");
		this.iomap.Images.SetKeyName(16, "");
		this.iomap.Images.SetKeyName(17, "");
		this.iomap.Images.SetKeyName(18, "");
		this.iomap.Images.SetKeyName(19, "");
		this.iomap.Images.SetKeyName(20, "");
		this.iomap.Images.SetKeyName(21, "");
		this.iomap.Images.SetKeyName(22, "");
		this.iomap.Images.SetKeyName(23, "");
		this.iomap.Images.SetKeyName(24, "");
		this.iomap.Images.SetKeyName(25, "");
		this.iomap.Images.SetKeyName(26, "");
		// 
		// ledsList
		// 
		this.iomaq.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ledsList.ImageStream")));
		this.iomaq.Images.SetKeyName(0, "");
		this.iomaq.Images.SetKeyName(1, "");
		this.iomaq.Images.SetKeyName(2, "");
		this.iomaq.Images.SetKeyName(3, "");
		// 
		// L2BInterfaceControl
		// 
		this.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
		this.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
		resources.ApplyResources(this, "$this");
		this.Name = "L2BInterfaceControl";
		((System.ComponentModel.ISupportInitialize)(this.iomw)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion
}
