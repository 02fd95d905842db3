/*
 * Shows e-mail addresses from the shared cached addressbook as a drop-down list. The list opens
 * with a "no addressbook" entry and ends with a "create addressbook" entry. It can also hold one
 * extra entry for an address set through Address that the book lacks. Each box remembers the
 * EmailAddresses update counter it last built from and rebuilds only when that counter has moved.
 * The static Initialize hooks EditValue and the image lookup into the EmailAddresses events, so
 * property grids get the same list layout in a drop-down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Controls
{
    internal class EmailAddressAutoComplete : AutoCompleteTextBox
    {
        protected string m_previousAddress = null;
        protected AutoCompleteItem m_noAddressbook;
        protected AutoCompleteItem m_createAddressbook;
        protected AutoCompleteItem m_extra = null;
        /// <summary>
        /// True while PopulateAutoCompleteItems refills Items, so OnSelectedIndexChanged ignores
        /// the selection events the clear and refill may raise.
        /// </summary>
        protected bool m_bPopulating = false;
        /// <summary>
        /// Holds the EmailAddresses.NrEmailAddressUpdates value from the last build.
        /// </summary>
        protected int m_nCachedAddressbook = 0;//used to check if the cached addressbook did not change

        /// <summary>
        /// Created once by Initialize and shared by the static callbacks; each instance owns and
        /// disposes its own Images list instead.
        /// </summary>
        private static System.Windows.Forms.ImageList m_imagelist;
        public EmailAddressAutoComplete()
        {
            Initialize();
            this.Images = AutoCompleteImageList.Create();

            m_noAddressbook = new AutoCompleteItem(SharedStrings.Get("NoAddressbook"), AutoCompleteImageList.No);
            m_createAddressbook = new AutoCompleteItem(SharedStrings.Get("CreateAddressbook"), AutoCompleteImageList.New);
            m_extra = null;
            m_bPopulating = false;
            DropDownStyle = ComboBoxStyle.DropDownList;
            PopulateAutoCompleteItems();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Images != null)
            {
                System.Windows.Forms.ImageList imagelist = this.Images;
                this.Images = null;
                imagelist.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the anchor, bounds and tab index of a designer-placed ComboBox, then takes its
        /// place. cb must have a parent and is disposed afterwards, so callers must keep only the
        /// returned box.
        /// </summary>
        public static EmailAddressAutoComplete ReplaceComboBox(ComboBox cb)
        {
            EmailAddressAutoComplete eaac = new EmailAddressAutoComplete();
            eaac.Anchor = cb.Anchor;
            eaac.Location = cb.Location;
            eaac.Size = cb.Size;
            eaac.TabIndex = cb.TabIndex;

            cb.Parent.Controls.Add(eaac);
            cb.Parent.Controls.Remove(cb);
            cb.Dispose();

            return eaac;
        }

        [Browsable(false)]
        public string Address
        {
            get
            {
                // The two fixed entries mean no address, so either one yields an empty string.
                if (Text == m_noAddressbook.Text || Text == m_createAddressbook.Text)
                    return "";
                else
                    return Text;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    //clear extra
                    if (m_extra != null)
                        UpdateExtraItem(null);
                    SelectedItem = m_noAddressbook;
                    this.Text = m_noAddressbook.Text;
                }
                else
                {
                    // PopulateListIfNeeded returns true when the list is current, so the rebuild
                    // happens only after the addressbook changed.
                    if (!PopulateListIfNeeded())
                        PopulateAutoCompleteItems();
                    bool bKnownAddress = false;
                    if (EmailAddresses.CachedAddressbook != null)
                    {
                        foreach (string addr in EmailAddresses.CachedAddressbook)
                        {
                            if (addr == value)
                            {
                                bKnownAddress = true;
                                break;
                            }
                        }
                    }
                    // Example: with cached book [a, b] and value c, c becomes the extra entry and
                    // the list reads no-addressbook, a, b, c, create. Setting a later drops c
                    // again.
                    if (!bKnownAddress)
                        UpdateExtraItem(value);
                    else if (m_extra != null)
                        UpdateExtraItem(null);
                    SelectedItem = value;
                    this.Text = value;
                }
            }
        }
        /// <summary>
        /// Repeating the current extra's text returns without a rebuild. Otherwise the extra entry
        /// is replaced, or removed on null, and the list is rebuilt.
        /// </summary>
        protected void UpdateExtraItem(string previousAddress)
        {
            if (m_extra != null && m_extra.Text == previousAddress)
                return;

            if (previousAddress != null)
                m_extra = new AutoCompleteItem(previousAddress, AutoCompleteImageList.Unknown);
            else
                m_extra = null;

            PopulateAutoCompleteItems();
        }
        /// <summary>
        /// Records the text before the user picks. A cancelled addressbook creation can then
        /// restore it. After a rebuild, which clears the selection, the same text is reselected.
        /// </summary>
        protected override void OnDropDown(System.EventArgs e)
        {
            base.OnDropDown(e);
            //store the previous address
            m_previousAddress = Text;
            if (!PopulateListIfNeeded())
            {
                PopulateAutoCompleteItems();
                SelectedItem = m_previousAddress;
            }
        }
        private bool PopulateListIfNeeded()
        {
            return m_nCachedAddressbook == EmailAddresses.NrEmailAddressUpdates;
        }
        /// <summary>
        /// Item order is fixed: no-addressbook, each cached address, the extra entry if any, then
        /// create-addressbook. The update counter is recorded so the list counts as current
        /// afterwards.
        /// </summary>
        private void PopulateAutoCompleteItems()
        {
            m_bPopulating = true;
            Items.Clear();
            m_nCachedAddressbook = EmailAddresses.NrEmailAddressUpdates;
            Items.Add(m_noAddressbook);
            if (EmailAddresses.CachedAddressbook != null)
                foreach (string address in EmailAddresses.CachedAddressbook)
                    Items.Add(new AutoCompleteItem(address, AutoCompleteImageList.Known));
            if (m_extra != null)
                Items.Add(m_extra);
            Items.Add(m_createAddressbook);
            base.PopulateAutoCompleteItems();
            m_bPopulating = false;
        }
        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (m_bPopulating)
                return;
            // A returned storage name is added by a rebuild and selected. With no storage name,
            // the text saved at the last drop-down is restored.
            if (Text == m_createAddressbook.Text)
            {
                //open the createl&edit addressbook again
                string strStorage = AddressbookManager.Instance.CreateAndEditAddressbookIfNeeded();
                if (!string.IsNullOrEmpty(strStorage))
                {
                    PopulateAutoCompleteItems();
                    SelectedItem = strStorage;
                    Text = strStorage;
                }
                else
                {
                    SelectedItem = string.IsNullOrEmpty(m_previousAddress) ? null : m_previousAddress;
                    Text = m_previousAddress;
                }
            }
        }
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            //nothing to do here
        }
        /// <summary>
        /// The null check on the shared image list keeps repeated calls from subscribing the
        /// handlers twice.
        /// </summary>
        public static void Initialize()
        {
            if (m_imagelist == null)
            {
                m_imagelist = AutoCompleteImageList.Create();
                EmailAddresses.UpdateEvent += new System.Func<ITypeDescriptorContext, IServiceProvider, object, object>(EditValue);
                EmailAddresses.UpdateEventForEA += new System.Func<object, System.Drawing.Image>(EmailAddressAutoCompleteEditor_UpdateEventForEA);
            }
        }

        /// <summary>
        /// Shows the same layout, without an extra entry, in a list box dropped from the editor
        /// service, and returns the chosen address. With no editor service, or no selection, value
        /// comes back unchanged.
        /// </summary>
        private static object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService es = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (es == null)
                return value;

            using (AutoCompleteListBox lb = new AutoCompleteListBox())
            {
                lb.BorderStyle = BorderStyle.None;
                lb.Images = m_imagelist;
                AutoCompleteItem AciNoAddressbook = new AutoCompleteItem(SharedStrings.Get("NoAddressbook"), AutoCompleteImageList.No);
                AutoCompleteItem AciNewAddressbook = new AutoCompleteItem(SharedStrings.Get("CreateAddressbook"), AutoCompleteImageList.New);

                object instance = context.Instance;
                string strCurrValue = value?.ToString();
                // An empty value preselects no-addressbook and a matching cached address
                // preselects that entry. Any other value leaves nothing selected.
                AutoCompleteItem AciCurrentValue = string.IsNullOrEmpty(strCurrValue) ? AciNoAddressbook : null;
                lb.Items.Add(AciNoAddressbook);
                if (EmailAddresses.CachedAddressbook != null)
                    foreach (string address in EmailAddresses.CachedAddressbook)
                    {
                        lb.Items.Add(new AutoCompleteItem(address, AutoCompleteImageList.Known));
                        if (address == strCurrValue)
                            AciCurrentValue = lb.Items[lb.Items.Count - 1] as AutoCompleteItem;
                    }
                lb.Items.Add(AciNewAddressbook);

                Control c = es as Control;
                lb.SetWidth(c != null ? c.Width / 2 : 200);
                lb.SelectedItem = AciCurrentValue;
                // Any selection closes the drop-down, which ends the blocking DropDownControl
                // call.
                lb.SelectedValueChanged += (o, e) => es.CloseDropDown();
                es.DropDownControl(lb);
                // No-addressbook maps to an empty string. Create-addressbook keeps the old value
                // if the create/edit flow returns no storage name.
                if (lb.SelectedItem == AciNoAddressbook)
                    value = string.Empty;
                else if (lb.SelectedItem == AciNewAddressbook)
                {
                    string strNewStorage = AddressbookManager.Instance.CreateAndEditAddressbookIfNeeded();
                    if (!string.IsNullOrEmpty(strNewStorage))
                    {
                        value = strNewStorage;
                    }
                }
                else if (lb.SelectedItem != null)
                    value = lb.SelectedItem.ToString();
                lb.Images = null;//leave the image list alive
            }

            return value;
        }


        /// <summary>
        /// Returns image No for an empty or non-string value, Known when the address is in the
        /// cached book, and Unknown otherwise.
        /// </summary>
        private static System.Drawing.Image EmailAddressAutoCompleteEditor_UpdateEventForEA(object address)
        {
            string strAddress = address as string;
            if (string.IsNullOrEmpty(strAddress))
                return m_imagelist.Images[AutoCompleteImageList.No];
            if (EmailAddresses.CachedAddressbook != null)
                foreach (string knownAddress in EmailAddresses.CachedAddressbook)
                    if (knownAddress == strAddress)
                        return m_imagelist.Images[AutoCompleteImageList.Known];
            return m_imagelist.Images[AutoCompleteImageList.Unknown];
        }
    }
}
