namespace qualelia.Client.IoManager.S7Symbol
{
    partial class S7AdbProgressForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btAbort;
        private System.Windows.Forms.Label lbCpuName;
        private System.Windows.Forms.Label lbCpuStatus;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.ProgressBar pbCpu;
        private System.Windows.Forms.ProgressBar pbTotal;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7AdbProgressForm));
            this.pbCpu = new System.Windows.Forms.ProgressBar();
            this.pbTotal = new System.Windows.Forms.ProgressBar();
            this.btAbort = new System.Windows.Forms.Button();
            this.lbCpuName = new System.Windows.Forms.Label();
            this.lbCpuStatus = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pbCpu
            // 
            resources.ApplyResources(this.pbCpu, "pbCpu");
            this.pbCpu.Name = "pbCpu";
            // 
            // pbTotal
            // 
            resources.ApplyResources(this.pbTotal, "pbTotal");
            this.pbTotal.Name = "pbTotal";
            // 
            // btAbort
            // 
            this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btAbort, "btAbort");
            this.btAbort.Name = "btAbort";
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // lbCpuName
            // 
            resources.ApplyResources(this.lbCpuName, "lbCpuName");
            this.lbCpuName.Name = "lbCpuName";
            // 
            // lbCpuStatus
            // 
            resources.ApplyResources(this.lbCpuStatus, "lbCpuStatus");
            this.lbCpuStatus.Name = "lbCpuStatus";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 200;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // S7AdbProgressForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btAbort;
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbCpuStatus);
            this.Controls.Add(this.lbCpuName);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.pbTotal);
            this.Controls.Add(this.pbCpu);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S7AdbProgressForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
