using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

//--------------------------------------------------------------------------
using qualelia.Client;
using qualelia.client.iomanager;
using qualelia.View.Utility;
using qualelia.Manager;
using qualelia.Implementation;
//--------------------------------------------------------------------------

/// <summary>
/// Properties and UI for setting up a Mysql data source connection
/// </summary>
[DefaultEvent("TestConnectionClicked")]
public class iomdb 
    : UserControl
    ,iomda
    ,iomcy
{
    #region Constants
    /// <summary>
    /// Default TCP port for a MySQL server
    /// </summary>
    private const int DefaultPort = 0x0CEA;
    #endregion

    #region Fields
    private PasswordEdit passwordEdit;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbDatabaseConnection;
    private System.Windows.Forms.TextBox txtPort;
    private System.Windows.Forms.Label lblPort;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btTestConn;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.ComboBox cbDbName;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbPassDummy;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox tbUser;
    #endregion

    #region Events
    /// <summary>
    /// Test connection button has been clicked
    /// </summary>
    public event EventHandler TestConnectionClicked;

    /// <summary>
    /// Databases list needs to be updated
    /// </summary>
    public event EventHandler UpdateCatalogs;

    /// <summary>
    /// OnTextChanged event raised if a private variable is changed
    /// </summary>
    public event EventHandler ConnInfoChanged;
    #endregion

    #region Constructor

    /// <summary>
    /// Class constructor
    /// </summary>
    public iomdb()
    {
        // Initialize the components
        InitializeComponent();

        // Set default TCP port
        txtPort.Text = DefaultPort.ToString();

        // Replace the textbox with the masked password edit box
        passwordEdit = PasswordEdit.ReplaceControl(tbPassDummy);
    }

    #endregion

    #region Public properties

    /// <summary>
    /// address of the MySQL database server without the port number.
    /// </summary>
    [Category("Fabrikam"), Description("MySQL database server address (name or IP address) without port number.")]
    public string ServerAddress
    {
        get { return tbAddress.Text; }
        set { tbAddress.Text = value; }
    }

    /// <summary>
    /// User name to connect to the MySQL database server
    /// </summary>
    [Category("Fabrikam"), Description("MySQL database user name")]
    public string UserName
    {
        get { return tbUser.Text; }
        set { tbUser.Text = value; }
    }
    
    /// <summary>
    /// Name of the MySQL database name
    /// </summary>
    [Category("Fabrikam"), Description("Name of the MySQL database to connect to")]
    public string DatabaseName
    {
        get { return cbDbName.Text; }
        set { cbDbName.Text = value; }
    }

    /// <summary>
    /// TCP port of the MySQL database server
    /// </summary>
    [Category("Fabrikam"), Description("TCP port of the MySQL database server")]
    public int Port
    {
        get 
        {
            int port;
            if (!int.TryParse(txtPort.Text, out port))
            {
                port = DefaultPort;
                txtPort.Text = DefaultPort.ToString();
                iomg.ioma(IOManagerResources.iomaqu, LogLevels.Warning);
            }
            return port;
        }
        set { txtPort.Text = value.ToString(); }
    }

    /// <summary>
    /// Password of the database user
    /// </summary>
    [Category("Fabrikam"), Description("Password of the database user")]
    public string Password
    {
        get { return passwordEdit.Password; }
        set { passwordEdit.Password = value; }
    }
    #endregion

    #region Custom methods
    /// <summary>
    /// Get the text of the button that starts testing the MySQL databse connection
    /// </summary>
    public string TestConnectionText
    {
        get { return btTestConn.Text; }
    }

    /// <summary>
    /// Connection description built from user name and database name
    /// </summary>
    public string ConnectionName
    {
        get { return tbUser.Text + "@" + cbDbName.Text; }
    }

    /// <summary>
    /// Fill the database name combobox with data
    /// </summary>
    /// <param name="databaseNames">The database names</param>
    public void SetDatabaseNames(string[] databaseNames)
    {
        // Old entries are cleared first, so repeated drop-downs never pile up duplicates; names
        // repeated within the passed array are still added twice. Clearing the items does not
        // clear the typed database name in the editable text.
        ClearDatabaseNames();
        cbDbName.Items.AddRange(databaseNames);
    }

    /// <summary>
    /// Clear the database name combobox data
    /// </summary>
    public void ClearDatabaseNames()
    {
        cbDbName.Items.Clear();
    }
    #endregion

    #region Event handling
    /// <summary>
    /// Raise the TestConnectionClicked event
    /// </summary>
    private void btTestConn_Click(object sender, EventArgs e)
    {
        if (TestConnectionClicked != null)
        {
            TestConnectionClicked(this, e);
        }
    }

    /// <summary>
    /// Raise the UpdateCatalogs event
    /// </summary>
    private void cbDbName_DropDown(object sender, EventArgs e)
    {
        if (UpdateCatalogs != null)
        {
            UpdateCatalogs(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Raise the ConnInfoChanged event
    /// </summary>
    private void ConnInfo_TextChanged(object sender, EventArgs e)
    {
        if (ConnInfoChanged != null)
            ConnInfoChanged(this, EventArgs.Empty);
    }
    #endregion

    #region Component Designer generated code
    #region Dispose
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

    #endregion
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomdb));
        this.gbDatabaseConnection = new System.Windows.Forms.GroupBox();
        this.txtPort = new System.Windows.Forms.TextBox();
        this.lblPort = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.btTestConn = new System.Windows.Forms.Button();
        this.tbAddress = new System.Windows.Forms.TextBox();
        this.cbDbName = new System.Windows.Forms.ComboBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.tbUser = new System.Windows.Forms.TextBox();
        this.gbDatabaseConnection.SuspendLayout();
        this.SuspendLayout();
        // 
        // gbDatabaseConnection
        // 
        this.gbDatabaseConnection.Controls.Add(this.txtPort);
        this.gbDatabaseConnection.Controls.Add(this.lblPort);
        this.gbDatabaseConnection.Controls.Add(this.label2);
        this.gbDatabaseConnection.Controls.Add(this.btTestConn);
        this.gbDatabaseConnection.Controls.Add(this.tbAddress);
        this.gbDatabaseConnection.Controls.Add(this.cbDbName);
        this.gbDatabaseConnection.Controls.Add(this.label4);
        this.gbDatabaseConnection.Controls.Add(this.tbPassDummy);
        this.gbDatabaseConnection.Controls.Add(this.label6);
        this.gbDatabaseConnection.Controls.Add(this.label7);
        this.gbDatabaseConnection.Controls.Add(this.tbUser);
        resources.ApplyResources(this.gbDatabaseConnection, "gbDatabaseConnection");
        this.gbDatabaseConnection.Name = "gbDatabaseConnection";
        this.gbDatabaseConnection.TabStop = false;
        // 
        // txtPort
        // 
        resources.ApplyResources(this.txtPort, "txtPort");
        this.txtPort.Name = "txtPort";
        // 
        // lblPort
        // 
        resources.ApplyResources(this.lblPort, "lblPort");
        this.lblPort.Name = "lblPort";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // btTestConn
        // 
        resources.ApplyResources(this.btTestConn, "btTestConn");
        this.btTestConn.Name = "btTestConn";
        this.btTestConn.UseVisualStyleBackColor = true;
        this.btTestConn.Click += new System.EventHandler(this.btTestConn_Click);
        // 
        // tbAddress
        // 
        resources.ApplyResources(this.tbAddress, "tbAddress");
        this.tbAddress.Name = "tbAddress";
        // 
        // cbDbName
        // 
        resources.ApplyResources(this.cbDbName, "cbDbName");
        this.cbDbName.Name = "cbDbName";
        this.cbDbName.DropDown += new System.EventHandler(this.cbDbName_DropDown);
        this.cbDbName.TextChanged += new System.EventHandler(this.ConnInfo_TextChanged);
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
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
        // tbUser
        // 
        resources.ApplyResources(this.tbUser, "tbUser");
        this.tbUser.Name = "tbUser";
        this.tbUser.TextChanged += new System.EventHandler(this.ConnInfo_TextChanged);
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gbDatabaseConnection);
        this.Name = "MysqlConnectionCtrl";
        this.gbDatabaseConnection.ResumeLayout(false);
        this.gbDatabaseConnection.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}
