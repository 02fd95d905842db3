using System.Windows.Forms;
using qualelia.Controls;

namespace qualelia.Client
{
    /// <summary>Page of the DTBox address books (AddressbooksControl's DTBox tab): the DTBox address book page DTBoxAddressBookControl, given the configuration.</summary>
    public class DTBox : UserControl, IIoInterfaceControl
    {
        private readonly DTBoxAddressBookControl addressBooks;

        public DTBox()
        {
            addressBooks = new DTBoxAddressBookControl();
            addressBooks.Dock = DockStyle.Fill;
            Controls.Add(addressBooks);
        }

        public void UpdateObject(object o, object owner)
        {
            addressBooks.SetAddressBooks(o, owner);
        }

        public void StopUpdate()
        {
            addressBooks.SaveAddressBooks();
        }
    }
}
