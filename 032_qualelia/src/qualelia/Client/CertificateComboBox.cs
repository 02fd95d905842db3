/*
 * A WinForms drop-down that lists certificates from the bound configuration context's diagnose
 * provider, filtered by the bound info's requirement flags, and writes the chosen thumbprint back
 * to that info and to a profile entry. ReplaceComboBox swaps it in for a designer combo box, Bind
 * then supplies the context and info, and every drop-down opening rebuilds the list. Items run in
 * the order: none, an optional missing entry, the matching certificates, browse, then manager. The
 * updating flag mutes selection handling during a rebuild, and read-only or unbound state disables
 * the control and blocks every write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Logging;

namespace qualelia.Client
{
    public class CertificateComboBox : ImageComboBox
    {
        private ConfigurationContext context;
        private ICertificateInfo certificateInfo;

        /// <summary>
        /// Maps each listed thumbprint to its Items position, counting from 1 because noneItem sits
        /// at 0; a duplicate thumbprint makes Add throw, which the refresh catch logs.
        /// </summary>
        private readonly Dictionary<string, int> thumbprintIndices= new Dictionary<string, int>();
        private static readonly ImageList certificateImages;
        /// <summary>
        /// Indices into certificateImages, in the order the images appear in the resource strip.
        /// </summary>
        private const int ImageCertificate = 0;
        private const int ImageBrowse = 1;
        private const int ImageManager = 2;
        private const int ImageMissing = 3;
        private const int ImageNone = 4;
        /// <summary>
        /// True while RefreshCertificates rebuilds Items, so the selection changes it causes are
        /// not treated as user choices.
        /// </summary>
        private bool updating = false;
        private readonly ImageComboItem noneItem;
        private readonly ImageComboItem missingItem;
        private readonly ImageComboItem browseItem;
        private readonly ImageComboItem managerItem;
        private const string ProfileSection = @"Certificates\ComboBox";

        private bool IsReadOnly
        {
            // Unbound counts as read-only, so every write path is a no-op until Bind supplies a
            // context.
            get { return context == null || context.IsReadOnly || context.IsLocked; }
        }

        static CertificateComboBox()
        {
            certificateImages = new ImageList()
            {
                ImageSize = new Size(16, 16),
                TransparentColor = Color.Transparent,
                ColorDepth = ColorDepth.Depth24Bit
            };

            // AddStrip cuts the resource bitmap into 16x16 images; the static list is shared by
            // all instances.
            certificateImages.Images.AddStrip(qualelia.Client.IOManagerResources.Certificates);
        }

        /// <summary>
        /// Private, so instances come only from ReplaceComboBox; the four fixed items are reused
        /// across refreshes so they can be recognised by reference.
        /// </summary>
        private CertificateComboBox()
        {
            base.ImageList = certificateImages;
            noneItem = new ImageComboItem(qualelia.Client.IOManagerResources.BlankCertificate, ImageNone);
            missingItem = new ImageComboItem(qualelia.Client.IOManagerResources.AddCertificate, ImageMissing);
            browseItem = new ImageComboItem(qualelia.Client.IOManagerResources.BrowseCertificate, ImageBrowse);
            managerItem = new ImageComboItem(qualelia.Client.IOManagerResources.MoreCertificate, ImageManager);
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Passing null for either argument disables the box without clearing the stored
        /// references.
        /// </summary>
        public void Bind(ConfigurationContext a, ICertificateInfo info)
        {
            context = a; certificateInfo = info;

            if (a != null && info != null)
            {
                Enabled = !IsReadOnly;
                RefreshCertificates();
            }
            else
                Enabled = false;
        }

        public void Unbind()
        {
            context = null; certificateInfo = null;
            Enabled = false;
        }

        protected override void OnEnabledChanged(EventArgs a)
        {
            // Setting Enabled here raises this handler again, which then passes through because
            // Enabled is false.
            if (this.Enabled && IsReadOnly)
                this.Enabled = false;

            base.OnEnabledChanged(a);
        }

        private string keySuffix = "";

        /// <summary>
        /// The suffix is appended to the profile key, so several boxes whose info shares a
        /// DisplayName keep separate saved values.
        /// </summary>
        public static CertificateComboBox ReplaceComboBox(ComboBox a, string suffix = "")
        {
            CertificateComboBox box = new CertificateComboBox();
            box.Anchor = a.Anchor;
            box.Location = a.Location;
            box.Size = a.Size;
            box.TabIndex = a.TabIndex;
            box.keySuffix = suffix;
            
            // The new box is added before the old one is removed and disposed; the parent must be
            // non-null.
            a.Parent.Controls.Add(box);
            a.Parent.Controls.Remove(a);
            a.Dispose();
            return box;
        }

        private void RefreshCertificates()
        {
            updating = true;
            try
            {
                IDiagnoseProvider3 provider = context?.GetDiagnoseProvider();
                if (provider == null)
                    return;

                // A null provider or a result that is not a List<CCertificate> returns early,
                // leaving the previous items in place.
                List<CCertificate> certificates = provider.DoCommandEx(DiagCommandType.GetCertificates, null) as List<CCertificate>;
                if (certificates == null)
                    return;

                ResetText();
                Items.Clear();
                thumbprintIndices.Clear();

                // The query is deferred, so it runs once for the index loop and again for ToArray;
                // both runs see the same list, so thumbprints and order match. Labels read as the
                // CN value followed by the expiry date in parentheses.
                IEnumerable<ImageComboItem> items = from certificate in certificates where MeetsRequirements(certificate) select new ImageComboItem(CCertificate.GetCertificateAttribute(certificate.Certificate.Subject, "CN=") + " (" + certificate.Certificate.NotAfter.ToShortDateString() + ")", ImageCertificate) { Tag = certificate.Certificate.Thumbprint};

                int index = 1;
                foreach (ImageComboItem item in items)
                    thumbprintIndices.Add((string)item.Tag, index++);

                Items.Add(noneItem);

                int selectedIndex = 0;
                string thumbprint = certificateInfo.Thumbprint;
                // With no thumbprint set and the box writable, the value saved in the profile is
                // copied into the bound info.
                if (String.IsNullOrEmpty(thumbprint) && !IsReadOnly)
                    certificateInfo.Thumbprint = thumbprint = Profiler.ReadProfileString(ProfileSection, ProfileKey, null);

                // A thumbprint that no listed certificate matches gets the missing item at index
                // 1, selected so the setting stays visible.
                if (!String.IsNullOrEmpty(thumbprint) && !thumbprintIndices.ContainsKey(thumbprint))
                {
                    missingItem.Tag = thumbprint;
                    Items.Add(missingItem);
                    selectedIndex = 1;
                }
                else if (!String.IsNullOrEmpty(thumbprint) && thumbprintIndices.ContainsKey(thumbprint))
                {
                    // For example, a thumbprint belonging to the third matching certificate
                    // selects index 3, since none occupies 0 and no missing item was inserted.
                    selectedIndex = thumbprintIndices[thumbprint];
                }

                Items.AddRange(items.ToArray());

                // Set while updating is true, so OnSelectedIndexChanged does not write the
                // selection back.
                SelectedIndex = selectedIndex;

                Items.Add(browseItem);
                Items.Add(managerItem);
                base.UpdateDropDownWidth();
                Select(0, 0);
            }
            catch (Exception ex)
            {
                // Errors are only logged; Items may remain partly rebuilt.
                qualeliaLogger.DebugFormat("Error when retrieving certificates: {0}", ex);
            }
            finally
            {
                updating = false;
            }
        }

        protected override void OnDropDown(EventArgs a)
        {
            base.OnDropDown(a);

            // Rebuilding on every opening picks up certificates created or removed elsewhere.
            RefreshCertificates();
        }

        protected override void OnSelectedIndexChanged(EventArgs a)
        {
            // Returning before the base call also suppresses the SelectedIndexChanged event.
            if (IsReadOnly)
                return;

            base.OnSelectedIndexChanged(a);
            
            if (updating)
                return;
            
            if (SelectedItem is ImageComboItem item)
            {
                // Object casts force reference comparison against the fixed items; anything else
                // is a certificate whose Tag holds its thumbprint.
                if ((object)item == (object)noneItem)
                    SetThumbprint(null);
                else if ((object)item == (object)missingItem)
                    SetThumbprint((string)missingItem.Tag);
                else if ((object)item == (object)browseItem)
                    RequestCertificate();
                else if ((object)item == (object)managerItem)
                    context.ShowCertificateManager();
                else
                    SetThumbprint((string)item.Tag);
            }
        }

        private string ProfileKey
        {
            get { return certificateInfo.DisplayName + keySuffix; }
        }

        /// <summary>
        /// A null or empty value deletes the saved profile entry instead of storing an empty
        /// string.
        /// </summary>
        private void SetThumbprint(string a)
        {
            if (IsReadOnly)
                return;
            
            certificateInfo.Thumbprint = a;
            if (String.IsNullOrEmpty(a))
                Profiler.DeleteValue(ProfileSection, ProfileKey);
            else
                Profiler.WriteProfileString(ProfileSection, ProfileKey, a);
        }

        private void RequestCertificate()
        {
            if (IsReadOnly)
                return;

            try
            {
                (CCertificate certificate, bool cancelled) = CertificateHelper.CreateCertificate(context);
                // On failure or cancel, choosing index 0 while updating is false runs the none
                // branch, clearing the thumbprint and the profile entry.
                if (certificate == null)
                {
                    if (!cancelled)
                    {
                        MessageBox.Show(context.Owner, LanguageStrings.GetString("GenerateCertificateFailed", LanguageStrings.GetString("strUnknown")), LanguageStrings.GetString("GenerateCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    SelectedIndex = 0;
                    return;
                }

                // Only the bound info is updated here; the following refresh finds this thumbprint
                // and selects the new certificate.
                certificateInfo.Thumbprint = certificate.Certificate.Thumbprint;


                if (certificateInfo.CertificateRequirements.HasFlag(CertificateRequirement.OPCAuthenticate))
                {
                    try
                    {
                        CertificateHelper.EnableAuthentication(context, certificate);
                    }
                    catch (Exception)
                    {
                        // A failure to enable authentication is reported but does not stop the
                        // refresh.
                        MessageBox.Show(this, LanguageStrings.GetString("ToggleCertAuthenticateFailed"), LanguageStrings.GetString("ToggleCertAuthenticateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                RefreshCertificates();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, LanguageStrings.GetString("GenerateCertificateFailed", ex.Message), LanguageStrings.GetString("GenerateCertificateCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Each set flag adds one condition and unset flags pass; for example, with RequireKey set,
        /// a certificate without a private key is excluded. RequireValid demands NotBefore &lt; now
        /// &lt; NotAfter.
        /// </summary>
        private bool MeetsRequirements(CCertificate certificate)
        {
            if ((!certificateInfo.CertificateRequirements.HasFlag(CertificateRequirement.CurrentUser) || certificate.Trusted)
                && (!certificateInfo.CertificateRequirements.HasFlag(CertificateRequirement.RequireKey) || certificate.HasPrivateKey)
                && (!certificateInfo.CertificateRequirements.HasFlag(CertificateRequirement.RequireValid) || certificate.Certificate.NotBefore < DateTime.Now && DateTime.Now < certificate.Certificate.NotAfter)
                && (!certificateInfo.CertificateRequirements.HasFlag(CertificateRequirement.OPCAuthenticate) || certificate.Permissions.HasFlag(CertificatePermissions.OPCAuthenticate)))
                return true;

            return false;
        }
    }
}
