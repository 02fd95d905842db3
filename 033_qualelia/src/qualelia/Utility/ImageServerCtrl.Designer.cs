namespace qualelia.Utility
{
	partial class ImageServerCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox gbSubdirs;
		private System.Windows.Forms.CheckBox ckUse4Numbers;
		private System.Windows.Forms.Label lbDirExample;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.CheckBox ckSplitSubdirs;
		private System.Windows.Forms.RadioButton rbSubWeek;
		private System.Windows.Forms.CheckBox ckResetFileNumber;
		private System.Windows.Forms.RadioButton rbSubNone;
		private System.Windows.Forms.ComboBox cbWeekRule;
		private System.Windows.Forms.NumericUpDown spMaxSubDir;
		private System.Windows.Forms.ComboBox cbStartOfDay;
		private System.Windows.Forms.RadioButton rbSubHour;
		private System.Windows.Forms.ComboBox cbFirstDayOfWeek;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.RadioButton rbSubDay;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.RadioButton rbSubMonth;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox gbFileLocation;
		private System.Windows.Forms.Button btCheckPath;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbUserName;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox tbDir;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbCamPassword;
		private System.Windows.Forms.TextBox tbCamUser;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btLogin;
		private System.Windows.Forms.Button btBrowse2;
		private System.Windows.Forms.TextBox tbBackupDir;
		private System.Windows.Forms.Label label6;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageServerCtrl));
			this.gbSubdirs = new System.Windows.Forms.GroupBox();
			this.ckUse4Numbers = new System.Windows.Forms.CheckBox();
			this.lbDirExample = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.ckSplitSubdirs = new System.Windows.Forms.CheckBox();
			this.rbSubWeek = new System.Windows.Forms.RadioButton();
			this.ckResetFileNumber = new System.Windows.Forms.CheckBox();
			this.rbSubNone = new System.Windows.Forms.RadioButton();
			this.cbWeekRule = new System.Windows.Forms.ComboBox();
			this.spMaxSubDir = new System.Windows.Forms.NumericUpDown();
			this.cbStartOfDay = new System.Windows.Forms.ComboBox();
			this.rbSubHour = new System.Windows.Forms.RadioButton();
			this.cbFirstDayOfWeek = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.rbSubDay = new System.Windows.Forms.RadioButton();
			this.label12 = new System.Windows.Forms.Label();
			this.rbSubMonth = new System.Windows.Forms.RadioButton();
			this.label11 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.gbFileLocation = new System.Windows.Forms.GroupBox();
			this.btBrowse2 = new System.Windows.Forms.Button();
			this.tbBackupDir = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btCheckPath = new System.Windows.Forms.Button();
			this.tbPassDummy = new System.Windows.Forms.TextBox();
			this.tbUserName = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.btBrowse = new System.Windows.Forms.Button();
			this.lblPath = new System.Windows.Forms.Label();
			this.tbDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btLogin = new System.Windows.Forms.Button();
			this.tbCamPassword = new System.Windows.Forms.TextBox();
			this.tbCamUser = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.gbSubdirs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spMaxSubDir)).BeginInit();
			this.gbFileLocation.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbSubdirs
			// 
			resources.ApplyResources(this.gbSubdirs, "gbSubdirs");
			this.gbSubdirs.Controls.Add(this.ckUse4Numbers);
			this.gbSubdirs.Controls.Add(this.lbDirExample);
			this.gbSubdirs.Controls.Add(this.label14);
			this.gbSubdirs.Controls.Add(this.ckSplitSubdirs);
			this.gbSubdirs.Controls.Add(this.rbSubWeek);
			this.gbSubdirs.Controls.Add(this.ckResetFileNumber);
			this.gbSubdirs.Controls.Add(this.rbSubNone);
			this.gbSubdirs.Controls.Add(this.cbWeekRule);
			this.gbSubdirs.Controls.Add(this.spMaxSubDir);
			this.gbSubdirs.Controls.Add(this.cbStartOfDay);
			this.gbSubdirs.Controls.Add(this.rbSubHour);
			this.gbSubdirs.Controls.Add(this.cbFirstDayOfWeek);
			this.gbSubdirs.Controls.Add(this.label13);
			this.gbSubdirs.Controls.Add(this.rbSubDay);
			this.gbSubdirs.Controls.Add(this.label12);
			this.gbSubdirs.Controls.Add(this.rbSubMonth);
			this.gbSubdirs.Controls.Add(this.label11);
			this.gbSubdirs.Controls.Add(this.label5);
			this.gbSubdirs.Name = "gbSubdirs";
			this.gbSubdirs.TabStop = false;
			// 
			// ckUse4Numbers
			// 
			resources.ApplyResources(this.ckUse4Numbers, "ckUse4Numbers");
			this.ckUse4Numbers.Name = "ckUse4Numbers";
			this.ckUse4Numbers.UseVisualStyleBackColor = true;
			this.ckUse4Numbers.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// lbDirExample
			// 
			resources.ApplyResources(this.lbDirExample, "lbDirExample");
			this.lbDirExample.ForeColor = System.Drawing.Color.MediumBlue;
			this.lbDirExample.Name = "lbDirExample";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// ckSplitSubdirs
			// 
			resources.ApplyResources(this.ckSplitSubdirs, "ckSplitSubdirs");
			this.ckSplitSubdirs.Name = "ckSplitSubdirs";
			this.ckSplitSubdirs.UseVisualStyleBackColor = true;
			this.ckSplitSubdirs.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// rbSubWeek
			// 
			resources.ApplyResources(this.rbSubWeek, "rbSubWeek");
			this.rbSubWeek.Name = "rbSubWeek";
			this.rbSubWeek.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// ckResetFileNumber
			// 
			resources.ApplyResources(this.ckResetFileNumber, "ckResetFileNumber");
			this.ckResetFileNumber.Name = "ckResetFileNumber";
			this.ckResetFileNumber.UseVisualStyleBackColor = true;
			// 
			// rbSubNone
			// 
			resources.ApplyResources(this.rbSubNone, "rbSubNone");
			this.rbSubNone.Name = "rbSubNone";
			this.rbSubNone.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// cbWeekRule
			// 
			resources.ApplyResources(this.cbWeekRule, "cbWeekRule");
			this.cbWeekRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWeekRule.Name = "cbWeekRule";
			this.cbWeekRule.SelectedIndexChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// spMaxSubDir
			// 
			resources.ApplyResources(this.spMaxSubDir, "spMaxSubDir");
			this.spMaxSubDir.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			this.spMaxSubDir.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spMaxSubDir.Name = "spMaxSubDir";
			this.spMaxSubDir.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// cbStartOfDay
			// 
			resources.ApplyResources(this.cbStartOfDay, "cbStartOfDay");
			this.cbStartOfDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStartOfDay.Items.AddRange(new object[] {
            resources.GetString("cbStartOfDay.Items"),
            resources.GetString("cbStartOfDay.Items1"),
            resources.GetString("cbStartOfDay.Items2"),
            resources.GetString("cbStartOfDay.Items3"),
            resources.GetString("cbStartOfDay.Items4"),
            resources.GetString("cbStartOfDay.Items5"),
            resources.GetString("cbStartOfDay.Items6"),
            resources.GetString("cbStartOfDay.Items7"),
            resources.GetString("cbStartOfDay.Items8"),
            resources.GetString("cbStartOfDay.Items9"),
            resources.GetString("cbStartOfDay.Items10"),
            resources.GetString("cbStartOfDay.Items11"),
            resources.GetString("cbStartOfDay.Items12"),
            resources.GetString("cbStartOfDay.Items13"),
            resources.GetString("cbStartOfDay.Items14"),
            resources.GetString("cbStartOfDay.Items15"),
            resources.GetString("cbStartOfDay.Items16"),
            resources.GetString("cbStartOfDay.Items17"),
            resources.GetString("cbStartOfDay.Items18"),
            resources.GetString("cbStartOfDay.Items19"),
            resources.GetString("cbStartOfDay.Items20"),
            resources.GetString("cbStartOfDay.Items21"),
            resources.GetString("cbStartOfDay.Items22"),
            resources.GetString("cbStartOfDay.Items23"),
            resources.GetString("cbStartOfDay.Items24"),
            resources.GetString("cbStartOfDay.Items25"),
            resources.GetString("cbStartOfDay.Items26"),
            resources.GetString("cbStartOfDay.Items27"),
            resources.GetString("cbStartOfDay.Items28"),
            resources.GetString("cbStartOfDay.Items29"),
            resources.GetString("cbStartOfDay.Items30"),
            resources.GetString("cbStartOfDay.Items31"),
            resources.GetString("cbStartOfDay.Items32"),
            resources.GetString("cbStartOfDay.Items33"),
            resources.GetString("cbStartOfDay.Items34"),
            resources.GetString("cbStartOfDay.Items35"),
            resources.GetString("cbStartOfDay.Items36"),
            resources.GetString("cbStartOfDay.Items37"),
            resources.GetString("cbStartOfDay.Items38"),
            resources.GetString("cbStartOfDay.Items39"),
            resources.GetString("cbStartOfDay.Items40"),
            resources.GetString("cbStartOfDay.Items41"),
            resources.GetString("cbStartOfDay.Items42"),
            resources.GetString("cbStartOfDay.Items43"),
            resources.GetString("cbStartOfDay.Items44"),
            resources.GetString("cbStartOfDay.Items45"),
            resources.GetString("cbStartOfDay.Items46"),
            resources.GetString("cbStartOfDay.Items47")});
			this.cbStartOfDay.Name = "cbStartOfDay";
			this.cbStartOfDay.SelectedIndexChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// rbSubHour
			// 
			resources.ApplyResources(this.rbSubHour, "rbSubHour");
			this.rbSubHour.Name = "rbSubHour";
			this.rbSubHour.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// cbFirstDayOfWeek
			// 
			resources.ApplyResources(this.cbFirstDayOfWeek, "cbFirstDayOfWeek");
			this.cbFirstDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFirstDayOfWeek.Name = "cbFirstDayOfWeek";
			this.cbFirstDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// rbSubDay
			// 
			resources.ApplyResources(this.rbSubDay, "rbSubDay");
			this.rbSubDay.Name = "rbSubDay";
			this.rbSubDay.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// rbSubMonth
			// 
			resources.ApplyResources(this.rbSubMonth, "rbSubMonth");
			this.rbSubMonth.Name = "rbSubMonth";
			this.rbSubMonth.CheckedChanged += new System.EventHandler(this.tbDir_TextChanged);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// gbFileLocation
			// 
			resources.ApplyResources(this.gbFileLocation, "gbFileLocation");
			this.gbFileLocation.Controls.Add(this.btBrowse2);
			this.gbFileLocation.Controls.Add(this.tbBackupDir);
			this.gbFileLocation.Controls.Add(this.label6);
			this.gbFileLocation.Controls.Add(this.btCheckPath);
			this.gbFileLocation.Controls.Add(this.tbPassDummy);
			this.gbFileLocation.Controls.Add(this.tbUserName);
			this.gbFileLocation.Controls.Add(this.label8);
			this.gbFileLocation.Controls.Add(this.label7);
			this.gbFileLocation.Controls.Add(this.lblServer);
			this.gbFileLocation.Controls.Add(this.btBrowse);
			this.gbFileLocation.Controls.Add(this.lblPath);
			this.gbFileLocation.Controls.Add(this.tbDir);
			this.gbFileLocation.Controls.Add(this.label1);
			this.gbFileLocation.Name = "gbFileLocation";
			this.gbFileLocation.TabStop = false;
			// 
			// btBrowse2
			// 
			resources.ApplyResources(this.btBrowse2, "btBrowse2");
			this.btBrowse2.Name = "btBrowse2";
			this.btBrowse2.Click += new System.EventHandler(this.onBackupDirBrowse);
			// 
			// tbBackupDir
			// 
			resources.ApplyResources(this.tbBackupDir, "tbBackupDir");
			this.tbBackupDir.Name = "tbBackupDir";
			this.tbBackupDir.Validating += new System.ComponentModel.CancelEventHandler(this.onBackupDirValidating);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// btCheckPath
			// 
			resources.ApplyResources(this.btCheckPath, "btCheckPath");
			this.btCheckPath.Name = "btCheckPath";
			this.btCheckPath.Click += new System.EventHandler(this.btCheckPath_Click);
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
			this.tbPassDummy.Name = "tbPassDummy";
			this.tbPassDummy.UseSystemPasswordChar = true;
			// 
			// tbUserName
			// 
			resources.ApplyResources(this.tbUserName, "tbUserName");
			this.tbUserName.Name = "tbUserName";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// lblServer
			// 
			resources.ApplyResources(this.lblServer, "lblServer");
			this.lblServer.ForeColor = System.Drawing.Color.Red;
			this.lblServer.Name = "lblServer";
			// 
			// btBrowse
			// 
			resources.ApplyResources(this.btBrowse, "btBrowse");
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.Click += new System.EventHandler(this.onBrowseClick);
			// 
			// lblPath
			// 
			resources.ApplyResources(this.lblPath, "lblPath");
			this.lblPath.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblPath.ForeColor = System.Drawing.Color.Red;
			this.lblPath.Name = "lblPath";
			// 
			// tbDir
			// 
			resources.ApplyResources(this.tbDir, "tbDir");
			this.tbDir.Name = "tbDir";
			this.tbDir.TextChanged += new System.EventHandler(this.tbDir_TextChanged);
			this.tbDir.Validating += new System.ComponentModel.CancelEventHandler(this.onDirValidating);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.btLogin);
			this.groupBox1.Controls.Add(this.tbCamPassword);
			this.groupBox1.Controls.Add(this.tbCamUser);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btLogin
			// 
			resources.ApplyResources(this.btLogin, "btLogin");
			this.btLogin.Name = "btLogin";
			this.btLogin.UseVisualStyleBackColor = true;
			this.btLogin.Click += new System.EventHandler(this.onCamLogin);
			// 
			// tbCamPassword
			// 
			resources.ApplyResources(this.tbCamPassword, "tbCamPassword");
			this.tbCamPassword.Name = "tbCamPassword";
			this.tbCamPassword.ReadOnly = true;
			this.tbCamPassword.UseSystemPasswordChar = true;
			// 
			// tbCamUser
			// 
			resources.ApplyResources(this.tbCamUser, "tbCamUser");
			this.tbCamUser.Name = "tbCamUser";
			this.tbCamUser.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// ImageServerCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbFileLocation);
			this.Controls.Add(this.gbSubdirs);
			this.Name = "ImageServerCtrl";
			this.gbSubdirs.ResumeLayout(false);
			this.gbSubdirs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spMaxSubDir)).EndInit();
			this.gbFileLocation.ResumeLayout(false);
			this.gbFileLocation.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
