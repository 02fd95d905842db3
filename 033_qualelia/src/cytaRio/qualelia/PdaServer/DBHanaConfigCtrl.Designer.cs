using qualelia.View.Utility;

namespace cytaRio.qualelia.PdaServer
{
    partial class DBHanaConfigCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBHanaConfigCtrl));
            this.ctTimeTable = new DbCaptionEdit();
            this.ctConn = new cytaRio.qualelia.PdaServer.DBHanaConnectionConfigCtrl();
            this.SuspendLayout();
            // 
            // ctTimeTable
            // 
            this.ctTimeTable.BatchSize = 1;
            resources.ApplyResources(this.ctTimeTable, "ctTimeTable");
            this.ctTimeTable.FixedWidth = true;
            this.ctTimeTable.Name = "ctTimeTable";
            this.ctTimeTable.Text = "";
            this.ctTimeTable.Value = 1M;
            this.ctTimeTable.ValueChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // ctConn
            // 
            this.ctConn.HanaDb = "";
            resources.ApplyResources(this.ctConn, "ctConn");
            this.ctConn.Name = "ctConn";
            this.ctConn.Password = "";
            this.ctConn.Server = "";
            this.ctConn.User = "";
            this.ctConn.TestConnection += new System.EventHandler(this.OnTestConnection);
            // 
            // DBHanaConfigCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctTimeTable);
            this.Controls.Add(this.ctConn);
            resources.ApplyResources(this, "$this");
            this.Name = "DBHanaConfigCtrl";
            this.ResumeLayout(false);

        }

        #endregion

        private DbCaptionEdit ctTimeTable;
        private DBHanaConnectionConfigCtrl ctConn;
    }
}
