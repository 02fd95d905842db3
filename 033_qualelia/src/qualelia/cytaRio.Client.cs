/*
 * Shows the clients connected to an analyzer in a read-only grid, one row for each client that is
 * not in lite mode. Set pulls the client list and keeps a bound BindingList of ClientGridInfo
 * wrappers in step with it, replacing only rows whose shown data changed. Each wrapper precomputes
 * the connection time and license text once. The custom-draw handlers grey rows that have no
 * connection time, put a lock icon before the address and mark rows without a client license in
 * the row indicator. The tooltip handler explains those same two marks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Client;
using System.Drawing.Imaging;
using System.Collections.Generic;
using qualelia.Shared;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.Resources;

namespace qualelia
{
    public class ClientDiagGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Read-only row wrapper bound by the grid columns' FieldName values; its text fields are
        /// built once in the constructor.
        /// </summary>
        private class ClientGridInfo
        {
            private ClientInfo info;
            private string licenses;
            private string connTime;
            private bool bUsesClientLicense;

            public ClientGridInfo(ClientInfo info)
            {
                this.info = info;
                // DateTime.MinValue stands for no connection time and becomes an empty string,
                // which CustomDrawCell uses to grey the row.
                connTime = info.ConnectionTime == DateTime.MinValue ? "" : info.ConnectionTime.ToString("G");

                licenses = "";
                bUsesClientLicense = false;
                if (info.AcquiredLicenses != null && info.AcquiredLicenses.Length > 0)
                {
                    System.Text.StringBuilder licenseBuilder = new System.Text.StringBuilder();

                    foreach (int lic in info.AcquiredLicenses)
                    {
                        // Bit 0x10000 marks a reserved license and the low 16 bits hold the id.
                        // For example, 0x10091 gives id 145, shown as the client-license name plus
                        // the reserved text. Other ids print the raw value with the bit included:
                        // 0x10005 shows as 65541 followed by the reserved text.
                        bool bReserved = (lic & 0x10000) != 0;
                        int licplain = lic & 0xFFFF;
                        string licName = null;
                        if (licplain == 145)
                        {
                            licName = qualelia.Shared.Res_Common.LicenseClient;
                            bUsesClientLicense = true;
                        }
                        else if (licplain == 148)
                            licName = qualelia.Shared.Res_Common.LicenseQPanel;
                        else
                            licName = lic.ToString();

                        if (licName != null)
                        {
                            licenseBuilder.Append(licName);
                            if (bReserved)
                            {
                                licenseBuilder.Append(" ");
                                licenseBuilder.Append(Res_Common.LicenseReserved);
                            }
                            // Each entry ends in CRLF so the memo-edit column shows one license
                            // per line.
                            licenseBuilder.Append("\r\n");
                        }
                    }
                    if (licenseBuilder.Length > 0)
                    {
                        // Drops the final CRLF so the last line leaves no empty line.
                        licenseBuilder.Remove(licenseBuilder.Length - 2, 2);
                        licenses = licenseBuilder.ToString();
                    }
                }
            }

            /// <summary>
            /// RequestedSignalsCount below reads Length directly, so it relies on RequestedSignals
            /// being set on every ClientInfo.
            /// </summary>
            public string Name { get { return info.ClientName; } }
            public string IPAddress { get { return  info.IPAddress; } }
            public string ConnectionTime { get { return connTime; } }
            public int RequestedSignalsCount { get { return info.RequestedSignals.Length; } }
            public SignalId[] RequestedSignals { get { return info.RequestedSignals; } }
            public string Licenses { get { return licenses; } }
            public bool UsesClientLicense { get { return bUsesClientLicense; } }

            public string Version { get { return info.ClientVersion ?? ""; } }

            public bool MainSecure { get { return info.MainSecure; } }
            public bool DataSecure { get { return info.DataSecure; } }
        }

        /// <summary>
        /// Bound as the grid's DataSource, so adding, clearing or replacing items here updates the
        /// rows.
        /// </summary>
        private BindingList<ClientGridInfo> clientList;
        private Image imgLocked;
        private Image imgNotLocked;
        private Image imgLockedSecure;
        private Image imgAdmin;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridClients;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewClients;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colConnection;
        private DevExpress.XtraGrid.Columns.GridColumn colSignals;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraGrid.Columns.GridColumn colLicenses;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private GridColumn colVersion;

        public ClientDiagGrid()
        {
            this.InitializeComponent();

            imgLocked = qualelia.Shared.Res.loadImage("lock.png");
            imgLockedSecure = qualelia.Shared.Res.loadImage("lockGreen.png");
            imgNotLocked = qualelia.Shared.Res.loadImage("unlock.png");
            // The admin icon comes from an .ico resource and is turned into a bitmap once so it
            // can be drawn with DrawImageUnscaled.
            imgAdmin = qualelia.Shared.Res.loadIcon("admin.ico").ToBitmap();

            clientList = new BindingList<ClientGridInfo>();
            gridClients.DataSource = clientList;
        }

        /// <summary>
        /// Lite-mode clients are never shown. Any exception while reading or rebuilding empties the
        /// grid instead of leaving partial rows.
        /// </summary>
        public void Set(qualeliaAnalyzer analyzer)
        {
            try
            {
                ClientInfo[] servers = analyzer.GetClientInfos();
                if(servers == null)
                {
                    // Clears only when rows exist, so repeated null results do not refresh the
                    // grid again.
                    if (clientList.Count > 0)
                    {
                        clientList.Clear();
                        gridClients.RefreshDataSource();
                    }
                    return;
                }

                List<ClientInfo> serversNotLite = new List<ClientInfo>(servers.Length);
                for (int i = 0; i < servers.Length; i++)
                {
                    if (!servers[i].LiteMode)
                        serversNotLite.Add(servers[i]);
                }

                bool bChanged = false;
                // On a change in count the list is emptied and every row is re-added by the loop
                // below. When the count is equal, rows are compared by position.
                if (serversNotLite.Count != clientList.Count)
                    clientList.Clear();

                for (int i = 0; i < serversNotLite.Count; i++)
                {
                    if (i < clientList.Count)
                    {
                        ClientGridInfo old = clientList[i];
                        ClientGridInfo newI = new ClientGridInfo(serversNotLite[i]);
                        // Only the name, signal count, licenses and both secure flags are
                        // compared. A change in address, connection time or version alone does not
                        // replace the row.
                        if (old.Name != newI.Name
                            || !old.RequestedSignalsCount.Equals(newI.RequestedSignalsCount)
                            || !old.Licenses.Equals(newI.Licenses)
                            || old.MainSecure != newI.MainSecure
                            || old.DataSecure != newI.DataSecure)
                        {
                            bChanged = true;
                            clientList[i] = newI;
                        }
                    }
                    else
                        clientList.Add(new ClientGridInfo(serversNotLite[i]));
                }

                if (bChanged)
                {
                    // Called only when rows were replaced in place.
                    gridViewClients.LayoutChanged();
                }
            }
            catch (Exception)
            {
                clientList.Clear();
            }
        }

        private void gridViewClients_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            ClientGridInfo info = gridViewClients.GetRow(e.RowHandle) as ClientGridInfo;
            if (info == null)
                return;

            // Runs for every column, so the whole row of a client with no connection time is
            // greyed.
            if (info.ConnectionTime == "")
            {
                e.Appearance.BackColor = Color.LightGray;
                e.Appearance.ForeColor = Color.Black;
            }

            if (e.Column == colAddress)
            {
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                Image img;
                // Both flags give the green lock and main alone the plain lock. Data secure
                // without main, or neither, gives the open lock.
                if (info.MainSecure && info.DataSecure)
                    img = imgLockedSecure;
                else if (info.MainSecure)
                    img = imgLocked;
                else
                    img = imgNotLocked;

                e.Graphics.DrawImageUnscaled(img, e.Bounds.X + 1, e.Bounds.Y);
                Rectangle addressBounds = e.Bounds;
                // The text starts after a 1-pixel margin, the icon and 2 more pixels; with a
                // 16-pixel icon it starts 19 pixels in.
                addressBounds.Offset(1 + img.Width + 2, 0);
                e.Appearance.DrawString(e.Cache, info.IPAddress, addressBounds);
                // Marks the cell as drawn so the grid does not paint the address a second time
                // over the icon.
                e.Handled = true;
            }
        }

        private void gridViewClients_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            ClientGridInfo info = gridViewClients.GetRow(e.RowHandle) as ClientGridInfo;
            if (info == null)
                return;

            // Rows that use the client license keep the default indicator; only the others get the
            // admin icon.
            if (!info.UsesClientLicense)
            {
                e.Painter.DrawObject(e.Info);
                // Centers the icon: with an indicator 40 wide and an icon 16 wide it is drawn 12
                // pixels in.
                e.Graphics.DrawImageUnscaled(imgAdmin, e.Bounds.X + (e.Bounds.Width - imgAdmin.Width) / 2, e.Bounds.Y + (e.Bounds.Height - imgAdmin.Height)/ 2);
                e.Handled = true;
            }
        }

        private void gridClients_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridClients)
                return;

            DevExpress.Utils.ToolTipControlInfo info = null;
            DevExpress.XtraGrid.Views.Grid.GridView view = gridClients.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo gridInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (gridInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator)
            {
                ClientGridInfo client = gridViewClients.GetRow(gridInfo.RowHandle) as ClientGridInfo;
                if (client == null)
                    return;
                if (!client.UsesClientLicense)
                {
                    // The key joins the hit-test name and the row handle, so each row's indicator
                    // counts as its own tooltip object.
                    info = new DevExpress.Utils.ToolTipControlInfo(gridInfo.HitTest.ToString() + gridInfo.RowHandle, Res_Client.NoLicenseUsedToolTip);
                }
            }
            else if(gridInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell
                && gridInfo.Column == colAddress)
            {
                ClientGridInfo client = gridViewClients.GetRow(gridInfo.RowHandle) as ClientGridInfo;
                if (client == null)
                    return;
                // Fills the tooltip text with encrypted or unencrypted twice, first for the main
                // connection and then for the data connection.
                string secureArtikel = Res_Client._(Res_Client.ClientConnectionTooltip,
                    Res_Client._(client.MainSecure ? Res_Client.ClientConnectionEncrypted : Res_Client.ClientConnectionUnencrypted),
                    Res_Client._(client.DataSecure ? Res_Client.ClientConnectionEncrypted : Res_Client.ClientConnectionUnencrypted));
                info = new DevExpress.Utils.ToolTipControlInfo("Enc_" + gridInfo.RowHandle, secureArtikel);
            }
            // Leaving e.Info unchanged when nothing matched shows no tooltip for other parts of
            // the grid.
            if (info != null)
                e.Info = info;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientDiagGrid));
            this.gridClients = new DevExpress.XtraGrid.GridControl();
            this.gridViewClients = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConnection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSignals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLicenses = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController();
            this.colVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridClients
            // 
            resources.ApplyResources(this.gridClients, "gridClients");
            this.gridClients.MainView = this.gridViewClients;
            this.gridClients.Name = "gridClients";
            this.gridClients.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemMemoEdit1});
            this.gridClients.ToolTipController = this.toolTipController1;
            this.gridClients.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewClients});
            // 
            // gridViewClients
            // 
            this.gridViewClients.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewClients.Appearance.EvenRow.BackColor")));
            this.gridViewClients.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewClients.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewClients.Appearance.OddRow.BackColor")));
            this.gridViewClients.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewClients.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewClients.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.gridViewClients.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colVersion,
            this.colAddress,
            this.colConnection,
            this.colSignals,
            this.colLicenses});
            this.gridViewClients.GridControl = this.gridClients;
            resources.ApplyResources(this.gridViewClients, "gridViewClients");
            this.gridViewClients.Name = "gridViewClients";
            this.gridViewClients.OptionsBehavior.Editable = false;
            this.gridViewClients.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewClients.OptionsCustomization.AllowFilter = false;
            this.gridViewClients.OptionsCustomization.AllowGroup = false;
            this.gridViewClients.OptionsMenu.EnableColumnMenu = false;
            this.gridViewClients.OptionsMenu.EnableFooterMenu = false;
            this.gridViewClients.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewClients.OptionsView.RowAutoHeight = true;
            this.gridViewClients.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewClients.OptionsView.ShowGroupPanel = false;
            this.gridViewClients.PreviewLineCount = 1;
            this.gridViewClients.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewClients_CustomDrawRowIndicator);
            this.gridViewClients.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewClients_CustomDrawCell);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.ColumnEdit = this.repositoryItemTextEdit1;
            this.colAddress.FieldName = "IPAddress";
            this.colAddress.Name = "colAddress";
            // 
            // colConnection
            // 
            resources.ApplyResources(this.colConnection, "colConnection");
            this.colConnection.ColumnEdit = this.repositoryItemTextEdit1;
            this.colConnection.FieldName = "ConnectionTime";
            this.colConnection.Name = "colConnection";
            // 
            // colSignals
            // 
            resources.ApplyResources(this.colSignals, "colSignals");
            this.colSignals.ColumnEdit = this.repositoryItemTextEdit2;
            this.colSignals.FieldName = "RequestedSignalsCount";
            this.colSignals.Name = "colSignals";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            // 
            // colLicenses
            // 
            resources.ApplyResources(this.colLicenses, "colLicenses");
            this.colLicenses.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colLicenses.FieldName = "Licenses";
            this.colLicenses.Name = "colLicenses";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 10000;
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.gridClients_GetActiveObjectInfo);
            // 
            // colVersion
            // 
            resources.ApplyResources(this.colVersion, "colVersion");
            this.colVersion.ColumnEdit = this.repositoryItemTextEdit1;
            this.colVersion.FieldName = "Version";
            this.colVersion.Name = "colVersion";
            // 
            // ClientDiagGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridClients);
            this.Name = "ClientDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.gridClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
