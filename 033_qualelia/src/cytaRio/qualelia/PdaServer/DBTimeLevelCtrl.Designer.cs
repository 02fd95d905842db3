using System;
using qualelia.View.Utility;

namespace cytaRio.qualelia.PdaServer
{
    partial class DBTimeLevelCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBTimeLevelCtrl));
            this.groupBoxLine1 = new GroupBoxLine();
            this.tbIndex = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbDataStoreName = new System.Windows.Forms.TextBox();
            this.ckLocked = new System.Windows.Forms.CheckBox();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.lblTable = new System.Windows.Forms.Label();
            this.groupBoxLine2 = new GroupBoxLine();
            this.lblDatabaseType = new System.Windows.Forms.Label();
            this.cbDbTypes = new IconEditStyleComboBox();
            this.pnlDbConfig = new System.Windows.Forms.Panel();
            this.groupBoxLine1.SuspendLayout();
            this.groupBoxLine2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLine1
            // 
            resources.ApplyResources(this.groupBoxLine1, "groupBoxLine1");
            this.groupBoxLine1.Controls.Add(this.tbIndex);
            this.groupBoxLine1.Controls.Add(this.label5);
            this.groupBoxLine1.Controls.Add(this.tbDataStoreName);
            this.groupBoxLine1.Controls.Add(this.ckLocked);
            this.groupBoxLine1.Controls.Add(this.ckActive);
            this.groupBoxLine1.Controls.Add(this.lblTable);
            this.groupBoxLine1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.groupBoxLine1.LineWidth = 1F;
            this.groupBoxLine1.Name = "groupBoxLine1";
            this.groupBoxLine1.TabStop = false;
            this.groupBoxLine1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // tbIndex
            // 
            resources.ApplyResources(this.tbIndex, "tbIndex");
            this.tbIndex.Name = "tbIndex";
            this.tbIndex.ReadOnly = true;
            this.tbIndex.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbDataStoreName
            // 
            resources.ApplyResources(this.tbDataStoreName, "tbDataStoreName");
            this.tbDataStoreName.Name = "tbDataStoreName";
            this.tbDataStoreName.TextChanged += new System.EventHandler(this.OnChangeLevelName);
            // 
            // ckLocked
            // 
            resources.ApplyResources(this.ckLocked, "ckLocked");
            this.ckLocked.Name = "ckLocked";
            this.ckLocked.CheckedChanged += new System.EventHandler(this.OnLockChanged);
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.CheckedChanged += new System.EventHandler(this.OnActiveChanged);
            // 
            // lblTable
            // 
            resources.ApplyResources(this.lblTable, "label1");
            this.lblTable.Name = "label1";
            // 
            // groupBoxLine2
            // 
            resources.ApplyResources(this.groupBoxLine2, "groupBoxLine2");
            this.groupBoxLine2.Controls.Add(this.lblDatabaseType);
            this.groupBoxLine2.Controls.Add(this.cbDbTypes);
            this.groupBoxLine2.Controls.Add(this.pnlDbConfig);
            this.groupBoxLine2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.groupBoxLine2.LineWidth = 1F;
            this.groupBoxLine2.Name = "groupBoxLine2";
            this.groupBoxLine2.TabStop = false;
            this.groupBoxLine2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // lblDatabaseType
            // 
            resources.ApplyResources(this.lblDatabaseType, "label3");
            this.lblDatabaseType.Name = "label3";
            // 
            // cbDbTypes
            // 
            resources.ApplyResources(this.cbDbTypes, "cbDbTypes");
            this.cbDbTypes.ItemHeight = -1;
            this.cbDbTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDbTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDbTypes.FormattingEnabled = true;
            this.cbDbTypes.ImageList = null;
            this.cbDbTypes.Name = "cbDbTypes";
            this.cbDbTypes.SelectedIndexChanged += new System.EventHandler(this.OnDbTypeChanged);
            // 
            // pnlDbConfig
            // 
            resources.ApplyResources(this.pnlDbConfig, "pnlDbConfig");
            this.pnlDbConfig.Name = "pnlDbConfig";
            // 
            // DBTimeLevelCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLine2);
            this.Controls.Add(this.groupBoxLine1);
            this.Name = "DBTimeLevelCtrl";
            this.groupBoxLine1.ResumeLayout(false);
            this.groupBoxLine1.PerformLayout();
            this.groupBoxLine2.ResumeLayout(false);
            this.groupBoxLine2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBoxLine groupBoxLine1;
        private System.Windows.Forms.TextBox tbDataStoreName;
        private System.Windows.Forms.Label lblTable;
        private System.Windows.Forms.TextBox tbIndex;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox ckLocked;
        private System.Windows.Forms.CheckBox ckActive;
        private IconEditStyleComboBox cbDbTypes;
        private System.Windows.Forms.Label lblDatabaseType;
        private System.Windows.Forms.Panel pnlDbConfig;
        private GroupBoxLine groupBoxLine2;
    }
}
