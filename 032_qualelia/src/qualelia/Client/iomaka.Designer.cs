namespace qualelia.Client
{
    public partial class iomaka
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaka));
            this.gridOperands = new DevExpress.XtraGrid.GridControl();
            this.gridViewOperands = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colOperand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rItemTextType = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tbUsedBytes = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbMaxBytes = new System.Windows.Forms.TextBox();
            this.tbUsedOp = new System.Windows.Forms.TextBox();
            this.tbMaxOp = new System.Windows.Forms.TextBox();
            this.tbFBVer = new System.Windows.Forms.TextBox();
            this.tbDBVer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridOperands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOperands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rItemTextType)).BeginInit();
            this.SuspendLayout();
            // 
            // gridOperands
            // 
            resources.ApplyResources(this.gridOperands, "gridOperands");
            this.gridOperands.EmbeddedNavigator.Name = "";
            this.gridOperands.MainView = this.gridViewOperands;
            this.gridOperands.Name = "gridOperands";
            this.gridOperands.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rItemTextType});
            this.gridOperands.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOperands});
            // 
            // gridViewOperands
            // 
            // 
            // gridViewOperands.Appearance
            // 
            this.gridViewOperands.Appearance.EvenRow.BackColor = System.Drawing.Color.LightGreen;
            this.gridViewOperands.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewOperands.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.gridViewOperands.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewOperands.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewOperands.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.gridViewOperands.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colOperand,
            this.colSize});
            this.gridViewOperands.GridControl = this.gridOperands;
            resources.ApplyResources(this.gridViewOperands, "gridViewOperands");
            this.gridViewOperands.Name = "gridViewOperands";
            this.gridViewOperands.OptionsBehavior.Editable = false;
            this.gridViewOperands.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewOperands.OptionsCustomization.AllowFilter = false;
            this.gridViewOperands.OptionsCustomization.AllowGroup = false;
            this.gridViewOperands.OptionsMenu.EnableColumnMenu = false;
            this.gridViewOperands.OptionsMenu.EnableFooterMenu = false;
            this.gridViewOperands.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewOperands.OptionsView.RowAutoHeight = true;
            this.gridViewOperands.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewOperands.OptionsView.ShowGroupPanel = false;
            this.gridViewOperands.PreviewLineCount = 1;
            this.gridViewOperands.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.ctRowIndicator);
            this.gridViewOperands.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.ctText);
            // 
            // colOperand
            // 
            this.colOperand.AppearanceCell.Options.UseTextOptions = true;
            this.colOperand.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colOperand, "colOperand");
            this.colOperand.ColumnEdit = this.rItemTextType;
            this.colOperand.FieldName = "Operand";
            this.colOperand.Name = "colOperand";
            // 
            // rItemTextType
            // 
            resources.ApplyResources(this.rItemTextType, "repositoryItemTextEdit1");
            this.rItemTextType.Name = "repositoryItemTextEdit1";
            this.rItemTextType.ReadOnly = true;
            // 
            // colSize
            // 
            this.colSize.AppearanceCell.Options.UseTextOptions = true;
            this.colSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colSize, "colSize");
            this.colSize.ColumnEdit = this.rItemTextType;
            this.colSize.FieldName = "Size";
            this.colSize.Name = "colSize";
            // 
            // tbUsedBytes
            // 
            resources.ApplyResources(this.tbUsedBytes, "tbUsedBytes");
            this.tbUsedBytes.Name = "tbUsedBytes";
            this.tbUsedBytes.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbMaxBytes
            // 
            resources.ApplyResources(this.tbMaxBytes, "tbMaxBytes");
            this.tbMaxBytes.Name = "tbMaxBytes";
            this.tbMaxBytes.ReadOnly = true;
            // 
            // tbUsedOp
            // 
            resources.ApplyResources(this.tbUsedOp, "tbUsedOp");
            this.tbUsedOp.Name = "tbUsedOp";
            this.tbUsedOp.ReadOnly = true;
            // 
            // tbMaxOp
            // 
            resources.ApplyResources(this.tbMaxOp, "tbMaxOp");
            this.tbMaxOp.Name = "tbMaxOp";
            this.tbMaxOp.ReadOnly = true;
            // 
            // tbFBVer
            // 
            resources.ApplyResources(this.tbFBVer, "tbFBVer");
            this.tbFBVer.Name = "tbFBVer";
            this.tbFBVer.ReadOnly = true;
            // 
            // tbDBVer
            // 
            resources.ApplyResources(this.tbDBVer, "tbDBVer");
            this.tbDBVer.Name = "tbDBVer";
            this.tbDBVer.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // iomaka
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridOperands);
            this.Controls.Add(this.tbUsedBytes);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbMaxBytes);
            this.Controls.Add(this.tbUsedOp);
            this.Controls.Add(this.tbMaxOp);
            this.Controls.Add(this.tbFBVer);
            this.Controls.Add(this.tbDBVer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label15);
            this.Name = "DpmsS7RequestSystemDiagControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridOperands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOperands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rItemTextType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridOperands;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewOperands;
        private DevExpress.XtraGrid.Columns.GridColumn colOperand;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rItemTextType;
        private DevExpress.XtraGrid.Columns.GridColumn colSize;
        private System.Windows.Forms.TextBox tbUsedBytes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbMaxBytes;
        private System.Windows.Forms.TextBox tbUsedOp;
        private System.Windows.Forms.TextBox tbMaxOp;
        private System.Windows.Forms.TextBox tbFBVer;
        private System.Windows.Forms.TextBox tbDBVer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label15;
    }
}
