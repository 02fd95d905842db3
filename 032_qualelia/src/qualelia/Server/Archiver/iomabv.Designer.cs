using qualelia.Utility;
namespace qualelia.Server.Archiver
{
    partial class iomabv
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
            if (disposing)
            {
                components?.Dispose();
                foreach (System.Windows.Forms.UserControl control in userControls.Values)
                {
                    control.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomabv));
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.gbDbType = new System.Windows.Forms.Panel();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.lbTimeout = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbConnectionName = new System.Windows.Forms.TextBox();
            this.cbDbTypes = new NoSelectionComboBox();
            this.gbConnConfig = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbDbType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.OKButtonClicked);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.CancelButtonClicked);
            // 
            // gbDbType
            // 
            this.gbDbType.Controls.Add(this.spTimeout);
            this.gbDbType.Controls.Add(this.lbTimeout);
            this.gbDbType.Controls.Add(this.label1);
            this.gbDbType.Controls.Add(this.label2);
            this.gbDbType.Controls.Add(this.tbConnectionName);
            this.gbDbType.Controls.Add(this.cbDbTypes);
            resources.ApplyResources(this.gbDbType, "gbDbType");
            this.gbDbType.Name = "gbDbType";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.spTimeout.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lbTimeout
            // 
            resources.ApplyResources(this.lbTimeout, "lbTimeout");
            this.lbTimeout.Name = "lbTimeout";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbConnectionName
            // 
            resources.ApplyResources(this.tbConnectionName, "tbConnectionName");
            this.tbConnectionName.Name = "tbConnectionName";
            this.tbConnectionName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbConnectionName_KeyDown);
            this.tbConnectionName.Validated += new System.EventHandler(this.tbConnectionName_Validated);
            // 
            // cbDbTypes
            // 
            resources.ApplyResources(this.cbDbTypes, "cbDbTypes");
            this.cbDbTypes.NoSelectionIndex = -1;
            this.cbDbTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDbTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDbTypes.FormattingEnabled = true;
            this.cbDbTypes.ImageList = null;
            this.cbDbTypes.Name = "cbDbTypes";
            this.cbDbTypes.TabStop = false;
            this.cbDbTypes.SelectedIndexChanged += new System.EventHandler(this.DbTypeSelChanged);
            // 
            // gbConnConfig
            // 
            resources.ApplyResources(this.gbConnConfig, "gbConnConfig");
            this.gbConnConfig.Name = "gbConnConfig";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btOk);
            this.panel1.Controls.Add(this.btCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // iomabv
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.gbConnConfig);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gbDbType);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlConnectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.gbDbType.ResumeLayout(false);
            this.gbDbType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private NoSelectionComboBox cbDbTypes;
        private System.Windows.Forms.Panel gbDbType;
        private System.Windows.Forms.Panel gbConnConfig;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbConnectionName;
        private System.Windows.Forms.NumericUpDown spTimeout;
        private System.Windows.Forms.Label lbTimeout;
    }
}
