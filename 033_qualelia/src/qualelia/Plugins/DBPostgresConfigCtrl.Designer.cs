namespace qualelia.Plugins
{
    partial class DBPostgresConfigCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))      
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBPostgresConfigCtrl));
            ctConn = new PostgresServerConfigCtrl();
            ctTimeTable = new TimeTableCtrl();
            SuspendLayout();
            // 
            // ctConn
            // 
            ctConn.DatabaseName = "";
            resources.ApplyResources(ctConn, "ctConn");
            ctConn.Name = "ctConn";
            ctConn.Password = "";
            ctConn.Port = 5432;
            ctConn.ServerAddress = "";
            ctConn.UseOsAuthentication = false;
            ctConn.UserName = "";
            ctConn.TestConnectionClick += new System.EventHandler(OnTestConnection);
            // 
            // ctTimeTable
            // 
            ctTimeTable.BatchSize = 1;
            resources.ApplyResources(ctTimeTable, "ctTimeTable");
            ctTimeTable.LogEverySample = true;
            ctTimeTable.Name = "ctTimeTable";
            ctTimeTable.TableName = "";
            ctTimeTable.Timebase = new decimal(new int[] { 1, 0, 0, 0});
            ctTimeTable.UploadClick += new System.EventHandler(OnUpload);
            // 
            // DBPostgresConfigCtrl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ctTimeTable);
            Controls.Add(ctConn);
            Name = "DBPostgresConfigCtrl";
            ResumeLayout(false);
        }

        #endregion

        private PostgresServerConfigCtrl ctConn;
        private TimeTableCtrl ctTimeTable;
    }
}
