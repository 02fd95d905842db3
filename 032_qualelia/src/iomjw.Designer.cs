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
		((System.ComponentModel.ISupportInitialize)(this.boardPicture)).BeginInit();
		this.SuspendLayout();
		// 
		// SevenSegmentList
		// 
		this.segmentImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SevenSegmentList.ImageStream")));
		this.segmentImages.Images.SetKeyName(0, "");
		this.segmentImages.Images.SetKeyName(1, "");
		this.segmentImages.Images.SetKeyName(2, "");
		this.segmentImages.Images.SetKeyName(3, "");
		this.segmentImages.Images.SetKeyName(4, "");
		this.segmentImages.Images.SetKeyName(5, "");
		this.segmentImages.Images.SetKeyName(6, "");
		this.segmentImages.Images.SetKeyName(7, "");
		this.segmentImages.Images.SetKeyName(8, "");
		this.segmentImages.Images.SetKeyName(9, "");
		this.segmentImages.Images.SetKeyName(10, "");
		this.segmentImages.Images.SetKeyName(11, "");
		this.segmentImages.Images.SetKeyName(12, "");
		this.segmentImages.Images.SetKeyName(13, "");
		this.segmentImages.Images.SetKeyName(14, "");
		this.segmentImages.Images.SetKeyName(15, "");
		this.segmentImages.Images.SetKeyName(16, "");
		this.segmentImages.Images.SetKeyName(17, "");
		this.segmentImages.Images.SetKeyName(18, "");
		this.segmentImages.Images.SetKeyName(19, "");
		this.segmentImages.Images.SetKeyName(20, "");
		this.segmentImages.Images.SetKeyName(21, "");
		this.segmentImages.Images.SetKeyName(22, "");
		this.segmentImages.Images.SetKeyName(23, "");
		this.segmentImages.Images.SetKeyName(24, "");
		this.segmentImages.Images.SetKeyName(25, "");
		this.segmentImages.Images.SetKeyName(26, "");
		// 
		// ledsList
		// 
		this.ledImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ledsList.ImageStream")));
		this.ledImages.Images.SetKeyName(0, "");
		this.ledImages.Images.SetKeyName(1, "");
		this.ledImages.Images.SetKeyName(2, "");
		this.ledImages.Images.SetKeyName(3, "");
		// 
		// L2BInterfaceControl
		// 
		this.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
		this.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
		resources.ApplyResources(this, "$this");
		this.Name = "L2BInterfaceControl";
		((System.ComponentModel.ISupportInitialize)(this.boardPicture)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion
}
