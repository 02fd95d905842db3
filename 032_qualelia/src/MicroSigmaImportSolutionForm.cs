/*
 * A modal dialog that collects an address book name, two network locations (a solution file and a
 * library folder, each with path, user name and password) and a text encoding. The public
 * properties read and write the text boxes directly, while the encoding is also kept in a field.
 * The browse buttons share BrowseServerPath, and the test buttons share TestPath. The code page
 * and encoding name boxes resync each other when focus leaves them. OK checks for a clashing
 * address book only when IsEdit is false.
 */
using qualelia;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

public class MicroSigmaImportSolutionForm : Form
{
	public MicroSigmaImportSolutionForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// When true, btOK_Click skips the check for an address book that already exists.
	/// </summary>
	private bool isEdit;
	/// <summary>
	/// The last encoding that was accepted; both Leave handlers fall back to it on bad input, so
	/// TextEncoding must be set before the user can edit those boxes.
	/// </summary>
	private Encoding encoding;

	public bool IsEdit
	{
		get
		{
			return isEdit;
		}
		set
		{
			isEdit = value;
		}
	}

	public string AddressBookName
	{
		get
		{
			return tbAdbName.Text;
		}
		set
		{
			tbAdbName.Text = value;
		}
	}

    public qualelia.Utility.NetworkFile SolutionFile
    {
        // Builds a new NetworkFile from the current box text on each call, so edits to the
        // returned object do not reach the boxes.
        get { return new qualelia.Utility.NetworkFile(tbSolutionPath.Text, tbSolutionUser.Text, tbSolutionPass.Text, false); }
        set
        {
            // A null value clears all three boxes.
            tbSolutionPath.Text = value?.Path ?? "";
            tbSolutionUser.Text = value?.Username ?? "";
            tbSolutionPass.Text = value?.Password ?? "";
        }
    }

    public qualelia.Utility.NetworkFile LibraryFiles
    {
        get { return new qualelia.Utility.NetworkFile(tbLibPath.Text, tbLibUser.Text, tbLibPass.Text, false); }
        set
        {
            tbLibPath.Text = value?.Path ?? "";
            tbLibUser.Text = value?.Username ?? "";
            tbLibPass.Text = value?.Password ?? "";
        }
    }

	public Encoding TextEncoding
	{
		get
		{
			return encoding;
		}
		set
		{
			encoding = value;
			// Needs a non-null value; fills both boxes so code page and name agree with the stored
			// encoding.
			tbCodePage.Text = value.WindowsCodePage.ToString();
			tbEncoding.Text = value.BodyName;
		}
	}

	private void btOpenSolutionFile_Click(object sender, EventArgs e)
	{
		string path = tbSolutionPath.Text;
		BrowseServerPath(ref path, false);
		// Only fills an empty name, so a typed name is kept; for example "\\srv\share\Plant.pist"
		// gives "Plant".
		if ( string.IsNullOrEmpty(AddressBookName) && !string.IsNullOrEmpty(path) )
		{
			AddressBookName = System.IO.Path.GetFileNameWithoutExtension(path);
		}
		tbSolutionPath.Text = path;
	}

	private void btOpenLibFile_Click(object sender, EventArgs e)
	{
		string path = tbLibPath.Text;
		BrowseServerPath(ref path, true);
		tbLibPath.Text = path;
	}

	/// <summary>
	/// Leaves path unchanged when there is no IPdaServerManager2, when the dialog is cancelled or
	/// when anything throws; on OK it is replaced by the UNC form of the selection. File mode
	/// filters to "*.pist".
	/// </summary>
	private static void BrowseServerPath(ref string path, bool selectFolder)
	{
		try
		{
			iomjp mainForm = iomjp.ape;
			IPdaServerManager2 serverManager = mainForm.ioma as IPdaServerManager2;
			if (serverManager == null)
			{
				return;
			}
			ServerPathBrowser dialog = new ServerPathBrowser(serverManager);
			dialog.iomb = false;
			dialog.ioma = !selectFolder;
			if (!selectFolder)
			{
				dialog.iomb = "*.pist";
			}
			dialog.ioma = path;
			if (dialog.ShowDialog(mainForm) == DialogResult.OK)
			{
				path = qualelia.Utility.Shares.PathToUnc(dialog.ioma, false);
			}
			dialog.Dispose();
		}
		catch (Exception)
		{
		}
	}

	private void btOK_Click(object sender, EventArgs e)
	{
		// With an existing book, No keeps the dialog open; Yes goes on and closes it with OK.
		if (!IsEdit && ((iocdw)iomahu.ioma).HasAddressbook(tbAdbName.Text) && DialogResult.No == MessageBox.Show(iomf.ioma("MicroSigmaAdbAlreadyExists", tbAdbName.Text), iomf.ioma("MicroSigmaAddressBookCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
		{
			return;
		}
		// Setting DialogResult closes the modal dialog.
		DialogResult = DialogResult.OK;
	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
	}

	private void btTestSolPath_Click(object sender, EventArgs e)
	{
		TestPath(tbSolutionPath.Text, tbSolutionUser.Text, tbSolutionPass.Text);
	}

	private void btTestLibPath_Click(object sender, EventArgs e)
	{
		TestPath(tbLibPath.Text, tbLibUser.Text, tbLibPass.Text);
	}

	/// <summary>
	/// Tests the folder that holds the path, for example "\\srv\share\lib\a.pist" becomes
	/// "\\srv\share\lib"; the message of any exception is shown, and success shows nothing.
	/// </summary>
	private void TestPath(string path, string user, string password)
	{
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		try
		{
			iomjp.ape.iomhz(System.IO.Path.GetDirectoryName(path), user, password, false);
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	private void LibraryFiles_TextChanged(object sender, EventArgs e)
	{
	}

	private void tbCodePage_Leave(object sender, EventArgs e)
	{
		int codePage = 0;
		// Non-numeric text is left in the box as typed, and the stored encoding stays as it was.
		if (int.TryParse(tbCodePage.Text, out codePage))
		{
			try
			{
				Encoding newEncoding = Encoding.GetEncoding(codePage);
				tbEncoding.Text = newEncoding.BodyName;
				encoding = newEncoding;
			}
			catch (Exception)
			{
				// A number with no known encoding is put back to the stored encoding's code page.
				tbCodePage.Text = encoding.WindowsCodePage.ToString();
			}
		}
	}

	private void tbEncoding_Leave(object sender, EventArgs e)
	{
		try
		{
			// Accepts any name that Encoding.GetEncoding resolves; an unknown name is reverted to
			// the stored encoding's BodyName.
			Encoding newEncoding = Encoding.GetEncoding(tbEncoding.Text);
			tbCodePage.Text = newEncoding.WindowsCodePage.ToString();
			encoding = newEncoding;
		}
		catch (Exception)
		{
			tbEncoding.Text = encoding.BodyName;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private IContainer components = null;

	private Button btOpenSolutionFile = null;

	private Button btCancel = null;

	private Button btOK = null;
	private TextBox tbSolutionPath = null;
	private TextBox tbAdbName = null;

	private Label lbFile = null;
	private Label lbAdbName = null;

	private Label label2 = null;
	private TextBox tbSolutionUser = null;
	private TextBox tbSolutionPass = null;
	private Label label3 = null;
	private GroupBox gbSolution = null;
	private GroupBox gbLibraryFiles = null;
	private TextBox tbLibPath = null;
	private Label label4 = null;
	private Label label5 = null;
	private Button btOpenLibFile = null;
	private TextBox tbLibUser = null;
	private TextBox tbLibPass = null;
	private Label label6 = null;
	private Button btTestSolPath = null;
	private Button btTestLibPath = null;
	private Label label1 = null;
	private TextBox tbEncoding = null;
	private Label label7 = null;
	private TextBox tbCodePage = null;
	/// <summary>
	/// Re-raises the wrapped file's PropertyChanged with the wrapper as sender; Detach removes the
	/// subscription, and the constructor needs a non-null file.
	/// </summary>
	private class NetworkFileWrapper : INotifyPropertyChanged
	{
		public NetworkFile File = null;

		public event PropertyChangedEventHandler PropertyChanged;

		public NetworkFileWrapper(NetworkFile file)
		{
			File = file;
			File.PropertyChanged += OnFilePropertyChanged;
		}

		private void OnFilePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public void Detach()
		{
			File.PropertyChanged -= OnFilePropertyChanged;
		}

		public override string ToString()
		{
			return File?.Path ?? "";
		}
	}
	/// <summary>
	/// Sets btOK as AcceptButton, so Enter runs the same address book check, and sets btCancel as
	/// CancelButton for Esc.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(MicroSigmaImportSolutionForm));
		btOpenSolutionFile = new Button();
		btCancel = new Button();
		btOK = new Button();
		tbSolutionPath = new TextBox();
		tbAdbName = new TextBox();
		lbFile = new Label();
		lbAdbName = new Label();
		label2 = new Label();
		tbSolutionUser = new TextBox();
		tbSolutionPass = new TextBox();
		label3 = new Label();
		gbSolution = new GroupBox();
		btTestSolPath = new Button();
		gbLibraryFiles = new GroupBox();
		btTestLibPath = new Button();
		tbLibPath = new TextBox();
		label4 = new Label();
		label5 = new Label();
		btOpenLibFile = new Button();
		tbLibUser = new TextBox();
		tbLibPass = new TextBox();
		label6 = new Label();
		label1 = new Label();
		tbEncoding = new TextBox();
		label7 = new Label();
		tbCodePage = new TextBox();
		gbSolution.SuspendLayout();
		gbLibraryFiles.SuspendLayout();
		SuspendLayout();
		componentResourceManager.ApplyResources(btOpenSolutionFile, "btOpenSolutionFile");
		btOpenSolutionFile.Name = "btOpenSolutionFile";
		btOpenSolutionFile.UseVisualStyleBackColor = true;
		btOpenSolutionFile.Click += btOpenSolutionFile_Click;
		componentResourceManager.ApplyResources(btCancel, "btCancel");
		btCancel.DialogResult = DialogResult.Cancel;
		btCancel.Name = "btCancel";
		btCancel.UseVisualStyleBackColor = true;
		btCancel.Click += btCancel_Click;
		componentResourceManager.ApplyResources(btOK, "btOK");
		btOK.Name = "btOK";
		btOK.UseVisualStyleBackColor = true;
		btOK.Click += btOK_Click;
		componentResourceManager.ApplyResources(tbSolutionPath, "tbSolutionPath");
		tbSolutionPath.Name = "tbSolutionPath";
		componentResourceManager.ApplyResources(tbAdbName, "tbAdbName");
		tbAdbName.Name = "tbAdbName";
		componentResourceManager.ApplyResources(lbFile, "lbfile");
		lbFile.Name = "lbfile";
		componentResourceManager.ApplyResources(lbAdbName, "lbAdbname");
		lbAdbName.Name = "lbAdbname";
		componentResourceManager.ApplyResources(label2, "label2");
		label2.Name = "label2";
		componentResourceManager.ApplyResources(tbSolutionUser, "tbSolutionUser");
		tbSolutionUser.Name = "tbSolutionUser";
		componentResourceManager.ApplyResources(tbSolutionPass, "tbSolutionPass");
		tbSolutionPass.Name = "tbSolutionPass";
		tbSolutionPass.UseSystemPasswordChar = true;
		componentResourceManager.ApplyResources(label3, "label3");
		label3.Name = "label3";
		componentResourceManager.ApplyResources(gbSolution, "gbSolution");
		gbSolution.Controls.Add(btTestSolPath);
		gbSolution.Controls.Add(tbSolutionPath);
		gbSolution.Controls.Add(label3);
		gbSolution.Controls.Add(label2);
		gbSolution.Controls.Add(btOpenSolutionFile);
		gbSolution.Controls.Add(tbSolutionUser);
		gbSolution.Controls.Add(tbSolutionPass);
		gbSolution.Controls.Add(lbFile);
		gbSolution.Name = "gbSolution";
		gbSolution.TabStop = false;
		componentResourceManager.ApplyResources(btTestSolPath, "btTestSolPath");
		btTestSolPath.Name = "btTestSolPath";
		btTestSolPath.UseVisualStyleBackColor = true;
		btTestSolPath.Click += btTestSolPath_Click;
		componentResourceManager.ApplyResources(gbLibraryFiles, "gbLibraryFiles");
		gbLibraryFiles.Controls.Add(btTestLibPath);
		gbLibraryFiles.Controls.Add(tbLibPath);
		gbLibraryFiles.Controls.Add(label4);
		gbLibraryFiles.Controls.Add(label5);
		gbLibraryFiles.Controls.Add(btOpenLibFile);
		gbLibraryFiles.Controls.Add(tbLibUser);
		gbLibraryFiles.Controls.Add(tbLibPass);
		gbLibraryFiles.Controls.Add(label6);
		gbLibraryFiles.Name = "gbLibraryFiles";
		gbLibraryFiles.TabStop = false;
		componentResourceManager.ApplyResources(btTestLibPath, "btTestLibPath");
		btTestLibPath.Name = "btTestLibPath";
		btTestLibPath.UseVisualStyleBackColor = true;
		btTestLibPath.Click += btTestLibPath_Click;
		componentResourceManager.ApplyResources(tbLibPath, "tbLibPath");
		tbLibPath.Name = "tbLibPath";
		tbLibPath.TextChanged += LibraryFiles_TextChanged;
		componentResourceManager.ApplyResources(label4, "label4");
		label4.Name = "label4";
		componentResourceManager.ApplyResources(label5, "label5");
		label5.Name = "label5";
		componentResourceManager.ApplyResources(btOpenLibFile, "btOpenLibFile");
		btOpenLibFile.Name = "btOpenLibFile";
		btOpenLibFile.UseVisualStyleBackColor = true;
		btOpenLibFile.Click += btOpenLibFile_Click;
		componentResourceManager.ApplyResources(tbLibUser, "tbLibUser");
		tbLibUser.Name = "tbLibUser";
		tbLibUser.TextChanged += LibraryFiles_TextChanged;
		componentResourceManager.ApplyResources(tbLibPass, "tbLibPass");
		tbLibPass.Name = "tbLibPass";
		tbLibPass.UseSystemPasswordChar = true;
		tbLibPass.TextChanged += LibraryFiles_TextChanged;
		componentResourceManager.ApplyResources(label6, "label6");
		label6.Name = "label6";
		componentResourceManager.ApplyResources(label1, "label1");
		label1.Name = "label1";
		componentResourceManager.ApplyResources(tbEncoding, "tbEncoding");
		tbEncoding.Name = "tbEncoding";
		tbEncoding.Leave += tbEncoding_Leave;
		componentResourceManager.ApplyResources(label7, "label7");
		label7.Name = "label7";
		componentResourceManager.ApplyResources(tbCodePage, "tbCodePage");
		tbCodePage.Name = "tbCodePage";
		tbCodePage.Leave += tbCodePage_Leave;
		AcceptButton = btOK;
		componentResourceManager.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btCancel;
		Controls.Add(label7);
		Controls.Add(tbCodePage);
		Controls.Add(label1);
		Controls.Add(tbEncoding);
		Controls.Add(gbLibraryFiles);
		Controls.Add(gbSolution);
		Controls.Add(btCancel);
		Controls.Add(btOK);
		Controls.Add(tbAdbName);
		Controls.Add(lbAdbName);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "MicroSigmaImportSolutionForm";
		ShowInTaskbar = false;
		gbSolution.ResumeLayout(false);
		gbSolution.PerformLayout();
		gbLibraryFiles.ResumeLayout(false);
		gbLibraryFiles.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
