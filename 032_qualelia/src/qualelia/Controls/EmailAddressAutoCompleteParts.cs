// The parts of the readable address book combo EmailAddressAutoComplete (qualelia/Controls/EmailAddressAutoComplete.cs),
// the twin of iomacy: the address book names are iocbde's, the texts iocah's, the images the symbol picker's (iomadt),
// and a book is created by the SIMOTION address book manager.
global using AddressbookManager = SimotionAddressBookManager;

using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>The address book combo's call under the name EmailAddressAutoComplete uses (the create entry).</summary>
internal static class AddressbookManagerCalls
{
    /// <summary>Creates an address book (the user names and edits it); its name, or null when none was made.</summary>
    public static string CreateAndEditAddressbookIfNeeded(this SimotionAddressBookManager manager)
    {
        return manager.CreateAddressBook();
    }
}

namespace qualelia.Controls
{
    /// <summary>Combo box whose entries show an image of Images in front of their text.</summary>
    internal class AutoCompleteTextBox : ImageComboBox
    {
        public ImageList Images
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>Called once the entries are filled: the drop-down is made as wide as the widest entry.</summary>
        protected void PopulateAutoCompleteItems()
        {
            UpdateDropDownWidth();
        }
    }

    /// <summary>The list of a property grid's address book drop-down: entries with their image.</summary>
    internal class AutoCompleteListBox : ImageListBox
    {
        public void SetWidth(int minWidth)
        {
            AdjustWidth(minWidth);
        }
    }

    /// <summary>The images of the address book entries (the symbol picker's strip, iomadt).</summary>
    internal static class AutoCompleteImageList
    {
        public static ImageList Create()
        {
            return iomadt.ioma();
        }

        /// <summary>The entry "no address book".</summary>
        public static int No { get { return iomadt.ccr; } }

        /// <summary>The entry that creates an address book.</summary>
        public static int New { get { return iomadt.ccq; } }

        /// <summary>A book of the list.</summary>
        public static int Known { get { return iomadt.ccs; } }

        /// <summary>A book that is no longer in the list.</summary>
        public static int Unknown { get { return iomadt.ccp; } }
    }

    /// <summary>The address book names (iocbde) under their readable names.</summary>
    internal static class EmailAddresses
    {
        public static string[] CachedAddressbook { get { return iocbde.iocc; } }

        /// <summary>Counts the changes of the list, so a combo can tell whether its entries are current.</summary>
        public static int NrEmailAddressUpdates { get { return iocbde.iocd; } }

        /// <summary>The property grid's drop-down editor of an address book name.</summary>
        public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> UpdateEvent
        {
            add { iocbde.ioca += value; }
            remove { iocbde.ioca -= value; }
        }

        /// <summary>The image of an address book name in the property grid.</summary>
        public static event Func<object, System.Drawing.Image> UpdateEventForEA
        {
            add { iocbde.iocb += value; }
            remove { iocbde.iocb -= value; }
        }
    }

    /// <summary>The shared texts (iocah).</summary>
    internal static class SharedStrings
    {
        public static string Get(string name)
        {
            return iocah.ioca(name);
        }
    }
}
