using qualelia.Client;

namespace qualelia {

partial class TimeSyncControlNTPWindows {
    
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControlNTPWindows));
        this.tbSyncStatus = new System.Windows.Forms.TextBox();
        this.label45 = new System.Windows.Forms.Label();
        this.tbServiceStatus = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbLastSync = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tbSource = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // tbSyncStatus
        // 
        resources.ApplyResources(this.tbSyncStatus, "tbSyncStatus");
        this.tbSyncStatus.Name = "tbSyncStatus";
        this.tbSyncStatus.ReadOnly = true;
        // 
        // label45
        // 
        resources.ApplyResources(this.label45, "label45");
        this.label45.Name = "label45";
        // 
        // tbServiceStatus
        // 
        resources.ApplyResources(this.tbServiceStatus, "tbServiceStatus");
        this.tbServiceStatus.Name = "tbServiceStatus";
        this.tbServiceStatus.ReadOnly = true;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbLastSync
        // 
        resources.ApplyResources(this.tbLastSync, "tbLastSync");
        this.tbLastSync.Name = "tbLastSync";
        this.tbLastSync.ReadOnly = true;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbSource
        // 
        resources.ApplyResources(this.tbSource, "tbSource");
        this.tbSource.Name = "tbSource";
        this.tbSource.ReadOnly = true;
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // TimeSyncControlNTPWindows
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tbSource);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.tbLastSync);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbServiceStatus);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.tbSyncStatus);
        this.Controls.Add(this.label45);
        this.Name = "TimeSyncControlNTPWindows";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    #region Disposes

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    #endregion

    private System.Windows.Forms.TextBox tbSyncStatus;
    private System.Windows.Forms.Label label45;
    private System.Windows.Forms.TextBox tbServiceStatus;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbLastSync;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbSource;
    private System.Windows.Forms.Label label5;
}
}
