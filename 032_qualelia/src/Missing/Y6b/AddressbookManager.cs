using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Creates the e-mail address entries of the address selectors: asks for a new address and
    /// adds it to EmailAddresses; returns it, or null when the user cancels or enters none.
    /// </summary>
    internal class AddressbookManager
    {
        public static readonly AddressbookManager Instance = new AddressbookManager();

        public string CreateAndEditAddressbookIfNeeded()
        {
            string address = Microsoft.VisualBasic.Interaction.InputBox("E-mail address:", SharedStrings.Get("CreateAddressbook"), "").Trim();
            if (address.Length == 0)
                return null;
            EmailAddresses.Add(address);
            return address;
        }
    }
}
