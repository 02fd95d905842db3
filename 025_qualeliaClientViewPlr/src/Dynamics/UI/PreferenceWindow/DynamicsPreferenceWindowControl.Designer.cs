namespace qualelia.Client.View.Plr.Dynamics.UI.PreferenceWindow
{
    partial class DynamicsPreferenceWindowControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicsPreferenceWindowControl));
            this.cmbEase = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbChannel = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.ckEnabled = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grid = new qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties.DynamicsPropertyGrid();
            this.dynamicUsedWarning = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbEase
            // 
            this.cmbEase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEase.FormattingEnabled = true;
            this.cmbEase.Items.AddRange(new object[] {
            resources.GetString("cmbEase.Items"),
            resources.GetString("cmbEase.Items1"),
            resources.GetString("cmbEase.Items2"),
            resources.GetString("cmbEase.Items3"),
            resources.GetString("cmbEase.Items4")});
            resources.ApplyResources(this.cmbEase, "cmbEase");
            this.cmbEase.Name = "cmbEase";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbChannel
            // 
            resources.ApplyResources(this.tbChannel, "tbChannel");
            this.tbChannel.Name = "tbChannel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // ckEnabled
            // 
            resources.ApplyResources(this.ckEnabled, "ckEnabled");
            this.ckEnabled.Name = "ckEnabled";
            this.ckEnabled.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.Name = "grid";
            // 
            // dynamicUsedWarning
            // 
            resources.ApplyResources(this.dynamicUsedWarning, "dynamicUsedWarning");
            this.dynamicUsedWarning.Name = "dynamicUsedWarning";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dynamicUsedWarning);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cmbEase);
            this.groupBox1.Controls.Add(this.ckEnabled);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.tbChannel);
            this.groupBox1.Controls.Add(this.label6);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.grid);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // DynamicsPreferenceWindowControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "DynamicsPreferenceWindowControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbEase;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbChannel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.CheckBox ckEnabled;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DynamicProperties.DynamicsPropertyGrid grid;
        private System.Windows.Forms.Label dynamicUsedWarning;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
