/*
 * Shows the certificates reported by a diagnostic provider in a DevExpress grid and lets the user
 * add, generate, export, remove, trust or reject them, and toggle their authentication permission.
 * Each toolbar action sends a DiagCommandType command through DoCommandEx. After success it asks
 * for GetCertificateList again and passes the reply to ReloadData, which fills each certificate's
 * UsedBy text and rebinds the grid; the handler then restores row focus. Custom cell drawing pulls
 * subject fields and status icons from the X509 data, and the tooltip handler caches its text per
 * hovered row. OnPageSelected sets up the grid layout info, loads the first list and enables the
 * editing buttons by IsReadOnly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
    /// <summary>
    /// UserControl for displaying and managing trusted certificates (cytaRio and OPC UA).
    /// </summary>
    public class CertificatesControl : UserControl, IDataPage, ICertificatesView
    {
        /// <summary>
        /// Used by GenerateCertificate as the prefix of the default application name, which becomes
        /// this value plus "@" plus the host name. It is static and not readonly, so a change
        /// affects every instance.
        /// </summary>
        protected static string StrCytaRio = "cytaRio";
        /// <summary>
        /// Icon for the IsAuthentication permission. GetCertificateImages draws it in the
        /// properties column, and IconAuthenticate exposes it to derived classes.
        /// </summary>
        private readonly Image _iconAuthenticate=IOManagerResources.CertStoreCertAcceptAuth;

        /// <summary>
        /// Row handle that _hoverTooltip was built for; -1 means none. ReloadData resets it so the
        /// text is rebuilt once handles may point at different certificates.
        /// </summary>
        private int _hoverRowHandle = -1;
        /// <summary>
        /// Cached tooltip, reused while the mouse stays over the properties cell of the same row.
        /// It is null when that row produced no text.
        /// </summary>
        private ToolTipControlInfo _hoverTooltip = null;

        protected IOManagerData _data;
        /// <summary>
        /// Prefix of the layout link name that OnPageSelected builds.
        /// </summary>
        private readonly string _name;
        private Image _PrivKeyImage;
        private Image _trustImage;
        private Image _untrustImage;

        /// <summary>
        /// Horizontal step between icon slots, together with _imagePadding. The drawn size can
        /// shrink through the scale in the cell drawer, but this step stays fixed.
        /// </summary>
        private int _imageSize = 16; // hardcoded size
        private int _imagePadding = 4;

        /// <summary>
        /// Centered format, used only to draw the "..." marker when the icons do not fit.
        /// </summary>
        private StringFormat _nameStringFormat;

        /// <summary>
        /// List bound to the grid. It stays null until ReloadData gets a non-null list, and the
        /// Certificate setter searches it by thumbprint.
        /// </summary>
        List<CCertificate> _lCertificates = null;

        /// <summary>
        /// Layout info bound to one link name; OnPageSelected releases and recreates it when that
        /// name changes.
        /// </summary>
        protected GridViewLayoutInfo _Info;

        /// <summary>
        /// InitializeComponent must run before the columns and buttons below are touched, because
        /// it creates them. _data is assigned first because InitializeAuthenticateToolStripButton
        /// reads IsReadOnly, and that button is added to certToolStrip, which must already exist.
        /// </summary>
        public CertificatesControl(string name, IOManagerData data)
        {
            _name = name;
            _data = data;

            InitializeComponent();
            // Seven detail columns start hidden, which leaves name, properties, issued-by, expiry
            // and used-by visible.
            _colOrganization.Visible = false;
            _colLocality.Visible = false;
            _colProvince.Visible = false;
            _colCountry.Visible = false;
            _colIssueDate.Visible = false;
            _colAlgorithm.Visible = false;
            _colThumbprint.Visible = false;

            _tsbAddCert.ToolTipText = StringResources.Get("CertStoreAdd");
            _tsbGenerateCert.ToolTipText = StringResources.Get("CertStoreCreate");
            _tsbExportCert.ToolTipText = StringResources.Get("CertStoreExport");
            _tsbRemoveCert.ToolTipText = StringResources.Get("CertStoreRemove");
            _tsbTrustCert.ToolTipText = StringResources.Get("CertStoreTrust");
            _tsbUntrustCert.ToolTipText = StringResources.Get("CertStoreUntrust");

            // Trust, reject and private-key images are drawn in fixed slots of the properties
            // column.
            _PrivKeyImage = IOManagerResources.CertPK;
            _trustImage = IOManagerResources.CertStoreCertTrusted;
            _untrustImage = IOManagerResources.CertStoreCertRejected;

            _nameStringFormat = new StringFormat();
            _nameStringFormat.Alignment = StringAlignment.Center;
            InitializeAuthenticateToolStripButton();
        }

        protected Image IconAuthenticate
        {
            get {
                return _iconAuthenticate;
            }
        }

        /// <summary>
        /// Enables the editing buttons only when not read-only. Export is not in this list, so its
        /// state is not changed here. OnPageSelected calls this after each reload.
        /// </summary>
        private void OnUpdateAuthenticationEnabled()
        {
            _tsbAddCert.Enabled = _tsbGenerateCert.Enabled = _tsbRemoveCert.Enabled = _tsbTrustCert.Enabled = _tsbUntrustCert.Enabled = _tsbToggleCertAuthenticate.Enabled = !IsReadOnly;
        }
        private bool IsReadOnly
        {
            get {
                // A missing data object counts as read-only, so IsReadOnly never dereferences
                // null.
                return _data == null || _data.IsReadOnly;
            }
        }

        /// <summary>
        /// Hook that adds the authentication text to the tooltip built by the tooltip handler. For
        /// example, a trusted certificate with a private key and the IsAuthentication flag gets its
        /// two texts followed by "; " and the CertificateIsAuthentication resource.
        /// </summary>
        private void OnTooltipContent(CCertificate cert, ref string value)
        {
            if (cert == null || cert.Certificate == null)
                return;

            var parts = new List<string> { value };
            if (cert.Permissions.HasFlag(CertificatePermissions.IsAuthentication))
                parts.Add(StringResources.Get("CertificateIsAuthentication"));
            value = string.Join("; ", parts);
        }

        /// <summary>
        /// Called for every valid cell before the column dispatch. The base always resets the text
        /// color to WindowText, and derived classes may color by certificate.
        /// </summary>
        protected virtual void OnColoringCertName(CCertificate cert, RowCellCustomDrawEventArgs e)
        {
            e.Appearance.ForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Empty hook, called after a generated certificate has been reloaded and before its row is
        /// focused.
        /// </summary>
        protected virtual void OnGeneratedCertificateCreated(CCertificate cert)
        { }

        /// <summary>
        /// Gets the images that correspond with the given certificate, e.g. thumbs up/down, key, certificate icon, pda
        /// Does not take into account OPC UA permissions
        /// </summary>
        protected Image[] GetCertificateImages(CCertificate cert)
        {
            // Otherwise the array always has exactly one slot. Every valid row therefore counts
            // the same number of items when the properties column decides whether the icons fit.
            if (cert == null || cert.Certificate == null)
                return null;

            var lImages = new List<Image>();
            if (cert.Permissions.HasFlag(CertificatePermissions.IsAuthentication)) {
                lImages.Add(_iconAuthenticate);
            } else { // show empty item if no icon is available, to avoid messing up image alignment
                lImages.Add(null);
            }
            return lImages.ToArray();
        }

        /// <summary>
        /// The getter returns the first selected row, or null when none is selected. The setter
        /// focuses the row whose thumbprint matches, and FindIndex's -1 clears focus when nothing
        /// matches. The list index only equals the row handle because sorting, filtering and
        /// grouping are disabled on the view.
        /// </summary>
        public CCertificate Certificate
        {
            get {
                int[] indices = _gridViewCerts.GetSelectedRows();
                // GetSelectedRows can yield an empty array or -1 when no row is selected.
                if (indices == null || indices.Length == 0 || indices[0] == -1)
                    return null;

                return _gridViewCerts.GetRow(indices[0]) as CCertificate;
            }
            set {
                _gridViewCerts.FocusedRowHandle = (value == null)? -1 : _lCertificates.FindIndex(c => c.Certificate.Thumbprint == value.Certificate.Thumbprint);
            }
        }

        /// <summary>
        /// Supplies tooltips only for cells of the properties column. The text is the trusted or
        /// rejected status, then "; " and the private-key text when present, then whatever
        /// OnTooltipContent appends.
        /// </summary>
        private void _gridControlCerts_ToolTipControllerGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Ignores tooltip requests raised for any control other than the certificate grid.
            if (e.SelectedControl != _gridControlCerts) return;

            // populate e.Info manually:
            GridView gv = _gridControlCerts.GetViewAt(e.ControlMousePosition) as GridView;
            if (gv == null) return;
            GridHitInfo hitInfo = gv.CalcHitInfo(e.ControlMousePosition);
            // Header, empty-area and other non-cell hits get no tooltip info.
            if (hitInfo.InRowCell)
            {
                // ignore messages outside the column
                if (hitInfo.Column != _colProps)
                    return;

                // Rebuilds the text only when the hovered row changes; otherwise the cached object
                // is returned, and it is null when the row had no text.
                if (_hoverRowHandle != hitInfo.RowHandle)
                {
                    _hoverRowHandle = hitInfo.RowHandle;
                    string value = null;
                    var cert = gv.GetRow(_hoverRowHandle) as CCertificate;
                    if (cert != null)
                    {
                        value = cert.Trusted ? StringResources.Get("CertificateIsTrusted") : StringResources.Get("CertificateIsRejected");
                        if (cert.HasPrivateKey)
                            value += "; " + StringResources.Get("CertificateHasPrivateKey");
                        OnTooltipContent(cert, ref value);
                    }

                    // The object key joins the hit-test kind and the row handle. The tooltip
                    // controller therefore treats each row as a distinct object and reshows when
                    // the row changes.
                    if (!string.IsNullOrEmpty(value))
                        _hoverTooltip = new ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), value);
                    else
                        _hoverTooltip = null;
                }

                if (_hoverTooltip != null)
                    e.Info = _hoverTooltip;
            }
        }

        /// <summary>
        /// For text columns this only replaces DisplayText and returns without Handled, so the grid
        /// still paints the text with the centered alignment set below. Only the properties column
        /// is painted by hand. Rows without an X509 certificate keep the bound field's default
        /// drawing.
        /// </summary>
        private void _gridViewCerts_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (view == null) return;

            CCertificate cert = view.GetRow(e.RowHandle) as CCertificate;
            if (cert == null) return;

            var x509 = cert.Certificate;
            if (x509 == null)
                return;

            //draw name with colors
            OnColoringCertName(cert, e);

            //center drawing of column "name" + extra icons
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            //draw name
            if (e.Column == _colName)
            {
                // Shows the subject's CN= attribute, as returned by
                // CCertificate.GetCertificateAttribute, instead of the bound Subject string. The
                // other columns below do the same with their own key.
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Subject, "CN=");
                return;
            }

            if (e.Column == _colOrganization) {
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Subject, "O=");
                return;
            }

            if (e.Column == _colLocality) {
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Subject, "L=");
                return;
            }

            if (e.Column == _colProvince) {
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Subject, "S=");
                return;
            }

            if (e.Column == _colCountry) {
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Subject, "C=");
                return;
            }

            if (e.Column == _colIssuedBy) {
                // Issued-by uses the issuer's CN=, not the subject's.
                e.DisplayText = CCertificate.GetCertificateAttribute(x509.Issuer, "CN=");
                return;
            }

            if (e.Column == _colIssueDate) {
                // The dates use DateTime's default ToString, so their format follows the current
                // culture.
                e.DisplayText = x509.NotBefore.ToString();
                return;
            }

            if (e.Column == _colExpDate) {
                e.DisplayText = x509.NotAfter.ToString();
                return;
            }

            if (e.Column == _colAlgorithm) {
                e.DisplayText = x509.SignatureAlgorithm.FriendlyName;
                return;
            }

            if (e.Column == _colThumbprint) {
                e.DisplayText = x509.Thumbprint;
                return;
            }

            // draw images on their own column, in teh center
            if (e.Column == _colProps)
            {
                //draw images
                int nrOfItems = 1;

                // Number of icon slots that fit, capped at 3. For example, a width of 60 gives
                // (60+4)/(16+4)=3. A width of 40 gives 44/20=2. The column's MaxWidth of 100 gives
                // 5, which is capped to 3.
                int nrOfRow = Math.Min((e.Bounds.Width + _imagePadding) / (_imageSize + _imagePadding), 3);
                // Item count: one trust icon, plus one for a private key, plus the slots from
                // GetCertificateImages. A valid certificate without a private key has 2; one with
                // a private key has 3.
                if (cert.HasPrivateKey) ++nrOfItems;

                Image[] images = GetCertificateImages(cert);
                if (images != null)
                    nrOfItems += images.Length;

                //calculate startposition for drawing
                int width = nrOfRow * _imageSize + (nrOfRow - 1) * _imagePadding;

                // Starts at the horizontal center of the cell, with Y chosen so a 16-pixel icon is
                // centered vertically.
                Point loc = new Point(e.Bounds.X + e.Bounds.Width / 2, e.Bounds.Y + e.Bounds.Height / 2 - _imageSize / 2);

                // With 3 items and only 2 slots, nothing is drawn except "..." centered in the
                // cell.
                if (nrOfItems > nrOfRow)
                {
                    e.Graphics.DrawString("...", e.Appearance.Font, SystemBrushes.ActiveCaptionText,
                      loc, _nameStringFormat);
                }
                else
                {
                    //shift loc to match center
                    loc.Offset(-width / 2, 0);

                    //scale image
                    float scale = Math.Min(e.Bounds.Height / 16.0f, 1.0f);
                    // Icons shrink only for cells under 16 pixels tall. A height of 12 gives scale
                    // 0.75, so 12x12 icons, but the slot step keeps using _imageSize.
                    int imgWidth = (int)Math.Floor(_imageSize * scale);
                    int imgHeight = (int)Math.Floor(_imageSize * scale);

                    // Slot index: 0 is trust, 1 is the private key (left empty when absent), and 2
                    // onward are the GetCertificateImages entries.
                    int i = 0;
                    // draw trust status image, there is always one
                    e.Graphics.DrawImage(
                      cert.Trusted ? _trustImage : _untrustImage,
                      loc.X + (_imageSize + _imagePadding) * i,
                      loc.Y, imgWidth, imgHeight);
                    i++;
                    if (cert.HasPrivateKey)
                    {
                        e.Graphics.DrawImage(
                            _PrivKeyImage,
                            loc.X + (_imageSize + _imagePadding) * i,
                            loc.Y, imgWidth, imgHeight);
                    }
                    // A null entry from GetCertificateImages still advances the slot in the same
                    // way.
                    i++; //do increment even if not drawn, to get uniform gridview

                    if (images != null)
                    {
                        foreach (Image img in images)
                        {
                            if (img != null)
                                e.Graphics.DrawImage(
                                    img,
                                    loc.X + (_imageSize + _imagePadding) * i,
                                    loc.Y, imgWidth, imgHeight);
                            i++;
                        }

                    }
                }
                // Stops the grid from painting the bound Properties value over the icons.
                e.Handled = true;
            }
        }

        /// <summary>
        /// A null list is ignored, leaving the previous list bound. For each certificate, UsedBy
        /// gets the display names of local store entries with the same thumbprint, sorted, followed
        /// by the server's sorted used-by lines. The result is made distinct, stripped of blank
        /// entries, trimmed and joined with CRLF. Store names "B", "A" and a server reply
        /// "x\r\ny\r\n" give "A\r\nB\r\nx\r\ny".
        /// </summary>
        public void ReloadData(List<CCertificate> certificates)
        {
            if (certificates == null)
                return;

            // The local store is read once per reload, not once per certificate.
            var certificateInfos = CertificateExt.GetCertification(_data.GetCertificateStore());
            foreach (var cert in certificates)
            {
                try
                {
                    string thumbprint = cert.Certificate.Thumbprint;
                    IEnumerable<string> names = certificateInfos.Where(c => c.Thumbprint == thumbprint && !string.IsNullOrEmpty(c.DisplayName)).Select(c => c.DisplayName).OrderBy(x => x);
                    // The server query is the thumbprint, a "|" separator, and "IO" when IsOPCUA
                    // is set or "DS" otherwise.
                    string result = _data.RetrieveDiagProvider().DoCommandEx(DiagCommandType.GetCertificateUsedByPath, thumbprint + "|" + (_data.IsOPCUA ? "IO" : "DS")) as string;
                    if (!string.IsNullOrEmpty(result))
                    {
                        names = names.Concat(result.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n));
                    }
                    // Any exception for one certificate is swallowed by the empty catch, leaving
                    // its UsedBy unchanged while the others are still processed.
                    cert.UsedBy = string.Join("\r\n", names.Distinct().Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()));
                }
                catch { }
             }
            // The new list replaces the bound one only after all UsedBy values are set.
            this._lCertificates = certificates;
            _gridControlCerts.DataSource = _lCertificates;
            _gridControlCerts.RefreshDataSource();
            // Row handles may now point at other certificates, so the cached tooltip must not be
            // reused.
            _hoverRowHandle = -1;
        }

        /// <summary>
        /// Add flow: choose a file, upload it to the server's Certificates\Temp folder, send
        /// AddCertificates with no password, and prompt for a password once if the server asks. On
        /// success the list is reloaded and the added certificate is focused by the thumbprint
        /// returned.
        /// </summary>
        private void _tsbAdd_Click(object sender, EventArgs e)
        {
            if (IsReadOnly)
                return;

            String strFile = "";
            using (var dlg = new OpenFileDialog ())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = StringResources.Get("OpcUaOpenCertDialogFilter");
                // The chosen path goes through PathToUnc with the negation of _data.OPCUA, and
                // that converted path is what the server receives later.
                if (dlg.ShowDialog(_data.MainForm) == DialogResult.OK)
                    strFile = dlg.FileName.PathToUnc(!_data.OPCUA);
            }

            if (!string.IsNullOrEmpty(strFile))
            {

                try
                {
                    var server = _data.ServerManager;
                    if (server == null)
                        return;
                    var serverFiles = server.GetServerSideFileHandler();
                    if (serverFiles == null)
                        return;
                    //upload before adding cert
                    using (var fc = new FileUpload(new string[] { strFile },
                      Path.Combine("%serverpath%Certificates", "Temp"), serverFiles))
                    {
                        // The upload must succeed before AddCertificates is sent; a failed or
                        // cancelled upload ends the flow with a fixed message.
                        if (fc.ShowDialog(this) != DialogResult.OK)
                        {
                            MessageBox.Show(@"Error uploading certificate file to server");
                            return;
                        }
                    }

                    var provider = _data.RetrieveDiagProvider();
                    if (provider == null)
                        return;

                    //now send file name
                    var cmdArgs = new CAddCertificateArgs(strFile, "");
                    // The first attempt always uses an empty password.
                    var res = provider.DoCommandEx(DiagCommandType.AddCertificates, cmdArgs) as CAddCertificateResult;
                    //ask password if needed
                    if (!res.Success && res.PasswordRequired)
                    {
                        // Only one retry. If the user cancels the password dialog, res stays the
                        // first failure and its error is shown below.
                        using (FormPwd formPwd = new FormPwd())
                        {
                            if (formPwd.ShowDialog(this) == DialogResult.OK)
                            {
                                cmdArgs.Password = formPwd.Password;
                                res = provider.DoCommandEx(DiagCommandType.AddCertificates, cmdArgs) as CAddCertificateResult;
                            }
                        }
                    }

                    if (!res.Success)
                    {
                        MessageBox.Show(this, res.ErrorMsg, StringResources.Get("AddCertificateCaption"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Reloads from the server and then focuses the row whose thumbprint equals
                        // the one in the add result.
                        var lCerts = provider.DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
                        ReloadData(lCerts);
                        foreach (CCertificate cert in lCerts)
                        {
                            if (cert.Certificate.Thumbprint == res.Thumbprint)
                            {
                                _gridViewCerts.FocusedRowHandle = _gridViewCerts.FindRow(cert);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, StringResources.Get("AddCertificateAddFailed", ex.Message),
                      StringResources.Get("AddCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Export flow: CheckCertificateForPrivateKey decides the path. A null reply triggers a
        /// plain ExportCertificate. A DiagnoseErrors reply may lead to an export with or without
        /// the private key. Any other reply ends silently. The exported file is then taken from the
        /// server temp folder, downloaded to the client Temp folder and copied to a path chosen in
        /// a save dialog.
        /// </summary>
        private void _tsbExport_Click(object sender, EventArgs e) {
            var cert = Certificate;
            if (cert == null)
                return;
            if (cert.Certificate == null)
            {
                MessageBox.Show(this, StringResources.Get("OpcUaCertificateInvalidData"),
                    StringResources.Get("ExportCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                var provider = _data.RetrieveDiagProvider();
                if (provider == null)
                    return;

                //check if there's a private key associated
                var checkArgs = new CExportCertificateArgs(cert.Certificate.Thumbprint, null);
                object result = provider.DoCommandEx(DiagCommandType.CheckCertificateForPrivateKey, checkArgs);
                bool bPrivKeyPresent = false;
                // With a null reply only the plain export command runs, and bPrivKeyPresent stays
                // false, so a .cer file is searched for afterwards.
                if (result == null)
                {
                    //result = null from old server
                    if (!((bool)provider.DoCommandEx(DiagCommandType.ExportCertificate, cert.Certificate)))
                    {
                        MessageBox.Show(this,StringResources.Get("ExportCertificateFailed", StringResources.Get("strUnknown")),
                          StringResources.Get("ExportCertificateCaption"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else if (result is DiagnoseErrors)
                {
                    var error = (DiagnoseErrors)result;
                    switch (error)
                    {
                        // NoError issues no further export command and goes straight to looking
                        // for a .cer file in the server temp folder.
                        case DiagnoseErrors.NoError:
                            break;
                        case DiagnoseErrors.ErrorFileNotFound:
                        case DiagnoseErrors.ErrorTemporarily:
                        case DiagnoseErrors.ErrorNotAuthorized:
                            MessageBox.Show(this
                                , StringResources.Get("ExportCertificateFailed", StringResources.Get("strUnknown"))
                                , StringResources.Get("ExportCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        // The certificate has no private key: after a warning, OK exports it
                        // through CertExport without a password, and Cancel ends the flow.
                        case DiagnoseErrors.ErrorPrivKeyNotFound:
                            {
                                var answer = MessageBox.Show(this, StringResources.Get("CertExportPrivateKeyNoPassword"),
                                  StringResources.Get("ExportCertificateCaption"),
                                  MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                if (answer == DialogResult.OK)
                                {
                                    error = CertExport(provider, cert.Certificate.Thumbprint);
                                    // Unknown means CertExport has already shown an error or got
                                    // an unexpected reply.
                                    if (error == DiagnoseErrors.Unknown)
                                        return;
                                }
                                else
                                    return;
                            }
                            break;
                        // Yes asks for the private-key password and exports a .pfx. No falls
                        // through to a password-less CertExport and a .cer file.
                        case DiagnoseErrors.ErrorHasPrivKeyPassword:
                            if (MessageBox.Show(_data.MainForm, StringResources.Get("CertExportPrivateKeyQuestion"),
                              StringResources.Get("ExportCertificateCaption"),
                              MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                bPrivKeyPresent = true;
                                using (FormPwd formPwd = new FormPwd(1))
                                {
                                    if (formPwd.ShowDialog(this) == DialogResult.OK)
                                    {
                                        var args = new CExportCertificateArgs(cert.Certificate.Thumbprint, formPwd.Password);
                                        result = provider.DoCommandEx(DiagCommandType.ExportCertificateWithPrivKey, args);
                                        if (result is DiagnoseErrors)
                                        {
                                            error = (DiagnoseErrors)result;
                                            // This break leaves the switch, not just the if, so a
                                            // successful export goes on to download with
                                            // bPrivKeyPresent set.
                                            if (error == DiagnoseErrors.PrivKeyExported)
                                                break; // cert exported successfully
                                            else if (error == DiagnoseErrors.ErrorWrongPrivKeyPassword) // wrong password
                                            {
                                                MessageBox.Show(this, StringResources.Get("ExportCertificateIncorrectPassword"),
                                                  StringResources.Get("ExportCertificateCaption"),
                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            else
                                            {
                                              MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", StringResources.Get("strUnknown")),
                                                StringResources.Get("ExportCertificateCaption"),
                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                        else
                                        {
                                           MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", StringResources.Get("strUnknown")),
                                              StringResources.Get("ExportCertificateCaption"),
                                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    // Every outcome of the Yes branch other than PrivKeyExported
                                    // ends here, including cancelling the password dialog.
                                    return;
                                }

                            }
                            // else: if NO selected, continue without private key
                            error = CertExport(provider, cert.Certificate.Thumbprint);
                            // Reached when the user answers No; bPrivKeyPresent stays false, so a
                            // .cer file is searched for.
                            if (error == DiagnoseErrors.Unknown)
                                return;
                            break;
                        default:
                            return;
                    }
                }
                else
                {
                    // Any reply that is neither null nor a DiagnoseErrors value ends the export
                    // without a message.
                    return;
                }

                //if we get here --> all ok to export => file is present

                var server = _data.ServerManager;
                if (server == null)
                    return;
                var serverFiles = server.GetServerSideFileHandler();
                if (serverFiles == null)
                    return;

                // The file pattern follows bPrivKeyPresent: *.pfx after a private-key export,
                // *.cer otherwise. Only the first match, infos[0], is used.
                var infos = serverFiles.GetFilesInfo(Path.Combine("%serverpath%Certificates", "Temp"), bPrivKeyPresent ? "*.pfx" : "*.cer");
                if (infos == null || infos.Length == 0)
                {
                    MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", StringResources.Get("NoFileLoaded")),
                      StringResources.Get("ExportCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //have loadable file
                //download file to the local temp folder
                String serverFile = Path.GetFileName(infos[0].LocalFileName);
                // The local copy sits in the client Temp folder under the server file's name,
                // which is where FileDownload writes it.
                String localFile = Path.Combine(ClientPath.GetAbsolutePath("Temp"), serverFile);
                using (FileDownload fc = new FileDownload(new ServerFileInfo[] { infos[0] },
                  ClientPath.GetAbsolutePath("Temp"), serverFiles))
                {
                    // If the download leaves no local file, the File.Copy below throws and its
                    // message is shown as an export failure.
                    fc.ShowDialog();
                }

                //get dest
                String strFile = "";
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.AddExtension = true;
                    dlg.Filter = (bPrivKeyPresent)?StringResources.Get("CertDialogFilterPfx"): StringResources.Get("OpcUaSaveCertDialogFilter");
                    if (DialogResult.OK != dlg.ShowDialog())
                        return;
                    strFile = dlg.FileName;
                }

                if (string.IsNullOrEmpty(strFile))
                    return;

                //copy
                try
                {
                    // Overwrites an existing destination file, since the save dialog has already
                    // asked the user.
                    File.Copy(localFile, strFile, true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", ex.Message),
                      StringResources.Get("ExportCertificateCaption"),
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", ex.Message), StringResources.Get("ExportCertificateCaption"),
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The success message is reached only when every step, including the copy, completed.
            MessageBox.Show(this, StringResources.Get("ExportCertificateSuccess"), StringResources.Get("ExportCertificateCaption"),
              MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private DiagnoseErrors CertExport(IDiagnoseProvider3 provider, string thumbPrint)
        {
            // Unknown is returned when the reply is not a DiagnoseErrors. Callers treat that as a
            // failure that has already been reported. For the three listed errors the message is
            // shown here and Unknown is returned as well.
            DiagnoseErrors error = DiagnoseErrors.Unknown;
            // Thumbprint-only arguments, so the export runs without a private-key password.
            var args = new CExportCertificateArgs(thumbPrint);
            object result = provider.DoCommandEx(DiagCommandType.ExportCertificateWithPrivKey, args);
            if (result is DiagnoseErrors)
            {
                error = (DiagnoseErrors)result;
                // Other DiagnoseErrors values, success ones included, are returned unchanged, and
                // the caller goes on to fetch the file.
                if (error == DiagnoseErrors.ErrorFileNotFound || error == DiagnoseErrors.ErrorTemporarily || error == DiagnoseErrors.ErrorNotAuthorized)
                {
                    MessageBox.Show(this, StringResources.Get("ExportCertificateFailed", StringResources.Get("strUnknown")),
                        StringResources.Get("ExportCertificateCaption"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    error = DiagnoseErrors.Unknown;
                }
            }
            return error;
        }

        /// <summary>
        /// Generate flow: GenerateCertificate shows the dialog and sends the command. A cancelled
        /// dialog returns no certificate and shows no error. On success the list is reloaded, the
        /// hook runs and the new row is focused by thumbprint.
        /// </summary>
        private void _tsbGenerate_Click(object sender, EventArgs e)
        {
            if (IsReadOnly)
                return;

            try
            {
                var (certificateInfo, applicationNullInfo ) = GenerateCertificate(_data);
                if (certificateInfo == null)
                {
                    // applicationNullInfo is true only when the user cancelled the dialog. That is
                    // not treated as an error.
                    if(!applicationNullInfo)
                        MessageBox.Show(this, StringResources.Get("GenerateCertificateFailed", StringResources.Get("strUnknown")),
                            StringResources.Get("GenerateCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //re-request certificate list
                var lCerts = _data.RetrieveDiagProvider().DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
                // A null list is ignored by ReloadData, but the loop below would then fail and be
                // reported through the catch.
                ReloadData(lCerts);
                //focus handling
                OnGeneratedCertificateCreated(certificateInfo);

                foreach (CCertificate cert in lCerts)
                {
                    if (cert.Certificate.Thumbprint == certificateInfo.Certificate.Thumbprint)
                    {
                        _gridViewCerts.FocusedRowHandle = _gridViewCerts.FindRow(cert);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, StringResources.Get("GenerateCertificateFailed", ex.Message),
                    StringResources.Get("GenerateCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns (null, false) when there is no provider, (null, true) when the dialog is
        /// cancelled, and otherwise the reply cast to CCertificate with false. A reply of another
        /// type therefore yields (null, false), which the caller reports as a failure. The default
        /// application name is StrCytaRio plus "@" plus the host name, and the dialog may change it
        /// through UpdateArgs.
        /// </summary>
        internal static (CCertificate certificateInfo, bool applicationNullInfo) GenerateCertificate(IOManagerData data)
        {
            var provider = data.RetrieveDiagProvider();
            if (provider == null)
                return (null, false);

            var cmdArgs = new CGenerateCertificateArgs()
            {
                ApplicationName = StrCytaRio + "@" + data.HostName
            };
            {
                using (var dlg = new DlgGenerateCertificate())
                {
                    dlg.InitArgs(cmdArgs);
                    if (dlg.ShowDialog() == DialogResult.OK)
                        dlg.UpdateArgs(cmdArgs);
                    else
                        return (null, true);
                }
            }
            //generate
            return ((provider.DoCommandEx(DiagCommandType.GenerateCertificate, cmdArgs) as CCertificate), false);
        }

        private void _tsbRemove_Click(object sender, EventArgs e)
        {
            // Reads the selected row the same way the Certificate getter does; indices is kept so
            // the row above can be focused after removal.
            CCertificate cert = Certificate;
            int[] indices = _gridViewCerts.GetSelectedRows();
            if (indices != null && indices.Length != 0 && indices[0] != -1)
                cert = _gridViewCerts.GetRow(indices[0]) as CCertificate;

            if (cert == null)
                return;

            if (cert.Certificate == null)
            {
                MessageBox.Show(this, StringResources.Get("OpcUaCertificateInvalidData"),
                    StringResources.Get("RemoveCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Removal happens only after a Yes confirmation.
            if (MessageBox.Show(this, StringResources.Get("RemoveCertificateConfirm"),
              StringResources.Get("RemoveCertificateCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //send command
                try
                {
                    var provider = _data.RetrieveDiagProvider();
                    if (provider == null)
                        return;

                    // The reply is unboxed as bool. A reply of another type or null throws, and
                    // the catch below reports it as a failed removal.
                    if (!((bool)provider.DoCommandEx(DiagCommandType.RemCertificate, cert.Certificate)))
                    {
                        MessageBox.Show(this, StringResources.Get("RemoveCertificateRemFailed"),
                          StringResources.Get("RemoveCertificateCaption"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        //re-request list
                        var lCerts = provider.DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
                        ReloadData(lCerts);
                        // Focuses the row above the removed one. Removing row 3 focuses row 2, and
                        // removing row 0 gives -1, which leaves no row focused.
                        _gridViewCerts.FocusedRowHandle = indices[0] - 1;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(this, StringResources.Get("RemoveCertificateRemFailed"),
                      StringResources.Get("RemoveCertificateCaption"),
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        private void _tsbTrust_Click(object sender, EventArgs e)
        {
            ChangeTrust(true);
        }
        private void _tsbUntrust_Click(object sender, EventArgs e)
        {
            ChangeTrust(false);
        }
        /// <summary>
        /// Shared by trust and untrust. It sends the thumbprint with the wanted trust state, and on
        /// success reloads and refocuses the same row index, whose certificate is still at that
        /// position after a state change.
        /// </summary>
        private void ChangeTrust(bool bTrust)
        {
            CCertificate cert = Certificate;
            int[] indices = _gridViewCerts.GetSelectedRows();
            if (indices != null && indices.Length != 0 && indices[0] != -1)
                cert = _gridViewCerts.GetRow(indices[0]) as CCertificate;

            if (cert == null)
                return;

            if (cert.Certificate == null)
            {
                MessageBox.Show(this, StringResources.Get("OpcUaCertificateInvalidData"),
                    StringResources.Get(bTrust ? "TrustCertificateCaption" : "RejectCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                var provider = _data.RetrieveDiagProvider();
                if (provider == null)
                    return;

                var editArgs = new CEditCertificateArgs(cert.Certificate.Thumbprint, bTrust);
                if (!((bool)provider.DoCommandEx(DiagCommandType.ChangeCertificateStoreState, editArgs)))
                {
                    MessageBox.Show(this, StringResources.Get(bTrust ? "TrustCertificateFailed" : "RejectCertificateFailed"),
                      StringResources.Get(bTrust ? "TrustCertificateCaption" : "RejectCertificateCaption"),
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    //re-request list
                    var lCerts = provider.DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
                    ReloadData(lCerts);
                    _gridViewCerts.FocusedRowHandle = indices[0];
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, StringResources.Get(bTrust ? "TrustCertificateFailed" : "RejectCertificateFailed"),
                  StringResources.Get(bTrust ? "TrustCertificateCaption" : "RejectCertificateCaption"),
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Flips the whole permission set between IsAuthentication and NoPermissions. A certificate
        /// with IsAuthentication becomes NoPermissions, and any other becomes IsAuthentication, so
        /// other permission bits are not kept. It shows its own error over MainForm, and returns
        /// false without a message when there is no provider.
        /// </summary>
        internal static bool ChangeAuthenticationForCertificate(IOManagerData data, CCertificate cert)
        {
            var provider = data.RetrieveDiagProvider();
            if (provider == null)
                return false;

            CertificatePermissions newPermissions =  cert.Permissions.HasFlag(CertificatePermissions.IsAuthentication) ? CertificatePermissions.NoPermissions : CertificatePermissions.IsAuthentication;
            var editArgs = new CEditCertificateArgs(cert.Certificate.Thumbprint, newPermissions);
            bool success = (bool)provider.DoCommandEx(DiagCommandType.ChangeCertificateStoreState, editArgs);
            if (!success)
            {
                MessageBox.Show(data.MainForm, StringResources.Get("ToggleCertAuthenticateFailed"),
                  StringResources.Get("ToggleCertAuthenticateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return success;
        }

        /// <summary>
        /// Toggles authentication for the selected certificate. If the provider is gone when
        /// reloading, the list reply is null, ReloadData ignores it and the grid keeps its old
        /// content.
        /// </summary>
        protected void _tsbToggleCertAuthenticate_Click(object sender, EventArgs e)
        {
            CCertificate cert = Certificate;
            int[] indices = _gridViewCerts.GetSelectedRows();
            if (indices != null && indices.Length != 0 && indices[0] != -1)
                cert = _gridViewCerts.GetRow(indices[0]) as CCertificate;

            if (cert == null)
                return;

            if (cert.Certificate == null)
            {
                MessageBox.Show(this, StringResources.Get("OpcUaCertificateInvalidData"),
                    StringResources.Get("ToggleCertAuthenticateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                if (ChangeAuthenticationForCertificate(_data, cert))
                {
                    //re-request list
                    var provider = _data.RetrieveDiagProvider();
                    var lCerts = provider?.DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
                    ReloadData(lCerts);
                    _gridViewCerts.FocusedRowHandle = indices[0];
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, StringResources.Get("ToggleCertAuthenticateFailed"),
                  StringResources.Get("ToggleCertAuthenticateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public virtual void SetButtonOffsets()
        {
            // Forwards to the data object; derived classes may override.
            _data.SetButtonOffsets();
        }

        public void OnPageSelected(object sender)
        {
            // Overload that passes null event data to the virtual variant.
            OnPageSelected(sender, null);
        }

        public virtual void OnPageSelected(object sender, object e)
        {
            // The layout info is keyed by this control's name plus "_Certificates". An existing
            // info for another key is released, and one for the same key is re-initialized.
            var linkName = _name + "_Certificates";
            if (_Info != null && _Info.LinkName != linkName)
            {
                _Info.Release();
                _Info = null;
            }
            if (_Info == null)
                _Info = new GridViewLayoutInfo(_gridViewCerts, linkName, 1, this._data);
            else
                _Info.Initialize();

            // With no provider the null-conditional yields null, ReloadData ignores it, and the
            // previous rows stay.
            var lCerts = _data.RetrieveDiagProvider()?.DoCommandEx(DiagCommandType.GetCertificateList, null) as List<CCertificate>;
            ReloadData(lCerts);

            // Button states are refreshed on each page selection, so a read-only change takes
            // effect here.
            OnUpdateAuthenticationEnabled();
        }

        /// <summary>
        /// Replaces the provider's requests with an empty set and then loads the certificate list.
        /// The provider must also implement IDiagnoseProvider3; otherwise the cast throws and, like
        /// every other exception here, is swallowed by the empty catch.
        /// </summary>
        public void UpdateCertList(IDiagnoseProvider diag)
        {
            if (diag == null)
                return;

            try
            {
                DiagnoseRequest[] reqs = new DiagnoseRequest[0];
                diag.SetRequests(reqs,250);

                var lCerts = ((IDiagnoseProvider3) diag).DoCommandEx(DiagCommandType.GetCertificateList,
                    null) as List<CCertificate>;
                ReloadData(lCerts);
            }
            catch (Exception){}
        }

        /// <summary>
        /// The toggle button is created here rather than in InitializeComponent and is appended
        /// after toolStripSeparator2 as the last toolbar item. Its enabled state is set from
        /// IsReadOnly now and refreshed later by OnUpdateAuthenticationEnabled.
        /// </summary>
        protected void InitializeAuthenticateToolStripButton()
        {
            _tsbToggleCertAuthenticate = new ToolStripButton(IOManagerResources.CertStoreCertAcceptAuth);
            _tsbToggleCertAuthenticate.ToolTipText = StringResources.Get("CertStoreToggleCertAuthenticate");
            _tsbToggleCertAuthenticate.Enabled = !IsReadOnly;
            _tsbToggleCertAuthenticate.Click += _tsbToggleCertAuthenticate_Click;
            certToolStrip.Items.Add(_tsbToggleCertAuthenticate);
        }

        // open the used-by entry under the cursor when double clicking the corresponding column
        private void _gridControlCerts_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no location, so the cursor position is mapped into grid
            // coordinates.
            Point pt = _gridControlCerts.PointToClient(Cursor.Position);
            GridHitInfo info = _gridViewCerts.CalcHitInfo(pt);

            // Clicks outside a data row, such as on headers or empty space, are ignored.
            if (!info.IsValid || !info.InRow) return;

            if (info.Column != _colUsedBy) return;
            CCertificate cert = _gridViewCerts.GetRow(info.RowHandle) as CCertificate;
            if (cert == null) return;
            if (string.IsNullOrEmpty(cert.UsedBy)) return;

            // get lines separator by \r\n
            string[] objects = cert.UsedBy.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            // get file & device string of cell clicked on
            string clickedPath = objects[0];

            // hit test does not work here because it does not take multiline cell into account
            if (info.Column == _colUsedBy && info.InRowCell && objects.Length > 1)
            {
                // Each line is given an equal share of the cell height. A 60-pixel cell with 3
                // entries has 20-pixel lines, and a click 45 pixels below the cell top gives
                // topLines 2, the third entry. topLines 0 keeps the first entry already chosen.
                GridCellInfo cellInfo = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)(_gridViewCerts.GetViewInfo())).GetGridCellInfo(info);
                if (cellInfo != null)
                {
                    // split cell height in equal piece to determine height of text per line
                    int lineHeight = cellInfo.Bounds.Height / objects.Length;
                    // how many lines on top of clicked cell
                    int topLines = (pt.Y - cellInfo.Bounds.Y) / lineHeight;
                    // take object if line is in range
                    if (topLines > 0 && topLines < objects.Length)
                        clickedPath = objects[topLines];
                }
            }

            if (string.IsNullOrEmpty(clickedPath)) return;
            // The chosen used-by entry is handed to the data object to open.
            _data.OpenUsedByFile(clickedPath);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip controller; the base call disposes the child controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It sets up the toolbar and the read-only grid with sorting, filtering,
        /// grouping and column moving turned off. RowAutoHeight lets multi-line UsedBy cells grow,
        /// and its memo editor has word wrap off so each CRLF entry keeps its own line, which the
        /// double-click line math relies on. It also wires the tooltip controller with 1 ms delays.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificatesControl));
            this.certToolStrip = new System.Windows.Forms.ToolStrip();
            this._tsbAddCert = new System.Windows.Forms.ToolStripButton();
            this._tsbGenerateCert = new System.Windows.Forms.ToolStripButton();
            this._tsbExportCert = new System.Windows.Forms.ToolStripButton();
            this._tsbRemoveCert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._tsbTrustCert = new System.Windows.Forms.ToolStripButton();
            this._tsbUntrustCert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._gridControlCerts = new DevExpress.XtraGrid.GridControl();
            this._gridViewCerts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colProps = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colOrganization = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLocality = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colProvince = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colCountry = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colIssuedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colIssueDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colExpDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colAlgorithm = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colThumbprint = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colUsedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.certToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControlCerts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewCerts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // certToolStrip
            // 
            this.certToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsbAddCert,
            this._tsbGenerateCert,
            this._tsbExportCert,
            this._tsbRemoveCert,
            this.toolStripSeparator1,
            this._tsbTrustCert,
            this._tsbUntrustCert,
            this.toolStripSeparator2});
            resources.ApplyResources(this.certToolStrip, "certToolStrip");
            this.certToolStrip.Name = "certToolStrip";
            // 
            // tsbAddCert
            // 
            this._tsbAddCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbAddCert.Image = IOManagerResources.CertStoreAddImage;
            resources.ApplyResources(this._tsbAddCert, "tsbAddCert");
            this._tsbAddCert.Name = "tsbAddCert";
            this._tsbAddCert.Click += new System.EventHandler(this._tsbAdd_Click);
            // 
            // tsbGenerateCert
            // 
            this._tsbGenerateCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbGenerateCert.Image = IOManagerResources.CertStoreCreateImage;
            resources.ApplyResources(this._tsbGenerateCert, "tsbGenerateCert");
            this._tsbGenerateCert.Name = "tsbGenerateCert";
            this._tsbGenerateCert.Click += new System.EventHandler(this._tsbGenerate_Click);
            // 
            // tsbExportCert
            // 
            this._tsbExportCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbExportCert.Image = IOManagerResources.CertStoreExportImage;
            resources.ApplyResources(this._tsbExportCert, "tsbExportCert");
            this._tsbExportCert.Name = "tsbExportCert";
            this._tsbExportCert.Click += new System.EventHandler(this._tsbExport_Click);
            // 
            // tsbRemoveCert
            // 
            this._tsbRemoveCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbRemoveCert.Image = IOManagerResources.CertStoreRemoveImage;
            resources.ApplyResources(this._tsbRemoveCert, "tsbRemoveCert");
            this._tsbRemoveCert.Name = "tsbRemoveCert";
            this._tsbRemoveCert.Click += new System.EventHandler(this._tsbRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbTrustCert
            // 
            this._tsbTrustCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbTrustCert.Image = IOManagerResources.CertStoreCertTrusted;
            resources.ApplyResources(this._tsbTrustCert, "tsbTrustCert");
            this._tsbTrustCert.Name = "tsbTrustCert";
            this._tsbTrustCert.Click += new System.EventHandler(this._tsbTrust_Click);
            // 
            // tsbUntrustCert
            // 
            this._tsbUntrustCert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tsbUntrustCert.Image = IOManagerResources.CertStoreCertRejected;
            resources.ApplyResources(this._tsbUntrustCert, "tsbUntrustCert");
            this._tsbUntrustCert.Name = "tsbUntrustCert";
            this._tsbUntrustCert.Click += new System.EventHandler(this._tsbUntrust_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // gridControlCerts
            // 
            resources.ApplyResources(this._gridControlCerts, "gridControlCerts");
            this._gridControlCerts.MainView = this._gridViewCerts;
            this._gridControlCerts.Name = "gridControlCerts";
            this._gridControlCerts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1});
            this._gridControlCerts.ToolTipController = this.toolTipController;
            this._gridControlCerts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridViewCerts});
            this._gridControlCerts.DoubleClick += new System.EventHandler(this._gridControlCerts_DoubleClick);
            // 
            // gridViewCerts
            // 
            this._gridViewCerts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._colName,
            this._colProps,
            this._colOrganization,
            this._colLocality,
            this._colProvince,
            this._colCountry,
            this._colIssuedBy,
            this._colIssueDate,
            this._colExpDate,
            this._colAlgorithm,
            this._colThumbprint,
            this._colUsedBy});
            this._gridViewCerts.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this._gridViewCerts.GridControl = this._gridControlCerts;
            this._gridViewCerts.Name = "gridViewCerts";
            this._gridViewCerts.OptionsBehavior.Editable = false;
            this._gridViewCerts.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this._gridViewCerts.OptionsBehavior.ReadOnly = true;
            this._gridViewCerts.OptionsCustomization.AllowColumnMoving = false;
            this._gridViewCerts.OptionsCustomization.AllowFilter = false;
            this._gridViewCerts.OptionsCustomization.AllowGroup = false;
            this._gridViewCerts.OptionsCustomization.AllowRowSizing = true;
            this._gridViewCerts.OptionsCustomization.AllowSort = false;
            this._gridViewCerts.OptionsDetail.AllowZoomDetail = false;
            this._gridViewCerts.OptionsDetail.EnableMasterViewMode = false;
            this._gridViewCerts.OptionsDetail.ShowDetailTabs = false;
            this._gridViewCerts.OptionsDetail.SmartDetailExpand = false;
            this._gridViewCerts.OptionsFilter.AllowColumnMRUFilterList = false;
            this._gridViewCerts.OptionsFilter.AllowFilterEditor = false;
            this._gridViewCerts.OptionsFilter.AllowMRUFilterList = false;
            this._gridViewCerts.OptionsHint.ShowCellHints = false;
            this._gridViewCerts.OptionsHint.ShowColumnHeaderHints = false;
            this._gridViewCerts.OptionsMenu.EnableColumnMenu = false;
            this._gridViewCerts.OptionsMenu.EnableFooterMenu = false;
            this._gridViewCerts.OptionsMenu.EnableGroupPanelMenu = false;
            this._gridViewCerts.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._gridViewCerts.OptionsSelection.EnableAppearanceFocusedRow = false;
            this._gridViewCerts.OptionsSelection.EnableAppearanceHideSelection = false;
            this._gridViewCerts.OptionsView.RowAutoHeight = true;
            this._gridViewCerts.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this._gridViewCerts.OptionsView.ShowGroupExpandCollapseButtons = false;
            this._gridViewCerts.OptionsView.ShowGroupPanel = false;
            this._gridViewCerts.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this._gridViewCerts_CustomDrawCell);
            // 
            // colCertName
            // 
            resources.ApplyResources(this._colName, "colCertName");
            this._colName.FieldName = "Subject";
            this._colName.Name = "colCertName";
            // 
            // colProps
            // 
            resources.ApplyResources(this._colProps, "colProps");
            this._colProps.FieldName = "Properties";
            this._colProps.MaxWidth = 100;
            this._colProps.Name = "colProps";
            // 
            // colCertOrganization
            // 
            resources.ApplyResources(this._colOrganization, "colCertOrganization");
            this._colOrganization.FieldName = "Organization";
            this._colOrganization.Name = "colCertOrganization";
            // 
            // colCertLocality
            // 
            resources.ApplyResources(this._colLocality, "colCertLocality");
            this._colLocality.FieldName = "Locality";
            this._colLocality.Name = "colCertLocality";
            // 
            // colCertProvince
            // 
            resources.ApplyResources(this._colProvince, "colCertProvince");
            this._colProvince.FieldName = "Province";
            this._colProvince.Name = "colCertProvince";
            // 
            // colCertCountry
            // 
            resources.ApplyResources(this._colCountry, "colCertCountry");
            this._colCountry.FieldName = "Country";
            this._colCountry.Name = "colCertCountry";
            // 
            // colIssuedBy
            // 
            resources.ApplyResources(this._colIssuedBy, "colIssuedBy");
            this._colIssuedBy.FieldName = "Issuer";
            this._colIssuedBy.Name = "colIssuedBy";
            // 
            // colIssueDate
            // 
            resources.ApplyResources(this._colIssueDate, "colIssueDate");
            this._colIssueDate.FieldName = "NotBefore";
            this._colIssueDate.Name = "colIssueDate";
            // 
            // colExpDate
            // 
            resources.ApplyResources(this._colExpDate, "colExpDate");
            this._colExpDate.FieldName = "NotAfter";
            this._colExpDate.Name = "colExpDate";
            // 
            // colAlgorithm
            // 
            resources.ApplyResources(this._colAlgorithm, "colAlgorithm");
            this._colAlgorithm.FieldName = "Algorithm";
            this._colAlgorithm.Name = "colAlgorithm";
            // 
            // colThumbprint
            // 
            resources.ApplyResources(this._colThumbprint, "colThumbprint");
            this._colThumbprint.FieldName = "Thumbprint";
            this._colThumbprint.Name = "colThumbprint";
            // 
            // colUsedBy
            // 
            resources.ApplyResources(this._colUsedBy, "colUsedBy");
            this._colUsedBy.ColumnEdit = this.repositoryItemMemoEdit1;
            this._colUsedBy.FieldName = "UsedBy";
            this._colUsedBy.Name = "colUsedBy";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            this.repositoryItemMemoEdit1.WordWrap = false;
            // 
            // toolTipController
            // 
            this.toolTipController.InitialDelay = 1;
            this.toolTipController.ReshowDelay = 1;
            this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this._gridControlCerts_ToolTipControllerGetActiveObjectInfo);
            // 
            // CertificatesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridControlCerts);
            this.Controls.Add(this.certToolStrip);
            this.Name = "CertificatesControl";
            this.certToolStrip.ResumeLayout(false);
            this.certToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControlCerts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewCerts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Created in InitializeAuthenticateToolStripButton, not in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolStripButton _tsbToggleCertAuthenticate;
        /// <summary>
        /// Container for non-control components such as the tooltip controller, disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip certToolStrip;
        private System.Windows.Forms.ToolStripButton _tsbTrustCert;
        private System.Windows.Forms.ToolStripButton _tsbUntrustCert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private DevExpress.XtraGrid.GridControl _gridControlCerts;
        private DevExpress.XtraGrid.Views.Grid.GridView _gridViewCerts;
        private DevExpress.XtraGrid.Columns.GridColumn _colName;
        /// <summary>
        /// Its bound Properties value is never shown; the cell drawer paints icons instead.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn _colProps;
        private DevExpress.XtraGrid.Columns.GridColumn _colOrganization;
        private DevExpress.XtraGrid.Columns.GridColumn _colLocality;
        private DevExpress.XtraGrid.Columns.GridColumn _colProvince;
        private DevExpress.XtraGrid.Columns.GridColumn _colCountry;
        private DevExpress.XtraGrid.Columns.GridColumn _colIssuedBy;
        private DevExpress.XtraGrid.Columns.GridColumn _colIssueDate;
        private DevExpress.XtraGrid.Columns.GridColumn _colExpDate;
        private DevExpress.XtraGrid.Columns.GridColumn _colAlgorithm;
        private DevExpress.XtraGrid.Columns.GridColumn _colThumbprint;
        private DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The only column that reacts to double-click, and it holds the CRLF-joined UsedBy text.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn _colUsedBy;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private System.Windows.Forms.ToolStripButton _tsbAddCert;
        private System.Windows.Forms.ToolStripButton _tsbGenerateCert;
        private System.Windows.Forms.ToolStripButton _tsbExportCert;
        private System.Windows.Forms.ToolStripButton _tsbRemoveCert;
    }
}
