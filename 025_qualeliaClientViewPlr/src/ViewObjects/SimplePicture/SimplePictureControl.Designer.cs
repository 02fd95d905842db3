namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture
{
    partial class SimplePictureControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimplePictureControl));
            this.btBrowseImg = new System.Windows.Forms.Button();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btBackColor = new qualelia.View.Utility.ButtonColorEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.lbPicturePath = new System.Windows.Forms.Label();
            this.rbFileStatic = new System.Windows.Forms.RadioButton();
            this.rbFileDynamic = new System.Windows.Forms.RadioButton();
            this.tbStaticFileName = new System.Windows.Forms.TextBox();
            this.cbDummy = new System.Windows.Forms.ComboBox();
            this.ckSaveInLayout = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.spUpdateTime = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFilePattern = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.rbFileMonitorFolder = new System.Windows.Forms.RadioButton();
            this.tbMonitorFolder = new System.Windows.Forms.TextBox();
            this.btBrowseMonitorFolder = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbFileExtension = new System.Windows.Forms.ComboBox();
            this.upSelectNewest = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbTransformDummy = new System.Windows.Forms.ComboBox();
            this.ckIncludeSubDirs = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spUpdateTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upSelectNewest)).BeginInit();
            this.SuspendLayout();
            // 
            // btBrowseImg
            // 
            resources.ApplyResources(this.btBrowseImg, "btBrowseImg");
            this.btBrowseImg.Image = global::qualelia.Client.View.Plr.Properties.Resources.FileOpen;
            this.btBrowseImg.Name = "btBrowseImg";
            this.btBrowseImg.UseVisualStyleBackColor = true;
            this.btBrowseImg.Click += new System.EventHandler(this.btnOpenImg_Click);
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            this.cbMode.Items.AddRange(new object[] {
            resources.GetString("cbMode.Items"),
            resources.GetString("cbMode.Items1"),
            resources.GetString("cbMode.Items2")});
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btBackColor
            // 
            this.btBackColor.AllowTransparant = false;
            resources.ApplyResources(this.btBackColor, "btBackColor");
            this.btBackColor.Name = "btBackColor";
            this.btBackColor.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btBackColor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbPicturePath
            // 
            resources.ApplyResources(this.lbPicturePath, "lbPicturePath");
            this.lbPicturePath.Name = "lbPicturePath";
            // 
            // rbFileStatic
            // 
            resources.ApplyResources(this.rbFileStatic, "rbFileStatic");
            this.rbFileStatic.Name = "rbFileStatic";
            this.rbFileStatic.TabStop = true;
            this.rbFileStatic.UseVisualStyleBackColor = true;
            // 
            // rbFileDynamic
            // 
            resources.ApplyResources(this.rbFileDynamic, "rbFileDynamic");
            this.rbFileDynamic.Name = "rbFileDynamic";
            this.rbFileDynamic.TabStop = true;
            this.rbFileDynamic.UseVisualStyleBackColor = true;
            // 
            // tbStaticFileName
            // 
            resources.ApplyResources(this.tbStaticFileName, "tbStaticFileName");
            this.tbStaticFileName.Name = "tbStaticFileName";
            // 
            // cbDummy
            // 
            resources.ApplyResources(this.cbDummy, "cbDummy");
            this.cbDummy.FormattingEnabled = true;
            this.cbDummy.Name = "cbDummy";
            // 
            // ckSaveInLayout
            // 
            resources.ApplyResources(this.ckSaveInLayout, "ckSaveInLayout");
            this.ckSaveInLayout.Name = "ckSaveInLayout";
            this.ckSaveInLayout.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spUpdateTime
            // 
            this.spUpdateTime.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            resources.ApplyResources(this.spUpdateTime, "spUpdateTime");
            this.spUpdateTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spUpdateTime.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spUpdateTime.Name = "spUpdateTime";
            this.spUpdateTime.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbFilePattern
            // 
            resources.ApplyResources(this.tbFilePattern, "tbFilePattern");
            this.tbFilePattern.Name = "tbFilePattern";
            this.tbFilePattern.TextChanged += new System.EventHandler(this.tbFilePattern_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // rbFileMonitorFolder
            // 
            resources.ApplyResources(this.rbFileMonitorFolder, "rbFileMonitorFolder");
            this.rbFileMonitorFolder.Name = "rbFileMonitorFolder";
            this.rbFileMonitorFolder.TabStop = true;
            this.rbFileMonitorFolder.UseVisualStyleBackColor = true;
            // 
            // tbMonitorFolder
            // 
            resources.ApplyResources(this.tbMonitorFolder, "tbMonitorFolder");
            this.tbMonitorFolder.Name = "tbMonitorFolder";
            this.tbMonitorFolder.TextChanged += new System.EventHandler(this.tbMonitorFolder_TextChanged);
            // 
            // btBrowseMonitorFolder
            // 
            resources.ApplyResources(this.btBrowseMonitorFolder, "btBrowseMonitorFolder");
            this.btBrowseMonitorFolder.Image = global::qualelia.Client.View.Plr.Properties.Resources.FileOpen;
            this.btBrowseMonitorFolder.Name = "btBrowseMonitorFolder";
            this.btBrowseMonitorFolder.UseVisualStyleBackColor = true;
            this.btBrowseMonitorFolder.Click += new System.EventHandler(this.btBrowseMonitorFolder_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cbFileExtension
            // 
            resources.ApplyResources(this.cbFileExtension, "cbFileExtension");
            this.cbFileExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFileExtension.FormattingEnabled = true;
            this.cbFileExtension.Items.AddRange(new object[] {
            resources.GetString("cbFileExtension.Items"),
            resources.GetString("cbFileExtension.Items1"),
            resources.GetString("cbFileExtension.Items2")});
            this.cbFileExtension.Name = "cbFileExtension";
            this.cbFileExtension.SelectedIndexChanged += new System.EventHandler(this.cbFileExtension_SelectedIndexChanged);
            // 
            // upSelectNewest
            // 
            resources.ApplyResources(this.upSelectNewest, "upSelectNewest");
            this.upSelectNewest.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.upSelectNewest.Name = "upSelectNewest";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // cbTransformDummy
            // 
            resources.ApplyResources(this.cbTransformDummy, "cbTransformDummy");
            this.cbTransformDummy.FormattingEnabled = true;
            this.cbTransformDummy.Name = "cbTransformDummy";
            // 
            // ckIncludeSubDirs
            // 
            resources.ApplyResources(this.ckIncludeSubDirs, "ckIncludeSubDirs");
            this.ckIncludeSubDirs.Name = "ckIncludeSubDirs";
            this.ckIncludeSubDirs.UseVisualStyleBackColor = true;
            this.ckIncludeSubDirs.CheckedChanged += new System.EventHandler(this.ckIncludeSubDirs_CheckedChanged);
            // 
            // SimplePictureControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckIncludeSubDirs);
            this.Controls.Add(this.cbTransformDummy);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.upSelectNewest);
            this.Controls.Add(this.cbFileExtension);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tbMonitorFolder);
            this.Controls.Add(this.btBrowseMonitorFolder);
            this.Controls.Add(this.rbFileMonitorFolder);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbFilePattern);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.spUpdateTime);
            this.Controls.Add(this.ckSaveInLayout);
            this.Controls.Add(this.cbDummy);
            this.Controls.Add(this.tbStaticFileName);
            this.Controls.Add(this.rbFileDynamic);
            this.Controls.Add(this.rbFileStatic);
            this.Controls.Add(this.lbPicturePath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btBrowseImg);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btBackColor);
            this.Name = "SimplePictureControl";
            ((System.ComponentModel.ISupportInitialize)(this.spUpdateTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upSelectNewest)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btBrowseImg;
        private qualelia.View.Utility.ButtonColorEdit btBackColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbPicturePath;
        private System.Windows.Forms.RadioButton rbFileStatic;
        private System.Windows.Forms.RadioButton rbFileDynamic;
        private System.Windows.Forms.TextBox tbStaticFileName;
        private System.Windows.Forms.ComboBox cbDummy;
        private System.Windows.Forms.CheckBox ckSaveInLayout;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown spUpdateTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbFilePattern;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rbFileMonitorFolder;
        private System.Windows.Forms.TextBox tbMonitorFolder;
        private System.Windows.Forms.Button btBrowseMonitorFolder;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbFileExtension;
        private System.Windows.Forms.NumericUpDown upSelectNewest;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbTransformDummy;
        private System.Windows.Forms.CheckBox ckIncludeSubDirs;
    }
}
