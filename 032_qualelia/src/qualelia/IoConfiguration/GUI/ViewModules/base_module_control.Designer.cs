namespace qualelia.IoConfiguration.GUI.ViewModules
{
	partial class base_module_control
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(base_module_control));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.modTab = new cytaRio.Shared.Gui.Controls.TabPageEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.propGrid = new System.Windows.Forms.PropertyGrid();
            this.tabControl1.SuspendLayout();
            this.modTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.modTab});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            // 
            // modTab
            // 
            this.modTab.Controls.Add(this.pictureBox1);
            this.modTab.Controls.Add(this.propGrid);
            this.modTab.InactiveBackColor = System.Drawing.Color.Empty;
            this.modTab.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.modTab.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.modTab, "modTab");
            this.modTab.Name = "modTab";
            this.modTab.OverlayIndex = 0;
            this.modTab.SelectBackColor = System.Drawing.Color.Empty;
            this.modTab.SelectTextBackColor = System.Drawing.Color.Empty;
            this.modTab.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // propGrid
            // 
            resources.ApplyResources(this.propGrid, "propGrid");
            this.propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propGrid.Name = "propGrid";
            this.propGrid.ToolbarVisible = false;
            // 
            // base_module_control
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl1);
            this.Name = "GenericModuleControl";
            this.tabControl1.ResumeLayout(false);
            this.modTab.ResumeLayout(false);
            this.modTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
