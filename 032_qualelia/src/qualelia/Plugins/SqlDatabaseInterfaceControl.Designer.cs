namespace qualelia.Plugins
{
    partial class SqlDatabaseInterfaceControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlDatabaseInterfaceControl));
            this.gbConnections = new System.Windows.Forms.GroupBox();
            this.ctConnections = new qualelia.Plugins.SqlConnectionsControl();
            this.ckStartAcquisitionAlways = new System.Windows.Forms.CheckBox();
            this.pnBottomFill = new System.Windows.Forms.Panel();
            this.ctDiagnose = new qualelia.Plugins.DiagnoseControl();
            this.pnCheckboxes = new System.Windows.Forms.Panel();
            this.ckSetValuesToZero = new System.Windows.Forms.CheckBox();
            this.gbConnections.SuspendLayout();
            this.pnBottomFill.SuspendLayout();
            this.pnCheckboxes.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConnections
            // 
            this.gbConnections.Controls.Add(this.ctConnections);
            resources.ApplyResources(this.gbConnections, "gbConnections");
            this.gbConnections.Name = "gbConnections";
            this.gbConnections.TabStop = false;
            // 
            // ctConnections
            // 
            resources.ApplyResources(this.ctConnections, "ctConnections");
            this.ctConnections.Name = "ctConnections";
            // 
            // ckStartAcquisitionAlways
            // 
            resources.ApplyResources(this.ckStartAcquisitionAlways, "ckStartAcquisitionAlways");
            this.ckStartAcquisitionAlways.Name = "ckStartAcquisitionAlways";
            this.ckStartAcquisitionAlways.UseVisualStyleBackColor = true;
            // 
            // pnBottomFill
            // 
            this.pnBottomFill.Controls.Add(this.ctDiagnose);
            resources.ApplyResources(this.pnBottomFill, "pnBottomFill");
            this.pnBottomFill.Name = "pnBottomFill";
            // 
            // ctDiagnose
            // 
            resources.ApplyResources(this.ctDiagnose, "ctDiagnose");
            this.ctDiagnose.Name = "ctDiagnose";
            // 
            // pnCheckboxes
            // 
            this.pnCheckboxes.Controls.Add(this.ckStartAcquisitionAlways);
            this.pnCheckboxes.Controls.Add(this.ckSetValuesToZero);
            resources.ApplyResources(this.pnCheckboxes, "pnCheckboxes");
            this.pnCheckboxes.Name = "pnCheckboxes";
            // 
            // ckSetValuesToZero
            // 
            resources.ApplyResources(this.ckSetValuesToZero, "ckSetValuesToZero");
            this.ckSetValuesToZero.Name = "ckSetValuesToZero";
            this.ckSetValuesToZero.UseVisualStyleBackColor = true;
            // 
            // SqlDatabaseInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnBottomFill);
            this.Controls.Add(this.gbConnections);
            this.Controls.Add(this.pnCheckboxes);
            this.Name = "SqlDatabaseInterfaceControl";
            this.gbConnections.ResumeLayout(false);
            this.pnBottomFill.ResumeLayout(false);
            this.pnCheckboxes.ResumeLayout(false);
            this.pnCheckboxes.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        System.ComponentModel.IContainer components = null;

 
        System.Windows.Forms.GroupBox gbConnections;
        System.Windows.Forms.Panel pnBottomFill;
        SqlConnectionsControl ctConnections;
        DiagnoseControl ctDiagnose;
        System.Windows.Forms.CheckBox ckStartAcquisitionAlways;
        private System.Windows.Forms.Panel pnCheckboxes;
        private System.Windows.Forms.CheckBox ckSetValuesToZero;

  }
}
