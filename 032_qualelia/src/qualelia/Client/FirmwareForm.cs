#define DEFAULTWRITEMODE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using System.IO;
using System.Text;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Driver;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.View.Forms;
using qualelia.View.Utility;
using Profiler = qualelia.Utility.Profiler;
using Win32 = qualelia.Utility.Win32;


namespace qualelia.Client
{
    public class FirmwareForm : Form
    {
        internal static FirmwareType[] FIRMWARE_TYPES = new FirmwareType[]
          {
            new FirmwareType("0x167F","0xF0B4","0","qualeliaFOB-4i-D"),
            new FirmwareType("0x167F","0xF0B4","1","qualeliaFOB-4i-D (L)"),
            new FirmwareType("0x167F","0xF0B4","2","qualeliaFOB-4i-D"),
            new FirmwareType("0x167F","0xF0B2","0","qualeliaFOB-2io-D"),
            new FirmwareType("0x167F","0xF0B2","1","qualeliaFOB-2io-D (L)"),
            new FirmwareType("0x167F","0xF0B2","2","qualeliaFOB-2io-D"),
            new FirmwareType("0x167F","0xF0B1","0","qualeliaFOB-io-D"),
            new FirmwareType("0x167F","0xF0B1","1","qualeliaFOB-io-D (L)"),
            new FirmwareType("0x167F","0xF0B1","2","qualeliaFOB-io-D"),
            new FirmwareType("0x167F","0xF1B2","0","qualeliaFOB-2i-D"),
            new FirmwareType("0x167F","0xF1B2","1","qualeliaFOB-2i-D (L)"),
            new FirmwareType("0x167F","0xF1B2","2","qualeliaFOB-2i-D"),
            new FirmwareType("0x167F","0xFEC1","1","qualeliaFOB-io-ExpressCard"),
            new FirmwareType("0x167F","0xF5DE","2","qualeliaFOB-SDexp"),
            new FirmwareType("0x167F","0xFDCE","2","qualeliaFOB-TDCexp"),
            new FirmwareType("0x167F","0xF6BE","2","qualeliaFOB-PlusControl"),
            new FirmwareType("0x1999","0xF0B1","1","qualeliaFOB-io-USB"),
            new FirmwareType("0x1999","0xF0B1","2","qualeliaFOB-io-USB"),
            new FirmwareType("0x1999","0xF0B1","3","qualeliaFOB-io-USB"),
          };
        
        internal class FirmwareType
        {
            public string Target;
            public string VendorId;
            public string DeviceId;
            public string FpgaType;

            public FirmwareType(string vendorId, string deviceId, string fpgaType, string target)
            {
                VendorId = vendorId;
                DeviceId = deviceId;
                FpgaType = fpgaType;
                Target = target;
            }
        }

        private class FirmwareFile
        {
            private string fullPath;
            private string target;
            private string rawTarget;
            private string version;
            internal Dictionary<string, string> header;

            public FirmwareFile(string fullPath)
            {
                this.fullPath = fullPath;
                this.target = "?";
                this.version = "?";
                header = new Dictionary<string, string>();
            }

            public string FullPath
            {
                get { return fullPath; }
            }

            public string FileName
            {
                get { return Path.GetFileName(fullPath); }
            }

            public string Target
            {
                get { return target; }
                set { target = value; }
            }

            public string RawTarget
            {
                get { return rawTarget; }
                set { rawTarget = value; }
            }
            public string Version
            {
                get { return version; }
                set { version = value; }
            }

            public string GetHeaderValue(string key)
            {
                string value;
                if (header.TryGetValue(key.ToUpper(), out value))
                    return value;
                else
                    return "";
            }
        }

        private sealed class FillTypeHelper
        {
            public string VendorId;
            public string DeviceId;
            public string FpgaType;

            internal bool IsTypeFittingHelper(FirmwareType type)
            {
                return type.VendorId == VendorId && type.DeviceId == DeviceId && type.FpgaType == FpgaType;
            }
        }

        private delegate void UpdateS(bool error, int serialNr, bool powercycleRequired);
        private delegate void UpdateR(qualeliaMessageType type, string msg, bool clear);

        private string m_sFwBoardId; 
        private bool m_bProductionMode;
        private IOBase m_typeRoot;
        private string m_sTargetId;
        private FirmwareTransfer m_firmwareTransfer;

        private List<FirmwareFile> files = new List<FirmwareFile>();

        public FirmwareForm(IOBase type, string vendorId, string deviceId, string fpgaType)
            : this(type, GetRawTarget(vendorId, deviceId, fpgaType))
        {
        }

        public FirmwareForm(IOBase type, string targetId)
        {
            InitializeComponent();

            m_typeRoot = type;
            m_sTargetId = targetId;

            m_sFwBoardId = type.DriverId;

            tbDir.Text = Profiler.ReadProfileString("Firmware", m_sFwBoardId + "_FwDir", @"c:\firmware");
            tbName.Text = Profiler.ReadProfileString("Firmware", "Name", Environment.UserName);
            tbComment.Text = Profiler.ReadProfileString("Firmware", "Comment", "");
            ckHideIncompatible.Checked = Profiler.ReadProfileBool("Firmware", "HideIncompatible", true);
            ckHideIncompatible.CheckedChanged += new EventHandler(HideIncompatible_CheckedChanged);
            grid.AutoGenerateColumns = false;

            ListFiles(tbDir.Text);

#if DEFAULTWRITEMODE
            m_bProductionMode = false;

            foreach (string sArg in Environment.GetCommandLineArgs())
               if (sArg.ToLower() == "/production")
               {
                  m_bProductionMode = true;
                  break;
               }

            if (!m_bProductionMode)
            {
               // remove panel
               pnlProgress.Location = pnlProduction.Location;
               int nTempPanelHeight = pnlProgress.Height;
               this.Controls.Remove(pnlProduction);
               this.Height -= pnlProduction.Height;
               pnlProduction.Dispose();
               pnlProgress.Height = nTempPanelHeight;

            }
            else
            {
               NumericUpDownHelper.SetIntValue(spSerial, Profiler.ReadProfileInt("Firmware", m_sFwBoardId + "_SerialNr", 1));
            }
#endif
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Profiler.WriteProfileString("Firmware", m_sFwBoardId + "_FwDir", tbDir.Text);
            Profiler.WriteProfileString("Firmware", "Name", tbName.Text);
            Profiler.WriteProfileString("Firmware", "Comment", tbComment.Text);
            Profiler.WriteProfileBool("Firmware", "HideIncompatible", ckHideIncompatible.Checked);
            if (m_bProductionMode)
                Profiler.WriteProfileInt("Firmware", m_sFwBoardId + "_SerialNr", NumericUpDownHelper.GetIntValue(spSerial));

            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Win32.WindowsAPI.SHAutoComplete(tbDir.Handle, Win32.SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
        }

        void BrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialogEx dialog = new FolderBrowserDialogEx())
            {
                dialog.SelectedPath = tbDir.Text;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                tbDir.Text = dialog.SelectedPath;
                ListFiles(tbDir.Text);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (tbDir.Focused)
            {
                if (keyData == Keys.Return)
                {
                    ListFiles(tbDir.Text);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void ListFiles(string dir)
        {
            grid.DataSource = null;
            files = new List<FirmwareFile>();
            try
            {
                string target = ckHideIncompatible.Checked ? m_sTargetId : "";
                
                // icom
                if (m_typeRoot is IOCWRoot || m_typeRoot is IOCZS || m_typeRoot is IOCZC)
                {
                   foreach (string sFile in Directory.GetFiles(dir, "*.qualelia"))
                   {
                      FirmwareFile file = new FirmwareFile(sFile);
                      FillFile(file);
                      if (file.Target != "?")
                      {
                         if (target.Length == 0 || target == file.RawTarget)
                            files.Add(file);
                      }      
                   }                        
                }
                else   // fob
                {
                   string target2 = ckHideIncompatible.Checked ? m_sTargetId : "";
                
                   for (int k = 0; k < 2; k++)
                   {
                      foreach (string sFile in Directory.GetFiles(dir, (k == 0) ? "*.prm" : "*.hex"))
                      {
                         FirmwareFile file = new FirmwareFile(sFile);
                         CPrmFWInfo fwInfo = PrmSvc.GetPrmFWInfo(file.FullPath);
                         if (fwInfo != null && fwInfo.Valid)
                         {
                            file.Target = fwInfo.Target;
                            file.RawTarget = fwInfo.Target;
                            file.Version = fwInfo.FwVersion;
                            if (target2.Length == 0 || target2 == file.RawTarget)
                               files.Add(file);
                         }
                      }
                   }
                }
             
                
                
            }
            catch (System.Exception) { }

            grid.DataSource = files;
            if (files.Count > 0)
                grid.Rows[0].Selected = true;
        }

        private void FillFile(FirmwareFile file)
        {
            FillTypeHelper help = new FillTypeHelper();

            // get header
            try
            {
                using (FileStream stream = File.Open(file.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    TextReader reader = new StreamReader(stream, Encoding.ASCII);
                    string line = reader.ReadLine();
                    string cur_key = "";
                    while (!string.IsNullOrEmpty(line))
                    {
                        if (line.StartsWith("["))
                            cur_key = line.ToUpper().Substring(1, line.Length - 2);
                        else
                        {
                            int index = line.IndexOf('=');
                            if (index > 0)
                            {
                                string key = line.Remove(index).ToUpper();
                                if (cur_key.Length > 0)
                                    key = cur_key + "\\" + key;
                                string value = (index < line.Length - 1) ? line.Substring(index + 1).Trim() : "";
                                file.header.Add(key, value);
                            }
                        }

                        line = reader.ReadLine();
                    }
                }
            }
            catch (Exception) { }

            help.VendorId = file.GetHeaderValue("TARGET\\VENDORID");
            help.DeviceId = file.GetHeaderValue("TARGET\\DEVICEID").Replace('O', '0');
            help.FpgaType = file.GetHeaderValue("TARGET\\FPGATYPE");

            file.RawTarget = GetRawTarget(help.VendorId, help.DeviceId, help.FpgaType);

            FirmwareType found = Array.Find<FirmwareType>(FIRMWARE_TYPES, help.IsTypeFittingHelper);
            if (found != null)
                file.Target = found.Target;
            else if (help.VendorId == "")
                file.Target = "?";
            else
                file.Target = file.RawTarget;

            // Version
            string user = file.GetHeaderValue("INFO\\USERVERSION");
            string gold = file.GetHeaderValue("INFO\\GOLDVERSION");

            if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(gold))
                file.Version = user + "\r\n" + gold + " (GOLD)";
            else if (!string.IsNullOrEmpty(user))
                file.Version = user;
            else if (!string.IsNullOrEmpty(gold))
                file.Version = gold + " (GOLD)";
            else
                file.Version = "?";
        }

        private static string GetRawTarget(string vendorId, string deviceId, string fpgaType)
        {
            return vendorId + "\r\n" + deviceId + " (" + fpgaType + ")";
        }

        private void Grid_CellContentDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            WriteButton_Click(sender, (EventArgs)e);
        }

        void WriteButton_Click(object sender, EventArgs e)
        {
            List<PhysId> files = new List<PhysId>(1);
            files.Add(((ConnectionNode)m_typeRoot).ConnId); ;
            SendFiles(files);
        }

        private void ToAllButton_Click(object sender, EventArgs e)
        {
            List<PhysId> files = new List<PhysId>();
            files.Add(((ConnectionNode)m_typeRoot).ConnId);

            string sDriverId = m_typeRoot.DriverId;

            foreach (ConnectionNode item in ((ConnectionNode)m_typeRoot).Parent.Children)
            {
                IOBase io = item as IOBase;
                if (io != null && io != m_typeRoot && io.DriverId == sDriverId)
                    files.Add(((ConnectionNode)io).ConnId);
            }

            SendFiles(files);
        }

        private void SendFiles(List<PhysId> Connections)
        {
            if (m_firmwareTransfer != null)
                return;

            outputWindow.Clear();

            FirmwareFile file = null;
            if (grid.SelectedRows.Count > 0)
                file = grid.SelectedRows[0].DataBoundItem as FirmwareFile;

            if (file == null)
            {
                System.Windows.Forms.MessageBox.Show(ActRes.GetString("FobDFwSelectFile"));
                return;
            }

            IDiagnoseProvider2 d = (IOManagerClient.Server.GetIoManagerServer(true)) as IDiagnoseProvider2;
            if (d == null)
                return;

            IPdaServerManager2 m = IOManagerClient.Server.Manager as IPdaServerManager2;
            if (m == null)
                return;

            IPdaServerFiles f = m.GetServerSideFileHandler();
            if (f == null)
                return;

            using (PdaFileTransferForm tform = new PdaFileTransferForm(new string[] { file.FullPath },
              "%serverpath%Firmware", f))
            {
                if (tform.ShowDialog(this) != DialogResult.OK)
                {
                   MessageBox.Show("Error uploading firmware file to server"); 
                   return;
                }
            }

            try
            {
                grid.Focus();
                btBrowse.Enabled = false;
                btWrite.Enabled = false;
                if (m_bProductionMode)
                    btWriteAll.Enabled = false;

                m_firmwareTransfer = new FirmwareTransfer(this);
                CFWArgs fwArgs = new CFWArgs(Connections, file.FileName, tbName.Text);
                fwArgs.Comment = tbComment.Text;
                fwArgs.Verify = true;
                fwArgs.Callback = m_firmwareTransfer;
#if DEFAULTWRITEMODE
                if (m_bProductionMode)
                {
                    fwArgs.SerialNr = NumericUpDownHelper.GetIntValue(spSerial);
                    fwArgs.bWriteProductInfo = true;
                }
#endif
                if (!d.DoCommand(DiagCommandType.DWriteFirmware, fwArgs))
                    AfterWrite(true, 0, false);
            }
            catch (Exception e)
            {
                AfterWrite(true, 0, false);
                MessageBox.Show(e.Message);
            }
        }

        private void AfterWrite(bool error, int serialNr, bool powercycleRequired)
        {
            if (InvokeRequired)
                BeginInvoke(new UpdateS(AfterWrite), error, serialNr, powercycleRequired);
            else
            {
                m_firmwareTransfer = null;
                btBrowse.Enabled = true;
                btWrite.Enabled = true;
                if (m_bProductionMode)
                    btWriteAll.Enabled = true;

                if (m_bProductionMode && serialNr > 0)
                    NumericUpDownHelper.SetIntValue(spSerial, serialNr);

                if (error)
                    MessageBox.Show(this, ActRes.GetString("FirmwareWriteError"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (powercycleRequired)
                {
                    MessageBox.Show(this, ActRes.GetString("FirmwareWriteOkButPowerCycleRequired"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Close();
                }
                else
                {
                    MessageBox.Show(this, ActRes.GetString("FirmwareWriteOk"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
            }
        }

        private void Report(qualeliaMessageType type, string msg, bool clear)
        {
            if (InvokeRequired)
                BeginInvoke(new UpdateR(Report), type, msg, clear);
            else
            {
                if (clear == false)
                    outputWindow.AddText(msg);
                else
                    outputWindow.SetText(msg);
            }
        }
       
        private void HideIncompatible_CheckedChanged(object sender, EventArgs e)
        {
            ListFiles(tbDir.Text);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbDir;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btWrite;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTarget;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
        private LORDERELOutputTextBox outputWindow;
        private System.Windows.Forms.Label lbSerial;
        private System.Windows.Forms.Button btWriteAll;
        private System.Windows.Forms.NumericUpDown spSerial;
        private System.Windows.Forms.Panel pnlProduction;
        private System.Windows.Forms.Panel pnlProgress;
        private CheckBox ckHideIncompatible;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tbDir = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btBrowse = new System.Windows.Forms.Button();
            this.grid = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTarget = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btWrite = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.outputWindow = new qualelia.Client.LORDERELOutputTextBox();
            this.lbSerial = new System.Windows.Forms.Label();
            this.btWriteAll = new System.Windows.Forms.Button();
            this.spSerial = new System.Windows.Forms.NumericUpDown();
            this.pnlProduction = new System.Windows.Forms.Panel();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.ckHideIncompatible = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSerial)).BeginInit();
            this.pnlProduction.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbDir
            // 
            resources.ApplyResources(this.tbDir, "tbDir");
            this.tbDir.Name = "tbDir";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colTarget,
            this.colVersion});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.DefaultCellStyle = dataGridViewCellStyle1;
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellContentDoubleClick);
            // 
            // colName
            // 
            this.colName.DataPropertyName = "FileName";
            resources.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colTarget
            // 
            this.colTarget.DataPropertyName = "Target";
            this.colTarget.FillWeight = 50F;
            resources.ApplyResources(this.colTarget, "colTarget");
            this.colTarget.Name = "colTarget";
            this.colTarget.ReadOnly = true;
            // 
            // colVersion
            // 
            this.colVersion.DataPropertyName = "Version";
            this.colVersion.FillWeight = 50F;
            resources.ApplyResources(this.colVersion, "colVersion");
            this.colVersion.Name = "colVersion";
            this.colVersion.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // tbComment
            // 
            resources.ApplyResources(this.tbComment, "tbComment");
            this.tbComment.Name = "tbComment";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btWrite
            // 
            resources.ApplyResources(this.btWrite, "btWrite");
            this.btWrite.Name = "btWrite";
            this.btWrite.UseVisualStyleBackColor = true;
            this.btWrite.Click += new System.EventHandler(this.WriteButton_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // outputWindow
            // 
            resources.ApplyResources(this.outputWindow, "outputWindow");
            this.outputWindow.Name = "outputWindow";
            this.outputWindow.ReadOnly = true;
            this.outputWindow.Text = global::qualelia.Client.IOManagerResources.iombbs;
            // 
            // lbSerial
            // 
            resources.ApplyResources(this.lbSerial, "lbSerial");
            this.lbSerial.Name = "lbSerial";
            // 
            // btWriteAll
            // 
            resources.ApplyResources(this.btWriteAll, "btWriteAll");
            this.btWriteAll.Name = "btWriteAll";
            this.btWriteAll.UseVisualStyleBackColor = true;
            this.btWriteAll.Click += new System.EventHandler(this.ToAllButton_Click);
            // 
            // spSerial
            // 
            resources.ApplyResources(this.spSerial, "spSerial");
            this.spSerial.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.spSerial.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spSerial.Name = "spSerial";
            this.spSerial.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pnlProduction
            // 
            resources.ApplyResources(this.pnlProduction, "pnlProduction");
            this.pnlProduction.Controls.Add(this.spSerial);
            this.pnlProduction.Controls.Add(this.btWriteAll);
            this.pnlProduction.Controls.Add(this.lbSerial);
            this.pnlProduction.Name = "pnlProduction";
            // 
            // pnlProgress
            // 
            resources.ApplyResources(this.pnlProgress, "pnlProgress");
            this.pnlProgress.Controls.Add(this.outputWindow);
            this.pnlProgress.Controls.Add(this.label4);
            this.pnlProgress.Name = "pnlProgress";
            // 
            // ckHideIncompatible
            // 
            resources.ApplyResources(this.ckHideIncompatible, "ckHideIncompatible");
            this.ckHideIncompatible.Name = "ckHideIncompatible";
            this.ckHideIncompatible.UseVisualStyleBackColor = true;
            // 
            // FirmwareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckHideIncompatible);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.btWrite);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbDir);
            this.Controls.Add(this.pnlProduction);
            this.Name = "FobDFirmwareForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSerial)).EndInit();
            this.pnlProduction.ResumeLayout(false);
            this.pnlProduction.PerformLayout();
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private class FirmwareTransfer : MarshalByRefObject, qualelia.IQualeliaCallback2, qualelia.IQualeliaCallback
        {
            private FirmwareForm objForm;
            private int newSerial;
            private bool handleNewSerial;
            private bool powercycle;

            public FirmwareTransfer(FirmwareForm form)
            {
                objForm = form;
            }

            public override object InitializeLifetimeService()
            {
                ILease lease = base.InitializeLifetimeService() as ILease;
                if (lease.CurrentState == LeaseState.Initial)
                {
                    lease.InitialLeaseTime = TimeSpan.FromSeconds(100);
                    lease.RenewOnCallTime = TimeSpan.FromSeconds(60);
                }
                return lease;
            }

            #region IQualeliaCallback Members

            public void Finished()
            {
                objForm.AfterWrite(handleNewSerial, newSerial, powercycle);
            }

            public void Report(qualeliaMessageType type, string msg, bool clear)
            {
                if (type == qualeliaMessageType.Error)
                    handleNewSerial = true;
                objForm.Report(type, msg, clear);
            }

            public void ObjectFound(string name, object value)
            {
                if (name == "NEW_SERIAL")
                {
                    try
                    {
                        newSerial = Convert.ToInt32(value);
                    }
                    catch (Exception)
                    { }
                }
                else if (name == "POWERCYCLE_REQUIRED")
                    powercycle = true;

            }
            #endregion
        }
    }
}
