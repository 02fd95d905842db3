/*
 * Edits the file-output settings of one archiver level: where data files are written (base and
 * backup directory, drive credentials), how their names are built, and how they are grouped into
 * time-based subdirectories. AddToDialog copies an ArchiverFileConfiguration into the controls
 * while change events are blocked. The event handlers then keep two live previews, the file name
 * and the subdirectory path, up to date. GetSettings writes the controls back into the same
 * configuration object and writes nothing for a locked level. The IPdaClient setter decides
 * whether paths are chosen on the local machine or through the server, and it supplies the
 * connection used for path tests and share editing.
 */
namespace qualelia.Client.Admin {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Text;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using qualelia.Server.Archiver;
    using GenuineChannels.Security;
    using qualelia;
    using qualelia.Controls;
    using qualelia.Client.Diag;
    using qualelia.View.Utility;
    using qualelia.Client;
    using qualelia.Utility;
    using qualelia.Utility.Win32;
    using cytaRio.Shared.Gui.Controls.Tree;
    using qualeliaUser;

    partial class ArchiverLevelFilesCtrl : UserControl, IDialogFileFiller, ILockableClient {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The configuration currently shown; AddToDialog compares the incoming one against it by
        /// reference to skip reloading, and several handlers write to it directly before
        /// GetSettings runs.
        /// </summary>
        private ArchiverFileConfiguration conf;
        /// <summary>
        /// Not created in InitializeComponent; the constructor builds it by replacing the designer
        /// placeholder cbDummy.
        /// </summary>
        private SignalTreeCombo cbTechno;
        /// <summary>
        /// Not created in InitializeComponent; the constructor builds it by replacing
        /// tbPasswordDummy.
        /// </summary>
        private PasswordEdit tbPassword;
        private GroupBox gbFileName;
        private CheckBox ckReuseFileNameTechno;
        private Panel panel1;
        private RadioButton rbTechnoOpen;
        private RadioButton rbTechnoClose;
        private CheckBox ckTechno;
        private Label label3;
        private TextBox tbFile;
        private Label label2;
        private CheckBox ckDateTime;
        private GroupBox gbFileLocation;
        private Button btCheckPath;
        private TextBox tbPasswordDummy;
        private TextBox tbUserName;
        private Label label8;
        private Label label7;
        private Button btBrowse2;
        private TextBox tbBackupDir;
        private Label label6;
        private Label lblServer;
        private Button btBrowse;
        private Label lblPath;
        private TextBox tbDir;
        private Label label1;
        private NumericUpDown spMaxSubDir;
        private ComboBox cbWeekRule;
        private ComboBox cbStartOfDay;
        private ComboBox cbFirstDayOfWeek;
        private Label label13;
        private Label label12;
        private Label label11;
        private RadioButton rbSubWeek;
        private Label label5;
        private RadioButton rbSubMonth;
        private RadioButton rbSubDay;
        private RadioButton rbSubHour;
        private RadioButton rbSubNone;
        private CheckBox ckResetFileNumber;
        private CheckBox ckSplitSubdirs;
        private GroupBox gbSubdirs;
        private LabelEllipsis lbExample;
        private LabelEllipsis lbDirExample;
        private Label label9;
        private Label label10;
        private ImmediateNumericUpDown spMaxFile;
        private ImmediateNumericUpDown spNextNumber;
        private CheckBox ckFileNumber;
        private CheckBox ckBaseFile;
        private CheckBox ckRemoveAllBlanks;
        private ComboBox cbDummy;
        private CheckBox ckUse4Numbers;
        /// <summary>
        /// Copied from the level in AddToDialog; when set, GetSettings returns without writing and
        /// edits to the storage directory are reverted.
        /// </summary>
        protected bool mo_Locked;
        private CheckBox ckAddTrigger;
        private Label label14;

        /// <summary>
        /// True for an unconditional level; this forces the technology-name position to the close
        /// side and relabels the date check box.
        /// </summary>
        protected bool mo_Unconditional;
        /// <summary>
        /// Designer text of ckDateTime, kept so it can be restored after an unconditional level
        /// replaced it.
        /// </summary>
        protected string mo_DateString;
        /// <summary>
        /// Set while code fills controls so the change handlers ignore programmatic updates;
        /// removeInvalidFilenameChars saves and restores it through a ref.
        /// </summary>
        private bool mo_EventsBlocked;

        public ArchiverLevelFilesCtrl() {
            InitializeComponent();
            mo_DateString = ckDateTime.Text;
            lbExample.Ellipsis = EllipsisFormat.Start;
            lbDirExample.Ellipsis = EllipsisFormat.Start | EllipsisFormat.Path;

            // The placeholder combo is swapped for a technology-only signal tree; its Enabled
            // follows ckTechno through the binding below.
            cbTechno = SignalTreeCombo.ReplaceControl(this.cbDummy, SignalTreeFilter.TechnoOnly, true, null, 53);
            cbTechno.ValueChanged += new CustomCombo.ValueChangedHandler(cbTechno_ValueChanged);
            cbTechno.DataBindings.Add("Enabled", ckTechno, "Checked");

            // The three week settings are editable only while week subdirectories are selected.
            cbFirstDayOfWeek.DataBindings.Add("Enabled", rbSubWeek, "Checked");
            cbStartOfDay.DataBindings.Add("Enabled", rbSubWeek, "Checked");
            cbWeekRule.DataBindings.Add("Enabled", rbSubWeek, "Checked");

            spNextNumber.Minimum = 0;

            // DayNames starts at Sunday, so each item index equals the DayOfWeek value that
            // GetSettings and the week preview cast from SelectedIndex.
            var dayNames = Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames;
            cbFirstDayOfWeek.Items.AddRange(dayNames);
            // Added in the order of CalendarWeekRule (FirstDay, FirstFullWeek, FirstFourDayWeek)
            // because the selected index is cast straight to that enum.
            cbWeekRule.Items.Add(ResourceLookup.GetString("WeekRuleFirstDay"));
            cbWeekRule.Items.Add(ResourceLookup.GetString("WeekRuleFirstFullWeek"));
            cbWeekRule.Items.Add(ResourceLookup.GetString("WeekRuleFirst4Day"));


            //replace password control
            tbPassword = PasswordEdit.ReplaceControl(tbPasswordDummy);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Name-related inputs are wired to ckBase_CheckedChanged to refresh the
        /// file name preview, and directory-related inputs to ckSubIndicator_CheckedChanged to
        /// refresh the subdirectory preview. The technology position radios, the reuse box and the
        /// reset box get no handler here. spMaxFile starts at its minimum of 10, and cbStartOfDay
        /// gets 48 items matching the 30-minute steps used elsewhere.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelFilesCtrl));
            this.gbFileName = new GroupBox();
            ckAddTrigger = new CheckBox();
            this.cbDummy = new ComboBox();
            this.ckRemoveAllBlanks = new CheckBox();
            this.ckBaseFile = new CheckBox();
            this.ckFileNumber = new CheckBox();
            this.spNextNumber = new ImmediateNumericUpDown();
            this.spMaxFile = new ImmediateNumericUpDown();
            this.lbExample = new LabelEllipsis();
            this.label10 = new Label();
            this.label9 = new Label();
            this.ckTechno = new CheckBox();
            this.label3 = new Label();
            this.tbFile = new TextBox();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.rbTechnoOpen = new RadioButton();
            this.rbTechnoClose = new RadioButton();
            this.ckReuseFileNameTechno = new CheckBox();
            this.ckDateTime = new CheckBox();
            this.gbFileLocation = new GroupBox();
            this.btNetworkSettings = new Button();
            this.btCheckPath = new Button();
            this.tbPasswordDummy = new TextBox();
            this.tbUserName = new TextBox();
            this.label8 = new Label();
            this.label7 = new Label();
            this.btBrowse2 = new Button();
            this.tbBackupDir = new TextBox();
            this.label6 = new Label();
            this.lblServer = new Label();
            this.btBrowse = new Button();
            this.lblPath = new Label();
            this.tbDir = new TextBox();
            this.label1 = new Label();
            this.spMaxSubDir = new NumericUpDown();
            this.cbWeekRule = new ComboBox();
            this.cbStartOfDay = new ComboBox();
            this.cbFirstDayOfWeek = new ComboBox();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.rbSubWeek = new RadioButton();
            this.label5 = new Label();
            this.rbSubMonth = new RadioButton();
            this.rbSubDay = new RadioButton();
            this.rbSubHour = new RadioButton();
            this.rbSubNone = new RadioButton();
            this.ckResetFileNumber = new CheckBox();
            this.ckSplitSubdirs = new CheckBox();
            this.gbSubdirs = new GroupBox();
            this.ckUse4Numbers = new CheckBox();
            this.lbDirExample = new LabelEllipsis();
            this.label14 = new Label();
            gbFileName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.spNextNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.spMaxFile)).BeginInit();
            panel1.SuspendLayout();
            this.gbFileLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.spMaxSubDir)).BeginInit();
            this.gbSubdirs.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFileName
            // 
            resources.ApplyResources(this.gbFileName, "gbFileName");
            this.gbFileName.Controls.Add(this.ckAddTrigger);
            this.gbFileName.Controls.Add(this.cbDummy);
            this.gbFileName.Controls.Add(this.ckRemoveAllBlanks);
            this.gbFileName.Controls.Add(this.ckBaseFile);
            this.gbFileName.Controls.Add(this.ckFileNumber);
            this.gbFileName.Controls.Add(this.spNextNumber);
            this.gbFileName.Controls.Add(this.spMaxFile);
            this.gbFileName.Controls.Add(this.lbExample);
            this.gbFileName.Controls.Add(this.label10);
            this.gbFileName.Controls.Add(this.label9);
            this.gbFileName.Controls.Add(this.ckTechno);
            this.gbFileName.Controls.Add(this.label3);
            this.gbFileName.Controls.Add(this.tbFile);
            this.gbFileName.Controls.Add(this.label2);
            this.gbFileName.Controls.Add(this.panel1);
            this.gbFileName.Controls.Add(this.ckReuseFileNameTechno);
            this.gbFileName.Controls.Add(this.ckDateTime);
            this.gbFileName.Name = "gbFileName";
            this.gbFileName.TabStop = false;

            // 
            // ckAddTrigger
            // 
            resources.ApplyResources(this.ckAddTrigger, "ckAddTrigger");
            this.ckAddTrigger.Name = "ckAddTrigger";
            ckAddTrigger.CheckedChanged += ckBase_CheckedChanged;
            // 
            // cbDummy
            // 
            resources.ApplyResources(this.cbDummy, "cbDummy");
            this.cbDummy.FormattingEnabled = true;
            this.cbDummy.Name = "cbDummy";


            // 
            // ckRemoveAllBlanks
            // 
            resources.ApplyResources(this.ckRemoveAllBlanks, "ckRemoveAllBlanks");
            this.ckRemoveAllBlanks.Name = "ckRemoveAllBlanks";
            this.ckRemoveAllBlanks.CheckedChanged += ckBase_CheckedChanged;
            // 
            // ckBaseFile
            // 
            resources.ApplyResources(this.ckBaseFile, "ckBaseFile");
            this.ckBaseFile.Name = "ckBaseFile";
            this.ckBaseFile.CheckedChanged += ckBase_CheckedChanged;
            // 
            // ckFileNumber
            // 
            resources.ApplyResources(this.ckFileNumber, "ckFileNumber");
            this.ckFileNumber.Name = "ckFileNumber";
            this.ckFileNumber.CheckedChanged += ckBase_CheckedChanged;
            // 
            // spNextNumber
            // 
            resources.ApplyResources(this.spNextNumber, "spNextNumber");
            this.spNextNumber.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.spNextNumber.Name = "spNextNumber";
            this.spNextNumber.ValueChanged += spNextNumber_ValueChanged;
            // 
            // spMaxFile
            // 
            resources.ApplyResources(this.spMaxFile, "spMaxFile");
            this.spMaxFile.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spMaxFile.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spMaxFile.Name = "spMaxFile";
            this.spMaxFile.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spMaxFile.ValueChanged += spMaxFile_ValueChanged;
            // 
            // lbExample
            // 
            resources.ApplyResources(this.lbExample, "lbExample");
            this.lbExample.Ellipsis = qualelia.View.Utility.EllipsisFormat.Path;
            this.lbExample.ForeColor = System.Drawing.Color.MediumBlue;
            this.lbExample.Name = "lbExample";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // ckTechno
            // 
            resources.ApplyResources(this.ckTechno, "ckTechno");
            this.ckTechno.Name = "ckTechno";
            this.ckTechno.CheckedChanged += ckTechno_CheckedChanged;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbFile
            // 
            resources.ApplyResources(this.tbFile, "tbFile");
            this.tbFile.Name = "tbFile";
            this.tbFile.TextChanged += ckBase_CheckedChanged;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rbTechnoOpen);
            this.panel1.Controls.Add(this.rbTechnoClose);
            this.panel1.Name = "panel1";
            // 
            // rbTechnoOpen
            // 
            resources.ApplyResources(this.rbTechnoOpen, "rbTechnoOpen");
            this.rbTechnoOpen.Name = "rbTechnoOpen";
            // 
            // rbTechnoClose
            // 
            resources.ApplyResources(this.rbTechnoClose, "rbTechnoClose");
            this.rbTechnoClose.Name = "rbTechnoClose";
            // 
            // ckReuseFileNameTechno
            // 
            resources.ApplyResources(this.ckReuseFileNameTechno, "ckReuseFileNameTechno");
            this.ckReuseFileNameTechno.Name = "ckReuseFileNameTechno";
            // 
            // ckDateTime
            // 
            resources.ApplyResources(this.ckDateTime, "ckDateTime");
            this.ckDateTime.Name = "ckDateTime";
            this.ckDateTime.CheckedChanged += ckBase_CheckedChanged;
            // 
            // gbFileLocation
            // 
            resources.ApplyResources(this.gbFileLocation, "gbFileLocation");
            this.gbFileLocation.Controls.Add(this.btNetworkSettings);
            this.gbFileLocation.Controls.Add(this.btCheckPath);
            this.gbFileLocation.Controls.Add(this.tbPasswordDummy);
            this.gbFileLocation.Controls.Add(this.tbUserName);
            this.gbFileLocation.Controls.Add(this.label8);
            this.gbFileLocation.Controls.Add(this.label7);
            this.gbFileLocation.Controls.Add(this.btBrowse2);
            this.gbFileLocation.Controls.Add(this.tbBackupDir);
            this.gbFileLocation.Controls.Add(this.label6);
            this.gbFileLocation.Controls.Add(this.lblServer);
            this.gbFileLocation.Controls.Add(this.btBrowse);
            this.gbFileLocation.Controls.Add(this.lblPath);
            this.gbFileLocation.Controls.Add(this.tbDir);
            this.gbFileLocation.Controls.Add(this.label1);
            this.gbFileLocation.Name = "gbFileLocation";
            this.gbFileLocation.TabStop = false;
            // 
            // btNetworkSettings
            // 
            resources.ApplyResources(this.btNetworkSettings, "btNetwSharing");
            this.btNetworkSettings.Name = "btNetwSharing";
            this.btNetworkSettings.UseVisualStyleBackColor = true;
            this.btNetworkSettings.Click += new System.EventHandler(this.btNetwSharing_Click);
            // 
            // btCheckPath
            // 
            resources.ApplyResources(this.btCheckPath, "btCheckPath");
            this.btCheckPath.Name = "btCheckPath";
            this.btCheckPath.Click += new System.EventHandler(this.btCheckPath_Click);
            // 
            // tbPasswordDummy
            // 
            resources.ApplyResources(this.tbPasswordDummy, "tbPasswordDummy");
            this.tbPasswordDummy.Name = "tbPasswordDummy";
            this.tbPasswordDummy.UseSystemPasswordChar = true;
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
            // btBrowse2
            // 
            resources.ApplyResources(this.btBrowse2, "btBrowse2");
            this.btBrowse2.Name = "btBrowse2";
            this.btBrowse2.Click += new System.EventHandler(this.btBrowse2_Click);
            // 
            // tbBackupDir
            // 
            resources.ApplyResources(this.tbBackupDir, "tbBackupDir");
            this.tbBackupDir.Name = "tbBackupDir";
            this.tbBackupDir.Validating += new System.ComponentModel.CancelEventHandler(this.tbBackupDir_Validating);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // lblPath
            // 
            resources.ApplyResources(this.lblPath, "lblPath");
            this.lblPath.FlatStyle = FlatStyle.System;
            this.lblPath.ForeColor = System.Drawing.Color.Red;
            this.lblPath.Name = "lblPath";
            // 
            // tbDir
            // 
            resources.ApplyResources(this.tbDir, "tbDir");
            this.tbDir.Name = "tbDir";
            this.tbDir.TextChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            this.tbDir.Validating += new System.ComponentModel.CancelEventHandler(this.tbStorageDir_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // cbWeekRule
            // 
            resources.ApplyResources(this.cbWeekRule, "cbWeekRule");
            this.cbWeekRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekRule.Name = "cbWeekRule";
            this.cbWeekRule.SelectedIndexChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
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
            this.cbStartOfDay.SelectedIndexChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // cbFirstDayOfWeek
            // 
            resources.ApplyResources(this.cbFirstDayOfWeek, "cbFirstDayOfWeek");
            this.cbFirstDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFirstDayOfWeek.Name = "cbFirstDayOfWeek";
            this.cbFirstDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // rbSubWeek
            // 
            resources.ApplyResources(this.rbSubWeek, "rbSubWeek");
            this.rbSubWeek.Name = "rbSubWeek";
            this.rbSubWeek.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // rbSubMonth
            // 
            resources.ApplyResources(this.rbSubMonth, "rbSubMonth");
            this.rbSubMonth.Name = "rbSubMonth";
            this.rbSubMonth.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // rbSubDay
            // 
            resources.ApplyResources(this.rbSubDay, "rbSubDay");
            this.rbSubDay.Name = "rbSubDay";
            this.rbSubDay.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // rbSubHour
            // 
            resources.ApplyResources(this.rbSubHour, "rbSubHour");
            this.rbSubHour.Name = "rbSubHour";
            this.rbSubHour.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // rbSubNone
            // 
            resources.ApplyResources(this.rbSubNone, "rbSubNone");
            this.rbSubNone.Name = "rbSubNone";
            this.rbSubNone.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // ckResetFileNumber
            // 
            resources.ApplyResources(this.ckResetFileNumber, "ckResetFileNumber");
            this.ckResetFileNumber.Name = "ckResetFileNumber";
            this.ckResetFileNumber.UseVisualStyleBackColor = true;
            // 
            // ckSplitSubdirs
            // 
            resources.ApplyResources(this.ckSplitSubdirs, "ckSplitSubdirs");
            this.ckSplitSubdirs.Name = "ckSplitSubdirs";
            this.ckSplitSubdirs.UseVisualStyleBackColor = true;
            this.ckSplitSubdirs.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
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
            this.ckUse4Numbers.CheckedChanged += new System.EventHandler(this.ckSubIndicator_CheckedChanged);
            // 
            // lbDirExample
            // 
            resources.ApplyResources(this.lbDirExample, "lbDirExample");
            lbDirExample.AutoEllipsis = true;
            this.lbDirExample.ForeColor = System.Drawing.Color.MediumBlue;
            this.lbDirExample.Name = "lbDirExample";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ArchiverLevelFilesCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSubdirs);
            this.Controls.Add(this.gbFileName);
            this.Controls.Add(this.gbFileLocation);
            this.Name = "ArchiverLevelFilesCtrl";
            gbFileName.ResumeLayout(false);
            gbFileName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.spNextNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.spMaxFile)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.gbFileLocation.ResumeLayout(false);
            this.gbFileLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.spMaxSubDir)).EndInit();
            this.gbSubdirs.ResumeLayout(false);
            this.gbSubdirs.PerformLayout();
            this.ResumeLayout(false);
        }

        #region Overrides

        /// <summary>
        /// Places the server name label 3 pixels right of the path label before the control is
        /// first shown.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            lblServer.Left = lblPath.Right + 3;
            base.OnLoad(e);
        }

        #endregion

        private Button btNetworkSettings;
        /// <summary>
        /// True when the configuration server is not connected; paths are then browsed,
        /// autocompleted and converted to UNC form on the local machine instead of through the
        /// server.
        /// </summary>
        private bool useConfigServerDisconnected;
        private PdaServerConnection pdaConnection;
        private string serverName;

        #region IArchiverLevelFilesControl

        /// <summary>
        /// Stores the connection and reads its name and disconnected state; if IsDisconnected
        /// throws, the flag stays false and the control behaves as connected.
        /// </summary>
        public PdaServerConnection IPdaClient {
            set {
                pdaConnection = value;
                useConfigServerDisconnected = false;
                try {
                    var server = value.ServerName;
                    serverName = server;
                    useConfigServerDisconnected = value.IsDisconnected();
                } catch (Exception) {
                    serverName = value.ServerName;
                }

                lblServer.Text = serverName;
                // The server label and the path prefix label are shown only while connected.
                lblServer.Visible = !useConfigServerDisconnected;
                lblPath.Visible = !useConfigServerDisconnected;
                if (useConfigServerDisconnected) {
                    // In disconnected mode both directory boxes get shell autocompletion of local
                    // file-system folders.
                    WindowsAPI.SHAutoComplete(tbDir.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
                    WindowsAPI.SHAutoComplete(tbBackupDir.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
                }
            }
        }

        /// <summary>
        /// Expects an IToClientData. An unlocked configuration with the same reference only
        /// refreshes the trigger state and the file name preview; any other configuration reloads
        /// every control.
        /// </summary>
        public void AddToDialog(Object test) {
            IToClientData td = test as IToClientData;
            ArchiverFileConfiguration dataConfig = td.Configuration;
            mo_Unconditional = td.Unconditional;
            mo_Locked = td.Level.Locked;

            if (dataConfig == conf && !mo_Locked) {
                // if same configutaion don't re-init all controls.
                // however do re-evaluate changes.
                SetState(td);
                ckBase_CheckedChanged();
                return;
            }

            // Blocks handlers so that filling controls neither writes tbDir back into conf nor
            // rebuilds previews from half-filled state. spMaxFile's handler calls the preview
            // builder directly and still runs, but the full rebuild at the end supersedes it.
            mo_EventsBlocked = true;
            conf = dataConfig;
            tbFile.Text = conf.BaseFileName;
            tbUserName.Text = conf.DriveUserName;
            tbPassword.Password = conf.DrivePassword;
            spMaxFile.Value = conf.MaxFileNumber;
            // The next number must stay below the file count, so the maximum is set before the
            // value and the value is clamped. For example, MaxFileNumber 100 with CurrentFileIndex
            // 150 shows 99.
            spNextNumber.Maximum = conf.MaxFileNumber - 1;
            tbDir.Text = conf.BaseDirectory;
            tbBackupDir.Text = conf.BackupDirectory;

            spNextNumber.Value = Math.Min(spNextNumber.Maximum, conf.CurrentFileIndex);
            // All radios are cleared first; if SubDirOrg matches none of the cases, none stays
            // checked and GetSettings will read that as ByWeek.
            rbSubNone.Checked = false;
            rbSubHour.Checked = false;
            rbSubDay.Checked = false;
            rbSubMonth.Checked = false;
            rbSubWeek.Checked = false;
            switch (conf.SubDirOrg) {
                case SubdirectoryOrganization.None:
                    rbSubNone.Checked = true;
                    break;
                case SubdirectoryOrganization.ByHour:
                    rbSubHour.Checked = true;
                    break;
                case SubdirectoryOrganization.ByDay:
                    rbSubDay.Checked = true;
                    break;
                case SubdirectoryOrganization.ByMonth:
                    rbSubMonth.Checked = true;
                    break;
                case SubdirectoryOrganization.ByWeek:
                    rbSubWeek.Checked = true;
                    break;
            }
            ckSplitSubdirs.Checked = conf.SplitSubdirs;
            ckResetFileNumber.Checked = conf.ResetFileIndexOnNewDir;
            ckUse4Numbers.Checked = conf.Use4NumberYears;
            spMaxSubDir.Value = conf.MaxSubdirs;

            cbFirstDayOfWeek.SelectedIndex = (int)conf.FirstDayOfWeek;
            // Each item is a 30-minute step, so a start of 07:30 is 450 minutes, index 15; minutes
            // between steps are truncated down.
            cbStartOfDay.SelectedIndex = (int)(conf.StartOfDay.TotalMinutes / 30.0); //30 minute intervals
            cbWeekRule.SelectedIndex = (int)conf.WeekRule;

            ckBaseFile.Checked = conf.AddBase;
            ckFileNumber.Checked = conf.AddIndex;
            ckDateTime.Checked = conf.AddDate;
            // Unconditional levels relabel the date box with the triggered-value text.
            ckDateTime.Text = (mo_Unconditional ? ClientResources.ValueTriggered : mo_DateString);
            ckTechno.Checked = conf.AddTechno;
            // Reuse of the technology name is forced on for unconditional levels.
            ckReuseFileNameTechno.Checked = mo_Unconditional || conf.ReuseTechnoFileName;
            ckRemoveAllBlanks.Checked = conf.TrimAll;
            SetState(td);



            // Runs after SetState has set Enabled, so a stored AddTrigger is dropped when the
            // trigger option is not available for this level.
            ckAddTrigger.Checked = ckAddTrigger.Enabled && conf.AddTrigger;

            ckReuseFileNameTechno.Enabled = !mo_Unconditional && ckTechno.Checked;

            cbTechno.Signals = td.DefaultSignals;
            cbTechno.SelectedSignal = conf.TechnoFileName;

            // Unconditional levels always place the technology name at close and lock both
            // choices. Otherwise the choice follows the configuration and is editable only when
            // the technology name is added.
            if (mo_Unconditional) {
                rbTechnoOpen.Checked = false;
                rbTechnoOpen.Enabled = false;

                rbTechnoClose.Checked = true;
                rbTechnoClose.Enabled = false;

            } else {
                rbTechnoOpen.Checked = conf.TechnoFileNameAtStart;
                rbTechnoOpen.Enabled = conf.AddTechno;
                rbTechnoClose.Checked = !conf.TechnoFileNameAtStart;
                rbTechnoClose.Enabled = conf.AddTechno;
            }

            // Events are re-enabled before the two previews are rebuilt once from the final state.
            mo_EventsBlocked = false;

            ckBase_CheckedChanged();
            btCheckPath_Click();
            // The network share button stays hidden unless the diagnose provider reports that
            // share setting is supported; a missing provider, a non-bool result or an exception
            // all keep it hidden.
            this.btNetworkSettings.Visible = false;

            IArchiverDiagnoseProvider diag = PerformanceObjectDialog.Instance.GetDiagnoseProvider();
            if (diag == null)
                return;
            try {
                bool aOk = (bool)diag.DoCommandEx(ArchiverDiagCommandType.DiagHDDShareSet, null);
                if (aOk) {
                    this.btNetworkSettings.Visible = true;
                }
            } catch (Exception) {

            }
        }

        /// <summary>
        /// Copies control values into conf; returns without writing when the level is locked.
        /// </summary>
        public void GetSettings() {
            if (mo_Locked)
                return;

            conf.BaseDirectory = tbDir.Text;
            conf.BackupDirectory = tbBackupDir.Text;
            conf.BaseFileName = tbFile.Text;
            conf.MaxFileNumber = Convert.ToInt32(spMaxFile.Value);

            int newSubDir = Convert.ToInt32(spMaxSubDir.Value);
            // Lowering the subdirectory count asks for confirmation only when both the stored and
            // the selected organization use subdirectories; the stored SubDirOrg still holds the
            // old value here because it is updated further down. Answering No, the default button,
            // puts the spinner back and keeps the old count.
            if (newSubDir < conf.MaxSubdirs && conf.SubDirOrg != SubdirectoryOrganization.None && !rbSubNone.Checked) {
                if (MessageBox.Show(
                       this,
                       ClientResources.SubDirReductionWillMixData,
                       label5.Text.Replace(":", ""),
                       MessageBoxButtons.YesNo,
                       MessageBoxIcon.Warning,
                       MessageBoxDefaultButton.Button2) == DialogResult.No) {
                    NumericUpDownHelper.SetIntValue(spMaxSubDir, conf.MaxSubdirs);
                } else {
                    conf.MaxSubdirs = newSubDir;
                }
            } else {
                conf.MaxSubdirs = Convert.ToInt32(spMaxSubDir.Value);
            }

            // The index and the resetFileIndex flag are written only when the user changed the
            // next number, so an unchanged spinner leaves the running index alone.
            int newIndex = Convert.ToInt32(spNextNumber.Value);
            if (newIndex != conf.CurrentFileIndex) {
                conf.CurrentFileIndex = newIndex;
                conf.resetFileIndex = true;
            }
            // Falls through to ByWeek when no other radio is checked.
            if (rbSubNone.Checked)
                conf.SubDirOrg = SubdirectoryOrganization.None;
            else if (rbSubHour.Checked)
                conf.SubDirOrg = SubdirectoryOrganization.ByHour;
            else if (rbSubDay.Checked)
                conf.SubDirOrg = SubdirectoryOrganization.ByDay;
            else if (rbSubMonth.Checked)
                conf.SubDirOrg = SubdirectoryOrganization.ByMonth;
            else
                conf.SubDirOrg = SubdirectoryOrganization.ByWeek;

            conf.AddBase = ckBaseFile.Checked;
            conf.AddIndex = ckFileNumber.Checked;
            conf.AddDate = ckDateTime.Checked;
            conf.AddTechno = ckTechno.Checked;
            conf.AddTrigger = ckAddTrigger.Checked;

            // Cyclic naming modes are converted to Continue and the base and number boxes are
            // checked. These boxes are set after AddBase and AddIndex were copied, so they change
            // only what the form shows until the next call.
            if (conf.FileNaming == FileNamingEnum.Cyclic || conf.FileNaming == FileNamingEnum.CyclicWithBase) {
                conf.FileNaming = FileNamingEnum.Continue;
                ckBaseFile.Checked = true;
                ckFileNumber.Checked = true;
            }
            conf.TrimAll = ckRemoveAllBlanks.Checked;
            conf.TechnoFileNameAtStart = rbTechnoOpen.Checked;
            conf.ReuseTechnoFileName = ckReuseFileNameTechno.Checked;
            conf.TechnoFileName = cbTechno.SelectedSignal;
            conf.DriveUserName = tbUserName.Text;
            conf.DrivePassword = tbPassword.Password;
            conf.FirstDayOfWeek = (DayOfWeek)cbFirstDayOfWeek.SelectedIndex;
            // Inverse of the load mapping in AddToDialog: index 3 gives 90 minutes.
            conf.StartOfDay = TimeSpan.FromMinutes(cbStartOfDay.SelectedIndex * 30.0); //30 minute intervals
            conf.WeekRule = (CalendarWeekRule)cbWeekRule.SelectedIndex;
            conf.SplitSubdirs = ckSplitSubdirs.Checked;
            conf.ResetFileIndexOnNewDir = ckResetFileNumber.Checked;
            conf.Use4NumberYears = ckUse4Numbers.Checked;
        }

        /// <summary>
        /// Disables the whole control, child inputs included, for a locked level.
        /// </summary>
        public void ToggleFireability() {
            Enabled = !mo_Locked;
        }

        #endregion

        private void ckSubNone_CheckedChanged(object sender, EventArgs e) {
            spMaxSubDir.Enabled = !rbSubNone.Checked;
        }

        /// <summary>
        /// Asks the user for a folder starting at dir and returns it; cancel or any exception
        /// returns dir unchanged. Disconnected mode uses a local folder browser and converts the
        /// choice to a UNC path. Connected mode browses the server through PathSelectionForm,
        /// restricted to the same root.
        /// </summary>
        private String RequestPath(string dir) {
            var currentForm = PerformanceObjectDialog.Instance;
            string path = dir;
            try {
                if (useConfigServerDisconnected) {
                    FolderBrowserDialogEx fb = new FolderBrowserDialogEx();
                    fb.ShowNewFolderButton = true;
                    fb.SelectedPath = dir;
                    if (fb.ShowDialog(currentForm) == DialogResult.OK) {
                        string aFolderPath = fb.SelectedPath;
                        path = Shares.PathToUnc(aFolderPath, false);
                    }
                    fb.Dispose();
                } else {
                    IPdaServerManager2 pdam = currentForm.ServerManager;
                    PathSelectionForm pSelect = new PathSelectionForm(pdam);
                    pSelect.SameRootRequired = true;
                    pSelect.StructureOnly = false;
                    pSelect.SelectedPath = dir;
                    if (pSelect.ShowDialog(currentForm) == DialogResult.OK) {
                        path = pSelect.SelectedPath;
                    }
                    pSelect.Dispose();
                }

            } catch (Exception) {
            }
            return path;
        }

        /// <summary>
        /// Writes conf before the text box; setting tbDir then fires ckSubIndicator_CheckedChanged,
        /// which refreshes the subdirectory preview.
        /// </summary>
        private void btBrowse_Click(object sender, EventArgs e) {
            conf.BaseDirectory = RequestPath(tbDir.Text);
            tbDir.Text = conf.BaseDirectory;
        }

        private void btBrowse2_Click(object sender, EventArgs e) {
            conf.BackupDirectory = RequestPath(tbBackupDir.Text);
            tbBackupDir.Text = conf.BackupDirectory;
        }

        /// <summary>
        /// Asks the server to test the storage directory with the entered credentials and shows
        /// either the confirmation or the server's message; does nothing without a connection.
        /// </summary>
        private void btCheckPath_Click(object sender, EventArgs e) {
            if (pdaConnection == null)
                return;

            this.Cursor = Cursors.WaitCursor;
            string sMessage;
            bool bOK = pdaConnection.Manager.TestPath(tbDir.Text, tbUserName.Text, tbPassword.Password, true, out sMessage);
            this.Cursor = Cursors.Default;

            if (bOK) {
                MessageBox.Show(this, ResourceLookup.GetString("PathOk"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                MessageBox.Show(this, sMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Only in disconnected mode, this strips invalid directory characters and converts the
        /// text to UNC form when focus leaves. A failure leaves the text as typed, and validation
        /// is never cancelled.
        /// </summary>
        private void tbBackupDir_Validating(object sender, CancelEventArgs e) {
            if (useConfigServerDisconnected) {
                try {
                    string str = tbBackupDir.Text;
                    str = CPathCleaner.RemoveInvalidDirectoryCharacters(str);

                    tbBackupDir.Text = Shares.PathToUnc(str, false);
                } catch (Exception) { }
            }
        }

        /// <summary>
        /// Same normalization for the storage directory, again only in disconnected mode.
        /// </summary>
        private void tbStorageDir_Validating(object sender, CancelEventArgs e) {
            if (useConfigServerDisconnected) {
                try {
                    string str = tbDir.Text;
                    str = CPathCleaner.RemoveInvalidDirectoryCharacters(str);

                    tbDir.Text = Shares.PathToUnc(str, false);
                } catch (Exception) { }
            }
        }


        /// <summary>
        /// Keeps the next number below the file count, so a count of 10 allows 0 to 9. Lowering
        /// Maximum under the current value makes NumericUpDown clamp the value.
        /// </summary>
        private void spMaxFile_ValueChanged(object sender, EventArgs e) {
            try {
                int max = Convert.ToInt32(spMaxFile.Value);
                spNextNumber.Maximum = max - 1;
                ckBase_CheckedChanged();
            } catch (Exception) { }
        }

        private void spNextNumber_ValueChanged(object sender, EventArgs e) {
            ckBase_CheckedChanged();
        }

        /// <summary>
        /// Sets mo_Techno to the name shown in the preview. It uses the combo's value by default
        /// and replaces it with the trimmed technology name from the diagnose provider when one
        /// answers for the selected signal.
        /// </summary>
        private void GetTechnofilename() {
            mo_Techno = cbTechno.Value;
            if (!ckTechno.Checked)
                return;

            IArchiverDiagnoseProvider diag = PerformanceObjectDialog.Instance.GetDiagnoseProvider();
            if (diag == null)
                return;
            try {
                object result = diag.DoCommandEx(ArchiverDiagCommandType.DiagTechno, cbTechno.SelectedSignal);
                if (result != null)
                    mo_Techno = result.ToString().TrimEnd();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Last technology name used in the file name preview.
        /// </summary>
        string mo_Techno = "";
        /// <summary>
        /// Builds the example file name in a fixed order: base, zero-padded number, then
        /// technology, date and trigger, each joined by an underscore. Blanks are optionally
        /// removed, then '.dat' is appended. Base and number are joined without a separator; for
        /// example, base 'run' with number 7 of 1000 and the trigger box gives
        /// 'run007_trigger.dat'.
        /// </summary>
        private void ckBase_CheckedChanged() {
            StringBuilder str = new StringBuilder();
            if (ckBaseFile.Checked)
                str.Append(tbFile.Text);
            if (ckFileNumber.Checked) {
                string numberString = spNextNumber.Text;
                try {
                    int mx = Convert.ToInt32(spMaxFile.Value);
                    // The width is the digit count of the largest index, max - 1. A max of 1000
                    // gives log10(999) = 2.99, so 3 digits and 7 becomes '007'; the minimum max of
                    // 10 gives 1 digit. On failure the spinner text is used unpadded.
                    int length = (int)Math.Log10(mx - 1) + 1;
                    numberString = Convert.ToInt32(spNextNumber.Value).ToString("d" + length.ToString());
                } catch (Exception) { }
                str.Append(numberString);
            }
            if (ckTechno.Checked) {
                GetTechnofilename();
                if (str.Length > 0)
                    str.Append('_');
                str.Append(mo_Techno);
            }
            if (ckDateTime.Checked) {
                // The preview uses the current local time in this pattern.
                string dateStr = DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss");
                if (str.Length > 0)
                    str.Append('_');
                str.Append(dateStr);
            }
            if (ckAddTrigger.Checked) {
                if (str.Length > 0)
                    str.Append('_');
                str.Append("trigger");
            }

            string final = str.ToString();
            if (ckRemoveAllBlanks.Checked)
                final = StringHelper.RemoveAllBlanks(final);
            final = final + ".dat";
            lbExample.Text = final;
        }

        /// <summary>
        /// Event form of the preview refresh; it is ignored while events are blocked, and edits to
        /// tbFile first lose invalid file-name characters.
        /// </summary>
        private void ckBase_CheckedChanged(object sender, EventArgs e) {
            if (mo_EventsBlocked)
                return;

            if (sender == tbFile)
                removeInvalidFilenameChars(tbFile, false, ref mo_EventsBlocked);

            ckBase_CheckedChanged();
        }

        /// <summary>
        /// Replaces the text only if cleaning changed it, holding eventBlocker true meanwhile so
        /// the TextChanged raised by the replacement is ignored, then restores the caller's value.
        /// The caret moves back one place on the assumption that a single typed character was
        /// removed: typing '?' after 'ab' leaves 'ab' with the caret at 2.
        /// </summary>
        public static void removeInvalidFilenameChars(System.Windows.Forms.TextBox tx, bool isDirectory, ref bool eventBlocker) {
            string str = isDirectory ? CPathCleaner.RemoveInvalidDirectoryCharacters(tx.Text) : CPathCleaner.RemoveInvalidFileCharacters(tx.Text);
            if (str != tx.Text) {
                bool me = eventBlocker;
                eventBlocker = true;
                int sel = tx.SelectionStart;
                tx.Text = str;
                tx.SelectionStart = Math.Max(0, sel - 1);
                eventBlocker = me;
            }
        }

        /// <summary>
        /// Technology options are editable only when the name is added and the level is not
        /// unconditional; EventArgs is passed as null, which the refresh does not use.
        /// </summary>
        private void ckTechno_CheckedChanged(object sender, EventArgs e) {
            var allowed = !mo_Unconditional && ckTechno.Checked;
            ckReuseFileNameTechno.Enabled = allowed;
            rbTechnoOpen.Enabled = allowed;
            rbTechnoClose.Enabled = allowed;
            ckBase_CheckedChanged(sender, null);
        }

        private void ckTechnoSetting_Changed(object sender, EventArgs e) {
            ckBase_CheckedChanged(sender, e);
        }

        private void cbTechno_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e) {
            ckBase_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Handles directory and subdirectory changes. A locked level puts the stored base
        /// directory back into tbDir. Otherwise the backup box follows tbDir while it still equals
        /// the stored base directory and the new text does not start with a backslash; this is
        /// compared before conf is updated. The storage directory is then written straight into
        /// conf and the preview rebuilt.
        /// </summary>
        private void ckSubIndicator_CheckedChanged(object sender, EventArgs e) {
            if (mo_EventsBlocked)
                return;

            if (mo_Locked) {
                mo_EventsBlocked = true;
                tbDir.Text = conf.BaseDirectory;
                mo_EventsBlocked = false;
            } else {
                if (tbBackupDir.Text == conf.BaseDirectory && !tbDir.Text.StartsWith("\\")) {
                    mo_EventsBlocked = true;
                    tbBackupDir.Text = tbDir.Text;
                    mo_EventsBlocked = false;
                }
                    
                conf.BaseDirectory = tbDir.Text;
            }
            btCheckPath_Click();
        }

        /// <summary>
        /// Builds the subdirectory preview from year, month, day and hour parts for the selected
        /// organization. '~' is a placeholder separator that becomes a path separator when
        /// subdirectories are split and is removed otherwise. With month folders and two-digit
        /// years that gives base\yy\MM or base\yyMM, and any exception clears the preview.
        /// </summary>
        private void btCheckPath_Click() {
            try {
                string ex = "";
                string pattern = ckUse4Numbers.Checked ? "yyyy" : "yy";
                DateTime now = DateTime.Now;
                if (rbSubMonth.Checked) {
                    ex = now.ToString(pattern + "'~'MM");
                } else if (rbSubDay.Checked) {
                    ex = now.ToString(pattern + "'~'MM'~'dd");
                } else if (rbSubHour.Checked) {
                    ex = now.ToString(pattern + "'~'MM'~'dd'~'HH");
                } else if (rbSubWeek.Checked) {
                    // The week preview takes its rule, first day and start of day from the same
                    // combos that GetSettings saves.
                    WeekCalculator calc = new WeekCalculator((CalendarWeekRule)cbWeekRule.SelectedIndex, (DayOfWeek)cbFirstDayOfWeek.SelectedIndex, TimeSpan.FromMinutes(cbStartOfDay.SelectedIndex * 30.0));
                    int week = calc.GetWeek(now);
                    // The week value is split as value / 100 and value % 100; for two-digit years
                    // 200000 is subtracted first so the first part fits two digits.
                    if (ckUse4Numbers.Checked) {
                        ex = (week / 100).ToString("d4") + "~" + (week % 100).ToString("d2");
                    } else {
                        week -= 200000;
                        ex = (week / 100).ToString("d2") + "~" + (week % 100).ToString("d2");
                    }
                }

                if (ckSplitSubdirs.Checked)
                    ex = ex.Replace("~", "\\");
                else
                    ex = ex.Replace("~", "");

                lbDirExample.Text = Path.Combine(tbDir.Text, ex);
            } catch (Exception) {
                lbDirExample.Text = "";
            }
        }

        /// <summary>
        /// The trigger option is available only when neither the data nor the level start is
        /// unconditional and the start trigger uses the trigger pool; otherwise it is disabled and
        /// cleared.
        /// </summary>
        private void SetState(IToClientData bt) {
            if (!bt.Unconditional && !bt.Level.UnconditionalStart && bt.Level.StartTrigger.UseTriggerPool) {
                ckAddTrigger.Enabled = true;
            } else {
                ckAddTrigger.Enabled = false;
                ckAddTrigger.Checked = false;
            }
        }

        /// <summary>
        /// Reads the shares of the storage directory's host from the server with the entered
        /// credentials, lets the user edit them in FolderShareProps, and sends them back on OK. A
        /// null list means retrieval failed, and the server's error text is appended to the message
        /// when present. The host name returned by the read is reused for the write.
        /// </summary>
        private void btNetwSharing_Click(object sender, EventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            string errors;
            string outhostname = "";
            List<Share> shareslist = pdaConnection.Manager.GetShares(tbDir.Text, out outhostname, tbUserName.Text, tbPassword.Password, out errors, false);
            this.Cursor = Cursors.Default;

            if (shareslist == null) {
                string msg = string.IsNullOrEmpty(errors) ? ResourceLookup.GetString("NetwShareErrorRetrieveList") : string.Format("{0}: {1}", ResourceLookup.GetString("NetwShareErrorRetrieveList"), errors);
                MessageBox.Show(msg,
                    ResourceLookup.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            var dlg = new FolderShareProps();
            dlg.SetShares(shareslist);
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                shareslist = dlg.GetShares();
                if (shareslist != null) {
                    this.Cursor = Cursors.WaitCursor;
                    var bOk = pdaConnection.Manager.SetShares(tbDir.Text, outhostname, tbUserName.Text, tbPassword.Password, out errors, false, shareslist);
                    this.Cursor = Cursors.Default;
                    if (!bOk) {
                        string msg = string.IsNullOrEmpty(errors) ? ResourceLookup.GetString("NetwShareErrorSetShares") : string.Format("{0}: {1}", ResourceLookup.GetString("NetwShareErrorSetShares"), errors);
                        MessageBox.Show(msg,
                            ResourceLookup.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            dlg.Dispose();
        }
    }
}
