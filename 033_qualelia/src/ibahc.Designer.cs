using System;
using System.Windows.Forms;

/// <summary>
/// The layout of the Oracle data base page (ibahc): 032's Oracle connection panel above the table settings, as the
/// SQL Server page (ibaha) lays out its own.
/// </summary>
public partial class ibahc
{
    private void ibaa()
    {
        this.connectionCtrl = new qualelia.Client.OracleConnectionCtrl();
        this.timeTableCtrl = new ibahx();
        this.SuspendLayout();
        this.connectionCtrl.Dock = DockStyle.Top;
        this.connectionCtrl.Name = "ctConn";
        this.connectionCtrl.TestConnectionClicked += new EventHandler(this.OnTestConnection);
        this.connectionCtrl.UseOsAuthenticationChanged += new EventHandler(this.OnOsAuthenticationChanged);
        this.timeTableCtrl.Dock = DockStyle.Top;
        this.timeTableCtrl.Name = "ctTimeTable";
        this.timeTableCtrl.ibaa = 1;
        this.timeTableCtrl.ibaa = true;
        this.timeTableCtrl.ibaa = "";
        this.timeTableCtrl.ibaa = new decimal(new int[] { 1, 0, 0, 0 });
        this.timeTableCtrl.ibaa += new EventHandler(this.OnTimeTableClick);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.timeTableCtrl);
        this.Controls.Add(this.connectionCtrl);
        this.Name = "DBOracleConfigCtrl";
        this.ResumeLayout(false);
    }
}
