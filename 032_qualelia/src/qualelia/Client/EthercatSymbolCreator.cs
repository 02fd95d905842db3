/*
 * Lets the user edit the source path, user name and password held in a CEthercatSymbolSettings
 * object, then checks access before closing. The constructor copies the settings into the controls
 * and puts a PasswordEdit in the password cell of the table. It also lines Browse up with Cancel.
 * Browse fills the path from a file dialog. OK writes the three fields back into the same settings
 * object and then runs EthercatSymbolCreatorHelper.VerifyAccess, whose result decides whether the
 * dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client {
    public class EthercatSymbolCreator : Form {
        /// <summary>
        /// The caller's settings object, not a copy; btOk_Click writes into it before verification,
        /// so entered values stay in it even if the dialog is then cancelled.
        /// </summary>
        private CEthercatSymbolSettings ethercatSymbolSettings;
        private PasswordEdit passwordEdit;
        private IContainer components;
        #region Construction

        public EthercatSymbolCreator(CEthercatSymbolSettings settings) {
            InitializeComponent();
            ethercatSymbolSettings  = settings;
            tbFileName.Text         = settings.SourcePath;
            tbUserName.Text         = settings.Username;
            // The password editor is created from tbPassDummy and placed in column 1, row 2, the
            // cell the designer gives tbPassDummy. Set Password only after it exists.
            passwordEdit            = PasswordEdit.ReplaceControl(tbPassDummy);
            tableLayoutPanel1.Controls.Add(passwordEdit, 1, 2);
            passwordEdit.Password   = settings.Password;
            // Cancel and Browse sit in different panels (panel2 and panel1), so their positions
            // are compared through screen coordinates.
            Point p                 = btCancel.Parent.PointToScreen(new Point(btCancel.Right, btCancel.Top));
            Point p2                = btBrowse.Parent.PointToScreen(new Point(btBrowse.Right, btBrowse.Top));
            // Browse keeps its own vertical position (p2.Y) but moves so its right edge matches
            // Cancel's right edge.
            btBrowse.Location       = btBrowse.Parent.PointToClient(new Point(p.X - btBrowse.Width, p2.Y));
            // The file name box stretches up to 6 pixels left of Browse; for example, with
            // tbFileName.Left 10 and btBrowse.Left 300 its width becomes 284.
            tbFileName.Width        = btBrowse.Left - 6 - tbFileName.Left;
        }

        #endregion

        #region Event Handlers

        void btBrowse_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = IOManagerResources.XmlFileFilter;
            ofd.Multiselect = false;
            if (ofd.ShowDialog(this) == DialogResult.OK) {
                // The chosen path goes through Shares.PathToUnc, with a flag that is true when the
                // client is not running in a service.
                tbFileName.Text = Shares.PathToUnc(ofd.FileName, !IOManager.ClientControl.IsRunningInService());
            }
            ofd.Dispose();
        }

        /// <summary>
        /// The outcome depends on VerifyAccess. Null shows a resource error message and still
        /// closes with OK. A non-empty string is shown and the dialog stays open. An empty string
        /// closes with OK.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e) {
            ethercatSymbolSettings.SourcePath = tbFileName.Text;
            ethercatSymbolSettings.Username   = tbUserName.Text;
            ethercatSymbolSettings.Password   = passwordEdit.Password;

            // The wait cursor stays for the whole VerifyAccess call and any message box it leads
            // to.
            using (new WaitCursor()) {
                string error = EthercatSymbolCreatorHelper.VerifyAccess(ethercatSymbolSettings);
                if (error == null) {
                    MessageBox.Show(this, IOManagerResources.qualeliaCaptureCAMServerNotConnected, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.OK;
                } else if (error != "") {
                    MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                } else {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void btCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthercatSymbolCreator));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tbPassDummy, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbUserName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.tbFileName);
            this.panel1.Controls.Add(this.btBrowse);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbFileName
            // 
            resources.ApplyResources(this.tbFileName, "tbFileName");
            this.tbFileName.Name = "tbFileName";
            // 
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 3);
            this.panel2.Controls.Add(this.btCancel);
            this.panel2.Controls.Add(this.btOk);
            this.panel2.Name = "panel2";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // EthercatSymbolCreator
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "EthercatSymbolCreator";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbPassDummy;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.TextBox tbFileName;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOk;

        #endregion
    }
}
