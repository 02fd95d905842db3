/*
 * A WinForms user control holding the connection settings for a Hana data source, with each text
 * box exposed as a string property. The constructor runs the designer setup first and then swaps
 * the placeholder password box for a PasswordEdit. After that swap, Password reads and writes
 * through that editor rather than a text box. Edits to the user or database box raise
 * ConnInfoChanged, and the button raises TestConnectionClicked. The caller answers by pushing the
 * server's version back through SetServerVersion.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

//--------------------------------------------------------------------------
using qualelia.Client;
using qualelia.Utility;
using qualelia.client.iomanager;
using qualelia.View.Utility;
using qualelia.Manager;
//--------------------------------------------------------------------------

/// <summary>
/// Properties and UI for setting up a Hana data source connection
/// </summary>
public class iomcx 
    : UserControl
    ,iomda
{
    #region Fields
    /// <summary>
    /// Assigned in the constructor from ReplaceControl on tbPassDummy. Password dereferences it, so
    /// the constructor must finish before Password is used.
    /// </summary>
    private PasswordEdit passwordEdit;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox tbDbName;
    private System.Windows.Forms.Label label10;
    /// <summary>
    /// Read-only and skipped by the Tab key. Apart from designer setup, SetServerVersion is the
    /// only code that writes to it.
    /// </summary>
    private System.Windows.Forms.TextBox tbHanaVer;
    private System.Windows.Forms.Button btTestConn;
    /// <summary>
    /// Placeholder set up by the designer with system password masking. It is handed to
    /// PasswordEdit.ReplaceControl right after InitializeComponent creates it.
    /// </summary>
    private System.Windows.Forms.TextBox tbPassDummy;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox tbUser;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox gbDatabaseConnection;
    #endregion

    #region Events
    /// <summary>
    /// Test connection button has been clicked
    /// </summary>
    public event EventHandler TestConnectionClicked;
    #endregion

    #region Constructor

    /// <summary>
    /// Class constructor
    /// </summary>
    public iomcx()
    {
        // Initialize the components
        InitializeComponent();

        // Replace the textbox with the masked password edit box
        passwordEdit = PasswordEdit.ReplaceControl(tbPassDummy);
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Server address (followed by ':' and port number) of the Database server.
    /// </summary>
    [Category("Fabrikam"), Description("Server address (followed by ':' and port number) of the Hana database server.")]
    public string ServerAddress
    {
        get { return tbAddress.Text; }
        set { tbAddress.Text = value; }
    }

    /// <summary>
    /// User name of the authenticating user.
    /// </summary>
    [Category("Fabrikam"), Description("User name of the authenticating user.")]
    public string UserName
    {
        get { return tbUser.Text; }
        set { tbUser.Text = value; }
    }
    
    /// <summary>
    /// Name of the database to connect to
    /// </summary>
    [Category("Fabrikam"), Description("Name of the database to connect to")]
    public string DatabaseName
    {
        get { return tbDbName.Text; }
        set { tbDbName.Text = value; }
    }

    /// <summary>
    /// The password for the connection to SAP Hana database
    /// </summary>
    [Category("Fabrikam"), Description("The password for the connection to SAP Hana")]
    public string Password
    {
        get { return passwordEdit.Password; }
        set { passwordEdit.Password = value; }
    }
    #endregion

    #region Custom Methods
    /// <summary>
    /// Set the server version of the Database server.
    /// </summary>
    /// <param name="serverVersion">The Database Server version</param>
    public void SetServerVersion(string serverVersion)
    {
        // A null or empty version shows the resource text iomxg instead, so the box never stays
        // blank after a call.
        if (string.IsNullOrEmpty(serverVersion))
            TBHelper.Update(tbHanaVer, IOManagerResources.iomxg);
        else
            TBHelper.Update(tbHanaVer, serverVersion);
    }

    /// <summary>
    /// Get the text of the button that initiates the testing of the database server connection.
    /// </summary>
    public string TestConnectionText
    {
        get { return btTestConn.Text; }
    }
    #endregion

    public string ConnectionName
    {
        // Joins the user and database boxes with '@'. For example, user "admin" and database
        // "SALES" give "admin@SALES", and two empty boxes give "@".
        get { return tbUser.Text + "@" + tbDbName.Text; }
    }

    /// <summary>
    /// OnTextChanged event raised if a private variable is changed
    /// </summary>
    public event EventHandler ConnInfoChanged;
	
	/// <summary>
	/// The designer attaches this handler to the TextChanged events of both tbDbName and tbUser. It
	/// drops the sending text box and reports the whole control as the sender.
	/// </summary>
	private void ConnInfo_TextChanged(object sender, EventArgs e)
    {
        // With no subscribers the event is null, so the check avoids a null invocation.
        if (ConnInfoChanged != null)
            ConnInfoChanged(this, EventArgs.Empty);
    }

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // components can be null when the designer added no container-owned components.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomcx));
        this.tbDbName = new System.Windows.Forms.TextBox();
        this.label10 = new System.Windows.Forms.Label();
        this.tbHanaVer = new System.Windows.Forms.TextBox();
        this.btTestConn = new System.Windows.Forms.Button();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.tbUser = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.tbAddress = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.gbDatabaseConnection = new System.Windows.Forms.GroupBox();
        this.gbDatabaseConnection.SuspendLayout();
        this.SuspendLayout();
        // 
        // tbDbName
        // 
        resources.ApplyResources(this.tbDbName, "tbDbName");
        this.tbDbName.Name = "tbDbName";
        this.tbDbName.TextChanged += new System.EventHandler(this.ConnInfo_TextChanged);
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbHanaVer
        // 
        resources.ApplyResources(this.tbHanaVer, "tbHanaVer");
        this.tbHanaVer.Name = "tbHanaVer";
        this.tbHanaVer.ReadOnly = true;
        this.tbHanaVer.TabStop = false;
        // 
        // btTestConn
        // 
        resources.ApplyResources(this.btTestConn, "btTestConn");
        this.btTestConn.Name = "btTestConn";
        this.btTestConn.UseVisualStyleBackColor = true;
        this.btTestConn.Click += new System.EventHandler(this.btTestConn_Click);
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // tbUser
        // 
        resources.ApplyResources(this.tbUser, "tbUser");
        this.tbUser.Name = "tbUser";
        this.tbUser.TextChanged += new System.EventHandler(this.ConnInfo_TextChanged);
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbAddress
        // 
        resources.ApplyResources(this.tbAddress, "tbAddress");
        this.tbAddress.Name = "tbAddress";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // gbDatabaseConnection
        // 
        this.gbDatabaseConnection.Controls.Add(this.label2);
        this.gbDatabaseConnection.Controls.Add(this.tbDbName);
        this.gbDatabaseConnection.Controls.Add(this.tbAddress);
        this.gbDatabaseConnection.Controls.Add(this.label10);
        this.gbDatabaseConnection.Controls.Add(this.label4);
        this.gbDatabaseConnection.Controls.Add(this.tbHanaVer);
        this.gbDatabaseConnection.Controls.Add(this.label6);
        this.gbDatabaseConnection.Controls.Add(this.btTestConn);
        this.gbDatabaseConnection.Controls.Add(this.tbUser);
        this.gbDatabaseConnection.Controls.Add(this.tbPassDummy);
        this.gbDatabaseConnection.Controls.Add(this.label7);
        resources.ApplyResources(this.gbDatabaseConnection, "gbDatabaseConnection");
        this.gbDatabaseConnection.Name = "gbDatabaseConnection";
        this.gbDatabaseConnection.TabStop = false;
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gbDatabaseConnection);
        this.Name = "HanaConnectionCtrl";
        this.gbDatabaseConnection.ResumeLayout(false);
        this.gbDatabaseConnection.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Passes on the click's own EventArgs but reports this control, not the button, as the sender.
    /// </summary>
    private void btTestConn_Click(object sender, EventArgs e)
    {
        if ( TestConnectionClicked != null )
        {
            TestConnectionClicked(this, e);
        }
    }        
}
