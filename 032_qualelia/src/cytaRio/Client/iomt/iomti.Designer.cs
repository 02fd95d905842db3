namespace cytaRio.Client.iomt
{
	partial class iomti
	{
		private Crownwood.DotNetMagic.Controls.TabControl tabControl;
		private Crownwood.DotNetMagic.Controls.TabPage tabPage;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            // 
            // tabControl1
            // 
            this.tabControl.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl1";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowArrows = false;
            this.tabControl.ShowClose = false;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl.TextTips = true;
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl);
		}

		#endregion
	}
}
