/*
 * A dialog for choosing an OPC UA server endpoint. Search sends the typed discovery URL to a
 * diagnose provider as a SearchServer command and lists each returned endpoint as one grid row,
 * with the endpoint object kept in the row's Tag. SelectedEndpoint reads that Tag back. OK and a
 * cell double-click both pass through one check that rejects endpoints using the Basic128 or None
 * policy, or None message security, before the dialog closes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace jallaNex
{
  public class OpcUAClientDiscoveryForm : Form
  {
    private System.ComponentModel.IContainer components;
    private Label label1;
    private TextBox tbDiscoveryURL;
    private Button btSearch;
    private Button btOK;
    private Button btCancel;
    private DataGridView searchGrid;
    private DataGridViewTextBoxColumn colAppName;
    private DataGridViewTextBoxColumn colMsgSec;
    private DataGridViewTextBoxColumn colSecProt;
    private DataGridViewTextBoxColumn colEpUri;
    private DataGridViewTextBoxColumn colAuthMethods;

    public OpcUAClientDiscoveryForm()
    {
      InitializeComponent();
    }

    public string DiscoveryUrl
    {
      get { return tbDiscoveryURL.Text; }
      set { tbDiscoveryURL.Text = value; }
    }

    // user clicked search
    void btSearch_Click(object sender, EventArgs e)
    {
      qualelia.IDiagnoseProvider3 diagProvider = iomjp.ape.iomhb(true) as qualelia.IDiagnoseProvider3;
      // Without a provider the search ends here, and neither the cursor nor the grid is touched.
      if (diagProvider == null) return;

      iomjp.ape.Cursor = Cursors.WaitCursor;
      this.searchGrid.Cursor = Cursors.WaitCursor;
      // Old rows are cleared first, so a failed or empty search leaves an empty grid.
      this.searchGrid.Rows.Clear();
      try
      {
        // A malformed URL makes the Uri constructor throw, and the catch below shows the error. An
        // empty array adds no rows and gives no warning; only a null result, or one that is not a
        // COpcUAEndpoint[], shows the warning.
        COpcUAEndpoint[] endpoints = diagProvider.DoCommandEx(qualelia.DiagCommandType.SearchServer, new System.Uri(tbDiscoveryURL.Text)) as COpcUAEndpoint[];
        if (endpoints != null)
        {
          foreach (COpcUAEndpoint endpoint in endpoints)
          {
            StringBuilder authMethods = new StringBuilder();
            // The joined text looks like "a, b, c" for three token types; with none, the cell
            // stays empty.
            if (endpoint.UserTokenTypes.Length > 0)
            {
              authMethods.Append(iocaw.ioca(endpoint.UserTokenTypes[0]));
              for (int i = 1; i < endpoint.UserTokenTypes.Length; i++)
              {
                authMethods.Append(", ");
                authMethods.Append(iocaw.ioca(endpoint.UserTokenTypes[i]));
              }
            }
            DataGridViewRow row = new DataGridViewRow();
            // The cell order matches the column order set in InitializeComponent.
            row.CreateCells(this.searchGrid, new object[] {endpoint.ApplicationName, CEnumDescriptionConverter.GetEnumDescription(endpoint.SecurityMode),
              CEnumDescriptionConverter.GetEnumDescription(endpoint.SecurityPolicy), endpoint.EndpointURI.ToString(), authMethods.ToString() });
            row.Tag = endpoint;
            this.searchGrid.Rows.Add(row);
          }
        }
        else
        {
          MessageBox.Show(iomf.ioma("OpcUANoEndpoints"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      iomjp.ape.Cursor = Cursors.Default;
      this.searchGrid.Cursor = Cursors.Default;
    }

    public qualelia.IoConfiguration.COpcUAEndpoint SelectedEndpoint
    {
      // MultiSelect is off, so at most one row can be selected.
      get { return (this.searchGrid.SelectedRows.Count < 1) ? null : (this.searchGrid.SelectedRows[0].Tag as COpcUAEndpoint); }
    }

    void btOK_Click(object sender, EventArgs e)
    {
      // With no selection the check passes, so OK still closes the dialog, and SelectedEndpoint
      // then returns null.
      bool supported = true;
      COpcUAEndpoint endpoint = this.SelectedEndpoint;
      if (endpoint != null)
      {
        if (endpoint.SecurityPolicy == OpcUASecurityPolicy.Basic128 ||
            endpoint.SecurityPolicy == OpcUASecurityPolicy.None)
        {
          supported = false;
        }
        else if (endpoint.SecurityMode == OpcUAMsgSecurity.None)
        {
          supported = false;
        }
      }

      if (!supported)
      {
        MessageBox.Show(this, iomf.ioma("OpcUaEndpointNotSupported"), iomf.ioma("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        // The method returns without setting DialogResult, so the dialog stays open.
        return;
      }
      
      DialogResult = DialogResult.OK;
    }

    void btCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    void searchGrid_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A double-click goes through the same support check as OK.
      btOK_Click(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUAClientDiscoveryForm));
      this.label1 = new Label();
      this.tbDiscoveryURL = new TextBox();
      this.btSearch = new Button();
      this.btOK = new Button();
      this.btCancel = new Button();
      this.searchGrid = new DataGridView();
      this.colAppName = new DataGridViewTextBoxColumn();
      this.colMsgSec = new DataGridViewTextBoxColumn();
      this.colSecProt = new DataGridViewTextBoxColumn();
      this.colEpUri = new DataGridViewTextBoxColumn();
      this.colAuthMethods = new DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.searchGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tbDiscoveryURL
      // 
      resources.ApplyResources(this.tbDiscoveryURL, "tbDiscoveryURL");
      this.tbDiscoveryURL.Name = "tbDiscoveryURL";
      // 
      // btSearch
      // 
      resources.ApplyResources(this.btSearch, "btSearch");
      this.btSearch.Name = "btSearch";
      this.btSearch.UseVisualStyleBackColor = true;
      this.btSearch.Click += new EventHandler(this.btSearch_Click);
      // 
      // btOK
      // 
      resources.ApplyResources(this.btOK, "btOK");
      this.btOK.Name = "btOK";
      this.btOK.UseVisualStyleBackColor = true;
      this.btOK.Click += new EventHandler(this.btOK_Click);
      // 
      // btCancel
      // 
      resources.ApplyResources(this.btCancel, "btCancel");
      this.btCancel.DialogResult = DialogResult.Cancel;
      this.btCancel.Name = "btCancel";
      this.btCancel.UseVisualStyleBackColor = true;
      this.btCancel.Click += new EventHandler(this.btCancel_Click);
      // 
      // searchGrid
      // 
      this.searchGrid.AllowUserToAddRows = false;
      this.searchGrid.AllowUserToDeleteRows = false;
      resources.ApplyResources(this.searchGrid, "searchGrid");
      this.searchGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.searchGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.searchGrid.Columns.AddRange(new DataGridViewColumn[] {
        this.colAppName,
        this.colMsgSec,
        this.colSecProt,
        this.colEpUri,
        this.colAuthMethods});
      this.searchGrid.MultiSelect = false;
      this.searchGrid.Name = "searchGrid";
      this.searchGrid.ReadOnly = true;
      this.searchGrid.RowHeadersVisible = false;
      this.searchGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.searchGrid.CellContentDoubleClick += new DataGridViewCellEventHandler(this.searchGrid_CellContentDoubleClick);
      // 
      // colAppName
      // 
      this.colAppName.FillWeight = 30F;
      resources.ApplyResources(this.colAppName, "colAppName");
      this.colAppName.Name = "colAppName";
      this.colAppName.ReadOnly = true;
      // 
      // colMsgSec
      // 
      this.colMsgSec.FillWeight = 20F;
      resources.ApplyResources(this.colMsgSec, "colMsgSec");
      this.colMsgSec.Name = "colMsgSec";
      this.colMsgSec.ReadOnly = true;
      // 
      // colSecProt
      // 
      this.colSecProt.FillWeight = 20F;
      resources.ApplyResources(this.colSecProt, "colSecProt");
      this.colSecProt.Name = "colSecProt";
      this.colSecProt.ReadOnly = true;
      // 
      // colEpUri
      // 
      this.colEpUri.FillWeight = 60F;
      resources.ApplyResources(this.colEpUri, "colEpUri");
      this.colEpUri.Name = "colEpUri";
      this.colEpUri.ReadOnly = true;
      // 
      // colAuthMethods
      // 
      this.colAuthMethods.FillWeight = 40F;
      resources.ApplyResources(this.colAuthMethods, "colAuthMethods");
      this.colAuthMethods.Name = "colAuthMethods";
      this.colAuthMethods.ReadOnly = true;
      // 
      // OpcUAClientDiscoveryForm
      // 
      this.AcceptButton = this.btOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btCancel;
      this.Controls.Add(this.searchGrid);
      this.Controls.Add(this.btCancel);
      this.Controls.Add(this.btOK);
      this.Controls.Add(this.btSearch);
      this.Controls.Add(this.tbDiscoveryURL);
      this.Controls.Add(this.label1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OpcUAClientDiscoveryForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      ((System.ComponentModel.ISupportInitialize)(this.searchGrid)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
