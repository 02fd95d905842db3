namespace qualelia.UI
{
    partial class DbTimeTableCtrl
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbTimeTableCtrl));
            this.groupBoxLine2 = new qualelia.View.Utility.GroupBoxLine();
            this.label1 = new System.Windows.Forms.Label();
            this.spBulkSize = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.btCheckTable = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.spTimebase = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbTableName = new System.Windows.Forms.ComboBox();
            this.groupBoxLine2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spBulkSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimebase)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxLine2
            // 
            this.groupBoxLine2.Controls.Add(this.label1);
            this.groupBoxLine2.Controls.Add(this.spBulkSize);
            this.groupBoxLine2.Controls.Add(this.label5);
            this.groupBoxLine2.Controls.Add(this.btCheckTable);
            this.groupBoxLine2.Controls.Add(this.label9);
            this.groupBoxLine2.Controls.Add(this.spTimebase);
            this.groupBoxLine2.Controls.Add(this.label8);
            this.groupBoxLine2.Controls.Add(this.label3);
            this.groupBoxLine2.Controls.Add(this.cbTableName);
            resources.ApplyResources(this.groupBoxLine2, "groupBoxLine2");
            this.groupBoxLine2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.groupBoxLine2.LineWidth = 1F;
            this.groupBoxLine2.Name = "groupBoxLine2";
            this.groupBoxLine2.TabStop = false;
            this.groupBoxLine2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // spBulkSize
            // 
            resources.ApplyResources(this.spBulkSize, "spBulkSize");
            this.spBulkSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spBulkSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spBulkSize.Name = "spBulkSize";
            this.spBulkSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btCheckTable
            // 
            resources.ApplyResources(this.btCheckTable, "btCheckTable");
            this.btCheckTable.Name = "btCheckTable";
            this.btCheckTable.UseVisualStyleBackColor = true;
            this.btCheckTable.Click += new System.EventHandler(this.OnCheckTable);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // spTimebase
            // 
            this.spTimebase.DecimalPlaces = 3;
            resources.ApplyResources(this.spTimebase, "spTimebase");
            this.spTimebase.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.spTimebase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spTimebase.Name = "spTimebase";
            this.spTimebase.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbTableName
            // 
            resources.ApplyResources(this.cbTableName, "cbTableName");
            this.cbTableName.FormattingEnabled = true;
            this.cbTableName.Name = "cbTableName";
            // 
            // DbTimeTableCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLine2);
            this.Name = "DbTimeTableCtrl";
            this.groupBoxLine2.ResumeLayout(false);
            this.groupBoxLine2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spBulkSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimebase)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private qualelia.View.Utility.GroupBoxLine groupBoxLine2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown spBulkSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btCheckTable;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown spTimebase;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbTableName;
    }
}
