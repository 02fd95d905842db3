/*
 * Modal dialog that edits one name in a text box and reports OK or Cancel through DialogResult;
 * callers preset and read the text through NewName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


public class ibabt : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox textBox1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ibabt()
    {
        InitializeComponent();

        // Enter acts as OK and Escape acts as Cancel, so the keyboard closes the dialog the same
        // way the buttons do.
        this.AcceptButton = this.btOK;
        this.CancelButton = this.btCancel;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if ( disposing && components != null ) {
            components.Dispose();
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibabt));
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            // btOK

            resources.ApplyResources(this.btOK, "button1");
            this.btOK.Name = "button1";
            this.btOK.Click += new System.EventHandler(this.button1_Click);

            // btCancel

            resources.ApplyResources(this.btCancel, "button2");
            this.btCancel.Name = "button2";
            this.btCancel.Click += new System.EventHandler(this.button2_Click);

            // label1

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // textBox1

            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";

            // RenameRecorderForm

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Name = "RenameRecorderForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion

    private void button1_Click(object sender, System.EventArgs e)
    {
        // Setting DialogResult on a modal form closes it; the caller then reads NewName.
        this.DialogResult = DialogResult.OK;
    }

    private void button2_Click(object sender, System.EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Reads and writes the text box directly, so a value set before ShowDialog appears as the
    /// initial text.
    /// </summary>
    public string NewName
    {
        get
        {
            return textBox1.Text;
        }
        set
        {
            textBox1.Text = value;
        }
    }
}
