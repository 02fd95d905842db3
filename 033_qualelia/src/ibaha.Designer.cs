using System;
using System.Windows.Forms;

/// <summary>
/// The layout of the SQL Server data base page (ibaha, "DBSqlServerConfigCtrl"): the connection
/// settings above the table settings, as the MySQL page (ibahb) lays out its own. The default port
/// of SQL Server is part of the server name, so the time/table control starts at one second.
/// </summary>
public partial class ibaha
{
    private void ibaa()
    {
        this.connectionCtrl = new qualelia.Controls.SqlServerConnectionCtrl();
        this.timeTableCtrl = new ibahx();
        this.SuspendLayout();
        this.connectionCtrl.Dock = DockStyle.Top;
        this.connectionCtrl.Name = "ctConn";
        this.connectionCtrl.TestConnectionClicked += new EventHandler(this.OnTestConnection);
        this.connectionCtrl.AuthenticationPlatformChanged += new EventHandler(this.OnAuthenticationChanged);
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
        this.Name = "DBSqlServerConfigCtrl";
        this.ResumeLayout(false);
    }
}
