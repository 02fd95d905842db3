namespace qualelia.Client.IoManager
{
#if COPY // another version of the class in TcpIpModuleControl.cs, which is built: readable names, base ModuleControl, a ChannelNr change rebuilds the I/O variables
    /// <summary>
    /// Module control whose only extra behaviour is rebuilding the I/O variables when the channel
    /// number changes.
    /// </summary>
    internal class TcpIpModuleControl : ModuleControl
	{
		private System.ComponentModel.IContainer components;

		public TcpIpModuleControl()
		{
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TcpIpModuleControl));
            this.tabControl1.SuspendLayout();
            this.modTab.SuspendLayout();
            this.analogTab.SuspendLayout();
            this.digitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Controls.SetChildIndex(this.modTab, 0);
            // 
            // modTab
            // 
            this.modTab.Name = "modTab";
            this.modTab.Title = resources.GetString("modTab.Title");
            // 
            // propGrid
            // 
            this.propGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Name = "pictureBox1";
            // 
            // analogTab
            // 
            this.analogTab.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
            this.analogTab.AccessibleName = resources.GetString("analogTab.AccessibleName");
            this.analogTab.Name = "analogTab";
            this.analogTab.Title = resources.GetString("analogTab.Title");
            // 
            // digitalTab
            // 
            this.digitalTab.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
            this.digitalTab.AccessibleName = resources.GetString("digitalTab.AccessibleName");
            this.digitalTab.Name = "digitalTab";
            this.digitalTab.Title = resources.GetString("digitalTab.Title");
            // 
            // analogGrid
            // 
            this.analogGrid.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            this.digitalGrid.Name = "digitalGrid";
            // 
            // TcpIpModuleControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TcpIpModuleControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.tabControl1.ResumeLayout(false);
            this.modTab.ResumeLayout(false);
            this.analogTab.ResumeLayout(false);
            this.digitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


        protected override void PropertyChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            base.PropertyChanged(s, e);
            // Only a ChannelNr edit rebuilds the I/O variables. Every other property change gets
            // just the base handling, which always runs first.
            if (e.ChangedItem.PropertyDescriptor.Name == "ChannelNr")
            {
                UpdateIOVariables();
            }
        }
	}
#endif
}
