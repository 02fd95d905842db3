/*
 * Dialog for picking a folder, typed or chosen with a folder browser. When OK is pressed, the
 * folder is created if it is missing and checked for write access through Program. The dialog
 * closes with OK only if both checks pass. A caller can preset UpgradeFolder and
 * AppliedFolderName, then read UpgradeFolder after an OK result. Cancel closes the form through
 * CancelButton without any check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace talriRix
{
    /// <summary>
    /// Lets the user choose the folder that is searched for dongle upgrade files.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Starts empty, so until AppliedFolderName is set the info text names the subfolder as ''.
        /// </summary>
        private string _appliedFolderName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // Title is the product name followed by the version and beta tag, for example
            // "talriRix 1.2.0-beta".
            this.Text = $"{Application.ProductName} {AsmInfo.Version}{AsmInfo.BetaTag}";
            // Must come after InitializeComponent, because that is where labelInfo is created.
            RefreshInfo();
        }

        /// <summary>
        /// Gets or sets the folder searched for qualeliaDongleUpgrade_SERIAL_*.exe files.
        /// </summary>
        public string UpgradeFolder
        {
            // Trimmed, so a path made only of spaces counts as empty in buttonOk_Click.
            get { return tbUpgradeFolder.Text.Trim(); }
            set { tbUpgradeFolder.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the name of the subfolder that applied upgrade files are moved to.
        /// </summary>
        public string AppliedFolderName
        {
            get { return _appliedFolderName; }
            set
            {
                _appliedFolderName = value ?? string.Empty;
                // The label is rebuilt at once so that it shows the new subfolder name.
                RefreshInfo();
            }
        }

        private void RefreshInfo()
        {
            labelInfo.Text = "Folder searched for dongle upgrade files (qualeliaDongleUpgrade_SERIAL_*.exe)." + Environment.NewLine +
                             $"Applied upgrades are moved to its subfolder '{_appliedFolderName}', so the folder must be writable.";
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The browser opens at the folder already entered; if the user cancels, the text box
            // keeps its old value.
            folderBrowserDialog.SelectedPath = UpgradeFolder;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                UpgradeFolder = folderBrowserDialog.SelectedPath;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An empty folder also gets the "cannot be created" message, with '' as the name.
            var folder = UpgradeFolder;
            // the folder is created when missing; applied upgrades are moved below it, so it must be writable
            if (string.IsNullOrEmpty(folder) || !Program.EnsurePathExists(folder))
            {
                MessageBox.Show(this, $"The folder '{folder}' does not exist and cannot be created.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!Program.EnsurePathIsWritable(folder))
            {
                MessageBox.Show(this, $"The folder '{folder}' is not writable.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult closes the modal form; the early returns above leave it open so
            // that the user can correct the path.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The OK button is given no DialogResult here, so buttonOk_Click alone decides whether the
        /// dialog closes with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.tbUpgradeFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // labelInfo
            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Size = new System.Drawing.Size(520, 45);
            // tbUpgradeFolder
            this.tbUpgradeFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbUpgradeFolder.Location = new System.Drawing.Point(12, 60);
            this.tbUpgradeFolder.Size = new System.Drawing.Size(480, 20);
            // buttonBrowse
            this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowse.Location = new System.Drawing.Point(498, 58);
            this.buttonBrowse.Size = new System.Drawing.Size(34, 23);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // buttonOk
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new System.Drawing.Point(376, 96);
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(457, 96);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // MainForm
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(544, 131);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.tbUpgradeFolder);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.TextBox tbUpgradeFolder;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    }
}
