using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.HD.Common;
using qualelia.View.Utility;

namespace qualelia.Client
{
    partial class HDArchiverLevelCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDArchiverLevelCtrl));
            this.groupBoxLine1 = new GroupBoxLine();
            this.tbIndex = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbConflict = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.udTimeout = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDataStoreName = new System.Windows.Forms.TextBox();
            this.ckLocked = new System.Windows.Forms.CheckBox();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxLine2 = new GroupBoxLine();
            this.storePicker = new qualelia.HD.Client.Dialogs.HdControlStorePicker();
            this.groupBoxLine1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeout)).BeginInit();
            this.groupBoxLine2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLine1
            // 
            resources.ApplyResources(this.groupBoxLine1, "groupBoxLine1");
            this.groupBoxLine1.Controls.Add(this.tbIndex);
            this.groupBoxLine1.Controls.Add(this.label5);
            this.groupBoxLine1.Controls.Add(this.tbConflict);
            this.groupBoxLine1.Controls.Add(this.label4);
            this.groupBoxLine1.Controls.Add(this.label3);
            this.groupBoxLine1.Controls.Add(this.udTimeout);
            this.groupBoxLine1.Controls.Add(this.label2);
            this.groupBoxLine1.Controls.Add(this.tbDataStoreName);
            this.groupBoxLine1.Controls.Add(this.ckLocked);
            this.groupBoxLine1.Controls.Add(this.ckActive);
            this.groupBoxLine1.Controls.Add(this.label1);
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
            // tbConflict
            // 
            resources.ApplyResources(this.tbConflict, "tbConflict");
            this.tbConflict.Name = "tbConflict";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // udTimeout
            // 
            resources.ApplyResources(this.udTimeout, "udTimeout");
            this.udTimeout.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.udTimeout.Name = "udTimeout";
            this.udTimeout.ValueChanged += new System.EventHandler(this.udTimeout_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbDataStoreName
            // 
            resources.ApplyResources(this.tbDataStoreName, "tbDataStoreName");
            this.tbDataStoreName.Name = "tbDataStoreName";
            this.tbDataStoreName.TextChanged += new System.EventHandler(this.tbDataStoreName_TextChanged);
            // 
            // ckLocked
            // 
            resources.ApplyResources(this.ckLocked, "ckLocked");
            this.ckLocked.Name = "ckLocked";
            this.ckLocked.CheckedChanged += new System.EventHandler(this.ckLocked_CheckedChanged);
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBoxLine2, "groupBox1");
            this.groupBoxLine2.Controls.Add(this.storePicker);
            this.groupBoxLine2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this.groupBoxLine2.LineWidth = 1F;
            this.groupBoxLine2.Name = "groupBox1";
            this.groupBoxLine2.TabStop = false;
            this.groupBoxLine2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // storePicker
            // 
            resources.ApplyResources(this.storePicker, "storePicker");
            this.storePicker.Name = "storePicker";
            this.storePicker.Password = "";
            this.storePicker.SelectedPort = 9171;
            this.storePicker.SelectedServer = "localhost";
            this.storePicker.SelectedStoreName = "";
            this.storePicker.SelectedStoreNames = new string[0];
            this.storePicker.StoreFilter = qualelia.HD.Client.Dialogs.HdControlStoreFilter.IncludeHiddenAndInvalid;
            this.storePicker.StoreMultiSelect = false;
            this.storePicker.Username = "";
            // 
            // HDArchiverLevelCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLine1);
            this.Controls.Add(this.groupBoxLine2);
            this.Name = "HDArchiverLevelCtrl";
            this.groupBoxLine1.ResumeLayout(false);
            this.groupBoxLine1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeout)).EndInit();
            this.groupBoxLine2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBoxLine groupBoxLine1;
        private System.Windows.Forms.TextBox tbIndex;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbConflict;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown udTimeout;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbDataStoreName;
        private System.Windows.Forms.CheckBox ckLocked;
        private System.Windows.Forms.CheckBox ckActive;
        private System.Windows.Forms.Label label1;
        private GroupBoxLine groupBoxLine2;
        private qualelia.HD.Client.Dialogs.HdControlStorePicker storePicker;
    }
}
