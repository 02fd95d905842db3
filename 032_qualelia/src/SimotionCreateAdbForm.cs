/*
 * Modal form that collects an STI file path and an address-book name. The StiFile and AdbName
 * properties read and write the two text boxes, so a caller can prefill them and read the values
 * back after OK.
 */
using System;
using System.Windows.Forms;

using qualelia;
using System.IO;
using qualelia.IoConfiguration;

public class SimotionCreateAdbForm : Form
{
    public SimotionCreateAdbForm()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The dialog starts at the current path only if that file exists. The name box is filled from
    /// the chosen file only when it is empty, for example "Line1" from "C:\x\Line1.sti".
    /// </summary>
    private void btOpenFile_Click(object sender, EventArgs e)
    {
        using (OpenFileDialog openFileDialog = new OpenFileDialog())
        {
            if (File.Exists(this.tbStiPath.Text))
                openFileDialog.FileName = this.tbStiPath.Text;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = iomf.ioma("StiFileDialogFilter");
            if (openFileDialog.ShowDialog((IWin32Window)iomjp.ape) == DialogResult.OK)
            {
                this.tbStiPath.Text = openFileDialog.FileName;
                if (string.IsNullOrEmpty(this.tbAdbName.Text))
                {
                    try
                    {
                        this.tbAdbName.Text = Path.GetFileNameWithoutExtension(this.tbStiPath.Text);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    public string StiFile
    {
        get
        {
            return this.tbStiPath.Text;
        }
        set
        {
            this.tbStiPath.Text = value;
        }
    }

    public string AdbName
    {
        get
        {
            return this.tbAdbName.Text;
        }
        set
        {
            this.tbAdbName.Text = value;
        }
    }

    /// <summary>
    /// Setting DialogResult closes the modal form. The inputs are not validated, so empty values
    /// can come back.
    /// </summary>
    private void btOK_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimotionCreateAdbForm));
        this.lbAdbname = new System.Windows.Forms.Label();
        this.lbfile = new System.Windows.Forms.Label();
        this.tbAdbName = new System.Windows.Forms.TextBox();
        this.tbStiPath = new System.Windows.Forms.TextBox();
        this.btOK = new System.Windows.Forms.Button();
        this.btCancel = new System.Windows.Forms.Button();
        this.btOpenFile = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // lbAdbname
        // 
        resources.ApplyResources(this.lbAdbname, "lbAdbname");
        this.lbAdbname.Name = "lbAdbname";
        // 
        // lbfile
        // 
        resources.ApplyResources(this.lbfile, "lbfile");
        this.lbfile.Name = "lbfile";
        // 
        // tbAdbName
        // 
        resources.ApplyResources(this.tbAdbName, "tbAdbName");
        this.tbAdbName.Name = "tbAdbName";
        // 
        // tbStiPath
        // 
        resources.ApplyResources(this.tbStiPath, "tbStiPath");
        this.tbStiPath.Name = "tbStiPath";
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.UseVisualStyleBackColor = true;
        this.btOK.Click += new System.EventHandler(this.btOK_Click);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.UseVisualStyleBackColor = true;
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // btOpenFile
        // 
        resources.ApplyResources(this.btOpenFile, "btOpenFile");
        this.btOpenFile.Name = "btOpenFile";
        this.btOpenFile.UseVisualStyleBackColor = true;
        this.btOpenFile.Click += new System.EventHandler(this.btOpenFile_Click);
        // 
        // SimotionCreateAdbForm
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.btOpenFile);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.Controls.Add(this.tbStiPath);
        this.Controls.Add(this.tbAdbName);
        this.Controls.Add(this.lbfile);
        this.Controls.Add(this.lbAdbname);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SimotionCreateAdbForm";
        this.ShowInTaskbar = false;
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lbAdbname;
    private System.Windows.Forms.Label lbfile;
    private System.Windows.Forms.TextBox tbAdbName;
    private System.Windows.Forms.TextBox tbStiPath;
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btOpenFile;
}
