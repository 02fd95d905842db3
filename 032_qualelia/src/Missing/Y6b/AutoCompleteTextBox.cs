using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// The combo box of the address selectors (EmailAddressAutoComplete): an image combo box whose
    /// entries show an image of Images; PopulateAutoCompleteItems widens the drop-down to the
    /// widest entry after the list was filled.
    /// </summary>
    internal class AutoCompleteTextBox : ImageComboBox
    {
        public ImageList Images
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        protected void PopulateAutoCompleteItems()
        {
            UpdateDropDownWidth();
        }
    }
}
