using System.Windows.Forms;

namespace View.jallaNex{
    partial class qualeliaNetEConnFlagsForm{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAllFlags = new System.Windows.Forms.TextBox();
            this.ckOnlineSync = new System.Windows.Forms.CheckBox();
            this.ckTimeSlave = new System.Windows.Forms.CheckBox();
            this.ckTimeMaster = new System.Windows.Forms.CheckBox();
            this.ckTimeAdjust = new System.Windows.Forms.CheckBox();
            this.ckOwnTimestamp = new System.Windows.Forms.CheckBox();
            this.ckNoRetries = new System.Windows.Forms.CheckBox();
            this.ckUseDriftCalc = new System.Windows.Forms.CheckBox();
            this.ckAsyncMode = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btCancel.Location = new System.Drawing.Point(259, 246);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 11;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btOK.Location = new System.Drawing.Point(178, 246);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 10;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Flags:";
            // 
            // tbAllFlags
            // 
            this.tbAllFlags.Location = new System.Drawing.Point(85, 12);
            this.tbAllFlags.Name = "tbAllFlags";
            this.tbAllFlags.ReadOnly = true;
            this.tbAllFlags.Size = new System.Drawing.Size(175, 20);
            this.tbAllFlags.TabIndex = 1;
            // 
            // ckOnlineSync
            // 
            this.ckOnlineSync.AutoSize = true;
            this.ckOnlineSync.Location = new System.Drawing.Point(12, 57);
            this.ckOnlineSync.Name = "ckOnlineSync";
            this.ckOnlineSync.Size = new System.Drawing.Size(136, 17);
            this.ckOnlineSync.TabIndex = 2;
            this.ckOnlineSync.Text = "ONLINE_SYNC_ONLY";
            this.ckOnlineSync.UseVisualStyleBackColor = true;
            this.ckOnlineSync.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckTimeSlave
            // 
            this.ckTimeSlave.AutoSize = true;
            this.ckTimeSlave.Location = new System.Drawing.Point(12, 80);
            this.ckTimeSlave.Name = "ckTimeSlave";
            this.ckTimeSlave.Size = new System.Drawing.Size(92, 17);
            this.ckTimeSlave.TabIndex = 3;
            this.ckTimeSlave.Text = "TIME_SLAVE";
            this.ckTimeSlave.UseVisualStyleBackColor = true;
            this.ckTimeSlave.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckTimeMaster
            // 
            this.ckTimeMaster.AutoSize = true;
            this.ckTimeMaster.Location = new System.Drawing.Point(12, 103);
            this.ckTimeMaster.Name = "ckTimeMaster";
            this.ckTimeMaster.Size = new System.Drawing.Size(103, 17);
            this.ckTimeMaster.TabIndex = 4;
            this.ckTimeMaster.Text = "TIME_MASTER";
            this.ckTimeMaster.UseVisualStyleBackColor = true;
            this.ckTimeMaster.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckTimeAdjust
            // 
            this.ckTimeAdjust.AutoSize = true;
            this.ckTimeAdjust.Location = new System.Drawing.Point(12, 126);
            this.ckTimeAdjust.Name = "ckTimeAdjust";
            this.ckTimeAdjust.Size = new System.Drawing.Size(100, 17);
            this.ckTimeAdjust.TabIndex = 5;
            this.ckTimeAdjust.Text = "TIME_ADJUST";
            this.ckTimeAdjust.UseVisualStyleBackColor = true;
            this.ckTimeAdjust.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckOwnTimestamp
            // 
            this.ckOwnTimestamp.AutoSize = true;
            this.ckOwnTimestamp.Location = new System.Drawing.Point(12, 149);
            this.ckOwnTimestamp.Name = "ckOwnTimestamp";
            this.ckOwnTimestamp.Size = new System.Drawing.Size(122, 17);
            this.ckOwnTimestamp.TabIndex = 6;
            this.ckOwnTimestamp.Text = "OWN_TIMESTAMP";
            this.ckOwnTimestamp.UseVisualStyleBackColor = true;
            this.ckOwnTimestamp.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckNoRetries
            // 
            this.ckNoRetries.AutoSize = true;
            this.ckNoRetries.Location = new System.Drawing.Point(12, 172);
            this.ckNoRetries.Name = "ckNoRetries";
            this.ckNoRetries.Size = new System.Drawing.Size(95, 17);
            this.ckNoRetries.TabIndex = 7;
            this.ckNoRetries.Text = "NO_RETRIES";
            this.ckNoRetries.UseVisualStyleBackColor = true;
            this.ckNoRetries.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckUseDriftCalc
            // 
            this.ckUseDriftCalc.AutoSize = true;
            this.ckUseDriftCalc.Location = new System.Drawing.Point(12, 195);
            this.ckUseDriftCalc.Name = "ckUseDriftCalc";
            this.ckUseDriftCalc.Size = new System.Drawing.Size(113, 17);
            this.ckUseDriftCalc.TabIndex = 8;
            this.ckUseDriftCalc.Text = "USE_DRIFTCALC";
            this.ckUseDriftCalc.UseVisualStyleBackColor = true;
            this.ckUseDriftCalc.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // ckAsyncMode
            // 
            this.ckAsyncMode.AutoSize = true;
            this.ckAsyncMode.Location = new System.Drawing.Point(12, 218);
            this.ckAsyncMode.Name = "ckAsyncMode";
            this.ckAsyncMode.Size = new System.Drawing.Size(100, 17);
            this.ckAsyncMode.TabIndex = 9;
            this.ckAsyncMode.Text = "ASYNC_MODE";
            this.ckAsyncMode.UseVisualStyleBackColor = true;
            this.ckAsyncMode.CheckedChanged += new System.EventHandler(this.ckAnyCheckedChanged);
            // 
            // qualeliaNetEConnFlagsForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(346, 281);
            this.Controls.Add(this.ckAsyncMode);
            this.Controls.Add(this.ckUseDriftCalc);
            this.Controls.Add(this.ckNoRetries);
            this.Controls.Add(this.ckOwnTimestamp);
            this.Controls.Add(this.ckTimeAdjust);
            this.Controls.Add(this.ckTimeMaster);
            this.Controls.Add(this.ckTimeSlave);
            this.Controls.Add(this.ckOnlineSync);
            this.Controls.Add(this.tbAllFlags);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "qualeliaNetEConnFlagsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "qualeliaNetE Connection flags configuration";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btCancel;
        private Button btOK;
        private Label label1;
        private TextBox tbAllFlags;
        private CheckBox ckOnlineSync;
        private CheckBox ckTimeSlave;
        private CheckBox ckTimeMaster;
        private CheckBox ckTimeAdjust;
        private CheckBox ckOwnTimestamp;
        private CheckBox ckNoRetries;
        private CheckBox ckUseDriftCalc;
        private CheckBox ckAsyncMode;
    }
}
