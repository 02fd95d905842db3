/*
 * Shows a read-only grid of connected clients fetched from a server connection, one row per client
 * that is not in lite mode. UpdateListDiag is the entry point: it wraps each ClientInfo in a
 * ClientGridInfo that precomputes display strings, then merges the result into the BindingList the
 * grid is bound to, replacing rows only when compared values differ. The draw and tooltip handlers
 * read the bound row objects back through GetRow. They paint lock icons in the address column and
 * an admin icon in the row indicator, and show matching tooltips; rows with no connection time are
 * painted grey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Utility;

namespace qualelia.Controls
{
    public partial class ClientDiagGrid : UserControl
    {
        /// <summary>
        /// Wraps one ClientInfo for binding; the designer's columns find their values by the
        /// property names Name, Version, IPAddress, ConnectionTime, RequestedSignalsCount and
        /// Licenses, so renaming those properties breaks the columns. Connection time and licence
        /// text are built once in the constructor.
        /// </summary>
        private class ClientGridInfo
        {
            private qualelia.ClientInfo info;
            private string licenses;
            private string connTime;
            private bool bUsesClientLicense;

            public ClientGridInfo(qualelia.ClientInfo info)
            {
                this.info = info;
                // DateTime.MinValue becomes an empty string, which the cell painter uses to grey
                // the row; any other time uses the current culture's general date and long time
                // pattern.
                this.connTime = info.ConnectionTime == DateTime.MinValue ? "" : info.ConnectionTime.ToString("G");
                licenses = "";
                bUsesClientLicense = false;
                if(info.AcquiredLicenses != null && info.AcquiredLicenses.Length > 0)
                {
                    // This local builder hides the licenses field; the finished text is copied
                    // into this.licenses below.
                    StringBuilder licenses = new StringBuilder();
                    foreach(int lic in info.AcquiredLicenses)
                    {
                        // Bit 0x10000 sets borrowed and the low 16 bits give the type; for example
                        // 0x10000 | 145 = 65681 yields type 145 with borrowed set, shown as the
                        // client licence text followed by the reserved text.
                        bool borrowed = ((lic & 0x10000) != 0);
                        int type = lic & 0xffff;
                        string description = null;
                        switch(type)
                        {
                            case 145:
                                {
                                    description = Resources.GetString("LicenseClient");
                                    // Only type 145 marks the row as using a client licence; rows
                                    // without it get the admin icon and its tooltip.
                                    bUsesClientLicense = true;
                                    break;
                                }
                            case 148:
                                {
                                    description = Resources.GetString("LicenseQPanel");
                                    break;
                                }
                            default:
                                {
                                    // Other types show the raw value including the borrow bit, so
                                    // 0x10000 | 200 appears as 65736 followed by the reserved
                                    // text.
                                    description = lic.ToString();
                                    break;
                                }
                        }
                        if(description != null)
                        {
                            licenses.Append(description);
                            if(borrowed)
                            {
                                licenses.Append(" ");
                                licenses.Append(Resources.GetString("LicenseReserved"));
                            }
                            // Each entry ends with CRLF so the memo column shows one licence per
                            // line.
                            licenses.Append("\r\n");
                        }
                    }
                    if(licenses.Length > 0)
                    {
                        // Drops the trailing CRLF left by the last entry; the length is at least 2
                        // here because every appended entry ends with CRLF.
                        licenses.Remove(licenses.Length - 2, 2);
                        this.licenses = licenses.ToString();
                    }
                }
            }

            public string Name { get { return info.ClientName; } }
            public string IPAddress { get { return info.IPAddress; } }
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
        /// Bound as the grid's data source; UpdateListDiag changes it in place and the painters
        /// read its rows back by row handle.
        /// </summary>
        private BindingList<ClientGridInfo> bindingList;
        private Image lockImage;
        private Image lockImageGreen;
        private Image unlockImage;
        private Image adminIcon;

        /// <summary>
        /// Images are loaded once and reused on every paint; because the list is bound here, later
        /// changes to it show in the grid without rebinding.
        /// </summary>
        public ClientDiagGrid()
        {
            InitializeComponent();

            lockImage = Resources.GetImage("lock.png");
            lockImageGreen = Resources.GetImage("lockGreen.png");
            unlockImage = Resources.GetImage("unlock.png");
            adminIcon = Resources.GetIcon("admin.ico").ToBitmap();

            bindingList = new BindingList<ClientGridInfo>();

            gridClients.DataSource = bindingList;
        }

        /// <summary>
        /// Merges the server's client list into the grid by position: when the number of non-lite
        /// clients changes the list is rebuilt, otherwise each row is compared with the new entry
        /// at the same index. Any exception, including one from GetClientInfos, clears the grid.
        /// </summary>
        public void UpdateListDiag(ServerConnection server)
        {
            try
            {
                qualelia.ClientInfo[] arClientInfos = server.GetClientInfos();

                if (arClientInfos == null)
                {
                    // A null result empties the grid; the refresh is skipped when it is already
                    // empty.
                    if (bindingList.Count > 0)
                    {
                        bindingList.Clear();
                        gridClients.RefreshDataSource();
                    }
                    return;
                }

                List<qualelia.ClientInfo> infosWithoutLiteClients = new List<ClientInfo>(arClientInfos.Length);
                for(int i = 0; i < arClientInfos.Length; ++i)
                {
                    // Lite-mode clients never get a row.
                    if(!arClientInfos[i].LiteMode)
                    {
                        infosWithoutLiteClients.Add(arClientInfos[i]);
                    }
                }

                bool updateNeeded = false;
                // Example: the grid holds 3 rows and the server reports 4 non-lite clients, so the
                // list is cleared and the loop below adds all 4 as new items.
                if(infosWithoutLiteClients.Count != bindingList.Count)
                {
                    //remove all, the amounts will be wrong in the loop below
                    bindingList.Clear();
                }

                for (int i = 0; i < infosWithoutLiteClients.Count; i++)
                {
                    if (i < bindingList.Count)
                    {
                        ClientGridInfo current = bindingList[i];
                        ClientGridInfo newInfo = new ClientGridInfo(infosWithoutLiteClients[i]);
                        // Only these five values decide a replacement; a change limited to
                        // address, connection time or version keeps the existing row object.
                        if(current.Name != newInfo.Name || current.RequestedSignalsCount != newInfo.RequestedSignalsCount
                            || current.Licenses != newInfo.Licenses || current.MainSecure != newInfo.MainSecure
                            || current.DataSecure != newInfo.DataSecure)
                        {
                            updateNeeded = true;
                            bindingList[i] = newInfo;
                        }
                    }
                    else
                    {
                        // new item
                        bindingList.Add(new ClientGridInfo(infosWithoutLiteClients[i]));
                    }
                }
                if (updateNeeded)
                {
                    // Makes the view recompute its layout after replacements, as rows auto-size to
                    // multi-line licence text.
                    gridViewClients.LayoutChanged();
                }
            }
            catch (Exception)
            {
                // restart server or error occurred? The server config may have changed, so clear all
                bindingList.Clear();
            }
        }

        private void gridViewClients_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            ClientGridInfo current = gridViewClients.GetRow(e.RowHandle) as ClientGridInfo;
            if(current == null)
            {
                return;
            }

            // The grey colours apply to every cell of the row; Handled stays false outside the
            // address column, so default drawing uses them.
            if (current.ConnectionTime == "")
            {
                e.Appearance.BackColor = Color.LightGray;
                e.Appearance.ForeColor = Color.Black;
            }

            if (e.Column == colAddress)
            {
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                Image img;
                // The green lock needs both connections secure, the plain lock only the main one;
                // DataSecure alone still gets the open lock.
                if (current.MainSecure && current.DataSecure)
                {
                    img = lockImageGreen;
                }
                else if (current.MainSecure)
                {
                    img = lockImage;
                }
                else
                {
                    img = unlockImage;
                }

                e.Graphics.DrawImageUnscaled(img, e.Bounds.X + 1, e.Bounds.Y);
                Rectangle rect = e.Bounds;
                // Text starts after a 1 px margin, the icon and a 2 px gap; a 16 px wide icon puts
                // it 19 px right of the cell edge.
                rect.Offset((1 + img.Width  + 2), 0);
                e.Appearance.DrawString(e.Cache, current.IPAddress, rect);

                // Stops the grid drawing its own text over the icon and address.
                e.Handled = true;
            }
        }

        private void gridViewClients_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            ClientGridInfo current = gridViewClients.GetRow(e.RowHandle) as ClientGridInfo;
            if(current == null)
            {
                return;
            }
            // The default indicator is painted first and the admin icon centred on top; with a 30
            // px wide indicator and a 16 px icon the icon starts 7 px in.
            if (!current.UsesClientLicense)
            {
                e.Painter.DrawObject(e.Info);
                e.Graphics.DrawImageUnscaled(adminIcon, e.Bounds.X + (e.Bounds.Width - adminIcon.Width)/2, e.Bounds.Y + (e.Bounds.Height - adminIcon.Height)/2);
                e.Handled = true;
            }
        }

        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only the client grid gets tooltips from this handler.
            if(e.SelectedControl != gridClients)
            {
                return;
            }

            ToolTipControlInfo info = null;
            GridView view = gridClients.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
            {
                return;
            }

            GridHitInfo hit = view.CalcHitInfo(e.ControlMousePosition);
            if (hit.HitTest == GridHitTest.RowIndicator)
            {
                ClientGridInfo current = gridViewClients.GetRow(hit.RowHandle) as ClientGridInfo;
                if(current == null)
                {
                    return;
                }

                if(!current.UsesClientLicense)
                {
                    // The id joins hit type and row handle, so each row's indicator counts as a
                    // separate object and the tip updates when the mouse moves between rows.
                    info = new ToolTipControlInfo(hit.HitTest.ToString() + hit.RowHandle.ToString(), Resources.GetString("NoLicenseUsedToolTip"));
                }
            }
            else if(hit.HitTest == GridHitTest.RowCell && hit.Column == colAddress)
            {
                ClientGridInfo current = gridViewClients.GetRow(hit.RowHandle) as ClientGridInfo;
                if(current == null)
                {
                    return;
                }

                // The ClientConnectionTooltip resource is filled with the main connection state
                // first, then the data connection state.
                string tooltip = Resources.GetString("ClientConnectionTooltip",
                    Resources.GetString(current.MainSecure ? "ClientConnectionEncrypted" : "ClientConnectionUnencrypted"),
                    Resources.GetString(current.DataSecure ? "ClientConnectionEncrypted" : "ClientConnectionUnencrypted"));

                info = new ToolTipControlInfo("Enc_" + hit.RowHandle.ToString(), tooltip);
            }

            // Leaving e.Info untouched shows no tooltip for other parts of the grid.
            if(info != null)
            {
                e.Info = info;
            }
        }
    }
}
