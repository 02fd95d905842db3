namespace qualelia.Client.View.Plr.ViewObjects.NStatePicture
{
    using qualelia.Client.View.Plr.Properties;
    using qualelia.View.Utility;

    partial class NStatePictureSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NStatePictureSettingsControl));
            this.lbStates = new System.Windows.Forms.ListBox();
            this.gbStates = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnOpenImg = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.comboMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.udMin = new FormattedNumericUpDown();
            this.udMax = new FormattedNumericUpDown();
            this.gbMisc = new System.Windows.Forms.GroupBox();
            this.ckShowTooltip = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.udUpdate = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.btnBackColor = new ButtonColorEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.tbSourcePlace = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnApplyModeToAll = new System.Windows.Forms.Button();
            this.lbPath = new System.Windows.Forms.Label();
            this.ckSaveInLayout = new System.Windows.Forms.CheckBox();
            this.btnRemovePic = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.gbStates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMax)).BeginInit();
            this.gbMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbStates
            // 
            resources.ApplyResources(this.lbStates, "lbStates");
            this.lbStates.Name = "lbStates";
            // 
            // gbStates
            // 
            resources.ApplyResources(this.gbStates, "gbStates");
            this.gbStates.Controls.Add(this.btnRemove);
            this.gbStates.Controls.Add(this.btnAdd);
            this.gbStates.Controls.Add(this.lbStates);
            this.gbStates.Name = "gbStates";
            this.gbStates.TabStop = false;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = Resources.remove_small;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = Resources.plus_small;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOpenImg
            // 
            resources.ApplyResources(this.btnOpenImg, "btnOpenImg");
            this.btnOpenImg.Image = Resources.FileOpen;
            this.btnOpenImg.Name = "btnOpenImg";
            this.btnOpenImg.UseVisualStyleBackColor = true;
            this.btnOpenImg.Click += new System.EventHandler(this.btnOpenImg_Click);
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Resize += new System.EventHandler(this.pictureBox_Resize);
            // 
            // comboMode
            // 
            this.comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMode.FormattingEnabled = true;
            this.comboMode.Items.AddRange(new object[] {
            resources.GetString("comboMode.Items"),
            resources.GetString("comboMode.Items1"),
            resources.GetString("comboMode.Items2")});
            resources.ApplyResources(this.comboMode, "comboMode");
            this.comboMode.Name = "comboMode";
            this.comboMode.SelectedIndexChanged += new System.EventHandler(this.comboMode_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // udMin
            // 
            resources.ApplyResources(this.udMin, "udMin");
            this.udMin.Name = "udMin";
            this.udMin.Notation = FormattedNumericUpDown.NotationType.Auto;
            this.udMin.ValueChanged += new System.EventHandler(this.udMin_ValueChanged);
            // 
            // udMax
            // 
            resources.ApplyResources(this.udMax, "udMax");
            this.udMax.Name = "udMax";
            this.udMax.Notation = FormattedNumericUpDown.NotationType.Auto;
            this.udMax.ValueChanged += new System.EventHandler(this.udMax_ValueChanged);
            // 
            // gbMisc
            // 
            resources.ApplyResources(this.gbMisc, "gbMisc");
            this.gbMisc.Controls.Add(this.ckShowTooltip);
            this.gbMisc.Controls.Add(this.label7);
            this.gbMisc.Controls.Add(this.udUpdate);
            this.gbMisc.Controls.Add(this.label6);
            this.gbMisc.Controls.Add(this.btnBackColor);
            this.gbMisc.Controls.Add(this.label5);
            this.gbMisc.Controls.Add(this.tbSourcePlace);
            this.gbMisc.Controls.Add(this.label4);
            this.gbMisc.Name = "gbMisc";
            this.gbMisc.TabStop = false;
            // 
            // ckShowTooltip
            // 
            resources.ApplyResources(this.ckShowTooltip, "ckShowTooltip");
            this.ckShowTooltip.Name = "ckShowTooltip";
            this.ckShowTooltip.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // udUpdate
            // 
            resources.ApplyResources(this.udUpdate, "udUpdate");
            this.udUpdate.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udUpdate.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udUpdate.Name = "udUpdate";
            this.udUpdate.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnBackColor
            // 
            this.btnBackColor.AllowTransparant = false;
            resources.ApplyResources(this.btnBackColor, "btnBackColor");
            this.btnBackColor.Name = "btnBackColor";
            this.btnBackColor.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnBackColor.UseVisualStyleBackColor = true;
            this.btnBackColor.Click += new System.EventHandler(this.btnBackColor_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbSourcePlace
            // 
            resources.ApplyResources(this.tbSourcePlace, "tbSourcePlace");
            this.tbSourcePlace.Name = "tbSourcePlace";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnApplyModeToAll);
            this.groupBox1.Controls.Add(this.lbPath);
            this.groupBox1.Controls.Add(this.ckSaveInLayout);
            this.groupBox1.Controls.Add(this.btnRemovePic);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.btnOpenImg);
            this.groupBox1.Controls.Add(this.pictureBox);
            this.groupBox1.Controls.Add(this.comboMode);
            this.groupBox1.Controls.Add(this.udMin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.udMax);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnApplyModeToAll
            // 
            resources.ApplyResources(this.btnApplyModeToAll, "btnApplyModeToAll");
            this.btnApplyModeToAll.Name = "btnApplyModeToAll";
            this.btnApplyModeToAll.UseVisualStyleBackColor = true;
            this.btnApplyModeToAll.Click += new System.EventHandler(this.btnApplyModeToAll_Click);
            // 
            // lbPath
            // 
            resources.ApplyResources(this.lbPath, "lbPath");
            this.lbPath.Name = "lbPath";
            // 
            // ckSaveInLayout
            // 
            resources.ApplyResources(this.ckSaveInLayout, "ckSaveInLayout");
            this.ckSaveInLayout.Name = "ckSaveInLayout";
            this.ckSaveInLayout.UseVisualStyleBackColor = true;
            // 
            // btnRemovePic
            // 
            resources.ApplyResources(this.btnRemovePic, "btnRemovePic");
            this.btnRemovePic.Image = Resources.remove_small;
            this.btnRemovePic.Name = "btnRemovePic";
            this.btnRemovePic.UseVisualStyleBackColor = true;
            this.btnRemovePic.Click += new System.EventHandler(this.btnRemovePic_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // NStatePictureSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbMisc);
            this.Controls.Add(this.gbStates);
            this.Name = "NStatePictureSettingsControl";
            this.gbStates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMax)).EndInit();
            this.gbMisc.ResumeLayout(false);
            this.gbMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUpdate)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox lbStates;
        private System.Windows.Forms.GroupBox gbStates;
        private System.Windows.Forms.Label label1;
        private FormattedNumericUpDown udMin;
        private FormattedNumericUpDown udMax;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnOpenImg;
        private System.Windows.Forms.GroupBox gbMisc;
        private System.Windows.Forms.TextBox tbSourcePlace;
        private System.Windows.Forms.Label label4;
        private ButtonColorEdit btnBackColor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown udUpdate;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnRemovePic;
        private System.Windows.Forms.CheckBox ckShowTooltip;
        private System.Windows.Forms.CheckBox ckSaveInLayout;
        private System.Windows.Forms.Label lbPath;
        private System.Windows.Forms.Button btnApplyModeToAll;
    }
}
