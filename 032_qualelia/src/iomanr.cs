/*
 * Edits and monitors an embedded OPC UA server's settings in a three-tab WinForms control:
 * configuration (enable flag, logon policies, message security per policy, endpoints, certificate,
 * minimum publishing rate), tags (a tree of server nodes with a property grid and a signal
 * picker), and diagnostics (status, sessions and subscriptions). The host calls iomax to load the
 * controls from the server configuration and iomay to write them back, so iomax must run first; it
 * also installs static editor hooks that iomay removes. While a tab is shown, ionl registers
 * diagnostic requests with a provider, and iomac accepts only results whose id matches the last
 * request. The nested classes adapt endpoints and diagnostic records into rows that the DevExpress
 * grids bind by property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using System.IO;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid;
using Opc.Ua;
using Opc.Ua.Export;
using DevExpress.XtraGrid;

public class iomanr : UserControl, iomid, iomih
{
    /// <summary>
    /// Set only while iomax fills the controls, so the auto-publish and browse-name handlers do not
    /// rebuild the tree or overwrite the configuration during that load.
    /// </summary>
    private bool loading;
    /// <summary>
    /// Takes the place of the designer combo box cbDummy; it is bound to serverConfig at the end of
    /// iomax and unbound in iomay.
    /// </summary>
    private CertificateComboBox certificateSelector;
    /// <summary>
    /// Editable row model for one endpoint in the endpoints grid; the grid binds its IPAddress,
    /// PortNr and EndpointURI properties to the Hostname, Port and URI columns.
    /// </summary>
    private class OpcUAServerEndpoint
    {
        private int portNr;
        private string ipAddress;

        /// <summary>
        /// A new blank row starts with port 48080 and an empty host.
        /// </summary>
        public OpcUAServerEndpoint()
        {
            portNr = 48080;
            ipAddress = "";
        }

        /// <summary>
        /// Copy constructor used by the copy-endpoint button, so the duplicate row can be edited
        /// without changing the source row.
        /// </summary>
        public OpcUAServerEndpoint(OpcUAServerEndpoint clone)
        {
            portNr = clone.portNr;
            ipAddress = clone.ipAddress;
        }

        public OpcUAServerEndpoint(string ep)
        {
            Uri epUri;
            if (Uri.TryCreate(ep, UriKind.Absolute, out epUri))
            {
                portNr = epUri.Port;
                ipAddress = epUri.Host;
            }
            else
            {
                // Any string that does not parse as an absolute URI falls back to port 48080 and
                // the local machine's host name, or to an empty host if the name lookup throws.
                portNr = 48080;
                try
                {
                    ipAddress = System.Net.Dns.GetHostName();
                }
                catch (Exception)
                {
                    ipAddress = "";
                }
            }
        }

        public Int32 PortNr
        {
            get
            {
                return portNr;
            }
            set
            {
                portNr = value;
            }
        }

        public String IPAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }

        public String EndpointURI
        {
            get
            {
                return String.Format("opc.tcp://{0}:{1}", ipAddress, portNr);
            }
            set
            {

            }
        }
    }
    /// <summary>
    /// Supplies the Hostname column's editor: a button edit whose ellipsis opens a host picker
    /// dialog built from the owner's network configuration.
    /// </summary>
    private class HostnameEditorHandler
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEdit;
        /// <summary>
        /// The endpoints grid view; it must be assigned before the first button click, because the
        /// handler reads the focused row from it.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView View;
        private iomanr owner;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Editor
        {
            get
            {
                return this.buttonEdit;
            }
        }
        /// <summary>
        /// Replaces every default button with a single ellipsis button, so the click handler never
        /// needs to check which button was pressed.
        /// </summary>
        public HostnameEditorHandler(iomanr owner)
        {
            this.owner = owner;
            this.buttonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.buttonEdit.Name = "HostnameEditor";
            this.buttonEdit.Buttons.Clear();
            this.buttonEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            this.buttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnButtonClick);
        }
        /// <summary>
        /// Walks up the parent chain to the top-level control and uses it as owner for both the
        /// error box and the dialog, so they show modal over the whole window.
        /// </summary>
        protected virtual void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit edit = sender as DevExpress.XtraEditors.ButtonEdit;
            Control topControl = edit.Parent;
            while (topControl.Parent != null)
                topControl = topControl.Parent;
            // owner.ioma is the network configuration fetched in iomax; it stays null when no
            // provider answered, and in that case the dialog cannot be built.
            if (owner.ioma == null)
            {
                MessageBox.Show(topControl, global::iomf.ioma("GetNetwConfigError"), global::iomf.ioma("OpcUaServer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The using block disposes the dialog on every path, including the early return when
            // no endpoint row is focused.
            using (iomanu dlg = new iomanu(owner.ioma))
            {
                iomanr.OpcUAServerEndpoint ep = this.View.GetRow(this.View.FocusedRowHandle) as iomanr.OpcUAServerEndpoint;
                if (ep == null)
                    return;
                // Whatever the user has typed so far is copied into the row before the dialog
                // opens, so that text is kept even if the dialog is cancelled.
                ep.IPAddress = edit.Text;
                dlg.ioma = ep.IPAddress;
                if (DialogResult.OK == dlg.ShowDialog(topControl))
                {
                    // On OK the chosen host is written to both the open editor and the bound row;
                    // CloseEditor then ends editing so the grid shows the new value.
                    edit.EditValue = dlg.ioma;
                    edit.SelectAll();
                    ep.IPAddress = dlg.ioma;
                    this.View.CloseEditor();
                }
            }
        }
    }

    /// <summary>
    /// A BindingList, so the grid picks up adds and removes on its own; iomay turns each row into a
    /// URI string for serverConfig.
    /// </summary>
    private System.ComponentModel.BindingList<OpcUAServerEndpoint> endpoints;
    private iomanr.HostnameEditorHandler hostnameEditor;
    /// <summary>
    /// Filled in iomax from the diagnose provider; stays null when no provider exists or the
    /// command throws, which the hostname dialog and the add-endpoint button both check.
    /// </summary>
    private qualelia.IoConfiguration.NetworkConfiguration networkConfig;
    private OpcUaDataTypeEditor dataTypeEditorClient;
    private OpcUaTagEditor tagEditorClient;
    private qualelia.View.Utility.PasswordEditWithConfirmation passwordEdit;
    /// <summary>
    /// The server configuration being edited, taken from the source passed to iomax; every handler
    /// that reads it assumes iomax has already run.
    /// </summary>
    private iocaoe serverConfig;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imageList;
    private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbUpdateTime;
    private System.Windows.Forms.Button btOpenLogFile;
    protected DevExpress.XtraGrid.GridControl gridCtrlSubscriptions;
    protected DevExpress.XtraGrid.Views.Grid.GridView gridViewSubscriptions;
    protected DevExpress.XtraGrid.Columns.GridColumn colSubscrId;
    protected DevExpress.XtraGrid.Columns.GridColumn colSubscrMonItemCount;
    protected DevExpress.XtraGrid.Columns.GridColumn colSubscrPublInterval;
    protected DevExpress.XtraGrid.Columns.GridColumn colSubscrNextSeqNr;
    private System.Windows.Forms.Label label1;
    protected DevExpress.XtraGrid.GridControl gridCtrlSessions;
    protected DevExpress.XtraGrid.Views.Grid.GridView gridViewSessions;
    protected DevExpress.XtraGrid.Columns.GridColumn colSessionName;
    protected DevExpress.XtraGrid.Columns.GridColumn colSessionID;
    protected DevExpress.XtraGrid.Columns.GridColumn colSessionLastMsgTime;
    private DevExpress.XtraGrid.Columns.GridColumn colSessionLogPol;
    protected DevExpress.XtraGrid.Columns.GridColumn colSessionSecPol;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox tbStatus;
    /// <summary>
    /// Plain Lists rather than BindingLists, so after a change UpdateServerDiag must call
    /// LayoutChanged on the matching view to make the grid reread them.
    /// </summary>
    private List<OpcUaServerClientDiag> sessionDiags;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private List<OpcUaServerSubscriptionDiag> subscriptionDiags;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
    private Crownwood.DotNetMagic.Controls.TabPage tabTags;
    private System.Windows.Forms.SplitContainer scMain;
    private System.Windows.Forms.Panel panelTags;
    private OpcUaServerTreeControl treeOpcUA;
    private System.Windows.Forms.ToolStrip tsTags;
    private System.Windows.Forms.ToolStripButton tsbNew;
    private System.Windows.Forms.ToolStripButton tsbImportNodeSet;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton tsbDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tsbCopy;
    private System.Windows.Forms.ToolStripButton tsbPaste;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton tsbClearSignals;
    private System.Windows.Forms.ToolStripButton tsbMapServerMod;
    private DevExpress.XtraVerticalGrid.PropertyGridControl propGridCtrl;
    private System.Windows.Forms.Panel pnlCurVal;
    private System.Windows.Forms.TextBox tbCurVal;
    private System.Windows.Forms.Label label4;
    private iomr collapsibleSplitter1;
    private cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx treePDASignals;
    private System.Windows.Forms.GroupBox gbTagSettings;
    private System.Windows.Forms.ComboBox cbDescriptionMode;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox ckAutoPublish;
    private System.Windows.Forms.PictureBox pbLicense;
    private System.Windows.Forms.Label lbLicense;
    private System.Windows.Forms.ToolStrip miniToolStrip;
    private Crownwood.DotNetMagic.Controls.TabPage tabConfiguration;
    private System.Windows.Forms.CheckBox ckStartAcqOnError;
    private System.Windows.Forms.GroupBox gbLogonPolicies;
    private System.Windows.Forms.ComboBox cbDummy;
    private System.Windows.Forms.CheckBox ckLogonCertificate;
    private System.Windows.Forms.TextBox tbPassDummy;
    private System.Windows.Forms.TextBox tbUsername;
    private System.Windows.Forms.Label lbPassword;
    private System.Windows.Forms.CheckBox ckLogonUserPass;
    private System.Windows.Forms.CheckBox ckLogonAnonymous;
    private System.Windows.Forms.GroupBox gbEndpoints;
    private System.Windows.Forms.Button btCopyEndpoint;
    protected DevExpress.XtraGrid.GridControl gridCtrlEndpoints;
    protected DevExpress.XtraGrid.Views.Grid.GridView gridViewEndpoints;
    private DevExpress.XtraGrid.Columns.GridColumn colHostname;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn colPort;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn colURI;
    private System.Windows.Forms.Button btRemoveEndpoint;
    private System.Windows.Forms.Button btAddEndpoint;
    private System.Windows.Forms.GroupBox gbSecurity;
    private System.Windows.Forms.ComboBox cbAes256Sha256RsaPss;
    private System.Windows.Forms.ComboBox cbAes128Sha256RsaOaep;
    private System.Windows.Forms.CheckBox ckSecAes256Sha256RsaPss;
    private System.Windows.Forms.CheckBox ckSecAes128Sha256RsaOaep;
    private System.Windows.Forms.CheckBox ckSecBasic256Sha256;
    private System.Windows.Forms.ComboBox cbBasic256Sha256MsgSec;
    private System.Windows.Forms.ComboBox cbBasic256MsgSec;
    private System.Windows.Forms.ComboBox cbBasic128MsgSec;
    private System.Windows.Forms.CheckBox ckSecBasic256;
    private System.Windows.Forms.CheckBox ckSecBasic128;
    private System.Windows.Forms.CheckBox ckSecNone;
    private System.Windows.Forms.CheckBox ckEnable;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private System.Windows.Forms.Label lbCertificate;
    private System.Windows.Forms.CheckBox ckBrowseNamesForNodeId;
    private System.Windows.Forms.GroupBox gbParameters;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown numMinPublRate;
    private System.Windows.Forms.CheckBox ckUseMinPublRate;
    /// <summary>
    /// Id returned by the last SetRequests call; iomac ignores any result batch with a different
    /// id.
    /// </summary>
    private Int32 requestId = 0;

    /// <summary>
    /// Builds the designer layout, then swaps in the custom password and certificate controls,
    /// replaces the Hostname column editor and fills the combo boxes whose item order iomax and
    /// iomay rely on.
    /// </summary>
    public iomanr()
    {
        this.InitializeComponent();
        this.tabControl1.SelectedIndex = 0;
        this.loading = false;
        this.dataTypeEditorClient = new OpcUaDataTypeEditor();
        this.tagEditorClient = new OpcUaTagEditor();
        this.treePDASignals.Filter = SignalTreeFilter.AnyAnalog;
        // The dummy text box and combo box from the designer are replaced by specialised controls;
        // later code must use passwordEdit and certificateSelector, not the dummies.
        this.passwordEdit = qualelia.View.Utility.PasswordEditWithConfirmation.ReplaceControl(tbPassDummy);
        this.tsbNew.ToolTipText = qualelia.Client.IOManagerResources.iomamj;
        this.tsbImportNodeSet.ToolTipText = qualelia.Client.IOManagerResources.iomalz;
        this.tsbDelete.ToolTipText = qualelia.Client.IOManagerResources.iomamn;
        this.tsbCopy.ToolTipText = qualelia.Client.IOManagerResources.iomhu;
        this.tsbPaste.ToolTipText = qualelia.Client.IOManagerResources.iomanx;
        this.tsbClearSignals.ToolTipText = qualelia.Client.IOManagerResources.iomamc;
        this.tsbMapServerMod.ToolTipText = qualelia.Client.IOManagerResources.iomagh;
        // These buttons depend on the tree selection; they stay disabled until UpdateToolbarState
        // runs after a select or deselect.
        this.tsbDelete.Enabled = false;
        this.tsbCopy.Enabled = false;
        this.tsbPaste.Enabled = false;
        this.tsbClearSignals.Enabled = false;
        this.tsbMapServerMod.Enabled = false;
        // The handler's editor replaces repositoryItemTextEdit1, which the designer assigned to
        // colHostname, so the Hostname cell gets the ellipsis button.
        this.hostnameEditor = new iomanr.HostnameEditorHandler(this);
        this.hostnameEditor.View = this.gridViewEndpoints;
        RepositoryItem editor = this.hostnameEditor.Editor;
        editor.Name = "HostnameEditor";
        editor.AllowFocused = false;
        editor.AutoHeight = false;
        editor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.gridCtrlEndpoints.RepositoryItems.Add(editor);
        this.colHostname.ColumnEdit = editor;
        // The shared signal tree images go first and the resource strip is appended after them, so
        // image indexes used elsewhere count from the start of the shared list.
        foreach (System.Drawing.Image image in SignalTreeImageList.List.Images)
            this.imageList.Images.Add(image);
        this.imageList.Images.AddStrip(qualelia.Client.IOManagerResources.iomayg);
        // Item order must match the switch in iomax and the index checks in iomay: 0 is Comment1,
        // 1 is Comment2, 2 is Comment1And2.
        this.cbDescriptionMode.Items.Clear();
        this.cbDescriptionMode.Items.Add(global :: iomf.ioma("Comment1"));
        this.cbDescriptionMode.Items.Add(global :: iomf.ioma("Comment2"));
        this.cbDescriptionMode.Items.Add(global :: iomf.ioma("Comment1And2"));

        // Every message security combo box gets the same three items, and in every one index 0
        // maps to Sign, 1 to SignAndEncrypt and 2 to SignPlusSignAndEncrypt in both directions.
        this.cbBasic128MsgSec.Items.Clear();
        this.cbBasic128MsgSec.Items.Add("Sign");
        this.cbBasic128MsgSec.Items.Add("Sign & Encrypt");
        this.cbBasic128MsgSec.Items.Add("Sign + Sign & Encrypt");

        this.cbBasic256MsgSec.Items.Clear();
        this.cbBasic256MsgSec.Items.Add("Sign");
        this.cbBasic256MsgSec.Items.Add("Sign & Encrypt");
        this.cbBasic256MsgSec.Items.Add("Sign + Sign & Encrypt");

        this.cbAes128Sha256RsaOaep.Items.Clear();
        this.cbAes128Sha256RsaOaep.Items.Add("Sign");
        this.cbAes128Sha256RsaOaep.Items.Add("Sign & Encrypt");
        this.cbAes128Sha256RsaOaep.Items.Add("Sign + Sign & Encrypt");

        this.cbAes256Sha256RsaPss.Items.Clear();
        this.cbAes256Sha256RsaPss.Items.Add("Sign");
        this.cbAes256Sha256RsaPss.Items.Add("Sign & Encrypt");
        this.cbAes256Sha256RsaPss.Items.Add("Sign + Sign & Encrypt");

        this.cbBasic256Sha256MsgSec.Items.Clear();
        this.cbBasic256Sha256MsgSec.Items.Add("Sign");
        this.cbBasic256Sha256MsgSec.Items.Add("Sign & Encrypt");
        this.cbBasic256Sha256MsgSec.Items.Add("Sign + Sign & Encrypt");

        this.endpoints = new System.ComponentModel.BindingList<OpcUAServerEndpoint>();
        this.gridCtrlEndpoints.DataSource = this.endpoints;

        // The diagnostic grids are bound to lists that UpdateServerDiag rebuilds or updates in
        // place, so the list objects themselves are never replaced.
        this.sessionDiags = new List<OpcUaServerClientDiag>();
        this.gridCtrlSessions.DataSource = this.sessionDiags;

        this.subscriptionDiags = new List<OpcUaServerSubscriptionDiag>();
        this.gridCtrlSubscriptions.DataSource = this.subscriptionDiags;

        this.certificateSelector = CertificateComboBox.ReplaceComboBox(cbDummy, "");
    }
    public qualelia.IoConfiguration.NetworkConfiguration ioma
    {
        get
        {
            return this.networkConfig;
        }
    }
    /// <summary>
    /// Loads the control from source, which is expected to be an iocagx whose iocbb is the server
    /// configuration. The extra argument is not read. All work runs under the loading flag, and the
    /// finally block clears it even if a step throws.
    /// </summary>
    public void iomax(Object source, Object extra)
    {
        try
        {
            loading = true;
            // The as cast gives null for any other type, and the next line then dereferences it,
            // so callers must pass an iocagx.
            iocagx ctl = source as iocagx;
            serverConfig = ctl.iocbb;
            OpcUAServerTag_DataTypeEditor.ClientEditor = dataTypeEditorClient;
            iocaog.ioca = tagEditorClient;
            treeOpcUA.IoConfig = ctl;
            treeOpcUA.Configuration = serverConfig;
            // The data type and tag editor hooks are static, so only one loaded instance should
            // hold them at a time; iomay sets both back to null.
            this.treePDASignals.Config = ctl.CreateConfiguration();
            // ioccx.ioca(138) selects between the information and the warning icon and text for
            // the license notice on the tags tab.
            if (ctl.ioccx.ioca(138))
            {
                pbLicense.Image = new System.Drawing.Icon(System.Drawing.SystemIcons.Information, new System.Drawing.Size(32, 32)).ToBitmap();
                lbLicense.Text = global :: iomf.ioma("OpcUaLicenseTextOk");
            }
            else
            {
                pbLicense.Image = new System.Drawing.Icon(System.Drawing.SystemIcons.Warning, new System.Drawing.Size(32, 32)).ToBitmap();
                lbLicense.Text = global :: iomf.ioma("OpcUaLicenseTextError");
            }

            this.ckEnable.Checked = serverConfig.ioca;
            this.ckStartAcqOnError.Checked = serverConfig.iocb;
            this.ckAutoPublish.Checked = serverConfig.iocc;
            // The browse-name checkbox is shown only when Shift is held during loading or when
            // NodeId mode is already stored, so a stored NodeId setting can always be seen and
            // switched off.
            this.ckBrowseNamesForNodeId.Checked = serverConfig.iocx == iocanu.NodeId;
            this.ckBrowseNamesForNodeId.Visible = ModifierKeys.HasFlag(Keys.Shift) || serverConfig.iocx == iocanu.NodeId;

            // The lower bound is iocj / 10000 but never below 50: iocj of 2,000,000 gives 200,
            // while 300,000 gives 30 and so a minimum of 50.
            this.numMinPublRate.Minimum = Math.Max(50, (Int32)(ctl.iocj / 10000));
            // A stored iock of 0 means no minimum rate: the checkbox is cleared and the spinner is
            // parked at its minimum, and iomay writes 0 back while the box stays cleared.
            if (serverConfig.iock == 0)
            {
                this.ckUseMinPublRate.Checked = false;
                this.numMinPublRate.Value = this.numMinPublRate.Minimum;
            }
            else
            {
                this.ckUseMinPublRate.Checked = true;
                // Non-zero values are clamped into the spinner's range, for example 20 with a
                // minimum of 50 shows 50, and 90000 shows the designer maximum of 60000.
                this.numMinPublRate.Value = Math.Max(Math.Min(this.numMinPublRate.Maximum, serverConfig.iock), this.numMinPublRate.Minimum);
            }
            // A description mode outside the three cases leaves the combo box's selection as it
            // was.
            switch (serverConfig.iocd)
            {
                case iocanr.Comment1:
                    cbDescriptionMode.SelectedIndex = 0;
                    break;
                case iocanr.Comment2:
                    cbDescriptionMode.SelectedIndex = 1;
                    break;
                case iocanr.Comment1And2:
                    cbDescriptionMode.SelectedIndex = 2;
                    break;
            }
            this.ckLogonAnonymous.Checked = serverConfig.iocp;
            this.ckLogonUserPass.Checked = serverConfig.iocq;
            this.ckLogonCertificate.Checked = serverConfig.iocs;
            // Only the first entry of the user map is shown, because the loop breaks after one
            // pass; iomay clears the map and writes back just that one user.
            if (serverConfig.iocq)
            {
                foreach (var user in serverConfig.iocr)
                {
                    this.tbUsername.Text = user.Key;
                    this.passwordEdit.Password = user.Value;
                    break;
                }
            }
            // The None policy has no mode combo box, so its checkbox alone carries the setting:
            // checked for any value other than Disabled.
            this.ckSecNone.Checked = serverConfig.ioce != OpcUAMsgSecurity.Disabled;
            this.ckSecBasic128.Checked = serverConfig.iocf != OpcUAMsgSecurity.Disabled;
            // Each policy pattern: the checkbox is set for any value other than Disabled, and a
            // value outside the three modes, including Disabled, clears the combo box selection to
            // -1.
            switch (serverConfig.iocf)
            {
                case OpcUAMsgSecurity.Sign: this.cbBasic128MsgSec.SelectedIndex = 0; break;
                case OpcUAMsgSecurity.SignAndEncrypt: this.cbBasic128MsgSec.SelectedIndex = 1; break;
                case OpcUAMsgSecurity.SignPlusSignAndEncrypt: this.cbBasic128MsgSec.SelectedIndex = 2; break;
                default: this.cbBasic128MsgSec.SelectedIndex = -1; break;
            }
            this.ckSecBasic256.Checked = serverConfig.iocg != OpcUAMsgSecurity.Disabled;
            switch (serverConfig.iocg)
            {
                case OpcUAMsgSecurity.Sign: this.cbBasic256MsgSec.SelectedIndex = 0; break;
                case OpcUAMsgSecurity.SignAndEncrypt: this.cbBasic256MsgSec.SelectedIndex = 1; break;
                case OpcUAMsgSecurity.SignPlusSignAndEncrypt: this.cbBasic256MsgSec.SelectedIndex = 2; break;
                default: this.cbBasic256MsgSec.SelectedIndex = -1; break;
            }
            this.ckSecBasic256Sha256.Checked = serverConfig.iocj != OpcUAMsgSecurity.Disabled;
            switch (serverConfig.iocj)
            {
                case OpcUAMsgSecurity.Sign: this.cbBasic256Sha256MsgSec.SelectedIndex = 0; break;
                case OpcUAMsgSecurity.SignAndEncrypt: this.cbBasic256Sha256MsgSec.SelectedIndex = 1; break;
                case OpcUAMsgSecurity.SignPlusSignAndEncrypt: this.cbBasic256Sha256MsgSec.SelectedIndex = 2; break;
                default: this.cbBasic256Sha256MsgSec.SelectedIndex = -1; break;
            }
            this.ckSecAes128Sha256RsaOaep.Checked = serverConfig.ioch != OpcUAMsgSecurity.Disabled;
            switch (serverConfig.ioch)
            {
                case OpcUAMsgSecurity.Sign: this.cbAes128Sha256RsaOaep.SelectedIndex = 0; break;
                case OpcUAMsgSecurity.SignAndEncrypt: this.cbAes128Sha256RsaOaep.SelectedIndex = 1; break;
                case OpcUAMsgSecurity.SignPlusSignAndEncrypt: this.cbAes128Sha256RsaOaep.SelectedIndex = 2; break;
                default: this.cbAes128Sha256RsaOaep.SelectedIndex = -1; break;
            }
            this.ckSecAes256Sha256RsaPss.Checked = serverConfig.ioci != OpcUAMsgSecurity.Disabled;
            switch (serverConfig.ioci)
            {
                case OpcUAMsgSecurity.Sign: this.cbAes256Sha256RsaPss.SelectedIndex = 0; break;
                case OpcUAMsgSecurity.SignAndEncrypt: this.cbAes256Sha256RsaPss.SelectedIndex = 1; break;
                case OpcUAMsgSecurity.SignPlusSignAndEncrypt: this.cbAes256Sha256RsaPss.SelectedIndex = 2; break;
                default: this.cbAes256Sha256RsaPss.SelectedIndex = -1; break;
            }

            // Rebuilt from the stored endpoint strings through the parsing constructor, so a
            // string that does not parse shows as the local host name and port 48080.
            this.endpoints.Clear();
            foreach (var endpointUri in serverConfig.ioco)
                this.endpoints.Add(new iomanr.OpcUAServerEndpoint(endpointUri));
            this.btRemoveEndpoint.Enabled = this.endpoints.Count > 0;
            // Restores the check marks in the tag tree from the stored signal list that iomay
            // refills.
            this.treeOpcUA.RestoreCheckedSignals(serverConfig.iocu);
            // Setting Checked above does not raise CheckedChanged when the value is unchanged, so
            // each handler is called directly to bring the dependent controls' Enabled state in
            // line with the loaded values.
            this.ckUseMinPublRate_CheckedChanged(null, EventArgs.Empty);
            this.ckEnable_CheckedChanged(null, EventArgs.Empty);
            this.ckLogonUserPass_CheckedChanged(null, EventArgs.Empty);
            this.ckSecBasic128_CheckedChanged(null, EventArgs.Empty);
            this.ckSecBasic256_CheckedChanged(null, EventArgs.Empty);
            this.ckSecBasic256Sha256_CheckedChanged(null, EventArgs.Empty);
            this.ckSecAes128Sha256RsaOaep_CheckedChanged(null, EventArgs.Empty);
            this.ckSecAes256Sha256RsaPss_CheckedChanged(null, EventArgs.Empty);

            // When the provider does not implement IDiagnoseProvider3, the method returns here,
            // leaving networkConfig as it was and skipping the certificate selector Bind below;
            // the finally block still clears loading.
            IDiagnoseProvider3 diagProvider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (diagProvider == null)
                return;
            // The network configuration request shows a wait cursor; any exception is swallowed
            // and leaves networkConfig unchanged.
            using (new WaitCursor())
            {
                try
                {
                    networkConfig = diagProvider.DoCommandEx(DiagCommandType.NetworkConfiguration) as qualelia.IoConfiguration.NetworkConfiguration;
                }
                catch (Exception)
                { }
            }
            // Binds the certificate selector to the server configuration; iomay calls Unbind.
            certificateSelector.Bind(new DefaultContextHandler(), serverConfig);
        }
        finally
        {
            loading = false;
        }
    }
    /// <summary>
    /// Writes every control back into serverConfig, then releases the static editor hooks and the
    /// certificate binding set up by iomax. It assumes iomax ran on this instance, since
    /// serverConfig is dereferenced right away.
    /// </summary>
    public void iomay()
    {
        this.serverConfig.ioca = this.ckEnable.Checked;
        this.serverConfig.iocb = this.ckStartAcqOnError.Checked;
        this.serverConfig.iocc = this.ckAutoPublish.Checked;
        // The inverse of the load: checked stores NodeId, unchecked stores BrowseNames.
        this.serverConfig.iocx = this.ckBrowseNamesForNodeId.Checked ? iocanu.NodeId : iocanu.BrowseNames;
        // A selection outside 0 to 2 leaves the stored description mode unchanged.
        if (this.cbDescriptionMode.SelectedIndex == 0)
        {
            this.serverConfig.iocd = iocanr.Comment1;
        }
        else if (this.cbDescriptionMode.SelectedIndex == 1)
        {
            this.serverConfig.iocd = iocanr.Comment2;
        }
        else if (this.cbDescriptionMode.SelectedIndex == 2)
        {
            this.serverConfig.iocd = iocanr.Comment1And2;
        }
        // The checked-signal list is cleared and rebuilt by walking the whole tree from its root
        // nodes.
        this.serverConfig.iocu.Clear();
        this.treeOpcUA.CollectCheckedSignals(this.treeOpcUA.Nodes, serverConfig.iocu);
        // Detaches the property grid from any tag and blanks the current value field, so no tag
        // stays shown after saving.
        this.propGridCtrl.SelectedObject = null;
        TBHelper.Update(tbCurVal, "");
        // An unchecked box stores 0, which iomax reads as no minimum rate.
        this.serverConfig.iock = this.ckUseMinPublRate.Checked ? (Int32)this.numMinPublRate.Value : 0;
        this.serverConfig.iocp = this.ckLogonAnonymous.Checked;
        this.serverConfig.iocq = this.ckLogonUserPass.Checked;
        this.serverConfig.iocs = this.ckLogonCertificate.Checked;
        // The user map is always cleared; when user/password logon is on, exactly one entry is
        // added from the username box and the password control.
        this.serverConfig.iocr.Clear();
        if (this.serverConfig.iocq)
        {
            this.serverConfig.iocr.Add(this.tbUsername.Text, this.passwordEdit.Password);
        }
        // Unchecked policies store Disabled. A checked policy with no combo selection (index -1)
        // also stores Disabled, so a box left checked without a mode turns that policy off.
        this.serverConfig.ioce = this.ckSecNone.Checked ? OpcUAMsgSecurity.None : OpcUAMsgSecurity.Disabled;
        this.serverConfig.iocf = this.ckSecBasic128.Checked ? (
            this.cbBasic128MsgSec.SelectedIndex == 0 ? OpcUAMsgSecurity.Sign :
            this.cbBasic128MsgSec.SelectedIndex == 1 ? OpcUAMsgSecurity.SignAndEncrypt :
            this.cbBasic128MsgSec.SelectedIndex == 2 ? OpcUAMsgSecurity.SignPlusSignAndEncrypt :
            OpcUAMsgSecurity.Disabled) : OpcUAMsgSecurity.Disabled;
        this.serverConfig.iocg = this.ckSecBasic256.Checked ? (
            this.cbBasic256MsgSec.SelectedIndex == 0 ? OpcUAMsgSecurity.Sign :
            this.cbBasic256MsgSec.SelectedIndex == 1 ? OpcUAMsgSecurity.SignAndEncrypt :
            this.cbBasic256MsgSec.SelectedIndex == 2 ? OpcUAMsgSecurity.SignPlusSignAndEncrypt :
            OpcUAMsgSecurity.Disabled) : OpcUAMsgSecurity.Disabled;
        this.serverConfig.iocj = this.ckSecBasic256Sha256.Checked ? (
            this.cbBasic256Sha256MsgSec.SelectedIndex == 0 ? OpcUAMsgSecurity.Sign :
            this.cbBasic256Sha256MsgSec.SelectedIndex == 1 ? OpcUAMsgSecurity.SignAndEncrypt :
            this.cbBasic256Sha256MsgSec.SelectedIndex == 2 ? OpcUAMsgSecurity.SignPlusSignAndEncrypt :
            OpcUAMsgSecurity.Disabled) : OpcUAMsgSecurity.Disabled;
        this.serverConfig.ioch = this.ckSecAes128Sha256RsaOaep.Checked ? (
            this.cbAes128Sha256RsaOaep.SelectedIndex == 0 ? OpcUAMsgSecurity.Sign :
            this.cbAes128Sha256RsaOaep.SelectedIndex == 1 ? OpcUAMsgSecurity.SignAndEncrypt :
            this.cbAes128Sha256RsaOaep.SelectedIndex == 2 ? OpcUAMsgSecurity.SignPlusSignAndEncrypt :
            OpcUAMsgSecurity.Disabled) : OpcUAMsgSecurity.Disabled;
        this.serverConfig.ioci = this.ckSecAes256Sha256RsaPss.Checked ? (
            this.cbAes256Sha256RsaPss.SelectedIndex == 0 ? OpcUAMsgSecurity.Sign :
            this.cbAes256Sha256RsaPss.SelectedIndex == 1 ? OpcUAMsgSecurity.SignAndEncrypt :
            this.cbAes256Sha256RsaPss.SelectedIndex == 2 ? OpcUAMsgSecurity.SignPlusSignAndEncrypt :
            OpcUAMsgSecurity.Disabled) : OpcUAMsgSecurity.Disabled;
        this.serverConfig.ioco.Clear();
        foreach (OpcUAServerEndpoint ep in this.endpoints)
            this.serverConfig.ioco.Add(ep.EndpointURI);
        // Clearing the static hooks and unbinding the certificate selector ends the session begun
        // in iomax; a later edit needs another iomax call.
        OpcUAServerTag_DataTypeEditor.ClientEditor = null;
        iocaog.ioca = null;
        this.certificateSelector.Unbind();
    }
    /// <summary>
    /// Works out which toolbar buttons apply to the current tree selection. Delete, clear-signals
    /// and map start enabled when anything is selected and are turned off by any selected tag that
    /// does not qualify.
    /// </summary>
    private void UpdateToolbarState()
    {
        bool canClearSignals = this.treeOpcUA.SelectedNodes.Count > 0;
        bool canDelete = canClearSignals;
        bool canCopy = false;
        bool canPaste = false;
        bool canMap = canClearSignals;
        // Copy and paste apply only to a single selected tag: copy when its iocp flags include
        // TestReadEnabled, paste when the tree accepts the copied data for that tag's type.
        if (this.treeOpcUA.SelectedNodes.Count == 1)
        {
            iocanv tag = this.treeOpcUA.SelectedNode.Tag as iocanv;
            if (tag != null)
            {
                canCopy = tag.iocp.HasFlag(iocant.TestReadEnabled);
                canPaste = this.treeOpcUA.CanPaste(tag.GetType());
            }
        }
        // Delete stays on only if every selected tag has CanRenameOrDelete, clear-signals only if
        // every one is an iocaob, and map only if every one is an iocany; nodes whose Tag is not
        // an iocanv do not affect the result.
        foreach (Crownwood.DotNetMagic.Controls.Node node in this.treeOpcUA.SelectedNodes)
        {
            iocanv tag = node.Tag as iocanv;
            if (tag != null)
            {
                if (!tag.iocp.HasFlag(iocant.CanRenameOrDelete))
                    canDelete = false;
                if (!(node.Tag is iocaob))
                    canClearSignals = false;
                if (!(node.Tag is iocany))
                    canMap = false;
                // Once all three flags are false no later node can turn them back on, so the scan
                // stops early.
                if ((canClearSignals == false) && (canDelete == false) && (canMap == false))
                    break;
            }
        }
        this.tsbDelete.Enabled = canDelete;
        this.tsbCopy.Enabled = canCopy;
        this.tsbPaste.Enabled = canPaste;
        this.tsbClearSignals.Enabled = canClearSignals;
        this.tsbMapServerMod.Enabled = canMap;
    }
    /// <summary>
    /// Updates the toolbar, shows the selected tag in the property grid with a blank current value,
    /// then re-registers diagnostics so the node request follows the new selection.
    /// </summary>
    private void treeOpcUA_AfterSelect(TreeControl sender, NodeEventArgs e)
    {
        this.UpdateToolbarState();
        iocanv tag = e.Node.Tag as iocanv;
        if (tag != null)
        {
            TBHelper.Update(this.tbCurVal, "");
            this.propGridCtrl.SelectedObject = tag;
            this.propGridCtrl.RetrieveFields();
        }
        // Runs even when the node carries no tag; ionl then finds no NodeId and clears the
        // requests.
        this.RefreshDiagnostics();
    }
    /// <summary>
    /// Deselect changes only the toolbar state; the property grid keeps the last tag.
    /// </summary>
    private void treeOpcUA_AfterDeselect(TreeControl sender, NodeEventArgs e)
    {
        this.UpdateToolbarState();
    }
    /// <summary>
    /// Registers diagnostic requests for whichever tab is visible and fetches one result at once so
    /// the display does not wait for the first periodic update. It does nothing before iomax has
    /// set serverConfig or when no provider is given.
    /// </summary>
    public void ionl(qualelia.IDiagnoseProvider provider)
    {
        if (this.serverConfig == null || provider == null)
            return;
        DiagnoseRequest[] requests = null;
        // Diagnostics tab: one server-wide request. If the provider supports IDiagnoseProvider3 it
        // is also run once right now; exceptions from that fetch are ignored.
        if (this.tabDiag.Selected)
        {
            requests = new DiagnoseRequest[] { new DiagnoseRequest(DiagnoseRequestType.OpcUAServerDiag) };
            IDiagnoseProvider3 provider3 = provider as IDiagnoseProvider3;
            if (provider3 != null)
            {
                try
                {

                    // This result is shown directly; later results come through iomac.
                    COpcUAServerDiag diag = provider3.DoCommandEx(qualelia.DiagCommandType.GetOpcUAServer, requests[0]) as COpcUAServerDiag;
                    UpdateServerDiag(diag);
                }
                catch (Exception)
                { }
            }
        }
        else if (this.tabTags.Selected)
        {
            // Tags tab: a node request is made only when the selected node's tag has a NodeId in
            // iokc; otherwise requests stays null and everything is cleared below.
            NodeId nodeid = null;
            if (this.treeOpcUA.SelectedNode != null)
                nodeid = (this.treeOpcUA.SelectedNode.Tag as iocanv)?.iokc;
            if (nodeid != null)
            {
                requests = new DiagnoseRequest[] { new DiagnoseRequest(DiagnoseRequestType.OpcUAServerNodeDiag) };
                // The NodeId travels as its string form in Extra.
                requests[0].Extra = nodeid.ToString();
                IDiagnoseProvider3 provider3 = provider as IDiagnoseProvider3;
                if (provider3 != null)
                {
                    try
                    {
                        COpcUATagInfo diag = provider3.DoCommandEx(qualelia.DiagCommandType.GetOpcUAServer, requests[0]) as COpcUATagInfo;
                        UpdateTagInfo(diag);
                    }
                    catch (Exception)
                    { }
                }
            }
        }
        // The configuration tab, or a tags tab with no usable node, ends with ClearRequests, so no
        // stale request keeps running; otherwise the returned id is kept for iomac.
        if (requests != null)
            requestId = provider.SetRequests(requests, 500);
        else
            provider.ClearRequests();
    }

    /// <summary>
    /// Takes a batch of diagnostic results and sends the first one to the display of the visible
    /// tab. The name argument is not read.
    /// </summary>
    public void iomac(string name, Int32 id, Object[] results)
    {
        // Batches from an older request, for example one set before the user changed tab or node,
        // are dropped here.
        if (id != this.requestId)
            return;
        if (this.tabDiag.Selected)
        {
            // A missing, empty or wrongly typed result becomes null, which clears the status
            // fields and session list.
            UpdateServerDiag(results != null && results.Length > 0 ? results[0] as COpcUAServerDiag : null);
        }
        else if (this.tabTags.Selected)
        {
            UpdateTagInfo(results != null && results.Length > 0 ? results[0] as COpcUATagInfo : null);
        }
    }

    /// <summary>
    /// Asks iomjp.ape.iomhb(false) for a provider and, if it returns one, re-runs ionl with it;
    /// used after a tab change and after a tree selection.
    /// </summary>
    private void RefreshDiagnostics()
    {
        var provider = iomjp.ape.iomhb(false);
        if (provider != null)
            this.ionl(provider);
    }
    /// <summary>
    /// Formats the node's current value, stores it on the selected tag as CurrentValue and shows it
    /// in tbCurVal. A null result or null value shows an empty string.
    /// </summary>
    private void UpdateTagInfo(COpcUATagInfo diag)
    {
        iocanv tagInfo = this.treeOpcUA.SelectedNode?.Tag as iocanv;
        if (tagInfo != null)
        {
            string val;
            // Array values are joined with commas, and a null element leaves an empty slot, so [1,
            // null, 3] shows as "1,,3".
            if (diag?.Value is Array)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (var x in diag.Value as Array)
                {
                    // The length is checked before each element is added, so text can run past 100
                    // characters by one element before ",..." is appended and the loop stops.
                    if (sb.Length > 100)
                    {
                        sb.Append(",...");
                        break;
                    }
                    if (sb.Length > 0)
                        sb.Append(",");
                    if (x != null)
                        sb.Append(x.ToString());
                }
                val = sb.ToString();
            }
            else
                val = diag?.Value?.ToString();
            if (val == null)
                val = "";
            tagInfo.CurrentValue = val;
            TBHelper.Update(this.tbCurVal, val ?? "");
        }
    }
    /// <summary>
    /// Reacts to property grid edits on single-property rows: a Name change refreshes the node in
    /// the tree, and a DataType change calls ioca on the tag when it is an iocaoa. Edits to any
    /// other field need no follow-up here.
    /// </summary>
    private void propGridCtrl_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
    {
        DevExpress.XtraVerticalGrid.Events.RowEventArgs rowArgs = e;
        DevExpress.XtraVerticalGrid.Rows.BaseRow row = rowArgs.Row;
        if (row == null) return;
        // Multi-property rows have no single field name to test, so they are ignored.
        if (row.RowPropertiesCount != 1) return;
        iocanv tag = this.propGridCtrl.SelectedObject as iocanv;
        string fieldName = row.Properties.FieldName;
        if (!(fieldName == "Name"))
        {
            if (!(fieldName == "DataType"))
            {
                return;
            }
            iocaoa typedTag = tag as iocaoa;
            if (typedTag != null)
            {
                typedTag.ioca();
            }
            return;
        }
        else
        {
            // Only the node text follows a rename; the rest of the tree is not rebuilt.
            this.treeOpcUA.UpdateSelectedNode(tag);
            return;
        }
    }
    /// <summary>
    /// Adds an endpoint row, focuses its Hostname cell and opens the editor.
    /// </summary>
    private void btAddEndpoint_Click(object sender, System.EventArgs e)
    {
        // The network configuration's Hostname goes through the URI-parsing constructor, so a
        // value that does not parse as an absolute URI yields the local machine name and port
        // 48080; with no network configuration the row starts with an empty host.
        this.endpoints.Add(this.networkConfig == null ? new OpcUAServerEndpoint() : new OpcUAServerEndpoint(this.networkConfig.Hostname));
        // The new row is the last item in the list, so its handle is Count - 1.
        this.gridViewEndpoints.FocusedRowHandle = this.endpoints.Count - 1;
        this.gridViewEndpoints.FocusedColumn = this.colHostname;
        this.gridViewEndpoints.ShowEditor();
        this.btRemoveEndpoint.Enabled = this.gridViewEndpoints.FocusedRowHandle >= 0 && this.endpoints.Count > 0;
    }
    /// <summary>
    /// Removes the focused endpoint row if the focus is on a real row; the range check skips the
    /// negative handles the grid uses when no data row is focused.
    /// </summary>
    private void btRemoveEndpoint_Click(object sender, EventArgs e)
    {
        if (this.gridViewEndpoints.FocusedRowHandle >= 0 && this.gridViewEndpoints.FocusedRowHandle < this.endpoints.Count)
            this.endpoints.RemoveAt(this.gridViewEndpoints.FocusedRowHandle);
        this.btRemoveEndpoint.Enabled = this.gridViewEndpoints.FocusedRowHandle >= 0 && this.endpoints.Count > 0;
    }
    /// <summary>
    /// Duplicates the focused endpoint through the copy constructor, then focuses and edits the
    /// copy just as a newly added row.
    /// </summary>
    private void btCopyEndpoint_Click(object sender, EventArgs e)
    {
        if (this.gridViewEndpoints.FocusedRowHandle >= 0 && this.gridViewEndpoints.FocusedRowHandle < this.endpoints.Count)
        {
            OpcUAServerEndpoint sep = this.gridViewEndpoints.GetRow(this.gridViewEndpoints.FocusedRowHandle) as OpcUAServerEndpoint;
            if (sep != null)
            {
                this.endpoints.Add(new OpcUAServerEndpoint(sep));
                this.gridViewEndpoints.FocusedRowHandle = this.endpoints.Count - 1;
                this.gridViewEndpoints.FocusedColumn = this.colHostname;
                this.gridViewEndpoints.ShowEditor();
                this.btRemoveEndpoint.Enabled = this.gridViewEndpoints.FocusedRowHandle >= 0 && this.endpoints.Count > 0;
            }
        }
    }
    /// <summary>
    /// Turning the server off disables the logon, security and endpoint groups but keeps their
    /// values, so iomay still saves them; the state is also passed to iomjp.ape.iombw.
    /// </summary>
    private void ckEnable_CheckedChanged(object sender, EventArgs e)
    {
        this.gbLogonPolicies.Enabled = this.ckEnable.Checked;
        this.gbSecurity.Enabled = this.ckEnable.Checked;
        this.gbEndpoints.Enabled = this.ckEnable.Checked;
        iomjp.ape.iombw(this.ckEnable.Checked);
    }
    /// <summary>
    /// Username and password are editable only while user/password logon is checked; iomay saves
    /// the pair only in that case.
    /// </summary>
    private void ckLogonUserPass_CheckedChanged(object sender, EventArgs e)
    {
        this.tbUsername.Enabled = this.ckLogonUserPass.Checked;
        this.passwordEdit.Enabled = this.ckLogonUserPass.Checked;
    }
    /// <summary>
    /// Changing tab changes which request ionl should register, so diagnostics are set up again.
    /// </summary>
    private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        this.RefreshDiagnostics();
    }
    /// <summary>
    /// Shows the server status and refreshes the session and subscription grids from one diagnostic
    /// result. A null result blanks the status and update time and empties the session list.
    /// </summary>
    private void UpdateServerDiag(COpcUAServerDiag diag)
    {
        if (diag == null)
        {
            TBHelper.Update(this.tbStatus, "");
            TBHelper.UpdateBackColor(this.tbStatus, System.Drawing.Color.LightGray);
            TBHelper.Update(tbUpdateTime, "");
            if (sessionDiags.Count > 0)
            {
                sessionDiags.Clear();
                this.gridViewSessions.LayoutChanged();
            }
        }
        else
        {
            // Status colours: running without error is lime, running with an error is orange with
            // the message appended, stopped without error is light grey, and stopped with an error
            // is red showing only the message.
            if (diag.IsRunning)
            {
                if (string.IsNullOrEmpty(diag.ErrorMsg))
                {
                    TBHelper.Update(this.tbStatus, global :: iomf.ioma("OpcUaServerOk"));
                    TBHelper.UpdateBackColor(this.tbStatus, System.Drawing.Color.Lime);
                }
                else
                {
                    TBHelper.Update(this.tbStatus, global :: iomf.ioma("OpcUaServerOk") + " - " + diag.ErrorMsg);
                    TBHelper.UpdateBackColor(this.tbStatus, System.Drawing.Color.Orange);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(diag.ErrorMsg))
                {
                    TBHelper.Update(this.tbStatus, global :: iomf.ioma("OpcUaServerDisabled"));
                    TBHelper.UpdateBackColor(this.tbStatus, System.Drawing.Color.LightGray);
                }
                else
                {
                    TBHelper.Update(this.tbStatus, diag.ErrorMsg);
                    TBHelper.UpdateBackColor(this.tbStatus, System.Drawing.Color.Red);
                }
            }
            // An update time of 0 shows "- "; any other value shows as "<n> ms", for example 250
            // becomes "250 ms".
            if (diag.UpdateTime == 0)
                TBHelper.Update(tbUpdateTime, "- ");
            else
                TBHelper.Update(tbUpdateTime, diag.UpdateTime.ToString() + " ms");
            bool sessionsChanged = false;
            if (diag.Sessions == null)
            {
                if (this.sessionDiags.Count > 0)
                {
                    this.sessionDiags.Clear();
                    sessionsChanged = true;
                }
            }
            else
            {
                // When the session count changes the list is rebuilt; with the same count each row
                // is updated by position, so the code assumes the server reports sessions in a
                // stable order.
                if (this.sessionDiags.Count != diag.Sessions.Count)
                {
                    this.sessionDiags.Clear();
                    foreach (COpcUAServerSessionDiag session in diag.Sessions)
                        this.sessionDiags.Add(new OpcUaServerClientDiag(session));
                    sessionsChanged = true;
                }
                else
                {
                    for (int i = 0; i < this.sessionDiags.Count; i++)
                    {
                        if (this.sessionDiags[i].UpdateSessionDiag(diag.Sessions[i]))
                            sessionsChanged = true;
                    }
                }
            }
            // LayoutChanged makes the grid reread the list after real changes; otherwise
            // Invalidate only repaints the rows.
            if (sessionsChanged)
                this.gridViewSessions.LayoutChanged();
            else
                this.gridViewSessions.Invalidate();
            bool subscriptionsChanged = false;
            // Subscriptions follow the same rule: rebuild when the count differs, update by
            // position when it matches, and relayout only on change.
            if (diag.Subscriptions == null)
            {
                if (this.subscriptionDiags.Count > 0)
                {
                    this.subscriptionDiags.Clear();
                    subscriptionsChanged = true;
                }
            }
            else
            {
                if (this.subscriptionDiags.Count != diag.Subscriptions.Count)
                {
                    this.subscriptionDiags.Clear();
                    foreach (COpcUAServerSubscriptionDiag subscription in diag.Subscriptions)
                        this.subscriptionDiags.Add(new OpcUaServerSubscriptionDiag(subscription));
                    subscriptionsChanged = true;
                }
                else
                {
                    for (int i = 0; i < this.subscriptionDiags.Count; i++)
                    {
                        if (this.subscriptionDiags[i].UpdateSubscriptionDiag(diag.Subscriptions[i]))
                            subscriptionsChanged = true;

                    }
                }
            }
            if (subscriptionsChanged)
                this.gridViewSubscriptions.LayoutChanged();
            else
                this.gridViewSubscriptions.Invalidate();
        }
    }
    private void gridViewSessions_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
    }
    /// <summary>
    /// Filters the subscription grid to the focused session: the session's ID is quoted into a
    /// filter on SessionID. With no focused session row the filter is cleared and all subscriptions
    /// show.
    /// </summary>
    private void gridViewSessions_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
        GridView view = sender as GridView;
        if (view == null)
            return;
        OpcUaServerClientDiag row = view.GetRow(e.FocusedRowHandle) as OpcUaServerClientDiag;
        if (row != null)
            this.gridViewSubscriptions.ActiveFilterString = string.Format("[SessionID] = '{0}'", row.ID);
        else
            this.gridViewSubscriptions.ActiveFilterString = "";
    }
    /// <summary>
    /// Each security checkbox enables only its own mode combo box; iomax calls these handlers
    /// directly once loading is done.
    /// </summary>
    private void ckSecBasic128_CheckedChanged(object sender, System.EventArgs e)
    {
        this.cbBasic128MsgSec.Enabled = this.ckSecBasic128.Checked;
    }
    private void ckSecBasic256_CheckedChanged(object sender, System.EventArgs e)
    {
        this.cbBasic256MsgSec.Enabled = this.ckSecBasic256.Checked;
    }
    private void ckSecBasic256Sha256_CheckedChanged(object sender, System.EventArgs e)
    {
        this.cbBasic256Sha256MsgSec.Enabled = this.ckSecBasic256Sha256.Checked;
    }
    private void ckSecAes128Sha256RsaOaep_CheckedChanged(object sender, System.EventArgs e)
    {
        this.cbAes128Sha256RsaOaep.Enabled = this.ckSecAes128Sha256RsaOaep.Checked;
    }
    private void ckSecAes256Sha256RsaPss_CheckedChanged(object sender, System.EventArgs e)
    {
        this.cbAes256Sha256RsaPss.Enabled = this.ckSecAes256Sha256RsaPss.Checked;
    }
    /// <summary>
    /// The minimum rate spinner is editable only while its checkbox is set; the value is kept while
    /// disabled, but iomay saves 0 then.
    /// </summary>
    private void ckUseMinPublRate_CheckedChanged(object sender, System.EventArgs e)
    {
        this.numMinPublRate.Enabled = this.ckUseMinPublRate.Checked;
    }
    private void btOpenLogFile_Click(object sender, System.EventArgs e)
    {
        iomjp.ape.iomhy("%serverpath%log", "OpcUAServerLog.txt");
    }
    /// <summary>
    /// A change from the user writes the flag straight into serverConfig and rebuilds the tag tree,
    /// so it takes effect before iomay runs; the property grid is cleared first because its tag may
    /// not survive the rebuild.
    /// </summary>
    private void ckAutoPublish_CheckedChanged(object sender, EventArgs e)
    {
        // During iomax the checkbox is set programmatically, and that must neither write back nor
        // rebuild the tree.
        if (loading)
            return;
        serverConfig.iocc = ckAutoPublish.Checked;
        propGridCtrl.SelectedObject = null;
        treeOpcUA.RebuildTree();
    }
    /// <summary>
    /// After a yes to the confirmation, clears the checked-signal list iocu and the iocv and iocw
    /// collections, then rebuilds the tree from the emptied configuration.
    /// </summary>
    private void tsbNew_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show(this, qualelia.Client.IOManagerResources.iomamb, qualelia.Client.IOManagerResources.iomamj, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        serverConfig.iocu.Clear();
        serverConfig.iocv.Clear();
        serverConfig.iocw.Clear();
        treeOpcUA.RebuildTree();
    }
    /// <summary>
    /// Lets the user pick a NodeSet XML file, imports it into the configuration and rebuilds the
    /// tree; cancelling the dialog leaves everything untouched.
    /// </summary>
    private void tsbImportNodeSet_Click(object sender, EventArgs e)
    {
        string filepath = "";
        using (var fd = new OpenFileDialog())
        {
            fd.AddExtension = true;
            fd.CheckFileExists = true;
            fd.DefaultExt = "xml";
            fd.Filter = global::iomf.ioma("OpcUAServerNodeSetFileFilter");
            fd.Multiselect = false;
            fd.Title = global::iomf.ioma("OpcUAServerImportNodeSet");
            if (fd.ShowDialog(iomjp.ape) == DialogResult.OK)
            {
                filepath = fd.FileName;
            }
            else
            { return; }
        }
        // The tree is rebuilt even when the import reported an error and added nothing.
        ImportNodeSet(filepath);
        treeOpcUA.RebuildTree();
    }
    /// <summary>
    /// Unassigns the signal of each selected node and of all nodes below it, refreshing the text
    /// only of nodes that actually changed.
    /// </summary>
    private void tsbClearSignals_Click(object sender, EventArgs e)
    {
        foreach (Crownwood.DotNetMagic.Controls.Node node in treeOpcUA.SelectedNodes)
        {
            iocaob signalTag = node.Tag as iocaob;
            if (signalTag != null)
            {
                SignalId oldSignal = signalTag.iocz;
                signalTag.iocz = SignalId.Unassigned;
                // If both a parent and its child are selected, the child is visited twice; the
                // second visit finds it already Unassigned, so its text is not updated again.
                if (oldSignal != signalTag.iocz)
                    UpdateNodeText(node);
            }
            ClearSignals(node.Nodes);
        }
    }
    /// <summary>
    /// Depth-first walk of one node collection; a null collection ends the recursion.
    /// </summary>
    private void ClearSignals(Crownwood.DotNetMagic.Controls.NodeCollection nc)
    {
        if (nc == null)
            return;
        foreach (Crownwood.DotNetMagic.Controls.Node node in nc)
        {
            iocaob signalTag = node.Tag as iocaob;
            if (signalTag != null)
            {
                SignalId oldSignal = signalTag.iocz;
                signalTag.iocz = SignalId.Unassigned;
                if (oldSignal != signalTag.iocz)
                    UpdateNodeText(node);
            }
            ClearSignals(node.Nodes);
        }
    }
    /// <summary>
    /// Reads an OPC UA NodeSet file into iocaob items, links them through their references and adds
    /// the item under the Objects folder to iocw as a new root. Errors are shown in message boxes
    /// and leave the configuration unchanged.
    /// </summary>
    private void ImportNodeSet(string filepath)
    {
        if (!File.Exists(filepath))
        {
            MessageBox.Show(this, IOManagerResources.iomtd, IOManagerResources.iomalz, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return;
        }
        UANodeSet nodeSet = null;
        try
        {
            // A read or parse failure shows the exception message and aborts before anything is
            // built.
            using (System.IO.FileStream stream = new System.IO.FileStream(filepath, System.IO.FileMode.Open))
                nodeSet = UANodeSet.Read(stream);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, IOManagerResources.iomalz, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return;
        }
        // Maps each alias name to a type id, for example an alias "Double" whose value parses as a
        // NodeId; aliases that iocbma.ioca cannot parse are skipped.
        Dictionary<string, OpcUATypeId> aliases = new Dictionary<string, OpcUATypeId>();
        NodeId nodeId = null;
        foreach (var alias in nodeSet.Aliases)
        {
            // nodeId is reused across iterations and passed by reference, so each successful parse
            // leaves its result there for the following Add.
            if (iocbma.ioca(alias.Value, ref nodeId))
                aliases.Add(alias.Alias, new OpcUATypeId(nodeId));
        }
        iocaoc root = null;
        Dictionary<string, Tuple<iocaob, UANode> > nodeMap = new Dictionary<string, Tuple<iocaob, UANode>>();
        foreach (var uaNode in nodeSet.Items)
        {
            OpcUATypeId dataType = null;
            UAVariable v = uaNode as UAVariable;
            // A variable's DataType is looked up only by alias name; if it is not found, a warning
            // box is shown for that node and the item is built with a null data type.
            if (v != null && !aliases.TryGetValue(v.DataType, out dataType))
            {
                string dn = uaNode.DisplayName?.Length > 0 ? uaNode.DisplayName[0].Value : "";
                MessageBox.Show(this, string.Format(qualelia.Client.IOManagerResources.iomamf, v.DataType, dn, uaNode.NodeId),
                    qualelia.Client.IOManagerResources.iomalz, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            iocaob node = null;
            // The first node with an inverse Organizes reference to the standard Objects folder
            // becomes the iocaoc root; once a root exists, later nodes that qualify become
            // ordinary iocaob items.
            if (root == null)
            {
                foreach (var rf in uaNode.References)
                {
                    if (!rf.IsForward && rf.ReferenceType == "Organizes" && rf.Value == ObjectIds.ObjectsFolder.ToString())
                    {
                        node = root = new iocaoc(uaNode, dataType, nodeSet.NamespaceUris);
                        break;
                    }
                }
            }
            if (node == null)
                node = new iocaob(uaNode, dataType);
            // Keyed by the NodeId string; a second node with the same NodeId makes Add throw, and
            // this method does not catch that.
            nodeMap.Add(uaNode.NodeId, Tuple.Create(node, uaNode));
        }
        // Without a root there is nothing to attach the imported nodes to, so the import is
        // abandoned after the error message.
        if (root == null)
        {
            MessageBox.Show(this, qualelia.Client.IOManagerResources.iomaml, qualelia.Client.IOManagerResources.iomalz, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        Tuple<iocaob, UANode> parent;
        // Second pass: once every item exists, references can be resolved whatever order the nodes
        // appear in the file.
        foreach (var node in nodeMap.Values)
        {
            foreach (var rf in node.Item2.References)
            {
                // For each forward Organizes, HasProperty or HasComponent reference whose target
                // is in the file, ioca is called on the source's item with the target's item;
                // references to nodes outside the file are ignored.
                if (rf.IsForward && (rf.ReferenceType == "Organizes" || rf.ReferenceType == "HasProperty" || rf.ReferenceType == "HasComponent") &&
                    nodeMap.TryGetValue(rf.Value, out parent))
                {
                    node.Item1.ioca(parent.Item1);
                }
            }
        }
        // Only the root is added to the configuration; the other items are reached through the
        // links made above.
        serverConfig.iocw.Add(root);
    }
    /// <summary>
    /// Sets a node's text to the tag's iokb and, for an iocaob with an assigned signal, appends the
    /// signal, so "Speed" becomes "Speed (&lt;-- " followed by the signal's string form and ")".
    /// </summary>
    private void UpdateNodeText(Crownwood.DotNetMagic.Controls.Node node)
    {
        iocanv tag = node.Tag as iocanv;
        if (tag != null)
        {
            var txt = tag.iokb;
            iocaob signalTag = node.Tag as iocaob;
            if (signalTag != null && signalTag.iocz != SignalId.Unassigned)
                txt = string.Format("{0} (<-- {1})", txt, signalTag.iocz);
            node.Text = txt;
        }
    }
    /// <summary>
    /// The toolbar buttons hand delete, copy, paste and map straight to the tree control;
    /// UpdateToolbarState decides when each one is enabled.
    /// </summary>
    private void tsbDelete_Click(object sender, EventArgs e)
    {
        this.treeOpcUA.RemoveSelected(sender, e);
    }
    private void tsbCopy_Click(object sender, EventArgs e)
    {
        this.treeOpcUA.CopySelected(sender, e);
    }
    private void tsbPaste_Click(object sender, EventArgs e)
    {
        this.treeOpcUA.PasteCopied(sender, e);
    }
    private void tsbMapServerMod_Click(object sender, EventArgs e)
    {
        this.treeOpcUA.AssignToModules(sender, e);
    }
    /// <summary>
    /// Like the auto-publish box, a change from the user immediately switches the stored mode
    /// between NodeId and BrowseNames and rebuilds the tree; during iomax it is ignored.
    /// </summary>
    private void ckBrowseNamesForNodeId_CheckedChanged(object sender, EventArgs e)
    {
        if (loading)
            return;
        serverConfig.iocx = ckBrowseNamesForNodeId.Checked ? iocanu.NodeId : iocanu.BrowseNames;
        propGridCtrl.SelectedObject = null;
        treeOpcUA.RebuildTree();
    }
    /// <summary>
    /// treeOpcUA is disposed explicitly alongside the designer container; base.Dispose runs
    /// afterwards in every case.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.components?.Dispose();
            this.treeOpcUA?.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Designer layout. The tab order is Configuration, Tags, Diagnostics, so index 0 selects the
    /// configuration tab; the Hostname column's text editor assigned here is replaced in the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomanr));
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
        this.label3 = new System.Windows.Forms.Label();
        this.tbUpdateTime = new System.Windows.Forms.TextBox();
        this.btOpenLogFile = new System.Windows.Forms.Button();
        this.gridCtrlSubscriptions = new DevExpress.XtraGrid.GridControl();
        this.gridViewSubscriptions = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colSubscrId = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSubscrMonItemCount = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSubscrPublInterval = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSubscrNextSeqNr = new DevExpress.XtraGrid.Columns.GridColumn();
        this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.label1 = new System.Windows.Forms.Label();
        this.gridCtrlSessions = new DevExpress.XtraGrid.GridControl();
        this.gridViewSessions = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colSessionName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSessionID = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSessionLastMsgTime = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSessionLogPol = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSessionSecPol = new DevExpress.XtraGrid.Columns.GridColumn();
        this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.label12 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.tbStatus = new System.Windows.Forms.TextBox();
        this.tabTags = new Crownwood.DotNetMagic.Controls.TabPage();
        this.scMain = new System.Windows.Forms.SplitContainer();
        this.panelTags = new System.Windows.Forms.Panel();
        this.treeOpcUA = new OpcUaServerTreeControl();
        this.tsTags = new System.Windows.Forms.ToolStrip();
        this.tsbNew = new System.Windows.Forms.ToolStripButton();
        this.tsbImportNodeSet = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbDelete = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbCopy = new System.Windows.Forms.ToolStripButton();
        this.tsbPaste = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbClearSignals = new System.Windows.Forms.ToolStripButton();
        this.tsbMapServerMod = new System.Windows.Forms.ToolStripButton();
        this.propGridCtrl = new DevExpress.XtraVerticalGrid.PropertyGridControl();
        this.pnlCurVal = new System.Windows.Forms.Panel();
        this.tbCurVal = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.collapsibleSplitter1 = new iomr();
        this.treePDASignals = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();
        this.gbTagSettings = new System.Windows.Forms.GroupBox();
        this.ckBrowseNamesForNodeId = new System.Windows.Forms.CheckBox();
        this.cbDescriptionMode = new System.Windows.Forms.ComboBox();
        this.label2 = new System.Windows.Forms.Label();
        this.ckAutoPublish = new System.Windows.Forms.CheckBox();
        this.pbLicense = new System.Windows.Forms.PictureBox();
        this.lbLicense = new System.Windows.Forms.Label();
        this.miniToolStrip = new System.Windows.Forms.ToolStrip();
        this.tabConfiguration = new Crownwood.DotNetMagic.Controls.TabPage();
        this.gbParameters = new System.Windows.Forms.GroupBox();
        this.ckUseMinPublRate = new System.Windows.Forms.CheckBox();
        this.label6 = new System.Windows.Forms.Label();
        this.numMinPublRate = new System.Windows.Forms.NumericUpDown();
        this.lbCertificate = new System.Windows.Forms.Label();
        this.cbDummy = new System.Windows.Forms.ComboBox();
        this.ckStartAcqOnError = new System.Windows.Forms.CheckBox();
        this.gbLogonPolicies = new System.Windows.Forms.GroupBox();
        this.ckLogonCertificate = new System.Windows.Forms.CheckBox();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.tbUsername = new System.Windows.Forms.TextBox();
        this.lbPassword = new System.Windows.Forms.Label();
        this.ckLogonUserPass = new System.Windows.Forms.CheckBox();
        this.ckLogonAnonymous = new System.Windows.Forms.CheckBox();
        this.gbEndpoints = new System.Windows.Forms.GroupBox();
        this.btCopyEndpoint = new System.Windows.Forms.Button();
        this.gridCtrlEndpoints = new DevExpress.XtraGrid.GridControl();
        this.gridViewEndpoints = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colHostname = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.colPort = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
        this.colURI = new DevExpress.XtraGrid.Columns.GridColumn();
        this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.btRemoveEndpoint = new System.Windows.Forms.Button();
        this.btAddEndpoint = new System.Windows.Forms.Button();
        this.gbSecurity = new System.Windows.Forms.GroupBox();
        this.cbAes256Sha256RsaPss = new System.Windows.Forms.ComboBox();
        this.cbAes128Sha256RsaOaep = new System.Windows.Forms.ComboBox();
        this.ckSecAes256Sha256RsaPss = new System.Windows.Forms.CheckBox();
        this.ckSecAes128Sha256RsaOaep = new System.Windows.Forms.CheckBox();
        this.ckSecBasic256Sha256 = new System.Windows.Forms.CheckBox();
        this.cbBasic256Sha256MsgSec = new System.Windows.Forms.ComboBox();
        this.cbBasic256MsgSec = new System.Windows.Forms.ComboBox();
        this.cbBasic128MsgSec = new System.Windows.Forms.ComboBox();
        this.ckSecBasic256 = new System.Windows.Forms.CheckBox();
        this.ckSecBasic128 = new System.Windows.Forms.CheckBox();
        this.ckSecNone = new System.Windows.Forms.CheckBox();
        this.ckEnable = new System.Windows.Forms.CheckBox();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabDiag.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlSubscriptions)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewSubscriptions)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlSessions)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewSessions)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
        this.tabTags.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
        this.scMain.Panel1.SuspendLayout();
        this.scMain.Panel2.SuspendLayout();
        this.scMain.SuspendLayout();
        this.panelTags.SuspendLayout();
        this.tsTags.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propGridCtrl)).BeginInit();
        this.pnlCurVal.SuspendLayout();
        this.gbTagSettings.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbLicense)).BeginInit();
        this.tabConfiguration.SuspendLayout();
        this.gbParameters.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numMinPublRate)).BeginInit();
        this.gbLogonPolicies.SuspendLayout();
        this.gbEndpoints.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlEndpoints)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewEndpoints)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
        this.gbSecurity.SuspendLayout();
        this.tabControl1.SuspendLayout();
        this.SuspendLayout();
        // 
        // imageList
        // 
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        resources.ApplyResources(this.imageList, "imageList");
        this.imageList.TransparentColor = System.Drawing.Color.Magenta;
        // 
        // tabDiag
        // 
        this.tabDiag.Controls.Add(this.label3);
        this.tabDiag.Controls.Add(this.tbUpdateTime);
        this.tabDiag.Controls.Add(this.btOpenLogFile);
        this.tabDiag.Controls.Add(this.gridCtrlSubscriptions);
        this.tabDiag.Controls.Add(this.label1);
        this.tabDiag.Controls.Add(this.gridCtrlSessions);
        this.tabDiag.Controls.Add(this.label12);
        this.tabDiag.Controls.Add(this.label10);
        this.tabDiag.Controls.Add(this.tbStatus);
        this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabDiag, "tabDiag");
        this.tabDiag.Name = "tabDiag";
        this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
        this.tabDiag.Selected = false;
        this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbUpdateTime
        // 
        resources.ApplyResources(this.tbUpdateTime, "tbUpdateTime");
        this.tbUpdateTime.Name = "tbUpdateTime";
        this.tbUpdateTime.ReadOnly = true;
        // 
        // btOpenLogFile
        // 
        resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
        this.btOpenLogFile.Name = "btOpenLogFile";
        this.btOpenLogFile.UseVisualStyleBackColor = true;
        this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
        // 
        // gridCtrlSubscriptions
        // 
        resources.ApplyResources(this.gridCtrlSubscriptions, "gridCtrlSubscriptions");
        this.gridCtrlSubscriptions.MainView = this.gridViewSubscriptions;
        this.gridCtrlSubscriptions.Name = "gridCtrlSubscriptions";
        this.gridCtrlSubscriptions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSubscriptions,
            this.gridView2});
        // 
        // gridViewSubscriptions
        // 
        this.gridViewSubscriptions.Appearance.Row.Options.UseTextOptions = true;
        this.gridViewSubscriptions.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.gridViewSubscriptions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSubscrId,
            this.colSubscrMonItemCount,
            this.colSubscrPublInterval,
            this.colSubscrNextSeqNr});
        this.gridViewSubscriptions.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridViewSubscriptions.GridControl = this.gridCtrlSubscriptions;
        this.gridViewSubscriptions.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.gridViewSubscriptions.Name = "gridViewSubscriptions";
        this.gridViewSubscriptions.OptionsBehavior.AutoPopulateColumns = false;
        this.gridViewSubscriptions.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridViewSubscriptions.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridViewSubscriptions.OptionsBehavior.Editable = false;
        this.gridViewSubscriptions.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridViewSubscriptions.OptionsCustomization.AllowFilter = false;
        this.gridViewSubscriptions.OptionsCustomization.AllowGroup = false;
        this.gridViewSubscriptions.OptionsCustomization.AllowSort = false;
        this.gridViewSubscriptions.OptionsDetail.AllowZoomDetail = false;
        this.gridViewSubscriptions.OptionsDetail.EnableMasterViewMode = false;
        this.gridViewSubscriptions.OptionsMenu.EnableColumnMenu = false;
        this.gridViewSubscriptions.OptionsMenu.EnableFooterMenu = false;
        this.gridViewSubscriptions.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridViewSubscriptions.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridViewSubscriptions.OptionsNavigation.UseTabKey = false;
        this.gridViewSubscriptions.OptionsPrint.AutoWidth = false;
        this.gridViewSubscriptions.OptionsPrint.ExpandAllGroups = false;
        this.gridViewSubscriptions.OptionsPrint.PrintFooter = false;
        this.gridViewSubscriptions.OptionsPrint.PrintGroupFooter = false;
        this.gridViewSubscriptions.OptionsPrint.PrintHeader = false;
        this.gridViewSubscriptions.OptionsPrint.PrintHorzLines = false;
        this.gridViewSubscriptions.OptionsPrint.PrintVertLines = false;
        this.gridViewSubscriptions.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridViewSubscriptions.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridViewSubscriptions.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridViewSubscriptions.OptionsView.ShowDetailButtons = false;
        this.gridViewSubscriptions.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewSubscriptions.OptionsView.ShowGroupPanel = false;
        this.gridViewSubscriptions.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
        // 
        // colSubscrId
        // 
        resources.ApplyResources(this.colSubscrId, "colSubscrId");
        this.colSubscrId.FieldName = "ID";
        this.colSubscrId.Name = "colSubscrId";
        // 
        // colSubscrMonItemCount
        // 
        resources.ApplyResources(this.colSubscrMonItemCount, "colSubscrMonItemCount");
        this.colSubscrMonItemCount.FieldName = "MonitoredItemCount";
        this.colSubscrMonItemCount.Name = "colSubscrMonItemCount";
        // 
        // colSubscrPublInterval
        // 
        resources.ApplyResources(this.colSubscrPublInterval, "colSubscrPublInterval");
        this.colSubscrPublInterval.DisplayFormat.FormatString = "{0} ms";
        this.colSubscrPublInterval.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colSubscrPublInterval.FieldName = "PublishingInterval";
        this.colSubscrPublInterval.Name = "colSubscrPublInterval";
        // 
        // colSubscrNextSeqNr
        // 
        resources.ApplyResources(this.colSubscrNextSeqNr, "colSubscrNextSeqNr");
        this.colSubscrNextSeqNr.FieldName = "NextSequenceNumber";
        this.colSubscrNextSeqNr.Name = "colSubscrNextSeqNr";
        // 
        // gridView2
        // 
        this.gridView2.GridControl = this.gridCtrlSubscriptions;
        this.gridView2.Name = "gridView2";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // gridCtrlSessions
        // 
        resources.ApplyResources(this.gridCtrlSessions, "gridCtrlSessions");
        this.gridCtrlSessions.MainView = this.gridViewSessions;
        this.gridCtrlSessions.Name = "gridCtrlSessions";
        this.gridCtrlSessions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSessions,
            this.gridView1});
        // 
        // gridViewSessions
        // 
        this.gridViewSessions.Appearance.Row.Options.UseTextOptions = true;
        this.gridViewSessions.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.gridViewSessions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSessionName,
            this.colSessionID,
            this.colSessionLastMsgTime,
            this.colSessionLogPol,
            this.colSessionSecPol});
        this.gridViewSessions.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridViewSessions.GridControl = this.gridCtrlSessions;
        this.gridViewSessions.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.gridViewSessions.Name = "gridViewSessions";
        this.gridViewSessions.OptionsBehavior.AutoPopulateColumns = false;
        this.gridViewSessions.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridViewSessions.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridViewSessions.OptionsBehavior.Editable = false;
        this.gridViewSessions.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridViewSessions.OptionsCustomization.AllowFilter = false;
        this.gridViewSessions.OptionsCustomization.AllowGroup = false;
        this.gridViewSessions.OptionsCustomization.AllowSort = false;
        this.gridViewSessions.OptionsDetail.AllowZoomDetail = false;
        this.gridViewSessions.OptionsDetail.EnableMasterViewMode = false;
        this.gridViewSessions.OptionsMenu.EnableColumnMenu = false;
        this.gridViewSessions.OptionsMenu.EnableFooterMenu = false;
        this.gridViewSessions.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridViewSessions.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridViewSessions.OptionsNavigation.UseTabKey = false;
        this.gridViewSessions.OptionsPrint.AutoWidth = false;
        this.gridViewSessions.OptionsPrint.ExpandAllGroups = false;
        this.gridViewSessions.OptionsPrint.PrintFooter = false;
        this.gridViewSessions.OptionsPrint.PrintGroupFooter = false;
        this.gridViewSessions.OptionsPrint.PrintHeader = false;
        this.gridViewSessions.OptionsPrint.PrintHorzLines = false;
        this.gridViewSessions.OptionsPrint.PrintVertLines = false;
        this.gridViewSessions.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridViewSessions.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridViewSessions.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridViewSessions.OptionsView.ShowDetailButtons = false;
        this.gridViewSessions.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewSessions.OptionsView.ShowGroupPanel = false;
        this.gridViewSessions.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
        this.gridViewSessions.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewSessions_CustomDrawCell);
        this.gridViewSessions.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewSessions_FocusedRowChanged);
        // 
        // colSessionName
        // 
        resources.ApplyResources(this.colSessionName, "colSessionName");
        this.colSessionName.FieldName = "Name";
        this.colSessionName.Name = "colSessionName";
        // 
        // colSessionID
        // 
        resources.ApplyResources(this.colSessionID, "colSessionID");
        this.colSessionID.FieldName = "ID";
        this.colSessionID.Name = "colSessionID";
        // 
        // colSessionLastMsgTime
        // 
        resources.ApplyResources(this.colSessionLastMsgTime, "colSessionLastMsgTime");
        this.colSessionLastMsgTime.FieldName = "LastMessageTime";
        this.colSessionLastMsgTime.Name = "colSessionLastMsgTime";
        // 
        // colSessionLogPol
        // 
        resources.ApplyResources(this.colSessionLogPol, "colSessionLogPol");
        this.colSessionLogPol.FieldName = "LogonPolicy";
        this.colSessionLogPol.Name = "colSessionLogPol";
        // 
        // colSessionSecPol
        // 
        resources.ApplyResources(this.colSessionSecPol, "colSessionSecPol");
        this.colSessionSecPol.FieldName = "SecurityPolicy";
        this.colSessionSecPol.Name = "colSessionSecPol";
        // 
        // gridView1
        // 
        this.gridView1.GridControl = this.gridCtrlSessions;
        this.gridView1.Name = "gridView1";
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        this.tbStatus.ReadOnly = true;
        // 
        // tabTags
        // 
        this.tabTags.Controls.Add(this.scMain);
        this.tabTags.Controls.Add(this.gbTagSettings);
        this.tabTags.Controls.Add(this.pbLicense);
        this.tabTags.Controls.Add(this.lbLicense);
        this.tabTags.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabTags, "tabTags");
        this.tabTags.Name = "tabTags";
        this.tabTags.SelectBackColor = System.Drawing.Color.Empty;
        this.tabTags.Selected = false;
        this.tabTags.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // scMain
        // 
        resources.ApplyResources(this.scMain, "scMain");
        this.scMain.Name = "scMain";
        // 
        // scMain.Panel1
        // 
        this.scMain.Panel1.Controls.Add(this.panelTags);
        // 
        // scMain.Panel2
        // 
        this.scMain.Panel2.Controls.Add(this.propGridCtrl);
        this.scMain.Panel2.Controls.Add(this.pnlCurVal);
        this.scMain.Panel2.Controls.Add(this.collapsibleSplitter1);
        this.scMain.Panel2.Controls.Add(this.treePDASignals);
        // 
        // panelTags
        // 
        this.panelTags.Controls.Add(this.treeOpcUA);
        this.panelTags.Controls.Add(this.tsTags);
        resources.ApplyResources(this.panelTags, "panelTags");
        this.panelTags.Name = "panelTags";
        // 
        // treeOpcUA
        // 
        this.treeOpcUA.AllowDrop = true;
        this.treeOpcUA.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.Standard;
        this.treeOpcUA.Configuration = (iocaoe)null;
        resources.ApplyResources(this.treeOpcUA, "treeOpcUA");
        this.treeOpcUA.FocusNode = null;
        this.treeOpcUA.HideLineNodes = null;
        this.treeOpcUA.HotBackColor = System.Drawing.Color.Empty;
        this.treeOpcUA.HotForeColor = System.Drawing.Color.Empty;
        this.treeOpcUA.HotTrack = false;
        this.treeOpcUA.IoConfig = (iocagx)null;
        this.treeOpcUA.LabelEdit = false;
        this.treeOpcUA.Name = "treeOpcUA";
        this.treeOpcUA.PathSeparator = "^";
        this.treeOpcUA.SelectedNode = null;
        this.treeOpcUA.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
        this.treeOpcUA.SelectOnGotFocus = true;
        this.treeOpcUA.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeOpcUA_AfterSelect);
        this.treeOpcUA.AfterDeselect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeOpcUA_AfterDeselect);
        // 
        // tsTags
        // 
        this.tsTags.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbImportNodeSet,
            this.toolStripSeparator2,
            this.tsbDelete,
            this.toolStripSeparator1,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator3,
            this.tsbClearSignals,
            this.tsbMapServerMod});
        resources.ApplyResources(this.tsTags, "tsTags");
        this.tsTags.Name = "tsTags";
        // 
        // tsbNew
        // 
        this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbNew.Image = qualelia.Client.IOManagerResources.iomajk;
        resources.ApplyResources(this.tsbNew, "tsbNew");
        this.tsbNew.Name = "tsbNew";
        this.tsbNew.Click += new System.EventHandler(this.tsbNew_Click);
        // 
        // tsbImportNodeSet
        // 
        this.tsbImportNodeSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbImportNodeSet.Image = qualelia.Client.IOManagerResources.iomn;
        resources.ApplyResources(this.tsbImportNodeSet, "tsbImportNodeSet");
        this.tsbImportNodeSet.Name = "tsbImportNodeSet";
        this.tsbImportNodeSet.Click += new System.EventHandler(this.tsbImportNodeSet_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
        // 
        // tsbDelete
        // 
        this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbDelete.Image = qualelia.Client.IOManagerResources.iomatd;
        resources.ApplyResources(this.tsbDelete, "tsbDelete");
        this.tsbDelete.Name = "tsbDelete";
        this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        // 
        // tsbCopy
        // 
        this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbCopy.Image = qualelia.Client.IOManagerResources.iomhv;
        resources.ApplyResources(this.tsbCopy, "tsbCopy");
        this.tsbCopy.Name = "tsbCopy";
        this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
        // 
        // tsbPaste
        // 
        this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbPaste.Image = qualelia.Client.IOManagerResources.iomany;
        resources.ApplyResources(this.tsbPaste, "tsbPaste");
        this.tsbPaste.Name = "tsbPaste";
        this.tsbPaste.Click += new System.EventHandler(this.tsbPaste_Click);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
        // 
        // tsbClearSignals
        // 
        this.tsbClearSignals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbClearSignals.Image = qualelia.Client.IOManagerResources.iomaxm;
        resources.ApplyResources(this.tsbClearSignals, "tsbClearSignals");
        this.tsbClearSignals.Name = "tsbClearSignals";
        this.tsbClearSignals.Click += new System.EventHandler(this.tsbClearSignals_Click);
        // 
        // tsbMapServerMod
        // 
        this.tsbMapServerMod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbMapServerMod.Image = qualelia.Client.IOManagerResources.iomaba;
        resources.ApplyResources(this.tsbMapServerMod, "tsbMapServerMod");
        this.tsbMapServerMod.Name = "tsbMapServerMod";
        this.tsbMapServerMod.Click += new System.EventHandler(this.tsbMapServerMod_Click);
        // 
        // propGridCtrl
        // 
        resources.ApplyResources(this.propGridCtrl, "propGridCtrl");
        this.propGridCtrl.Name = "propGridCtrl";
        this.propGridCtrl.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
        this.propGridCtrl.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(this.propGridCtrl_CellValueChanged);
        // 
        // pnlCurVal
        // 
        this.pnlCurVal.Controls.Add(this.tbCurVal);
        this.pnlCurVal.Controls.Add(this.label4);
        resources.ApplyResources(this.pnlCurVal, "pnlCurVal");
        this.pnlCurVal.Name = "pnlCurVal";
        // 
        // tbCurVal
        // 
        resources.ApplyResources(this.tbCurVal, "tbCurVal");
        this.tbCurVal.Name = "tbCurVal";
        this.tbCurVal.ReadOnly = true;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // collapsibleSplitter1
        // 
        this.collapsibleSplitter1.ioma = 20;
        this.collapsibleSplitter1.iomb = 20;
        this.collapsibleSplitter1.ioma = System.Windows.Forms.Border3DStyle.Flat;
        this.collapsibleSplitter1.ioma = this.treePDASignals;
        resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
        this.collapsibleSplitter1.iomc = false;
        this.collapsibleSplitter1.Name = "collapsibleSplitter1";
        this.collapsibleSplitter1.TabStop = false;
        this.collapsibleSplitter1.iomb = false;
        this.collapsibleSplitter1.ioma = global::iomp.iomb;
        // 
        // treePDASignals
        // 
        this.treePDASignals.AllowInvalids = false;
        this.treePDASignals.BlockedModuleNr = -1;
        this.treePDASignals.BlockedModuleType = -1;
        this.treePDASignals.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(this.treePDASignals, "treePDASignals");
        this.treePDASignals.EmptyNodeImageIndex = 23;
        this.treePDASignals.EmptyNodeText = "No server connected";
        this.treePDASignals.ExpandVectors = false;
        this.treePDASignals.Name = "treePDASignals";
        this.treePDASignals.ShowComment2 = true;
        // 
        // gbTagSettings
        // 
        this.gbTagSettings.Controls.Add(this.ckBrowseNamesForNodeId);
        this.gbTagSettings.Controls.Add(this.cbDescriptionMode);
        this.gbTagSettings.Controls.Add(this.label2);
        this.gbTagSettings.Controls.Add(this.ckAutoPublish);
        resources.ApplyResources(this.gbTagSettings, "gbTagSettings");
        this.gbTagSettings.Name = "gbTagSettings";
        this.gbTagSettings.TabStop = false;
        // 
        // ckBrowseNamesForNodeId
        // 
        resources.ApplyResources(this.ckBrowseNamesForNodeId, "ckBrowseNamesForNodeId");
        this.ckBrowseNamesForNodeId.Name = "ckBrowseNamesForNodeId";
        this.ckBrowseNamesForNodeId.UseVisualStyleBackColor = true;
        this.ckBrowseNamesForNodeId.CheckedChanged += new System.EventHandler(this.ckBrowseNamesForNodeId_CheckedChanged);
        // 
        // cbDescriptionMode
        // 
        this.cbDescriptionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbDescriptionMode.FormattingEnabled = true;
        resources.ApplyResources(this.cbDescriptionMode, "cbDescriptionMode");
        this.cbDescriptionMode.Name = "cbDescriptionMode";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // ckAutoPublish
        // 
        resources.ApplyResources(this.ckAutoPublish, "ckAutoPublish");
        this.ckAutoPublish.Name = "ckAutoPublish";
        this.ckAutoPublish.UseVisualStyleBackColor = true;
        this.ckAutoPublish.CheckedChanged += new System.EventHandler(this.ckAutoPublish_CheckedChanged);
        // 
        // pbLicense
        // 
        resources.ApplyResources(this.pbLicense, "pbLicense");
        this.pbLicense.Name = "pbLicense";
        this.pbLicense.TabStop = false;
        // 
        // lbLicense
        // 
        resources.ApplyResources(this.lbLicense, "lbLicense");
        this.lbLicense.Name = "lbLicense";
        // 
        // miniToolStrip
        // 
        this.miniToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonDropDown;
        this.miniToolStrip.CanOverflow = false;
        this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
        this.miniToolStrip.Name = "miniToolStrip";
        // 
        // tabConfiguration
        // 
        this.tabConfiguration.Controls.Add(this.gbParameters);
        this.tabConfiguration.Controls.Add(this.lbCertificate);
        this.tabConfiguration.Controls.Add(this.cbDummy);
        this.tabConfiguration.Controls.Add(this.ckStartAcqOnError);
        this.tabConfiguration.Controls.Add(this.gbLogonPolicies);
        this.tabConfiguration.Controls.Add(this.gbEndpoints);
        this.tabConfiguration.Controls.Add(this.gbSecurity);
        this.tabConfiguration.Controls.Add(this.ckEnable);
        this.tabConfiguration.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
        this.tabConfiguration.Name = "tabConfiguration";
        this.tabConfiguration.SelectBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // gbParameters
        // 
        this.gbParameters.Controls.Add(this.ckUseMinPublRate);
        this.gbParameters.Controls.Add(this.label6);
        this.gbParameters.Controls.Add(this.numMinPublRate);
        resources.ApplyResources(this.gbParameters, "gbParameters");
        this.gbParameters.Name = "gbParameters";
        this.gbParameters.TabStop = false;
        // 
        // ckUseMinPublRate
        // 
        resources.ApplyResources(this.ckUseMinPublRate, "ckUseMinPublRate");
        this.ckUseMinPublRate.Name = "ckUseMinPublRate";
        this.ckUseMinPublRate.UseVisualStyleBackColor = true;
        this.ckUseMinPublRate.CheckedChanged += new System.EventHandler(this.ckUseMinPublRate_CheckedChanged);
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // numMinPublRate
        // 
        resources.ApplyResources(this.numMinPublRate, "numMinPublRate");
        this.numMinPublRate.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
        this.numMinPublRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.numMinPublRate.Name = "numMinPublRate";
        this.numMinPublRate.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // lbCertificate
        // 
        resources.ApplyResources(this.lbCertificate, "lbCertificate");
        this.lbCertificate.Name = "lbCertificate";
        // 
        // cbDummy
        // 
        this.cbDummy.FormattingEnabled = true;
        resources.ApplyResources(this.cbDummy, "cbDummy");
        this.cbDummy.Name = "cbDummy";
        // 
        // ckStartAcqOnError
        // 
        resources.ApplyResources(this.ckStartAcqOnError, "ckStartAcqOnError");
        this.ckStartAcqOnError.Name = "ckStartAcqOnError";
        this.ckStartAcqOnError.UseVisualStyleBackColor = true;
        // 
        // gbLogonPolicies
        // 
        this.gbLogonPolicies.Controls.Add(this.ckLogonCertificate);
        this.gbLogonPolicies.Controls.Add(this.tbPassDummy);
        this.gbLogonPolicies.Controls.Add(this.tbUsername);
        this.gbLogonPolicies.Controls.Add(this.lbPassword);
        this.gbLogonPolicies.Controls.Add(this.ckLogonUserPass);
        this.gbLogonPolicies.Controls.Add(this.ckLogonAnonymous);
        resources.ApplyResources(this.gbLogonPolicies, "gbLogonPolicies");
        this.gbLogonPolicies.Name = "gbLogonPolicies";
        this.gbLogonPolicies.TabStop = false;
        // 
        // ckLogonCertificate
        // 
        resources.ApplyResources(this.ckLogonCertificate, "ckLogonCertificate");
        this.ckLogonCertificate.Name = "ckLogonCertificate";
        this.ckLogonCertificate.UseVisualStyleBackColor = true;
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        // 
        // tbUsername
        // 
        resources.ApplyResources(this.tbUsername, "tbUsername");
        this.tbUsername.Name = "tbUsername";
        // 
        // lbPassword
        // 
        resources.ApplyResources(this.lbPassword, "lbPassword");
        this.lbPassword.Name = "lbPassword";
        // 
        // ckLogonUserPass
        // 
        resources.ApplyResources(this.ckLogonUserPass, "ckLogonUserPass");
        this.ckLogonUserPass.Name = "ckLogonUserPass";
        this.ckLogonUserPass.UseVisualStyleBackColor = true;
        this.ckLogonUserPass.CheckedChanged += new System.EventHandler(this.ckLogonUserPass_CheckedChanged);
        // 
        // ckLogonAnonymous
        // 
        resources.ApplyResources(this.ckLogonAnonymous, "ckLogonAnonymous");
        this.ckLogonAnonymous.Name = "ckLogonAnonymous";
        this.ckLogonAnonymous.UseVisualStyleBackColor = true;
        // 
        // gbEndpoints
        // 
        this.gbEndpoints.Controls.Add(this.btCopyEndpoint);
        this.gbEndpoints.Controls.Add(this.gridCtrlEndpoints);
        this.gbEndpoints.Controls.Add(this.btRemoveEndpoint);
        this.gbEndpoints.Controls.Add(this.btAddEndpoint);
        resources.ApplyResources(this.gbEndpoints, "gbEndpoints");
        this.gbEndpoints.Name = "gbEndpoints";
        this.gbEndpoints.TabStop = false;
        // 
        // btCopyEndpoint
        // 
        resources.ApplyResources(this.btCopyEndpoint, "btCopyEndpoint");
        this.btCopyEndpoint.Image = qualelia.Client.IOManagerResources.iomhv;
        this.btCopyEndpoint.Name = "btCopyEndpoint";
        this.btCopyEndpoint.UseVisualStyleBackColor = true;
        this.btCopyEndpoint.Click += new System.EventHandler(this.btCopyEndpoint_Click);
        // 
        // gridCtrlEndpoints
        // 
        resources.ApplyResources(this.gridCtrlEndpoints, "gridCtrlEndpoints");
        this.gridCtrlEndpoints.MainView = this.gridViewEndpoints;
        this.gridCtrlEndpoints.Name = "gridCtrlEndpoints";
        this.gridCtrlEndpoints.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit1});
        this.gridCtrlEndpoints.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewEndpoints,
            this.gridView3});
        // 
        // gridViewEndpoints
        // 
        this.gridViewEndpoints.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colHostname,
            this.colPort,
            this.colURI});
        this.gridViewEndpoints.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridViewEndpoints.GridControl = this.gridCtrlEndpoints;
        resources.ApplyResources(this.gridViewEndpoints, "gridViewEndpoints");
        this.gridViewEndpoints.Name = "gridViewEndpoints";
        this.gridViewEndpoints.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridViewEndpoints.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridViewEndpoints.OptionsCustomization.AllowColumnMoving = false;
        this.gridViewEndpoints.OptionsCustomization.AllowFilter = false;
        this.gridViewEndpoints.OptionsCustomization.AllowSort = false;
        this.gridViewEndpoints.OptionsMenu.EnableColumnMenu = false;
        this.gridViewEndpoints.OptionsMenu.EnableFooterMenu = false;
        this.gridViewEndpoints.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridViewEndpoints.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridViewEndpoints.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridViewEndpoints.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridViewEndpoints.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridViewEndpoints.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewEndpoints.OptionsView.ShowGroupPanel = false;
        // 
        // colHostname
        // 
        resources.ApplyResources(this.colHostname, "colHostname");
        this.colHostname.ColumnEdit = this.repositoryItemTextEdit1;
        this.colHostname.FieldName = "IPAddress";
        this.colHostname.Name = "colHostname";
        // 
        // repositoryItemTextEdit1
        // 
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // colPort
        // 
        resources.ApplyResources(this.colPort, "colPort");
        this.colPort.ColumnEdit = this.repositoryItemSpinEdit1;
        this.colPort.FieldName = "PortNr";
        this.colPort.Name = "colPort";
        // 
        // repositoryItemSpinEdit1
        // 
        resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
        this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
        this.repositoryItemSpinEdit1.IsFloatValue = false;
        this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
        this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
        // 
        // colURI
        // 
        resources.ApplyResources(this.colURI, "colURI");
        this.colURI.ColumnEdit = this.repositoryItemTextEdit1;
        this.colURI.FieldName = "EndpointURI";
        this.colURI.Name = "colURI";
        this.colURI.OptionsColumn.ReadOnly = true;
        // 
        // gridView3
        // 
        this.gridView3.GridControl = this.gridCtrlEndpoints;
        this.gridView3.Name = "gridView3";
        // 
        // btRemoveEndpoint
        // 
        resources.ApplyResources(this.btRemoveEndpoint, "btRemoveEndpoint");
        this.btRemoveEndpoint.Image = qualelia.Client.IOManagerResources.iomatd;
        this.btRemoveEndpoint.Name = "btRemoveEndpoint";
        this.btRemoveEndpoint.UseVisualStyleBackColor = true;
        this.btRemoveEndpoint.Click += new System.EventHandler(this.btRemoveEndpoint_Click);
        // 
        // btAddEndpoint
        // 
        resources.ApplyResources(this.btAddEndpoint, "btAddEndpoint");
        this.btAddEndpoint.Image = qualelia.Client.IOManagerResources.iomn;
        this.btAddEndpoint.Name = "btAddEndpoint";
        this.btAddEndpoint.UseVisualStyleBackColor = true;
        this.btAddEndpoint.Click += new System.EventHandler(this.btAddEndpoint_Click);
        // 
        // gbSecurity
        // 
        this.gbSecurity.Controls.Add(this.cbAes256Sha256RsaPss);
        this.gbSecurity.Controls.Add(this.cbAes128Sha256RsaOaep);
        this.gbSecurity.Controls.Add(this.ckSecAes256Sha256RsaPss);
        this.gbSecurity.Controls.Add(this.ckSecAes128Sha256RsaOaep);
        this.gbSecurity.Controls.Add(this.ckSecBasic256Sha256);
        this.gbSecurity.Controls.Add(this.cbBasic256Sha256MsgSec);
        this.gbSecurity.Controls.Add(this.cbBasic256MsgSec);
        this.gbSecurity.Controls.Add(this.cbBasic128MsgSec);
        this.gbSecurity.Controls.Add(this.ckSecBasic256);
        this.gbSecurity.Controls.Add(this.ckSecBasic128);
        this.gbSecurity.Controls.Add(this.ckSecNone);
        resources.ApplyResources(this.gbSecurity, "gbSecurity");
        this.gbSecurity.Name = "gbSecurity";
        this.gbSecurity.TabStop = false;
        // 
        // cbAes256Sha256RsaPss
        // 
        this.cbAes256Sha256RsaPss.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbAes256Sha256RsaPss.FormattingEnabled = true;
        resources.ApplyResources(this.cbAes256Sha256RsaPss, "cbAes256Sha256RsaPss");
        this.cbAes256Sha256RsaPss.Name = "cbAes256Sha256RsaPss";
        // 
        // cbAes128Sha256RsaOaep
        // 
        this.cbAes128Sha256RsaOaep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbAes128Sha256RsaOaep.FormattingEnabled = true;
        resources.ApplyResources(this.cbAes128Sha256RsaOaep, "cbAes128Sha256RsaOaep");
        this.cbAes128Sha256RsaOaep.Name = "cbAes128Sha256RsaOaep";
        // 
        // ckSecAes256Sha256RsaPss
        // 
        resources.ApplyResources(this.ckSecAes256Sha256RsaPss, "ckSecAes256Sha256RsaPss");
        this.ckSecAes256Sha256RsaPss.Name = "ckSecAes256Sha256RsaPss";
        this.ckSecAes256Sha256RsaPss.UseVisualStyleBackColor = true;
        this.ckSecAes256Sha256RsaPss.CheckedChanged += new System.EventHandler(this.ckSecAes256Sha256RsaPss_CheckedChanged);
        // 
        // ckSecAes128Sha256RsaOaep
        // 
        resources.ApplyResources(this.ckSecAes128Sha256RsaOaep, "ckSecAes128Sha256RsaOaep");
        this.ckSecAes128Sha256RsaOaep.Name = "ckSecAes128Sha256RsaOaep";
        this.ckSecAes128Sha256RsaOaep.UseVisualStyleBackColor = true;
        this.ckSecAes128Sha256RsaOaep.CheckedChanged += new System.EventHandler(this.ckSecAes128Sha256RsaOaep_CheckedChanged);
        // 
        // ckSecBasic256Sha256
        // 
        resources.ApplyResources(this.ckSecBasic256Sha256, "ckSecBasic256Sha256");
        this.ckSecBasic256Sha256.Name = "ckSecBasic256Sha256";
        this.ckSecBasic256Sha256.UseVisualStyleBackColor = true;
        this.ckSecBasic256Sha256.CheckedChanged += new System.EventHandler(this.ckSecBasic256Sha256_CheckedChanged);
        // 
        // cbBasic256Sha256MsgSec
        // 
        this.cbBasic256Sha256MsgSec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbBasic256Sha256MsgSec.FormattingEnabled = true;
        resources.ApplyResources(this.cbBasic256Sha256MsgSec, "cbBasic256Sha256MsgSec");
        this.cbBasic256Sha256MsgSec.Name = "cbBasic256Sha256MsgSec";
        // 
        // cbBasic256MsgSec
        // 
        this.cbBasic256MsgSec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbBasic256MsgSec.FormattingEnabled = true;
        resources.ApplyResources(this.cbBasic256MsgSec, "cbBasic256MsgSec");
        this.cbBasic256MsgSec.Name = "cbBasic256MsgSec";
        // 
        // cbBasic128MsgSec
        // 
        this.cbBasic128MsgSec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbBasic128MsgSec.FormattingEnabled = true;
        resources.ApplyResources(this.cbBasic128MsgSec, "cbBasic128MsgSec");
        this.cbBasic128MsgSec.Name = "cbBasic128MsgSec";
        // 
        // ckSecBasic256
        // 
        resources.ApplyResources(this.ckSecBasic256, "ckSecBasic256");
        this.ckSecBasic256.Name = "ckSecBasic256";
        this.ckSecBasic256.UseVisualStyleBackColor = true;
        this.ckSecBasic256.CheckedChanged += new System.EventHandler(this.ckSecBasic256_CheckedChanged);
        // 
        // ckSecBasic128
        // 
        resources.ApplyResources(this.ckSecBasic128, "ckSecBasic128");
        this.ckSecBasic128.Name = "ckSecBasic128";
        this.ckSecBasic128.UseVisualStyleBackColor = true;
        this.ckSecBasic128.CheckedChanged += new System.EventHandler(this.ckSecBasic128_CheckedChanged);
        // 
        // ckSecNone
        // 
        resources.ApplyResources(this.ckSecNone, "ckSecNone");
        this.ckSecNone.Name = "ckSecNone";
        this.ckSecNone.UseVisualStyleBackColor = true;
        // 
        // ckEnable
        // 
        resources.ApplyResources(this.ckEnable, "ckEnable");
        this.ckEnable.Name = "ckEnable";
        this.ckEnable.UseVisualStyleBackColor = true;
        this.ckEnable.CheckedChanged += new System.EventHandler(this.ckEnable_CheckedChanged);
        // 
        // tabControl1
        // 
        this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.IDEPixelBorder = true;
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowArrows = false;
        this.tabControl1.ShowClose = false;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfiguration,
            this.tabTags,
            this.tabDiag});
        this.tabControl1.TextTips = true;
        this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "OpcUAServerConfigControl";
        this.tabDiag.ResumeLayout(false);
        this.tabDiag.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlSubscriptions)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewSubscriptions)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlSessions)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewSessions)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
        this.tabTags.ResumeLayout(false);
        this.scMain.Panel1.ResumeLayout(false);
        this.scMain.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
        this.scMain.ResumeLayout(false);
        this.panelTags.ResumeLayout(false);
        this.panelTags.PerformLayout();
        this.tsTags.ResumeLayout(false);
        this.tsTags.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propGridCtrl)).EndInit();
        this.pnlCurVal.ResumeLayout(false);
        this.pnlCurVal.PerformLayout();
        this.gbTagSettings.ResumeLayout(false);
        this.gbTagSettings.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbLicense)).EndInit();
        this.tabConfiguration.ResumeLayout(false);
        this.tabConfiguration.PerformLayout();
        this.gbParameters.ResumeLayout(false);
        this.gbParameters.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numMinPublRate)).EndInit();
        this.gbLogonPolicies.ResumeLayout(false);
        this.gbLogonPolicies.PerformLayout();
        this.gbEndpoints.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlEndpoints)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewEndpoints)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
        this.gbSecurity.ResumeLayout(false);
        this.gbSecurity.PerformLayout();
        this.tabControl1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    /// <summary>
    /// Read-only grid row for one client session, giving the fields of the wrapped session record
    /// as display strings and empty strings while no record is held.
    /// </summary>
    private class OpcUaServerClientDiag
    {
        private COpcUAServerSessionDiag sessionDiag;

        /// <summary>
        /// The field is nulled first so the update that follows always stores the given record.
        /// </summary>
        public OpcUaServerClientDiag(COpcUAServerSessionDiag sessionDiag)
        {
            this.sessionDiag = null;
            UpdateSessionDiag(sessionDiag);
        }


        /// <summary>
        /// Returns true and stores newDiag unless both records exist and have the same Name, Id and
        /// LastContactTime. Changes to other fields alone return false and keep the old record.
        /// </summary>
        public bool UpdateSessionDiag(COpcUAServerSessionDiag newDiag)
        {
            if (this.sessionDiag != null && newDiag != null && this.sessionDiag.Name == newDiag.Name && this.sessionDiag.Id == newDiag.Id && this.sessionDiag.LastContactTime == newDiag.LastContactTime)
            {
                return false;
            }
            this.sessionDiag = newDiag;
            return true;
        }

        public string Name
        {
            get
            {
                if (sessionDiag != null)
                    return sessionDiag.Name;
                return "";
            }
        }
        public string ID
        {
            get
            {
                if (sessionDiag != null)
                    return sessionDiag.Id;
                return "";
            }
        }
        /// <summary>
        /// Only the time of day of the last contact is shown, in the current culture's long time
        /// format.
        /// </summary>
        public string LastMessageTime
        {
            get
            {
                if (sessionDiag != null)
                    return sessionDiag.LastContactTime.ToLongTimeString();
                return "";
            }
        }
        /// <summary>
        /// Any logon mode other than the three listed shows as "Invalid".
        /// </summary>
        public string LogonPolicy
        {
            get
            {
                if (sessionDiag == null)
                    return "";
                switch (sessionDiag.LogonPolicy)
                {
                    case qualelia.IoConfiguration.OpcUAAuthenticationMode.Anonymous:
                        return "Anonymous";
                    case qualelia.IoConfiguration.OpcUAAuthenticationMode.Username:
                        return "Username";
                    case qualelia.IoConfiguration.OpcUAAuthenticationMode.Certificate:
                        return "Certificate";
                }
                return "Invalid";
            }
        }
        /// <summary>
        /// None shows just "None"; the three signing modes show the policy with the mode, for
        /// example policy "Basic256Sha256" with SignAndEncrypt gives "Basic256Sha256 (Sign &amp;
        /// Encrypt)". Any other value, including Disabled, gives "Invalid".
        /// </summary>
        public string SecurityPolicy
        {
            get
            {
                if (sessionDiag == null)
                    return "";
                string msgMode;
                switch (sessionDiag.MessageSecurity)
                {
                    case qualelia.IoConfiguration.OpcUAMsgSecurity.None:
                        return "None";
                    case qualelia.IoConfiguration.OpcUAMsgSecurity.Sign:
                        msgMode = "Sign";
                        break;
                    case qualelia.IoConfiguration.OpcUAMsgSecurity.SignAndEncrypt:
                        msgMode = "Sign & Encrypt";
                        break;
                    case qualelia.IoConfiguration.OpcUAMsgSecurity.SignPlusSignAndEncrypt:
                        msgMode = "Sign + Sign & Encrypt";
                        break;
                    default:
                        return "Invalid";
                }
                return string.Format("{0} ({1})", sessionDiag.SecurityPolicy, msgMode);
            }
        }
    }


    /// <summary>
    /// Read-only grid row for one subscription, turning the wrapped record's fields into strings
    /// for the subscription grid and the session filter.
    /// </summary>
    private class OpcUaServerSubscriptionDiag
    {
        private COpcUAServerSubscriptionDiag subscrDiag;

        public OpcUaServerSubscriptionDiag(COpcUAServerSubscriptionDiag subscrDiag)
        {
            this.subscrDiag = null;
            UpdateSubscriptionDiag(subscrDiag);
        }


        /// <summary>
        /// Reports a change unless both records exist and match on Id, monitored item count, next
        /// sequence number, publishing interval and session id; on change the new record replaces
        /// the old.
        /// </summary>
        public bool UpdateSubscriptionDiag(COpcUAServerSubscriptionDiag newDiag)
        {
            if (this.subscrDiag != null && newDiag != null && this.subscrDiag.Id == newDiag.Id && this.subscrDiag.MonitoredItemCount == newDiag.MonitoredItemCount
                && this.subscrDiag.NextSequenceNumber == newDiag.NextSequenceNumber && this.subscrDiag.PublishingInterval == newDiag.PublishingInterval && this.subscrDiag.SessionId == newDiag.SessionId)
            {
                return false;
            }
            this.subscrDiag = newDiag;
            return true;
        }


        public string ID
        {
            get
            {
                if (subscrDiag != null)
                    return subscrDiag.Id.ToString();
                return "";
            }
        }

        public string MonitoredItemCount
        {
            get
            {
                if (subscrDiag != null)
                    return subscrDiag.MonitoredItemCount.ToString();
                return "";
            }
        }

        public string NextSequenceNumber
        {

            get
            {
                if (subscrDiag != null)
                    return subscrDiag.NextSequenceNumber.ToString();
                return "";
            }
        }

        public string PublishingInterval
        {
            get
            {
                if (subscrDiag != null)
                    return subscrDiag.PublishingInterval.ToString();
                return "";
            }
        }

        /// <summary>
        /// The property that the session grid's focus filter matches against, so it must return the
        /// same text as the session row's ID.
        /// </summary>
        public string SessionID
        {
            get
            {
                if (subscrDiag != null)
                    return subscrDiag.SessionId;
                return "";
            }
        }
    }
}
