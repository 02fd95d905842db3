namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    partial class HDTimeAxisPropertyControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.Client.View.Plr.PropertyModel.UI.Editor.HDTimeAxisPropertyControl));
            this.cbAutoZoom = new System.Windows.Forms.CheckBox();
            this.cbMarkerGrid = new System.Windows.Forms.CheckBox();
            this.cbPause = new System.Windows.Forms.CheckBox();
            this.cbPanLeft = new System.Windows.Forms.CheckBox();
            this.cbDateTimePicker = new System.Windows.Forms.CheckBox();
            this.cbPanLeftFast = new System.Windows.Forms.CheckBox();
            this.cbPanRight = new System.Windows.Forms.CheckBox();
            this.cbPlay = new System.Windows.Forms.CheckBox();
            this.cbPanRightFast = new System.Windows.Forms.CheckBox();
            this.cbReset = new System.Windows.Forms.CheckBox();
            this.cbZoomIn = new System.Windows.Forms.CheckBox();
            this.cbZoomOut = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbAutoZoom
            // 
            resources.ApplyResources(this.cbAutoZoom, "cbAutoZoom");
            this.cbAutoZoom.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomAll;
            this.cbAutoZoom.Name = "cbAutoZoom";
            this.cbAutoZoom.UseVisualStyleBackColor = true;
            this.cbAutoZoom.CheckedChanged += new System.EventHandler(this.cbAutoZoom_CheckedChanged);
            // 
            // cbMarkerGrid
            // 
            resources.ApplyResources(this.cbMarkerGrid, "cbMarkerGrid");
            this.cbMarkerGrid.Image = global::qualelia.Client.View.Plr.Properties.Resources.MarkerGrid;
            this.cbMarkerGrid.Name = "cbMarkerGrid";
            this.cbMarkerGrid.UseVisualStyleBackColor = true;
            this.cbMarkerGrid.CheckedChanged += new System.EventHandler(this.cbMarkerGrid_CheckedChanged);
            // 
            // cbPause
            // 
            resources.ApplyResources(this.cbPause, "cbPause");
            this.cbPause.Image = global::qualelia.Client.View.Plr.Properties.Resources.Pause;
            this.cbPause.Name = "cbPause";
            this.cbPause.UseVisualStyleBackColor = true;
            this.cbPause.CheckedChanged += new System.EventHandler(this.cbPause_CheckedChanged);
            // 
            // cbPanLeft
            // 
            resources.ApplyResources(this.cbPanLeft, "cbPanLeft");
            this.cbPanLeft.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanLeft;
            this.cbPanLeft.Name = "cbPanLeft";
            this.cbPanLeft.UseVisualStyleBackColor = true;
            this.cbPanLeft.CheckedChanged += new System.EventHandler(this.cbPanLeft_CheckedChanged);
            // 
            // cbDateTimePicker
            // 
            resources.ApplyResources(this.cbDateTimePicker, "cbDateTimePicker");
            this.cbDateTimePicker.Image = global::qualelia.Client.View.Plr.Properties.Resources.DateTimePicker;
            this.cbDateTimePicker.Name = "cbDateTimePicker";
            this.cbDateTimePicker.UseVisualStyleBackColor = true;
            this.cbDateTimePicker.CheckedChanged += new System.EventHandler(this.cbDateTimePicker_CheckedChanged);
            // 
            // cbPanLeftFast
            // 
            resources.ApplyResources(this.cbPanLeftFast, "cbPanLeftFast");
            this.cbPanLeftFast.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanLeftFast;
            this.cbPanLeftFast.Name = "cbPanLeftFast";
            this.cbPanLeftFast.UseVisualStyleBackColor = true;
            this.cbPanLeftFast.CheckedChanged += new System.EventHandler(this.cbPanLeftFast_CheckedChanged);
            // 
            // cbPanRight
            // 
            resources.ApplyResources(this.cbPanRight, "cbPanRight");
            this.cbPanRight.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanRight;
            this.cbPanRight.Name = "cbPanRight";
            this.cbPanRight.UseVisualStyleBackColor = true;
            this.cbPanRight.CheckedChanged += new System.EventHandler(this.cbPanRight_CheckedChanged);
            // 
            // cbPlay
            // 
            resources.ApplyResources(this.cbPlay, "cbPlay");
            this.cbPlay.Image = global::qualelia.Client.View.Plr.Properties.Resources.Play;
            this.cbPlay.Name = "cbPlay";
            this.cbPlay.UseVisualStyleBackColor = true;
            this.cbPlay.CheckedChanged += new System.EventHandler(this.cbPlay_CheckedChanged);
            // 
            // cbPanRightFast
            // 
            resources.ApplyResources(this.cbPanRightFast, "cbPanRightFast");
            this.cbPanRightFast.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanRightFast;
            this.cbPanRightFast.Name = "cbPanRightFast";
            this.cbPanRightFast.UseVisualStyleBackColor = true;
            this.cbPanRightFast.CheckedChanged += new System.EventHandler(this.cbPanRightFast_CheckedChanged);
            // 
            // cbReset
            // 
            resources.ApplyResources(this.cbReset, "cbReset");
            this.cbReset.Image = global::qualelia.Client.View.Plr.Properties.Resources.Reset;
            this.cbReset.Name = "cbReset";
            this.cbReset.UseVisualStyleBackColor = true;
            this.cbReset.CheckedChanged += new System.EventHandler(this.cbReset_CheckedChanged);
            // 
            // cbZoomIn
            // 
            resources.ApplyResources(this.cbZoomIn, "cbZoomIn");
            this.cbZoomIn.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomIn;
            this.cbZoomIn.Name = "cbZoomIn";
            this.cbZoomIn.UseVisualStyleBackColor = true;
            this.cbZoomIn.CheckedChanged += new System.EventHandler(this.cbZoomIn_CheckedChanged);
            // 
            // cbZoomOut
            // 
            resources.ApplyResources(this.cbZoomOut, "cbZoomOut");
            this.cbZoomOut.Image = global::qualelia.Client.View.Plr.Properties.Resources.ZoomOut;
            this.cbZoomOut.Name = "cbZoomOut";
            this.cbZoomOut.UseVisualStyleBackColor = true;
            this.cbZoomOut.CheckedChanged += new System.EventHandler(this.cbZoomOut_CheckedChanged);
            // 
            // HDTimeAxisPropertyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbAutoZoom);
            this.Controls.Add(this.cbMarkerGrid);
            this.Controls.Add(this.cbPause);
            this.Controls.Add(this.cbPanLeft);
            this.Controls.Add(this.cbDateTimePicker);
            this.Controls.Add(this.cbPanLeftFast);
            this.Controls.Add(this.cbPanRight);
            this.Controls.Add(this.cbPlay);
            this.Controls.Add(this.cbPanRightFast);
            this.Controls.Add(this.cbReset);
            this.Controls.Add(this.cbZoomIn);
            this.Controls.Add(this.cbZoomOut);
            this.Name = "HDTimeAxisPropertyControl";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox cbAutoZoom;
        private System.Windows.Forms.CheckBox cbMarkerGrid;
        private System.Windows.Forms.CheckBox cbPause;
        private System.Windows.Forms.CheckBox cbPanLeft;
        private System.Windows.Forms.CheckBox cbDateTimePicker;
        private System.Windows.Forms.CheckBox cbPanLeftFast;
        private System.Windows.Forms.CheckBox cbPanRight;
        private System.Windows.Forms.CheckBox cbPlay;
        private System.Windows.Forms.CheckBox cbPanRightFast;
        private System.Windows.Forms.CheckBox cbReset;
        private System.Windows.Forms.CheckBox cbZoomIn;
        private System.Windows.Forms.CheckBox cbZoomOut;
    }
}
