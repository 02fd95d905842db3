namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    partial class HDTimeAxisControl
    {
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Button btDateTimePicker;
        public qualelia.View.Utility.RepeatButton btPanRightFast;
        public qualelia.View.Utility.RepeatButton btPanLeftFast;
        public qualelia.View.Utility.RepeatButton btPanLeft;
        public qualelia.View.Utility.RepeatButton btPanRight;
        public qualelia.View.Utility.RepeatButton btZoomIn;
        public qualelia.View.Utility.RepeatButton btZoomOut;
        public System.Windows.Forms.Button btPlay;
        public System.Windows.Forms.Button btReset;
        public System.Windows.Forms.Button btPause;
        public System.Windows.Forms.CheckBox ckMarkerGrid;
        public qualelia.View.Utility.RepeatButton btZoomAuto;
        private System.Windows.Forms.ToolTip toolTip1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDTimeAxisControl));
            this.btDateTimePicker = new System.Windows.Forms.Button();
            this.btPlay = new System.Windows.Forms.Button();
            this.btReset = new System.Windows.Forms.Button();
            this.btPause = new System.Windows.Forms.Button();
            this.ckMarkerGrid = new System.Windows.Forms.CheckBox();
            this.btPanLeftFast = new qualelia.View.Utility.RepeatButton();
            this.btZoomOut = new qualelia.View.Utility.RepeatButton();
            this.btPanRight = new qualelia.View.Utility.RepeatButton();
            this.btZoomIn = new qualelia.View.Utility.RepeatButton();
            this.btPanLeft = new qualelia.View.Utility.RepeatButton();
            this.btPanRightFast = new qualelia.View.Utility.RepeatButton();
            this.btZoomAuto = new qualelia.View.Utility.RepeatButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btDateTimePicker
            // 
            resources.ApplyResources(this.btDateTimePicker, "btDateTimePicker");
            this.btDateTimePicker.Image = global::qualelia.Client.View.Plr.Properties.Resources.DateTimePicker;
            this.btDateTimePicker.Name = "btDateTimePicker";
            this.toolTip1.SetToolTip(this.btDateTimePicker, resources.GetString("btDateTimePicker.ToolTip"));
            this.btDateTimePicker.UseVisualStyleBackColor = true;
            // 
            // btPlay
            // 
            resources.ApplyResources(this.btPlay, "btPlay");
            this.btPlay.Image = global::qualelia.Client.View.Plr.Properties.Resources.Play;
            this.btPlay.Name = "btPlay";
            this.toolTip1.SetToolTip(this.btPlay, resources.GetString("btPlay.ToolTip"));
            this.btPlay.UseVisualStyleBackColor = true;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Image = global::qualelia.Client.View.Plr.Properties.Resources.Reset;
            this.btReset.Name = "btReset";
            this.toolTip1.SetToolTip(this.btReset, resources.GetString("btReset.ToolTip"));
            this.btReset.UseVisualStyleBackColor = true;
            // 
            // btPause
            // 
            resources.ApplyResources(this.btPause, "btPause");
            this.btPause.Image = global::qualelia.Client.View.Plr.Properties.Resources.Pause;
            this.btPause.Name = "btPause";
            this.toolTip1.SetToolTip(this.btPause, resources.GetString("btPause.ToolTip"));
            this.btPause.UseVisualStyleBackColor = true;
            // 
            // ckMarkerGrid
            // 
            resources.ApplyResources(this.ckMarkerGrid, "ckMarkerGrid");
            this.ckMarkerGrid.Image = global::qualelia.Client.View.Plr.Properties.Resources.MarkerGrid;
            this.ckMarkerGrid.Name = "ckMarkerGrid";
            this.toolTip1.SetToolTip(this.ckMarkerGrid, resources.GetString("ckMarkerGrid.ToolTip"));
            this.ckMarkerGrid.UseVisualStyleBackColor = true;
            // 
            // btPanLeftFast
            // 
            resources.ApplyResources(this.btPanLeftFast, "btPanLeftFast");
            this.btPanLeftFast.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanLeftFast;
            this.btPanLeftFast.Name = "btPanLeftFast";
            this.btPanLeftFast.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btPanLeftFast, resources.GetString("btPanLeftFast.ToolTip"));
            this.btPanLeftFast.UseVisualStyleBackColor = true;
            // 
            // btZoomOut
            // 
            resources.ApplyResources(this.btZoomOut, "btZoomOut");
            this.btZoomOut.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomOut;
            this.btZoomOut.Name = "btZoomOut";
            this.btZoomOut.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btZoomOut, resources.GetString("btZoomOut.ToolTip"));
            this.btZoomOut.UseVisualStyleBackColor = true;
            // 
            // btPanRight
            // 
            resources.ApplyResources(this.btPanRight, "btPanRight");
            this.btPanRight.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanRight;
            this.btPanRight.Name = "btPanRight";
            this.btPanRight.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btPanRight, resources.GetString("btPanRight.ToolTip"));
            this.btPanRight.UseVisualStyleBackColor = true;
            // 
            // btZoomIn
            // 
            resources.ApplyResources(this.btZoomIn, "btZoomIn");
            this.btZoomIn.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomIn;
            this.btZoomIn.Name = "btZoomIn";
            this.btZoomIn.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btZoomIn, resources.GetString("btZoomIn.ToolTip"));
            this.btZoomIn.UseVisualStyleBackColor = true;
            // 
            // btPanLeft
            // 
            resources.ApplyResources(this.btPanLeft, "btPanLeft");
            this.btPanLeft.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanLeft;
            this.btPanLeft.Name = "btPanLeft";
            this.btPanLeft.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btPanLeft, resources.GetString("btPanLeft.ToolTip"));
            this.btPanLeft.UseVisualStyleBackColor = true;
            // 
            // btPanRightFast
            // 
            resources.ApplyResources(this.btPanRightFast, "btPanRightFast");
            this.btPanRightFast.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanRightFast;
            this.btPanRightFast.Name = "btPanRightFast";
            this.btPanRightFast.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btPanRightFast, resources.GetString("btPanRightFast.ToolTip"));
            this.btPanRightFast.UseVisualStyleBackColor = true;
            // 
            // btZoomAuto
            // 
            resources.ApplyResources(this.btZoomAuto, "btZoomAuto");
            this.btZoomAuto.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomAll;
            this.btZoomAuto.Name = "btZoomAuto";
            this.btZoomAuto.RepeatInterval = 250;
            this.toolTip1.SetToolTip(this.btZoomAuto, resources.GetString("btZoomAuto.ToolTip"));
            this.btZoomAuto.UseVisualStyleBackColor = true;
            // 
            // HDTimeAxisControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btZoomAuto);
            this.Controls.Add(this.ckMarkerGrid);
            this.Controls.Add(this.btPanLeftFast);
            this.Controls.Add(this.btZoomOut);
            this.Controls.Add(this.btPause);
            this.Controls.Add(this.btDateTimePicker);
            this.Controls.Add(this.btZoomIn);
            this.Controls.Add(this.btPanRight);
            this.Controls.Add(this.btReset);
            this.Controls.Add(this.btPanLeft);
            this.Controls.Add(this.btPlay);
            this.Controls.Add(this.btPanRightFast);
            this.Name = "HDTimeAxisControl";
            this.ResumeLayout(false);
        }
    }
}
