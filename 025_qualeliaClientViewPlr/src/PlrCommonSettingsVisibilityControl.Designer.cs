namespace qualelia.Client.View.Plr
{
    partial class PlrCommonSettingsVisibilityControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlrCommonSettingsVisibilityControl));
            this.editPopupUser = new DevExpress.XtraEditors.PopupContainerEdit();
            this.cbDummy = new System.Windows.Forms.ComboBox();
            this.lbUser = new System.Windows.Forms.Label();
            this.lbSignal = new System.Windows.Forms.Label();
            this.ckUser = new System.Windows.Forms.CheckBox();
            this.ckSignal = new System.Windows.Forms.CheckBox();
            this.rbTrue = new System.Windows.Forms.RadioButton();
            this.rbFalse = new System.Windows.Forms.RadioButton();
            this.pnlUsers = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ckLbHd = new qualelia.View.Utility.CheckedListBoxWithDisabledItems();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckLbPda = new qualelia.View.Utility.CheckedListBoxWithDisabledItems();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.editPopupUser.Properties)).BeginInit();
            this.pnlUsers.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // editPopupUser
            // 
            resources.ApplyResources(this.editPopupUser, "editPopupUser");
            this.editPopupUser.Name = "editPopupUser";
            this.editPopupUser.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("editPopupUser.Properties.Buttons"))))});
            // 
            // cbDummy
            // 
            resources.ApplyResources(this.cbDummy, "cbDummy");
            this.cbDummy.FormattingEnabled = true;
            this.cbDummy.Name = "cbDummy";
            // 
            // lbUser
            // 
            resources.ApplyResources(this.lbUser, "lbUser");
            this.lbUser.Name = "lbUser";
            // 
            // lbSignal
            // 
            resources.ApplyResources(this.lbSignal, "lbSignal");
            this.lbSignal.Name = "lbSignal";
            // 
            // ckUser
            // 
            resources.ApplyResources(this.ckUser, "ckUser");
            this.ckUser.Name = "ckUser";
            this.ckUser.UseVisualStyleBackColor = true;
            // 
            // ckSignal
            // 
            resources.ApplyResources(this.ckSignal, "ckSignal");
            this.ckSignal.Name = "ckSignal";
            this.ckSignal.UseVisualStyleBackColor = true;
            // 
            // rbTrue
            // 
            resources.ApplyResources(this.rbTrue, "rbTrue");
            this.rbTrue.Name = "rbTrue";
            this.rbTrue.TabStop = true;
            this.rbTrue.UseVisualStyleBackColor = true;
            // 
            // rbFalse
            // 
            resources.ApplyResources(this.rbFalse, "rbFalse");
            this.rbFalse.Name = "rbFalse";
            this.rbFalse.TabStop = true;
            this.rbFalse.UseVisualStyleBackColor = true;
            // 
            // pnlUsers
            // 
            this.pnlUsers.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.pnlUsers, "pnlUsers");
            this.pnlUsers.Controls.Add(this.groupBox2, 0, 1);
            this.pnlUsers.Controls.Add(this.groupBox1, 0, 0);
            this.pnlUsers.Name = "pnlUsers";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ckLbHd);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ckLbHd
            // 
            this.ckLbHd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ckLbHd.CheckOnClick = true;
            resources.ApplyResources(this.ckLbHd, "ckLbHd");
            this.ckLbHd.FormattingEnabled = true;
            this.ckLbHd.Name = "ckLbHd";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckLbPda);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ckLbPda
            // 
            this.ckLbPda.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ckLbPda.CheckOnClick = true;
            resources.ApplyResources(this.ckLbPda, "ckLbPda");
            this.ckLbPda.FormattingEnabled = true;
            this.ckLbPda.Name = "ckLbPda";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PlrCommonSettingsVisibilityControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSignal);
            this.Controls.Add(this.lbUser);
            this.Controls.Add(this.cbDummy);
            this.Controls.Add(this.ckUser);
            this.Controls.Add(this.ckSignal);
            this.Controls.Add(this.pnlUsers);
            this.Controls.Add(this.rbFalse);
            this.Controls.Add(this.editPopupUser);
            this.Controls.Add(this.rbTrue);
            this.Name = "PlrCommonSettingsVisibilityControl";
            ((System.ComponentModel.ISupportInitialize)(this.editPopupUser.Properties)).EndInit();
            this.pnlUsers.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private qualelia.View.Utility.ChannelTreeCombobox cbChannel;
        private DevExpress.XtraEditors.PopupContainerControl popupUser;
        private bool bUserSelectionChanged;
        private System.Windows.Forms.ComboBox cbDummy;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.Label lbSignal;
        protected System.Windows.Forms.CheckBox ckUser;
        protected System.Windows.Forms.CheckBox ckSignal;
        private DevExpress.XtraEditors.PopupContainerEdit editPopupUser;
        protected System.Windows.Forms.RadioButton rbTrue;
        protected System.Windows.Forms.RadioButton rbFalse;
        private System.Windows.Forms.TableLayoutPanel pnlUsers;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private qualelia.View.Utility.CheckedListBoxWithDisabledItems ckLbHd;
        private qualelia.View.Utility.CheckedListBoxWithDisabledItems ckLbPda;
        private System.Windows.Forms.Label label1;
    }
}
